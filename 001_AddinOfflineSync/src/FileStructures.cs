/*
 * Defines the fixed-size binary record that stores one cached item, and the types around it.
 * CacheItemInfoEx.Serialize packs three dates, a size and the DOCID, EntryID and FileName strings
 * into a 658-byte record bounded by control bytes. Deserialize reads the same layout back and
 * throws ControlByteException when a boundary byte is wrong. ConstantSizes holds the field and
 * record sizes shared by both methods and by CacheFolder's file reader, so a layout change must
 * update all of them together. The comparer classes order items or details by date, and
 * CacheInfoDetail is a read-only holder of a path, a date and an EntryID.
 */
using System;
using System.Collections.Generic;
using System.Security;
using System.Text;

namespace AddinOfflineSync
{
    // Constants sizes for binary serialization
    public class ConstantSizes
    {
        /// <summary>
        /// Header of a folder cache file; CacheFolder fills bytes 0-11 and leaves the rest as 0xFF.
        /// </summary>
        public const int CACHEINFO_HEADER_SIZE = 128;
        /// <summary>
        /// 512 bytes hold up to 256 two-byte characters.
        /// </summary>
        public const int CACHEITEM_ENTRYID_SIZE = 512;
        /// <summary>
        /// 64 bytes hold up to 32 two-byte characters, or 64 one-byte characters in the long-DOCID
        /// form.
        /// </summary>
        public const int CACHEITEM_FILENAME_SIZE = 64;
        /// <summary>
        /// 40 bytes hold up to 20 two-byte characters, or 32 one-byte characters in the long-DOCID
        /// form.
        /// </summary>
        public const int CACHEITEM_DOCID_SIZE = 40;
        /// <summary>
        /// Sum of the record fields: control byte 1 + three dates 24 + size 4 + three length fields
        /// 12 + DOCID 40 + EntryID 512 + FileName 64 + closing control byte 1 = 658.
        /// </summary>
        public const int CACHEITEMINFO_SIZE = 658;
        /// <summary>
        /// Records per read in DeserializeFast: 50 * 658 = 32,900 bytes per batch.
        /// </summary>
        public const int DESERIALIZE_BATCH_SIZE = 50;
        public const int FOLDERINFO_SIZE = 1350;
        public const int HEADER_SIZE = 128;
    }

    /// <summary>
    /// Read-only holder of a full path, a receive date and an optional EntryID; the two-argument
    /// constructor leaves EntryID null.
    /// </summary>
    public class CacheInfoDetail
    {
        string _fullPath;
        // item received date (from CacheItemInfoEx)
        System.DateTime _receiveDate;
        // Entry ID
        string _entryID;

        // Constructors
        public CacheInfoDetail(string fullPath, DateTime receiveDate)
        {
            _fullPath = fullPath;
            _receiveDate = receiveDate;
        }

        public CacheInfoDetail(string fullPath, DateTime receiveDate, string entryID)
        {
            _fullPath = fullPath;
            _receiveDate = receiveDate;
            _entryID = entryID;
        }

        // Properties implementation
        public DateTime ReceiveDate
        {
            get { return _receiveDate; }
        }
        
        public string FullPath
        {
            get { return _fullPath; }
        }

        public string EntryID
        {
            get { return _entryID; }
        }
    }

    /// <summary>
    /// One cached item and its binary record form. Serialize writes only MessageLastModification,
    /// FileLastModification, MessageReceived, MessageSize, DOCID, EntryID and FileName.
    /// OldMessageLastModification, ActualFileTime, SortColumn, LocationID and OriginalLenght are
    /// not stored, so after a reload they hold the constructor's values.
    /// </summary>
    public class CacheItemInfoEx
    {
        private string _docid;
        DateTime _messageLastModification;
        DateTime _fileLastModification;
        DateTime _messageReceived;
        DateTime _oldMessageLastModification;
        DateTime _actualFileTime;
        int _messageSize;
        string _entryID;
        string _fileName;
        int _sortColumn;
        int _locationID;
        double _originalLenght;

        #region Properties
        public string DOCID
        {
            get
            {
                return _docid;
            }
            set
            {
                _docid = value;
            }
        }

        public DateTime MessageLastModification
        {
            get { return _messageLastModification; }
            set { _messageLastModification = value; }
        }

        public DateTime FileLastModification
        {
            get { return _fileLastModification; }
            set { _fileLastModification = value; }
        }

        public DateTime MessageReceived
        {
            get { return _messageReceived; }
            set { _messageReceived = value; }
        }

        public DateTime OldMessageLastModification
        {
            get { return _oldMessageLastModification; }
            set { _oldMessageLastModification = value; }
        }

        public DateTime ActualFileTime
        {
            get { return _actualFileTime; }
            set { _actualFileTime = value; }
        }

        public int MessageSize
        {
            get { return _messageSize; }
            set { _messageSize = value; }
        }

        public string EntryID
        {
            get { return _entryID; }
            set { _entryID = value; }
        }

        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        public int SortColumn
        {
            get { return _sortColumn; }
            set { _sortColumn = value; }
        }

        public int LocationID
        {
            get { return _locationID; }
            set { _locationID = value; }
        }

        public double OriginalLenght
        {
            get { return _originalLenght; }
            set { _originalLenght = value; }
        }
        #endregion Properties


        #region Constructors
        /// <summary>
        /// Dates start at DateTime.MinValue and LocationID at 1. The three strings stay null, and
        /// Serialize needs DOCID, EntryID and FileName to be set before it is called.
        /// </summary>
        public CacheItemInfoEx()
        {
            _sortColumn = 0;
            _locationID = 1;
            _messageSize = 0;
            _messageLastModification = DateTime.MinValue;
            _messageReceived = DateTime.MinValue;
            _oldMessageLastModification = DateTime.MinValue;
            _fileLastModification = DateTime.MinValue;
            _actualFileTime = DateTime.MinValue;
        }
        #endregion Constructors

        #region Serialization methods
        /// <summary>
        /// Fills a 658-byte record that starts as all 0xFF, so unused string space reads as 0xFF.
        /// Dates go in as OLE Automation doubles; numbers and UTF-16 characters go in using the
        /// machine's byte order. A DOCID of 32 or more characters switches to a compact form: both
        /// length fields hold 255, and 32 DOCID characters plus up to 64 FileName characters are
        /// stored one low byte each. Otherwise DOCID is cut to 20 characters, EntryID to 256 and
        /// FileName to 32, at two bytes each.
        /// </summary>
        public byte[] Serialize()
        {
            int index = 0;
            byte[] buffer = new byte[ConstantSizes.CACHEITEMINFO_SIZE];
            if (buffer == null)
            {
                throw new Exception("Failed to allocate buffer.");
            }

            // Init buffer with 0xff
            for(int i=0; i<ConstantSizes.CACHEITEMINFO_SIZE; i++)
            {
                buffer[i] = 0xFF;
            }

            // On start write 0x55 = control byte
            buffer[index++] = 0x55;

            // Length of time types - double
            double propertyLength = this.GetOLEDateSafe(_messageLastModification);
            byte[] bytes = BitConverter.GetBytes(propertyLength);
            for (int j = 0; j < 8; j++)
            {
                buffer[index++] = bytes[j];
            }

            propertyLength = this.GetOLEDateSafe(_fileLastModification);
            bytes = BitConverter.GetBytes(propertyLength);
            for (int j = 0; j < 8; j++)
            {
                buffer[index++] = bytes[j];
            }

            propertyLength = this.GetOLEDateSafe(_messageReceived);
            bytes = BitConverter.GetBytes(propertyLength);
            for (int j = 0; j < 8; j++)
            {
                buffer[index++] = bytes[j];
            }

            // Message size - int
            bytes = BitConverter.GetBytes(_messageSize);
            for (int j = 0; j < 4; j++)
            {
                buffer[index++] = bytes[j];
            }

            // DOCID string length
            bool isGUID = false;
            int propertyLengthInt = _docid.Length;
            // A 36-character DOCID takes this branch and keeps only its first 32 characters; a
            // 25-character DOCID takes the other branch and keeps 20.
            if (propertyLengthInt >= 32)
            {
                propertyLengthInt = 255;
                bytes = BitConverter.GetBytes(propertyLengthInt);
                for (int j = 0; j < 4; j++)
                {
                    buffer[index++] = bytes[j];
                }

                for (int j = 0; j < 32; j++)
                {
                    buffer[index + j] = (byte)_docid[j];
                }

                // The cursor advances by the full 40-byte field whatever was written, so every
                // following field sits at a fixed offset.
                index = index + ConstantSizes.CACHEITEM_DOCID_SIZE;

                isGUID = true;
            }
            else
            {
                if (propertyLengthInt > 20)
                {
                    propertyLengthInt = 20;
                }
                bytes = BitConverter.GetBytes(propertyLengthInt);
                for (int j = 0; j < 4; j++)
                {
                    buffer[index++] = bytes[j];
                }

                for (int j = 0; j < propertyLengthInt; j++)
                {
                    char ch = _docid[j];
                    byte[] temp = BitConverter.GetBytes(ch);
                    buffer[index + j*2] = temp[0];
                    buffer[index + j*2 +1] = temp[1];
                }

                index = index + ConstantSizes.CACHEITEM_DOCID_SIZE;

            }

            // EntryID string length
            propertyLengthInt = EntryID.Length;
            if (propertyLengthInt > 256)
            {
                propertyLengthInt = 256;
            }
            bytes = BitConverter.GetBytes(propertyLengthInt);
            for (int j = 0; j < 4; j++)
            {
                buffer[index++] = bytes[j];
            }

            for (int j = 0; j < propertyLengthInt; j++)
            {
                char ch = _entryID[j];
                byte[] temp = BitConverter.GetBytes(ch);
                buffer[index + j*2] = temp[0];
                buffer[index + j*2 +1] = temp[1];
            }

            // EntryID characters start at offset 77, and the FileName length field follows at
            // offset 589.
            index = index + ConstantSizes.CACHEITEM_ENTRYID_SIZE;

            // FileName string length
            propertyLengthInt = FileName.Length;
            if (isGUID)
            {
                if (propertyLengthInt > 64)
                {
                    propertyLengthInt = 64;
                }
                UInt32 flag = 255;
                bytes = BitConverter.GetBytes(flag);
                for (int j = 0; j < 4; j++)
                {
                    buffer[index++] = bytes[j];
                }

                for (int j = 0; j < propertyLengthInt; j++)
                {
                    buffer[index + j] = 0x00;
                }

                // Bytes after the name keep 0xFF, which Deserialize treats as the end of the name;
                // a 64-byte name fills the field with no end byte.
                for (int j = 0; j < propertyLengthInt; j++)
                {
                    buffer[index + j] = (byte)_fileName[j];
                }

                index = index + ConstantSizes.CACHEITEM_FILENAME_SIZE;
            }
            else
            {
                if (propertyLengthInt > 32)
                {
                    propertyLengthInt = 32;
                }
                bytes = BitConverter.GetBytes(propertyLengthInt);
                for (int j = 0; j < 4; j++)
                {
                    buffer[index++] = bytes[j];
                }

                for (int j = 0; j < propertyLengthInt; j++)
                {
                    char ch = _fileName[j];
                    byte[] temp = BitConverter.GetBytes(ch);
                    buffer[index + j*2] = temp[0];
                    buffer[index + j*2+1] = temp[1];
                }

                index = index + ConstantSizes.CACHEITEM_FILENAME_SIZE;
            }

            // The closing control byte lands at offset 657, the last byte of the record.
            buffer[index++] = 0x55;

            return buffer;
        }

        /// <summary>
        /// Reads a record written by Serialize starting at offset 0, so the buffer must hold at
        /// least 658 bytes. It reports problems by throwing: ControlByteException when the first or
        /// last byte is not 0x55, and the library's own exceptions for out-of-range dates or
        /// offsets. Strings are rebuilt from their stored lengths, so text cut short by Serialize
        /// comes back cut short.
        /// </summary>
        public bool Deserialize(byte[] buffer)
        {
            byte controlByte = 0;
            int topIndex = 0;

            // Fields that are not read from the record are left unchanged, so reusing an instance
            // keeps their earlier values.
            _messageLastModification = DateTime.MinValue;
            _fileLastModification = DateTime.MinValue;
            _messageReceived = DateTime.MinValue;
            _messageSize = 0;
            _docid = null;
            _fileName = null;

            // On start - control byte
            controlByte = buffer[topIndex++];
            if (controlByte != 0x55)
            {
                throw new ControlByteException("Control byte is invalid.");
            }

            double propertyLengthDouble = BitConverter.ToDouble(buffer, topIndex);
            // A date stored as 0 comes back as the OLE zero date, not as DateTime.MinValue.
            _messageLastModification = DateTime.FromOADate(propertyLengthDouble);
            topIndex = topIndex + 8;

            propertyLengthDouble = BitConverter.ToDouble(buffer, topIndex);
            _fileLastModification = DateTime.FromOADate(propertyLengthDouble);
            topIndex = topIndex + 8;

            propertyLengthDouble = BitConverter.ToDouble(buffer, topIndex);
            _messageReceived = DateTime.FromOADate(propertyLengthDouble);
            topIndex = topIndex + 8;

            _messageSize = BitConverter.ToInt32(buffer, topIndex);
            topIndex = topIndex + 4;

            int propertyLength = BitConverter.ToInt32(buffer, topIndex);
            topIndex = topIndex + 4;

            String key = "";

            // Length 255 marks the one-byte form: exactly 32 bytes are read with no end marker,
            // and the cursor still skips the whole 40-byte field.
            if (propertyLength == 255)
            {
                byte ch;
                for (int j = 0; j < 32; j++)
                {
                    ch = buffer[topIndex + j];

                    key = key + (Char)ch;
                }
                topIndex = topIndex + ConstantSizes.CACHEITEM_DOCID_SIZE;

                _docid = key;

            }
            else
            {
                // Two bytes per character; for example, a stored length of 5 reads bytes 0 to 9 of
                // the field.
                for (int j = 0; j < propertyLength * 2; j = j + 2)
                {
                    key = key + BitConverter.ToChar(buffer, topIndex + j);
                }
                topIndex = topIndex + ConstantSizes.CACHEITEM_DOCID_SIZE;

                _docid = key;
            }

            propertyLength = BitConverter.ToInt32(buffer, topIndex);
            topIndex = topIndex + 4;

            key = "";
            for (int j = 0; j < propertyLength * 2; j = j + 2)
            {
                key = key + BitConverter.ToChar(buffer, topIndex + j);
            }
            _entryID = key;

            topIndex = topIndex + ConstantSizes.CACHEITEM_ENTRYID_SIZE;

            propertyLength = BitConverter.ToInt32(buffer, topIndex);
            topIndex = topIndex + 4;

            key = "";
            // In the one-byte form the name ends at the first 0x00 or 0xFF byte, or after 64
            // bytes.
            if (propertyLength == 255)
            {
                for (int j = 0; j < 64; j++)
                {
                    byte ch = buffer[topIndex + j];
                    if (ch == 0x00 || ch == 0xff)
                    {
                        break;
                    }
                    key = key + (Char)ch;
                }
                
                _fileName = key;

                topIndex = topIndex + ConstantSizes.CACHEITEM_FILENAME_SIZE;

            }
            else
            {
                for (int j = 0; j < propertyLength * 2; j = j + 2)
                {
                    key = key + BitConverter.ToChar(buffer, topIndex + j);
                }
                _fileName = key;

                topIndex = topIndex + ConstantSizes.CACHEITEM_FILENAME_SIZE;
            }

            // With the fixed field sizes this always reads offset 657, whatever string lengths
            // were stored.
            controlByte = buffer[topIndex++];
            if (controlByte != 0x55)
            {
                throw new ControlByteException("Control byte (closing) is invalid.");
            }

            return true;
        }
        #endregion Serialize methods
    
        /// <summary>
        /// Converts a date to its OLE Automation double, returning 0 when ToOADate throws
        /// OverflowException for a date it cannot represent.
        /// </summary>
        private double GetOLEDateSafe(DateTime date)
        {
            try
            {
                return date.ToOADate();
            }
            catch(OverflowException)
            {
                // Seems like there is OA datetime overflow bug in .NET
            }

            return 0;
        }
    }

    /// <summary>
    /// Orders items with the newest MessageReceived first; both arguments must be non-null.
    /// </summary>
    public class CacheItemInfoExComparerReceived : System.Collections.Generic.IComparer<CacheItemInfoEx>
    {
        public int Compare(CacheItemInfoEx c1, CacheItemInfoEx c2)
        {
            if (c1.MessageReceived > c2.MessageReceived)
            {
                return -1;
            }

            if (c1.MessageReceived < c2.MessageReceived)
            {
                return 1;
            }

            return 0;
        }
    }

    /// <summary>
    /// Same newest-first order, by MessageLastModification.
    /// </summary>
    public class CacheItemInfoExComparerModified : System.Collections.Generic.IComparer<CacheItemInfoEx>
    {
        public int Compare(CacheItemInfoEx c1, CacheItemInfoEx c2)
        {
            if (c1.MessageLastModification > c2.MessageLastModification)
            {
                return -1;
            }

            if (c1.MessageLastModification < c2.MessageLastModification)
            {
                return 1;
            }

            return 0;
        }
    }

    /// <summary>
    /// Unlike the two item comparers, this one puts the oldest ReceiveDate first.
    /// </summary>
    public class CacheInfoDetailComparerReceived : System.Collections.Generic.IComparer<CacheInfoDetail>
    {
        public int Compare(CacheInfoDetail c1, CacheInfoDetail c2)
        {
            if (c1.ReceiveDate < c2.ReceiveDate)
            {
                return -1;
            }

            if (c1.ReceiveDate > c2.ReceiveDate)
            {
                return 1;
            }

            return 0;
        }
    }

    /// <summary>
    /// Thrown by CacheItemInfoEx.Deserialize for a bad control byte; CacheFolder.DeserializeFast
    /// catches it to mark the file corrupted.
    /// </summary>
    public class ControlByteException : Exception
    {
        public ControlByteException()
        { }

        public ControlByteException(string message)
            : base(message)
        { }
    }

}
