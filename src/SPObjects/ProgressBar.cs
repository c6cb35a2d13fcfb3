/*
 * Draws a progress bar element whose filled width follows Value within Min and Max.
 */
using System;
using System.Drawing;

namespace SPObjects
{
    /// <summary>
    /// Its background with the share of Value between Min and Max filled in ForeColor.
    /// </summary>
    public class ProgressBar : SweepPrune_Object
    {
        private int _intMin = 0;
        private int _intMax = 100;
        private int _intValue = 0;

        public ProgressBar(ref SPContainer SPContainer) : base(ref SPContainer, enuSweepPrune_ObjectType.ProgressBar)
        {
        }

        public int Min { get { return _intMin; } set { _intMin = value; cEle.NeedsToBeRedrawn = true; } }
        public int Max { get { return _intMax; } set { _intMax = value; cEle.NeedsToBeRedrawn = true; } }
        public int Value { get { return _intValue; } set { _intValue = value; cEle.NeedsToBeRedrawn = true; } }

        protected override void Draw(Graphics gfx)
        {
            base.Draw(gfx);
            // An empty or inverted range draws only the background, which also keeps the division
            // below from dividing by zero.
            if (Max <= Min)
                return;
            // The share is clamped to 0..1, so out-of-range values fill nothing or everything; Min
            // 0, Max 200, Value 50 gives 0.25, and the fill width is truncated to an int.
            double dblShare = Math.Max(0, Math.Min(1, (double)(Value - Min) / (Max - Min)));
            using (SolidBrush sbr = new SolidBrush(ForeColor))
                gfx.FillRectangle(sbr, 0, 0, (int)(Width * dblShare), Height);
        }
    }
}
