using System.Windows.Forms;

namespace IPTools
{
    /// <summary>
    /// A TextBox that refuses every typed character not in CharAllowed; control keys pass.
    /// </summary>
    public class textBox_AlphaNumeric : TextBox
    {
        private string _strCharAllowed = "";
        public string CharAllowed { get { return _strCharAllowed; } set { _strCharAllowed = value ?? ""; } }

        public textBox_AlphaNumeric()
        {
            KeyPress += TextBox_KeyPress;
        }

        private void TextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar) && CharAllowed.IndexOf(e.KeyChar) < 0)
                e.Handled = true;
        }
    }
}
