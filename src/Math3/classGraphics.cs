using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
namespace Math3 {
    public class classGraphics {
        /// <summary>
        /// The whole source turned by fltDegrees (clockwise on screen) about its centre, on a
        /// transparent bitmap sized to the turned bounds. Each pixel takes its nearest source pixel,
        /// so quarter turns move pixels exactly.
        /// </summary>
        public static Bitmap Rotate(Bitmap bmpSource, float fltDegrees) {
            double dblRadians = fltDegrees * Math.PI / 180;
            double dblCos = Math.Cos(dblRadians);
            double dblSin = Math.Sin(dblRadians);
            int intWidth = (int)Math.Ceiling(Math.Abs(bmpSource.Width * dblCos) + Math.Abs(bmpSource.Height * dblSin) - 0.001);
            int intHeight = (int)Math.Ceiling(Math.Abs(bmpSource.Width * dblSin) + Math.Abs(bmpSource.Height * dblCos) - 0.001);
            Bitmap bmp = new Bitmap(Math.Max(intWidth, 1), Math.Max(intHeight, 1), PixelFormat.Format32bppArgb);
            for (int x = 0; x < bmp.Width; x++) {
                for (int y = 0; y < bmp.Height; y++) {
                    // turn the pixel's centre back onto the source
                    double dblX = x + 0.5 - bmp.Width / 2.0;
                    double dblY = y + 0.5 - bmp.Height / 2.0;
                    int intSourceX = (int)Math.Floor(dblX * dblCos + dblY * dblSin + bmpSource.Width / 2.0);
                    int intSourceY = (int)Math.Floor(-dblX * dblSin + dblY * dblCos + bmpSource.Height / 2.0);
                    if (intSourceX >= 0 && intSourceX < bmpSource.Width && intSourceY >= 0 && intSourceY < bmpSource.Height)
                        bmp.SetPixel(x, y, bmpSource.GetPixel(intSourceX, intSourceY));
                }
            }
            return bmp;
        }

        /// <summary>
        /// A bitmap the size of the first source. The full turn about ptSeed is split into one equal
        /// sector per source; each pixel is copied from the same position of its sector's source,
        /// and stays transparent where that source is smaller.
        /// </summary>
        public static Bitmap RotateSpiral(List<Bitmap> lstSource, Point ptSeed) {
            Bitmap bmp = new Bitmap(lstSource[0].Width, lstSource[0].Height, PixelFormat.Format32bppArgb);
            double dblSector = 2 * Math.PI / lstSource.Count;
            for (int x = 0; x < bmp.Width; x++) {
                for (int y = 0; y < bmp.Height; y++) {
                    double dblAngle = Math.Atan2(y - ptSeed.Y, x - ptSeed.X);
                    if (dblAngle < 0) dblAngle += 2 * Math.PI;
                    int intSource = Math.Min((int)(dblAngle / dblSector), lstSource.Count - 1);
                    Bitmap bmpSource = lstSource[intSource];
                    if (x < bmpSource.Width && y < bmpSource.Height)
                        bmp.SetPixel(x, y, bmpSource.GetPixel(x, y));
                }
            }
            return bmp;
        }
    }
}
