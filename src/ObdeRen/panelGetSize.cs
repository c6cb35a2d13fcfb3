/*
 * Edits a Size with two integer boxes, labelled Width and Height, right-aligned under an optional
 * heading. sz holds the value. Setting Value raises event_ValueChanged and rewrites the boxes;
 * typing in a box changes one dimension of sz through TextChanged and raises the same event. The
 * handler is stored on the boxes themselves, so the getter reads it back from txt_Width. Enter
 * fires _eventCompleted, and the mouse wheel steps a box by writing its text, which again goes
 * through TextChanged.
 */
using System;
using IPTools;
using System.Windows.Forms;
using System.Drawing;

namespace ObdeRen
{
    public class panelGetSize : Panel
    {//panel get point find & replace
        /// <summary>
        /// Does nothing unless a dimension differs. The event fires before the boxes are rewritten.
        /// If that rewrite raises TextChanged, the handlers find the numbers already equal to sz
        /// and raise no second event.
        /// </summary>
        public Size Value { get { return sz; } set { if (sz.Width != value.Width || sz.Height != value.Height) { sz = value; if (event_ValueChanged != null) event_ValueChanged(this, new EventArgs()); txt_Width.Value = sz.Width; txt_Height.Value = sz.Height; } } }
       
        public EventHandler event_ValueChanged { get { return txt_Width.eventValueChanged; } set { txt_Width.eventValueChanged = txt_Height.eventValueChanged = value; } }
        
            private Size sz = new Size();
        private textBox_NumericInput_Integer txt_Width = new textBox_NumericInput_Integer();
        private Label lblWidth = new Label();
         private textBox_NumericInput_Integer txt_Height = new textBox_NumericInput_Integer();
        private Label lblHeight = new Label();
        private Label lblHeading = new Label();
        private int intTextBoxWidth = 50;
        public Font fnt { get { return txt_Height.Font; } set { lblWidth.Font=lblHeading.Font = txt_Width.Font = txt_Height.Font = value; } }
        public EventHandler _eventCompleted = null;
        private bool bolQuitOnEnter = true;

      
        public int TxtBoxWidth { get { return intTextBoxWidth; } set { intTextBoxWidth = value; placeObjects(); } }
       
        public panelGetSize(string strText, Size _Value)
        {//constructor dos find & replace

            // Runs before the boxes' TextChanged handlers are attached. A starting value of (0,0)
            // equals the default sz, so the setter skips it.
            Value = _Value; 

            Controls.Add(lblHeading);
            lblHeading.Text = strText;
            lblHeading.AutoSize = true;

            Controls.Add(lblWidth);
            lblWidth.Text = "Width"; 
            lblWidth.AutoSize = true;

            Controls.Add(txt_Width);
            // Written before its TextChanged handler is attached at 521, so showing the starting
            // number raises no event.
            txt_Width.Text = Value.Width.ToString();
            txt_Width.MouseWheel += new MouseEventHandler(Txt_MouseWheel);
            txt_Width.KeyDown += new KeyEventHandler(Txt_KeyDown);
            txt_Width.TextChanged+=new EventHandler(txt_Width_TextChanged);
            txt_Width.Multiline = true;

            Controls.Add(lblHeight);
            lblHeight.Text = "Height"; 
            lblHeight.AutoSize = true;

            Controls.Add(txt_Height);
            txt_Height.Text = Value.Height.ToString();
            txt_Height.MouseWheel += new MouseEventHandler(Txt_MouseWheel);
            txt_Height.KeyDown += new KeyEventHandler(Txt_KeyDown);
            txt_Height.TextChanged += new EventHandler(txt_Height_TextChanged);
            txt_Height.Multiline = true;

            SizeChanged += new EventHandler(PanelGetSize_SizeChanged); 
            
        }

        private void txt_Height_TextChanged(object sender, EventArgs e)
        {
            try
            {
                TextBox txt = (TextBox)sender;
                // Convert.ToInt32 throws on text like "", "-" or "99999999999". The empty catch
                // then leaves sz unchanged, so half-typed or out-of-range input raises nothing.
                int val = Convert.ToInt32(txt.Text);
                // Comparing with the stored height keeps a rewrite of the same number from raising
                // the event again.
                if (val != sz.Height)
                {
                    sz = new Size(sz.Width, val);
                    if (event_ValueChanged != null) event_ValueChanged(this, new EventArgs());
                }
            }
            catch (Exception)
            { }
        }

        private void txt_Width_TextChanged(object sender, EventArgs e)
        {
            TextBox txt=(TextBox)sender;
            try
            {
                int val = Convert.ToInt32(txt.Text);
                if (val != sz.Width)
                {
                    sz = new Size(val, sz.Height);
                    if (event_ValueChanged != null) event_ValueChanged(this, new EventArgs());
                }
            }
            catch (Exception)
            { }
        }

        private void PanelGetSize_SizeChanged(object sender, EventArgs e)
        {//panel get rectangle size changed find & replace
            placeObjects();
        }
        private void placeObjects()
        {//place objects find & replace
            lblHeading.Location = new Point();
            
            lblWidth.Location = new Point(lblHeading.Left, lblHeading.Text.Length > 0 ? lblHeading.Bottom : 0);
            // The Height row starts at the bottom of the Width box, so the row spacing follows the
            // box height, not the label height.
            lblHeight.Location = new Point(lblWidth.Left, txt_Width.Bottom); 
            txt_Width.Width =  txt_Height.Width = intTextBoxWidth;
            // Boxes are aligned to the panel's right edge while labels stay at the left: a 150
            // wide panel puts a 50 wide box at x = 100.
            txt_Width.Location = new Point(Width - txt_Width.Width, lblWidth.Top);
            txt_Height.Location = new Point(Width - txt_Height.Width, lblHeight.Top);
            
              // This changes Height, which raises SizeChanged and lays out once more with the same
              // result.
              Height = txt_Height.Bottom;
        }
        /// <summary>
        /// Gets or sets if quit on enter pressed
        /// </summary>
        public bool QuitOnEnter { get { return bolQuitOnEnter; } set { bolQuitOnEnter = value; } }
        private void Txt_KeyDown(object sender, KeyEventArgs e)
        {//_key down find & replace
            switch (e.KeyCode)
            {
                case Keys.Return:
                    // Suppressing the key keeps Enter out of the multiline box, so no line break
                    // gets into the number and later parses keep working.
                    e.SuppressKeyPress = true;
                    if (_eventCompleted != null) _eventCompleted(this, new EventArgs());
                    break;
            }
        }

        private void Txt_MouseWheel(object sender, MouseEventArgs e)
        {
            textBox_NumericInput_Integer  txt=(textBox_NumericInput_Integer )sender;
            // Only the sign of Delta counts: a box showing 7 becomes 8 on any forward notch.
            // Writing Text then runs that box's TextChanged handler, which updates sz and raises
            // the event.
            int val = txt.Value + (e.Delta > 0 ? 1 : -1);
            txt.Text = val.ToString();
        }
         
    }

}
