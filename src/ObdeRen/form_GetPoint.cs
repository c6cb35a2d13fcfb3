/*
 * A small always-on-top form where the user edits a point's X and Y in two integer text boxes.
 * Both boxes share one key handler and one wheel handler, and each box's Tag tells the handler
 * which coordinate it edits. Every edit rebuilds Value from the edited box and the other box's
 * Value. Return raises _eventCompleted and, when QuitOnEnter is set, closes the form with OK.
 * Escape closes it with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IPTools;

namespace ObdeRen
{
    public class form_GetPoint : Form
    {
        private Point pt = new Point();
        /// <summary>
        /// Every assignment raises _event_ValueChanged, even when the new point equals the old one.
        /// </summary>
        public Point Value
        {
            get { return pt; }
            set
            {
                pt = value;
                if (_event_ValueChanged != null) { _event_ValueChanged(this, new EventArgs()); }
            }
        }
        public EventHandler _event_ValueChanged = null;

        private textBox_NumericInput_Integer txt_X = new textBox_NumericInput_Integer();
        private Label lblX = new Label();
        private textBox_NumericInput_Integer txt_Y = new textBox_NumericInput_Integer();
        private Label lblY = new Label();

        public EventHandler _eventCompleted = null;

        public form_GetPoint(string strText, Point _Value)
        {
            Text = strText;
            // The handler field is still null at this point, so the starting value raises no
            // change event.
            Value = _Value;

            Controls.Add(lblX);
            lblX.Text = "X=";
            lblX.AutoSize = true;
            lblX.Location = new Point(0, 0);

            Controls.Add(txt_X);
            txt_X.Location = new Point(lblX.Right, lblX.Top);
            txt_X.Text = Value.X.ToString();
            txt_X.MouseWheel += Txt_MouseWheel;
            txt_X.KeyDown += Txt_KeyDown;
            txt_X.Multiline = true;
            txt_X.Tag = enuCoordinate.X;

            Controls.Add(lblY);
            lblY.Text = "Y=";
            lblY.AutoSize = true;
            lblY.Location = new Point(lblX.Left, txt_X.Bottom);

            Controls.Add(txt_Y);
            txt_Y.Location = new Point(lblY.Right, lblY.Top);
            txt_Y.Text = Value.Y.ToString();
            txt_Y.MouseWheel += Txt_MouseWheel;
            txt_Y.KeyDown += Txt_KeyDown;
            txt_Y.Multiline = true;
            txt_Y.Tag = enuCoordinate.Y;

            // The form is sized from its title text: a title measuring 80 by 15 gives a form of
            // 330 by 135.
            Size SizeInput = TextRenderer.MeasureText(strText, this.Font);
            Size = new Size(SizeInput.Width + 250, SizeInput.Height + 120);
            this.TopMost = true;
        }

        #region members
        public bool QuitOnEnter
        {
            get { return bolQuitOnEnter; }
            set { bolQuitOnEnter = value; }
        }
        private bool bolQuitOnEnter = true;

        #endregion

        private enum enuCoordinate { X, Y }
        private void Txt_KeyDown(object sender, KeyEventArgs e)
        {
            textBox_NumericInput_Integer txt = (textBox_NumericInput_Integer)sender;
            // The Tag set in the constructor picks the branch below; the other coordinate is read
            // from the other box's Value.
            enuCoordinate enuTag = (enuCoordinate)txt.Tag;

            try
            {
                int x = 0, y = 0;
                switch (enuTag)
                {
                    case enuCoordinate.X:
                        x = Convert.ToInt32(txt.Text);
                        y = txt_Y.Value;
                        break;
                    case enuCoordinate.Y:
                        x = txt_X.Value;
                        y = Convert.ToInt32(txt.Text);
                        break;
                    default:
                        break;
                }
                // Text that fails to convert throws before this assignment, so Value keeps its old
                // point and the key is still handled below.
                Value = new Point(x, y);

            }
            catch (Exception)
            {
            }

            switch (e.KeyCode)
            {
                case Keys.Return:
                    // Completion handlers run before Dispose, so they can still read Value and the
                    // boxes.
                    if (_eventCompleted != null) { _eventCompleted(this, new EventArgs()); }
                    // With QuitOnEnter false, Return only raises the completion event and the form
                    // stays open.
                    if (QuitOnEnter)
                    {
                        DialogResult = DialogResult.OK;
                        Dispose();
                    }

                    break;
                case Keys.Escape:
                    this.DialogResult = DialogResult.Cancel;
                    this.Dispose();
                    break;
                default:
                    break;
            }
        }
        private void Txt_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            textBox_NumericInput_Integer txt = (textBox_NumericInput_Integer)sender;

            // Each wheel notch moves the value by one whatever the delta's size: 7 becomes 8 when
            // rolled up and 6 when rolled down.
            int intValue = txt.Value + (e.Delta > 0 ? 1 : -1);
            txt.Text = intValue.ToString();
            Value = (enuCoordinate)txt.Tag == enuCoordinate.X ? new Point(intValue, txt_Y.Value) : new Point(txt_X.Value, intValue);
        }
    }
}
