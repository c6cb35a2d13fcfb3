using System;
using System.Globalization;
using System.Windows.Forms;

namespace IPTools
{
    /// <summary>
    /// A TextBox for a decimal number: it takes digits, a leading '-', the culture's decimal
    /// separator once and control keys.
    /// </summary>
    public class textBox_NumericInput_Double : TextBox
    {
        /// <summary>
        /// 0 while the text holds no number.
        /// </summary>
        public double Value
        {
            get
            {
                double dblValue;
                return double.TryParse(Text, NumberStyles.Float, CultureInfo.CurrentCulture, out dblValue) ? dblValue : 0;
            }
            set { Text = value.ToString(CultureInfo.CurrentCulture); }
        }

        public textBox_NumericInput_Double()
        {
            KeyPress += TextBox_KeyPress;
        }

        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            string strSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            string strRest = Text.Remove(SelectionStart, SelectionLength);
            if (char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar))
                return;
            if (e.KeyChar == '-' && SelectionStart == 0 && !strRest.Contains("-"))
                return;
            if (strSeparator.IndexOf(e.KeyChar) >= 0 && !strRest.Contains(strSeparator))
                return;
            e.Handled = true;
        }
    }
}
