using System;
using System.Drawing;
using System.Windows.Forms;

namespace Nornenia.UI
{
    /// <summary>
    /// Base of the product's dialogs: a fixed dialog with the product's font and colours.
    /// </summary>
    public class PamFormEx : Form
    {
        public PamFormEx()
        {
            Font = new Font("Tahoma", 8.25F);
            BackColor = Color.WhiteSmoke;
            StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
