/*
 * Reads named PNG images embedded in the assembly under the Pictus.Resources prefix and gives each
 * caller its own Bitmap copy.
 */
using System.Drawing;
using System.IO;

namespace Pictus.Properties
{
    /// <summary>
    /// The program's images, embedded from Pictus/Resources. The art is missing: each is a blank
    /// one-colour placeholder of the size the program expects.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// The copy is needed because GDI+ keeps a stream-based Bitmap tied to its stream; the copy
        /// stays valid after both are disposed. A name with no matching resource gives a null
        /// stream, and the Bitmap constructor then fails.
        /// </summary>
        private static Bitmap GetBitmap(string strName)
        {
            using (Stream stm = typeof(Resources).Assembly.GetManifestResourceStream("Pictus.Resources." + strName + ".png"))
            using (Bitmap bmp = new Bitmap(stm))
            {
                return new Bitmap(bmp);
            }
        }

        /// <summary>
        /// Each read of a property decodes the resource again and returns a new Bitmap that the
        /// caller owns.
        /// </summary>
        internal static Bitmap Handle_Dull { get { return GetBitmap("Handle_Dull"); } }
        internal static Bitmap Handle_Highlight { get { return GetBitmap("Handle_Highlight"); } }
        internal static Bitmap Button_File_Dull { get { return GetBitmap("Button_File_Dull"); } }
        internal static Bitmap Button_Edit_Dull { get { return GetBitmap("Button_Edit_Dull"); } }
        internal static Bitmap Button_FloodFill_Dull { get { return GetBitmap("Button_FloodFill_Dull"); } }
        internal static Bitmap Button_ForceColor_Dull { get { return GetBitmap("Button_ForceColor_Dull"); } }
        internal static Bitmap Cursor_eyeDropper_HOT { get { return GetBitmap("Cursor_eyeDropper_HOT"); } }
        internal static Bitmap Cursor_Rotate { get { return GetBitmap("Cursor_Rotate"); } }
    }
}
