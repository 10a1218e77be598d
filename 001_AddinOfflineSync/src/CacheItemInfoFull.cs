/*
 * Plain data holder for one cached message: three timestamps (message date, file modification
 * date, received date), a size, an HR integer and several string identifiers and names. There is
 * no logic, and each property reads and writes its own backing field without checks.
 */
using System;

namespace AddinOfflineSync
{
    public class CacheItemInfoFull
    {
        #region members

        private int _hr;
        // m - actual message date
        private DateTime _messageDate;
        // f - file last modification date
        private DateTime _fileModificationDate;
        // r - outlook received date
        private DateTime _receivedDate;
        private int _messageSize;
        private string _docid;
        private string _entryID;
        private string _fileName;
        private string _folderID;
        private string _folderName;
        private string _id;

        #endregion

        #region properties

        public int HR
        {
            set { _hr = value; }
            get { return _hr; }
        }

        public DateTime MessageDate
        {
            set { _messageDate = value; }
            get { return _messageDate; }
        }

        public DateTime FileModificationDate
        {
            set { _fileModificationDate = value; }
            get { return _fileModificationDate; }
        }


        public DateTime ReceivedDate
        {
            set { _receivedDate = value; }
            get { return _receivedDate; }
        }

        public int MessageSize
        {
            set { _messageSize = value; }
            get { return _messageSize; }
        }

        public string DOCID
        {
            set { _docid = value; }
            get { return _docid; }
        }
        
        public string EntryID
        {
            set { _entryID = value; }
            get { return _entryID; }
        }

        public string FileName
        {
            set { _fileName = value; }
            get { return _fileName; }
        }
        public string FolderID
        {
            set { _folderID = value; }
            get { return _folderID; }
        }

        public string FolderName
        {
            set { _folderName = value; }
            get { return _folderName; }
        }

        public string ID
        {
            set { _id = value; }
            get { return _id; }
        }


        #endregion

        #region constructors

        /// <summary>
        /// Leaves every field at its default: strings null, integers zero and dates
        /// DateTime.MinValue. Callers fill in what they need through the setters, so a reader must
        /// expect any string property to still be null.
        /// </summary>
        public CacheItemInfoFull()
        {
        }

        #endregion
    }
}
