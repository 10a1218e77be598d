using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Net;
using Redemption;
using AddinOfflineSync;
using TelveZa.Cryptography;

namespace TelveZa
{
  /// <summary>
  /// Performs the synchronization for the offline cache. The GUI passes the global
  /// settings and the offline settings to this class. This class starts a worker thread
  /// and performs the synchronization.
  /// </summary>
  public class Synchronizer
  {
    /// <summary>
    /// Standard MAPI property tags: the high 16 bits are the property ID and the low 16 bits the
    /// type (0x001E string8, 0x0102 binary, 0x0040 time, 0x0003 long).
    /// </summary>
    private const int PR_MESSAGE_CLASS = 0x001A001E;
    private const int PR_ENTRYID = 0x0FFF0102;
    private const int PR_LONGTERM_ENTRYID_FROM_TABLE = 0x66700102;
    private const int PR_DELIVER_TIME = 0x00100040;
    private const int PR_MESSAGE_SIZE = 0x0E080003;
    private const int PR_MESSAGE_DELIVERY_TIME = 0x0E060040;
    private const int PR_LAST_MODIFICATION_TIME = 0x30080040;

    /// <summary>
    /// Sent encoded in the REQUESTSESSION header of the first download request.
    /// </summary>
    private string _AddinGUID = "658A47C7-FA91-4ee1-AE79-710886DD4F30";

    /// <summary>
    /// The synchronization worker thread.
    /// </summary>
    private Thread _thread;

    /// <summary>
    /// Holds settings of the offline cache folders.
    /// </summary>
    private OfflineCache _cache;
    
    private WebConnectionParameters _archiveServer;
    private WebConnectionParameters _retrieveServer;

    private string _outlookVersion;
    
    /// <summary>
    /// Indicates if the cache should be limited by the date.
    /// </summary>
    private bool _isDateLimited;

    /// <summary>
    /// Represents the cache limit as date (number of days).
    /// </summary>
    private int _dateLimit;

    /// <summary>
    /// Synchronization settings.
    /// </summary>
    private int _flag;

    /// <summary>
    /// The limit of the offline cache size in MB.
    /// </summary>
    private int _limit;

    /// <summary>
    /// The internal cache folder path. 
    /// </summary>
    private string _cacheFolder;

    private int _mbxid;

    /// <summary>
    /// Can be used to cancel the synchronization process.
    /// </summary>
    private bool _abort;

    #region Events

    /// <summary>
    /// The first InfoEventArgs value selects the kind, as used in this class: 0 local status, 1
    /// upload/download progress, 2 failure, 4 folder sync phases, 6 size calculation, 7 item done,
    /// 100 end of worker.
    /// </summary>
    public delegate void NotifyEventHandler(InfoEventArgs e);

    /// <summary>
    /// Sends notifications to subscribers.
    /// </summary>
    public event NotifyEventHandler Notify;

    /// <summary>
    /// Called when synchronization is finished.
    /// </summary>
    public event NotifyEventHandler OnFinish;

    #endregion

    #region Constructor

    /// <summary>
    /// Constructor.
    /// </summary>
    public Synchronizer()
    {
      _flag = 0;
      _limit = 0;
      _isDateLimited = false;
      _dateLimit = 0;
    }
    #endregion

    #region Initialization

    /// <summary>
    /// Initializes the synchronizer. It refreshes the settings first. Then 
    /// it load the cached settings file into the memory.
    /// </summary>
    /// <param name="baseFolder">Cache root folder.</param>
    /// <param name="settingsFile">The local cache settings file.</param>
    /// <param name="limit">The cache limit (MB).</param>
    /// <param name="mbxid">The mailbox ID.</param>
    /// <param name="flag">Synchronization settings.</param>
    public void Initialize(string baseFolder, string settingsFile, int limit, int mbxid, int flag)
    {
      _cache = new OfflineCache();
      // Unless settings are explicit, they are refreshed from the mailbox store and saved first,
      // so the cache loaded below reads current folder settings.
      if (!GlobalStuff.mExplicitOfflineSettings)
      {
        Logging.DebugMessage("Refreshing offline folder settings.", Logging.MsgTypes.msgInformation, "OFT.OFTInit");
        RDOStore store = GlobalStuff.mRDOSession.GetStoreFromID(GlobalStuff.mMailboxStoreENTRYID);
        RDOFolder ipm = store.IPMRootFolder;
        COfflineSettings settingsObj = new COfflineSettings();
        settingsObj.LoadMAPISettings(ipm);
        settingsObj.SaveSettings(1);

        store = null;
        ipm = null;
      }
      _cache.Initialize(baseFolder, settingsFile);
      _cache.Reload(false);

      GlobalStuff.mOfflineSettingsChanged = false;
      if (GlobalStuff.mOfflineSettingsChanged)
      {
        _cache.Initialize(baseFolder, settingsFile);
        _cache.Reload(false);

        GlobalStuff.mOfflineSettingsChanged = false;
      }

      _cacheFolder = baseFolder;
      _limit = limit;
      _dateLimit = GlobalStuff.mCacheDateLimit;
      _isDateLimited = GlobalStuff.mLimitByDate;

      _mbxid = mbxid;
      _flag = flag;
      
      // Abort state is reset only here, so Initialize must run before each StartSynchronization or
      // an earlier Abort stops the new run at once.
      _abort = false;
    }
    /// <summary>
    /// Initializes the server locations. 
    /// </summary>
    /// <param name="archiveServer">Archive server location.</param>
    /// <param name="retrieveServer">Retrieval server location.</param>
    /// <param name="outlookVersion">The version of the Outlokk application.</param>
    public void InitializeServers(WebConnectionParameters archiveServer, WebConnectionParameters retrieveServer, string outlookVersion)
    {
      _archiveServer = archiveServer;
      _retrieveServer = retrieveServer;
      
      _outlookVersion = outlookVersion;
    }
    #endregion

    #region Synchronization

    /// <summary>
    /// Sets the date limit for the cache folder.
    /// </summary>
    /// <param name="dateLimit">The number day to keep in the cache.</param>
    public void SetDateLimit(int dateLimit)
    {
      // Zero or a negative count turns date limiting off.
      if (dateLimit <= 0)
      {
        _isDateLimited = false;
        _dateLimit = 0;
      }
      else
      {
        _isDateLimited = true;
        _dateLimit = dateLimit;
      }
    }
    /// <summary>
    /// Sets a global flag to cancel the synchronization process.
    /// </summary>
    public void Abort()
    {
      _abort = true;
    }

    /// <summary>
    /// Adds the refreshed MAPIFolder objects to the list of folders.
    /// </summary>
    /// <param name="folderID">The unique ID of MAPIFolder.</param>
    /// <param name="mapiFolder">The refreshed MAPIFolder object.</param>
    /// <returns>Returns False, if the folderID is not contained by the cached folder settings, otherwise True.</returns>
    public bool AddMAPIFolder(string folderID, object mapiFolder)
    {
      // Unknown folder IDs are refused. The object stored here becomes the MAPIFolder's Item when
      // the folder is processed.
      if (!_cache.AllSettings.FolderTable.ContainsKey(folderID))
      {
        return false;
      }
      FolderInfoEx folder = _cache.AllSettings.FolderTable[folderID];
      folder.FolderObject = mapiFolder;
      
      return true;
    }

    /// <summary>
    /// Starts the synchronization process in a separate thread.
    /// </summary>
    public void StartSynchronization()
    {
      try
      {
        if (_thread != null)
          throw new Exception("Synchronization is already running.");

        //Start the worker thread.
        _thread = new Thread(SynchronizationWorker);
        // A background thread does not keep the process alive if the host exits mid-sync.
        _thread.IsBackground = true;
        _thread.Start();
      }
      catch (Exception ex)
      {
        TraceWriter.Write(this, "StartSynchronization >> Failed to start synchronization", ex);
        throw ;
      }
    }

    /// <summary>
    /// Entry point for worker thread. Here all messages are downloaded from Outlook, processed then
    /// saved into the local cache folder.
    /// </summary>
    private void SynchronizationWorker()
    {
      try
      {
        DateTime now;
        //Values to calculate the date limit
        now = DateTime.Now;
        // Truncated to midnight so the cutoff is in whole days. With _dateLimit 30, a run at any
        // hour of one day gets the same cutoff, midnight 30 days back.
        now = new DateTime(now.Year, now.Month, now.Day);
        DateTime dateLimit = now.AddDays(_dateLimit * -1);

        //Add folder objects into a list
        List<FolderInfoEx> folders = new List<FolderInfoEx>();
        //Create a list of downloaded items
        List<CacheInfoDetail> cachedItems = new List<CacheInfoDetail>();

        //Release limit data
        bool releaseAll = true;

        bool fullSync = false;
        bool showLocalSyncStatus = false;
        bool validateChanges = true;

        int propTagEntryIdByExchange = 0;
        int propTagLocationIDByExchange = 0;
        int propTagOriginalLengthByExchange = 0;
        int foldersToSync = 0;
        int foldersSynced = 0;

        //If the cache date limitation is enabled, then we need to release cache
        if (_isDateLimited)
          releaseAll = false;

        //The Flag variable set the synchronization mode
        if ((_flag & 1) == 1)
          fullSync = true;

        if ((_flag & 2) == 2)
          showLocalSyncStatus = true;

        if (Notify != null) Notify(new InfoEventArgs(6, 0, 0, "Calculating folder size", null)); //NOTIFY OBJECTS

        //this calculates the folder size
        DateTime greenTime = DateTime.Now.AddDays(1);
        long folderSize = FolderTools.GetFolderSize(_cacheFolder, true, out greenTime);
        long freeSpace = 0, cacheLimit = (long)_limit;
        //convert the synchronization max size from MB to byte
        cacheLimit *= 1048576;

        if (Notify != null) Notify(new InfoEventArgs(6, 1, 0, "", null)); //NOTIFY OBJECTS

        TraceWriter.Write(this, "SynchronizationWorker", string.Format("Cache size = {0}", folderSize));
        TraceWriter.Write(this, "SynchronizationWorker", string.Format("Cache limit = {0}", cacheLimit));

        if (Notify != null) Notify(new InfoEventArgs(4, 0, 0, "Synchronize Folders", null)); //SYNC FOLDERS

        //First load all folder info into the list
        foldersToSync = 0;
        DateTime folderInitTime = DateTime.Now;
        // This first pass only counts offline folders for the progress total.
        foreach (FolderInfoEx folder in (_cache.AllSettings.FolderTable.Values))
        {
          if (folder.IsOffline)
            foldersToSync++;
          else
            folders.Add(folder);
        }

        if (Notify != null) Notify(new InfoEventArgs(4, 1, foldersToSync, "", null)); //SYNC FOLDERS

        TraceWriter.Write(this, "SynchronizationWorker", string.Format("Number of folders = {0}", foldersToSync));

        int folderIndex = -1;
        foreach (FolderInfoEx folder in (_cache.AllSettings.FolderTable.Values))
        {
          DateTime folderBegin = DateTime.UtcNow;
          // The folder start time is captured before scanning and saved as the next restriction
          // date. Messages modified while this folder is being processed are therefore seen again
          // next run, not skipped.
          double ODATE = folderBegin.ToOADate();
          folderIndex++;

          try
          {
            if (_abort)
            {
              TraceWriter.Write(this, "SynchronizationWorker", "Synchronization aborted!");
              break;
            }

            TraceWriter.Write(this, "SynchronizationWorker", string.Format(
              "Folder: {0} IsOffline: {1} IsLimited: {2} IsDateLimited: {3} Limit: {4} ID: {5}",
              folder.FolderName, folder.IsOffline, folder.IsLimited,
              folder.IsDateLimited, folder.Limit, folder.ID));

            //Only system folders can be synchronized, ignore others
            if (!folder.IsOffline)
              continue;
            foldersSynced++;

            //Create the cache folder
            string currentCacheFolder = Path.Combine(_cacheFolder, folder.ID);
            string currentDatFile = Path.Combine(currentCacheFolder, "CacheInfo.dat");

            //If the folder does not exist yet, then create it
            if (!Directory.Exists(currentCacheFolder))
              Directory.CreateDirectory(currentCacheFolder);

            long currentSize = 0;
            long folderLimit = 0;
            
            //Limit is configured as MB, so convert it to Bytes
            if (folder.IsLimited)
            {
              folderLimit = folder.Limit;
              // folderLimit is a long before the multiply, for the same overflow reason. 50 MB
              // gives 52,428,800 bytes.
              folderLimit *= 1048576;//1 MB
            }

            //Create MAPIFolder ActiveX object by its ProgID.

            MAPIFolder ourFolder = (MAPIFolder)Microsoft.VisualBasic.Interaction.CreateObject("MyDll.MyMAPIFolder");
            //Initialize the object by using the proper Outlook folder object got from COfflineSettings
            ourFolder.Item = folder.FolderObject;

            // First, check cache info.
            CacheFolder cFolder = new CacheFolder();
            cFolder.LoadSettings(currentDatFile);

            double syncDate = cFolder.FolderLastProcessDate;
            // A negative stored date is clamped to OA date 0, so the GE restriction below matches
            // every message.
            if (syncDate < 0)
              syncDate = 0;

            TraceWriter.Write(this, "SynchronizationWorker", string.Format("Folder last processing date = {0}", DateTime.FromOADate(syncDate)));

            //Get the Items collection object of the Folder
            SafeItems Outitems = (SafeItems)ourFolder.Items;
            if (Outitems == null)
              throw new Exception("Failed to read folder items.");

            //get only the count of Outlook messages in the current folder
            int numOfOutlookItemsInFolder = Outitems.Count;

            bool isChange = false;
            DateTime folderDateTimeLimit = DateTime.MinValue;

            // folder.Limit is read as a number of days here and as MB for the quota, so one field
            // feeds both limits.
            if (folder.IsDateLimited)
              folderDateTimeLimit = now.AddDays(folder.Limit * -1);

            // A folder with no items skips the probe, so unless quota or full sync forces
            // processing, it goes through cache validation only.
            if (numOfOutlookItemsInFolder > 0)
            {
              #region DETECT CHANGE
              MAPITable ourTable = (MAPITable)Microsoft.VisualBasic.Interaction.CreateObject("MyDll.MyMAPITable");
              TableFilter filter = null;
              RestrictionProperty restrictProp = null;

              //These messages are only modified, because the synchronization worker thread
              //deals only with those items which are required to be downloaded and analized.
              //This behavior improves performance too
              //Create PR_LAST_MODIFICATION_TIME restriction
              ourTable.Item = Outitems;

              filter = (TableFilter)ourTable.Filter;
              filter.Clear();
              restrictProp = (RestrictionProperty)filter.SetKind(RestrictionKind.rstProperty);
              restrictProp.relop = PropsRelop.relopGE;
              restrictProp.ulPropTag = PR_LAST_MODIFICATION_TIME;
              // Only messages with PR_LAST_MODIFICATION_TIME at or after the last successful
              // processing date match the restriction.
              restrictProp.lpProp = syncDate;

              int[] shapeColumn = { PR_LAST_MODIFICATION_TIME };
              Array myArrayDef = shapeColumn;
              ourTable.Columns = myArrayDef;

              //Try to read out if we have any selected item in the table view.
              if (filter.FindFirst(true))
              {
                //We try to find one message. If we cannot get the last one, it means that
                //there are no messages to be downloaded.
                TraceWriter.Write(this, "SynchronizationWorker", "Found at least one new message");
                isChange = true;
              }
              else
              {
                TraceWriter.Write(this, "SynchronizationWorker", "No new messages found.");
                isChange = false;
              }
              #endregion

            }

            //If this folder uses quota settings, then we must calculate the limit
            //by downloading all messages
            if (folder.IsLimited && folder.Limit > 0)
              isChange = true;

            //If the full sync mode is on, then read forcefully all messages and download 
            //those items which are not cached
            if (fullSync)
            {
              TraceWriter.Write(this, "SynchronizationWorker", "Running full synchronization");
              //Force all items to be handled
              isChange = true;
            }

            bool needResync = false;
            #region CHANGES WITH VALIDATECHANGES
            // With no change detected, the existing cache entries are re-checked for local edits.
            // The dat is rewritten keeping only entries inside the date limits, and unlisted files
            // are deleted.
            if (!isChange)
            {
              //This code validate if cached messages were changed
              List<CacheItemInfoEx> cachedFolderItems = new List<CacheItemInfoEx>();
              CacheFolder folderSettings = new CacheFolder();
              folderSettings.LoadSettings(currentDatFile);
              // The previous process date is carried over, not advanced, because no message scan
              // happened on this path.
              folderSettings.FolderLastProcessDate = cFolder.FolderLastProcessDate;

              //Read the cache folder to an array
              TraceWriter.Write(this, "SynchronizationWorker", "PERF: Reading files");
              DirectoryInfo currentFolder = new DirectoryInfo(currentCacheFolder);
              SortedList<string, FileInfo> cacheFilesTable = new SortedList<string, FileInfo>();
              FolderTools.FindAllFilesInFolder(currentFolder, ref cacheFilesTable);
              TraceWriter.Write(this, "SynchronizationWorker", "PERF: Reading files finished");

              foreach (CacheItemInfoEx item in (cFolder.ItemsInFolder.Values))
              {
                cachedFolderItems.Add(item);
              }
              //Sort the list data
              cachedFolderItems.Sort(new CacheItemInfoExComparerReceived());

              if (cachedFolderItems.Count > 0)
              {
                //Check the folder if there is a message which was changed
                int index = 1, tCount = 0;

                TraceWriter.Write(this, "SynchronizationWorker", "PERF: Checking for change [sub]");

                //First check already cached items
                foreach (CacheItemInfoEx item in cachedFolderItems)
                {
                  bool fileFound = true;
                  //Check if user requested to cancel the syncronization
                  if (!_abort)
                  {
                    if (validateChanges)
                    {
                      if (CheckForChange(currentCacheFolder, item, cacheFilesTable, ref fileFound))
                      {
                        TraceWriter.Write(this, "SynchronizationWorker", "## The message in cache was changed!");

                        //Notify me
                        if (Notify != null) Notify(new InfoEventArgs(1, 1, 0,
                          string.Format("Uploading message: {0}",item.DOCID), null)); //UPLOAD

                        // The upload's cancel result is written straight into _abort, so declining
                        // the authentication dialog stops the whole synchronization, not just this
                        // item.
                        if (CreateNewVersion(currentCacheFolder, _archiveServer, item, _mbxid, out this._abort) != 0)
                        {
                          if (Notify != null) Notify(new InfoEventArgs(2, 0, 0, 
                            string.Format("Failed to upload message: {0}",item.DOCID),
                            new NotifyInfo(foldersSynced, cachedFolderItems.Count, folder.FolderName))); //UPLOAD
                        }
                        else
                        {
                          //Notify me
                          if (Notify != null) Notify(new InfoEventArgs(7, 1, 0,
                            string.Format("Version created {0}",item.DOCID), 
                            new NotifyInfo(foldersSynced, cachedFolderItems.Count, folder.FolderName))); //UPLOAD
                        }
                      }

                      // fileFound is also cleared when the file was modified, not only when it is
                      // missing, so a local edit forces the full processing pass below as well.
                      if (!fileFound)
                      {
                        TraceWriter.Write(this, "SynchronizationWorker", "## Need to resync!");
                        needResync = true;
                      }
                    }
                  }

                  bool addItem = true;

                  if (_isDateLimited)
                  {
                    //Date check
                    if (item.MessageReceived < dateLimit)
                    {
                      addItem = false;
                    }
                  }
                  //Check date limitation
                  if ((addItem) && (folder.IsDateLimited))
                  {
                    //Date check
                    if (item.MessageReceived < folderDateTimeLimit)
                    {
                      addItem = false;
                    }
                  }

                  if (addItem)
                  {
                    folderSettings.AddItem(item);
                  }

                  if (tCount > 99)
                  {
                    tCount = 0;

                    if (showLocalSyncStatus)
                    {
                      //Show status
                      if (Notify != null) Notify(new InfoEventArgs(0, cachedFolderItems.Count, index, "LOCAL", null)); //LOCAL STATUS
                    }
                  }

                  index++;
                }//foreach

                //Notify me
                if (Notify != null) Notify(new InfoEventArgs(1, 2, 0, 
                  "", new NotifyInfo(foldersSynced, cachedFolderItems.Count, folder.FolderName))); //UPLOAD END

                TraceWriter.Write(this, "SynchronizationWorker",
                  "PERF: Checking for change finish [sub]");

                TraceWriter.Write(this, "SynchronizationWorker",
                  string.Format("Writing .dat file: {0}", folderSettings.ItemCount));
                //Write cache file
                folderSettings.SaveSettings();
              }

              TraceWriter.Write(this, "SynchronizationWorker", "PERF: Delete not used files");
              //Delete unused files from the cache folder
              DeleteNotUsedFiles(currentCacheFolder);
              TraceWriter.Write(this, "SynchronizationWorker", "PERF: Delete not used files finish");
            }
            #endregion

            #region PROCESS ITEMS
            //If change is detected or validation is detected, then process the items
            if ((isChange) || (needResync))
            {
              // Items is fetched again so the table below is built on a fresh collection, not the
              // one the change probe filtered.
              Outitems = null;
              Outitems = (SafeItems)ourFolder.Items;
              if (Outitems == null)
                throw new Exception("Failed to read folder items.");

              MAPITable ourTable = (MAPITable)Microsoft.VisualBasic.Interaction.CreateObject("MyDll.MyMAPITable");
              IMessageItem ommsg = (IMessageItem)Outitems.GetFirst();
              // An empty folder skips the rest of its processing. Its dat file and process date
              // stay as they were.
              if (ommsg == null)
                continue;

              int newMessages = 0;

              // The three named-property tags are resolved once per run from the first message of
              // the first processed folder, then reused for every later folder. Zero means not
              // resolved yet.
              if (propTagEntryIdByExchange == 0)
                ReadDOCIDPropTag(ommsg, false, ref propTagEntryIdByExchange, ref propTagLocationIDByExchange, ref propTagOriginalLengthByExchange);

              ourTable.Item = Outitems;
              int[] shapeColumn = { 0, PR_MESSAGE_SIZE, PR_LONGTERM_ENTRYID_FROM_TABLE, 
                                    PR_MESSAGE_DELIVERY_TIME, PR_LAST_MODIFICATION_TIME, 0,0 };

              shapeColumn[0] = (int)propTagEntryIdByExchange;//propTagEntryIdByExchange
              shapeColumn[5] = (int)propTagLocationIDByExchange;
              shapeColumn[6] = (int)propTagOriginalLengthByExchange;//propTagOriginalLengthByExchange


              Array myArrayDef = shapeColumn;
              // If the table rejects the PT_STRING8 DOCID tag, the tag is resolved again as
              // PT_UNICODE and only column 0 is replaced. Location and length tags are unchanged.
              // The new tag stays in propTagEntryIdByExchange for later folders.
              try
              {
                ourTable.Columns = myArrayDef;
              }
              catch (Exception ex)
              {
                TraceWriter.Write(this, "SynchronizationWorker >> Get number of items in folder failed >> EXCEPTION: " + Logging.FormatError(ex),
                  string.Format("Number of items in folder: {0}", numOfOutlookItemsInFolder));
                //Try another propTag
                ReadDOCIDPropTag(ommsg, true, ref propTagEntryIdByExchange, ref propTagLocationIDByExchange,
                                 ref propTagOriginalLengthByExchange);
                shapeColumn[0] = (int)propTagEntryIdByExchange;//propTagEntryIdByExchange
                ourTable.Columns = myArrayDef;
              }

              ourTable.GoToFirst();

              TraceWriter.Write(this, "SynchronizationWorker", string.Format("Number of items in folder: {0}", numOfOutlookItemsInFolder));
              List<CacheItemInfoEx> uncachedFolderItems = new List<CacheItemInfoEx>();
              // The dat is reloaded because the validation path above may have just rewritten it.
              cFolder = new CacheFolder();
              CacheFolder cachedNewItems = new CacheFolder();
              CacheFolder removedItems = new CacheFolder();

              cachedNewItems.DatFile = currentDatFile;

              //Read cache info
              cFolder.LoadSettings(currentDatFile);
              TraceWriter.Write(this, "SynchronizationWorker", string.Format("Number of items in the CacheInfo.dat: {0}", cFolder.ItemCount));
              cachedNewItems.FolderLastProcessDate = cFolder.FolderLastProcessDate;

              int chunkSize = 50;

              // Rounds up to whole chunks, e.g. 100 items gives 2 chunks with remain 0, and 101
              // items gives 3 chunks with remain 1.
              int chunkCount = numOfOutlookItemsInFolder / chunkSize;
              int remain = numOfOutlookItemsInFolder % chunkSize;

              if (remain != 0)
                chunkCount++;

              //Check if old messages is moved from original folder. This is expensive.
              bool isFolderRepaired = cFolder.IsCacheFolderRepaired();

              for (int chunk = 0; chunk < chunkCount; chunk++)
              {
                TraceWriter.Write(this, "SynchronizationWorker", string.Format("PERF: Chunk {0} / {1}",(chunk + 1),chunkCount));

                //Check if the user has aborted this process
                if (_abort)
                  break;

                try
                {
                  object XrowsArray = ourTable.GetRows(chunkSize);

                  Array outerArray = (Array)XrowsArray;

                  // we got less than chunk size items
                  if ((chunk == chunkCount - 1) && (remain != 0))
                  {
                    // GetRows has already asked for a full chunk; only the loop bound shrinks on
                    // the last chunk. Example: 120 items gives chunkCount 2 + 1 = 3, and the third
                    // chunk walks 20 rows. chunkSize stays changed afterwards, which is harmless
                    // only because this is the last chunk.
                    chunkSize = remain;
                  }

                  for (int j = 0; j < chunkSize; j++)
                  {
                    try
                    {
                      int j2 = j;
                      Array innerArray = (Array)outerArray.GetValue(j2);
                      object vtID = null, gTmp = null, vtLocationID = null;

                      vtID = innerArray.GetValue(0);
                      // Rows whose DOCID column is not a string, e.g. the property is absent on
                      // the message, are skipped entirely.
                      if (vtID is string)
                      {
                        object gDate = null, gModify = null, gLength = null;
                        gDate = innerArray.GetValue(1);
                        gTmp = innerArray.GetValue(2);
                        gModify = innerArray.GetValue(3);
                        gLength = innerArray.GetValue(4);
                        vtLocationID = innerArray.GetValue(5);
                        object origLength = innerArray.GetValue(6);

                        string entryID = (string)vtID;
                        // Columns are read by position in the order set above: 0 DOCID, 1
                        // PR_MESSAGE_SIZE, 2 long-term entry ID, 3 PR_MESSAGE_DELIVERY_TIME, 4
                        // PR_LAST_MODIFICATION_TIME, 5 PamSaveType, 6 OriginalLength. So len is
                        // the size, msgRcv the delivery time and msgMod the modification time,
                        // whatever the variable names suggest. Reordering shapeColumn means
                        // changing these indexes too.
                        int locationID = (int)vtLocationID;
                        string ENTRYID = EntryIDFromByteArray(gTmp);
                        int len = (int)gDate;
                        double origLen = (double)origLength;
                        DateTime msgRcv = Convert.ToDateTime(gModify);
                        DateTime msgMod = Convert.ToDateTime(gLength);

                        //This is a valid messaage, so we have read it up,
                        //so beware that item hash is not empty
                        if (entryID.Length > 0)
                        {
                          bool addItem = true;

                          if (_isDateLimited)
                          {
                            //Date limit is enabled
                            if (msgRcv < dateLimit)
                            {
                              //Ignore this item
                              addItem = false;
                            }
                          }

                          if ((addItem) && (folder.IsDateLimited))
                          {
                            //Date check
                            if (msgRcv < folderDateTimeLimit)
                            {
                              //Ignore this item
                              addItem = false;
                            }
                          }

                          if (addItem)
                          {

                            CacheItemInfoEx new_item = null;

                            CacheItemInfoEx item = null;

                            item = cFolder.FindByID(ENTRYID);

                            // Matching by entry ID keeps the cached file name and file time. The
                            // previous message modification time is kept in
                            // OldMessageLastModification for comparison.
                            if (item != null)
                            {
                              //Match found by EntryID
                              new_item = new CacheItemInfoEx();
                              new_item.DOCID = item.DOCID;
                              new_item.EntryID = item.EntryID;
                              new_item.FileName = item.FileName;
                              new_item.FileLastModification = item.FileLastModification;
                              new_item.ActualFileTime = item.ActualFileTime;
                              new_item.OldMessageLastModification = item.MessageLastModification;
                              new_item.MessageLastModification = msgMod;
                              new_item.MessageReceived = msgRcv;
                              new_item.MessageSize = len;
                              new_item.LocationID = locationID;
                              new_item.OriginalLenght = origLen;
                            }
                            else
                            {
                              bool found = false;

                              // Fallback match by DOCID. The item keeps its cached file but takes
                              // the new long-term entry ID.
                              if (isFolderRepaired)
                              {
                                //Try to find it by DOCID
                                item = cFolder.FindByDOCID(entryID);
                                if (item != null)
                                {
                                  //Match found
                                  new_item = new CacheItemInfoEx();
                                  new_item.DOCID = item.DOCID;
                                  new_item.EntryID = ENTRYID;
                                  new_item.FileName = item.FileName;
                                  new_item.FileLastModification = item.FileLastModification;
                                  new_item.ActualFileTime = item.ActualFileTime;
                                  new_item.OldMessageLastModification = item.MessageLastModification;
                                  new_item.MessageLastModification = msgMod;
                                  new_item.MessageReceived = msgRcv;
                                  new_item.MessageSize = len;
                                  new_item.LocationID = locationID;
                                  new_item.OriginalLenght = origLen;
                                  found = true;
                                }
                              }
                              if (!found)
                              {
                                new_item = new CacheItemInfoEx();
                                new_item.DOCID = entryID;
                                new_item.EntryID = ENTRYID;
                                new_item.MessageLastModification = msgMod;
                                new_item.MessageReceived = msgRcv;
                                new_item.MessageSize = len;
                                new_item.FileName = "";
                                // DateTime.MinValue makes CheckForChange and MessageDownloaded
                                // both return false, so a new item is never uploaded and is always
                                // downloaded.
                                new_item.FileLastModification = DateTime.MinValue;
                                // This will help us to figure out if the message has been modified.
                                new_item.OldMessageLastModification = DateTime.MinValue;
                                new_item.LocationID = locationID;
                                new_item.OriginalLenght = origLen;
                              }
                            }
                            //Clear item
                            item = null;
                            uncachedFolderItems.Add(new_item);
                          }//if add_item
                        }//if entryID length >0

                      }//if vtID (outlook 12)
                    }
                    catch (Exception ex)
                    {
                      TraceWriter.Write(this, "SynchronizationWorker >> Exception in message table reading", ex);
                    }
                  }

                }
                catch (Exception ex)
                {
                  TraceWriter.Write(this, "SynchronizationThreadEx >> Exception in chunk processing", ex);
                }
              }
              //Clear the old item collection
              cFolder.ClearItems();
              TraceWriter.Write(this, "SynchronizationWorker", "PERF: All messages processed");

              // Aborting here leaves this folder's dat file untouched.
              if (_abort)
                break;

              //Notify me, reading of the folder is finished
              if (Notify != null) Notify(new InfoEventArgs(4, 2, numOfOutlookItemsInFolder, folder.FolderName, null)); //SYNC FOLDERS END

              TraceWriter.Write(this, "SynchronizationWorker", "PERF: Reading files");
              //This is done in ordet to accelerate the CheckForChange method.
              //Because before this, we red dat file, now it reads cache folder after MAPI scanning.
              //Using dat information, the app needs to read each packages by file, but it is too slow.
              //To overcome this problem, we read first the contents of the cache folder, and
              //indentify quickly if the file is changed or not.
              SortedList<string, FileInfo> cachedFileTable = new SortedList<string, FileInfo>();
              DirectoryInfo cache_folder_ = new DirectoryInfo(currentCacheFolder);
              FolderTools.FindAllFilesInFolder(cache_folder_, ref cachedFileTable);
              TraceWriter.Write(this, "SynchronizationWorker", "PERF: Reading files finished");
              //Now process the newly collected uncached messages first
              //We try to check if these were really re-downloaded from the server
              //i.e. the local file was changed
              if (uncachedFolderItems.Count > 0)
              {
                TraceWriter.Write(this, "SynchronizationWorker", "PERF: Checking for change [total]");
                foreach (CacheItemInfoEx item in uncachedFolderItems)
                {
                  if ((_abort) || (!validateChanges))
                  {
                    break;
                  }
                  //Assume that we have all items cached
                  bool fileExists = true;
                  if (CheckForChange(currentCacheFolder, item, cachedFileTable, ref fileExists))
                  {
                    TraceWriter.Write(this, "SynchronizationWorker", "## The message in cache was changed!");
                    // Only logged; the upload below happens whether or not the message itself
                    // changed.
                    if (item.OldMessageLastModification != DateTime.MinValue)
                    {
                      if (item.MessageLastModification > item.OldMessageLastModification)
                        TraceWriter.Write(this, "SynchronizationWorker", "## The message was changed too!");
                    }

                    //Notify me
                    if (Notify != null) 
                      Notify(new InfoEventArgs(1, 1, 0, 
                        string.Format("Uploading message {0}",item.DOCID), null)); //UPLOAD

                    //Create new version of file
                    int result = CreateNewVersion(currentCacheFolder, _archiveServer, item, _mbxid, out this._abort);
                    if (result != 0)
                    {
                      if (Notify != null) 
                        Notify(new InfoEventArgs(2, 0, 0, 
                          string.Format("Failed to upload message {0}, {1}",item.DOCID, result),
                          new NotifyInfo(foldersSynced, uncachedFolderItems.Count, folder.FolderName))); //UPLOAD
                      //Count the messages which could not downloaded.
                      newMessages++;
                    }
                    else
                    {
                      //Notify me
                      if (Notify != null) 
                        Notify(new InfoEventArgs(7, 0, 0, 
                          string.Format("Version created {0}", item.DOCID),
                          new NotifyInfo(foldersSynced, uncachedFolderItems.Count, folder.FolderName))); //VERSION CREATED
                    }
                  }
                }//foreach
                TraceWriter.Write(this, "SynchronizationWorker",
                    "PERF: Checking for change finish [total]");
              }
              if (uncachedFolderItems.Count > 0)
              {
                TraceWriter.Write(this, "SynchronizationWorker", "PERF: Sorting");
                //Sort messages
                uncachedFolderItems.Sort(new CacheItemInfoExComparerReceived());
                TraceWriter.Write(this, "SynchronizationWorker", "Sorting finished");

                int itemIndex = 1, tIndex = 0;
                bool canNotDownload = false;

                TraceWriter.Write(this, "SynchronizationWorker", "PERF: Downloading messages");
                //Now download all uncached mails, if possible
                foreach (CacheItemInfoEx item in uncachedFolderItems)
                {
                  // Once canNotDownload is set it is never cleared for this folder, so every
                  // remaining item in the sorted list goes to removedItems.
                  if (_abort)
                    canNotDownload = true;

                  if((!canNotDownload) && (folder.IsLimited))
                  {
                    //Check if the cache folder is full now
                    double spaceUsing = item.OriginalLenght;
                    // The quota test adds the server-side OriginalLenght of the next item to
                    // currentSize, which sums the actual local file sizes. Example: with a limit
                    // of 10 MB = 10,485,760 bytes, currentSize 10,000,000 plus an item of 600,000
                    // exceeds it, and downloading stops.
                    if ((currentSize + spaceUsing) > folderLimit)
                    {
                      TraceWriter.Write(this, "SynchronizationWorker", "The cache folder limit was reached???");
                      canNotDownload = true;
                    }
                  }


                  if (!canNotDownload)
                  {
                    // freeSpace holds the bytes cached by folders already finished in this run
                    // (see the += after the loop), so this is the run-wide total so far.
                    long currentUsage = freeSpace + currentSize;

                    // This test applies only when date limiting is off. Over the global limit, an
                    // item is refused when the first entry of the global list was received later
                    // than the item.
                    if (((releaseAll) && (currentUsage > cacheLimit)))
                    {
                      if ((cachedItems.Count > 0) && (cachedItems[0].ReceiveDate > item.MessageReceived))
                      {
                        canNotDownload = true;
                      }
                    }
                  }

                  long currentFileSize = 0;
                  string absolutePath = "";

                  if (!canNotDownload)
                  {
                    //Check if the item is downloaded a long time ago
                    if (!MessageDownloaded(currentCacheFolder, item, ref currentFileSize, cachedFileTable))
                    {
                      string downloadedFileName = null;
                      //if item is not downloaded then perform the http request
                      //Notify me
                      if (Notify != null) Notify(new InfoEventArgs(1, 0, 0, 
                        string.Format("Downloading message {0}", item.DOCID),null)); //DOWNLOAD

                      // As with uploads, a cancelled authentication sets _abort. From the next
                      // item on, canNotDownload is set and the rest go to removedItems.
                      int result = DownloadMessage(currentCacheFolder, item.DOCID, _retrieveServer, ref downloadedFileName, out this._abort);
                      
                      if (result != 0)
                      {
                        TraceWriter.Write(this, "SynchronizationWorker",
                          string.Format("Failed to download message {0}, {1}", item.DOCID, result));
                        if (Notify != null) Notify(new InfoEventArgs(2, 0, result,
                          string.Format("Failed to download message {0}, {1}", item.DOCID, result),
                          new NotifyInfo(foldersSynced, uncachedFolderItems.Count, folder.FolderName))); //DOWNLOAD

                        // A failed item is left out of the new dat, so the next run treats it as
                        // uncached and tries again.
                        removedItems.AddItem(item);
                        currentFileSize = 0;

                        newMessages++;
                      }
                      else
                      {
                        //If all is right, then set the file information
                        FileInfo fInfo = new FileInfo(Path.Combine(currentCacheFolder, downloadedFileName));

                        // Only the bare name is stored. The UTC write time matches what
                        // MessageDownloaded compares against.
                        item.FileName = fInfo.Name;
                        item.FileLastModification = fInfo.LastWriteTimeUtc;
                        currentFileSize = fInfo.Length;

                        //Add to the info now
                        cachedNewItems.AddItem(item);

                        //Create cached info item
                        absolutePath = fInfo.FullName;
                        if (Notify != null) Notify(new InfoEventArgs(7, 0, 0,
                          string.Format("Message downloaded {0}", item.DOCID), 
                          new NotifyInfo(foldersSynced, uncachedFolderItems.Count, folder.FolderName))); //DOWNLOADED
                      }

                      //Notify me
                      if (showLocalSyncStatus)
                      {
                        if (Notify != null) Notify(new InfoEventArgs(0, uncachedFolderItems.Count, itemIndex, "", null)); //LOCAL STATUS
                      }
                    }
                    else
                    {
                      //Add to the info now
                      cachedNewItems.AddItem(item);

                      //Create cached info item
                      absolutePath = Path.Combine(currentCacheFolder, item.FileName);

                      if (tIndex > 9)
                      {
                        tIndex = 0;
                        //Notify me
                        if (showLocalSyncStatus)
                        {
                          if (Notify != null) Notify(new InfoEventArgs(0, uncachedFolderItems.Count, itemIndex, "", null)); //LOCAL STATUS
                        }
                      }
                    }
                    currentSize += currentFileSize;

                    if (absolutePath != "")
                    {
                      CacheInfoDetail cacheDetailItem = new CacheInfoDetail(absolutePath, item.MessageReceived, item.EntryID);

                      cachedItems.Add(cacheDetailItem);
                      // The list is re-sorted after every add because the check above and the
                      // final cache cleaning both read element 0.
                      cachedItems.Sort(new CacheInfoDetailComparerReceived());
                    }

                  }
                  else
                  {
                    removedItems.AddItem(item);
                  }

                  itemIndex++;
                }//foreach
                if (Notify != null) Notify(new InfoEventArgs(1, 2, 0, "", 
                  new NotifyInfo(foldersSynced, uncachedFolderItems.Count, folder.FolderName))); //DOWNLOAD END

                TraceWriter.Write(this, "SynchronizationWorker",
                  "PERF: Downloading messages finish");

                //Save new index file
                if (!_abort)
                {
                  //Update total cache usage
                  freeSpace += currentSize;

                }
                else
                {
                  // On abort, removed items that still have a file are written back into the dat.
                  // Their files stay counted and are not deleted as unlisted.
                  foreach (CacheItemInfoEx item in removedItems.ItemsInFolder.Values)
                  {
                    if (item.FileName.Length > 0)
                    {
                      //Cannot remove from cache folder because the overall size calculation
                      //algorith uses file size. To avoid a corrupt cache, the item stay in the cache
                      cachedNewItems.AddItem(item);
                    }
                  }
                  TraceWriter.Write(this, "SynchronizationWorker",
                    string.Format("[ABORT] Writing .dat file: {0}", cachedNewItems.ItemCount));
                  //Now Write cache file
                  cachedNewItems.SaveSettings();
                }
              }

              #region UPDATE AND DELETE CACHE

              if (!_abort)
              {
                // The process date advances only when no download or upload failed. Any failure
                // keeps the old date, so the next run's restriction picks those items up again.
                if (newMessages == 0)
                  cachedNewItems.FolderLastProcessDate = ODATE;

                TraceWriter.Write(this, "SynchronizationWorker",
                  string.Format("Writing .dat file: {0}", cachedNewItems.ItemCount));

                //Now Write cache file
                cachedNewItems.SaveSettings();

                TraceWriter.Write(this, "SynchronizationWorker", "PERF: Delete not used files");
                //Delete unused files from the cache folder
                DeleteNotUsedFiles(currentCacheFolder);
                TraceWriter.Write(this, "SynchronizationWorker", "PERF: Delete not used files finish");
              }

              cachedFileTable.Clear();
              #endregion

              uncachedFolderItems.Clear();
            }
            #endregion
          
            if (_abort)
              break;

            folderIndex++;

          }
          catch (Exception ex)
          {
            TraceWriter.Write(this, "SynchronizationWorker", ex);
            if (Notify != null) Notify(new InfoEventArgs(2, 1, 0, ex.Message, null));
          }

        }//foreach

        //This code cleans the cache
        #region CACHE CLEANING

        //We do not perform clean if mode is date limited only
        if (releaseAll)
        {
          // The cleaning stage measures GlobalStuff.mCurrentCache\Default, not _cacheFolder.
          string cacheFolder_ = Path.Combine(GlobalStuff.mCurrentCache, "Default");
          long errorSize = 0;
          DirectoryInfo di_ = new DirectoryInfo(cacheFolder_);
          if (di_.Exists)
          {
            errorSize = FolderTools.GetFolderSizeRecursive(di_);

            // Cleaning escalates in three steps, re-measuring after each: unknown folders, then
            // folders not set offline, then the oldest files from the global list.
            if (errorSize > cacheLimit)
            {
              TraceWriter.Write(this, "SynchronizationThreadEx", "Reducing cache size.");

              TraceWriter.Write(this, "SynchronizationThreadEx", "Remove the folders which are not known!");
              DeleteNotUsedFolders(di_.FullName);
              errorSize = FolderTools.GetFolderSizeRecursive(di_);
            }

            if (errorSize > cacheLimit)
            {
              TraceWriter.Write(this, "SynchronizationThreadEx", "Remove the folders which are not set for offline");
              foreach (FolderInfoEx folder in _cache.AllSettings.FolderTable.Values)
              {
                string subpath = Path.Combine(cacheFolder_, folder.ID);

                if (!folder.IsOffline)
                {
                  try
                  {
                    if (Directory.Exists(subpath))
                      Directory.Delete(subpath, true);
                  }
                  catch(Exception ex)
                  {
                    TraceWriter.Write("SynchronizationThreadEx", "Remove the folders which are not set for offline", ex);
                  }
                }
              }
              errorSize = FolderTools.GetFolderSizeRecursive(di_);
            }

            if (errorSize > cacheLimit)
            {
              TraceWriter.Write(this, "SynchronizationThreadEx", "Reduce cache size by removing the oldest files from actual global list");

              Dictionary<string, List<string>> eidMap = new Dictionary<string, List<string>>();

              if ((cachedItems != null) && (cachedItems.Count > 0))
              {
                // The head entry is removed in every case, including failed deletes, so the loop
                // always moves forward. It ends when the size is under the limit or the list is
                // empty.
                do
                {
                  FileInfo file = new FileInfo(cachedItems[0].FullPath);
                  long fLength = 0;
                  if (file.Exists)
                  {
                    fLength = file.Length;
                    try
                    {
                      TraceWriter.Write(this, "SynchronizationThreadEx", "Remove the oldest files from actual global list >> " + file.FullName);
                      file.Delete();

                      // The size is reduced by the deleted file's length instead of re-measuring
                      // the folder.
                      errorSize -= fLength;

                      string FOLDER = Path.GetDirectoryName(cachedItems[0].FullPath);
                      string DATFILE = Path.Combine(FOLDER, "CacheInfo.dat");

                      if (!eidMap.ContainsKey(DATFILE))
                      {
                        eidMap.Add(DATFILE, new List<string>() { cachedItems[0].EntryID });
                      }
                      else
                      {
                        eidMap[DATFILE].Add(cachedItems[0].EntryID);
                      }
                    }
                    catch (IOException ex)
                    {
                      TraceWriter.Write("SynchronizationThreadEx", "ReduceFolderSize", ex);
                    }
                    catch (Exception ex)
                    {
                      TraceWriter.Write("SynchronizationThreadEx", "ReduceFolderSize", ex);
                    }
                    finally
                    {
                      cachedItems.RemoveAt(0);
                    }
                  }
                  else
                  {
                    cachedItems.RemoveAt(0);
                  }
                }
                while ((errorSize > cacheLimit) && (cachedItems.Count > 0));
              }
              // Entry IDs are grouped per dat file so each dat is loaded and saved once, however
              // many of its files were removed.
              if ((eidMap != null) && (eidMap.Count > 0))
              {
                foreach (KeyValuePair<string, List<string>> pair in eidMap)
                {
                  if ((File.Exists(pair.Key)) && ((pair.Value != null) && (pair.Value.Count>0)))
                  {
                    CacheFolder folder = new CacheFolder();
                    folder.LoadSettings(pair.Key);

                    foreach (string eid in pair.Value)
                    {
                      CacheItemInfoEx item = folder.FindByID(eid);
                      if (item != null)
                        folder.RemoveItem(item);
                    }

                    folder.SaveSettings();
                  }
                }
              }
            }
            if (errorSize < cacheLimit)
            {
              TraceWriter.Write(this, "SynchronizationThreadEx", string.Format("Cache size: {0}   Limit: {1}", errorSize, cacheLimit));
            }
          }
        }
        #endregion

        //Notify me - synchronization finished or aborted.
        if (_abort)
        {
          if (Notify != null)
            Notify(new InfoEventArgs(4, 4, 0, "Aborted", null)); //SYNC FOLDERS END
        }
        else
        {
          if (Notify != null)
            Notify(new InfoEventArgs(4, 3, 0, "Finished", null)); //SYNC FOLDERS END
        }
      }
      catch (Exception ex)
      {
        TraceWriter.Write(this, "SynchronizationWorker", ex);
      }
      finally
      {
        // Cleared before OnFinish so a handler can start a new synchronization without hitting the
        // already-running check.
        _thread = null;
        if (OnFinish != null)
          OnFinish(new InfoEventArgs(100, 0, 0, "Finished", null));
      }
    }
    

    #endregion

    #region CHANGE DETECTION

    /// <summary>
    /// Checks if the cached file of the item was modified locally.
    /// </summary>
    /// <param name="folder">The cache folder.</param>
    /// <param name="cachedItem">The cached item.</param>
    /// <param name="fileMap">The files of the cache folder.</param>
    /// <param name="fileExists">Set to False if the file is missing or was modified.</param>
    /// <returns>Returns True if the local file was modified.</returns>
    private bool CheckForChange(string folder, CacheItemInfoEx cachedItem, SortedList<string,FileInfo> fileMap, ref bool fileExists)
    {
      try
      {
        if (cachedItem == null)
          throw new ArgumentNullException("cachedItem");

        if (cachedItem.FileLastModification == DateTime.MinValue)
        {
          //Cache was invalid, probably first synch fails
          return false;
        }

        if (string.IsNullOrEmpty(cachedItem.FileName))
        {
          return false;
        }

        if (!fileMap.ContainsKey(cachedItem.FileName))
        {
          string FILEPATH = Path.Combine(folder, cachedItem.FileName);
          TraceWriter.Write(this, "CheckForChange", string.Format("File not found: {0}", FILEPATH));
          fileExists = false;
          return false;
        }

        FileInfo fInfo = fileMap[cachedItem.FileName];

        //If timestamps are the same then return
        if (FolderTools.IsDateSame(fInfo.LastWriteTime, cachedItem.FileLastModification))
          return false;

        if (FolderTools.IsDateSame(fInfo.LastWriteTimeUtc, cachedItem.FileLastModification))
          return false;

        //If not the same, but they are the same by date, then correct the record
        DateTime LWTUUI = new DateTime(fInfo.LastWriteTimeUtc.Year, fInfo.LastWriteTimeUtc.Month,
                      fInfo.LastWriteTimeUtc.Day, fInfo.LastWriteTimeUtc.Hour,
                      fInfo.LastWriteTimeUtc.Minute, fInfo.LastWriteTimeUtc.Second);

        if (LWTUUI > cachedItem.FileLastModification)
        {
          TraceWriter.Write(this, "CheckForChange", string.Format("# The file was modified: {0} : {1}", cachedItem.FileLastModification.ToString(), LWTUUI.ToString()));
          fileExists = false;
          return true;
        }
        return false;

      }
      catch (Exception ex)
      {
        TraceWriter.Write(this, "CheckForChange", ex);
        return false;
      }
    }
    #endregion
    
    #region UPDATE

    /// <summary>
    /// Creates a new version when the local copy is different. This function uploads
    /// the file to the ArchiveServer, then call the webservice for registration.
    /// </summary>
    /// <param name="currentCacheFolder">Path to the cache folder.</param>
    /// <param name="archiveServer">Archive server connection parameters.</param>
    /// <param name="cachedItem">The Outlook item.</param>
    /// <param name="mbxid">Mailbox ID.</param>
    /// <returns>Returns 0 if OK, the error code of the upload or the registration if one of them fails,
    /// -1 if the input is invalid, -2 if some error</returns>
    private int CreateNewVersion(string currentCacheFolder, WebConnectionParameters archiveServer, CacheItemInfoEx cachedItem, int mbxid, out bool cancelled)
    {
      int result = 0;
      
      cancelled = false;

      try
      {
        if (cachedItem == null)
        {
          TraceWriter.Write(this, "CreateNewVersion", "Empty input parameter was provided");
          return -1;
        }

        if (cachedItem.FileLastModification == DateTime.MinValue)
        {
          TraceWriter.Write(this, "CreateNewVersion", "The file name is empty or the file modification date is invalid");
          return -1;
        }

        if (string.IsNullOrEmpty(cachedItem.FileName))
        {
          TraceWriter.Write(this, "CreateNewVersion", "The file name is empty or the file modification date is invalid");
          return -1;
        }

        TraceWriter.Write(this, "CreateNewVersion", string.Format("Entered {0}",cachedItem.FileName));

        string PATHONCLIENT = Path.Combine(currentCacheFolder, cachedItem.FileName);

        string PATHONSERVER;

        result = UploadFileEx(_archiveServer, PATHONCLIENT, mbxid, cachedItem.DOCID, out PATHONSERVER, out cancelled);
        
        if (result != 0)
        {
          TraceWriter.Write(this, "CreateNewVersion", string.Format("Failed to upload file! {0}", result));
          return result;
        }
        
        TraceWriter.Write(this, "CreateNewVersion", string.Format("File uploaded to: {0}", PATHONSERVER));

        result = WebServiceCreateVersion(_archiveServer, PATHONSERVER, mbxid, cachedItem.DOCID, cachedItem.EntryID, 0);

        if (result != 0)
        {
          TraceWriter.Write(this, "CreateNewVersion", string.Format("Failed to create new version! {0}", result));
          return result;
        }

        // The stored file time is refreshed after the version is registered, so the same local
        // edit is not uploaded again on the next pass.
        DateTime dt = FolderTools.GetFileInfo(PATHONCLIENT);
        //Store the current file date to be able to detect if the local file was the same as this or not,
        //otherwise the click on the item will result a new version creation
        cachedItem.FileLastModification = dt;

        return 0;

      }
      catch (Exception ex)
      {
        TraceWriter.Write(this, "CreateNewVersion", ex);
        return -2;
      }
    }

    /// <summary>
    /// Uploads a file to the archive server using http. It returns the file name in the response.
    /// </summary>
    /// <param name="tmpArchiveServer">Archive server specification (ip:port, ip, or DNS name)</param>
    /// <param name="pathOnClient">The absolute path of the file.</param>
    /// <param name="mbxid">Mailbox ID.</param>
    /// <param name="docid">The document id, i.e. the unique ID given by PAM when the document was originally archived.</param>
    /// <param name="pathOnServer">The server side file name when the operation was done successfully.</param>
    /// <returns>Returns 0 if successfull, nonzero values indicate exceptions during upload.
    /// </returns>
    private int UploadFileEx(WebConnectionParameters tmpArchiveServer, string pathOnClient, int mbxid, string docid, out string pathOnServer, out bool cancelled)
    {
      pathOnServer = null;
      string theUpload = null;
      cancelled = false;
      string URLTOCACHE = "";
      try
      {
        //Perform file upload for new object
        if (string.IsNullOrEmpty(tmpArchiveServer.ServerName))
        {
          throw new Exception("The archive server is empty.");
        }

        theUpload = tmpArchiveServer.Protocol + "://" + tmpArchiveServer.ServerName + "/exchangePAMWS/Uploader.aspx";
        TraceWriter.Write(this, "UploadFileEx", string.Format("Upload url = {0}", theUpload));

        if (string.IsNullOrEmpty(pathOnClient))
        {
          throw new Exception("File does not exist on client.");
        }
        else
        {
          if (!File.Exists(pathOnClient))
          {
            throw new Exception("File does not exist on client.");
          }
        }

        string fileName = Path.GetFileName(pathOnClient);
        // The tick prefix makes the server-side name differ on each upload of the same file.
        string saveAsFile = DateTime.Now.Ticks.ToString() + "_" + fileName;


        TraceWriter.Write(this, "UploadFileEx", string.Format("Path on client: {0}", pathOnClient));
        TraceWriter.Write(this, "UploadFileEx", string.Format("File name on server: {0}", saveAsFile));

        URLTOCACHE = URLUtils.GetUrlCache(theUpload);

        WebClient wcUpload = new WebClient();
        if (GlobalStuff.creds != null)
        {
          // A credential is added only when none exists for this URL and NTLM, since
          // CredentialCache.Add throws on a duplicate pair.
          if (GlobalStuff.creds.GetCredential(new Uri(URLTOCACHE), "NTLM") == null)
          {
            GlobalStuff.creds.Add(new Uri(URLTOCACHE), "NTLM", (NetworkCredential)GlobalStuff.netCreds);
          }
          wcUpload.Credentials = GlobalStuff.creds;
        }
        else
        {
          // Default credentials are used for this upload only; nothing is stored globally.
          wcUpload.Credentials = CredentialCache.DefaultCredentials;
        }

        wcUpload.Headers.Add("filename", saveAsFile);
        wcUpload.Headers.Add("MBXID", mbxid.ToString());
        wcUpload.Headers.Add("DOCGUID", docid);

        using (FileStream fs = new FileStream(pathOnClient, FileMode.Open))
        {
          byte[] outBuffer = new byte[fs.Length];
          fs.Read(outBuffer, 0, (int)fs.Length);

          //Using System.Net.WebClient
          wcUpload.UploadData(theUpload, outBuffer);
        }

        pathOnServer = wcUpload.ResponseHeaders["savedfilename"];
        TraceWriter.Write(this, "UploadFileEx", string.Format("Path on server = {0}", pathOnServer));

        string uploadResult = wcUpload.ResponseHeaders["result"];
        TraceWriter.Write(this, "UploadFileEx", string.Format("Result = {0}", uploadResult));

        wcUpload.Dispose();
        wcUpload = null;

        return 0;
      }
      catch (WebException ex)
      {
        TraceWriter.Write(this, "UploadFileEx >> Failed to connect to the server. Unauthorized access.", ex);
        // The info window is hidden while the authentication dialog shows and restored only when
        // the dialog is declined.
        if (GlobalStuff.fInfo != null)
          GlobalStuff.fInfo.Visible = false;

        //Check the error code
        if (Connect.ShowAuthenticationDialog(URLTOCACHE, ex, out cancelled))
        {
          // Each accepted dialog retries through recursion, so repeated failures nest one call per
          // attempt.
          int retValue = UploadFileEx(tmpArchiveServer, pathOnClient, mbxid, docid, out pathOnServer, out cancelled);
          return retValue;
        }
        else
        {
          if (GlobalStuff.fInfo != null)
            GlobalStuff.fInfo.Visible = true;
          return -1;
        }
      }
      catch (Exception ex)
      {
        TraceWriter.Write(this, "UploadFileEx >> Failed to upload file.", ex);
      }
      return -1;
    }

    /// <summary>
    /// Calls a web service method to create new version of the file in the DMS, and
    /// to save event log about the event.
    /// </summary>
    /// <param name="archiveServer">The connection parameters of the server.</param>
    /// <returns>Returns the result code of the web service, -1 if the request fails
    /// and -99 if the reply cannot be parsed.</returns>
    private int WebServiceCreateVersion(WebConnectionParameters archiveServer, string pathOnServer, int mbxid, string docid, string entryid, int storeType)
    {
      if(archiveServer == null)
      {
        return -1;
      }

      if (string.IsNullOrEmpty(archiveServer.ServerName))
      {
        return -1;
      }

      string reply = null;
      int rCode = 0;

      try
      {
        string ws_service = archiveServer.Protocol + "://" + archiveServer.ServerName + "/exchangePAMWS/exchangePAMWS.asmx";
        using (PAM4ExchangeService.exchangePAMService ws = new TelveZa.PAM4ExchangeService.exchangePAMService())
        {
          ws.Url = ws_service;

          if (GlobalStuff.creds != null)
          {
            if (GlobalStuff.creds.GetCredential(new Uri(ws_service), "NTLM") == null)
            {
              GlobalStuff.creds.Add(new Uri(ws_service), "NTLM", (NetworkCredential)GlobalStuff.netCreds);
            }
          }
          else
          {
            // With no credential cache yet, this installs default credentials globally, and later
            // uploads and downloads reuse them.
            GlobalStuff.netCreds = GlobalStuff.DefaultNetCreds;
            GlobalStuff.creds = new CredentialCache();
            GlobalStuff.creds.Add(new Uri(ws_service), "NTLM", (NetworkCredential)GlobalStuff.netCreds);
          }
          ws.Credentials = GlobalStuff.creds;
          ws.PreAuthenticate = true;

          TelveZa.PAM4ExchangeService.NewInstanceInfo newInstance_ = new TelveZa.PAM4ExchangeService.NewInstanceInfo();

          newInstance_.ArchiveMethod = 0;
          newInstance_.BodyAsContent = false;
          newInstance_.CurrentUser = "";
          newInstance_.DOCID = docid;
          newInstance_.EntryId = entryid;
          newInstance_.FolderId = "";
          newInstance_.HTMLBody = true;
          newInstance_.MBXID = mbxid;
          newInstance_.MessageType = 0;
          newInstance_.MSGFileName = pathOnServer;
          newInstance_.StoreId = "";
          newInstance_.StoreType = storeType;
          newInstance_.URL = "";

          reply = ws.CreateNewInstance(newInstance_);
        }
      }
      catch(Exception ex)
      {
        Logging.DebugMessage("WebServiceCreateVersion >> EXCEPTION >> Failed to send request, host probably not accessible. >> " + Logging.FormatError(ex), Logging.MsgTypes.msgDebug, "Synchronizer.WebServiceCreateVersion");
      }

      // Any exception above leaves reply null, which maps to -1.
      if ((reply == null) || (reply == string.Empty))
      {
        return -1;
      }

      Logging.DebugMessage("Create new version RESULT: " + reply, Logging.MsgTypes.msgDebug, "Synchronizer.WebServiceCreateVersion");
      //Parse result
      if (int.TryParse(reply.Substring(0, reply.IndexOf(' ')), out rCode))
        return rCode;

      return -99;//this means that the protokoll was not the expected one..
    }
    #endregion

    #region DELETE

    /// <summary>
    /// Deletes the files of the cache folder which are not listed in its cache info file.
    /// </summary>
    /// <param name="folderToProcess">The cache folder to clean.</param>
    private void DeleteNotUsedFiles(string folderToProcess)
    {
      try
      {
        CacheFolder cFolder = new CacheFolder();

        SortedDictionary<string, string> delMap = new SortedDictionary<string, string>();

        string datFileName = Path.Combine(folderToProcess, "CacheInfo.dat");
        cFolder.LoadSettings(datFileName);

        foreach (CacheItemInfoEx item in cFolder.ItemsInFolder.Values)
        {
          // Files are matched by name only; entries repeating a file name are added once.
          if (!delMap.ContainsKey(item.FileName))
            delMap.Add(item.FileName, item.DOCID);

        }

        DirectoryInfo thaSubFolder = new DirectoryInfo(folderToProcess);

        SortedList<string, FileInfo> fileMap = new SortedList<string, FileInfo>();

        FolderTools.FindAllFilesInFolder(thaSubFolder, ref fileMap);

        foreach (FileInfo f in fileMap.Values)
        {
          string thaFile = f.Name;

          // Every file not named in the dat is deleted, so a dat with no items clears all files
          // found in the folder.
          if (!delMap.ContainsKey(thaFile))
          {
            TraceWriter.Write(this, "DeleteNotUsedFiles", string.Format("# File will be deleted: {0}", thaFile));
            File.Delete(f.FullName);
          }

        }
      }
      catch (Exception ex)
      {
        TraceWriter.Write(this, "DeleteNotUsedFiles", ex);
      }
    }

    /// <summary>
    /// Deletes the subfolders of the cache which do not belong to any known folder.
    /// </summary>
    /// <param name="folderToProcess">The cache root folder.</param>
    private void DeleteNotUsedFolders(string folderToProcess)
    {
      try
      {
        DirectoryInfo rootFolder = new DirectoryInfo(folderToProcess);
        if (!rootFolder.Exists)
          return;

        List<string> knownFolders = new List<string>();
        foreach (FolderInfoEx folder in _cache.AllSettings.FolderTable.Values)
        {
          knownFolders.Add(folder.ID);
        }

        DirectoryInfo[] subFolders = rootFolder.GetDirectories();
        for (int i = subFolders.Length - 1; i >= 0; i--)
        {
          // Any subfolder whose name is not a known folder ID is removed recursively, including
          // folders not set for offline.
          if (!knownFolders.Contains(subFolders[i].Name))
          {
            TraceWriter.Write(this, "DeleteNotUsedFolders ", "Delete file: " + subFolders[i].Name);
            subFolders[i].Delete(true);
          }
        }
      }
      catch (Exception ex)
      {
        TraceWriter.Write(this, "DeleteNotUsedFolders", ex);
      }
    }
    #endregion

    #region EXCHANGE MANAGEMENT

    /// <summary>
    /// Read and store the message table's columns for later use
    /// </summary>
    /// <param name="spMessageItem"></param>
    /// <param name="isUnicode"></param>
    /// <returns>Returns 0 if successful, -1 on error.</returns>
    private int ReadDOCIDPropTag(IMessageItem spMessageItem, bool isUnicode, ref int propTagDOCID, ref int propTagLOCATIONID, ref int propTagOriginalLength)
    {
      const string PamDOCID = "DOCID";
      string PamSaveType = "PamSaveType";

      const string srvguid = "{00020329-0000-0000-C000-000000000046}";

      //If the method is called on a MessageItem object, GetIDsFromNames uses MYMAPIPROP::GetIDsFromNames to get an ID for the customized property.
      //If the method is called on an Outlook Contact or Outlook Document item, it tries to get the ID from the cache.

      try
      {
        if (spMessageItem != null)
        {
          //get the dynamicaly assigned ntProptag(PT_UNICODE,PT_STRING8) for custom named property DOCID (where prop type is unspecify)
          propTagDOCID = spMessageItem.GetIDsFromNames(srvguid, PamDOCID);

          //adjust property type to PT_STRING8, short makes acii type from unicode.
          if (isUnicode == false)
            propTagDOCID = ((propTagDOCID & (~((int)((uint)0xFFFF)))) | 0x001E);
          else
            propTagDOCID = ((propTagDOCID & (~((int)((uint)0xFFFF)))) | 0x001F);

          TraceWriter.Write(this, "ReadDOCIDPropTag", string.Format("# DOCID PROPTAG: {0}",propTagDOCID));

          //gets the dynamicaly assigned ntProptag(PT_UNICODE,PT_STRING8) for custom named property PamSaveType (where prop type is unspecify)
          propTagLOCATIONID = spMessageItem.GetIDsFromNames(srvguid, PamSaveType);
          // Type forced to 0x0003 (PT_LONG), which matches the (int) cast of column 5 when rows
          // are read.
          propTagLOCATIONID = ((propTagLOCATIONID & (~((int)((uint)0xFFFF)))) | 0x0003);
          TraceWriter.Write(this, "ReadDOCIDPropTag", string.Format("# LOCATIONID PROPTAG: {0}", propTagLOCATIONID));

          string PamOriginalLength = "OriginalLength";
          propTagOriginalLength = spMessageItem.GetIDsFromNames(srvguid, PamOriginalLength);
          // Type forced to 0x0005 (PT_DOUBLE), which matches the (double) cast of column 6 when
          // rows are read.
          propTagOriginalLength = ((propTagOriginalLength & (~((int)((uint)0xFFFF)))) | 0x0005);


          return 0;
        }

      }
      catch (Exception ex)
      {
        TraceWriter.Write(this, "ReadDOCIDPropTag", ex);
        return -1;
      }

      return -1;
    }

    /// <summary>
    /// The PR_LONGTERM_ENTRYID_FROM_TABLE is an array of bytes, this converts it
    /// to a string
    /// </summary>
    /// <param name="vtID">The long term entryid.</param>
    /// <returns>Returns the entryid as a hexadecimal string.</returns>
    private string EntryIDFromByteArray(object vtID)
    {
      try
      {
        string entryid = "";
        
        Array myArray = (Array)vtID;
        if (myArray == null)
          return null;

        int i;

        int loopTo = myArray.GetUpperBound(0);
        // Each byte becomes two uppercase hex digits, e.g. bytes 0x00, 0xAB give "00AB". A null
        // array returns null.
        for (i = myArray.GetLowerBound(0); i <= loopTo; i++)
        {
          object vByte = myArray.GetValue(i);
          byte b = (byte)vByte;
          entryid += b.ToString("X2");
        }

        return entryid;
      }
      catch (Exception ex)
      {
        TraceWriter.Write(this, "EntryIDFromByteArray", ex);
        return null;
      }
    }
    #endregion

    #region FILE MANAGEMENT

    /// <summary>
    /// Checks if the message was already downloaded into the cache folder and the
    /// cached file is not older than the message.
    /// </summary>
    /// <param name="baseFolder">
    /// The folder where the file is searched for
    /// </param>
    /// <param name="cachedItem">
    /// The cached item.
    /// </param>
    /// <param name="fileSize">
    /// The size of the cached file.
    /// </param>
    /// <param name="fileMap">
    /// The files of the cache folder.
    /// </param>
    /// <returns>
    /// Returns True if the file exists and is up to date.
    /// </returns>
    private bool MessageDownloaded(string baseFolder, CacheItemInfoEx cachedItem, ref long fileSize, SortedList<string, FileInfo> fileMap)
    {
      try
      {
        fileSize = 0;
        if (cachedItem == null)
          return false;

        if (cachedItem.FileLastModification == DateTime.MinValue)
        {
          //Cache was invalid, probably first synch fails
          return false;
        }

        if (string.IsNullOrEmpty(cachedItem.FileName))
        {
          return false;
        }

        string currentFile = Path.Combine(baseFolder, cachedItem.FileName);

        if (fileMap.ContainsKey(cachedItem.FileName))
        {
          FileInfo currentFileInfo = fileMap[cachedItem.FileName];
          fileSize = currentFileInfo.Length;
          DateTime tmpTime = currentFileInfo.LastWriteTimeUtc;
          // The cached file is stale when the message was modified after the file was last
          // written, and the file's size still counts toward usage.
          if (cachedItem.MessageLastModification > tmpTime)
          {
            TraceWriter.Write(this, "MessageDownloaded", string.Format("# The file is old: {0}: {1}", cachedItem.MessageLastModification.ToString(), tmpTime.ToString()));
            //Cached version is old
            return false;
          }

          return true;
        }

        TraceWriter.Write(this, "MessageDownloaded", string.Format("File not found: {0}. Try to download!", currentFile));

        //In any other case - related to cached_item - attempt to download message again
        return false;
      }
      catch (Exception ex)
      {
        TraceWriter.Write(this, "MessageDownloaded", ex);
        return false;
      }
    }
    #endregion

    #region DOWNLOAD

    /// <summary>
    /// Calls the getfile.aspx from server and saves the message into the cache folder.
    /// The first request gets the session key, the second one downloads the file
    /// using the encoded parameters.
    /// </summary>
    /// <param name="currentCachePath">The cache folder.</param>
    /// <param name="DOCID">The ID of the Document.</param>
    /// <param name="server">The retrieval server.</param>
    /// <param name="downloadedFileName">The path of the downloaded file.</param>
    /// <param name="cancelled">Set if the user cancelled the authentication.</param>
    /// <returns>Returns 0 if successful, -1 on error, -2 if the connection failed.</returns>
    public int DownloadMessage(string currentCachePath, string DOCID, WebConnectionParameters server, ref string downloadedFileName, out bool cancelled)
    {
      downloadedFileName = null;
      string downloadHost = "";
      cancelled = false;
      string URLTOCACHE = "";
      HttpWebResponse res = null;
      FileStream fs = null;

      try
      {
        TraceWriter.Write(this, "DownloadMessage", "Downloading document = " + DOCID + " from server: " + server);
        //Perform file download for new object

        CookieContainer cookieJar = new CookieContainer();

        downloadHost = server.Protocol + "://" + server.ServerName + "/exchangePAMWS/GetFile.aspx";
        HttpWebRequest req = (HttpWebRequest)HttpWebRequest.Create(downloadHost);

        URLTOCACHE = URLUtils.GetUrlCache(downloadHost);

        if (GlobalStuff.creds != null)
        {
          if (GlobalStuff.creds.GetCredential(new Uri(URLTOCACHE), "NTLM") == null)
          {
            GlobalStuff.creds.Add(new Uri(URLTOCACHE), "NTLM", (NetworkCredential)GlobalStuff.netCreds);
          }
        }
        else
        {
          GlobalStuff.netCreds = GlobalStuff.DefaultNetCreds;
          GlobalStuff.creds = new CredentialCache();
          GlobalStuff.creds.Add(new Uri(URLTOCACHE), "NTLM", (NetworkCredential)GlobalStuff.netCreds);
        }
        req.Credentials = GlobalStuff.creds;
        req.PreAuthenticate = true;
        req.CookieContainer = cookieJar;

        //Check network token
        string requestSession = EncodeUtils.Encode6bit(_AddinGUID);
        req.Headers.Add("REQUESTSESSION", requestSession);


        res = (HttpWebResponse)req.GetResponse();
        Stream rsp = res.GetResponseStream();
        StreamReader rspr = new StreamReader(rsp);
        string response = rspr.ReadToEnd();
        rspr.Close();
        rsp.Close();

        // Cookies from the first response are carried into the second request through the shared
        // container.
        cookieJar.Add(res.Cookies);
        res.Close();
        //End First REQUEST


        string clearParam = "DOCID=" + DOCID;
        // The tick value makes each download URL distinct.
        clearParam += "&TS=" + DateTime.Now.Ticks.ToString();
        clearParam += "&OUTLOOKVERSION=" + _outlookVersion;

        string xorParam;

        if (response != null)
        {
          xorParam = "02BB015A_" + EncodeUtils.EncodeXOR(clearParam, response);
          downloadHost = server.Protocol + "://" + server.ServerName + "/exchangePAMWS/GetFile.aspx?" + xorParam;
        }
        else
        {
          xorParam = EncodeUtils.Encode6bit(clearParam);
          downloadHost = server.Protocol + "://" + server.ServerName + "/exchangePAMWS/GetFile.aspx?PARAM=" + xorParam;
        }

        req = (HttpWebRequest)HttpWebRequest.Create(downloadHost);

        req.CookieContainer = cookieJar;
        if (GlobalStuff.creds != null)
        {
          if (GlobalStuff.creds.GetCredential(new Uri(URLTOCACHE), "NTLM") == null)
          {
            GlobalStuff.creds.Add(new Uri(URLTOCACHE), "NTLM", (NetworkCredential)GlobalStuff.netCreds);
          }
        }
        else
        {
          GlobalStuff.netCreds = GlobalStuff.DefaultNetCreds;
          GlobalStuff.creds = new CredentialCache();
          GlobalStuff.creds.Add(new Uri(URLTOCACHE), "NTLM", (NetworkCredential)GlobalStuff.netCreds);
        }
        req.Credentials = GlobalStuff.creds;
        req.PreAuthenticate = true;



        // Each DOCID maps to one fixed local name, and FileMode.Create overwrites an earlier copy.
        string localFile = "M" + DOCID + ".msg";

        TraceWriter.Write(this, "DownloadMessage", "Local filename = " + localFile);
        TraceWriter.Write(this, "DownloadMessage", "Local path     = " + currentCachePath);
        TraceWriter.Write(this, "DownloadMessage", "Download server= " + server.Protocol + "://" + server.ServerName);

        res = (HttpWebResponse)req.GetResponse();

        //Now get the stream
        rsp = res.GetResponseStream();

        string viewFilePath = Path.Combine(currentCachePath, localFile);
        fs = File.Open(viewFilePath, FileMode.Create, FileAccess.Write, FileShare.None);
        BinaryReader reader = new BinaryReader(rsp);
        BinaryWriter writer = new BinaryWriter(fs);

        long totalSize = 0;
        byte[] buffer;

        do
        {
          // Reads 32 KB blocks until a short block. A 70 KB file reads 32, 32 and 6 KB; an exact
          // multiple ends with one extra empty read.
          buffer = reader.ReadBytes(32 * 1024);
          writer.Write(buffer);
          totalSize += buffer.Length;
        }
        while (buffer.Length == 32 * 1024);

        if (reader != null)
        {
          reader.Close();
        }
        if (writer != null)
          writer.Close();

        if (fs != null)
          fs.Close();
        if (rsp != null)
          rsp.Close();
        if (res != null)
          res.Close();

        TraceWriter.Write(this, "DownloadMessage", "File was downloaded successfully and file is probably correct");

        //If all is right, then set the file information
        downloadedFileName = viewFilePath;

        return 0;
      }
      catch (WebException ex)
      {
        TraceWriter.Write(this, "DownloadMessage", "Failed to connect to the server. Unauthorized access. >> " + ex.ToString());
        if (GlobalStuff.fInfo != null)
          GlobalStuff.fInfo.Visible = false;
        //Check the error code
        if (Connect.ShowAuthenticationDialog(URLTOCACHE, ex, out cancelled))
        {
          // As in upload, an accepted authentication dialog retries through recursion.
          return DownloadMessage(currentCachePath, DOCID, server, ref downloadedFileName, out cancelled);
        }
        else
        {
          if (GlobalStuff.fInfo != null)
            GlobalStuff.fInfo.Visible = true;
          return -2;
        }
      }
      catch (Exception ex)
      {
        TraceWriter.Write(this, "DownloadMessage", "Failed to download file from the archive server: " + ex.ToString());
        return -1;
      }
      finally
      {
        // Closing the file and the response also releases the readers and streams that wrap them.
        if (fs != null)
          fs.Close();
        if (res != null)
          res.Close();
      }
    }
    #endregion
  }
}
