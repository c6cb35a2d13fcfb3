/*
 * Tests the selection jobs by driving the picture container's mouse handlers, the form's private
 * key handler and the picture's context menu on the one shared window from Ui. Each test then
 * checks the selection element's rectangle, its lifted image and the pixels of the edited picture.
 * Every test begins with Start, which resets the zoom, ends any held selection and loads a
 * gradient whose pixels each have their own colour, so a pixel can be followed through a move,
 * turn or paste. Because the form is shared, tests put back the zoom and the transparent colour
 * when they change them.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static Pictus.Tests.FormTests;
using Button = SPObjects.Button;

namespace Pictus.Tests
{
    /// <summary>
    /// The selection jobs on the picture. The window follows a drag with tmrEdit_Select, which
    /// reads the pointer's screen position, so the drags here move the real pointer too.
    /// </summary>
    public class SelectionJobTests
    {
        /// <summary>
        /// Each pixel gets red 2x and green 2y, so every pixel differs and sizes up to 128 keep
        /// both within 255. For example, (12,13) becomes (24,26,100).
        /// </summary>
        private static Bitmap Gradient(int intWidth, int intHeight)
        {
            Bitmap bmp = new Bitmap(intWidth, intHeight);
            for (int x = 0; x < intWidth; x++)
                for (int y = 0; y < intHeight; y++)
                    bmp.SetPixel(x, y, Color.FromArgb(x * 2, y * 2, 100));
            return bmp;
        }

        /// <summary>
        /// Points in these tests are offsets from the picture's drawing rectangle in screen pixels.
        /// At the zoom Start sets, they match picture pixels: dragging from (10,10) to (40,30)
        /// lifts picture pixels from (10,10). At 200% they are twice the picture's pixels.
        /// </summary>
        private static Point OnCanvas(Point ptPic)
        {
            Rectangle rec = Picture.cEle.recDraw;
            return new Point(rec.Left + ptPic.X, rec.Top + ptPic.Y);
        }

        /// <summary>
        /// Each event is sent straight to the container's handlers with a null sender, after the
        /// real pointer is placed over the same point.
        /// </summary>
        private static void Mouse(string strEvent, Point ptPic, MouseButtons eButton = MouseButtons.Left, int intDelta = 0)
        {
            Point pt = OnCanvas(ptPic);
            Cursor.Position = Ui.Form.PointToScreen(pt);
            MouseEventArgs e = new MouseEventArgs(eButton, 1, pt.X, pt.Y, intDelta);
            switch (strEvent)
            {
                // A press is preceded by a move with no button, so the container knows what is
                // under the pointer before it handles the press.
                case "down": Container.Pic_MouseMove(null, new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, 0)); Container.Pic_MouseDown(null, e); break;
                // After a move the UI thread is pumped for 300 ms, which gives the drag's timer
                // time to read the pointer position set above.
                case "move": Container.Pic_MouseMove(null, e); Pump(300); break;
                case "up": Container.Pic_MouseUp(null, e); break;
                case "wheel": Container.Pic_MouseWheel(null, e); break;
            }
        }

        /// <summary>
        /// The press, the move and the release all use the left button. Dragging inside the
        /// selection moves it, dragging a handle resizes it, and dragging elsewhere lifts a new
        /// selection.
        /// </summary>
        private static void Drag(Point ptFrom, Point ptTo)
        {
            Mouse("down", ptFrom);
            Mouse("move", ptTo);
            Mouse("up", ptTo);
        }

        /// <summary>
        /// A fresh picture with a held 30x20 selection lifted from (10,10).
        /// </summary>
        private static void Start(Bitmap bmp, bool bolSelect = true)
        {
            // The real pointer is parked at a fixed screen point, so that a position left over
            // from an earlier drag is not read.
            Cursor.Position = new Point(1000, 900);
            // Zoom is reset before Escape ends any held selection from an earlier test. Only then
            // is the new picture set.
            Ui.Form.ZoomIndex = 2;
            Key(Keys.Escape);
            Ui.Form.Image_Edit = bmp;
            Pump(300);
            if (bolSelect)
                Drag(new Point(10, 10), new Point(40, 30));
        }

        private static Button Selection
        {
            // Returns null when no element named Selection is on the picture; tests use this to
            // check that a selection was pasted or dropped.
            get { return Picture.cEle.lstEle.lst.Where(e => e.Name == "Selection").Select(e => (Button)e.obj).FirstOrDefault(); }
        }

        private static void Key(Keys eKey)
        {
            // The private key handler is called through reflection with a null sender, as if a key
            // was pressed in the focus box.
            typeof(formPictus).GetMethod("TxtFocus_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Ui.Form, new object[] { null, new KeyEventArgs(eKey) });
        }

        private static void Menu(params string[] strPath)
        {
            // a right press would open it and wait for the user: the pointer over the picture sets it
            Point pt = OnCanvas(new Point(1, 1));
            Container.Pic_MouseMove(null, new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, 0));
            // The path is followed by item text, from the top menu down.
            Items(Picture.ContextMenu.MenuItems, strPath).PerformClick();
        }

        private static MenuItem Items(System.Windows.Forms.Menu.MenuItemCollection lst, string[] strPath)
        {
            MenuItem mnu = lst.Cast<MenuItem>().First(m => m.Text == strPath[0]);
            // Walks one level per string. First throws if no item at a level has that text, so a
            // wrong path fails the test.
            return strPath.Length == 1 ? mnu : Items(mnu.MenuItems, strPath.Skip(1).ToArray());
        }

        private static int Argb(Bitmap bmp, int x, int y) { return bmp.GetPixel(x, y).ToArgb(); }

        [Fact]
        public void A_drag_lifts_the_pixels_as_a_selection_with_eight_handles_and_leaves_the_transparent_colour()
        {
            Ui.Run(() =>
            {
                Bitmap bmp = Gradient(60, 50);
                Start(bmp);
                // The selection's rectangle is the dragged box, 30 by 20 at (10,10).
                Assert.Equal(new Rectangle(10, 10, 30, 20), Selection.cEle.rec);
                // Selection pixel (2,3) equals picture pixel (12,13) because the lifted image
                // starts at (10,10).
                Assert.Equal(Argb(bmp, 12, 13), Argb(Selection.BackgroundImage, 2, 3));
                // Colour (1,2,3) is the transparent colour these tests keep; the lifted area is
                // left filled with it.
                Assert.Equal(Color.FromArgb(1, 2, 3).ToArgb(), Argb(Ui.Form.Image_Edit, 12, 13));
                Assert.Equal(8, Selection.cEle.lstEle.lst.Count(e => e.Visible));
            });
        }

        [Fact]
        public void Dragging_the_selection_moves_it_and_dragging_a_handle_resizes_it()
        {
            Ui.Run(() =>
            {
                Start(Gradient(60, 50));
                Drag(new Point(20, 20), new Point(25, 30));
                // The drag from (20,20) to (25,30) moves the selection by (5,10), from (10,10) to
                // (15,20); the size stays the same.
                Assert.Equal(new Rectangle(15, 20, 30, 20), Selection.cEle.rec);
                // the bottom right corner handle
                Drag(new Point(43, 38), new Point(50, 45));
                // The handle drag adds (7,7) to the size, so 30x20 becomes 35x25 while the top
                // left corner stays where it is.
                Assert.Equal(new Rectangle(15, 20, 35, 25), Selection.cEle.rec);
            });
        }

        [Fact]
        public void Arrow_keys_move_the_held_selection_Delete_drops_it_Escape_pastes_it()
        {
            Ui.Run(() =>
            {
                Bitmap bmp = Gradient(60, 50);
                Start(bmp);
                Key(Keys.Right);
                Key(Keys.Down);
                // Each arrow key moves the selection by one pixel, so Right and Down take it from
                // (10,10) to (11,11).
                Assert.Equal(new Rectangle(11, 11, 30, 20), Selection.cEle.rec);
                Key(Keys.Escape);
                Assert.Null(Selection);
                // After pasting, the pixel lifted from (10,10) lies at (11,11).
                Assert.Equal(Argb(bmp, 10, 10), Argb(Ui.Form.Image_Edit, 11, 11));

                Start(Gradient(60, 50));
                Key(Keys.Delete);
                Assert.Null(Selection);
                // Delete drops the lifted pixels, so the hole keeps the transparent colour.
                Assert.Equal(Color.FromArgb(1, 2, 3).ToArgb(), Argb(Ui.Form.Image_Edit, 12, 12));
            });
        }

        [Fact]
        public void A_press_on_the_picture_outside_the_selection_pastes_it()
        {
            Ui.Run(() =>
            {
                Bitmap bmp = Gradient(60, 50);
                Start(bmp);
                Drag(new Point(20, 20), new Point(40, 30));
                Mouse("down", new Point(2, 40));
                Mouse("up", new Point(2, 40));
                Assert.Null(Selection);
                // The selection was moved by (20,10), so the pixel from (10,10) is pasted at
                // (30,20).
                Assert.Equal(Argb(bmp, 10, 10), Argb(Ui.Form.Image_Edit, 30, 20));
            });
        }

        [Fact]
        public void The_wheel_turns_the_held_selection_in_2_degree_steps_about_its_centre()
        {
            Ui.Run(() =>
            {
                Start(Gradient(60, 50));
                for (int i = 0; i < 45; i++)
                    Mouse("wheel", new Point(25, 20), MouseButtons.None, 120);
                // 90 degrees: 30x20 becomes 20x30 about the centre (25,20)
                Assert.Equal(new Rectangle(15, 5, 20, 30), Selection.cEle.rec);
                // a nudge keeps the turned image
                Key(Keys.Right);
                // The arrow key is pressed only after the turn, and the image must still be 20x30
                // after it.
                Assert.Equal(new Size(20, 30), Selection.BackgroundImage.Size);
            });
        }

        [Fact]
        public void SelectAll_then_Rotate_180_then_Escape_turns_the_whole_picture()
        {
            // (Flip is not tested: Mono's libgdiplus leaves a copied bitmap unchanged on a flip
            // without a turn, so Flip > Horizontal and Vertical do nothing here.)
            Ui.Run(() =>
            {
                Bitmap bmp = Gradient(60, 50);
                Start(bmp, false);
                Menu("SelectAll");
                Assert.Equal(new Rectangle(0, 0, 60, 50), Selection.cEle.rec);
                Menu("Rotate", "180°");
                Key(Keys.Escape);
                Assert.Null(Selection);
                // A half turn of the 60x50 picture sends (x,y) to (59-x, 49-y), so (59,42) lands
                // on (0,7).
                Assert.Equal(Argb(bmp, 59, 42), Argb(Ui.Form.Image_Edit, 0, 7));
            });
        }

        [Fact]
        public void Rotate_by_90_180_and_270_turn_the_selection_about_its_centre()
        {
            Ui.Run(() =>
            {
                Start(Gradient(60, 50));
                Bitmap bmpLifted = new Bitmap(Selection.BackgroundImage);
                Menu("Rotate", "90°");
                Assert.Equal(new Rectangle(15, 5, 20, 30), Selection.cEle.rec);
                // The corner handle's rectangle is relative to the turned 20x30 selection. It is
                // the 8x8 square at (20-8, 30-8).
                Assert.Equal(new Rectangle(12, 22, 8, 8), formPictus.lstEdit_Selection_Corners[(int)enuEdit_PullCorners.BR].cEle.rec);
                // The quarter turn puts the lifted top left pixel at the top right, column 19 of
                // the 20-wide image.
                Assert.Equal(Argb(bmpLifted, 0, 0), Argb(Selection.BackgroundImage, 19, 0));
                Menu("Rotate", "270°");
                // 90 and 270 make a full turn, so the selection is back at its first box.
                Assert.Equal(new Rectangle(10, 10, 30, 20), Selection.cEle.rec);
                Menu("Rotate", "180°");
                // After the half turn the first pixel is in the far corner of the 30x20 image.
                Assert.Equal(Argb(bmpLifted, 0, 0), Argb(Selection.BackgroundImage, 29, 19));
                Key(Keys.Right);
                // The arrow key nudge must keep the half-turned image.
                Assert.Equal(Argb(bmpLifted, 0, 0), Argb(Selection.BackgroundImage, 29, 19));
            });
        }

        [Fact]
        public void Rotate_Mouse_turns_the_selection_by_the_angle_of_the_dragged_line()
        {
            Ui.Run(() =>
            {
                Start(Gradient(60, 50));
                Menu("Rotate", "Mouse°");
                // a line straight down is 90 degrees
                Mouse("down", new Point(20, 18));
                // From (20,18) to (20,26) is a line straight down, which is turned by 90 degrees
                // as in the 90° menu item.
                Mouse("move", new Point(20, 26));
                Mouse("up", new Point(20, 26));
                Assert.Equal(new Rectangle(15, 5, 20, 30), Selection.cEle.rec);
            });
        }

        [Fact]
        public void Rotate_Spiral_shows_the_spiral_of_the_sources_about_the_released_point()
        {
            Ui.Run(() =>
            {
                Start(Gradient(60, 50), false);
                List<Bitmap> lstSources = new List<Bitmap> { Filled(60, 50, Color.Red), Filled(60, 50, Color.Blue) };
                // the sources come from an open dialog: set them and the mode it leaves
                typeof(formPictus).GetField("lstSourceImages", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Ui.Form, lstSources);
                // The mode is set through reflection, as is the source list, which the dialog
                // would otherwise fill.
                typeof(formPictus).GetProperty("eEdit", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Ui.Form, enuEdit.Rotate_Spiral);
                Mouse("down", new Point(30, 20));
                Mouse("up", new Point(30, 20));
                // The picture is read from the control, not from Image_Edit. The test checks only
                // that the first source shows below right of the point (30,20) and the second
                // shows above right.
                Assert.Equal(Color.Red.ToArgb(), Argb(Picture.Image, 40, 30));
                Assert.Equal(Color.Blue.ToArgb(), Argb(Picture.Image, 40, 10));
            });
        }

        [Fact]
        public void Crop_makes_the_picture_the_selection_and_Set_Transparent_Color_samples_a_click()
        {
            Ui.Run(() =>
            {
                Bitmap bmp = Gradient(60, 50);
                Start(bmp);
                Menu("Crop");
                Assert.Equal(new Size(30, 20), Ui.Form.Image_Edit.Size);
                // The cropped picture begins with the pixel the selection lifted from (10,10).
                Assert.Equal(Argb(bmp, 10, 10), Argb(Ui.Form.Image_Edit, 0, 0));

                Start(bmp);
                Menu("Set Transparent Color");
                Mouse("down", new Point(20, 20));
                Mouse("up", new Point(20, 20));
                // The sampled colour is the picture pixel under the press.
                Assert.Equal(Argb(bmp, 20, 20), Ui.Form.Color_Transparent.ToArgb());
                // The transparent colour is put back because other tests expect (1,2,3) in lifted
                // and dropped areas.
                Ui.Form.Color_Transparent = Color.FromArgb(1, 2, 3);
            });
        }

        [Fact]
        public void Copy_Cut_Flip_and_Rotate_without_a_selection_leave_the_picture()
        {
            Ui.Run(() =>
            {
                Bitmap bmp = Gradient(60, 50);
                Start(bmp, false);
                // The control key is held only for C and X. It is released before the menu items,
                // so they run without it.
                Ui.Form.ControlKey = true;
                Key(Keys.C);
                Key(Keys.X);
                Ui.Form.ControlKey = false;
                Menu("Copy");
                Menu("Cut");
                Menu("Flip", "Horizontal");
                Menu("Flip", "Vertical");
                Menu("Rotate", "90°");
                Menu("Rotate", "180°");
                Menu("Rotate", "270°");
                Assert.Null(Selection);
                // With no selection, none of these commands changes any pixel.
                Assert.Equal(Argb(bmp, 12, 13), Argb(Ui.Form.Image_Edit, 12, 13));
            });
        }

        [Fact]
        public void At_200_percent_a_drag_lifts_moves_and_pastes_the_pixels_under_the_pointer()
        {
            Ui.Run(() =>
            {
                Bitmap bmp = Gradient(60, 50);
                Start(bmp, false);
                Ui.Form.ZoomIndex = 4;
                Pump(300);
                Drag(new Point(20, 20), new Point(80, 60));
                // At 200% the selection rectangle is in screen pixels. The 60x40 box holds 30x20
                // picture pixels, starting at picture pixel (10,10), as the next assertion shows.
                Assert.Equal(new Rectangle(20, 20, 60, 40), Selection.cEle.rec);
                Assert.Equal(Argb(bmp, 12, 13), Argb(Selection.BackgroundImage, 2, 3));
                Drag(new Point(30, 30), new Point(40, 50));
                // The drag moves the selection by (10,20) screen pixels, from (20,20) to (30,40).
                Assert.Equal(new Rectangle(30, 40, 60, 40), Selection.cEle.rec);
                Key(Keys.Escape);
                // Screen offset (30,40) is picture pixel (15,20) at 200%, and that is where the
                // pixel from (10,10) is pasted.
                Assert.Equal(Argb(bmp, 10, 10), Argb(Ui.Form.Image_Edit, 15, 20));
                Drag(new Point(20, 20), new Point(80, 60));
                // the bottom right corner handle, 8 pixels wide on the screen
                Drag(new Point(76, 56), new Point(90, 70));
                // The handle covers screen pixels 72 to 80 across and 52 to 60 down, so (76,56)
                // hits it. The drag adds (14,14) to the size, which makes 70x50.
                Assert.Equal(new Rectangle(20, 20, 70, 50), Selection.cEle.rec);
                // The zoom is put back for the shared form.
                Ui.Form.ZoomIndex = 2;
            });
        }

        [Fact]
        public void Cut_removes_the_selection()
        {
            Ui.Run(() =>
            {
                Start(Gradient(60, 50));
                Menu("Cut");
                Assert.Null(Selection);
                // Cut takes the selection away and leaves the transparent colour in its place.
                Assert.Equal(Color.FromArgb(1, 2, 3).ToArgb(), Argb(Ui.Form.Image_Edit, 12, 12));
            });
        }
    }
}
