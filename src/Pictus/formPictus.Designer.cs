using System.Drawing;
using System.Windows.Forms;
using Math3;

namespace Pictus
{
    public partial class formPictus : Form
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Managed components are released only when disposing is true; the finalizer path
            // passes false and skips them.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // formPictus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Name = "formPictus";
            this.Text = "Pictus";
            this.ResumeLayout(false);
        }
    }
}
