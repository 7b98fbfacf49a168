using UnityEngine;

public class AdsScript : MonoBehaviour {
	public static int ads_f;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {

		if(ads_f == 1){
			ads_f=0;
			StartApp.StartAppWrapper.showAd();
		}

	}
}
