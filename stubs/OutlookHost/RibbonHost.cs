// Stand-in for Office's ribbon host: reads the add-in's ribbon XML (GetCustomUI) and calls the
// callbacks it names, by name, as Office does. The window draws from it; the tests click through it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Office.Core;

namespace OutlookHost
{
    public sealed class RibbonHost
    {
        readonly object _extensibility;
        readonly XElement _ui;

        public RibbonHost(IRibbonExtensibility extensibility, string ribbonId)
        {
            _extensibility = extensibility;
            _ui = XElement.Parse(extensibility.GetCustomUI(ribbonId));
            Ui = new RibbonUI();
            string onLoad = (string)_ui.Attribute("onLoad");
            if (onLoad != null)
                Call(onLoad, Ui);
        }

        /// <summary>The IRibbonUI handed to onLoad: its Invalidated event tells when to read the callbacks again.</summary>
        public RibbonUI Ui { get; }

        /// <summary>The tab, group and control elements of the ribbon; the context menus' controls by menu id.</summary>
        public IEnumerable<XElement> Tabs { get { return _ui.Descendants(_ui.Name.Namespace + "tab"); } }

        public IEnumerable<XElement> ContextMenu(string idMso)
        {
            XElement menu = _ui.Descendants(_ui.Name.Namespace + "contextMenu").FirstOrDefault(m => (string)m.Attribute("idMso") == idMso);
            return menu == null ? Enumerable.Empty<XElement>() : menu.Elements();
        }

        public XElement Find(string id)
        {
            return _ui.Descendants().FirstOrDefault(e => (string)e.Attribute("id") == id);
        }

        public string Label(XElement e) { return Get<string>(e, "getLabel") ?? (string)e.Attribute("label") ?? (string)e.Attribute("id"); }
        public bool Enabled(XElement e) { return Get<bool?>(e, "getEnabled") ?? true; }
        public bool Visible(XElement e) { return Get<bool?>(e, "getVisible") ?? true; }
        public string Screentip(XElement e) { return Get<string>(e, "getScreentip"); }

        // Office reads the tab's callbacks before those of its controls (and has drawn the tab
        // before the user can use them).
        public bool Enabled(string id) { DrawTab(Find(id)); return Enabled(Find(id)); }
        public bool Visible(string id) { DrawTab(Find(id)); return Visible(Find(id)); }

        void DrawTab(XElement e)
        {
            XElement tab = e.Ancestors(_ui.Name.Namespace + "tab").FirstOrDefault();
            if (tab != null)
                Visible(tab);
        }

        /// <summary>A button's onAction.</summary>
        public void Click(string id)
        {
            XElement e = Find(id);
            DrawTab(e);
            Call((string)e.Attribute("onAction"), Control(e));
        }

        /// <summary>A drop-down's items (id, label) and selected id.</summary>
        public IList<KeyValuePair<string, string>> Items(XElement e)
        {
            int count = Get<int?>(e, "getItemCount") ?? 0;
            var items = new List<KeyValuePair<string, string>>();
            for (int i = 0; i < count; i++)
                items.Add(new KeyValuePair<string, string>((string)Call((string)e.Attribute("getItemID"), Control(e), i), (string)Call((string)e.Attribute("getItemLabel"), Control(e), i)));
            return items;
        }

        public string SelectedItemID(XElement e) { return Get<string>(e, "getSelectedItemID"); }

        /// <summary>A drop-down's onAction with the chosen item.</summary>
        public void Select(string id, int index)
        {
            XElement e = Find(id);
            DrawTab(e);
            Call((string)e.Attribute("onAction"), Control(e), Items(e)[index].Key, index);
        }

        static IRibbonControl Control(XElement e)
        {
            return new RibbonControl((string)e.Attribute("id") ?? (string)e.Attribute("idMso"), (string)e.Attribute("tag"), null);
        }

        T Get<T>(XElement e, string callback)
        {
            string name = (string)e.Attribute(callback);
            return name == null ? default(T) : (T)Call(name, Control(e));
        }

        object Call(string name, params object[] args)
        {
            MethodInfo method = _extensibility.GetType().GetMethods().First(m => m.Name == name && m.GetParameters().Length == args.Length);
            return method.Invoke(_extensibility, args);
        }
    }
}
