using System;
using System.Drawing;
namespace Math3 {
    public class classMath3 {
        /// <summary>
        /// The rectangle with the two points as opposite corners, in whatever order they come.
        /// </summary>
        public static Rectangle RectangleFromTwoPoints(Point pt1, Point pt2) {
            return new Rectangle(Math.Min(pt1.X, pt2.X), Math.Min(pt1.Y, pt2.Y), Math.Abs(pt2.X - pt1.X), Math.Abs(pt2.Y - pt1.Y));
        }
    }
}
