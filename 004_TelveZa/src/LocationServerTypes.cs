namespace TelveZa
{
    /// <summary>
    /// Values of the SERVERTYPE attribute in GetLocationServers' reply.
    /// </summary>
    public static class LocationServerTypes
    {
        public const int ARCHIVE = 1;
        public const int RETRIEVE = 2;
    }

    /// <summary>
    /// The same server types as an enum, as the load balancer compares them.
    /// </summary>
    public static class PAMArchiveServerType
    {
        public enum ServerType
        {
            InvenioArchive = LocationServerTypes.ARCHIVE,
            InvenioRetrieve = LocationServerTypes.RETRIEVE
        }
    }
}
