using System;
using System.Windows.Forms;

namespace TelveZa
{
    /// <summary>
    /// Event payload for status messages. Info may be null when there is no folder progress to
    /// report; nothing here checks it.
    /// </summary>
    public class InfoEventArgs : EventArgs
    {
        /// <summary>
        /// Notification IDs as BackgroundSync reads them. Synchronizer sends 1, 2 and 4 of them,
        /// and also 0 (item progress), 6 (folder size) and 7 (item done); 3 and 5 it never sends.
        /// </summary>
        public static class NotificationIDs
        {
            public const int NOTIFY_INFORMATION = 1;
            public const int NOTIFY_ERROR = 2;
            public const int NOTIFY_DELETE = 3;
            public const int NOTIFY_CACHE_STATUS = 4;
            public const int NOTIFY_FULL = 5;
        }

        /// <summary>
        /// Actions of NOTIFY_CACHE_STATUS; FOLDER_COUNT and MESSAGE_COUNT carry the count in
        /// Sequence.
        /// </summary>
        public static class NotificationActions
        {
            public const int START = 0;
            public const int FOLDER_COUNT = 1;
            public const int MESSAGE_COUNT = 2;
            public const int FINISH = 3;
            public const int ABORT = 4;
        }

        private int _id;
        private int _action;
        private int _sequence;
        private string _message;
        private NotifyInfo _info;

        public int ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public int Action
        {
            get { return _action; }
            set { _action = value; }
        }

        public int Sequence
        {
            get { return _sequence; }
            set { _sequence = value; }
        }

        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        public NotifyInfo Info
        {
            get { return _info; }
            set { _info = value; }
        }

        /// <summary>
        /// Parameter order (id, action, sequence, message, info) differs from the field assignment
        /// order, so callers must pass by position as declared.
        /// </summary>
        public InfoEventArgs(int id, int action, int sequence, string message, NotifyInfo info)
        {
            _message = message;
            _id = id;
            _action = action;
            _sequence = sequence;
            _info = info;
        }
    }
}
