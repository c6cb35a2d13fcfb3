/*
 * Shows a top-most window whose only content is an integer box filling it, for editing one whole
 * number. Value mirrors the box, and setting it raises _event_ValueChanged. Each key press copies
 * the box into Value first. Enter then fires _eventCompleted and, with QuitOnEnter, disposes the
 * form with OK; Escape disposes it with Cancel.
 */
using System;
using IPTools;
using System.Windows.Forms;
using System.Drawing;

namespace ObdeRen
{
    public class form_GetInteger : Form
    {
        /// <summary>
        /// The event fires on every set, even an unchanged one; during construction the handler
        /// field is still null, so Value = _Value at 143 raises nothing.
        /// </summary>
        public int Value { get { return intValue; } set { intValue = txt.Value = value; if (_event_ValueChanged != null) _event_ValueChanged(this, new EventArgs()); } }
        private int intValue = 0;

        public EventHandler _event_ValueChanged = null;
        private textBox_NumericInput_Integer txt = new textBox_NumericInput_Integer();
        public EventHandler _eventCompleted = null;
        private bool bolQuitOnEnter = true;
        public form_GetInteger(string strText,int _Value)
        {
            Text = strText; Value = _Value;
            this.Controls.Add(txt); txt.Text = Value.ToString(); 
            txt.MouseWheel+=new MouseEventHandler(Txt_MouseWheel);
            txt.KeyDown+=new KeyEventHandler(Txt_KeyDown);
            txt.Multiline = true;
            txt.Dock = DockStyle.Fill;

            Size sz = TextRenderer.MeasureText(strText, this.Font);
            Size = new Size(sz.Width + 250, sz.Height + 120);
            TopMost = true;
        }
        /// <summary>
        /// Gets or sets if quit on enter pressed
        /// </summary>
        public bool QuitOnEnter { get { return bolQuitOnEnter; } set { bolQuitOnEnter = value; } }

            private void Txt_KeyDown(object sender, KeyEventArgs e)
        {//_key down find & replace
            // KeyDown comes before the key's character reaches the box, so Value lags one
            // keystroke; Enter reads the finished text.
            Value = txt.Value;
            switch (e.KeyCode)
            {
         
                case Keys.Return:
                    if (_eventCompleted != null) _eventCompleted(this, new EventArgs());
                    if (QuitOnEnter)
                    {
                        DialogResult = DialogResult.OK;
                        Dispose();
                    }
                    break;
                case Keys.Escape:
                    DialogResult = DialogResult.Cancel;
                    Dispose();
                    break;
            }
        }

        private void Txt_MouseWheel(object sender, MouseEventArgs e)
        {
            // Only the sign of Delta counts: a Delta of 240 still adds 1. Going through Value
            // writes the new number back to the box.
            Value = txt.Value + (e.Delta > 0 ? 1 : -1);
        }
    }
    
}
