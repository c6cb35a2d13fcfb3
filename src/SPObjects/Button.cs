/*
 * Draws a button element of the sweep-and-prune container in layers on its own image, and swaps
 * between two state images as the container reports the pointer entering and leaving.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SPObjects
{
    /// <summary>
    /// BackColor, then BackgroundImage stretched over it, Text centred and a ForeColor border when
    /// DrawBorder is on. With bmpDull and bmpHighlight set it shows bmpHighlight while the pointer
    /// is over it and bmpDull otherwise.
    /// </summary>
    public class Button : SweepPrune_Object
    {
        private Bitmap _bmpBackgroundImage = null;
        private Bitmap _bmpDull = null;
        private Bitmap _bmpHighlight = null;
        private bool _bolDrawBorder = false;
        private bool bolHighlight = false;

        public Button(ref SPContainer SPContainer) : base(ref SPContainer, enuSweepPrune_ObjectType.Button)
        {
        }

        /// <summary>
        /// Each setter flags the element for redraw, so the container rebuilds this control's image
        /// on its next Draw.
        /// </summary>
        public Bitmap BackgroundImage { get { return _bmpBackgroundImage; } set { _bmpBackgroundImage = value; cEle.NeedsToBeRedrawn = true; } }
        public Bitmap bmpDull { get { return _bmpDull; } set { _bmpDull = value; cEle.NeedsToBeRedrawn = true; } }
        public Bitmap bmpHighlight { get { return _bmpHighlight; } set { _bmpHighlight = value; cEle.NeedsToBeRedrawn = true; } }
        public bool DrawBorder { get { return _bolDrawBorder; } set { _bolDrawBorder = value; cEle.NeedsToBeRedrawn = true; } }

        protected override void Draw(Graphics gfx)
        {
            base.Draw(gfx);
            Rectangle rec = new Rectangle(0, 0, Width, Height);
            if (BackgroundImage != null)
                gfx.DrawImage(BackgroundImage, rec);
            // Both state images must be set: with only one of them, the button shows neither.
            Bitmap bmpState = bolHighlight ? bmpHighlight : bmpDull;
            if (bmpDull != null && bmpHighlight != null)
                gfx.DrawImage(bmpState, rec);
            DrawText(gfx, rec, true);
            // The border ends at Width - 1 and Height - 1 because a one-pixel pen covers the right
            // and bottom edge pixels; the full size would fall outside the image.
            if (DrawBorder)
                using (Pen pen = new Pen(ForeColor))
                    gfx.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
        }

        internal override void Mouse_Enter(MouseEventArgs e)
        {
            // The flag is set before the redraw is requested, so the new image uses bmpHighlight.
            bolHighlight = true;
            cEle.NeedsToBeRedrawn = true;
            base.Mouse_Enter(e);
        }
        internal override void Mouse_Leave(MouseEventArgs e)
        {
            bolHighlight = false;
            cEle.NeedsToBeRedrawn = true;
            base.Mouse_Leave(e);
        }
    }
}
