using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartApp.StartAppWrapper.loadAd();
	}
    
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			// if there is an ad to be displayed, StartAppWrapper.onBackPressed will show it.
			// it will return true if an ad is shown.
			if (!StartApp.StartAppWrapper.onBackPressed(gameObject.name)) {
                                exit();
			}
		}
	}
	
	void exit()
	{
		Application.Quit();
	}
}
