/*
 * Keeps one folder's cache index in memory as a sorted table of CacheItemInfoEx records keyed by
 * EntryID, and reads and writes it as a binary file. The file holds a 128-byte header with the
 * item count and the folder's last process date, followed by one fixed 658-byte record per item.
 * LoadSettings, or the DatFile setter, supplies the path that SaveSettings and RepairCacheFile
 * use. LoadSettings reads the file through DeserializeFast; when that fails, it rebuilds the file
 * from the other files in the same directory and loads it again. Lookups and edits change only the
 * in-memory table until SaveSettings writes the whole table back. IsCorrupted and ErrorDescription
 * are set by a failed load and cleared after a successful repair.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using log4net;

namespace AddinOfflineSync
{
    public class CacheFolder
    {
        /// <summary>
        /// Full path of the cache file; null until LoadSettings or the DatFile setter supplies it,
        /// and SaveSettings refuses to write while it is null or empty.
        /// </summary>
        private string _datFile;
        private string _folderID;
        private string _folderName;
        private string _id;
        /// <summary>
        /// Stored as raw 8 bytes at header offset 4; InvalidateFolder and RepairCacheFile reset it
        /// to 0.
        /// </summary>
        private double _folderLastProcessDate;
        /// <summary>
        /// Items keyed by EntryID, so each EntryID appears at most once; the constructor creates it
        /// empty and RepairCacheFile replaces it with a new table.
        /// </summary>
        private SortedDictionary<string, CacheItemInfoEx> _table;
        /// <summary>
        /// Set by DeserializeFast on any failure and read by LoadSettings to decide whether to
        /// attempt a repair.
        /// </summary>
        private bool _isCorrupted;

        public string DatFile
        {
            get { return _datFile; }
            set { _datFile = value; }
        }

        public string FolderID
        {
            get { return _folderID; }
            set { _folderID = value; }
        }

        public string FolderName
        {
            get { return _folderName; }
            set { _folderName = value; }
        }

        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public double FolderLastProcessDate
        {
            get { return _folderLastProcessDate; }
            set { _folderLastProcessDate = value; }
        }

        public SortedDictionary<string, CacheItemInfoEx> ItemsInFolder
        {
            get { return _table; }
            set { _table = value; }
        }

        /// <summary>
        /// Reports 0 rather than throwing when the table has been set to null through
        /// ItemsInFolder.
        /// </summary>
        public int ItemCount
        {
            get
            {
                if (_table == null)
                {
                    return 0;
                }
                else
                {
                    return _table.Count;
                }
            }
        }

        public bool IsCorrupted
        {
            get { return _isCorrupted; }
            set { _isCorrupted = value; }
        }

        private string _errorDescription = "";

        public string ErrorDescription
        {
            get { return _errorDescription; }
            set { _errorDescription = value; }
        }

        public CacheFolder()
        {
            _table = new SortedDictionary<string, CacheItemInfoEx>();
            _datFile = null;
        }

        /// <summary>
        /// Writes the header, then every item record in EntryID order, replacing any existing file
        /// through FileMode.Create. Header bytes 0-3 hold the item count and bytes 4-11 the last
        /// process date, in the machine's byte order; bytes 12-127 stay 0xFF. With 3 items the file
        /// is 128 + 3 * 658 = 2102 bytes. An exception part-way through is logged and rethrown, and
        /// the file then holds only what was written before it.
        /// </summary>
        private void Serialize()
        {
            try
            {
                using (FileStream fs = new FileStream(_datFile, FileMode.Create, FileAccess.Write))
                {
                    using (BinaryWriter wr = new BinaryWriter(fs))
                    {
                        byte[] header = new byte[ConstantSizes.CACHEINFO_HEADER_SIZE];
                        for (int i = 0; i < ConstantSizes.CACHEINFO_HEADER_SIZE; i++)
                        {
                            header[i] = 0xFF;
                        }

                        int index = 0;
                        int numberOfItems = _table.Count;

                        byte[] temp = BitConverter.GetBytes(numberOfItems);
                        for (int j = 0; j < 4; j++)
                        {
                            header[index++] = temp[j];
                        }

                        temp = BitConverter.GetBytes(_folderLastProcessDate);
                        for (int j = 0; j < 8; j++)
                        {
                            header[index++] = temp[j];
                        }

                        // Write header to the file
                        wr.Write(header);

                        // Serialize items objects
                        byte[] buffer;
                        foreach (CacheItemInfoEx item in _table.Values)
                        {
                            buffer = item.Serialize();
                            if (buffer == null)
                            {
                                throw new Exception("Failed to serialize item.");
                            }

                            try
                            {
                                // Write CacheItemInfo to the file
                                wr.Write(buffer);
                            }
                            catch (Exception eIn)
                            {
                                TraceWriter.Write(this, "Serialize >> Failed to serialize item to the cache file >> " + _datFile, eIn);
                                throw;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TraceWriter.Write(this, "Serialize >> Failed to serialize cache folder.", e);
                throw;
            }
        }

        /// <summary>
        /// Reads the same layout one record per read. Unlike DeserializeFast, it requires the file
        /// to exist and adds records with Add, so a repeated EntryID throws. It does not set
        /// IsCorrupted; every failure is logged and rethrown. Items are added to whatever the table
        /// already holds.
        /// </summary>
        private void Deserialize()
        {
            try
            {
                using (FileStream fs = new FileStream(_datFile, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader reader = new BinaryReader(fs))
                    {
                        // Read header into the buffer
                        byte[] bufToGetHeader = reader.ReadBytes(ConstantSizes.CACHEINFO_HEADER_SIZE);
                        if (bufToGetHeader == null || 
                            bufToGetHeader.Length < ConstantSizes.CACHEINFO_HEADER_SIZE)
                        {
                            throw new Exception("The header is invalid.");
                        }

                        // Offsets match Serialize: item count at byte 0, last process date at byte
                        // 4.
                        int numberOfItems = BitConverter.ToInt32(bufToGetHeader, 0);
                        _folderLastProcessDate = BitConverter.ToDouble(bufToGetHeader, 4);

                        for (int i = 0; i < numberOfItems; i++)
                        {
                            // At end of file ReadBytes returns fewer bytes instead of throwing, so
                            // the length check catches a file that ends before the stated item
                            // count.
                            byte[] buffer = reader.ReadBytes(ConstantSizes.CACHEITEMINFO_SIZE);
                            if (buffer == null || 
                                buffer.Length < ConstantSizes.CACHEITEMINFO_SIZE)
                            {
                                throw new Exception("The item is invalid. " + i.ToString());
                            }

                            CacheItemInfoEx obj = new CacheItemInfoEx();

                            if (!obj.Deserialize(buffer))
                            {
                                TraceWriter.Write(this, "Deserialize", "Failed to deserialize item.");
                                continue;
                            }

                            string entryID = obj.EntryID;
                            // Adding item to the list
                            _table.Add(entryID, obj);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TraceWriter.Write(this, "Deserialize", e);
                throw;
            }
        }

        /// <summary>
        /// Loads the file with DESERIALIZE_BATCH_SIZE records per read instead of one read per
        /// record. A missing file loads nothing and does not throw. Any failure sets IsCorrupted
        /// and ErrorDescription and rethrows, which LoadSettings relies on to start a repair.
        /// Records read before the failure stay in the table, and for a repeated EntryID the first
        /// record is kept.
        /// </summary>
        private void DeserializeFast()
        {
            try
            {
                if (File.Exists(_datFile))
                {
                    using (FileStream fs = new FileStream(_datFile, FileMode.Open, FileAccess.Read))
                    {
                        using (BinaryReader reader = new BinaryReader(fs))
                        {
                            // Read header into the buffer
                            byte[] bufToGetHeader = reader.ReadBytes(ConstantSizes.CACHEINFO_HEADER_SIZE);
                            if (bufToGetHeader == null ||
                                bufToGetHeader.Length < ConstantSizes.CACHEINFO_HEADER_SIZE)
                            {
                                throw new Exception("The header is invalid.");
                            }

                            int numberOfItems = BitConverter.ToInt32(bufToGetHeader, 0);
                            _folderLastProcessDate = BitConverter.ToDouble(bufToGetHeader, 4);

                            // Calculate batch count
                            int packetCounts = numberOfItems / ConstantSizes.DESERIALIZE_BATCH_SIZE;
                            // Ceiling division: 120 items with a batch size of 50 give 2 full
                            // batches plus a remainder of 20, so 3 batches in all.
                            if (numberOfItems % ConstantSizes.DESERIALIZE_BATCH_SIZE != 0)
                            {
                                packetCounts = packetCounts + 1;
                            }

                            int numberOfItemsInPacket = ConstantSizes.DESERIALIZE_BATCH_SIZE;

                            for (int i = 0; i < packetCounts; i++)
                            {
                                // Every batch except the last is full. The last holds the
                                // remainder, or a full batch when the count divides evenly; for
                                // example, 100 items give two batches of 50. A count of 0 gives no
                                // batches and no reads.
                                if (i < packetCounts -1 )
                                {
                                    numberOfItemsInPacket = ConstantSizes.DESERIALIZE_BATCH_SIZE;
                                }
                                else
                                {
                                    numberOfItemsInPacket = numberOfItems % ConstantSizes.DESERIALIZE_BATCH_SIZE;
                                    if (numberOfItemsInPacket == 0)
                                    {
                                        numberOfItemsInPacket = ConstantSizes.DESERIALIZE_BATCH_SIZE;
                                    }
                                }

                                // Near the end of the file ReadBytes returns fewer bytes than
                                // asked. The copy loop below then indexes past the buffer, and the
                                // outer catch marks the file corrupted.
                                byte[] buffer = reader.ReadBytes(ConstantSizes.CACHEITEMINFO_SIZE * numberOfItemsInPacket);
                                if (buffer == null)
                                {
                                    throw new Exception("Batch is invalid. " + i.ToString());
                                }

                                for (int j = 0; j < numberOfItemsInPacket; j++)
                                {
                                    CacheItemInfoEx obj = new CacheItemInfoEx();
                                    // Each record is copied into its own 658-byte array because
                                    // CacheItemInfoEx.Deserialize reads its fields from offset 0.
                                    byte[] tmp = new byte[ConstantSizes.CACHEITEMINFO_SIZE];
                                    for (int x = 0; x < ConstantSizes.CACHEITEMINFO_SIZE; x++)
                                    {
                                        tmp[x] = buffer[j * ConstantSizes.CACHEITEMINFO_SIZE + x];
                                    }

                                    try
                                    {
                                        // Deserialize one item from the buffer
                                        if (!obj.Deserialize(tmp))
                                        {
                                            TraceWriter.Write(this, "DeserializeFast", "Failed to deserialize item.");
                                            continue;
                                        }

                                        string entryID = obj.EntryID;
                                        // Later records with an EntryID already in the table are
                                        // dropped without logging.
                                        if (!_table.ContainsKey(entryID))
                                        {
                                            // Adding item to the list
                                            _table.Add(entryID, obj);
                                        }
                                    }
                                    catch (ControlByteException ecb)
                                    {
                                        TraceWriter.Write(this, "DeserializeFast", "Failed to deserialize item in folder >> " + _datFile + "\n  >> ControlByteException: " + ecb.ToString());
                                        // Mark file as corrupted
                                        IsCorrupted = true;
                                        ErrorDescription = "Control byte is invalid";
                                        // The outer catch also receives this rethrow and
                                        // overwrites ErrorDescription with the exception's own
                                        // message.
                                        throw ecb;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TraceWriter.Write(this, "DeserializeFast", "Failed to deserialize item in folder >> " + _datFile);
                TraceWriter.Write(this, "DeserializeFast", e);
                // Mark file as corrupted
                IsCorrupted = true;
                ErrorDescription = e.Message;
                throw e;
            }
        }

        // Find item by ENTRYID - unique MAPI system item ID
        public CacheItemInfoEx FindByID(string id)
        {
            if (_table == null)
            {
                throw new Exception("The table was not loaded.");
            }

            if (String.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }

            // Exact key lookup on EntryID; a missing key gives null, while a null or empty id
            // throws before this point.
            if (_table.ContainsKey(id))
            {
                return _table[id];
            }
            else
            {
                return null;
            }
        }

        // Find item by DOCID - unique Advanced system item ID
        public CacheItemInfoEx FindByDOCID(string id)
        {
            if (_table == null)
            {
                throw new Exception("The table was not loaded.");
            }

            if (String.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }

            // DOCID is not the key, so this scans every item with an exact, case-sensitive
            // comparison. When several items share a DOCID, the one earliest in EntryID sort order
            // is returned.
            foreach (CacheItemInfoEx item in _table.Values)
            {
                if (item.DOCID == id)
                {
                    return item;
                }
            }

            return null;
        }

        #region Constructors
        /// <summary>
        /// Sets the file path, then loads. DeserializeFast marks IsCorrupted on every failure, so
        /// any load error leads to RepairCacheFile, followed by a second load whose failure is only
        /// logged. If the repair itself fails, IsCorrupted stays true. Load failures are handled
        /// here and are not rethrown to the caller.
        /// </summary>
        public void LoadSettings(string datFile)
        {
            _datFile = datFile;
            // Try to deserialize
            // If the file is corrupted, than repair it
            // and deserialize again
            try
            {
                DeserializeFast();
            }
            catch
            {
                if (IsCorrupted)
                {
                    TraceWriter.Write(this, "LoadSettings", "CacheInfo.dat file is corrupted or does not exists. Try to repair it...");
                    if (RepairCacheFile())
                    {
                        IsCorrupted = false;
                        ErrorDescription = "";
                        try
                        {
                            DeserializeFast();
                        }
                        catch (Exception e)
                        {
                            // still can't deserialize - repair attempt failed
                            TraceWriter.Write(this, "LoadSettings", " Deserialization failed after repair!!!1");
                            TraceWriter.Write(this, "LoadSettings", e);
                        }
                    }
                }
            }
        }
        #endregion Constructors


        #region Methods
        /// <summary>
        /// Writes the whole in-memory table over the file. The Hidden attribute is removed first
        /// because Windows refuses to open an existing hidden file with FileMode.Create. It is set
        /// again after the write, so the file stays hidden between saves.
        /// </summary>
        public void SaveSettings()
        {
            if (String.IsNullOrEmpty(_datFile))
            {
                throw new Exception("The object was not loaded yet.");
            }

            FileInfo fi;
            if (File.Exists(_datFile))
            {
                fi = new FileInfo(_datFile);
                if(fi != null &&
                    (fi.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                {
                    fi.Attributes = fi.Attributes & ~FileAttributes.Hidden;
                }
            }

            // If Serialize throws, the exception propagates and the file is left without the
            // Hidden attribute.
            Serialize();
            if (File.Exists(_datFile))
            {
                fi = new FileInfo(_datFile);
                if (fi != null &&
                    (fi.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                {
                    fi.Attributes = fi.Attributes | FileAttributes.Hidden;
                }
            }
        }

        public void ClearItems()
        {
            if (_table == null)
            {
                throw new Exception("The table was not loaded.");
            }

            // Empties the table in memory only; the file changes on the next SaveSettings.
            _table.Clear();
        }

        public void AddItem(CacheItemInfoEx item)
        {
            if (_table == null)
            {
                throw new Exception("The table was not loaded.");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Stores or replaces by EntryID: a new item with an EntryID already present takes the
            // place of the stored one. Nothing is written to disk here.
            if (_table.ContainsKey(item.EntryID))
            {
                _table.Remove(item.EntryID);
                _table.Add(item.EntryID, item);
            }
            else
            {
                _table.Add(item.EntryID, item);
            }
        }

        public void RemoveItem(CacheItemInfoEx item)
        {
            if (_table == null)
            {
                throw new Exception("The table was not loaded.");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Removal goes by EntryID, so any object carrying the same EntryID removes the stored
            // one; an unknown EntryID is ignored.
            if (_table.ContainsKey(item.EntryID))
            {
                _table.Remove(item.EntryID);
            }
        }

        public void InvalidateFolder()
        {
            if (_table == null)
            {
                throw new Exception("The table was not loaded.");
            }

            // Resets the last process date to 0 in memory; the file changes on the next
            // SaveSettings.
            _folderLastProcessDate = 0;
        }



        #endregion Methods

        #region Repair cache folder methods
        // Use this method ONLY if VERY sure no Outlook.exe process uses this file!!!
        public bool RepairCacheFile()
        {
            try
            {
                // Rebuilds the index from the directory that holds the cache file. Each file whose
                // name does not contain CacheInfo becomes one placeholder item, and the result is
                // saved over the cache file. The table is then emptied, so the caller's next load
                // reads the items back from disk. Returns false after logging if any step throws,
                // such as listing the directory or converting a file size larger than
                // int.MaxValue.
                string baseDirectory = Path.GetDirectoryName(_datFile);
                string[] filesInFolder = Directory.GetFiles(baseDirectory);

                TraceWriter.Write("CacheFolder", "RepairCacheFile", "Number of files >> " + filesInFolder.Length);

                _table = new SortedDictionary<string, CacheItemInfoEx>();

                if (filesInFolder != null && filesInFolder.Length > 0)
                {
                    for (int i=0; i<filesInFolder.Length; i++)
                    {
                        FileInfo file = new FileInfo(filesInFolder[i]);
                        // Any name containing CacheInfo, including the cache file itself, is
                        // skipped.
                        if (String.Compare(file.Name, "CacheInfo.dat") == 0 ||
                            file.Name.IndexOf("CacheInfo") >= 0)
                        {
                            continue;
                        }

                        CacheItemInfoEx newItem = new CacheItemInfoEx();
                        newItem.EntryID = GenerateEntryID();
                        // DOCID is the file name without its extension, with every leading 'M'
                        // trimmed: M100.txt gives 100 and MM7.txt gives 7.
                        newItem.DOCID = Path.GetFileNameWithoutExtension(file.Name).TrimStart('M');
                        newItem.ActualFileTime = DateTime.MinValue;
                        // Only the file time is set, to the current UTC time; message dates stay
                        // DateTime.MinValue, which Serialize stores as 0.
                        newItem.FileLastModification = DateTime.Now.ToUniversalTime();
                        newItem.FileName = file.Name;
                        newItem.LocationID = 0;
                        newItem.MessageLastModification = DateTime.MinValue;
                        newItem.MessageReceived = DateTime.MinValue;
                        // Convert.ToInt32 throws for a length above int.MaxValue, which ends the
                        // repair with false.
                        newItem.MessageSize = Convert.ToInt32(file.Length);
                        newItem.OldMessageLastModification = DateTime.MinValue;
                        newItem.OriginalLenght = 0;
                        newItem.SortColumn = 0;
                        
                        if (!_table.ContainsKey(newItem.EntryID))
                        {
                            _table.Add(newItem.EntryID, newItem);
                        }
                    }
                }

                FolderLastProcessDate = 0;

                // Save repaired file!!!!
                SaveSettings();

                // Emptied after saving so that the following DeserializeFast fills the table only
                // from the file just written.
                _table.Clear();

                return true;
            }
            catch (Exception e)
            {
                TraceWriter.Write(this, "RepairCacheFile", e);
                return false;
            }
        }

        /// <summary>
        /// Builds a placeholder EntryID: DUMMY followed by the 32 uppercase hex digits of a new
        /// GUID (37 characters), padded with '0' to 140 characters. This fits within the 256
        /// characters a record stores, and IsCacheFolderRepaired looks for the DUMMY text.
        /// </summary>
        private string GenerateEntryID()
        {
            string dummyEntryID = "DUMMY";
            Guid guid = Guid.NewGuid();
            string uniquePart = guid.ToString("N").ToUpperInvariant();
            return (dummyEntryID + uniquePart).PadRight(140, '0');
        }

        /// <summary>
        /// Returns true when any EntryID contains DUMMY in any letter case, as GenerateEntryID
        /// produces; a null or empty table gives false. RepairCacheFile empties the table, so this
        /// reflects the items loaded back after the repair.
        /// </summary>
        public bool IsCacheFolderRepaired()
        {
            try
            {
                if (_table == null || _table.Count == 0)
                {
                    return false;
                }

                foreach (string item in _table.Keys)
                {
                    if (item.IndexOf(
                        "DUMMY",
                        StringComparison.InvariantCultureIgnoreCase) > -1)
                    {
                        return true;
                    }
                }

                return false;
            }
            catch (Exception e)
            {
                TraceWriter.Write(this, "IsCacheFolderRepaired", e);
                return false;
            }
        }
        #endregion Repair cache folder methods
    }
}
