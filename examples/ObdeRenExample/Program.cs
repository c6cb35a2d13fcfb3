/*
 * Demonstrates ObdeRen's input dialogs and panels in a fixed order, printing each DialogResult and
 * entered value to the console. Each modal dialog is shown in turn, and then Panels shows one form
 * of panels and hands its rectangle back to Main. That rectangle is written as an "area" node to
 * an XML file in the temp folder with Xml_Rec, loaded from disk into a fresh XmlDocument and read
 * back, so the printed pair shows the round trip. Last, a red circle drawn on a 32 by 32 bitmap is
 * saved as an icon beside the XML, and its size in bytes is printed.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Math3;
using ObdeRen;

namespace ObdeRenExample
{
    /// <summary>
    /// A short tour of ObdeRen's dialogs and panels: each dialog opens in turn, then a form with
    /// the panels and a classLabelButton; it prints what the user entered, writes the rectangle
    /// entered in the panelGetRectangle to an XML file with Math3.Xml_Rec, reads it back from
    /// that file and saves an icon beside it.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// WinForms needs the UI thread in a single-threaded apartment for its dialogs.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // This must run before any control is created, or those controls miss the themed look.
            Application.EnableVisualStyles();

            form_GetString frmString = new form_GetString("form_GetString: type, then Enter", SystemFonts.DefaultFont);
            frmString.QuitAfterEnter = true;
            // The concatenation runs left to right, so ShowDialog returns before Text_Input is
            // read, and the value printed is the one left when the dialog closed.
            Print("form_GetString " + frmString.ShowDialog() + " \"" + frmString.Text_Input + "\"");

            form_GetString_AlphaNumeric frmAlphaNumeric = new form_GetString_AlphaNumeric("form_GetString_AlphaNumeric: letters, digits, _ and space", SystemFonts.DefaultFont);
            // The dialog's own default character set is put in place before it is shown; the
            // prompt names what that set is meant to hold.
            frmAlphaNumeric.CharAllowed = frmAlphaNumeric.CharAllowed_default;
            frmAlphaNumeric.QuitAfterEnter = true;
            Print("form_GetString_AlphaNumeric " + frmAlphaNumeric.ShowDialog() + " \"" + frmAlphaNumeric.Text_Input + "\"");

            form_GetInteger frmInteger = new form_GetInteger("form_GetInteger: a whole number, the wheel steps it", 0);
            Print("form_GetInteger " + frmInteger.ShowDialog() + " " + frmInteger.Value);

            form_GetPoint frmPoint = new form_GetPoint("form_GetPoint: X and Y", new Point(0, 0));
            Print("form_GetPoint " + frmPoint.ShowDialog() + " " + frmPoint.Value);

            // The object initializer assigns the bounds after construction but before ShowDialog,
            // so the dialog already holds them when it opens.
            formGetDouble_PopUp frmDouble = new formGetDouble_PopUp("formGetDouble_PopUp: a factor from 0 to 10 ") { Factor_Min = 0, Factor_Max = 10 };
            Print("formGetDouble_PopUp " + frmDouble.ShowDialog() + " " + frmDouble.Factor);

            // This blocks until the user closes the panels form.
            Rectangle rec = Panels();

            // The file names in the temp folder are fixed, so each run overwrites the files of the
            // last one.
            string strXml = Path.Combine(Path.GetTempPath(), "ObdeRenExample.xml");
            XmlDocument xDoc = new XmlDocument();
            // The node becomes the document element; an XmlDocument holds only one, so appending a
            // second element would throw.
            xDoc.AppendChild(Xml_Rec.XML_GetNode(ref xDoc, rec, "area"));
            xDoc.Save(strXml);
            // A separate document loaded from disk, so the value printed has passed through the
            // saved file and not just the in-memory node.
            XmlDocument xDocRead = new XmlDocument();
            xDocRead.Load(strXml);
            // Xml_Get takes its node by ref, which needs a variable, so the element is held in a
            // local first.
            XmlNode xNode = xDocRead.DocumentElement;
            Print("Xml_Rec " + rec + " written to " + strXml + " reads back as " + Xml_Rec.Xml_Get(ref xNode));

            string strIcon = Path.Combine(Path.GetTempPath(), "ObdeRenExample.ico");
            using (Bitmap bmp = new Bitmap(32, 32))
            {
                // The Graphics is disposed before SaveAsIcon, so the drawing is complete when the
                // bitmap is saved; pixels outside the ellipse keep the new bitmap's transparent
                // fill.
                using (Graphics gfx = Graphics.FromImage(bmp))
                    gfx.FillEllipse(Brushes.Red, 0, 0, 32, 32);
                classIconMaker.SaveAsIcon(bmp, strIcon);
            }
            // FileInfo reads the file only after SaveAsIcon has returned, so the length is that of
            // the saved icon.
            Print("classIconMaker.SaveAsIcon " + strIcon + " " + new FileInfo(strIcon).Length + " bytes");
        }

        /// <summary>
        /// The panels and a classLabelButton on one form; their values are printed when it closes,
        /// and the panelGetRectangle's rectangle is returned.
        /// </summary>
        private static Rectangle Panels()
        {
            Form frm = new Form { Text = "ObdeRen panels: edit, then close", Size = new Size(420, 330), BackColor = Color.White, ForeColor = Color.Black };
            panelGetPoint pnlPoint = new panelGetPoint("panelGetPoint", new Point(1, 2)) { Location = new Point(5, 5), Width = 180 };
            panelGetSize pnlSize = new panelGetSize("panelGetSize", new Size(3, 4)) { Location = new Point(200, 5), Width = 180 };
            panelGetRectangle pnlRectangle = new panelGetRectangle("panelGetRectangle") { Location = new Point(5, 110), Width = 380 };
            // Both coordinates are bounded to 0..100 through the initializer, as the title tells
            // the user.
            panel_Cartesian_Integer_Input pnlCartesian = new panel_Cartesian_Integer_Input { Title_AutoSize = true, Title = "panel_Cartesian_Integer_Input 0..100", Location = new Point(5, 200), Min_X = 0, Max_X = 100, Min_Y = 0, Max_Y = 100 };
            classLabelButton lbtn = new classLabelButton { Location = new Point(5, 240), AutoSize = true, CanBeToggled = true };
            lbtn.lstText = new System.Collections.Generic.List<string> { "classLabelButton: one", "classLabelButton: two", "classLabelButton: three" };
            frm.Controls.AddRange(new Control[] { pnlPoint, pnlSize, pnlRectangle, pnlCartesian, lbtn });
            // The handlers are assigned, not added with +=, so each one replaces whatever handler
            // the panel held.
            pnlPoint.event_ValueChanged = (s, e) => Print("panelGetPoint changed " + pnlPoint.Value);
            pnlSize.event_ValueChanged = (s, e) => Print("panelGetSize changed " + pnlSize.Value);
            pnlRectangle.eventValueChanged = (s, e) => Print("panelGetRectangle changed " + pnlRectangle.rec);
            pnlCartesian.event_ValueChanged = (s, e) => Print("panel_Cartesian_Integer_Input changed (" + pnlCartesian.X + "," + pnlCartesian.Y + ")");
            // MouseClick, not Click: it runs after the button's own MouseClick has toggled it and
            // moved to its next text.
            lbtn.MouseClick += (s, e) => Print("classLabelButton \"" + lbtn.Text + "\" toggled " + lbtn.Toggled);
            // A form shown with ShowDialog is hidden on close, not disposed, so the panels can
            // still be read below.
            frm.ShowDialog();
            Print("panels " + pnlPoint.Value + " " + pnlSize.Value + " " + pnlRectangle.rec + " (" + pnlCartesian.X + "," + pnlCartesian.Y + ")");
            return pnlRectangle.rec;
        }

        /// <summary>
        /// Flushing after every line makes the output appear at once, even when the console is
        /// redirected.
        /// </summary>
        private static void Print(string strLine)
        {
            Console.WriteLine(strLine);
            Console.Out.Flush();
        }
    }
}
