/*
 * Drives ObdeRen and IPTools forms and panels the way a user does. Shown brings a form to the
 * front, Type sends keys to the focused box, Raise calls a control's protected On method through
 * reflection, and Escape calls OnKeyDown directly. The tests check the value each dialog or box
 * keeps after typing, wheel steps, clamping and refused characters, and the DialogResult it ends
 * with. Two tests need no window: classIconMaker's icon file is read back, and Math3.Xml_Rec
 * writes a rectangle to XML and reads it back.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using IPTools;
using Math3;
using ObdeRen;
using Xunit;
using static Pictus.Tests.FormTests;

namespace Pictus.Tests
{
    /// <summary>
    /// ObdeRen's dialogs and panels, shown and typed into as a user would (SendKeys goes to the
    /// focused box; a key's character arrives after later keys' KeyDown, so Enter is sent apart;
    /// Escape is raised on the box itself, as a sent Escape that disposes the form crashes Mono);
    /// Math3.Xml_Rec.
    /// </summary>
    public class ObdeRenTests
    {
        internal static T Shown<T>(T frm) where T : Form
        {
            // Show and Activate give the form keyboard focus so SendKeys reaches it; the pump lets
            // those messages be handled before typing.
            frm.Show();
            frm.Activate();
            Pump(300);
            return frm;
        }

        internal static void Type(string strKeys)
        {
            // SendWait returns once the keys are processed; the extra pump lets follow-up messages
            // arrive, such as the character that comes after KeyDown.
            SendKeys.SendWait(strKeys);
            Pump(100);
        }

        /// <summary>
        /// Raises a control's own mouse event, as the window system does.
        /// </summary>
        internal static void Raise(Control ctl, string strEvent, int intDelta = 0, MouseButtons eButton = MouseButtons.None)
        {
            // Looks up the protected On method by name; a name that matches no method leaves mi
            // null, and the next line throws.
            MethodInfo mi = typeof(Control).GetMethod("On" + strEvent, BindingFlags.NonPublic | BindingFlags.Instance);
            // Mouse methods get one click at (2,2) with intDelta as the wheel delta, where 120 is
            // one notch; the others get EventArgs.Empty.
            object e = mi.GetParameters()[0].ParameterType == typeof(MouseEventArgs) ? new MouseEventArgs(eButton, 1, 2, 2, intDelta) : EventArgs.Empty;
            // Invoke on the virtual base method still runs an override in the control's own type.
            mi.Invoke(ctl, new[] { e });
        }

        internal static void Escape(Control ctl)
        {
            // Only the control's own KeyDown handling sees this Escape; no key message goes
            // through the window system.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ctl, new object[] { new KeyEventArgs(Keys.Escape) });
        }

        private static T[] Boxes<T>(Control ctl) where T : Control
        {
            // Direct children only, in Controls order; the tests take index 0 as the X or width
            // box and index 1 as the Y or height box.
            return ctl.Controls.OfType<T>().ToArray();
        }

        [Fact]
        public void form_GetString_takes_the_text_with_Enter_and_runs_the_completion_handler()
        {
            Ui.Run(() =>
            {
                bool bolCompleted = false;
                // The third argument is the completion handler; the flag shows that it ran.
                form_GetString frm = new form_GetString("Name", SystemFonts.DefaultFont, (s, e) => bolCompleted = true);
                // With QuitAfterEnter, Enter also closes and disposes the form, as the IsDisposed
                // check confirms.
                frm.QuitAfterEnter = true;
                Shown(frm);
                Type("hello");
                Type("{ENTER}");
                Assert.Equal("hello", frm.Text_Input);
                Assert.Equal(DialogResult.OK, frm.DialogResult);
                Assert.True(bolCompleted);
                Assert.True(frm.IsDisposed);
            });
        }

        [Fact]
        public void form_GetString_AlphaNumeric_takes_only_the_allowed_characters()
        {
            Ui.Run(() =>
            {
                form_GetString_AlphaNumeric frm = new form_GetString_AlphaNumeric("Code", SystemFonts.DefaultFont);
                // Only a, b and c are allowed, so typing axb!c keeps abc: x and ! are dropped.
                frm.CharAllowed = "abc";
                frm.QuitAfterEnter = true;
                Shown(frm);
                Type("axb!c");
                Type("{ENTER}");
                Assert.Equal("abc", frm.strText_Input);
                Assert.Equal(DialogResult.OK, frm.DialogResult);
            });
        }

        [Fact]
        public void form_GetInteger_steps_with_the_wheel_completes_with_Enter_and_cancels_with_Escape()
        {
            Ui.Run(() =>
            {
                form_GetInteger frm = Shown(new form_GetInteger("Count", 5));
                // The deltas are one notch and three notches, yet the value goes from 5 to 7, so
                // each wheel event steps by one whatever its delta.
                Raise(Boxes<TextBox>(frm)[0], "MouseWheel", 120);
                Raise(Boxes<TextBox>(frm)[0], "MouseWheel", 360);
                Assert.Equal(7, frm.Value);
                Type("{ENTER}");
                Assert.Equal(DialogResult.OK, frm.DialogResult);
                Assert.Equal(7, frm.Value);

                form_GetInteger frmTyped = Shown(new form_GetInteger("Count", 0));
                // Starting from 0, the keys minus, 1 and 7, each sent on its own, build -17.
                Type("-");
                Type("1");
                Type("7");
                Type("{ENTER}");
                Assert.Equal(-17, frmTyped.Value);

                form_GetInteger frmCancel = Shown(new form_GetInteger("Count", 5));
                Escape(Boxes<TextBox>(frmCancel)[0]);
                Assert.Equal(DialogResult.Cancel, frmCancel.DialogResult);
            });
        }

        [Fact]
        public void form_GetPoint_reports_each_typed_or_wheeled_change_and_completes_with_the_point()
        {
            Ui.Run(() =>
            {
                form_GetPoint frm = Shown(new form_GetPoint("Where", new Point(0, 0)));
                int intChanges = 0;
                frm._event_ValueChanged = (s, e) => intChanges++;
                Boxes<TextBox>(frm)[0].Focus();
                // End puts the caret after the existing 0, so the box reads 07, which is 7; the Y
                // box gets 9 the same way. One wheel notch on X then gives (8,9).
                Type("{END}7");
                Boxes<TextBox>(frm)[1].Focus();
                Type("{END}9");
                Assert.True(intChanges > 0);
                intChanges = 0;
                Raise(Boxes<TextBox>(frm)[0], "MouseWheel", 120);
                Assert.Equal(new Point(8, 9), frm.Value);
                // Exactly one change is reported for one wheel event.
                Assert.Equal(1, intChanges);
                Type("{ENTER}");
                Assert.Equal(new Point(8, 9), frm.Value);
                Assert.Equal(DialogResult.OK, frm.DialogResult);
            });
        }

        [Fact]
        public void formGetDouble_PopUp_returns_the_typed_factor_or_cancels_or_closes_when_left()
        {
            Ui.Run(() =>
            {
                formGetDouble_PopUp frm = Shown(new formGetDouble_PopUp("Factor"));
                // The culture's own decimal separator is typed, so the text parses as 2.5 in any
                // locale.
                Type("2" + System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator + "5");
                Type("{ENTER}");
                Assert.Equal(DialogResult.OK, frm.DialogResult);
                Assert.Equal(2.5, frm.Factor);

                formGetDouble_PopUp frmCancel = Shown(new formGetDouble_PopUp("Factor"));
                Escape(Boxes<TextBox>(frmCancel)[0]);
                Assert.Equal(DialogResult.Cancel, frmCancel.DialogResult);

                formGetDouble_PopUp frmLeft = Shown(new formGetDouble_PopUp("Factor"));
                // The real cursor is placed 50 pixels past the form's bottom right corner before
                // MouseLeave, so the pointer really is outside when the event arrives; the form
                // then cancels and hides.
                Cursor.Position = new Point(frmLeft.Right + 50, frmLeft.Bottom + 50);
                Raise(frmLeft, "MouseLeave");
                Assert.Equal(DialogResult.Cancel, frmLeft.DialogResult);
                Assert.False(frmLeft.Visible);
            });
        }

        [Fact]
        public void formGetDouble_PopUp_keeps_Factor_within_Min_and_Max_set_or_typed()
        {
            Ui.Run(() =>
            {
                formGetDouble_PopUp frm = new formGetDouble_PopUp("Factor");
                frm.Factor_Min = 0;
                frm.Factor_Max = 10;
                // A Max of -1, below Min 0, is expected to be refused: Factor 20 still clamps to
                // 10, and -5 clamps to 0.
                frm.Factor_Max = -1;
                frm.Factor = 20;
                Assert.Equal(10, frm.Factor);
                frm.Factor = -5;
                Assert.Equal(0, frm.Factor);
                Shown(frm);
                // The typed 25 is clamped to 10 as well when Enter completes.
                Type("25");
                Type("{ENTER}");
                Assert.Equal(10, frm.Factor);
            });
        }

        [Fact]
        public void The_point_size_and_rectangle_panels_follow_typing_and_the_wheel_and_write_a_set_Value()
        {
            Ui.Run(() =>
            {
                int intChanges = 0;
                panelGetPoint pnlPoint = new panelGetPoint("Point", new Point(1, 2));
                pnlPoint.event_ValueChanged = (s, e) => intChanges++;
                // Setting Text directly triggers the box's change handling without focus or keys.
                // A wheel delta of -120 then steps Y from 2 to 1.
                Boxes<TextBox>(pnlPoint)[0].Text = "15";
                Raise(Boxes<TextBox>(pnlPoint)[1], "MouseWheel", -120);
                Assert.Equal(new Point(15, 1), pnlPoint.Value);
                Assert.True(intChanges >= 2);
                pnlPoint.Value = new Point(4, 5);
                // Setting Value writes both numbers back into the boxes.
                Assert.Equal(new[] { "4", "5" }, Boxes<TextBox>(pnlPoint).Select(t => t.Text));

                panelGetSize pnlSize = new panelGetSize("Size", new Size(3, 4));
                intChanges = 0;
                pnlSize.event_ValueChanged = (s, e) => intChanges++;
                Boxes<TextBox>(pnlSize)[1].Text = "40";
                // The height box was set to 40, and one wheel notch on the width box steps 3 to 4.
                Raise(Boxes<TextBox>(pnlSize)[0], "MouseWheel", 120);
                Assert.Equal(new Size(4, 40), pnlSize.Value);
                Assert.True(intChanges >= 2);
                pnlSize.Value = new Size(7, 8);
                Assert.Equal(new[] { "7", "8" }, Boxes<TextBox>(pnlSize).Select(t => t.Text));

                panelGetRectangle pnlRectangle = new panelGetRectangle("Rectangle");
                intChanges = 0;
                pnlRectangle.eventValueChanged = (s, e) => intChanges++;
                pnlRectangle.rec = new Rectangle(1, 2, 3, 4);
                // The rectangle panel holds a panelGetSize whose first box is the width, so 30
                // replaces width 3 and the location stays (1,2).
                Boxes<TextBox>(Boxes<panelGetSize>(pnlRectangle)[0])[0].Text = "30";
                Assert.Equal(new Rectangle(1, 2, 30, 4), pnlRectangle.rec);
                Assert.True(intChanges >= 1);
            });
        }

        [Fact]
        public void panel_Cartesian_Integer_Input_clamps_to_Min_and_Max_reads_an_empty_box_as_0_and_waits_on_a_lone_minus()
        {
            Ui.Run(() =>
            {
                panel_Cartesian_Integer_Input pnl = new panel_Cartesian_Integer_Input();
                int intChanges = 0;
                pnl.event_ValueChanged = (s, e) => intChanges++;
                // The limits are set before any text, so every value that follows is clamped.
                pnl.Min_X = 0;
                pnl.Max_X = 100;
                pnl.Min_Y = -10;
                pnl.Max_Y = 10;
                TextBox[] txt = Boxes<TextBox>(pnl);
                // 150 clamps to 100 and -20 to -10, and the clamped values are written back into
                // the boxes.
                txt[0].Text = "150";
                txt[1].Text = "-20";
                Assert.Equal(new Point(100, -10), new Point(pnl.X, pnl.Y));
                Assert.Equal(new[] { "100", "-10" }, txt.Select(t => t.Text));
                txt[1].Text = "";
                Assert.Equal(0, pnl.Y);
                Assert.Equal("0", txt[1].Text);
                // X to 100, Y to -10 and Y back to 0 each count as a change.
                Assert.True(intChanges >= 3);

                Form frm = new Form();
                frm.Controls.Add(pnl);
                Shown(frm);
                txt[0].Focus();
                // Selecting all lets the typed minus replace 100.
                txt[0].SelectAll();
                Type("-");
                // A lone minus stays in the box while X keeps 100 until a digit follows.
                Assert.Equal("-", txt[0].Text);
                Assert.Equal(100, pnl.X);
                txt[0].Text = "0";
                // From 0, End and then 42 give 042, which reads as 42.
                Type("{END}42");
                Assert.Equal(42, pnl.X);
                frm.Dispose();
            });
        }

        [Fact]
        public void classLabelButton_highlights_toggles_cycles_its_texts_and_opens_its_menu_on_a_left_click()
        {
            Ui.Run(() =>
            {
                // The label starts in the form's colours, and hovering is expected to swap them:
                // white text on black.
                Form frm = new Form { BackColor = Color.White, ForeColor = Color.Black };
                classLabelButton lbtn = new classLabelButton();
                frm.Controls.Add(lbtn);
                lbtn.lstText = new System.Collections.Generic.List<string> { "one", "two" };
                lbtn.CanBeToggled = true;
                Raise(lbtn, "MouseEnter");
                Assert.Equal(Color.White, lbtn.ForeColor);
                Assert.Equal(Color.Black, lbtn.BackColor);
                // A right click toggles the label and moves to the next text. After leaving, the
                // background is expected to stay black while toggled.
                Raise(lbtn, "MouseClick", 0, MouseButtons.Right);
                Raise(lbtn, "MouseLeave");
                Assert.True(lbtn.Toggled);
                Assert.Equal("two", lbtn.Text);
                Assert.Equal(Color.Black, lbtn.BackColor);

                bool bolShown = false;
                lbtn.ContextMenu = new ContextMenu(new[] { new MenuItem("item") });
                // The Popup handler records that the menu opened and disposes it, so no menu stays
                // open during the test.
                lbtn.ContextMenu.Popup += (s, e) => { bolShown = true; lbtn.ContextMenu.Dispose(); };
                lbtn.ContextMenuVisibleOnLeftClick = true;
                // With ContextMenuVisibleOnLeftClick, a left click opens the menu. As asserted, it
                // also wraps the two-entry text list back to one and clears the toggle.
                Raise(lbtn, "MouseClick", 0, MouseButtons.Left);
                Assert.True(bolShown);
                Assert.Equal("one", lbtn.Text);
                Assert.False(lbtn.Toggled);

                // the menu opens at the pointer, relative to the label, wherever the window is
                frm.Location = new Point(200, 150);
                lbtn.Location = new Point(20, 10);
                Shown(frm);
                // The cursor sits at (5,6) inside the label, in screen terms; MouseRelTo must
                // remove both the window's offset and the label's offset.
                Cursor.Position = lbtn.PointToScreen(new Point(5, 6));
                Assert.Equal(new Point(5, 6), classMouseOnControl.MouseRelTo(lbtn));
                frm.Dispose();
            });
        }

        [Fact]
        public void classIconMaker_writes_a_256x256_PNG_icon_and_gives_the_arrow_cursor_under_Mono()
        {
            // A new Guid in the name gives each run its own temp file.
            string strPath = Path.Combine(Path.GetTempPath(), "pictus_icon_" + Guid.NewGuid().ToString("N") + ".ico");
            classIconMaker.SaveAsIcon(Filled(32, 16, Color.Red), strPath);
            byte[] bytes = File.ReadAllBytes(strPath);
            Assert.Equal(new byte[] { 0, 0, 1, 0, 1, 0, 0, 0, 0, 0, 1, 0, 32, 0 }, bytes.Take(14));
            Assert.Equal(bytes.Length - 22, BitConverter.ToInt32(bytes, 14));
            Assert.Equal(22, BitConverter.ToInt32(bytes, 18));
            // The data after the first 22 bytes is read as an image and is 256x256, though the
            // source bitmap was 32x16.
            using (Bitmap bmp = new Bitmap(new MemoryStream(bytes, 22, bytes.Length - 22)))
                Assert.Equal(new Size(256, 256), bmp.Size);
            // The cursor is compared by reference: under Mono, BitmapToCursor returns the shared
            // Arrow cursor itself.
            Assert.Same(Cursors.Arrow, classIconMaker.BitmapToCursor(Filled(32, 32, Color.Red), 0, 14));
        }

        [Fact]
        public void Xml_Rec_reads_back_the_rectangle_it_wrote_with_or_without_a_title()
        {
            // A titled node and an untitled one must both come back as the same rectangle; the
            // negative x checks that signed values survive.
            foreach (string strTitle in new[] { "area", "" })
            {
                XmlDocument xDoc = new XmlDocument();
                // The node becomes the document's root. The XML is then reparsed from OuterXml, so
                // Xml_Get reads parsed text rather than the node that was built in memory.
                xDoc.AppendChild(Xml_Rec.XML_GetNode(ref xDoc, new Rectangle(-3, 4, 50, 60), strTitle));
                XmlDocument xDocRead = new XmlDocument();
                xDocRead.LoadXml(xDoc.OuterXml);
                XmlNode xNode = xDocRead.DocumentElement;
                Assert.Equal(new Rectangle(-3, 4, 50, 60), Xml_Rec.Xml_Get(ref xNode));
            }
        }

        [Fact]
        public void The_IPTools_boxes_refuse_what_they_do_not_take()
        {
            Ui.Run(() =>
            {
                Form frm = new Form();
                textBox_NumericInput_Integer txtInteger = new textBox_NumericInput_Integer();
                textBox_NumericInput_Double txtDouble = new textBox_NumericInput_Double();
                // This box takes only the characters x and y.
                textBox_AlphaNumeric txtAlpha = new textBox_AlphaNumeric { CharAllowed = "xy" };
                frm.Controls.AddRange(new Control[] { txtInteger, txtDouble, txtAlpha });
                Shown(frm);
                int intChanges = 0;
                txtInteger.eventValueChanged = (s, e) => intChanges++;
                txtInteger.Focus();
                // Typing -1a2-: the letter and the second minus are refused, leaving -12.
                Type("-1a2-");
                Assert.Equal("-12", txtInteger.Text);
                Assert.Equal(-12, txtInteger.Value);
                // "-" reads as 0, no change from the start; "-1" and "-12" are changes
                Assert.Equal(2, intChanges);
                string strSeparator = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                txtDouble.Focus();
                // Typing -1, the separator and 5 gives -1.5; the e, the second separator and the
                // trailing minus are refused.
                Type("-1" + strSeparator + "5e" + strSeparator + "-");
                Assert.Equal(-1.5, txtDouble.Value);
                txtAlpha.Focus();
                // a and the uppercase Y are refused, so only x and y remain.
                Type("xaYy");
                Assert.Equal("xy", txtAlpha.Text);
                frm.Dispose();
            });
        }
    }
}
