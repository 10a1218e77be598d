// Stand-in for Outlook's windows (Microsoft.Office.Interop.Outlook Explorer, Explorers, Selection,
// Inspector, Inspectors): what they hold and the events they raise. The host drives them with the
// few public methods marked "host" (Select, Close, Activate, Explorers.Add, Inspectors.Open) and
// shows them by listening to Inspectors.Shown / Closed and CommandBars.Changed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.Outlook
{
    public sealed class OutlookExplorers : Explorers
    {
        readonly OutlookApplication _application;
        internal readonly List<OutlookExplorer> List = new List<OutlookExplorer>();

        internal OutlookExplorers(OutlookApplication application)
        {
            _application = application;
        }

        public event ExplorersEvents_NewExplorerEventHandler NewExplorer;

        public int Count { get { return List.Count; } }
        public Explorer this[object Index] { get { return List[Convert.ToInt32(Index) - 1]; } }

        public IEnumerator GetEnumerator()
        {
            return List.GetEnumerator();
        }

        /// <summary>Host: opens a new explorer on the folder, raises NewExplorer and activates it.</summary>
        public OutlookExplorer Add(MAPIFolder folder)
        {
            OutlookExplorer explorer = new OutlookExplorer(_application, folder);
            List.Add(explorer);
            if (NewExplorer != null)
                NewExplorer(explorer);
            explorer.Activate();
            return explorer;
        }
    }

    public sealed class OutlookExplorer : Explorer
    {
        readonly OutlookApplication _application;
        MAPIFolder _currentFolder;
        List<object> _selection = new List<object>();
        ExplorerEvents_10_CloseEventHandler _close;

        internal OutlookExplorer(OutlookApplication application, MAPIFolder folder)
        {
            _application = application;
            _currentFolder = folder;
            CommandBars = new CommandBars(this);
        }

        public event ExplorerEvents_10_FolderSwitchEventHandler FolderSwitch;
        public event ExplorerEvents_10_SelectionChangeEventHandler SelectionChange;
        public event ExplorerEvents_10_ViewSwitchEventHandler ViewSwitch;
        event ExplorerEvents_10_CloseEventHandler ExplorerEvents_10_Event.Close { add { _close += value; } remove { _close -= value; } }

        public CommandBars CommandBars { get; }

        /// <summary>The window's place on the screen; the host keeps it up to date.</summary>
        public int Left { get; set; }
        public int Top { get; set; }
        public int Width { get; set; } = 1024;
        public int Height { get; set; } = 768;

        /// <summary>Setting it empties the selection and raises FolderSwitch, then SelectionChange.</summary>
        public MAPIFolder CurrentFolder
        {
            get { return _currentFolder; }
            set
            {
                _currentFolder = value;
                _selection = new List<object>();
                if (FolderSwitch != null)
                    FolderSwitch();
                if (SelectionChange != null)
                    SelectionChange();
            }
        }

        public Selection Selection
        {
            get { return new ExplorerSelection(_selection.ToList()); }
        }

        /// <summary>Host: selects the items (Outlook items of the current folder) and raises SelectionChange.</summary>
        public void Select(params object[] items)
        {
            _selection = items.ToList();
            if (SelectionChange != null)
                SelectionChange();
        }

        /// <summary>Host: makes this the active window.</summary>
        public void Activate()
        {
            _application.SetActiveWindow(this);
        }

        /// <summary>Host: raises Close and closes the window.</summary>
        public void Close()
        {
            if (_close != null)
                _close();
            _application.Explorers.List.Remove(this);
            _application.WindowClosed(this);
        }
    }

    sealed class ExplorerSelection : Selection
    {
        readonly IList<object> _items;

        public ExplorerSelection(IList<object> items)
        {
            _items = items;
        }

        public int Count { get { return _items.Count; } }

        /// <summary>1-based, as Outlook's collections.</summary>
        public object this[object Index] { get { return _items[Convert.ToInt32(Index) - 1]; } }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }
    }

    public sealed class OutlookInspectors : Inspectors
    {
        readonly OutlookApplication _application;
        readonly List<OutlookInspector> _list = new List<OutlookInspector>();

        internal OutlookInspectors(OutlookApplication application)
        {
            _application = application;
        }

        public event InspectorsEvents_NewInspectorEventHandler NewInspector;

        /// <summary>Host: an inspector was opened (after NewInspector and the item's Open) and is to be shown.</summary>
        public event Action<OutlookInspector> Shown;

        /// <summary>Host: an inspector was closed and its window is to go.</summary>
        public event Action<OutlookInspector> Closed;

        public int Count { get { return _list.Count; } }
        public Inspector this[object Index] { get { return _list[Convert.ToInt32(Index) - 1]; } }

        public IEnumerator GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        /// <summary>Host: opens the item (an Outlook item) in its inspector, as a double click does.</summary>
        public OutlookInspector Open(object item)
        {
            OutlookInspector inspector = For((StoreItem)item);
            inspector.Display();
            return inspector;
        }

        internal OutlookInspector For(StoreItem item)
        {
            return item.Inspector ?? (item.Inspector = new OutlookInspector(_application, item));
        }

        /// <summary>The first display raises NewInspector and the item's Open; a cancelled Open leaves the window unshown.</summary>
        internal void Show(OutlookInspector inspector)
        {
            if (!_list.Contains(inspector))
            {
                _list.Add(inspector);
                if (NewInspector != null)
                    NewInspector(inspector);
                if (!inspector.Item.RaiseOpen())
                {
                    _list.Remove(inspector);
                    inspector.Item.Inspector = null;
                    return;
                }
                if (Shown != null)
                    Shown(inspector);
            }
            inspector.Activate();
        }

        internal bool Contains(OutlookInspector inspector)
        {
            return _list.Contains(inspector);
        }

        internal void Remove(OutlookInspector inspector)
        {
            _list.Remove(inspector);
            inspector.OnClose();
            _application.WindowClosed(inspector);
            if (Closed != null)
                Closed(inspector);
        }
    }

    public sealed class OutlookInspector : Inspector
    {
        readonly OutlookApplication _application;
        InspectorEvents_10_CloseEventHandler _close;

        internal OutlookInspector(OutlookApplication application, StoreItem item)
        {
            _application = application;
            Item = item;
        }

        public event InspectorEvents_10_DeactivateEventHandler Deactivate;
        event InspectorEvents_10_CloseEventHandler InspectorEvents_10_Event.Close { add { _close += value; } remove { _close -= value; } }

        internal StoreItem Item { get; }
        internal bool Shown { get { return _application.Inspectors.Contains(this); } }

        /// <summary>The item; null once the window is closed.</summary>
        public object CurrentItem { get { return Item.Inspector == this ? Item : null; } }

        public void Display(object Modal = null)
        {
            _application.Inspectors.Show(this);
        }

        public void Activate()
        {
            if (Shown)
                _application.SetActiveWindow(this);
        }

        /// <summary>Raises the item's Close; unless cancelled, saves or drops its changes and closes the window.</summary>
        public void Close(OlInspectorClose SaveMode)
        {
            if (Shown && Item.CloseItem(SaveMode))
                _application.Inspectors.Remove(this);
        }

        internal void OnDeactivate()
        {
            if (Deactivate != null)
                Deactivate();
        }

        internal void OnClose()
        {
            if (_close != null)
                _close();
        }
    }
}
