// Stand-in for OLE's picture type (stdole.IPictureDisp), which Office takes for button and ribbon
// images. Mono has no OLE pictures (AxHost.GetIPictureDispFromPicture throws there), so PictureDisp
// carries the System.Drawing image to the host instead.
using System.Drawing;

namespace stdole
{
    public interface IPictureDisp
    {
    }

    /// <summary>An image as an IPictureDisp, for the host to draw.</summary>
    public sealed class PictureDisp : IPictureDisp
    {
        public PictureDisp(Image image)
        {
            Image = image;
        }

        public Image Image { get; }
    }
}
