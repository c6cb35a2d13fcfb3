using System;
using IPTools;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;


namespace ObdeRen
{
    /// <summary>
    /// Borderless pop-up for one decimal factor, placed at the mouse and kept inside the primary
    /// screen.
    /// </summary>
    public class formGetDouble_PopUp : Form
    {//form get point pop up find & replace
        /// <summary>
        /// Clamps into [Factor_Min, Factor_Max] through the property itself, so the nested set runs
        /// once more with an in-range value.
        /// </summary>
        public double Factor { get { return dblFactor; } set { dblFactor = value; if (Factor < Factor_Min) Factor = Factor_Min; if (Factor > Factor_Max) Factor = Factor_Max; txtFactor.Text = dblFactor.ToString(); } }
        /// <summary>
        /// A maximum not above the current minimum is ignored silently, keeping Min below Max.
        /// </summary>
        public double Factor_Max { get { return dblFactor_Max; } set { if (value > Factor_Min) dblFactor_Max = value; } }
        /// <summary>
        /// A minimum not below the current maximum is ignored silently.
        /// </summary>
        public double Factor_Min { get { return dblFactor_Min; } set { if (value < Factor_Max) dblFactor_Min = value; } }
        private double dblFactor = 1;
        private double dblFactor_Max = double.MaxValue;
        private double dblFactor_Min = double.MinValue;

        private Label lblHeading = new Label();
        private textBox_NumericInput_Double txtFactor = new textBox_NumericInput_Double();
        private classLabelButton lbtnOk = new classLabelButton();
        private classLabelButton lbtnCancel = new classLabelButton();
        private bool bolQuitMouseLeave = true;
        private bool bolActivated = false;
        public formGetDouble_PopUp(string strHeading)
        {//constructor dos find & replace
            FormBorderStyle = FormBorderStyle.None;
            BackColor = Color.Black; ForeColor = Color.Yellow;
            Controls.Add(lblHeading);
            lblHeading.Text = strHeading;
            lblHeading.AutoSize = true;

            Controls.Add(txtFactor);
            txtFactor.KeyDown+=new KeyEventHandler(TxtFactor_KeyDown);

            Controls.Add(lbtnOk);
            lbtnOk.AutoSize = true;
            lbtnOk.Text = "Ok";
            lbtnOk.Click += new EventHandler(LbtnOk_Click);

            Controls.Add(lbtnCancel);
            lbtnCancel.AutoSize = true; lbtnCancel.Text = "Cancel";
            lbtnCancel.Click += new EventHandler(LbtnCancel_Click);
            MouseLeave += new EventHandler(formGetDouble_PopUp_MouseLeave); 
            Activated += new EventHandler(formGetDouble_PopUp_Activated);


        }
        /// <summary>
        /// Gets or sets weather or not to close the form on mouse side the form
        /// </summary>
        public bool QuitMouseLeave { get { return bolQuitMouseLeave; } set { bolQuitMouseLeave = value; } }

        private void formGetDouble_PopUp_MouseLeave(object sender, EventArgs e)
        {//form get point mouse leave find &replace
            if (!bolQuitMouseLeave) return;
            Point p = classMouseOnControl.MouseRelTo(this);

            // Closes only when the point lies outside the form (borderless, so its client area is
            // all of it); leaving onto a child control fires MouseLeave but keeps the form open.
            if (p.X >= 0 && p.Y >= 0 && p.X <= Width && p.Y <= Height)
            { }
            else { Quit(); }
        }
        private void formGetDouble_PopUp_Activated(object sender, EventArgs e)
        {//form get point activated find &replace
            if (bolActivated) return; bolActivated = true;
            placeObjects();
            // Selecting all lets the first keystroke replace the shown factor.
            txtFactor.Focus(); txtFactor.Select(0, txtFactor.Text.Length);
        }

        private void placeObjects()
        {//place objects find & replace
            int mrg = 3;
            lblHeading.Location = new Point(mrg, mrg);

            txtFactor.Width = 50;
            // Text is refilled from Factor at first layout, so a Factor set before showing is
            // displayed.
            txtFactor.Text = Factor.ToString();
            txtFactor.Location = new Point(lblHeading.Right, lblHeading.Top);
            lbtnOk.Location = new Point(txtFactor.Right - lbtnOk.Width, txtFactor.Bottom);
            lbtnCancel.Location = new Point(lbtnOk.Left - lbtnCancel.Width, lbtnOk.Top);
            Size = new Size(lbtnOk.Right + mrg, lbtnOk.Bottom + mrg);
            // Offset by 10 so the cursor starts inside the form and MouseLeave does not fire at
            // once.
            Point loc = new Point(MousePosition.X - 10, MousePosition.Y - 10);
            if (loc.X < 0) loc.X = 0;
            if (loc.Y < 0) loc.Y = 0;
            // Only the primary screen is checked; on other monitors the clamp uses primary-screen
            // width and height.
            if (loc.X + this.Width > Screen.PrimaryScreen.Bounds.Width) loc.X = Screen.PrimaryScreen.Bounds.Width - this.Width;
            if (loc.Y + this.Height > Screen.PrimaryScreen.Bounds.Height) loc.Y = Screen.PrimaryScreen.Bounds.Height - this.Height;
            Location = loc;
        }

        private void LbtnCancel_Click(object sender, EventArgs e)
        {//lbtn cancel click find & replace
            Quit();
        }

        private void LbtnOk_Click(object sender, EventArgs e)
        {//lbtn ok click f& replace
            Ok();
        }

        private void TxtFactor_KeyDown(object sender, KeyEventArgs e)
        {//txt factor key down find & replace
            switch (e.KeyCode)
            {
                case Keys.Escape: Quit(); break;
                case Keys.Return: Ok();break;
            }
        }
        private void Quit()
        {//quit find & replace
            DialogResult = DialogResult.Cancel;
            Close();
        }
        private void Ok()
        {
            Factor = txtFactor.Value;

            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
