using System;
using System.Drawing;
using System.Windows.Forms;

namespace Nornenia.UI.Example
{
    /// <summary>
    /// The shared controls on one PamFormEx: a CustomListview whose column widths and order are
    /// saved as text into the box below it, and restored from that text.
    /// </summary>
    public class ExampleForm : PamFormEx
    {
        private readonly CustomListview _list = new CustomListview();
        private readonly TextBox _layout = new TextBox();

        public ExampleForm()
        {
            Text = "NorneniaUI example";
            ClientSize = new Size(420, 290);

            SectionHeader header = new SectionHeader();
            header.Text = "Archived messages";
            header.ForeColor = Color.White;
            header.ColorTheme = Color.SteelBlue;
            header.Image = new Bitmap(SystemIcons.Information.ToBitmap(), 16, 16);
            header.SetBounds(0, 0, 420, 28);

            _list.View = View.Details;
            _list.AllowColumnReorder = true;
            _list.SetBounds(12, 40, 396, 140);
            _list.Columns.Add("Subject", 180);
            _list.Columns.Add("From", 110);
            _list.Columns.Add("Received", 90);
            _list.Items.Add(new ListViewItem(new[] { "Quarterly report", "Anna", "2024-03-01" }));
            _list.Items.Add(new ListViewItem(new[] { "Contract draft", "Bela", "2024-03-04" }));

            // Line 1: ColumnWidths, line 2: DisplayIndexes.
            _layout.Multiline = true;
            _layout.SetBounds(12, 188, 396, 50);

            Controls.Add(header);
            Controls.Add(_list);
            Controls.Add(_layout);
            AddButton("Save layout", 12, delegate { _layout.Text = _list.ColumnWidths + Environment.NewLine + _list.DisplayIndexes; });
            AddButton("Restore layout", 124, delegate { Restore(); });
            AddButton("Close", 308, delegate
            {
                if (PamMsgBox.Show("Close the example?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    Close();
            });
        }

        private void AddButton(string text, int x, EventHandler click)
        {
            RoundedButton button = new RoundedButton();
            button.Text = text;
            button.SetBounds(x, 250, 100, 28);
            button.Click += click;
            Controls.Add(button);
        }

        private void Restore()
        {
            string[] lines = _layout.Lines;
            if (lines.Length < 2)
            {
                PamMsgBox.Show("Save a layout first.");
                return;
            }
            _list.ColumnWidths = lines[0];
            _list.DisplayIndexes = lines[1];
        }

        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new ExampleForm());
        }
    }
}
