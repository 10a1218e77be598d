/*
 * Holds offline cache settings with per-folder settings, compares two instances while recording
 * whether the folder part differs, and makes deep copies; it also defines a plain record for a
 * server location. Equals sets FolderSettingsChanged as a side effect, so that property reflects
 * only the most recent comparison made on this instance.
 */
using System;
using System.Collections.Generic;
using TelveZa;

namespace TelveZa
{
    class Settings : IEquatable<Settings>, ICloneable
    {
        private bool _explicitOfflineSettings;
        private bool _limitByDate;
        private int _cacheDateLimit;
        private int _cacheLimit;
        
        public bool ShrinkCache
        {
            get { return _shrinkCache; }
        }
        Dictionary<string, CFolderSettings> _folderSettings;
        private bool _shrinkCache;
        /// <summary>
        /// Set only by Equals(Settings); true when the last comparison found a folder key on one
        /// side only, or a folder whose settings differ.
        /// </summary>
        private bool _folderSettingsChanged;

        public bool FolderSettingsChanged
        {
            get { return _folderSettingsChanged; }
        }
        public bool ExplicitOfflineSettings
        {
            get { return _explicitOfflineSettings; }
            set { _explicitOfflineSettings = value; }
        }

        public bool LimitByDate
        {
            get { return _limitByDate; }
            set { _limitByDate = value; }
        }
        public int CacheDateLimit
        {
            get { return _cacheDateLimit; }
            set { _cacheDateLimit = value; }
        }
        public int CacheLimit
        {
            get { return _cacheLimit; }
            set { _cacheLimit = value; }
        }
        public Dictionary<string, CFolderSettings> FolderSettings
        {
            get { return _folderSettings; }
            set { _folderSettings = value; }
        }


        /// <summary>
        /// Compares the four scalar settings, then checks both folder dictionaries in each
        /// direction. Example: this has folders A and B and other has A and C; B is missing from
        /// other and C from this, so it returns false with FolderSettingsChanged true. If only
        /// CacheLimit differs, it returns false but FolderSettingsChanged stays false.
        /// </summary>
        public bool Equals(Settings other)
        {
            bool b = false;

            _folderSettingsChanged = false;
            b = (this.ExplicitOfflineSettings == other.ExplicitOfflineSettings) &&
                (this.LimitByDate == other.LimitByDate) &&
                (this.CacheDateLimit == other.CacheDateLimit) &&
                (this.CacheLimit == other.CacheLimit);

            CFolderSettings other_Folder = null;

            //
            // iterate through the local settings, see if they're the same. If not, then
            // set the folder settings changed.


            foreach( KeyValuePair<string, CFolderSettings> kvp in this.FolderSettings)
            {
                if (!other.FolderSettings.ContainsKey(kvp.Key))
                {
                    b = false;
                    _folderSettingsChanged = true;
                }
                else
                {
                    other_Folder = other.FolderSettings[kvp.Key];
                    if(!other_Folder.Equals(kvp.Value))
                    {
                        b = false;
                        _folderSettingsChanged = true;
                    }
                }

            }

            // Catches folders present only on the other side, which the first loop cannot see.
            foreach (string key in other.FolderSettings.Keys)
            {
                if (!this.FolderSettings.ContainsKey(key))
                {
                    b = false;
                    _folderSettingsChanged = true;
                }
            }

            return b;
        }

        /// <summary>
        /// A null argument falls through to object.Equals, which returns false; any argument that
        /// is not a Settings throws instead of returning false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return base.Equals(obj);

            if (!(obj is Settings))
                throw new InvalidCastException("The 'obj' argument is not a Settings object.");
            else
                return Equals(obj as Settings);
        }

        public Settings Clone()
        {
            return (Settings)((ICloneable)this).Clone();
        }
        #region ICloneable Members

        /// <summary>
        /// Copies the scalar settings and stores each folder's Clone() result in a new dictionary;
        /// FolderSettings must not be null, since it is enumerated here.
        /// </summary>
        object ICloneable.Clone()
        {
            Settings clone = new Settings();

            clone.ExplicitOfflineSettings = this.ExplicitOfflineSettings;
            clone.LimitByDate = this.LimitByDate;
            clone.CacheDateLimit = this.CacheDateLimit;
            clone.CacheLimit = this.CacheLimit;
            Dictionary<string, CFolderSettings> newfolders = new Dictionary<string,CFolderSettings>();
            CFolderSettings newfs = null;
            foreach (KeyValuePair<string, CFolderSettings> kvp in this.FolderSettings)
            {
                newfs = kvp.Value.Clone();
                // The copy is keyed by each cloned folder's FolderID, not by the source key; two
                // folders with the same FolderID make Add throw ArgumentException.
                newfolders.Add(newfs.FolderID, newfs);
            }
            clone.FolderSettings = newfolders;
            return clone;
        }

        #endregion
    }

    /// <summary>
    /// Plain record of a server location, its server and its connection history; the constructor
    /// starts ErrorCount at 0.
    /// </summary>
    class locationInfo
    {
        public int LOCATIONID;
        public int ServerType;
        public string ServerName;
        public int SERVERID;
        public int ErrorCount;
        public DateTime LastConnection;
        public string LocationOptions;

        public locationInfo()
        {
            ErrorCount = 0;
        }
    }

    


}
