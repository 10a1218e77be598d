using System.Windows.Forms;

namespace TelveZa.Forms
{
    /// <summary>
    /// The tab strip of the options, offline synchronization and full text search forms. Their
    /// designers set only TabControl's own properties (ItemSize, Padding, SelectedIndex).
    /// </summary>
    public class TabControlEx : TabControl
    {
    }
}
