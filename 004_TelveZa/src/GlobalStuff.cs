/*
 * Holds the add-in's shared state in one static class: MAPI property tags and message classes,
 * enums for registry hives, connection and add-in modes and Outlook versions, and static fields
 * for server connections, caching, offline sync, credentials, open forms and the Outlook
 * application object. Every field is public and static, so all code in the process reads and
 * writes the same values, and nothing here locks them. Only three members run logic.
 * DefaultNetCreds picks credentials by runtime, and IsPamMessage classifies a message-class
 * string. ActiveExplorer finds an Outlook explorer through oApp, so it returns null until oApp is
 * set.
 */
using System;
using System.Collections.Generic;

namespace TelveZa
{
    #region PAM4Exchange global-stuff
    static class GlobalStuff
    {
        //debuglevel for Logging...
        public static int mDebugLevel = 0;

        #region archive
        /// <summary>
        /// Custom message classes built on the standard IPM.Appointment, IPM.Task and IPM.Contact
        /// bases; each has PamMessage after its first character and no Report, so IsPamMessage
        /// accepts all three.
        /// </summary>
        public const string MESSAGECLASS_APPOINTMENT = "IPM.Appointment.PamMessage";
        public const string MESSAGECLASS_TASK = "IPM.Task.PamMessage";
        public const string MESSAGECLASS_CONTACT = "IPM.Contact.PamMessage";
        
        /// <summary>
        /// Starts at -1 and, unlike the const beside it, is a writable static field that any code
        /// can change.
        /// </summary>
        public static int defval_archivemethod = -1;
        public const bool defval_deleteoldversions = true;
        
        public enum RegistryHives
        {
            /// <summary>
            /// These are the Win32 predefined HKEY handle values, each above int.MaxValue, so
            /// unchecked lets the cast wrap to a negative int (0x80000000 becomes -2147483648)
            /// instead of failing to compile.
            /// </summary>
            HKEY_CLASSES_ROOT = unchecked((int)0x80000000),
            HKEY_CURRENT_USER = unchecked((int)0x80000001),
            HKEY_LOCAL_MACHINE = unchecked((int)0x80000002),
            HKEY_USERS = unchecked((int)0x80000003),
            HKEY_PERFORMANCE_DATA = unchecked((int)0x80000004),
            HKEY_CURRENT_CONFIG = unchecked((int)0x80000005),
            HKEY_DYN_DATA = unchecked((int)0x80000006)
        }
        public enum MessageActions
        {
            ActionOPEN = 1,
            ActionFORWARD = 2,
            ActionREPLY = 3,
            ActionREPLYALL = 4
        }
        // PR_LONGTERM_ENTRYID_FROM_TABLE
        public const Int32 PR_LONGTERM_ENTRYID_FROM_TABLE = 0x66700102;
        /// <summary>
        /// Each MAPI tag packs a property id into its upper 16 bits and a type into its lower 16:
        /// here 0x0003 for a 32-bit integer, and around it 0x0102 for binary, 0x001E for 8-bit
        /// strings and 0x0040 for times.
        /// </summary>
        public const Int32 PR_OFFLINE_FLAG = 0x663D0003;
        
        public const string g_newMsgExt = ".new";
        public const Int32 xPR_ACTION_DATE = 0x10820040;		//PResentationAction_DATE
        public const Int32 xPR_ACTION = 276824067;		//PResentationAction
        public const Int32 xPR_ACTION_FLAG = 276889603;	//PResentationAction_FLAG
        
        // Address information
        public const Int32 PR_MHS_COMMON_NAME = 0x3A0F001E;
        public const Int32 PR_DISPLAY_NAME = 0x3001001E;
        public const Int32 PR_EMAIL = 0x39FE001E;
        public const Int32 PR_ACCOUNT = 0x3A00001E;
        
        public const Int32 PR_CREATION_TIME = 0x30070040; //TimeCreated
        public const Int32 xPR_MESSAGE_CLASS = 0x1A001E;
        
        #endregion
        
        #region epam
        public static int connectionCount = 0;
        public static bool isFirstMenuConnect = true;
        public static bool isFirstToolbarConnect = true;
        public static bool menubarExist = false;
        static public bool IsServerVersionHigher43 = false;
        public static bool cacheUserInfo = false;
        static public long minFileSizeInCache = 4096;

        static public bool supportAdditionalMailbox = true;

        public enum ConnectionModes
        {
            Online = 0, //Remote online
            Offline = 1, //Use Cached Exchange mode
            Disconnected = 2 //Remote Offline
        };

        public enum ItemType
        {
            MailItem = 0,
            AppointmentItem = 1,
            TaskItem = 2,
            ContactItem = 3
        }
        public enum timerTypes
        {
            timerInspectorClose,
            timerForward,
            timerReply,
            timerReplyAll
        }
        public enum AddinModes
        {
            Normal = 1, //user chooses the assigned epam server, business lines and collection spaces to WORK in
            Disabled = 2, //user manually disables epam
            Offline = 3, //user is in offline mode (temporarily disabled)
            Hidden = 4 //not used
        }
        public enum OutlookVersions
        {
            /// <summary>
            /// Values rise with each release, so versions can be compared numerically with &lt; or
            /// &gt;.
            /// </summary>
            OL2000 = 0,
            OL2002 = 1,
            OL2003 = 2,
            OL2007 = 3,
            OL2010 = 4
        }
        // UTF conversion of messagebody
        public static bool mUSEUNICODEMSG = false;

        public static bool mAutoPublishPersonalForms = false;
        public static bool mPersonalFormsPublished = false;
        // and this for showing the OFT based item on publish
        public static bool mPublishVisible = false;
        // and also for disabling toolbar and menu
        public static int mEnableToolbar = 1;
        public static int mEnableMenu = 1;
        static public string addinVersion = "";
        public static bool mShowOFTWindow = false;
        public static TelveZa.Forms.frmOFT mOFTForm = null;
        public static int mConnectionCheckInterval = 60; // default every minute
        public static mailboxInfo mConnectedUserInfo;

        public static int mDefaultLocationID = 0;

        // for version control
        public static CAddinRights mAddinRights = null;
        public static int mConnectedMBXID = 0;
        static public WebConnectionParameters mRetrieveServer;
        static public WebConnectionParameters mArchiveServer;
        static public int mFullTextSearchTimeout = 30;
        static public itemInfo mPreviousItemInfo = null;

        static public string mXServerName;
        static public string mProtocol;
        static public string mBasePath;
        static public string mExchangeServer;
        static public string mLanguage;
        static public bool mIsOnline;
        static public string mPrimaryStoreAlternative;
        // used by RDO
        static public string mCurrentProfile;
        static public string mMailboxStoreENTRYID;
        public static string mPublicStoreENTRYID;
        /// <summary>
        /// Starts as OL2003 and keeps that value until some code assigns another.
        /// </summary>
        static public GlobalStuff.OutlookVersions mOutlookVersion = GlobalStuff.OutlookVersions.OL2003;
        //used for disconnect modes...
        static public Redemption.RDOSession mRDOSession;
        static public CInfoStores mMyInfoStores;
        static public COutsider g_Outsider;
        static public string mCache;
        static public int mCacheDateLimit;
        static public bool mLimitByDate;
        static public bool g_OFTAutosynchronize;
        static public bool g_OFTAutosynchronizeEnd;
        static public bool mExplicitOfflineSettings;
        static public bool mOfflineSettingsChanged;
        static public bool mRefreshOfflineFoldersAtStartup;
        static public bool mAllowSearchForNewFolders;
        static public bool mUseCacheOnline = false;
        /// <summary>
        /// DateTime.MinValue is the starting value, earlier than any real date, so any date
        /// compared against it counts as later.
        /// </summary>
        static public DateTime mLastNewFolderDate = DateTime.MinValue;
        /// <summary>
        /// Starts with the same literal as cCacheDefaultFolder.
        /// </summary>
        static public string mCurrentCache = "Default";
        static public int mCacheLimit;
        static public bool mBackgroundSyncEnabled;
        static public int mBackgroundSyncInterval = 5;
        static public bool mOfflineInitialized;
        static public bool mLastDeleteCheckboxStatus;
        //synchronization
        static public int mSyncFlag;
        public const Int32 cMaxLimit = 64000;
        public const Int32 cMaxDateLimit = 3200;
        public const Int32 cMaxLimitPerFolder = 10000;
        public const Int32 cMaxDateLimitPerFolder = 3200;
        public const String cCacheDefaultFolder = "Default";

        // for pam4exchange queuing
        static public List<CInspectorInfo> mQueue = new List<CInspectorInfo>();

        // for pam4exchange authentication of web requests...
        static public System.Net.CredentialCache creds;
        static public System.Net.NetworkCredential netCreds;

        /// <summary>
        /// The logged-on user's credentials for the NTLM entries of creds. Mono's CredentialCache
        /// refuses the default credentials for every scheme, so there an empty credential stands
        /// for them and the server answers anonymously.
        /// </summary>
        static public System.Net.NetworkCredential DefaultNetCreds
        {
            // The Mono.Runtime type exists only under Mono, so a null lookup means the Microsoft
            // runtime; there the as cast yields null rather than throwing if DefaultCredentials is
            // not a NetworkCredential.
            get { return Type.GetType("Mono.Runtime") == null ? System.Net.CredentialCache.DefaultCredentials as System.Net.NetworkCredential : new System.Net.NetworkCredential(); }
        }

        //added for detailed information in Connect C
        static public string mConnectionErrorMessage = "";
        static public string mConnectionErrorStackTrace = "";

        static public ServerSettings mAllServerSettings;
        static public WebConnectionParameters mConnectedServer;

        static public LoadBalancer mBalancer;

        static public string mConnectToEPAMErrorMessage = "";
        static public List<CXExplorer> CXExplorers = null;

        /// <summary>
        /// Outlook Application object shared by the add-in; ActiveExplorer reads it and returns
        /// null while it is unset.
        /// </summary>
        static public Microsoft.Office.Interop.Outlook.Application oApp;

        /// <summary>
        /// Auto-property with public get and set, so it is exactly as shared and writable as the
        /// plain fields around it.
        /// </summary>
        static public AddinStatus mStatus
        {
            get;
            set;
        }

        static public List<retentionCategory> retentions = null;

        #endregion
        #region fulltext

        static public Forms.frmFullText fulltxtFom;

        #endregion
        
        #region forms
        static public Forms.FrmVersions frmVer;
        static public Forms.frmInfo fInfo;
        #endregion

        static public Forms.frmOutlookListener frmListener;

        /// <summary>
        /// Returns true when messageClass contains PamMessage, ignoring case, somewhere after its
        /// first character, and contains no Report anywhere. For example, IPM.Task.PamMessage finds
        /// PamMessage at index 9, so it returns true. A class that begins with PamMessage gives
        /// index 0 and returns false, and REPORT.IPM.Task.PamMessage.NDR also returns false. A null
        /// messageClass throws NullReferenceException.
        /// </summary>
        static public bool IsPamMessage(string messageClass)
        {
            return ((messageClass.IndexOf("PamMessage", StringComparison.InvariantCultureIgnoreCase) > 0)
                && (messageClass.IndexOf("Report", StringComparison.InvariantCultureIgnoreCase) < 0));
        }
        //NOTE: for different Outlook versions
        static public Microsoft.Office.Interop.Outlook.Explorer ActiveExplorer
        {
            get
            {
                if (oApp == null) return null;

                // With no active explorer, the getter falls back to the first open one, and an
                // empty or null Explorers collection gives null. When an explorer is active,
                // ActiveExplorer() is called a second time to get the return value.
                if (oApp.ActiveExplorer() == null)
                {
                    // Outlook collections are 1-based, so index 1 is the first explorer, not the
                    // second.
                    if ((oApp.Explorers != null) && (oApp.Explorers.Count > 0)) return oApp.Explorers[1];
                    else return null;
                }
                else
                    return oApp.ActiveExplorer();
            }
        }
    }
	#endregion
}
