using System;
using System.Drawing;
using System.Windows.Forms;

namespace Nornenia.UI
{
    /// <summary>
    /// The product's message box: a PamFormEx dialog with the text and the buttons asked for.
    /// </summary>
    public static class PamMsgBox
    {
        public static DialogResult Show(string text)
        {
            return Show(text, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (PamFormEx form = new PamFormEx())
            {
                form.Text = caption;
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.ShowInTaskbar = false;
                form.ClientSize = new Size(380, 130);

                Label label = new Label();
                label.Text = text;
                label.SetBounds(12, 12, 356, 70);
                form.Controls.Add(label);

                DialogResult[] results = ResultsOf(buttons);
                int x = form.ClientSize.Width - 12 - results.Length * 88;
                foreach (DialogResult result in results)
                {
                    RoundedButton button = new RoundedButton();
                    button.Text = result.ToString();
                    button.DialogResult = result;
                    button.SetBounds(x, 92, 80, 26);
                    form.Controls.Add(button);
                    if (result == results[0])
                        form.AcceptButton = button;
                    if (result == DialogResult.Cancel || result == DialogResult.No || results.Length == 1)
                        form.CancelButton = button;
                    x += 88;
                }
                return form.ShowDialog();
            }
        }

        private static DialogResult[] ResultsOf(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel: return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.YesNo: return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.YesNoCancel: return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.RetryCancel: return new[] { DialogResult.Retry, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore: return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                default: return new[] { DialogResult.OK };
            }
        }
    }
}
