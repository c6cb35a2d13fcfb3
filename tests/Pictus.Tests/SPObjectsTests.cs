/*
 * Tests the SPObjects library directly, without the main form. Each test builds an SPContainer on
 * a new 200x100 PictureBox, adds drawn elements, and sends mouse events to the container's
 * Pic_Mouse handlers. It then checks the drawn bitmap, element positions, the order of element
 * events or the scroll state. The areas covered are the overlap search, batched drawing, TrackBar
 * limits, which element receives the mouse, enter and leave tracking, mouse capture by the pressed
 * element, wheel scrolling, child layout inside a group and context menus.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SPObjects;
using Xunit;
using Label = SPObjects.Label;
using GroupBox = SPObjects.GroupBox;
using TrackBar = SPObjects.TrackBar;
using CheckBox = SPObjects.CheckBox;

namespace Pictus.Tests
{
    public class SPObjectsTests
    {
        private static SPContainer NewContainer(out System.Windows.Forms.PictureBox picForm)
        {
            picForm = new System.Windows.Forms.PictureBox();
            picForm.Size = new Size(200, 100);
            // The visible area covers the whole box from the origin. Picture and container
            // coordinates therefore match until a test moves recVisible.
            SPContainer sp = new SPContainer(ref picForm, "test");
            sp.BackColor = Color.White;
            sp.recVisible = new Rectangle(0, 0, 200, 100);
            return sp;
        }

        private static Label NewLabel(SPContainer sp, Rectangle rec, Color clr)
        {
            Label lbl = new Label(ref sp);
            lbl.Location = rec.Location;
            lbl.Size = rec.Size;
            lbl.BackColor = clr;
            return lbl;
        }

        private static Color Pixel(System.Windows.Forms.PictureBox picForm, int x, int y)
        {
            // The cast assumes the container has already drawn a Bitmap into the box's Image.
            return ((Bitmap)picForm.Image).GetPixel(x, y);
        }

        private static MouseEventArgs Mouse(MouseButtons eButton, int x, int y, int intDelta = 0)
        {
            // Every event reports one click; an optional wheel delta can be passed.
            return new MouseEventArgs(eButton, 1, x, y, intDelta);
        }

        [Fact]
        public void Search_finds_exactly_the_overlapping_elements_also_after_a_move()
        {
            Ui.Run(() =>
            {
                SPContainer sp = NewContainer(out _);
                Label a = NewLabel(sp, new Rectangle(0, 0, 10, 10), Color.Red);
                Label b = NewLabel(sp, new Rectangle(50, 0, 100, 10), Color.Red);
                Label c = NewLabel(sp, new Rectangle(0, 50, 10, 10), Color.Red);
                Rectangle rec = new Rectangle(5, 5, 10, 10);
                // The rectangle (5,5)–(15,15) overlaps only a. b starts at x = 50 and c at y = 50.
                Assert.Equal(new[] { a.cEle }, classSweepAndPrune_Engine.Search(rec, ref sp));
                // After the moves, b at (8,8) overlaps the rectangle and c lies outside it. Search
                // has to follow both changes.
                b.Location = new Point(8, 8);
                c.Location = new Point(200, 200);
                // Both sides are sorted by ID, since the test does not require any order from
                // Search.
                Assert.Equal(new[] { a.cEle, b.cEle }.OrderBy(e => e.ID), classSweepAndPrune_Engine.Search(rec, ref sp).OrderBy(e => e.ID));
            });
        }

        [Fact]
        public void A_batch_draws_nothing_until_Building_Complete_and_a_hidden_element_disappears()
        {
            Ui.Run(() =>
            {
                SPContainer sp = NewContainer(out System.Windows.Forms.PictureBox picForm);
                // Between Building_Start and Building_Complete, adding an element draws nothing.
                // Complete then draws the whole batch.
                sp.Building_Start();
                Label lbl = NewLabel(sp, new Rectangle(0, 0, 20, 20), Color.Red);
                Assert.NotEqual(Color.Red.ToArgb(), Pixel(picForm, 5, 5).ToArgb());
                sp.Building_Complete();
                Assert.Equal(Color.Red.ToArgb(), Pixel(picForm, 5, 5).ToArgb());
                // Hiding the label redraws its area in the white container background.
                lbl.Hide();
                Assert.Equal(Color.White.ToArgb(), Pixel(picForm, 5, 5).ToArgb());
            });
        }

        [Fact]
        public void TrackBar_keeps_Value_within_Min_Max_and_reports_only_changes()
        {
            Ui.Run(() =>
            {
                SPContainer sp = NewContainer(out _);
                TrackBar trb = new TrackBar(ref sp);
                trb.Min = 0;
                trb.Max = 255;
                int intChanges = 0;
                trb.ValueChanged = (s, e) => intChanges++;
                // 300 is held at 255 (first change). Setting 255 again raises no event. −5 is held
                // at 0 (second change), which makes two events in all.
                trb.Value = 300;
                Assert.Equal(255, trb.Value);
                trb.Value = 255;
                trb.Value = -5;
                Assert.Equal(0, trb.Value);
                Assert.Equal(2, intChanges);
            });
        }

        [Fact]
        public void The_topmost_visible_element_gets_the_mouse_relative_to_itself()
        {
            Ui.Run(() =>
            {
                SPContainer sp = NewContainer(out _);
                // The view is scrolled down by 10, so the mouse point (25,27) is (25,37) in the
                // container.
                sp.recVisible = new Rectangle(0, 10, 200, 100);
                Label lblBack = NewLabel(sp, new Rectangle(10, 20, 50, 50), Color.Red);
                Label lblFront = NewLabel(sp, new Rectangle(20, 30, 20, 20), Color.Blue);
                Point ptBack = Point.Empty, ptFront = Point.Empty;
                lblBack.MouseDown = (s, e) => ptBack = e.Location;
                lblFront.MouseDown = (s, e) => ptFront = e.Location;
                sp.Pic_MouseDown(null, Mouse(MouseButtons.Left, 25, 27));
                sp.Pic_MouseUp(null, Mouse(MouseButtons.Left, 25, 27));
                // The front label at (20,30) covers that point and receives it relative to itself:
                // (25 − 20, 37 − 30) = (5,7). The back label gets nothing.
                Assert.Equal(new Point(5, 7), ptFront);
                Assert.Equal(Point.Empty, ptBack);
                lblFront.Hide();
                sp.Pic_MouseDown(null, Mouse(MouseButtons.Left, 25, 27));
                // With the front label hidden, the same point goes to the back label at (10,20):
                // (15,17).
                Assert.Equal(new Point(15, 17), ptBack);
            });
        }

        [Fact]
        public void Enter_and_Leave_follow_the_element_under_the_pointer()
        {
            Ui.Run(() =>
            {
                SPContainer sp = NewContainer(out _);
                Label a = NewLabel(sp, new Rectangle(0, 0, 20, 20), Color.Red);
                Label b = NewLabel(sp, new Rectangle(40, 0, 20, 20), Color.Red);
                List<string> lstEvents = new List<string>();
                a.MouseEnter = (s, e) => lstEvents.Add("enter a");
                a.MouseLeave = (s, e) => lstEvents.Add("leave a");
                b.MouseEnter = (s, e) => lstEvents.Add("enter b");
                b.MouseLeave = (s, e) => lstEvents.Add("leave b");
                sp.Pic_MouseMove(null, Mouse(MouseButtons.None, 5, 5));
                // A second move inside a must not raise a second enter.
                sp.Pic_MouseMove(null, Mouse(MouseButtons.None, 6, 5));
                Assert.Same(a.cEle, sp.cEleUnderMouse);
                // Moving from a to b raises leave a and then enter b, in that order.
                sp.Pic_MouseMove(null, Mouse(MouseButtons.None, 45, 5));
                // Leaving the picture box raises leave b and clears the element under the mouse.
                // The handler accepts null arguments.
                sp.Pic_MouseLeave(null, null);
                Assert.Equal(new[] { "enter a", "leave a", "enter b", "leave b" }, lstEvents);
                Assert.Null(sp.cEleUnderMouse);
            });
        }

        [Fact]
        public void The_pressed_element_keeps_the_moves_and_the_release_and_a_click_needs_both_on_it()
        {
            Ui.Run(() =>
            {
                SPContainer sp = NewContainer(out _);
                CheckBox chx = new CheckBox(ref sp);
                chx.Location = new Point(0, 0);
                Label b = NewLabel(sp, new Rectangle(100, 0, 20, 20), Color.Red);
                List<string> lstEvents = new List<string>();
                chx.MouseMove = (s, e) => lstEvents.Add("move chx " + e.X);
                chx.MouseUp = (s, e) => lstEvents.Add("up chx");
                chx.MouseClick = (s, e) => lstEvents.Add("click chx " + chx.Checked);
                chx.CheckedChanged = (s, e) => lstEvents.Add("changed " + chx.Checked);
                b.MouseMove = (s, e) => lstEvents.Add("move b");
                b.MouseUp = (s, e) => lstEvents.Add("up b");
                sp.Pic_MouseDown(null, Mouse(MouseButtons.Left, 5, 5));
                // While pressed, the checkbox keeps receiving moves even over b at x = 105, and b
                // receives nothing. Since the checkbox sits at (0,0), its relative X is 105 as
                // well.
                sp.Pic_MouseMove(null, Mouse(MouseButtons.Left, 105, 5));
                sp.Pic_MouseUp(null, Mouse(MouseButtons.Left, 105, 5));
                // A release away from the checkbox still goes to it as a mouse-up, but raises no
                // click and no change of its state.
                Assert.Equal(new[] { "move chx 105", "up chx" }, lstEvents);
                lstEvents.Clear();
                sp.Pic_MouseDown(null, Mouse(MouseButtons.Left, 5, 5));
                sp.Pic_MouseUp(null, Mouse(MouseButtons.Left, 5, 5));
                // Pressing and releasing on the checkbox gives: up, then CheckedChanged, then
                // MouseClick, which already sees Checked as True.
                Assert.Equal(new[] { "up chx", "changed True", "click chx True" }, lstEvents);
            });
        }

        [Fact]
        public void An_unclaimed_wheel_scrolls_and_a_claimed_one_does_not()
        {
            Ui.Run(() =>
            {
                SPContainer sp = NewContainer(out _);
                Label lbl = NewLabel(sp, new Rectangle(0, 0, 20, 20), Color.Red);
                // The label's wheel handler claims the wheel by setting Scrolling_Override.
                lbl.MouseWheel = (s, e) => sp.Scrolling_Override = true;
                // An area 1000 high in a 100-high view makes the vertical scroll bar visible.
                sp.recSPArea = new Rectangle(0, 0, 200, 1000);
                Assert.True(sp.VerticalScroll.Visible);
                // A claimed wheel does not scroll. The container also resets the flag to false
                // afterwards.
                sp.Pic_MouseWheel(null, Mouse(MouseButtons.None, 5, 5, -120));
                Assert.Equal(0, sp.recVisible.Top);
                Assert.False(sp.Scrolling_Override);
                // At (100,50) no element is hit, so the negative delta scrolls the view down.
                sp.Pic_MouseWheel(null, Mouse(MouseButtons.None, 100, 50, -120));
                Assert.True(sp.recVisible.Top > 0);
            });
        }

        [Fact]
        public void A_child_sent_to_the_back_stays_above_its_parent_and_an_inserted_child_takes_the_parent()
        {
            Ui.Run(() =>
            {
                SPContainer sp = NewContainer(out System.Windows.Forms.PictureBox picForm);
                GroupBox grb = new GroupBox(ref sp);
                grb.Location = new Point(50, 20);
                grb.Size = new Size(100, 60);
                grb.BackColor = Color.Blue;
                Label lbl = NewLabel(sp, new Rectangle(10, 10, 20, 20), Color.Red);
                // Once it is a child, the label's location is taken relative to the group. Its
                // area (10,10)–(30,30) then lies at (60,30)–(80,50) in the container.
                grb.cEle.lstEle.Add(ref lbl.cEle);
                // SendToBack only reorders the label among its siblings: (65,35) stays red, above
                // the blue parent.
                lbl.cEle.SendToBack();
                sp.NeedsToBeRedrawn = true;
                Assert.Equal(Color.Red.ToArgb(), Pixel(picForm, 65, 35).ToArgb());

                Label lblInserted = NewLabel(sp, new Rectangle(5, 5, 10, 10), Color.Red);
                grb.cEle.lstEle.Insert(0, ref lblInserted.cEle);
                Assert.Same(grb.cEle, lblInserted.cEle.Parent);
                // Insert also sets the parent, and the child's (5,5) is offset by the group's
                // (50,20), giving (55,25).
                Assert.Equal(new Point(55, 25), lblInserted.cEle.recSP.Location);
            });
        }

        [Fact]
        public void A_right_press_opens_the_nearest_context_menu_up_the_parents()
        {
            Ui.Run(() =>
            {
                SPContainer sp = NewContainer(out _);
                GroupBox grb = new GroupBox(ref sp);
                grb.Size = new Size(100, 80);
                Label lbl = NewLabel(sp, new Rectangle(10, 10, 20, 20), Color.Red);
                grb.cEle.lstEle.Add(ref lbl.cEle);
                ContextMenu cMnu = new ContextMenu();
                cMnu.MenuItems.Add("item");
                bool bolShown = false;
                cMnu.Popup += (s, e) => { bolShown = true; cMnu.Dispose(); };
                grb.ContextMenu = cMnu;
                // Only the group has a menu. A right press at (15,15) lands on the child label,
                // and the menu is found by going up to its parent.
                sp.Pic_MouseDown(null, Mouse(MouseButtons.Right, 15, 15));
                Assert.True(bolShown);
            });
        }
    }
}
