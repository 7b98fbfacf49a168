namespace uPLibrary.Networking.M2Mqtt
{
    public interface IMqttNetworkChannel
    {
        /// <summary>
        /// Data available on the network channel (from other broker)
        /// </summary>
        bool DataAvailable { get; }

        /// <summary>
        /// Receive data from the channel
        /// </summary>
        /// <param name="buffer">data buffer for receiving data</param>
        /// <returns>number of bytes read</returns>
        int Receive(byte[] buffer);

        /// <summary>
        /// Send data on the channel
        /// </summary>
        /// <param name="buffer">data buffer to send</param>
        /// <returns>number of byte sent</returns>
        int Send(byte[] buffer);

        /// <summary>
        /// Close the network channel
        /// </summary>
        void Close();

        void Connect();
    }
}
