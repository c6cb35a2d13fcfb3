/*
 * Gives every control one element that is linked both ways with it. The constructor builds the
 * element, points its obj back at the control, tags its type, adds it to the container's
 * lstElements and calls Reset. The position properties read and rebuild the element's rec.
 * ForeColor and Text mark the element for redraw. MyImage lazily builds a bitmap at the current
 * size and fills it through the virtual Draw, and MyImage_Invalidate drops that bitmap. The
 * container calls the internal Mouse_ methods, which raise the public handler fields; subclasses
 * override them to act first and then call base.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SPObjects
{
    /// <summary>
    /// The base of every control drawn on an SPContainer. Each control wraps one element (cEle)
    /// that holds its rectangle, relative to the parent element, and draws its look into MyImage.
    /// </summary>
    public class SweepPrune_Object
    {
        public static Size szDefault = new Size(75, 23);
        protected static Font fntDefault = SystemFonts.DefaultFont;
        /// <summary>
        /// Added to both the measured width and height: text measuring 40 by 13 gives a 44 by 17
        /// control.
        /// </summary>
        private const int intAutoSize_Margin = 4;

        /// <summary>
        /// The element's obj points back to this control; the constructor sets it.
        /// </summary>
        public classSweepAndPrune_Element cEle = null;
        public EventHandler Forecolor_Change = null;
        /// <summary>
        /// Plain delegate fields rather than events, so outside code assigns or replaces them
        /// directly. Null means no listener, and each Mouse_ method checks for it.
        /// </summary>
        public MouseEventHandler MouseClick = null;
        public MouseEventHandler MouseDown = null;
        public MouseEventHandler MouseUp = null;
        public MouseEventHandler MouseMove = null;
        public MouseEventHandler MouseWheel = null;
        public MouseEventHandler MouseEnter = null;
        public MouseEventHandler MouseLeave = null;

        /// <summary>
        /// The Text setter turns null into an empty string before storing it here.
        /// </summary>
        private string _strText = "";
        private bool _bolAutoSize = false;
        private object _tag = null;
        private Color _clrForeColor = Color.Black;
        /// <summary>
        /// Cached look, built only by the MyImage getter and disposed on a size change or by
        /// MyImage_Invalidate.
        /// </summary>
        private Bitmap _bmpMyImage = null;

        public SweepPrune_Object(ref SPContainer SPContainer, enuSweepPrune_ObjectType eSP_ObjectType)
        {
            cEle = new classSweepAndPrune_Element(ref SPContainer);
            // The back link and the type are set before the element joins lstElements and Reset
            // runs, so both already see a complete element.
            cEle.obj = this;
            cEle.eSP_ObjectType = eSP_ObjectType;
            SPContainer.lstElements.Add(cEle);
            SPContainer.Reset();
            // A new element starts marked for redraw, so the container picks it up for its first
            // drawing.
            cEle.NeedsToBeRedrawn = true;
        }

        #region position
        /// <summary>
        /// Each setter replaces the whole rectangle and keeps the other half: setting Location to
        /// (10,20) on a 75x23 control gives (10,20,75,23).
        /// </summary>
        public Point Location { get { return cEle.rec.Location; } set { cEle.rec = new Rectangle(value, cEle.rec.Size); } }
        /// <summary>
        /// Size changes set no redraw flag here; MyImage notices the new size itself and draws
        /// again.
        /// </summary>
        public Size Size { get { return cEle.rec.Size; } set { cEle.rec = new Rectangle(cEle.rec.Location, value); } }
        /// <summary>
        /// Left, Top, Width and Height write through Location or Size and keep the other
        /// coordinate. Right and Bottom are only derived from rec.
        /// </summary>
        public int Left { get { return cEle.rec.Left; } set { Location = new Point(value, Top); } }
        public int Top { get { return cEle.rec.Top; } set { Location = new Point(Left, value); } }
        public int Width { get { return cEle.rec.Width; } set { Size = new Size(value, Height); } }
        public int Height { get { return cEle.rec.Height; } set { Size = new Size(Width, value); } }
        public int Right { get { return cEle.rec.Right; } }
        public int Bottom { get { return cEle.rec.Bottom; } }
        #endregion

        #region look
        public bool Visible { get { return cEle.Visible; } set { cEle.Visible = value; } }
        public void Hide() { Visible = false; }
        public void Show() { Visible = true; }
        public void BringToFront() { cEle.BringToFront(); }

        public string Text
        {
            get { return _strText; }
            set
            {
                // An equal text returns at once, so nothing is resized or marked. The comparison
                // is made before null is turned into an empty string.
                if (_strText == value)
                    return;
                _strText = value ?? "";
                // The resize happens before the redraw mark; with AutoSize off, the size stays as
                // it was set.
                if (AutoSize)
                    Size_ToText();
                cEle.NeedsToBeRedrawn = true;
            }
        }
        /// <summary>
        /// While on, the control takes the measured size of its Text plus a margin.
        /// </summary>
        public bool AutoSize
        {
            get { return _bolAutoSize; }
            set
            {
                // Turning AutoSize on resizes at once. Turning it off keeps the current size
                // rather than restoring an earlier one.
                _bolAutoSize = value;
                if (_bolAutoSize)
                    Size_ToText();
            }
        }
        private void Size_ToText()
        {
            // The text is measured with the shared default font, the same font DrawText uses.
            Size sz = TextRenderer.MeasureText(Text, fntDefault);
            Size = new Size(sz.Width + intAutoSize_Margin, sz.Height + intAutoSize_Margin);
        }
        public object Tag { get { return _tag; } set { _tag = value; } }
        public Color BackColor { get { return cEle.BackColor; } set { cEle.BackColor = value; } }
        public Color ForeColor
        {
            get { return _clrForeColor; }
            set
            {
                // An unchanged colour returns early and leaves the redraw mark alone.
                if (_clrForeColor == value)
                    return;
                _clrForeColor = value;
                cEle.NeedsToBeRedrawn = true;
            }
        }
        public ContextMenu ContextMenu { get { return cEle.ContextMenu; } set { cEle.ContextMenu = value; } }

        /// <summary>
        /// The control's look at its own size; drawn again after the container found the element
        /// marked for redraw (MyImage_Invalidate).
        /// </summary>
        public Bitmap MyImage
        {
            get
            {
                // A width or height of 0 or less is drawn at 1 pixel, because a Bitmap cannot have
                // zero size: a 0x23 control gets a 1x23 bitmap. A cached bitmap is kept only while
                // it matches that clamped size.
                if (_bmpMyImage == null || _bmpMyImage.Width != Math.Max(Width, 1) || _bmpMyImage.Height != Math.Max(Height, 1))
                {
                    if (_bmpMyImage != null)
                        _bmpMyImage.Dispose();
                    _bmpMyImage = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1));
                    using (Graphics gfx = Graphics.FromImage(_bmpMyImage))
                    {
                        // Draw runs only here, when the bitmap is rebuilt. A cached bitmap is
                        // returned as it is, so a change of look reaches it only through
                        // MyImage_Invalidate or a size change.
                        Draw(gfx);
                    }
                }
                return _bmpMyImage;
            }
        }
        /// <summary>
        /// Drops the cache so the next MyImage read draws again. Disposing here also invalidates
        /// any bitmap reference handed out earlier.
        /// </summary>
        internal void MyImage_Invalidate()
        {
            if (_bmpMyImage != null)
                _bmpMyImage.Dispose();
            _bmpMyImage = null;
        }
        /// <summary>
        /// Draws the control's look; the base fills its BackColor.
        /// </summary>
        protected virtual void Draw(Graphics gfx)
        {
            gfx.Clear(BackColor);
        }
        protected void DrawText(Graphics gfx, Rectangle rec, bool bolCentred)
        {
            // NoPrefix keeps an ampersand literal instead of underlining the next letter, and
            // SingleLine keeps the text on one line. bolCentred adds horizontal and vertical
            // centring; otherwise the text starts at the top left of rec.
            TextFormatFlags flags = TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | (bolCentred ? TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter : TextFormatFlags.Default);
            TextRenderer.DrawText(gfx, Text, fntDefault, rec, ForeColor, flags);
        }
        #endregion

        #region mouse, called by SPContainer with coordinates relative to the element
        /// <summary>
        /// Each method raises its handler with this control as sender. Overrides in subclasses act
        /// first and then call base, so the handler still fires.
        /// </summary>
        internal virtual void Mouse_Click(MouseEventArgs e) { if (MouseClick != null) MouseClick(this, e); }
        internal virtual void Mouse_Down(MouseEventArgs e) { if (MouseDown != null) MouseDown(this, e); }
        internal virtual void Mouse_Up(MouseEventArgs e) { if (MouseUp != null) MouseUp(this, e); }
        internal virtual void Mouse_Move(MouseEventArgs e) { if (MouseMove != null) MouseMove(this, e); }
        internal virtual void Mouse_Wheel(MouseEventArgs e) { if (MouseWheel != null) MouseWheel(this, e); }
        internal virtual void Mouse_Enter(MouseEventArgs e) { if (MouseEnter != null) MouseEnter(this, e); }
        internal virtual void Mouse_Leave(MouseEventArgs e) { if (MouseLeave != null) MouseLeave(this, e); }
        #endregion
    }
}
