namespace TelveZa.Errors
{
    /// <summary>
    /// Result codes of the add-in's server actions. The server uses the same numbers: ArchiveEx's
    /// ErrorCode and the leading number of the "code text" status strings of Restore,
    /// DeleteFromArchive and CreateNewInstance.
    /// </summary>
    public enum AddinErrors
    {
        Success = 0,
        failed = 1,
        ServerUnknown = 2,
        CannotSendRequest = 3,
        MSXMLFailed = 4,
        NoResultNode = 5,
        NoFaultNode = 6,
        UploadFailed = 7,
        FailedUnspecified = 8,
        AlreadyArchived = 9,
        NotAllowed = 10,
        QuotaReached = 11,
        WrongMessageClass = 12
    }
}
