/*
 * Converts a System.Drawing Image into an OLE IPictureDisp by subclassing AxHost to reach its
 * protected static converter.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace TelveZa
{
    class PictureConverter : AxHost
    {
        /// <summary>
        /// Private and never called here, so the class is not instantiated.
        /// </summary>
        private PictureConverter()
            : base(null)
        {
        }

        public static stdole.IPictureDisp GetIPictureDispFromPicture(Image image)
        {
            return (stdole.IPictureDisp)AxHost.GetIPictureDispFromPicture(image);
        }
    }
}
