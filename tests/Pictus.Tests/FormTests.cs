using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SPObjects;
using Xunit;
using Button = SPObjects.Button;
using GroupBox = SPObjects.GroupBox;

namespace Pictus.Tests
{
    /// <summary>
    /// The program's window as a user meets it: one formPictus for the run, driven through its
    /// SPContainer the way the PictureBox's mouse events drive it.
    /// </summary>
    public class FormTests
    {
        internal static SPContainer Container { get { return formPictus.lstControl[0].cEle.SPContainer; } }

        internal static T Element<T>(GroupBox grb, string strText) where T : SweepPrune_Object
        {
            return grb.cEle.lstEle.lst.Select(e => e.obj).OfType<T>().First(o => o.Text == strText);
        }

        internal static SPObjects.PictureBox Picture
        {
            get { return Container.lstElements.Select(e => e.obj).OfType<SPObjects.PictureBox>().First(); }
        }

        internal static Point Centre(SweepPrune_Object obj)
        {
            Rectangle rec = obj.cEle.recDraw;
            return new Point(rec.Left + rec.Width / 2, rec.Top + rec.Height / 2);
        }

        internal static void Hover(SweepPrune_Object obj)
        {
            Point pt = Centre(obj);
            Container.Pic_MouseMove(null, new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, 0));
        }

        internal static void Click(SweepPrune_Object obj, MouseButtons eButton = MouseButtons.Left)
        {
            Point pt = Centre(obj);
            Container.Pic_MouseMove(null, new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, 0));
            Container.Pic_MouseDown(null, new MouseEventArgs(eButton, 1, pt.X, pt.Y, 0));
            Container.Pic_MouseUp(null, new MouseEventArgs(eButton, 1, pt.X, pt.Y, 0));
        }

        internal static GroupBox Group(enuControlButtons eButton)
        {
            return (GroupBox)formPictus.lstControl[(int)eButton].Tag;
        }

        [Fact]
        public void The_window_opens_with_the_heading_the_white_picture_and_four_control_buttons()
        {
            formPictus frm = Ui.Form;
            Ui.Run(() =>
            {
                SPObjects.Label lblHeading = Container.lstElements.Select(e => e.obj).OfType<SPObjects.Label>().First();
                Assert.Equal("new file", lblHeading.Text);
                Assert.Equal(new Point(0, 0), lblHeading.Location);
                Assert.Equal(new Rectangle(30, lblHeading.Bottom, 250, 250), Picture.cEle.recSP);
                Assert.Equal(4, formPictus.lstControl.Count);
                Assert.All(formPictus.lstControl, b => Assert.Equal(new Size(24, 24), b.Size));
                System.Windows.Forms.PictureBox picForm = frm.Controls.OfType<System.Windows.Forms.PictureBox>().First();
                Bitmap bmpShown = (Bitmap)picForm.Image;
                Assert.Equal(picForm.Size, bmpShown.Size);
                Assert.Equal(Color.White.ToArgb(), bmpShown.GetPixel(150, lblHeading.Bottom + 100).ToArgb());
                Assert.Equal(Color.LightGray.ToArgb(), bmpShown.GetPixel(600, 600).ToArgb());
            });
        }

        [Fact]
        public void Hovering_a_control_button_opens_its_group_where_a_click_runs_a_button()
        {
            Ui.Run(() => { Ui.Form.Filename = "some.png"; });
            Ui.Run(() =>
            {
                Hover(formPictus.lstControl[(int)enuControlButtons.File]);
                GroupBox grbFile = Group(enuControlButtons.File);
                Assert.True(grbFile.Visible);
                Assert.Equal(formPictus.lstControl[0].Location, grbFile.Location);
                Assert.False(Group(enuControlButtons.Edit).Visible);
                Click(Element<Button>(grbFile, "New"));
                Assert.Equal("", Ui.Form.Filename);
            });
            // the pointer itself is elsewhere: the group closes
            Ui.Wait(600);
            Assert.False(Ui.Run(() => Group(enuControlButtons.File).Visible));
        }
    }
}
