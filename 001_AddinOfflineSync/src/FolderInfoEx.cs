/*
 * Holds the offline settings of one mail folder (offline flag, size limit in MB, date-limit flag,
 * identifiers and display name) and converts them to and from a fixed 1350-byte record. Serialize
 * fills the record with 0xFF and writes each field at a fixed position: the offline byte, a flag
 * byte, the 4-byte limit, then three strings, each stored as a 4-byte length followed by two-byte
 * chars in a fixed-size slot. Deserialize reads the same positions in the same order, so the two
 * methods must change together. FolderPath and FolderObject are not part of the record and come
 * back unset after a round trip. FolderSettings stores these records one after another in its
 * file.
 */
using System;
using System.Text;

namespace AddinOfflineSync
{
    public class FolderInfoEx
    {
        #region constants

        // field internal length - does not reflect the actual length
        // note: Unicode character occupies 2 bytes!
        private const int FIELD_ISOFFLINE_SIZE = 1;
        private const int FIELD_FLAG_SIZE = 1;
        private const int FIELD_LIMIT_SIZE = 8;
        /// <summary>
        /// Slot sizes in bytes are twice the char caps used when writing: 24 chars for the id, 512
        /// for FolderID and 128 for FolderName.
        /// </summary>
        private const int FIELD_ID_SIZE = 48;
        private const int FIELD_FOLDERID_SIZE = 1024;
        private const int FIELD_FOLDERNAME_SIZE = 256;
        /// <summary>
        /// With the laid-out fields the record ends at byte 1346 (1+1+4+4+48+4+1024+4+256), so its
        /// last four bytes always stay 0xFF.
        /// </summary>
        private const int FOLDERINFO_SIZE = 1350;
        private const int HEADER_SIZE = 128;

        #endregion

        #region members

        private int _limit; // limit in MB
        private bool _isOffline;
        private bool _isLimited;
		private bool _isDateLimited;
        private string _folderPath; // physical file path
        private string _id; // outlook entry id
        private string _folderID; // full folder path, which can be written using Set/GetPropertyExtension class.
        private string _folderName;
        /// <summary>
        /// Kept in memory only; neither Serialize nor Deserialize touches it.
        /// </summary>
        private object _folderObject;

        #endregion

        #region properties

        public int Limit
        {
            set { _limit = value; }
            get { return _limit; }
        }

        public bool IsOffline
        {
            set { _isOffline = value; }
            get { return _isOffline; }
        }

        public bool IsLimited
        {
            set { _isLimited = value; }
            get { return _isLimited; }
        }

		public bool IsDateLimited
		{
			set { _isDateLimited = value; }
			get { return _isDateLimited; }
		}

		public string FolderPath
        {
            set { _folderPath = value; }
            get { return _folderPath; }
        }

        public string ID
        {
            set { _id = value; }
            get { return _id; }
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

        public object FolderObject
        {
            set { _folderObject = value; }
            get { return _folderObject; }
        }

        #endregion

        #region constructors

        public FolderInfoEx()
        {
            _limit = 0;
            _isOffline = false;
            _isLimited = false;
			_isDateLimited = false;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Requires ID, FolderID and FolderName to be non-null, because each one's Length is read.
        /// Integers and chars go in the machine's byte order through BitConverter.
        /// </summary>
        public byte[] Serialize()
        {
            int offset = 0;
            byte[] buffer = new byte[FOLDERINFO_SIZE];
            if (buffer == null)
            {
                throw new Exception("Failed to allocate buffer.");
            }

            // full buffer = 1350 bytes
            // Note that all buffer should be initialized with 0xFF.
            for (int i = 0; i < FOLDERINFO_SIZE; i++)
            {
                buffer[i] = 0xFF;
            }

            // _isOffline
            if (_isOffline)
            {
                // Only 0x01 or 0x00 is written here, but Deserialize treats any nonzero byte as
                // offline.
                buffer[offset++] = 0x01;
            }
            else
            {
                buffer[offset++] = 0x00;
            }

            // _isLimited
			// _isDateLimited
			byte flag = 0;
            if (_isLimited)
            {
				flag |= 0x01;
            }

			if (_isDateLimited)
			{
				flag |= 0x02;
			}

			// Bit 0 means size-limited and bit 1 means date-limited; both set gives 0x03.
			buffer[offset++] = flag;

            // _limit
            byte[] lengthBuffer = BitConverter.GetBytes(_limit);
            for (int i = 0; i < lengthBuffer.Length; i++)
            {
                buffer[offset++] = lengthBuffer[i];
            }

            // _id
            // length
            int length = _id.Length;
            // A 30-char id is stored with length 24 and its first 24 chars, which fill the 48-byte
            // slot exactly. The unused tail of a shorter id stays 0xFF.
            if (length > 24)
            {
                // truncate
                length = 24;
            }
            lengthBuffer = BitConverter.GetBytes(length);
            for (int i = 0; i < lengthBuffer.Length; i++)
            {
                buffer[offset++] = lengthBuffer[i];
            }
            // content
            for (int i = 0; i < length; i++)
            {
                char x = _id[i];
                byte[] charBuffer = BitConverter.GetBytes(x);
                buffer[offset + (i * 2)] = charBuffer[0];
                buffer[offset + (i * 2) + 1] = charBuffer[1];
            }
            // set next write position
            offset += FIELD_ID_SIZE;

            // FolderID
            // length
            length = _folderID.Length;
            if (length > 512)
            {
                // truncate
                length = 512;
            }
            lengthBuffer = BitConverter.GetBytes(length);
            for (int i = 0; i < lengthBuffer.Length; i++)
            {
                buffer[offset++] = lengthBuffer[i];
            }
            // content
            for (int i = 0; i < length; i++)
            {
                char x = _folderID[i];
                byte[] charBuffer = BitConverter.GetBytes(x);
                buffer[offset + (i * 2)] = charBuffer[0];
                buffer[offset + (i * 2) + 1] = charBuffer[1];
            }
            // set next write position
            offset += FIELD_FOLDERID_SIZE;

            // FolderName
            // length
            length = _folderName.Length;
            if (length > 128)
            {
                // truncate
                length = 128;
            }
            lengthBuffer = BitConverter.GetBytes(length);
            for (int i = 0; i < lengthBuffer.Length; i++)
            {
                buffer[offset++] = lengthBuffer[i];
            }
            // content
            for (int i = 0; i < length; i++)
            {
                char x = _folderName[i];
                byte[] charBuffer = BitConverter.GetBytes(x);
                buffer[offset + (i * 2)] = charBuffer[0];
                buffer[offset + (i * 2) + 1] = charBuffer[1];
            }
            // set next write position
            offset += FIELD_FOLDERNAME_SIZE;

            return buffer;
        }

        /// <summary>
        /// Clears every serialized field first, then reads the layout Serialize writes. It returns
        /// true on every path that completes. A length that points past the buffer makes
        /// BitConverter throw, and the exception goes to the caller.
        /// </summary>
        public bool Deserialize(byte[] buffer)
        {
            byte temp = 0;
            int offset = 0;
            int length = 0;
            _isOffline = false;
            _isLimited = false;
			_isDateLimited = false;
            _limit = 0;
            _id = null;
            _folderName = null;
            _folderID = null;

            // _isOffline
            temp = buffer[offset++];
            // Any nonzero byte counts as offline, not just 0x01.
            if (temp != 0)
            {
                IsOffline = true;
            }

            // _isLimited
            // _isDateLimited
            temp = buffer[offset++];
            if ((temp & 0x01) == 0x01)
            {
                IsLimited = true;
            }
            if ((temp & 0x02) == 0x02)
            {
                IsDateLimited = true;
            }

            // _limit
            _limit = BitConverter.ToInt32(buffer, offset);
            offset += 4;

            // _id
            //   length
            length = BitConverter.ToInt32(buffer, offset);
            offset += 4;
            //   content
            string content = "";
            // Each char takes two bytes, so a stored length of 24 reads 48 bytes. A negative
            // length, such as an all-0xFF length field, skips the loop and yields an empty string.
            for (int i = 0; i < length * 2; i += 2)
            {
                content += BitConverter.ToChar(buffer, offset + i);
            }
            _id = content;
            // set next read position
            offset += FIELD_ID_SIZE;

            // FolderID
            //   length
            length = BitConverter.ToInt32(buffer, offset);
            offset += 4;
            content = "";
            // content
            for (int i = 0; i < length * 2; i += 2)
            {
                content += BitConverter.ToChar(buffer, offset + i);
            }
            _folderID = content;
            // set next read position
            offset += FIELD_FOLDERID_SIZE;

            // _folderName
            //   length
            length = BitConverter.ToInt32(buffer, offset);
            offset += 4;
            content = "";
            // content
            for (int i = 0; i < length * 2; i += 2)
            {
                content += BitConverter.ToChar(buffer, offset + i);
            }
            _folderName = content;
            // set next read position
            offset += FIELD_FOLDERNAME_SIZE;

            return true;
        }

        #endregion

    }
}
