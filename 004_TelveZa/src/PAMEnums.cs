namespace TelveZa
{
    /// <summary>
    /// Values written into the shortcut's PR_ACTION and PR_ACTION_FLAG when its message is
    /// replied to or forwarded.
    /// </summary>
    public static class PAMEnums
    {
        public enum ActionType
        {
            REPLY = 102,
            FORWARD = 104
        }

        public enum ActionFlagType
        {
            msgREPLY2SENDER = 261,
            msgREPLY2ALL = 262,
            msgFORWARD = 263
        }
    }
}
