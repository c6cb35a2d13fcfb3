using System;
using System.Windows.Forms;

namespace IPTools
{
    /// <summary>
    /// A TextBox for a whole number: it takes digits, a leading '-' and control keys, and raises
    /// eventValueChanged when its text changes to a different number.
    /// </summary>
    public class textBox_NumericInput_Integer : TextBox
    {
        private int intValue_Last = 0;
        private EventHandler _eventValueChanged = null;
        public EventHandler eventValueChanged { get { return _eventValueChanged; } set { _eventValueChanged = value; } }

        /// <summary>
        /// 0 while the text holds no whole number; setting the number the text already holds
        /// leaves the text as typed.
        /// </summary>
        public int Value
        {
            get
            {
                int intValue;
                return int.TryParse(Text, out intValue) ? intValue : 0;
            }
            set { if (value != Value) Text = value.ToString(); }
        }

        public textBox_NumericInput_Integer()
        {
            KeyPress += TextBox_KeyPress;
            TextChanged += TextBox_TextChanged;
        }

        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar))
                return;
            if (e.KeyChar == '-' && SelectionStart == 0 && !Text.Substring(SelectionLength).Contains("-"))
                return;
            e.Handled = true;
        }

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            int intValue = Value;
            if (intValue == intValue_Last)
                return;
            intValue_Last = intValue;
            if (eventValueChanged != null)
                eventValueChanged(this, new EventArgs());
        }
    }
}
