/*
 * A one-row input that reads as "Title (x,y)": a title label, bracket and comma labels, and two
 * borderless integer boxes that take the panel's colours. The X and Y properties clamp to their
 * bounds, write the box, resize it to its text, redo the layout and raise the change event. Typing
 * reaches them through txt_TextChanged, which picks the coordinate from the sending box's Name.
 * Each layout pass sizes the panel to fit its contents.
 */
using IPTools;
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ObdeRen
{
    public class panel_Cartesian_Integer_Input:Panel
    {
        public string Title
        {
            get { return lblTitle.Text; }
            set { lblTitle.Text = value; placeObjects(); }
        }
        public System.Drawing.Size Title_Size
        {
            get { return lblTitle.Size; }
            set { lblTitle.Size = value; placeObjects(); }
        }
        public bool Title_AutoSize
        {
            get { return lblTitle.AutoSize; }
            set { lblTitle.AutoSize = value; placeObjects(); }
        }
        
        /// <summary>
        /// Changing a bound does not re-clamp the current value; it applies at the next assignment
        /// to X.
        /// </summary>
        public int Min_X
        {
            get { return intMinX; }
            set { intMinX = value; }
        }
        public int Max_X
        {
            get { return intMaxX; }
            set { intMaxX = value; }
        }
        public int X
        {
            get { return intX; }
            set
            {
                intX = value;
                // With Min_X -10, assigning -20 stores -10; the default bounds span the whole int
                // range, so nothing is clamped until bounds are set.
                if (intX < intMinX) intX = intMinX;
                if (intX > intMaxX) intX = intMaxX;
                // Out-of-range typing is replaced, so with Max_X 100, entering 150 shows 100; text
                // that already reads as the value, such as "04", stays as typed. The rewrite raises
                // TextChanged, which re-enters this setter with the clamped value.
                txtX.Value = intX;
                txt_FitSize(ref txtX);
                placeObjects();
                // Raised on every assignment, including one that leaves the value unchanged.
                valueChanged();
            }
        }

        public int Min_Y
        {
            get { return intMinY; }
            set { intMinY = value; }
        }
        public int Max_Y
        {
            get { return intMaxY; }
            set { intMaxY = value; }
        }
        /// <summary>
        /// Works the same as X, using the Y bounds and the Y box.
        /// </summary>
        public int Y
        {
            get { return intY; }
            set
            {
                intY = value;
                if (intY < intMinY) intY = intMinY;
                if (intY > intMaxY) intY = intMaxY;
                txtY.Value = intY;
                txt_FitSize(ref txtY);
                placeObjects();
                valueChanged();
            }
        }

        private Label lblTitle = new Label();
        private Label lblOpenBracket = new Label();
        private Label lblComma = new Label();
        private Label lblCloseBracket = new Label();
        private textBox_NumericInput_Integer txtX = new textBox_NumericInput_Integer();
        private textBox_NumericInput_Integer txtY = new textBox_NumericInput_Integer();

        private int intMinX = Int32.MinValue;
        private int intMaxX = Int32.MaxValue;
        private int intX = 0;
        private int intMinY = Int32.MinValue;
        private int intMaxY = Int32.MaxValue;
        private int intY = 0;

        private System.EventHandler _event_ValueChanged = null;

        public panel_Cartesian_Integer_Input()
        {
            this.Controls.Add(lblTitle);

            this.Controls.Add(lblOpenBracket);
            lblOpenBracket.Text = "(";
            // Colours are copied once, here, so changing the panel's BackColor or ForeColor later
            // does not recolour these controls.
            lblOpenBracket.BackColor = this.BackColor;
            lblOpenBracket.ForeColor = this.ForeColor;
            lblOpenBracket.AutoSize = true;

            this.Controls.Add(lblComma);
            lblComma.Text = ",";
            lblComma.BackColor = this.BackColor;
            lblComma.ForeColor = this.ForeColor;
            lblComma.AutoSize = true;

            this.Controls.Add(lblCloseBracket);
            lblCloseBracket.Text = ")";
            lblCloseBracket.BackColor = this.BackColor;
            lblCloseBracket.ForeColor = this.ForeColor;
            lblCloseBracket.AutoSize = true;

            this.Controls.Add(txtX);
            txtX.Name = "txtX";
            // The text is set before the handler is wired, so building the panel does not run the
            // X setter.
            txtX.Text = X.ToString();
            txtX.BorderStyle = BorderStyle.None;
            txtX.BackColor = this.BackColor;
            txtX.ForeColor = this.ForeColor;
            txtX.TextChanged += txt_TextChanged;
            txt_FitSize(ref txtX);

            this.Controls.Add(txtY);
            txtY.Name = "txtY";
            txtY.Text = Y.ToString();
            txtY.BackColor = this.BackColor;
            txtY.ForeColor = this.ForeColor;
            txtY.BorderStyle = BorderStyle.None;
            txtY.TextChanged += txt_TextChanged;
            txt_FitSize(ref txtY);

            placeObjects();
        }
        /// <summary>
        /// Each box is sized to its own text, so the row widens as digits are added: text measuring
        /// 28 by 15 gives a box of 23 by 15.
        /// </summary>
        private void txt_FitSize(ref textBox_NumericInput_Integer txt)
        {
            Size newSize = TextRenderer.MeasureText(txt.Text, txt.Font);
            newSize.Width -= 5;
            txt.Size = newSize;
        }

        private void txt_TextChanged(object sender, System.EventArgs e)
        {
            TextBox txt = (TextBox)sender;
            // Writing "0" raises TextChanged again, and that nested call assigns 0 first. With
            // Min_X 5, clearing the X box therefore ends at 5.
            if(txt.Text.Length==0) txt.Text="0";
            // The coordinate is chosen by a 'Y' in the box's Name: "txtY" maps to Y, and any name
            // without it maps to X.
            // Text that holds no number yet, such as a lone "-", leaves the coordinate as it was.
            int intValue;
            if (!int.TryParse(txt.Text, out intValue)) return;
            if (txt.Name.Contains('Y')) Y = intValue; else X = intValue;
        }
        /// <summary>
        /// Each control starts at the right edge of the one before it, all on the title's top, with
        /// a three-pixel gap after the title.
        /// </summary>
        private void placeObjects()
        {
            lblTitle.Location = new System.Drawing.Point(0, 0);
            lblOpenBracket.Location = new System.Drawing.Point(lblTitle.Right+3, lblTitle.Top);
            txtX.Location = new Point(lblOpenBracket.Right, lblTitle.Top);
            lblComma.Location = new System.Drawing.Point(txtX.Right, lblTitle.Top);
            txtY.Location = new Point(lblComma.Right, lblTitle.Top);
            lblCloseBracket.Location = new System.Drawing.Point(txtY.Right, lblTitle.Top);
            // The panel is sized to end exactly at the closing bracket, so every text change that
            // resizes a box also resizes the panel.
            this.Size = new Size(lblCloseBracket.Right,  lblCloseBracket.Bottom);
        }
        private void valueChanged()
        {
            if (_event_ValueChanged != null)
            {
                _event_ValueChanged(this, new System.EventArgs());
            }
        }
        /// <summary>
        /// This holds a single delegate, and assigning it replaces any handler set earlier.
        /// </summary>
        public System.EventHandler event_ValueChanged { get { return _event_ValueChanged; } set { _event_ValueChanged = value; } }
    }
}
