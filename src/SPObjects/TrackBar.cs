/*
 * Maps Value linearly onto the thumb's left edge for drawing, and maps a pointer x back onto
 * Value. The Min and Max setters re-run the Value setter so the current value is clamped to the
 * new bounds. The Value setter clamps, and only a real change marks a redraw and raises
 * ValueChanged. Left-button press and drag both go through Value_FromX before the base raises the
 * mouse handler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SPObjects
{
    /// <summary>
    /// A track and a thumb. Value stays within Min..Max and a change raises ValueChanged; pressing
    /// or dragging the left button on it sets Value from the pointer's x.
    /// </summary>
    public class TrackBar : SweepPrune_Object
    {
        /// <summary>
        /// The thumb's left edge travels over Width - 8 pixels, and its centre over 4 .. Width - 4.
        /// </summary>
        private const int intThumbWidth = 8;
        private int _intMin = 0;
        private int _intMax = 100;
        private int _intValue = 0;
        public EventHandler ValueChanged = null;

        public TrackBar(ref SPContainer SPContainer) : base(ref SPContainer, enuSweepPrune_ObjectType.TrackBar)
        {
        }

        /// <summary>
        /// Value = Value re-clamps with the new bound: lowering Max from 100 to 50 with Value 80
        /// sets Value to 50 and raises ValueChanged.
        /// </summary>
        public int Min { get { return _intMin; } set { _intMin = value; Value = Value; cEle.NeedsToBeRedrawn = true; } }
        public int Max { get { return _intMax; } set { _intMax = value; Value = Value; cEle.NeedsToBeRedrawn = true; } }
        public int Value
        {
            get { return _intValue; }
            set
            {
                // Clamped into Min..Max: with 0..100, 150 becomes 100 and -5 becomes 0. If Min
                // exceeds Max, the outer Max gives Min.
                int intValue = Math.Max(Min, Math.Min(Max, value));
                if (_intValue == intValue)
                    return;
                _intValue = intValue;
                cEle.NeedsToBeRedrawn = true;
                if (ValueChanged != null)
                    ValueChanged(this, new EventArgs());
            }
        }

        private int Thumb_X
        {
            // With Width 108, range 0..100 and Value 50, the result is 50 * 100 / 100 = 50. The
            // long keeps the product from overflowing int, and equal bounds put the thumb at 0
            // instead of dividing by zero.
            get { return Max == Min ? 0 : (int)((long)(Value - Min) * (Width - intThumbWidth) / (Max - Min)); }
        }

        protected override void Draw(Graphics gfx)
        {
            base.Draw(gfx);
            using (Pen pen = new Pen(ForeColor))
            {
                // The track runs from the thumb's centre at the far left (x 4) to its centre at
                // the far right, at half height.
                gfx.DrawLine(pen, intThumbWidth / 2, Height / 2, Width - intThumbWidth / 2, Height / 2);
                // One pixel narrower and three shorter than the space, because DrawRectangle's
                // outline reaches one pixel past the right and bottom of the rectangle; the
                // 8-pixel thumb then spans rows 1 to Height - 2.
                Rectangle recThumb = new Rectangle(Thumb_X, 1, intThumbWidth - 1, Height - 3);
                gfx.FillRectangle(Brushes.White, recThumb);
                gfx.DrawRectangle(pen, recThumb);
            }
        }

        private void Value_FromX(int intX)
        {
            // Inverse of Thumb_X, measured from the thumb's centre: with Width 108 and 0..100, x
            // 54 gives (54 - 4) * 100 / 100 = 50. A track no wider than the thumb is skipped,
            // which avoids a zero or negative divisor. Out-of-range results are clamped by Value.
            if (Width > intThumbWidth)
                Value = Min + (int)Math.Round((double)(intX - intThumbWidth / 2) * (Max - Min) / (Width - intThumbWidth));
        }

        internal override void Mouse_Down(MouseEventArgs e)
        {
            // Only the left button moves the thumb; the base call afterwards raises MouseDown for
            // any button.
            if (e.Button == MouseButtons.Left)
                Value_FromX(e.X);
            base.Mouse_Down(e);
        }
        internal override void Mouse_Move(MouseEventArgs e)
        {
            // During a drag, e.Button still reports the held left button, so each move sets Value.
            // A plain hover passes None and leaves Value alone.
            if (e.Button == MouseButtons.Left)
                Value_FromX(e.X);
            base.Mouse_Move(e);
        }
    }
}
