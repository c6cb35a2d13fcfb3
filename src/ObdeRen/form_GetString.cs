/*
 * Two top-most prompt windows for text: form_GetString uses a plain TextBox,
 * form_GetString_AlphaNumeric a textBox_AlphaNumeric reached through CharAllowed. In both, Init
 * fills the form with a multiline box and puts the Ok and Cancel label buttons inside that box.
 * placeObjects keeps the buttons in the box's lower right corner, on first activation and on every
 * resize. Ok and Cancel both copy the text into strText_Input, set DialogResult, call the handler
 * given at construction and dispose the form. So the handler tells the outcomes apart by
 * DialogResult.
 */
using System;
using IPTools;
using System.Windows.Forms;
using System.Drawing;

namespace ObdeRen
{
    public class form_GetString : Form
    {//form find & replace
        /// <summary>
        /// Shared by every instance; only the handler-only constructor uses it, so changing it
        /// affects forms created after the change.
        /// </summary>
        private static Font _font = new Font("mongolian baiti", 10);
        public static Font font { get { return _font; } set { _font = value; } }

        /// <summary>
        /// Public, so callers can reach the box directly, unlike the private box in the
        /// alphanumeric variant.
        /// </summary>
        public TextBox txt = new TextBox();
        private classLabelButton lbtnOk = new classLabelButton();
        private classLabelButton lbtnCancel = new classLabelButton();
        private bool bolQuitAfterEnter = false;
        private bool bolActivated = false;

        private EventHandler _Event_Completed = null;
        /// <summary>
        /// Stays empty until Ok or Cancel runs, because only those two handlers assign it.
        /// </summary>
        public string strText_Input = "";

        public form_GetString(string strHeading, string strDefaultText, Font fnt, EventHandler EventCompleted)
        {//get find & replace
            Init(strHeading, strDefaultText, fnt, EventCompleted);
        }
        public form_GetString(string strHeading, Font fnt, EventHandler EventCompleted)
        {//get find & replace
            Init(strHeading, "", fnt, EventCompleted);
        }
        public form_GetString(string strHeading, Font fnt)
        {//get find & replace
            Init(strHeading, fnt);
        }
        /// <summary>
        /// Falls back to the heading "get String", empty default text and the shared static font.
        /// </summary>
        public form_GetString(EventHandler EventCompleted)
        {//constructor find &replace
            Init("get String", "", font, EventCompleted);
        }

        /// <summary>
        /// Passes a null handler, so no callback runs and the outcome is only in DialogResult and
        /// Text_Input.
        /// </summary>
        private void Init(string strHeading, Font fnt)
        { Init(strHeading, "", fnt, null); }

        private void Init(string strHeading, string strDefault, Font fnt, EventHandler EventCompleted)
        {//init find & replace
            TopMost = true;

            Text = strHeading;
            Controls.Add(txt);
            txt.Font = fnt;
            txt.Dock = DockStyle.Fill; txt.Multiline = true;
            txt.KeyDown += new KeyEventHandler(Txt_KeyDown);

            txt.Text = strDefault;
            _Event_Completed = EventCompleted;

            // The buttons are children of the text box, not of the form, so their coordinates are
            // relative to the box and they lie over its text area.
            txt.Controls.Add(lbtnOk);
            lbtnOk.Text = "Ok"; lbtnOk.AutoSize = true; lbtnOk.BringToFront();
            lbtnOk.Click += new EventHandler(LbtnOk_Click);

            txt.Controls.Add(lbtnCancel);
            lbtnCancel.Text = "Cancel"; lbtnCancel.AutoSize = true; lbtnCancel.BringToFront();
            lbtnCancel.Click += new EventHandler(LbtnCancel_Click);

            SizeChanged += new EventHandler(Form_GetString_SizeChanged);
            Activated += new EventHandler(Form_GetString_Activated);
        }
        /// <summary>
        /// Gets or sets if quit of text entry on pressing the enter key
        /// </summary>
        public bool QuitAfterEnter { get { return bolQuitAfterEnter; } set { bolQuitAfterEnter = value; } }
        private void Txt_KeyDown(object sender, KeyEventArgs e)
        {//txt key down find & replace
            switch (e.KeyCode)
            {
                // Enter only acts when QuitAfterEnter is set, and it is false by default;
                // otherwise the key is left to the multiline box.
                case Keys.Return:
                    if (bolQuitAfterEnter) LbtnOk_Click(lbtnOk, new EventArgs());
                    break;
            }
        }

        /// <summary>
        /// Lays out the buttons once, on first activation, after the docked box has been sized to
        /// the shown form; later size changes arrive through SizeChanged.
        /// </summary>
        private void Form_GetString_Activated(object sender, EventArgs e)
        {//form get point activated find &replace
            if (bolActivated) return; bolActivated = true;
            placeObjects();
        }

        private void Form_GetString_SizeChanged(object sender, EventArgs e)
        {//form get point size changed find &replace
            placeObjects();
        }

        private void placeObjects()
        {//place objects find & replace
            int mrg = 3;
            // Example with the box 300 by 200, Ok 30 by 20 and Cancel 50 wide: Ok goes to
            // (300-30-3, 200-20-3) = (267, 177) and Cancel to (267-50-3, 177) = (214, 177).
            lbtnOk.Location = new Point(txt.Width - lbtnOk.Width - mrg, txt.Height - lbtnOk.Height - mrg);
            lbtnCancel.Location = new Point(lbtnOk.Left - lbtnCancel.Width - mrg, lbtnOk.Top);
        }

        private void LbtnOk_Click(object sender, EventArgs e)
        {//lbtn ok click find & replace
            strText_Input = txt.Text;
            DialogResult = DialogResult.OK;
            // The handler runs before Dispose, so it can still read Text_Input and DialogResult
            // from the sender.
            if (_Event_Completed != null) _Event_Completed(this, new EventArgs());
            Dispose();
        }

        private void LbtnCancel_Click(object sender, EventArgs e)
        {//lbtn cancel click find & replace
            // Cancel also keeps the typed text, so Text_Input is not empty after a cancel; only
            // DialogResult marks the difference.
            strText_Input = txt.Text;
            DialogResult = DialogResult.Cancel;
            if (_Event_Completed != null) _Event_Completed(this, new EventArgs());
            Dispose();
        }
        public string Text_Input { get { return strText_Input; } }


    }

    /// <summary>
    /// Same construction, layout and Ok/Cancel flow as form_GetString; only the box type and the
    /// CharAllowed pass-through differ.
    /// </summary>
    public class form_GetString_AlphaNumeric : Form
    {//form find & replace
        private static Font _font = new Font("mongolian baiti", 10);
        public static Font font { get { return _font; } set { _font = value; } }

        /// <summary>
        /// Letters, digits, underscore and space. Nothing in this class assigns it to CharAllowed,
        /// so callers must pass it themselves.
        /// </summary>
        public string CharAllowed_default { get { return "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789_" + " "; } }
        /// <summary>
        /// Reads and writes the box's own setting directly; the form keeps no copy.
        /// </summary>
        public string CharAllowed { get { return txt.CharAllowed; } set { txt.CharAllowed = value; } }

        /// <summary>
        /// Private, so callers reach the box only through CharAllowed and Text_Input.
        /// </summary>
        private textBox_AlphaNumeric txt = new textBox_AlphaNumeric();
        private classLabelButton lbtnOk = new classLabelButton();
        private classLabelButton lbtnCancel = new classLabelButton();
        private bool bolQuitAfterEnter = false;
        private bool bolActivated = false;

        private EventHandler _Event_Completed = null;
        public string strText_Input = "";

        public form_GetString_AlphaNumeric(string strHeading, string strDefaultText, Font fnt, EventHandler EventCompleted)
        {//get find & replace
            Init(strHeading, strDefaultText, fnt, EventCompleted);
        }
        public form_GetString_AlphaNumeric(string strHeading, Font fnt, EventHandler EventCompleted)
        {//get find & replace
            Init(strHeading, "", fnt, EventCompleted);
        }
        public form_GetString_AlphaNumeric(string strHeading, Font fnt)
        {//get find & replace
            Init(strHeading, fnt);
        }
        public form_GetString_AlphaNumeric(EventHandler EventCompleted)
        {//constructor find &replace
            Init("get String", "", font, EventCompleted);
        }

        private void Init(string strHeading, Font fnt)
        { Init(strHeading, "", fnt, null); }
        private void Init(string strHeading, string strDefault, Font fnt, EventHandler EventCompleted)
        {//init find & replace
            TopMost = true;

            Text = strHeading;
            Controls.Add(txt);
            txt.Font = fnt;
            txt.Dock = DockStyle.Fill; txt.Multiline = true;
            txt.KeyDown += new KeyEventHandler(Txt_KeyDown);

            txt.Text = strDefault;
            _Event_Completed = EventCompleted;

            txt.Controls.Add(lbtnOk);
            lbtnOk.Text = "Ok"; lbtnOk.AutoSize = true; lbtnOk.BringToFront();
            lbtnOk.Click += new EventHandler(LbtnOk_Click);

            txt.Controls.Add(lbtnCancel);
            lbtnCancel.Text = "Cancel"; lbtnCancel.AutoSize = true; lbtnCancel.BringToFront();
            lbtnCancel.Click += new EventHandler(LbtnCancel_Click);

            SizeChanged += new EventHandler(Form_GetString_SizeChanged);
            Activated += new EventHandler(Form_GetString_Activated);
        }
        /// <summary>
        /// Gets or sets if quit of text entry on pressing the enter key
        /// </summary>
        public bool QuitAfterEnter { get { return bolQuitAfterEnter; } set { bolQuitAfterEnter = value; } }
        private void Txt_KeyDown(object sender, KeyEventArgs e)
        {//txt key down find & replace
            switch (e.KeyCode)
            {
                case Keys.Return:
                    if (bolQuitAfterEnter) LbtnOk_Click(lbtnOk, new EventArgs());
                    break;
            }
        }

        private void Form_GetString_Activated(object sender, EventArgs e)
        {//form get point activated find &replace
            // Same one-time layout on first activation as in form_GetString.
            if (bolActivated) return; bolActivated = true;
            placeObjects();
        }

        private void Form_GetString_SizeChanged(object sender, EventArgs e)
        {//form get point size changed find &replace
            placeObjects();
        }

        private void placeObjects()
        {//place objects find & replace
            int mrg = 3;
            lbtnOk.Location = new Point(txt.Width - lbtnOk.Width - mrg, txt.Height - lbtnOk.Height - mrg);
            lbtnCancel.Location = new Point(lbtnOk.Left - lbtnCancel.Width - mrg, lbtnOk.Top);
        }

        private void LbtnOk_Click(object sender, EventArgs e)
        {//lbtn ok click find & replace
            // As in form_GetString, the text is saved and the handler runs before Dispose, so the
            // handler can still read it.
            strText_Input = txt.Text;
            DialogResult = DialogResult.OK;
            if (_Event_Completed != null) _Event_Completed(this, new EventArgs());
            Dispose();
        }

        private void LbtnCancel_Click(object sender, EventArgs e)
        {//lbtn cancel click find & replace
            strText_Input = txt.Text;
            DialogResult = DialogResult.Cancel;
            if (_Event_Completed != null) _Event_Completed(this, new EventArgs());
            Dispose();
        }
        public string Text_Input { get { return strText_Input; } }


    }
}
