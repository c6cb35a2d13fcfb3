/*
 * Checks three Math3 routines on small inputs built by hand: a rotation by 90, a spiral
 * composition of four sources around a centre, and a rectangle from two corners. Every pixel is
 * set by SetPixel or Clear, so each expected colour is known exactly.
 */
using System.Collections.Generic;
using System.Drawing;
using Math3;
using Xunit;

namespace Pictus.Tests
{
    public class Math3Tests
    {
        [Fact]
        public void Rotate_by_90_turns_a_4x2_image_into_a_2x4_one_with_its_pixels_moved()
        {
            Bitmap bmp = new Bitmap(4, 2);
            for (int x = 0; x < 4; x++)
                for (int y = 0; y < 2; y++)
                    bmp.SetPixel(x, y, Color.FromArgb(255, x * 50, y * 50, 0));
            Bitmap bmpTurned = classGraphics.Rotate(bmp, 90);
            Assert.Equal(new Size(2, 4), bmpTurned.Size);
            // clockwise on screen: the top left pixel goes to the top right
            Assert.Equal(bmp.GetPixel(0, 0), bmpTurned.GetPixel(1, 0));
            // Source (x,y) lands at (1 - y, x): (0,1) goes to (0,0), and (3,1) goes to (0,3).
            Assert.Equal(bmp.GetPixel(0, 1), bmpTurned.GetPixel(0, 0));
            Assert.Equal(bmp.GetPixel(3, 1), bmpTurned.GetPixel(0, 3));
        }

        [Fact]
        public void RotateSpiral_takes_each_pixel_from_the_source_of_its_sector()
        {
            List<Bitmap> lstSource = new List<Bitmap>();
            foreach (Color clr in new[] { Color.Red, Color.Green, Color.Blue, Color.Yellow })
            {
                // The fourth source, yellow, is only 20x5; the others are 20x20.
                Bitmap bmp = new Bitmap(20, lstSource.Count == 3 ? 5 : 20);
                using (Graphics gfx = Graphics.FromImage(bmp))
                    gfx.Clear(clr);
                lstSource.Add(bmp);
            }
            Bitmap bmpSpiral = classGraphics.RotateSpiral(lstSource, new Point(10, 10));
            Assert.Equal(new Size(20, 20), bmpSpiral.Size);
            // Around the centre (10,10), with y growing downward: below right is red, below left
            // green, above left blue, and above right yellow. y 3 lies inside the fourth source's
            // 5 rows.
            Assert.Equal(Color.Red.ToArgb(), bmpSpiral.GetPixel(15, 14).ToArgb());
            Assert.Equal(Color.Green.ToArgb(), bmpSpiral.GetPixel(5, 14).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), bmpSpiral.GetPixel(5, 5).ToArgb());
            Assert.Equal(Color.Yellow.ToArgb(), bmpSpiral.GetPixel(15, 3).ToArgb());
            // outside the smaller fourth source the pixel stays transparent
            Assert.Equal(0, bmpSpiral.GetPixel(15, 7).A);
        }

        [Fact]
        public void RectangleFromTwoPoints_takes_the_points_in_any_order()
        {
            Rectangle rec = new Rectangle(2, 3, 8, 4);
            // The top-right and bottom-left corners, in either order, give (2,3,8,4): width 10 - 2
            // and height 7 - 3.
            Assert.Equal(rec, classMath3.RectangleFromTwoPoints(new Point(10, 3), new Point(2, 7)));
            Assert.Equal(rec, classMath3.RectangleFromTwoPoints(new Point(2, 7), new Point(10, 3)));
        }
    }
}
