/*
 * Drives the main form's picture features through its own drawn controls, the way a user would.
 * Each test opens a control group, clicks buttons or points on the picture, and then checks the
 * edited bitmap, the form's colour and file fields, or the heading text. Pictures come from Filled
 * or from PNG files that TempPng writes to the temp folder. Start puts the form back to a known
 * state before a scenario: File > New, zoom index 2 and a given bitmap. Reflection reaches the
 * private File_Load and lstFilenames, so files can be loaded and queued without a file dialog.
 * Some tests set form values back at the end so that later tests begin from the same state.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using static Pictus.Tests.FormTests;
using Button = SPObjects.Button;
using CheckBox = SPObjects.CheckBox;
using GroupBox = SPObjects.GroupBox;
using TrackBar = SPObjects.TrackBar;

namespace Pictus.Tests
{
    /// <summary>
    /// The picture jobs, started from the window's controls as a user starts them.
    /// </summary>
    public class PictureJobTests
    {
        private static string TempPng(Color clr, int intWidth, int intHeight)
        {
            // The GUID in the name makes each call's file unique, so no two tests share a path.
            // The file is never deleted here.
            string strPath = Path.Combine(Path.GetTempPath(), "pictus_" + System.Guid.NewGuid().ToString("N") + ".png");
            Filled(intWidth, intHeight, clr).Save(strPath, System.Drawing.Imaging.ImageFormat.Png);
            return strPath;
        }

        private static void File_Load(string strPath)
        {
            // GetMethod returns null if the private method is renamed or its parameters change,
            // and the Invoke on that null then throws a NullReferenceException.
            typeof(formPictus).GetMethod("File_Load", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Ui.Form, new object[] { strPath });
        }

        private static string Heading
        {
            // Uses the first Label among the container's elements, trimmed. First throws if the
            // container holds no Label at all.
            get { return Container.lstElements.Select(e => e.obj).OfType<SPObjects.Label>().First().Text.Trim(); }
        }

        /// <summary>
        /// File > New drops any selection a test before left; then the picture is bmp.
        /// </summary>
        private static void Start(Bitmap bmp)
        {
            Click(Element<Button>(Open(enuControlButtons.File), "New"));
            CloseGroups();
            // At index 2 a picture shows at its own pixel size. A 40x30 file gives a 40x30
            // Picture, and the zoom test starts from this index with a 20x20 picture.
            Ui.Form.ZoomIndex = 2;
            Ui.Form.Image_Edit = bmp;
        }

        [Fact]
        public void File_New_makes_a_white_250x250_picture_with_an_empty_heading()
        {
            Ui.Run(() =>
            {
                Start(Filled(20, 30, Color.Red));
                // A file name is set before New, so the empty heading afterwards shows that New
                // cleared it.
                Ui.Form.Filename = "x.png";
                Click(Element<Button>(Open(enuControlButtons.File), "New"));
                // New drops the 20x30 red start picture for a 250x250 white one. Pixel (100,100)
                // lies well inside it.
                Assert.Equal(new Size(250, 250), Ui.Form.Image_Edit.Size);
                Assert.Equal(Color.White.ToArgb(), Ui.Form.Image_Edit.GetPixel(100, 100).ToArgb());
                Assert.Equal("", Heading);
            });
        }

        [Fact]
        public void File_Load_shows_the_file_and_its_message_for_two_seconds_then_its_name()
        {
            // The file is 40x30 blue while the start picture is 20x30 red, so a changed size
            // proves that the file was loaded.
            string strPath = TempPng(Color.Blue, 40, 30);
            Ui.Run(() =>
            {
                Start(Filled(20, 30, Color.Red));
                File_Load(strPath);
                Assert.Equal(new Size(40, 30), Ui.Form.Image_Edit.Size);
                Assert.Equal(new Size(40, 30), Picture.Size);
                Assert.Equal(strPath, Ui.Form.Filename);
                // Right after loading, the heading is the path followed by " Loaded...".
                Assert.Equal(strPath + " Loaded...", Heading);
            });
            // 2300 is 300 ms past the two seconds the test name gives for the load message. After
            // it, the heading must hold only the path.
            Ui.Wait(2300);
            Assert.Equal(strPath, Ui.Run(() => Heading));
        }

        [Fact]
        public void File_Save_writes_the_picture_and_with_Fast_Load_loads_the_next_file()
        {
            // The first file is overwritten by Save; the second is queued as the next file for
            // Fast Load.
            string strFirst = TempPng(Color.Blue, 40, 30);
            string strNext = TempPng(Color.Green, 10, 10);
            Ui.Run(() =>
            {
                File_Load(strFirst);
                // A red picture of the same size replaces the loaded blue one, so the saved file
                // can be told apart from what was on disk.
                Ui.Form.Image_Edit = Filled(40, 30, Color.Red);
                GroupBox grbFile = Open(enuControlButtons.File);
                Click(Element<Button>(grbFile, "Save"));
                // Reading the file back: red at (5,5) proves that Save wrote to the loaded file's
                // own path. The using releases the lock that a Bitmap made from a file keeps, so
                // later saves can write to it.
                using (Bitmap bmp = new Bitmap(strFirst))
                    Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(5, 5).ToArgb());

                // The next file name is put straight into the private list. With Fast Load
                // checked, the Save below must then open strNext.
                typeof(formPictus).GetField("lstFilenames", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Ui.Form, new System.Collections.Generic.List<string> { strNext });
                CheckBox chxFastLoad = Element<CheckBox>(grbFile, "Fast Load");
                chxFastLoad.Checked = true;
                Click(Element<Button>(grbFile, "Save"));
                // Unchecking right away keeps later Save clicks on this shared form from loading a
                // next file.
                chxFastLoad.Checked = false;
                Assert.Equal(strNext, Ui.Form.Filename);
                Assert.Equal(new Size(10, 10), Ui.Form.Image_Edit.Size);
            });
        }

        [Fact]
        public void File_Save_of_a_new_picture_shows_why_it_failed_and_Save_As_makes_Save_write_the_new_file()
        {
            string strFirst = TempPng(Color.Blue, 40, 30);
            // Path for Save As. The file does not exist beforehand, so the green read-back below
            // can only come from this test.
            string strAs = Path.Combine(Path.GetTempPath(), "pictusSaveAs" + System.Guid.NewGuid().ToString("N") + ".png");
            Ui.Run(() =>
            {
                Start(Filled(20, 30, Color.Red));
                // After New there is no file name, so Save fails. The heading then starts with
                // "Save: " followed by the reason.
                Click(Element<Button>(Open(enuControlButtons.File), "Save"));
                Assert.StartsWith("Save: ", Heading);

                File_Load(strFirst);
                // the name is typed into the dialog once it is up, then its Save button is pressed
                Timer tmr = new Timer { Interval = 1000 };
                // The first tick types the path into the dialog. The next tick, one second later,
                // stops the timer and presses the dialog's accept button.
                int intTicks = 0;
                tmr.Tick += (s, e) =>
                {
                    // The post-increment compares before counting up, so only the very first tick
                    // types.
                    if (intTicks++ == 0)
                        SendKeys.SendWait(strAs);
                    else
                    {
                        tmr.Stop();
                        Application.OpenForms.Cast<Form>().Last().AcceptButton.PerformClick();
                    }
                };
                // The timer starts before the click because the SaveAs click does not return until
                // the dialog closes. A Windows Forms timer still ticks inside the dialog's message
                // loop.
                tmr.Start();
                Click(Element<Button>(Open(enuControlButtons.File), "SaveAs"));
                Assert.Equal(strAs, Ui.Form.Filename);
                // The saved message has two spaces before "saved...".
                Assert.Equal(strAs + "  saved...", Heading);
                // From here Save must write to the Save As name. The first file stays blue, which
                // is checked below.
                Ui.Form.Image_Edit = Filled(40, 30, Color.Green);
                Click(Element<Button>(Open(enuControlButtons.File), "Save"));
                using (Bitmap bmp = new Bitmap(strAs))
                    Assert.Equal(Color.Green.ToArgb(), bmp.GetPixel(5, 5).ToArgb());
                using (Bitmap bmp = new Bitmap(strFirst))
                    Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(5, 5).ToArgb());
            });
        }

        /// <summary>
        /// A black square frame from (5,5) to (14,14) on white, a grey pixel inside it.
        /// </summary>
        private static Bitmap Square()
        {
            // DrawRectangle with width 9 covers x = 5 to 14 inclusive, so the frame spans pixels
            // 5..14 on both axes. (10,10) lies inside it.
            Bitmap bmp = Filled(20, 20, Color.White);
            using (Graphics gfx = Graphics.FromImage(bmp))
                gfx.DrawRectangle(Pens.Black, 5, 5, 9, 9);
            bmp.SetPixel(10, 10, Color.Gray);
            return bmp;
        }

        private static void Seed(GroupBox grbFloodFill, Point pt)
        {
            // Seed is pressed first, and the next click on the picture gives the start point of
            // the fill.
            Click(Element<Button>(grbFloodFill, "Seed"));
            ClickAt(pt, Picture);
        }

        [Fact]
        public void FloodFill_fills_from_the_seed_up_to_the_border_colour()
        {
            Ui.Run(() =>
            {
                Start(Square());
                GroupBox grbFloodFill = Open(enuControlButtons.FloodFill);
                // the left half of Border Color, then the picture: the border takes that pixel's colour
                ClickAt(new Point(2, 2), Element<Button>(grbFloodFill, "Border Color"));
                // (5,5) is the frame's corner, so the border colour becomes black.
                ClickAt(new Point(5, 5), Picture);
                Assert.Equal(Color.Black.ToArgb(), Ui.Form.Color_Border.ToArgb());
                Assert.Equal(Color.Black.ToArgb(), Element<Button>(grbFloodFill, "Border Color").BackColor.ToArgb());
                Ui.Form.Color_Fill = Color.Red;
                // (7,8) lies inside the frame. The asserts show that the fill also covers the grey
                // pixel at (10,10), keeps the black frame at (5,5) and leaves white outside at
                // (2,2).
                Seed(grbFloodFill, new Point(7, 8));
                Bitmap bmp = Ui.Form.Image_Edit;
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(7, 8).ToArgb());
                Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(10, 10).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(5, 5).ToArgb());
                Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(2, 2).ToArgb());
            });
        }

        [Fact]
        public void FloodFill_Same_Color_stops_at_other_colours_and_Edge_Only_fills_along_the_border()
        {
            Ui.Run(() =>
            {
                Start(Square());
                GroupBox grbFloodFill = Open(enuControlButtons.FloodFill);
                // The colours are set directly here instead of being picked from the picture.
                Ui.Form.Color_Border = Color.Black;
                Ui.Form.Color_Fill = Color.Red;
                CheckBox chxSameColor = Element<CheckBox>(grbFloodFill, "Same Color");
                // Same Color is switched on only for this seed and off again after it. Grey
                // (10,10) then stays grey, because only pixels with the seed's white are filled.
                Click(chxSameColor);
                Seed(grbFloodFill, new Point(7, 8));
                Click(chxSameColor);
                Assert.Equal(Color.Red.ToArgb(), Ui.Form.Image_Edit.GetPixel(7, 8).ToArgb());
                Assert.Equal(Color.Gray.ToArgb(), Ui.Form.Image_Edit.GetPixel(10, 10).ToArgb());

                // A fresh square is needed, because the first fill already turned the inside red.
                Start(Square());
                grbFloodFill = Open(enuControlButtons.FloodFill);
                CheckBox chxEdge = Element<CheckBox>(grbFloodFill, "Edge Only");
                // With Edge Only, (6,8), right next to the frame's left side at x = 5, turns red.
                // (8,8), further in, stays white.
                Click(chxEdge);
                Seed(grbFloodFill, new Point(7, 8));
                Click(chxEdge);
                Assert.Equal(Color.Red.ToArgb(), Ui.Form.Image_Edit.GetPixel(6, 8).ToArgb());
                Assert.Equal(Color.White.ToArgb(), Ui.Form.Image_Edit.GetPixel(8, 8).ToArgb());
            });
        }

        private static TrackBar[] Bars(GroupBox grbForceColor)
        {
            // The bars come in list order. The sample test shows that bars 1 to 3 take a pixel's
            // red, green and blue.
            return grbForceColor.cEle.lstEle.lst.Select(e => e.obj).OfType<TrackBar>().ToArray();
        }

        [Fact]
        public void ForceColor_Go_adds_or_subtracts_each_bar_within_0_to_255()
        {
            Ui.Run(() =>
            {
                Bitmap bmp = Filled(4, 4, Color.FromArgb(5, 100, 200));
                bmp.SetPixel(1, 1, Color.FromArgb(250, 200, 0));
                Start(bmp);
                GroupBox grbForceColor = Open(enuControlButtons.ForceColor);
                TrackBar[] trb = Bars(grbForceColor);
                CheckBox[] chx = grbForceColor.cEle.lstEle.lst.Select(e => e.obj).OfType<CheckBox>().ToArray();
                // Bar 0 is set to 0 and its box cleared, so the expected colours below follow from
                // bars 1 and 2 alone.
                trb[0].Value = 0;
                if (chx[0].Checked)
                    Click(chx[0]);
                // The unchecked box 1 subtracts its bar: red 5 − 10 = −5 is held at 0, and 250 −
                // 10 = 240. Box 2, once clicked, shows "+ " and adds its bar: green 100 + 100 =
                // 200, and 200 + 100 = 300 is held at 255.
                trb[1].Value = 10;
                trb[2].Value = 100;
                Click(chx[2]);
                Assert.Equal("+ ", chx[2].Text);
                Click(Element<Button>(grbForceColor, "Go"));
                // Clicking box 2 again restores its earlier state, so later tests on this form see
                // it as found.
                Click(chx[2]);
                Assert.Equal(Color.FromArgb(0, 200, 200).ToArgb(), Ui.Form.Image_Edit.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.FromArgb(240, 255, 0).ToArgb(), Ui.Form.Image_Edit.GetPixel(1, 1).ToArgb());
            });
        }

        [Fact]
        public void ForceColor_Remove_buttons_lift_pure_black_and_white()
        {
            Ui.Run(() =>
            {
                Bitmap bmp = Filled(3, 1, Color.Black);
                bmp.SetPixel(1, 0, Color.White);
                // (0,0,1) is nearly black but not pure black. It checks that only exact black and
                // exact white are changed.
                bmp.SetPixel(2, 0, Color.FromArgb(0, 0, 1));
                Start(bmp);
                GroupBox grbForceColor = Open(enuControlButtons.ForceColor);
                Click(Element<Button>(grbForceColor, "Remove Black"));
                // Remove Black lifts (0,0,0) to (1,1,1) and leaves white as it is.
                Assert.Equal(Color.FromArgb(1, 1, 1).ToArgb(), Ui.Form.Image_Edit.GetPixel(0, 0).ToArgb());
                Assert.Equal(Color.White.ToArgb(), Ui.Form.Image_Edit.GetPixel(1, 0).ToArgb());
                Start(bmp);
                Click(Element<Button>(Open(enuControlButtons.ForceColor), "Remove BlackAndWhite"));
                Assert.Equal(Color.FromArgb(1, 1, 1).ToArgb(), Ui.Form.Image_Edit.GetPixel(0, 0).ToArgb());
                // Remove BlackAndWhite also lowers pure white to (254,254,254). (0,0,1) stays as
                // it was.
                Assert.Equal(Color.FromArgb(254, 254, 254).ToArgb(), Ui.Form.Image_Edit.GetPixel(1, 0).ToArgb());
                Assert.Equal(Color.FromArgb(0, 0, 1).ToArgb(), Ui.Form.Image_Edit.GetPixel(2, 0).ToArgb());
            });
        }

        [Fact]
        public void ForceColor_Sample_Color_sets_the_bars_to_the_clicked_pixel()
        {
            Ui.Run(() =>
            {
                Start(Filled(20, 20, Color.FromArgb(30, 60, 90)));
                GroupBox grbForceColor = Open(enuControlButtons.ForceColor);
                Click(Element<Button>(grbForceColor, "Sample Color"));
                // Sampling one pixel sets bars 1 to 3 and Color_ForceColor to its colour, here 30,
                // 60, 90.
                ClickAt(new Point(3, 3), Picture);
                TrackBar[] trb = Bars(grbForceColor);
                Assert.Equal(new[] { 30, 60, 90 }, new[] { trb[1].Value, trb[2].Value, trb[3].Value });
                Assert.Equal(Color.FromArgb(30, 60, 90).ToArgb(), Ui.Form.Color_ForceColor.ToArgb());
            });
        }

        [Fact]
        public void Transparent_Color_takes_the_clicked_colour_and_the_picture_shows_it_transparent()
        {
            Ui.Run(() =>
            {
                Bitmap bmp = Filled(20, 20, Color.White);
                bmp.SetPixel(4, 4, Color.FromArgb(9, 8, 7));
                Start(bmp);
                Button btnTransparent = Element<Button>(Open(enuControlButtons.Edit), "Transparent Color");
                // The left part of the button arms picking, as with Border Color. The next click
                // on the picture then chooses the colour.
                ClickAt(new Point(2, 2), btnTransparent);
                ClickAt(new Point(4, 4), Picture);
                Assert.Equal(Color.FromArgb(9, 8, 7).ToArgb(), Ui.Form.Color_Transparent.ToArgb());
                Assert.Equal(Color.FromArgb(9, 8, 7).ToArgb(), btnTransparent.BackColor.ToArgb());
                // The picture on screen shows the chosen colour with alpha 0 at (4,4).
                Assert.Equal(0, Picture.Image.GetPixel(4, 4).A);
                // None of this file's pictures contains (1,2,3), so later tests' pictures show
                // fully opaque.
                Ui.Form.Color_Transparent = Color.FromArgb(1, 2, 3);
            });
        }

        [Fact]
        public void The_wheel_over_Zoom_steps_the_zoom_and_a_zoomed_click_hits_the_right_pixel()
        {
            Ui.Run(() =>
            {
                Bitmap bmp = Filled(20, 20, Color.White);
                bmp.SetPixel(15, 3, Color.Blue);
                Start(bmp);
                SPObjects.Label lblZoom = Element<SPObjects.Label>(Open(enuControlButtons.Edit), "Zoom:");
                Point pt = Centre(lblZoom);
                // Each notch of +120 over the Zoom label raises the zoom index by one, so two
                // notches go from 2 to 4. At index 4 the 20x20 picture shows at 40x40, twice its
                // size.
                Container.Pic_MouseWheel(null, new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, 120));
                Container.Pic_MouseWheel(null, new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, 120));
                Assert.Equal(4, Ui.Form.ZoomIndex);
                Assert.Equal(new Size(40, 40), Picture.Size);
                ClickAt(new Point(2, 2), Element<Button>(Open(enuControlButtons.FloodFill), "Border Color"));
                // At double size, (31,7) maps to pixel (31/2, 7/2) = (15,3), which is the blue
                // pixel.
                ClickAt(new Point(31, 7), Picture);
                Assert.Equal(Color.Blue.ToArgb(), Ui.Form.Color_Border.ToArgb());
                // Edit is opened again so that the Zoom label is back under pt before scrolling
                // down.
                Open(enuControlButtons.Edit);
                // Eight notches down from 4 end at 0 and not below it. At index 0 the picture
                // shows at a quarter of its size: 20x20 becomes 5x5.
                for (int i = 0; i < 8; i++)
                    Container.Pic_MouseWheel(null, new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, -120));
                Assert.Equal(0, Ui.Form.ZoomIndex);
                Assert.Equal(new Size(5, 5), Picture.Size);
                // Resets the zoom to the index that Start uses.
                Ui.Form.ZoomIndex = 2;
            });
        }
    }
}
