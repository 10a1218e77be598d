/*
 * Carries three values that an InfoEventArgs holds in its Info property: a folder number, a
 * message count and a folder name. The constructor sets all three, and each property has a setter
 * so they can be changed later.
 */
using System.Timers;

namespace TelveZa
{
    public class NotifyInfo
    {
        private int _actualFolderNo;
        private int _allMessagesNo;
        private string _folderName;
        public NotifyInfo(int actualFolderNo, int allMessagesNo, string folderName)
        {
            _actualFolderNo = actualFolderNo;
            _allMessagesNo = allMessagesNo;
            _folderName = folderName;
        }

        public int ActualFolderNo
        {
            get { return _actualFolderNo; }
            set { _actualFolderNo = value; }
        }

        public int AllMessagesNo
        {
            get { return _allMessagesNo; }
            set { _allMessagesNo = value; }
        }

        public string FolderName
        {
            get { return _folderName; }
            set { _folderName = value; }
        }
    }
}
