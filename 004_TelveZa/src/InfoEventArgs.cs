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
