using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SPObjects
{
    /// <summary>
    /// Its background with Image: stretched over the element with StretchImage, at its own size
    /// with Normal. Stretching keeps the pixels square-edged, so a zoomed picture shows its pixels.
    /// </summary>
    public class PictureBox : SweepPrune_Object
    {
        private Bitmap _bmpImage = null;
        private PictureBoxSizeMode _eSizeMode = PictureBoxSizeMode.Normal;

        public PictureBox(ref SPContainer SPContainer) : base(ref SPContainer, enuSweepPrune_ObjectType.PictureBox)
        {
        }

        public Bitmap Image { get { return _bmpImage; } set { _bmpImage = value; cEle.NeedsToBeRedrawn = true; } }
        public PictureBoxSizeMode SizeMode { get { return _eSizeMode; } set { _eSizeMode = value; cEle.NeedsToBeRedrawn = true; } }

        protected override void Draw(Graphics gfx)
        {
            base.Draw(gfx);
            if (Image == null)
                return;
            if (SizeMode == PictureBoxSizeMode.StretchImage)
            {
                gfx.InterpolationMode = InterpolationMode.NearestNeighbor;
                gfx.PixelOffsetMode = PixelOffsetMode.Half;
                gfx.DrawImage(Image, new Rectangle(0, 0, Width, Height));
            }
            else
                gfx.DrawImage(Image, new Rectangle(0, 0, Image.Width, Image.Height));
        }
    }
}
