using System;
using System.Drawing;
namespace Math3 {
    /// <summary>
    /// The angle of a point seen from an origin. With y growing downward a
    /// positive angle turns clockwise on screen, as Graphics.RotateTransform does.
    /// </summary>
    public class classRadialCoordinate {
        private double dblRadians = 0;
        public classRadialCoordinate(Point ptOrigin, Point pt) {
            dblRadians = Math.Atan2(pt.Y - ptOrigin.Y, pt.X - ptOrigin.X);
        }
        public double Radians { get { return dblRadians; } }
    }
}
