// Stand-in for Office's command bars (Microsoft.Office.Core CommandBars, CommandBar, controls):
// the bars and controls an add-in adds to an Outlook window, with the members the add-in uses.
// The host shows them (as Outlook 2010 shows them on its Add-ins tab), re-reads them on
// CommandBars.Changed and "clicks" them with Execute().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Microsoft.Office.Core
{
    /// <summary>
    /// Holds Office command bars in memory: each change to a bar or control raises
    /// CommandBars.Changed for the host, which re-reads the bars and clicks controls through
    /// Execute.
    /// </summary>
    public enum MsoControlType { msoControlButton = 1, msoControlDropdown = 3, msoControlPopup = 10 }

    public enum MsoButtonStyle { msoButtonIconAndCaption = 3 }

    public enum MsoBarPosition { msoBarTop = 1 }

    /// <summary>Named by a using alias in Forms/Field.cs; nothing uses its members.</summary>
    public enum MsoCommandBarControlType { }

    public delegate void _CommandBarButtonEvents_ClickEventHandler(CommandBarButton Ctrl, ref bool CancelDefault);
    public delegate void _CommandBarComboBoxEvents_ChangeEventHandler(CommandBarComboBox Ctrl);

    /// <summary>The command bars of one window (an Explorer or Inspector): its menu bar and the bars added to it.</summary>
    public sealed class CommandBars : IEnumerable
    {
        readonly List<CommandBar> _bars = new List<CommandBar>();

        public CommandBars(object parent)
        {
            Parent = parent;
            ActiveMenuBar = new CommandBar(this, "Menu Bar");
            _bars.Add(ActiveMenuBar);
        }

        /// <summary>Host: a bar or control was added, removed or changed.</summary>
        public event EventHandler Changed;

        public object Parent { get; }
        public CommandBar ActiveMenuBar { get; }
        public int Count { get { return _bars.Count; } }

        /// <summary>By name, or 1-based position; null when there is none.</summary>
        public CommandBar this[object Index]
        {
            get
            {
                string name = Index as string;
                // A name that is not found gives null in this stub, unlike Office, which raises an
                // error.
                return name != null ? _bars.FirstOrDefault(b => string.Equals(b.Name, name, StringComparison.OrdinalIgnoreCase)) : _bars[Convert.ToInt32(Index) - 1];
            }
        }

        public CommandBar Add(object Name, object Position, object MenuBar, object Temporary)
        {
            // MenuBar and Temporary are ignored here; in Office, MenuBar true makes the new bar
            // the active menu bar, and a temporary bar is deleted when the application closes.
            CommandBar bar = new CommandBar(this, Given(Name) ? (string)Name : string.Empty);
            if (Given(Position))
                bar.Position = (MsoBarPosition)Convert.ToInt32(Position);
            _bars.Add(bar);
            OnChanged();
            return bar;
        }

        public IEnumerator GetEnumerator()
        {
            return _bars.ToList().GetEnumerator();
        }

        internal void Remove(CommandBar bar)
        {
            _bars.Remove(bar);
            OnChanged();
        }

        internal void OnChanged()
        {
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }

        internal static bool Given(object value)
        {
            return value != null && !(value is Missing);
        }
    }

    public sealed class CommandBar
    {
        readonly CommandBars _owner;
        /// <summary>
        /// A new bar starts visible in this stub, unlike Office, where a bar added through
        /// CommandBars.Add stays hidden until Visible is set to true.
        /// </summary>
        bool _visible = true;

        internal CommandBar(CommandBars owner, string name)
        {
            _owner = owner;
            Name = name;
            Position = MsoBarPosition.msoBarTop;
            Controls = new CommandBarControls(this);
        }

        internal CommandBars Owner { get { return _owner; } }

        /// <summary>The window the bar belongs to.</summary>
        public object Parent { get { return _owner.Parent; } }
        public string Name { get; set; }
        public MsoBarPosition Position { get; set; }
        public CommandBarControls Controls { get; }
        public bool Visible { get { return _visible; } set { _visible = value; _owner.OnChanged(); } }

        /// <summary>The first control (searching popups too when Recursive is true) that fits every criterion given.</summary>
        public CommandBarControl FindControl(object Type, object Id, object Tag, object Visible, object Recursive)
        {
            bool recursive = CommandBars.Given(Recursive) && Convert.ToBoolean(Recursive);
            foreach (CommandBarControl control in Controls)
            {
                if ((!CommandBars.Given(Type) || (int)control.Type == Convert.ToInt32(Type))
                    && (!CommandBars.Given(Id) || control.Id == Convert.ToInt32(Id))
                    && (!CommandBars.Given(Tag) || control.Tag == Convert.ToString(Tag))
                    && (!CommandBars.Given(Visible) || control.Visible == Convert.ToBoolean(Visible)))
                    return control;
                CommandBarPopup popup = control as CommandBarPopup;
                CommandBarControl found = recursive && popup != null ? popup.CommandBar.FindControl(Type, Id, Tag, Visible, Recursive) : null;
                if (found != null)
                    return found;
            }
            return null;
        }

        public void Delete()
        {
            _owner.Remove(this);
        }
    }

    public sealed class CommandBarControls : IEnumerable
    {
        readonly CommandBar _bar;
        readonly List<CommandBarControl> _controls = new List<CommandBarControl>();

        internal CommandBarControls(CommandBar bar)
        {
            _bar = bar;
        }

        public int Count { get { return _controls.Count; } }

        /// <summary>By caption, or 1-based position; null when there is none.</summary>
        public CommandBarControl this[object Index]
        {
            get
            {
                string caption = Index as string;
                // A caption that is not found gives null in this stub, unlike Office, which raises
                // an error.
                return caption != null ? _controls.FirstOrDefault(c => c.Caption == caption) : _controls[Convert.ToInt32(Index) - 1];
            }
        }

        public CommandBarControl Add(object Type, object Id, object Parameter, object Before, object Temporary)
        {
            MsoControlType type = CommandBars.Given(Type) ? (MsoControlType)Convert.ToInt32(Type) : MsoControlType.msoControlButton;
            // Any type other than popup or dropdown becomes a button here, where Office adds the
            // control of that type, such as an edit box or combo box.
            CommandBarControl control = type == MsoControlType.msoControlPopup ? new CommandBarPopup(_bar)
                : type == MsoControlType.msoControlDropdown ? new CommandBarComboBox(_bar) : (CommandBarControl)new CommandBarButton(_bar);
            control.Type = type;
            // A built-in Id is only stored here; Office would add that built-in control with its
            // own caption and action.
            control.Id = CommandBars.Given(Id) ? Convert.ToInt32(Id) : 1;
            int at = CommandBars.Given(Before) ? Math.Min(Math.Max(Convert.ToInt32(Before) - 1, 0), _controls.Count) : _controls.Count;
            _controls.Insert(at, control);
            _bar.Owner.OnChanged();
            return control;
        }

        internal int IndexOf(CommandBarControl control)
        {
            return _controls.IndexOf(control) + 1;
        }

        public IEnumerator GetEnumerator()
        {
            return _controls.ToList().GetEnumerator();
        }
    }

    public abstract class CommandBarControl
    {
        readonly CommandBar _bar;
        string _caption, _tooltipText;
        bool _enabled = true, _visible = true;

        internal CommandBarControl(CommandBar bar)
        {
            _bar = bar;
        }

        /// <summary>The command bar holding the control.</summary>
        public object Parent { get { return _bar; } }
        public MsoControlType Type { get; internal set; }
        public int Id { get; internal set; }
        public int Index { get { return _bar.Controls.IndexOf(this); } }
        public string Tag { get; set; }
        public string Caption { get { return _caption; } set { _caption = value; Changed(); } }
        public string TooltipText { get { return _tooltipText; } set { _tooltipText = value; Changed(); } }
        public bool Enabled { get { return _enabled; } set { _enabled = value; Changed(); } }
        public bool Visible { get { return _visible; } set { _visible = value; Changed(); } }

        /// <summary>Host: does what a click (or a choice in a list) does.</summary>
        public abstract void Execute();

        protected void Changed()
        {
            _bar.Owner.OnChanged();
        }
    }

    public sealed class CommandBarButton : CommandBarControl
    {
        MsoButtonStyle _style;
        stdole.IPictureDisp _picture, _mask;

        internal CommandBarButton(CommandBar bar) : base(bar)
        {
        }

        public event _CommandBarButtonEvents_ClickEventHandler Click;

        public MsoButtonStyle Style { get { return _style; } set { _style = value; Changed(); } }
        public stdole.IPictureDisp Picture { get { return _picture; } set { _picture = value; Changed(); } }
        public stdole.IPictureDisp Mask { get { return _mask; } set { _mask = value; Changed(); } }

        /// <summary>Raises Click.</summary>
        public override void Execute()
        {
            bool cancelDefault = false;
            if (Click != null)
                Click(this, ref cancelDefault);
        }
    }

    public sealed class CommandBarPopup : CommandBarControl
    {
        internal CommandBarPopup(CommandBar bar) : base(bar)
        {
            CommandBar = new CommandBar(bar.Owner, string.Empty);
        }

        /// <summary>The popup's own bar, which holds its controls.</summary>
        public CommandBar CommandBar { get; }
        public CommandBarControls Controls { get { return CommandBar.Controls; } }

        /// <summary>Opening a popup does nothing by itself.</summary>
        public override void Execute()
        {
        }
    }

    public sealed class CommandBarComboBox : CommandBarControl
    {
        readonly List<string> _list = new List<string>();
        int _listIndex;
        string _text = string.Empty;

        internal CommandBarComboBox(CommandBar bar) : base(bar)
        {
        }

        public event _CommandBarComboBoxEvents_ChangeEventHandler Change;

        /// <summary>The entries, for the host to show.</summary>
        public IList<string> List { get { return _list.AsReadOnly(); } }

        /// <summary>1-based; 0 when no entry is chosen.</summary>
        public int ListIndex
        {
            get { return _listIndex; }
            set
            {
                if (value < 0 || value > _list.Count)
                    throw new ArgumentOutOfRangeException("ListIndex");
                _listIndex = value;
                Changed();
            }
        }

        /// <summary>The chosen entry; setting it chooses the entry of that text.</summary>
        public string Text
        {
            get { return _listIndex > 0 ? _list[_listIndex - 1] : _text; }
            set
            {
                _text = value ?? string.Empty;
                _listIndex = _list.IndexOf(_text) + 1;
                Changed();
            }
        }

        public void AddItem(string Text, object Index)
        {
            _list.Insert(CommandBars.Given(Index) ? Convert.ToInt32(Index) - 1 : _list.Count, Text);
            Changed();
        }

        public void Clear()
        {
            _list.Clear();
            _listIndex = 0;
            Changed();
        }

        /// <summary>Raises Change (after the host chose an entry through ListIndex or Text).</summary>
        public override void Execute()
        {
            if (Change != null)
                Change(this);
        }
    }
}
