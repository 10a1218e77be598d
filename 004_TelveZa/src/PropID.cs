namespace TelveZa
{
    /// <summary>
    /// MAPI property tags read from folders.
    /// </summary>
    public static class PropID
    {
        public const int PR_SOURCE_KEY = 0x65E00102;
        public const int PR_OFFLINE_FLAG = 0x663D0003;
    }
}
