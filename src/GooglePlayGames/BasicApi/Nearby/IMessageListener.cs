namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// An interface which defines the call-back methods which are invoked 
    /// when a message is received or a peer disconnects.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// An event handler which is invoked when a message is received.
        /// </summary>
        /// <param name="remoteEndpointId">The endpoint id of the sender of the message.</param>
        /// <param name="data">The message payload.</param>
        /// <param name="isReliableMessage">If set to <c>true</c> then the message 
        /// is considered transported via a reliable channel.</param>
        void OnMessageReceived(string remoteEndpointId, byte[] data, 
            bool isReliableMessage);

        /// <summary>
        /// An event handler which is invoked when a remote endpoint disconnects.
        /// </summary>
        /// <param name="remoteEndpointId">The endpoint id of the peer which 
        /// is disconnecting.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
