// Replacement for the Redemption MAPI library (namespace Redemption) over stubs/MailStore: the Safe
// MAPIFolder, its items and the MAPI table over them. A table's rows are the folder's items (oldest
// first) at the time Item is set; a row holds the values of the columns in the order they were set.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using MailStore;

namespace Redemption
{
    public enum RestrictionKind
    {
        rstProperty = 4
    }

    public enum PropsRelop
    {
        relopGE = 3
    }

    [ProgId("MyDll.MyMAPIFolder")]
    public class MAPIFolder
    {
        object _item;
        Folder _folder;

        /// <summary>The folder: an RDOFolder, or an Outlook folder (through its MAPIOBJECT).</summary>
        public object Item
        {
            get { return _item; }
            set
            {
                _item = value;
                _folder = value is RDOFolder ? ((RDOFolder)value).Folder : (Folder)Mapi.MapiObjectOf(value);
            }
        }

        public SafeItems Items
        {
            get { return new SafeItems(_folder); }
        }
    }

    public class SafeItems
    {
        internal SafeItems(Folder folder)
        {
            Folder = folder;
        }

        internal Folder Folder { get; }

        public int Count
        {
            get { return Folder.Items.Count; }
        }

        /// <summary>The first item (an IMessageItem), or null.</summary>
        public object GetFirst()
        {
            Item first = Folder.Items.FirstOrDefault();
            return first == null ? null : new RDOMailClass(first);
        }
    }

    [ProgId("MyDll.MyMAPITable")]
    public class MAPITable
    {
        SafeItems _items;
        int[] _columns = new int[0];
        int _position;

        public MAPITable()
        {
            Filter = new TableFilter(this);
        }

        internal IList<Item> Rows { get; private set; } = new List<Item>();

        /// <summary>The SafeItems whose rows the table shows.</summary>
        public object Item
        {
            get { return _items; }
            set
            {
                _items = (SafeItems)value;
                Rows = _items.Folder.Items;
                _position = 0;
            }
        }

        /// <summary>The property tags of the columns.</summary>
        public object Columns
        {
            get { return _columns; }
            set { _columns = ((Array)value).Cast<object>().Select(Convert.ToInt32).ToArray(); }
        }

        public TableFilter Filter { get; }

        internal int Position
        {
            set { _position = value; }
        }

        public void GoToFirst()
        {
            _position = 0;
        }

        /// <summary>Up to Count rows from the current one on, each an array of the column values.</summary>
        public object GetRows(int Count)
        {
            List<object> rows = new List<object>();
            for (; rows.Count < Count && _position < Rows.Count; _position++)
            {
                Item item = Rows[_position];
                rows.Add(_columns.Select(tag => Mapi.ItemProperty(item, tag)).ToArray());
            }
            return rows.ToArray();
        }
    }

    public class TableFilter
    {
        readonly MAPITable _table;
        RestrictionProperty _restriction;

        internal TableFilter(MAPITable table)
        {
            _table = table;
        }

        public void Clear()
        {
            _restriction = null;
        }

        /// <summary>The restriction of the kind (a RestrictionProperty).</summary>
        public object SetKind(RestrictionKind Kind)
        {
            _restriction = new RestrictionProperty();
            return _restriction;
        }

        /// <summary>Finds the first (or, backwards, the last) row the restriction holds for and makes it the current row.</summary>
        public bool FindFirst(bool Forward)
        {
            IList<Item> rows = _table.Rows;
            for (int i = 0; i < rows.Count; i++)
            {
                int row = Forward ? i : rows.Count - 1 - i;
                if (_restriction.Matches(rows[row]))
                {
                    _table.Position = row;
                    return true;
                }
            }
            return false;
        }
    }

    public class RestrictionProperty
    {
        public PropsRelop relop { get; set; }
        public int ulPropTag { get; set; }
        /// <summary>The value; a time (DateTime or OLE date) is local time, as Redemption takes it.</summary>
        public object lpProp { get; set; }

        internal bool Matches(Item item)
        {
            if (relop != PropsRelop.relopGE)
                throw new COMException("Relation " + relop + " is not supported", Mapi.MAPI_E_NO_SUPPORT);
            object value = item.GetProperty(ulPropTag);
            if (value == null)
                return false;
            int comparison;
            if (value is DateTime)
            {
                DateTime wanted = lpProp is DateTime ? (DateTime)lpProp : DateTime.FromOADate(Convert.ToDouble(lpProp));
                comparison = DateTime.Compare(((DateTime)value).ToUniversalTime(), wanted.ToUniversalTime());
            }
            else
                comparison = Comparer.Default.Compare(value, lpProp);
            return comparison >= 0;
        }
    }
}
