/*
 * Helpers and window tests share one formPictus. The helpers reach the container through the first
 * control button's element. They find elements by type and Text among a GroupBox's child elements,
 * and turn an element's recDraw into pointer events that are passed straight to the container's
 * Pic_ handlers with a null sender. Timer-driven behaviour such as closing groups happens while
 * Pump loops on DoEvents, so the helpers are called inside Ui.Run.
 */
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
        /// <summary>
        /// Every element holds its SPContainer, so any control button leads to the container; this
        /// needs lstControl to have at least one entry.
        /// </summary>
        internal static SPContainer Container { get { return formPictus.lstControl[0].cEle.SPContainer; } }

        internal static T Element<T>(GroupBox grb, string strText) where T : SweepPrune_Object
        {
            // First throws when no element of type T has exactly this Text, so a renamed button
            // fails the test here.
            return grb.cEle.lstEle.lst.Select(e => e.obj).OfType<T>().First(o => o.Text == strText);
        }

        internal static SPObjects.PictureBox Picture
        {
            // The first PictureBox among all the container's elements; First throws if there is
            // none.
            get { return Container.lstElements.Select(e => e.obj).OfType<SPObjects.PictureBox>().First(); }
        }

        internal static Point Centre(SweepPrune_Object obj)
        {
            // recDraw is in the container's coordinates, which the Pic_ handlers take. Halving is
            // integer: a 25x24 element at (5,40) gives (17,52).
            Rectangle rec = obj.cEle.recDraw;
            return new Point(rec.Left + rec.Width / 2, rec.Top + rec.Height / 2);
        }

        internal static void Hover(SweepPrune_Object obj)
        {
            Point pt = Centre(obj);
            // No button and zero clicks make this a pure move, which is how hovering reaches the
            // container.
            Container.Pic_MouseMove(null, new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, 0));
        }

        internal static void Click(SweepPrune_Object obj, MouseButtons eButton = MouseButtons.Left)
        {
            Point pt = Centre(obj);
            // The centre is turned into a point relative to obj because ClickAt adds recDraw's
            // corner back; the round trip gives the centre again.
            ClickAt(new Point(pt.X - obj.cEle.recDraw.Left, pt.Y - obj.cEle.recDraw.Top), obj, eButton);
        }

        /// <summary>
        /// Moves to the point relative to obj, presses and releases there.
        /// </summary>
        internal static void ClickAt(Point ptRel, SweepPrune_Object obj, MouseButtons eButton = MouseButtons.Left)
        {
            Point pt = new Point(obj.cEle.recDraw.Left + ptRel.X, obj.cEle.recDraw.Top + ptRel.Y);
            // The move comes before the press so the container has seen the pointer over obj
            // first, in the same order as a real click.
            Container.Pic_MouseMove(null, new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, 0));
            Container.Pic_MouseDown(null, new MouseEventArgs(eButton, 1, pt.X, pt.Y, 0));
            Container.Pic_MouseUp(null, new MouseEventArgs(eButton, 1, pt.X, pt.Y, 0));
        }

        /// <summary>
        /// Moves off the groups and lets tmrGrbHide close them (the real pointer rests elsewhere).
        /// </summary>
        internal static void CloseGroups()
        {
            Cursor.Position = new Point(1000, 900);
            Container.Pic_MouseMove(null, new MouseEventArgs(MouseButtons.None, 0, 1000, 900, 0));
            // Pumping for 300 milliseconds lets the hide timer fire on this thread while the
            // pointer is away.
            Pump(300);
        }

        /// <summary>
        /// Hovers the control button, which opens its group.
        /// </summary>
        internal static GroupBox Open(enuControlButtons eButton)
        {
            // Closing first means each Open starts with no group visible, so an earlier test's
            // group cannot take the hover.
            CloseGroups();
            // enuControlButtons values are used as indices into lstControl, and each button's Tag
            // holds its group.
            Hover(formPictus.lstControl[(int)eButton]);
            return Group(eButton);
        }

        /// <summary>
        /// Lets the window's timers run for a while, from inside Ui.Run.
        /// </summary>
        internal static void Pump(int intMilliseconds)
        {
            // A busy loop over DoEvents, so timers and queued messages run on the calling thread;
            // a Sleep would hold them back.
            System.DateTime dtEnd = System.DateTime.Now.AddMilliseconds(intMilliseconds);
            while (System.DateTime.Now < dtEnd)
                Application.DoEvents();
        }

        internal static Bitmap Filled(int intWidth, int intHeight, Color clr)
        {
            // The caller owns the returned bitmap; Clear sets every pixel, alpha included.
            Bitmap bmp = new Bitmap(intWidth, intHeight);
            using (Graphics gfx = Graphics.FromImage(bmp))
                gfx.Clear(clr);
            return bmp;
        }

        internal static GroupBox Group(enuControlButtons eButton)
        {
            // The cast throws if the button's Tag is not a GroupBox.
            return (GroupBox)formPictus.lstControl[(int)eButton].Tag;
        }

        [Fact]
        public void The_window_opens_with_the_heading_the_white_picture_and_four_control_buttons()
        {
            formPictus frm = Ui.Form;
            // Checks outside Ui.Run read the values Ui recorded at start; values from the live
            // form are read through Ui.Run.
            Assert.Equal("new file", Ui.Heading_AtStart);
            Assert.Equal(30, Ui.Picture_AtStart.Left);
            Assert.True(Ui.Picture_AtStart.Top > 10);
            Assert.Equal(new Size(250, 250), Ui.Picture_AtStart.Size);
            Assert.Equal(Ui.Run(() => frm.ClientSize), Ui.Shown_AtStart.Size);
            // x 150 lies inside the picture, which starts at 30 and is 250 wide, so it shows
            // white. x 600 is past its right edge at 280, on the light gray background.
            Assert.Equal(Color.White.ToArgb(), Ui.Shown_AtStart.GetPixel(150, Ui.Picture_AtStart.Top + 100).ToArgb());
            Assert.Equal(Color.LightGray.ToArgb(), Ui.Shown_AtStart.GetPixel(600, 600).ToArgb());
            Ui.Run(() =>
            {
                // The client area covers the whole primary screen.
                Assert.Equal(Screen.PrimaryScreen.Bounds.Size, frm.ClientSize);
                Assert.Equal(4, formPictus.lstControl.Count);
                Assert.All(formPictus.lstControl, b => Assert.Equal(new Size(24, 24), b.Size));
                Assert.All(formPictus.lstControl, b => Assert.Equal(5, b.Left));
            });
        }

        [Fact]
        public void Hovering_a_control_button_opens_its_group_where_a_click_runs_a_button()
        {
            // Filename is given a value first, so the New button's effect of emptying it can be
            // seen. The real cursor is parked away from the controls.
            Ui.Run(() => { Ui.Form.Filename = "some.png"; Cursor.Position = new Point(1000, 900); });
            Ui.Run(() =>
            {
                GroupBox grbFile = Open(enuControlButtons.File);
                Assert.True(grbFile.Visible);
                // An opened group sits at the location of its control button, and the other groups
                // stay hidden.
                Assert.Equal(formPictus.lstControl[0].Location, grbFile.Location);
                Assert.False(Group(enuControlButtons.Edit).Visible);
                Click(Element<Button>(grbFile, "New"));
                Assert.Equal("", Ui.Form.Filename);
            });
            // the real pointer rests elsewhere: tmrGrbHide closes the group
            Ui.Wait(600);
            Assert.False(Ui.Run(() => Group(enuControlButtons.File).Visible));
        }
    }
}
