/*
 * Turns a System.Drawing.Rectangle into an XML element and back. XML_GetNode builds a Rectangle
 * element whose text is the given title, followed by X, Y, Width and Height child elements.
 * Xml_Get reads those four children back by position and rebuilds the rectangle. The two methods
 * share only this element layout, so a change to the child order or to the title text in one must
 * be mirrored in the other.
 */
#nullable enable
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml;
namespace Math3 {
    public class Xml_Rec {
        private const string conNode_Rectangle        = "Rectangle";
        private const string conNode_Rectangle_X      = "X";
        private const string conNode_Rectangle_Y      = "Y";
        private const string conNode_Rectangle_Width  = "Width";
        private const string conNode_Rectangle_Height = "Height";
        
        /// <summary>
        /// Builds the element but does not insert it: the caller must append the returned node to
        /// xDoc or to one of its nodes. For Rectangle(10, 20, 30, 40) titled "A" the result is
        /// &lt;Rectangle&gt;A&lt;X&gt;10&lt;/X&gt;&lt;Y&gt;20&lt;/Y&gt;&lt;Width&gt;30&lt;/Width&gt;&lt;Height&gt;40&lt;/Height&gt;&lt;/Rectangle&gt;.
        /// </summary>
        public static XmlNode XML_GetNode(ref XmlDocument xDoc, Rectangle rec, string strTitle) {
            XmlElement xele_Rect = xDoc.CreateElement(conNode_Rectangle);
            xele_Rect.InnerText = strTitle;

            XmlElement xele_RectX = xDoc.CreateElement(conNode_Rectangle_X);
            xele_RectX.InnerText = rec.Location.X.ToString();
            xele_Rect.AppendChild(xele_RectX);

            XmlElement xele_RectY = xDoc.CreateElement(conNode_Rectangle_Y);
            xele_RectY.InnerText = rec.Location.Y.ToString();
            xele_Rect.AppendChild(xele_RectY);

            XmlElement xele_RectWidth = xDoc.CreateElement(conNode_Rectangle_Width);
            xele_RectWidth.InnerText = rec.Width.ToString();
            xele_Rect.AppendChild(xele_RectWidth);

            XmlElement xele_RectHeight = xDoc.CreateElement(conNode_Rectangle_Height);
            xele_RectHeight.InnerText = rec.Height.ToString();
            xele_Rect.AppendChild(xele_RectHeight);

            return xele_Rect;
        }

        public static Rectangle Xml_Get(ref XmlNode xNode) {
            // Skips the first child, the title text written by XML_GetNode, where there is one: an
            // empty title leaves no text node. The four values are then read by position, not by
            // name, so the X, Y, Width, Height order must match the writer.
            XmlNode xNode_RectTitle = xNode.FirstChild;
            // An element as first child means there was no title text, so the X element is the
            // first child itself.
            XmlNode xNode_RectX = xNode_RectTitle is XmlElement ? xNode_RectTitle : xNode_RectTitle.NextSibling;
            XmlNode xNode_RectY = xNode_RectX.NextSibling;
            XmlNode xNode_RectWidth = xNode_RectY.NextSibling;
            XmlNode xNode_RectHeight = xNode_RectWidth.NextSibling;

            // Each text must parse as a whole Int32, or Convert.ToInt32 throws FormatException or
            // OverflowException.
            int intX   = Convert.ToInt32(xNode_RectX.InnerText);
            int intY   = Convert.ToInt32(xNode_RectY.InnerText);
            int intW   = Convert.ToInt32(xNode_RectWidth.InnerText);
            int intH   = Convert.ToInt32(xNode_RectHeight.InnerText);

            Rectangle rec = new Rectangle(intX,intY,intW,intH);
            return rec;
        }

    }
}
