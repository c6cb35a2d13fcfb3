/*
 * A panel that shows a heading with X and Y rows, each row a label on the left and an integer text
 * box aligned to the panel's right edge. The panel keeps the point in pt. Typing or wheeling in a
 * box changes the text, and the TextChanged handlers copy the number into pt and raise the shared
 * change event. Assigning Value goes the other way and writes the boxes. Layout runs only when the
 * panel's size changes or TxtBoxWidth is set.
 */
using System;
using System.Drawing;
using IPTools;

namespace ObdeRen
{
    public class panelGetPoint : System.Windows.Forms.Panel
    {
        private Point pt = new Point();
        private textBox_NumericInput_Integer txt_X = new textBox_NumericInput_Integer();
        private System.Windows.Forms.Label lblX = new System.Windows.Forms.Label();
        private textBox_NumericInput_Integer txt_Y = new textBox_NumericInput_Integer();
        private System.Windows.Forms.Label lblY = new System.Windows.Forms.Label();
        private System.Windows.Forms.Label lblHeading = new System.Windows.Forms.Label();

        public Point Value
        {
            get { return pt; }
            set
            {
                // Nothing happens when the point is unchanged. pt is set before the event and the
                // boxes are written after it, so handlers should read Value rather than box text.
                if (pt.X != value.X || pt.Y != value.Y)
                {
                    pt = value;
                    if (event_ValueChanged != null) { event_ValueChanged(this, new EventArgs()); }
                    txt_X.Value = pt.X;
                    txt_Y.Value = pt.Y;
                }
            }
        }
        /// <summary>
        /// One handler is stored on both boxes; the getter reads only the X box's copy.
        /// </summary>
        public EventHandler event_ValueChanged { get { return txt_X.eventValueChanged; } set { txt_X.eventValueChanged = txt_Y.eventValueChanged = value; } }

        public System.Drawing.Font fnt
        {
            get
            {
                return this.txt_X.Font;
            }
            set
            {
                // The heading label is not included and keeps its own font.
                this.lblX.Font = this.txt_X.Font = this.lblY.Font = this.txt_Y.Font = value;
            }
        }
        private int intTextBoxWidth = 50;
        public int TxtBoxWidth { get { return intTextBoxWidth; } set { intTextBoxWidth = value; placeObjects(); } }

        public EventHandler _eventCompleted = null;
        public panelGetPoint(string strText, Point _Value)
        {
            // The handler here is whatever the X box already holds. A starting point equal to the
            // default (0,0) changes nothing, and the boxes get their text below in either case.
            Value = _Value;
            this.Controls.Add(lblHeading);
            lblHeading.Text = strText;
            lblHeading.AutoSize = true;

            this.Controls.Add(lblX);
            lblX.Text = "X";
            lblX.AutoSize = true;

            this.Controls.Add(txt_X);
            txt_X.Text = Value.X.ToString();
            txt_X.MouseWheel += Txt_MouseWheel;
            txt_X.KeyDown += Txt_KeyDown;
            txt_X.TextChanged += Txt_X_TextChanged;
            txt_X.Multiline = true;

            this.Controls.Add(lblY);
            lblY.Text = "Y";
            lblY.AutoSize = true;

            this.Controls.Add(txt_Y);
            txt_Y.Text = Value.Y.ToString();
            txt_Y.MouseWheel += Txt_MouseWheel;
            txt_Y.KeyDown += Txt_KeyDown;
            txt_Y.TextChanged += Txt_Y_TextChanged;
            txt_Y.Multiline = true;

            // The constructor places nothing itself, so controls stay unpositioned until the first
            // size change or a TxtBoxWidth assignment.
            this.SizeChanged += PanelGetPoint_SizeChanged;

        }
        /// <summary>
        /// Only Y is replaced, and it is written to pt directly rather than through Value, so the
        /// boxes are not rewritten. A number equal to the current Y raises nothing, and text that
        /// will not convert leaves pt as it was.
        /// </summary>
        private void Txt_Y_TextChanged(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)sender;

                int intY = Convert.ToInt32(txt.Text);
                if (intY != pt.Y)
                {
                    pt = new Point(pt.X, intY);
                    if (event_ValueChanged != null) { event_ValueChanged(this, new EventArgs()); }
                }
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Mirrors the Y handler for the X coordinate.
        /// </summary>
        private void Txt_X_TextChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)sender;

            try
            {
                int intX = Convert.ToInt32(txt.Text);
                if (intX != pt.X)
                {
                    pt = new Point(intX, pt.Y);
                    if (event_ValueChanged != null) { event_ValueChanged(this, new EventArgs()); }
                }
            }
            catch (Exception)
            {
            }
        }

        private void PanelGetPoint_SizeChanged(object sender, EventArgs e)
        {
            placeObjects();
        }

        private void placeObjects()
        {
            this.lblHeading.Location = new Point(0, 0);
            // An empty heading lets the X row start at the top instead of below the label.
            this.lblX.Location = new Point(this.lblHeading.Left, this.lblHeading.Text.Length > 0 ? this.lblHeading.Bottom : 0);
            this.lblY.Location = new Point(this.lblX.Left, this.txt_X.Bottom);
            this.txt_X.Width = this.txt_Y.Width = this.intTextBoxWidth;
            // Boxes are right-aligned: in a panel 200 wide with TxtBoxWidth 50, both boxes start
            // at x=150.
            this.txt_X.Location = new Point(this.Width - txt_X.Width, this.lblX.Top);
            this.txt_Y.Location = new Point(this.Width - txt_Y.Width, this.lblY.Top);

            // The panel's height shrinks or grows to end at the Y box's bottom. This raises
            // SizeChanged and reruns the layout, which computes the same height and settles.
            this.Height = this.txt_Y.Bottom;
        }

        #region members
        public bool QuitOnEnter
        {
            get { return bolQuitOnEnter; }
            set { bolQuitOnEnter = value; }
        }
        private bool bolQuitOnEnter = true;

        #endregion

        private void Txt_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Return:
                    // Suppressing the key press keeps Return from putting a line break into the
                    // multiline box.
                    e.SuppressKeyPress = true;
                    if (_eventCompleted != null) { _eventCompleted(this, new System.EventArgs()); }
                    if (QuitOnEnter)
                    {
                    }
                    break;
                case System.Windows.Forms.Keys.Escape:
                    break;
                default:
                    break;
            }
        }
        private void Txt_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            textBox_NumericInput_Integer txt = (textBox_NumericInput_Integer)sender;

            // Only the text is set here; the TextChanged handler carries the new number into pt
            // and raises the change event.
            int intValue = txt.Value + (e.Delta > 0 ? 1 : -1);
            txt.Text = intValue.ToString();
        }
    }
}
