/*
 * Keeps the add-in's mode, connection state and two disable flags in public fields for other code
 * to read. A new instance starts disabled and disconnected, with both flags read from Config;
 * Disconnect restores that mode and state, and ReloadSettings re-reads the flags.
 */
namespace TelveZa
{
    internal class AddinStatus
    {
        public GlobalStuff.AddinModes mAddinMode;
        public bool mDisabledForUser;
        public bool mTotalDisabled;
        public GlobalStuff.ConnectionModes mConnectionStatus;

        public AddinStatus()
        {
            this.mAddinMode = GlobalStuff.AddinModes.Disabled;
            this.mConnectionStatus = GlobalStuff.ConnectionModes.Disconnected;
            this.mDisabledForUser = Config.CheckDisableFlag();
            this.mTotalDisabled = Config.CheckTotalDisableFlag();
        }

        public void ChangeAddinMode(GlobalStuff.AddinModes newMode)
        {
            this.mAddinMode = newMode;
            // Logs the mode as its integer value, not its name.
            Logging.DebugMessage("Change Addin Mode >> " + ((int)newMode).ToString(), Logging.MsgTypes.msgDebug, "AddinStatus.ChangeAddinMode");
        }

        public void ReloadSettings()
        {
            this.mDisabledForUser = Config.ReadRegKey("DisableAddin");
            this.mTotalDisabled = Config.ReadRegKey("TotalDisableAddin");
            Config.ReadBasicConfiguration();
        }

        public void Disconnect()
        {
            this.mConnectionStatus = GlobalStuff.ConnectionModes.Disconnected;
            // The two disable flags are left unchanged.
            this.mAddinMode = GlobalStuff.AddinModes.Disabled;
        }

        public void ChangeDisabledForUserFlag(bool newVal)
        {
            Config.SaveDisableFlag(newVal);
            // Reads the flag back after saving, so the field holds whatever Config reports rather
            // than newVal itself.
            this.mDisabledForUser = Config.CheckDisableFlag();
        }
    }
}
