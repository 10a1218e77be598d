/*
 * Keeps the folder records in memory, keyed and ordered by FolderID, and saves them as a single
 * binary file. LoadSettings stores the file path and, when the file exists, reads a 128-byte
 * header whose first four bytes hold the record count, then that many 1350-byte FolderInfoEx
 * records. SaveSettings rewrites the whole file from the table in the same layout, so it needs a
 * path set first through LoadSettings or SettingsFile. AddItem replaces any record with the same
 * FolderID, and FindByID looks one up.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.IO;


namespace AddinOfflineSync
{
    public class FolderSettings
    {
        #region members

        private string _settingsFile;
        /// <summary>
        /// Keys are each record's FolderID, so records are written in key order and there is at
        /// most one record per FolderID. A null FolderID cannot be used as a key.
        /// </summary>
        private SortedDictionary<string, FolderInfoEx> _table;

        #endregion

        #region properties

        public string SettingsFile
        {
            get { return _settingsFile; }
            set { _settingsFile = value; }
        }
        
        /// <summary>
        /// Returns the live dictionary, so changes a caller makes here are what SaveSettings writes
        /// next.
        /// </summary>
        public SortedDictionary<string, FolderInfoEx> FolderTable
        {
            get { return _table; }
        }
        
        public int FolderCount
        {
            get { return _table.Count; }
        }

        #endregion
        
        #region constructor

        public FolderSettings()
        {
            _table = new SortedDictionary<string, FolderInfoEx>();
            _settingsFile = null;
        }

        #endregion

        #region private methods

        /// <summary>
        /// FileMode.Create truncates any existing file. Three folders give 128 + 3 × 1350 = 4178
        /// bytes. Errors are traced and then rethrown, so a failed save reaches the caller and may
        /// leave a partly written file.
        /// </summary>
        private void Serialize()
        {
            if (string.IsNullOrEmpty(_settingsFile))
            {
                throw new Exception("The settings file was not specified.");
            }

            try
            {
                using (FileStream fs = new FileStream(_settingsFile, FileMode.Create, FileAccess.Write))
                {
                    using (BinaryWriter writer = new BinaryWriter(fs))
                    {
                        // write the header information
                        // full buffer = 128 bytes
                        byte[] fullHeaderBuffer = new byte[128];
                        for (int i = 0; i < 128; i++)
                        {
                            // Apart from the count in the first four bytes, the header is left as
                            // 0xFF, the same fill FolderInfoEx uses for its unused bytes.
                            fullHeaderBuffer[i] = 0xFF;
                        }
                        int offset = 0;
                        int num = _table.Count;
                        byte[] lengthBuffer = BitConverter.GetBytes(num);
                        for (int i = 0; i < 4; i++)
                        {
                            fullHeaderBuffer[offset++] = lengthBuffer[i];
                        }
                        writer.Write(fullHeaderBuffer);

                        // Serialize folders
                        foreach (FolderInfoEx fi in _table.Values)
                        {
                            byte[] fiBuffer = fi.Serialize();
                            if (fiBuffer == null)
                            {
                                throw new Exception("Failed to serialize folder.");
                            }
                            writer.Write(fiBuffer);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                TraceWriter.Write(this, "Serialize >> Failed to serialize folder settings. ", ex);
                throw;
            }
        }

        /// <summary>
        /// Any exception, from a short read, a bad record or a FolderID already in the table, is
        /// traced and turns into false. Records added before the failure stay in the table. Records
        /// are added to the existing table, which is not cleared first.
        /// </summary>
        private bool Deserialize()
        {
            
            try
            {
                using (FileStream fs = new FileStream(_settingsFile, FileMode.Open, FileAccess.Read))
                {
                    using (BinaryReader writer = new BinaryReader(fs))
                    {
                        // read the header information
                        // full buffer = 128 bytes

                        byte[] fullHeaderBuffer = writer.ReadBytes(128);
                        if ((fullHeaderBuffer == null) || (fullHeaderBuffer.Length < 128))
                        {
                            throw new Exception("The header is invalid.");
                        }
                        int offset = 0;
                        int num = BitConverter.ToInt32(fullHeaderBuffer, offset);

                        // Deserialize folders
                        for (int i = 0; i < num; i++)
                        {
                            byte[] fiBuffer = writer.ReadBytes(1350);
                            // ReadBytes returns fewer bytes at the end of the file, so a count
                            // larger than the number of stored records ends here.
                            if ((fiBuffer == null) || (fiBuffer.Length < 1350))
                            {
                                throw new Exception("The item is invalid. " + i.ToString());
                            }
                            FolderInfoEx fi = new FolderInfoEx();
                            if (!fi.Deserialize(fiBuffer))
                            {
                                TraceWriter.Write(this, "Deserialize", "Failed to deserialize folder.");
                                continue;
                            }

                            string key = fi.FolderID;
                            // Add throws on a FolderID that is already present, which stops the
                            // load and returns false.
                            _table.Add(key, fi);
                        }
                    }
                }
                return true;
            }
            catch (System.Exception ex)
            {
                TraceWriter.Write(this, "Deserialize", ex);
                return false;
            }
        }

        #endregion

        #region public methods

        /// <summary>
        /// The path is kept even when the file is missing, so a later SaveSettings creates the file
        /// at that path. It returns false both for a missing file and for a failed read.
        /// </summary>
        public bool LoadSettings(string settingsFile)
        {
            _settingsFile = settingsFile;
            if (File.Exists(_settingsFile))
            {
                return Deserialize();                
            }
            else
            {
                TraceWriter.Write(this, "LoadSettings", "File not exist: " + settingsFile);
                return false;
            }
        }

        public void SaveSettings()
        {
            if (string.IsNullOrEmpty(_settingsFile))
            {
                throw new Exception("The object was not loaded yet.");
            }

            Serialize();
        }

        /// <summary>
        /// Empties only the in-memory table; the file is unchanged until SaveSettings runs.
        /// </summary>
        public void Clear()
        {
            if (_table == null)
            {
                throw new Exception("The settings were not loaded.");
            }

            _table.Clear();
        }

        /// <summary>
        /// Throws ArgumentNullException on a null or empty id and returns null when no record has
        /// that FolderID.
        /// </summary>
        public FolderInfoEx FindByID(string id)
        {
            if (_table == null)
            {
                throw new Exception("The settings were not loaded.");
            }

            if (string.IsNullOrEmpty(id))
            {
                throw new ArgumentNullException("id");
            }

            if (_table.ContainsKey(id))
            {
                return _table[id];
            }

            return null;
        }

        public void AddItem(FolderInfoEx item)
        {
            if (_table == null)
            {
                throw new Exception("The table was not loaded.");
            }

            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Replacing rather than adding keeps one entry per FolderID. A later AddItem with the
            // same FolderID overwrites the earlier object.
            if (_table.ContainsKey(item.FolderID))
            {
                // Remove the existing item
                _table.Remove(item.FolderID);
                _table.Add(item.FolderID, item);
            }
            else
            {
                // Add it
                _table.Add(item.FolderID, item);
            }
        }

        #endregion

    }
}
