namespace TelveZa
{
    /// <summary>
    /// The NOTIFY_CACHE_STATUS actions as frmOFT shows them: start, folder done (Message holds
    /// the folder name), finished, aborted.
    /// </summary>
    public enum pamaPhaseType
    {
        pamaPhaseSyncStart = InfoEventArgs.NotificationActions.START,
        pamaPhaseSync = InfoEventArgs.NotificationActions.MESSAGE_COUNT,
        pamaPhaseSyncEnd = InfoEventArgs.NotificationActions.FINISH,
        pamaPhaseError = InfoEventArgs.NotificationActions.ABORT
    }
}
