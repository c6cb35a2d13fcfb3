/*
 * Draws a check box element as a box with a two-line tick and its text, and toggles its state on
 * left clicks routed to it by the container.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SPObjects
{
    /// <summary>
    /// A box, a tick when Checked, and Text. A left click toggles Checked before the MouseClick
    /// handler runs; a change raises CheckedChanged.
    /// </summary>
    public class CheckBox : SweepPrune_Object
    {
        private bool _bolChecked = false;
        /// <summary>
        /// A public field: assigning to it replaces the single handler, and null means nobody is
        /// told.
        /// </summary>
        public EventHandler CheckedChanged = null;

        public CheckBox(ref SPContainer SPContainer) : base(ref SPContainer, enuSweepPrune_ObjectType.CheckBox)
        {
        }

        public bool Checked
        {
            get { return _bolChecked; }
            set
            {
                // Setting the value it already holds returns here, so neither a redraw nor
                // CheckedChanged happens.
                if (_bolChecked == value)
                    return;
                _bolChecked = value;
                cEle.NeedsToBeRedrawn = true;
                if (CheckedChanged != null)
                    CheckedChanged(this, new EventArgs());
            }
        }

        protected override void Draw(Graphics gfx)
        {
            base.Draw(gfx);
            // The side is Height - 2, capped at 10 and at least 1, and centred vertically: Height
            // 20 gives 10, and Height 6 gives 4 at top (6 - 4) / 2 = 1.
            int intBox = Math.Max(Math.Min(Height - 2, 10), 1);
            Rectangle recBox = new Rectangle(1, (Height - intBox) / 2, intBox, intBox);
            gfx.FillRectangle(Brushes.White, recBox);
            using (Pen pen = new Pen(ForeColor))
            {
                gfx.DrawRectangle(pen, recBox);
                if (Checked)
                {
                    // The tick runs from the left middle down to the bottom centre, then up to the
                    // top right, 2 pixels inside the box.
                    gfx.DrawLine(pen, recBox.Left + 2, recBox.Top + recBox.Height / 2, recBox.Left + recBox.Width / 2, recBox.Bottom - 2);
                    gfx.DrawLine(pen, recBox.Left + recBox.Width / 2, recBox.Bottom - 2, recBox.Right - 2, recBox.Top + 2);
                }
            }
            DrawText(gfx, new Rectangle(recBox.Right + 2, 0, Width - recBox.Right - 2, Height), false);
        }

        internal override void Mouse_Click(MouseEventArgs e)
        {
            // Other buttons pass on to the base without toggling.
            if (e.Button == MouseButtons.Left)
                Checked = !Checked;
            base.Mouse_Click(e);
        }
    }
}
