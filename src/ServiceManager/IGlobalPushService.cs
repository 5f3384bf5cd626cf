namespace ServiceManager
{
    /// <summary>
    /// Pushes sent from a server.
    /// </summary>
    public interface IGlobalPushService
    {
        /// <summary>
        /// True when the device allows the server's pushes.
        /// </summary>
        bool CheckServerPushAutorization();
    }
}
