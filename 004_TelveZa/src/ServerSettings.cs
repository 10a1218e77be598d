/*
 * Holds per-server options for public folders, location, retention categories and search, with -1
 * as the unset value for the integer IDs.
 */
using System.Collections.Generic;

namespace TelveZa
{
    class ServerSettings
    {
        public bool PFEnabled { get; set; }
        public int PFOwner { get; set; } = -1;
        public List<int> PFDisabledLocations { get; set; } = new List<int>();
        /// <summary>
        /// The setter accepts null, which GetPFOwnerByLocationID treats like an empty list.
        /// </summary>
        private List<PublicFolderOwner> _pfOwners = new List<PublicFolderOwner>();
        public List<PublicFolderOwner> PFOwners
        {
            get { return _pfOwners; }
            set { _pfOwners = value; }
        }
        /// <summary>
        /// Scans the list in order and returns the first owner whose LocationID matches, or null
        /// when the list is null, empty or has no match; with duplicate location IDs, later entries
        /// are never returned.
        /// </summary>
        public PublicFolderOwner GetPFOwnerByLocationID(int locationID)
        {
            if (_pfOwners == null || _pfOwners.Count == 0)
                return null;
            foreach (PublicFolderOwner pfOwner in _pfOwners)
            {
                if (pfOwner.LocationID == locationID)
                    return pfOwner;
            }
            return null;
        }
        public int LocationID { get; set; } = -1;
        public int LastSelectedRetentionCategory { get; set; } = -1;

        public bool mUSEUNICODEMSG = false;
        public int SearchType;
        public string ExaleadSearchURL;

        public int ExaleadSearchType;
        public List<retentionCategory> retentions = new List<retentionCategory>();
    }

    class PublicFolderOwner
    {
        public int LocationID { get; set; } = -1;
        public int MBXID { get; set; } = -1;
    }
    class retentionCategory
    {
        public string Name;
        public int ID;
        public string Description;
    }
}
