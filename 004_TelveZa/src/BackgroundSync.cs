using System;

namespace TelveZa
{
    /// <summary>
    /// Runs the offline cache synchronization in the background and relays
    /// its notifications to the main thread.
    /// </summary>
    internal class BackgroundSync
    {
        #region Event Handling Types and Events

        /// <summary>
        /// Delegate to handle the OnNotify event.
        /// </summary>
        public delegate void OnNotifyEventHandler(InfoEventArgs e);

        /// <summary>
        /// Event to allow the background thread to notify the main thread
        /// that something has happened and that it should update the display.
        /// </summary>
        public event OnNotifyEventHandler OnNotify;

        /// <summary>
        /// Event to notify the main thread that the background thread has
        /// finished its work.
        /// </summary>
        public event EventHandler OnSyncFinished;

        /// <summary>
        /// Event to notify the main thread that the cached data for
        /// the folder being synchronized is no longer valid.
        /// </summary>
        public event EventHandler OnInvalidateCache;

        /// <summary>
        /// Event to notify the main thread that the background thread stopped
        /// due to an error from Outlook.
        /// </summary>
        public event EventHandler OnSyncAborted;
        #endregion

        #region private members
        private const int PR_LONGTERM_ENTRYID_FROM_TABLE = 0x66700102;

        private Synchronizer _sync;
        private int _folderCount;
        private int _messageCount;
        private bool _finished;
        private long _errorCount;
        private bool _invalidate;
        private bool _synchronizationRunning;
        #endregion


        #region Properties

        public int FolderCount
        {
            get { return _folderCount; }
            set { _folderCount = value; }
        }

        public int MessageCount
        {
            get { return _messageCount; }
            set { _messageCount = value; }
        }

        public bool IsSynchronizationRunning
        {
            get { return _synchronizationRunning; }
        }

        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public BackgroundSync()
        {
            _sync = null;
            _folderCount = 0;
            _messageCount = 0;
            _errorCount = 0;
            _finished = false;
            _invalidate = false;
        }

        /// <summary>
        /// The finalizer aborts the Synchronizer only when no finish or abort has been recorded. In
        /// either case it raises OnInvalidateCache from the finalizer thread.
        /// </summary>
        ~BackgroundSync()
        {
            if (_finished)
            {
                _sync = null; // done, so we can clear it
                              // if not done, the C++ code is still running and we shouldn't mess with the object it might access
                _synchronizationRunning = false;
            }
            else
            {
                if (_sync != null)
                {
                    _sync.Abort();
                }
                _synchronizationRunning = false;
            }

            if (OnInvalidateCache != null)
            {
                OnInvalidateCache(this, new EventArgs());
            }
        }

        /// <summary>
        /// Receives notifications from the _sync object;
        /// it is running in a background thread so we can't do MessageBox calls and such like
        /// in there. Instead, we pass the information on through specific events to the main thread.
        /// </summary>
        /// <param name="e">information about what happened, and details</param>
        private void _sync_OnNotify(InfoEventArgs e)
        {
            // Every notification, including ones that are ignored, is forwarded to OnNotify after
            // the local bookkeeping. These handlers run on the background thread.
            switch (e.ID)
            {
                case InfoEventArgs.NotificationIDs.NOTIFY_INFORMATION:
                    Logging.DebugMessage("Notification: " + e.ID + "  " + e.Action + " " + e.Sequence + " " + e.Message,
                                         Logging.MsgTypes.msgInformation,
                                         "BackgroundSync._sync_OnNotify");
                    break;

                case InfoEventArgs.NotificationIDs.NOTIFY_ERROR:
                    // The count only grows; nothing in this class reads or resets it.
                    _errorCount++;
                    break;

                case InfoEventArgs.NotificationIDs.NOTIFY_CACHE_STATUS:
                    switch (e.Action)
                    {
                        case InfoEventArgs.NotificationActions.START:
                            // The folder count is cleared on START so the value from a previous
                            // run is not shown until FOLDER_COUNT arrives. The message count is
                            // not cleared here.
                            _folderCount = 0;
                            Logging.DebugMessage("Start signal", Logging.MsgTypes.msgDebug,
                                                 "BackgroundSync._sync_OnNotify");
                            break;

                        case InfoEventArgs.NotificationActions.FOLDER_COUNT:
                            _folderCount = e.Sequence;
                            Logging.DebugMessage("Folder count = " + e.Sequence, Logging.MsgTypes.msgDebug,
                                                 "BackgroundSync._sync_OnNotify");
                            break;

                        case InfoEventArgs.NotificationActions.MESSAGE_COUNT:
                            _messageCount = e.Sequence;
                            Logging.DebugMessage("Message count = " + e.Sequence, Logging.MsgTypes.msgDebug,
                                                 "BackgroundSync._sync_OnNotify");
                            break;

                        case InfoEventArgs.NotificationActions.FINISH:
                            SetFinished();
                            Logging.DebugMessage("Finish signal", Logging.MsgTypes.msgDebug,
                                                 "BackgroundSync._sync_OnNotify");
                            break;

                        case InfoEventArgs.NotificationActions.ABORT:
                            SetAborted();
                            Logging.DebugMessage("Abort signal", Logging.MsgTypes.msgDebug,
                                                 "BackgroundSync._sync_OnNotify");
                            break;
                    }
                    break;

                case InfoEventArgs.NotificationIDs.NOTIFY_DELETE: 
                    break;

                case InfoEventArgs.NotificationIDs.NOTIFY_FULL: 
                    break;

                default: 
                    break;
            }

            if (OnNotify != null)
            {
                OnNotify(e);
            }
        }

        /// <summary>
        /// OnSyncFinished is raised before _finished and _synchronizationRunning are updated, so a
        /// handler that reads IsSynchronizationRunning still sees true. OnInvalidateCache is raised
        /// last, after the state has changed.
        /// </summary>
        private void SetFinished()
        {
            if (OnSyncFinished != null)
            {
                OnSyncFinished(this, new EventArgs());
            }
            _finished = true;
            _synchronizationRunning = false;
            if (OnInvalidateCache != null)
            {
                OnInvalidateCache(this, new EventArgs());
            }
        }

        /// <summary>
        /// This mirrors SetFinished except that OnSyncAborted is raised. An abort also counts as
        /// finished, which lets the finalizer drop _sync instead of aborting it.
        /// </summary>
        private void SetAborted()
        {
            if (OnSyncAborted != null)
            {
                OnSyncAborted(this, new EventArgs());
            }
            _finished = true;
            _synchronizationRunning = false;
            if (OnInvalidateCache != null)
            {
                OnInvalidateCache(this, new EventArgs());
            }
        }

        /// <summary>
        /// Start the background thread to synchronize the given folders.
        /// </summary>
        /// <param name="rootFolder">the folders</param>
        public bool StartSynchronization(Redemption.RDOFolder rootFolder)
        {
            try
            {
                _finished = false;
                _synchronizationRunning = true;
                // The invalidate request is consumed here and has no further effect in this class.
                if (_invalidate)
                {
                    _invalidate = false;
                }

                if (_sync == null)
                {
                    // If construction fails, _sync stays null and the Initialize call below
                    // throws; the outer catch then reports false, so a failed construction still
                    // ends as a failed start.
                    try
                    {
                        _sync = new Synchronizer();
                        _sync.Notify += new Synchronizer.NotifyEventHandler(_sync_OnNotify);
                        _sync.OnFinish += new Synchronizer.NotifyEventHandler(_sync_OnFinish);
                    }
                    catch (Exception ex)
                    {
                        Logging.DebugMessage("Failed to create Synchronizer object " + Logging.FormatError(ex),
                                             Logging.MsgTypes.msgError, "BackgroundSync.StartSynchronization");
                        _sync = null;
                    }
                }

                // Verify that all the folders have a valid EntryID. We can't proceed
                // if we can't index the folders.
                foreach (Redemption.RDOFolder folder in (rootFolder.Folders))
                {
                    object lProp = folder.get_Fields(PR_LONGTERM_ENTRYID_FROM_TABLE);
                    String entryId = Misc.EntryIDToString(lProp);
                    if (entryId == null)
                    {
                        entryId = folder.EntryID;
                    }
                    if (String.IsNullOrEmpty(entryId))
                    {
                        throw new Exception("One of the Outlook folders does not contain a valid EntryID");
                    }
                }

                var localCachePath = System.IO.Path.Combine(GlobalStuff.mCurrentCache, "Default");
                var indexFile = "";
                // The explicit-offline flag selects which settings file serves as the index,
                // inside the current cache directory. The local cache data itself always goes in
                // its "Default" subfolder.
                if (GlobalStuff.mExplicitOfflineSettings)
                {
                    indexFile = System.IO.Path.Combine(GlobalStuff.mCurrentCache, "FolderSettings.dat");
                }
                else
                {
                    indexFile = System.IO.Path.Combine(GlobalStuff.mCurrentCache, "OutlookSettings.dat");
                }

                // Initialize runs before any AddMAPIFolder call and before InitializeServers,
                // SetDateLimit and StartSynchronization; the folders and servers are registered
                // against the cache path and index file chosen here.
                _sync.Initialize(
                    localCachePath,
                    indexFile,
                    GlobalStuff.mCacheLimit,
                    GlobalStuff.mConnectedMBXID,
                    2);

                AddMAPIFoldersRecursively(rootFolder);

                var archiveWebServerParameters = GlobalStuff.mBalancer.FindAccessibleArchiveServer(GlobalStuff.mDefaultLocationID);                 
                var retrieveWebServerParameters = GlobalStuff.mBalancer.FindAccessibleRetrieveServer(GlobalStuff.mDefaultLocationID); 
                _sync.InitializeServers(archiveWebServerParameters, retrieveWebServerParameters, GlobalStuff.oApp.Application.Version);

                // If we're limiting by date, set date limit in the synchronizer.
                if (GlobalStuff.mLimitByDate)
                {
                    _sync.SetDateLimit(GlobalStuff.mCacheDateLimit);
                }

                _sync.StartSynchronization();
                return true;
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError,
                                     "BackgroundSync.StartSynchronization");
                _synchronizationRunning = false;
                _finished = true;
                _sync = null;
                return false;
            }
        }

        /// <summary>
        /// This completion path and the FINISH notification both call SetFinished, so the finish
        /// and invalidate events can be raised twice for one run.
        /// </summary>
        private void _sync_OnFinish(InfoEventArgs e)
        {
            SetFinished();
        }

        /// <summary>
        /// Index a folder into the unmanaged glue layer.
        /// The unmanaged glue layer code will index the folder contents into
        /// the offline cache when we synchronize it.
        /// </summary>
        public void AddMAPIFoldersRecursively(Redemption.RDOFolder myParentFolder)
        {
            try
            {
                // Iterate through the Folders collection of the parent folder.
                for (var myCounter = 1; myCounter <= myParentFolder.Folders.Count; myCounter++)
                {
                    Redemption.RDOFolder myFolder = null;
                    myFolder = myParentFolder.Folders[myCounter];

                    // ReSharper disable once BuiltInTypeReferenceStyle
                    String entryId = null;
                    // The long-term EntryID is preferred over the plain one. The plain EntryID is
                    // used when the property is missing or converts to a null or empty string.
                    var lProp = myFolder.get_Fields(PR_LONGTERM_ENTRYID_FROM_TABLE);
                    if (lProp == null)
                    {
                        entryId = myFolder.EntryID;
                    }
                    else
                    {
                        entryId = Misc.EntryIDToString(lProp);
                    }

                    if (String.IsNullOrEmpty(entryId))
                    {
                        entryId = myFolder.EntryID;
                    }

                    _sync.AddMAPIFolder(entryId, myFolder);
                    // The recursion is depth-first: a folder is added before its subfolders. An
                    // exception at any depth ends the loop of every enclosing call, so the folders
                    // after it are not added and the error is passed on to the caller.
                    AddMAPIFoldersRecursively(myFolder);
                }
            }
            catch (Exception ex)
            {
                Logging.DebugMessage("Exception: " + Logging.FormatError(ex), Logging.MsgTypes.msgError,
                                     "BackgroundSync.AddMAPIFoldersRecursively");
                throw;
            }
        }

        /// <summary>
        /// Reset object state - clears cache object
        /// </summary>
        public void KillHim()
        {
            _sync = null;
            _synchronizationRunning = false;
        }

        /// <summary>
        /// Abort further syncing in the Synchronizer object.
        /// It will terminate at the next cancellation point.
        /// </summary>
        public void Abort(int flag)
        {
            if (_sync != null)
            {
                _sync.Abort();
            }
        }

        /// <summary>
        /// Cause the background thread to invalidate its cache.
        /// Used when a change has been made that will affect its display.
        /// </summary>
        public void InvalidateData()
        {
            _invalidate = true;
        }
    }
}
