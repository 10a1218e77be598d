// Stand-in for Office's ribbon and COM add-in types (Microsoft.Office.Core IRibbonExtensibility,
// IRibbonUI, IRibbonControl, COMAddIns): the interfaces the add-in implements or calls, and the
// plain classes the host makes for them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    /// <summary>What the add-in answers to Outlook's request for this interface's GUID.</summary>
    [Guid("000C0396-0000-0000-C000-000000000046")]
    public interface IRibbonExtensibility
    {
        string GetCustomUI(string RibbonID);
    }

    public interface IRibbonUI
    {
        void Invalidate();
        void InvalidateControl(string ControlID);
    }

    public interface IRibbonControl
    {
        string Id { get; }
        string Tag { get; }
        object Context { get; }
    }

    /// <summary>Host: the ribbon handed to the add-in's onLoad callback; it forwards invalidations to the host.</summary>
    public sealed class RibbonUI : IRibbonUI
    {
        /// <summary>Raised with the control's id, or null when the whole ribbon is to be read again.</summary>
        public event Action<string> Invalidated;

        public void Invalidate()
        {
            if (Invalidated != null)
                Invalidated(null);
        }

        public void InvalidateControl(string ControlID)
        {
            if (Invalidated != null)
                Invalidated(ControlID);
        }
    }

    /// <summary>Host: the control handed to a ribbon callback.</summary>
    public sealed class RibbonControl : IRibbonControl
    {
        public RibbonControl(string id, string tag, object context)
        {
            Id = id;
            Tag = tag;
            Context = context;
        }

        public string Id { get; }
        public string Tag { get; }

        /// <summary>The window (Explorer or Inspector) or the selection the control acts on.</summary>
        public object Context { get; }
    }

    /// <summary>The loaded add-ins, each with the automation object it gave.</summary>
    public sealed class COMAddIns : IEnumerable
    {
        readonly List<COMAddIn> _addIns = new List<COMAddIn>();

        public int Count { get { return _addIns.Count; } }

        /// <summary>By ProgId, or 1-based position.</summary>
        public COMAddIn Item(object Index)
        {
            string progId = Index as string;
            return progId != null ? _addIns.First(a => string.Equals(a.ProgId, progId, StringComparison.OrdinalIgnoreCase)) : _addIns[Convert.ToInt32(Index) - 1];
        }

        public IEnumerator GetEnumerator()
        {
            return _addIns.GetEnumerator();
        }

        internal void Add(COMAddIn addIn)
        {
            _addIns.RemoveAll(a => string.Equals(a.ProgId, addIn.ProgId, StringComparison.OrdinalIgnoreCase));
            _addIns.Add(addIn);
        }
    }

    public sealed class COMAddIn
    {
        public string ProgId { get; internal set; }
        public bool Connect { get; internal set; }
        public object Object { get; set; }
    }
}
