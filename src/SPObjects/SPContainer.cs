/*
 * Turns a WinForms PictureBox into a canvas for lightweight elements: each element's control
 * renders its own image, and Draw composites those images into a new bitmap that replaces the
 * PictureBox's image. Elements ask for redraws through NeedsToBeRedrawn; between Building_Start
 * and Building_Complete those requests are only flagged and then drawn once. Mouse events are
 * hit-tested through classSweepAndPrune_Engine at the canvas point (the pointer plus recVisible's
 * offset) and sent to the topmost element in coordinates relative to its draw rectangle, and an
 * element that took a press keeps the mouse until release. Wheel messages are caught
 * application-wide by a message filter.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Pictus.Tests")]
namespace SPObjects
{
    /// <summary>
    /// Owns a WinForms PictureBox and draws its elements on it: BackColor behind everything, then
    /// every visible element in lstElements order (later entries on top). recVisible is the part
    /// of the canvas shown, recSPArea the canvas extent; the scroll bars move recVisible over it.
    /// The PictureBox's mouse goes to the topmost visible element under the pointer.
    /// </summary>
    public class SPContainer : IMessageFilter
    {
        /// <summary>
        /// The Win32 message id of a wheel turn, matched in PreFilterMessage.
        /// </summary>
        private const int WM_MOUSEWHEEL = 0x020A;

        /// <summary>
        /// List order is draw order, and Element_Topmost picks the highest index, so later entries
        /// are both drawn on top and hit first.
        /// </summary>
        public List<classSweepAndPrune_Element> lstElements = new List<classSweepAndPrune_Element>();
        /// <summary>
        /// Set by Sub and cleared at the end of each Draw.
        /// </summary>
        public bool lstElements_Removed = false;
        public string Name = "";
        public HScrollBar HorizontalScroll = new HScrollBar();
        public VScrollBar VerticalScroll = new VScrollBar();
        public Rectangle _recSPArea = new Rectangle();
        /// <summary>
        /// Pic_MouseWheel clears this after every wheel event, so an element must claim each turn
        /// again.
        /// </summary>
        public bool Scrolling_Override = false;

        private System.Windows.Forms.PictureBox picBase = null;
        private bool _bolNeedsToBeRedrawn = false;
        private bool _bolBuildingInProgress = false;
        /// <summary>
        /// Guards Draw against being entered again while it is running.
        /// </summary>
        private bool bolDrawing = false;
        /// <summary>
        /// True while recVisible moves the bars, so Scroll_ValueChanged does not write their values
        /// back into _recVisible.
        /// </summary>
        private bool bolScroll_Setting = false;
        private Rectangle _recVisible = new Rectangle();
        private Color _clrBackColor = Color.Gray;
        private Color _clrForeColor = Color.Black;
        /// <summary>
        /// Cached left-edge order and widest element for the search engine, rebuilt on demand by
        /// lstElements_SortedByLeft.
        /// </summary>
        private List<classSweepAndPrune_Element> _lstElements_SortedByLeft = new List<classSweepAndPrune_Element>();
        private int _intElements_MaxWidth = 0;
        private bool bolReset = true;
        /// <summary>
        /// The element that took the last press; until release it gets every move and the up, and
        /// enter and leave are frozen.
        /// </summary>
        private classSweepAndPrune_Element _cEleUnderMouse = null;
        private classSweepAndPrune_Element cEleMouseDown = null;

        public SPContainer(ref System.Windows.Forms.PictureBox pic, string strName)
        {
            picBase = pic;
            Name = strName;
            HorizontalScroll.Dock = DockStyle.Bottom;
            VerticalScroll.Dock = DockStyle.Right;
            // The bars are docked inside the PictureBox and stay hidden until recSPArea is larger
            // than it.
            HorizontalScroll.Visible = VerticalScroll.Visible = false;
            HorizontalScroll.ValueChanged += Scroll_ValueChanged;
            VerticalScroll.ValueChanged += Scroll_ValueChanged;
            picBase.Controls.Add(HorizontalScroll);
            picBase.Controls.Add(VerticalScroll);
            // The wheel is not taken from picBase's own MouseWheel event; it arrives through
            // PreFilterMessage.
            picBase.MouseMove += Pic_MouseMove;
            picBase.MouseDown += Pic_MouseDown;
            picBase.MouseUp += Pic_MouseUp;
            picBase.MouseLeave += Pic_MouseLeave;
            picBase.SizeChanged += Pic_SizeChanged;
            // The filter sees every message the application's message loop handles, not only those
            // for this PictureBox.
            Application.AddMessageFilter(this);
        }

        #region building and drawing
        public bool BuildingInProgress { get { return _bolBuildingInProgress; } }
        public void Building_Start()
        {
            // While this is set, setting NeedsToBeRedrawn only raises the flag.
            _bolBuildingInProgress = true;
        }
        /// <summary>
        /// Ends a batch, also when none was started, and draws what is pending.
        /// </summary>
        public void Building_Complete()
        {
            _bolBuildingInProgress = false;
            if (NeedsToBeRedrawn)
                Draw();
        }
        /// <summary>
        /// Set by elements; setting it while no batch is in progress draws at once.
        /// </summary>
        public bool NeedsToBeRedrawn
        {
            get { return _bolNeedsToBeRedrawn; }
            set
            {
                _bolNeedsToBeRedrawn = value;
                // Only a true value draws; setting false just clears the flag.
                if (_bolNeedsToBeRedrawn && !BuildingInProgress)
                    Draw();
            }
        }

        private void Draw()
        {
            // A zero-size PictureBox returns with the pending flag still set, so a later request
            // or Building_Complete draws it; a zero-size Bitmap could not be made.
            if (bolDrawing || picBase.Width <= 0 || picBase.Height <= 0)
                return;
            bolDrawing = true;
            // Every flagged control, children included, rebuilds its image first, so the
            // compositing below uses current images.
            for (int i = 0; i < lstElements.Count; i++)
                MyImage_Invalidate(lstElements[i]);
            Bitmap bmp = new Bitmap(picBase.Width, picBase.Height);
            using (Graphics gfx = Graphics.FromImage(bmp))
            {
                gfx.Clear(BackColor);
                for (int i = 0; i < lstElements.Count; i++)
                {
                    classSweepAndPrune_Element cEle = lstElements[i];
                    // recSP is the element's place on the canvas and is tested against recVisible;
                    // recDraw is where its image lands on the PictureBox.
                    if (cEle.Visible && cEle.recSP.IntersectsWith(recVisible))
                    {
                        Bitmap bmpEle = cEle.MyImage;
                        if (bmpEle != null)
                            gfx.DrawImage(bmpEle, cEle.recDraw);
                    }
                }
            }
            // Element flags are cleared only after every element has been composited.
            for (int i = 0; i < lstElements.Count; i++)
                lstElements[i].NeedsToBeRedrawn = false;
            lstElements_Removed = false;
            _bolNeedsToBeRedrawn = false;
            // The old image is disposed only after the new one has been assigned, so the
            // PictureBox never holds a disposed image.
            Image imgOld = picBase.Image;
            picBase.Image = bmp;
            if (imgOld != null)
                imgOld.Dispose();
            bolDrawing = false;
        }
        /// <summary>
        /// A control draws its look again only after its element was marked for redraw.
        /// </summary>
        private void MyImage_Invalidate(classSweepAndPrune_Element cEle)
        {
            if (cEle.NeedsToBeRedrawn && cEle.obj is SweepPrune_Object)
                ((SweepPrune_Object)cEle.obj).MyImage_Invalidate();
            // Recurses through lstEle, so flagged children rebuild even when their parent is not
            // flagged.
            for (int i = 0; i < cEle.lstEle.Count; i++)
                MyImage_Invalidate(cEle.lstEle.lst[i]);
        }

        public Color BackColor { get { return _clrBackColor; } set { _clrBackColor = value; NeedsToBeRedrawn = true; } }
        public Color ForeColor { get { return _clrForeColor; } set { _clrForeColor = value; NeedsToBeRedrawn = true; } }
        public int Width { get { return picBase.Width; } }
        public int Height { get { return picBase.Height; } }
        #endregion

        #region elements
        /// <summary>
        /// Takes the element and its children off the canvas.
        /// </summary>
        public void Sub(ref classSweepAndPrune_Element cEle)
        {
            // Each child is removed by the same call, so the whole subtree leaves the list and
            // loses any mouse reference the container held.
            lstElements.Remove(cEle);
            for (int i = 0; i < cEle.lstEle.Count; i++)
            {
                classSweepAndPrune_Element cChild = cEle.lstEle.lst[i];
                Sub(ref cChild);
            }
            // Dropping these references keeps later mouse events from reaching an element that is
            // no longer on the canvas.
            if (_cEleUnderMouse == cEle)
                _cEleUnderMouse = null;
            if (cEleMouseDown == cEle)
                cEleMouseDown = null;
            lstElements_Removed = true;
            Reset();
            NeedsToBeRedrawn = true;
        }
        /// <summary>
        /// An element's rectangle changed: the sweep-and-prune order is rebuilt before the next
        /// search.
        /// </summary>
        public void Reset()
        {
            bolReset = true;
        }
        internal List<classSweepAndPrune_Element> lstElements_SortedByLeft
        {
            get
            {
                // A count mismatch also triggers a rebuild, which catches elements added to
                // lstElements without a Reset.
                if (bolReset || _lstElements_SortedByLeft.Count != lstElements.Count)
                {
                    _lstElements_SortedByLeft = new List<classSweepAndPrune_Element>(lstElements);
                    _lstElements_SortedByLeft.Sort((a, b) => a.recSP.Left.CompareTo(b.recSP.Left));
                    // The widest recSP is recomputed with the order and exposed as
                    // intElements_MaxWidth.
                    _intElements_MaxWidth = 0;
                    for (int i = 0; i < _lstElements_SortedByLeft.Count; i++)
                        _intElements_MaxWidth = Math.Max(_intElements_MaxWidth, _lstElements_SortedByLeft[i].recSP.Width);
                    bolReset = false;
                }
                return _lstElements_SortedByLeft;
            }
        }
        internal int intElements_MaxWidth { get { return _intElements_MaxWidth; } }
        #endregion

        #region visible area and scrolling
        public Rectangle recVisible
        {
            get { return _recVisible; }
            set
            {
                // An unchanged rectangle returns early, with no scroll bar update and no redraw.
                if (_recVisible == value)
                    return;
                _recVisible = value;
                bolScroll_Setting = true;
                // The bars are clamped to their range while _recVisible keeps the value asked for:
                // with Maximum 1000 and LargeChange 400, X 800 sets the bar to 601.
                HorizontalScroll.Value = Math.Max(HorizontalScroll.Minimum, Math.Min(Scroll_Max(HorizontalScroll), value.X));
                VerticalScroll.Value = Math.Max(VerticalScroll.Minimum, Math.Min(Scroll_Max(VerticalScroll), value.Y));
                bolScroll_Setting = false;
                NeedsToBeRedrawn = true;
            }
        }
        /// <summary>
        /// The canvas extent; the scroll bars show where it is larger than the PictureBox.
        /// </summary>
        public Rectangle recSPArea
        {
            get { return _recSPArea; }
            set
            {
                if (_recSPArea == value)
                    return;
                _recSPArea = value;
                // Bars are shown or hidden before the redraw, so the first frame already matches
                // the new extent.
                Scrollbars_Set();
                NeedsToBeRedrawn = true;
            }
        }
        private void Scrollbars_Set()
        {
            Scroll_Set(HorizontalScroll, _recSPArea.Width, picBase.Width);
            Scroll_Set(VerticalScroll, _recSPArea.Height, picBase.Height);
        }
        private void Scroll_Set(ScrollBar scr, int intArea, int intShown)
        {
            // A bar shows only when the canvas is longer than the PictureBox on that axis.
            scr.Visible = intArea > intShown;
            if (!scr.Visible)
            {
                // Setting Value raises ValueChanged, so hiding a bar pulls that axis of recVisible
                // back to 0 through Scroll_ValueChanged.
                scr.Value = 0;
                return;
            }
            scr.Minimum = 0;
            // LargeChange is the shown length, so the thumb spans the visible share of the extent.
            scr.LargeChange = Math.Max(intShown, 1);
            scr.SmallChange = 20;
            scr.Maximum = intArea;
        }
        private int Scroll_Max(ScrollBar scr)
        {
            // The largest value a user can scroll to is Maximum - LargeChange + 1; Maximum 1000
            // and LargeChange 400 give 601.
            return Math.Max(scr.Minimum, scr.Maximum - scr.LargeChange + 1);
        }
        /// <summary>
        /// The window manager may resize the PictureBox after the caller set recVisible: the shown
        /// part keeps the PictureBox's size.
        /// </summary>
        private void Pic_SizeChanged(object sender, EventArgs e)
        {
            Scrollbars_Set();
            // Keeps the location and takes the new size; the setter then clamps the bars and
            // redraws.
            recVisible = new Rectangle(_recVisible.Location, picBase.Size);
        }
        private void Scroll_ValueChanged(object sender, EventArgs e)
        {
            if (bolScroll_Setting)
                return;
            // Only the location follows the bars; the size stays as it was.
            _recVisible = new Rectangle(HorizontalScroll.Value, VerticalScroll.Value, _recVisible.Width, _recVisible.Height);
            NeedsToBeRedrawn = true;
        }
        #endregion

        #region mouse
        /// <summary>
        /// The topmost element under the pointer, or null.
        /// </summary>
        public classSweepAndPrune_Element cEleUnderMouse { get { return _cEleUnderMouse; } }
        /// <summary>
        /// Every visible element under the pointer now, or null while the pointer is off the
        /// PictureBox; read from the pointer's screen position, so a timer may ask.
        /// </summary>
        public List<classSweepAndPrune_Element> ElementsUnderMouse
        {
            get
            {
                // Reads the pointer position at this moment instead of the last mouse event.
                Point pt = picBase.PointToClient(Control.MousePosition);
                if (!picBase.ClientRectangle.Contains(pt))
                    return null;
                return Elements_At(pt);
            }
        }
        private List<classSweepAndPrune_Element> Elements_At(Point ptPic)
        {
            // A pointer at (10,20) with recVisible at (100,0) searches the canvas at (110,20) with
            // a 1 by 1 rectangle.
            Point pt = new Point(ptPic.X + recVisible.Left, ptPic.Y + recVisible.Top);
            SPContainer SP = this;
            List<classSweepAndPrune_Element> lst = classSweepAndPrune_Engine.Search(new Rectangle(pt, new Size(1, 1)), ref SP);
            // Hidden elements never receive the mouse.
            lst.RemoveAll(cEle => !cEle.Visible);
            return lst;
        }
        private classSweepAndPrune_Element Element_Topmost(Point ptPic)
        {
            classSweepAndPrune_Element cTop = null;
            int intTop = -1;
            foreach (classSweepAndPrune_Element cEle in Elements_At(ptPic))
            {
                // An element not in lstElements gets -1 and is never chosen, because intTop starts
                // at -1.
                int intIndex = lstElements.IndexOf(cEle);
                if (intIndex > intTop)
                {
                    intTop = intIndex;
                    cTop = cEle;
                }
            }
            return cTop;
        }
        /// <summary>
        /// Calls the handler of the element's control with e relative to the element.
        /// </summary>
        private void Send(classSweepAndPrune_Element cEle, MouseEventArgs e, Action<SweepPrune_Object, MouseEventArgs> call)
        {
            // A null element, or one whose obj is not a SweepPrune_Object, gets nothing.
            SweepPrune_Object obj = cEle == null ? null : cEle.obj as SweepPrune_Object;
            if (obj == null)
                return;
            Rectangle rec = cEle.recDraw;
            // A pointer at (50,40) over an element drawn at (30,30) arrives as (20,10).
            call(obj, new MouseEventArgs(e.Button, e.Clicks, e.X - rec.Left, e.Y - rec.Top, e.Delta));
        }
        private void UnderMouse_Set(classSweepAndPrune_Element cEle, MouseEventArgs e)
        {
            // An unchanged element sends no events.
            if (cEle == _cEleUnderMouse)
                return;
            classSweepAndPrune_Element cEleLeft = _cEleUnderMouse;
            // The field is updated before the handlers run, so cEleUnderMouse already names the
            // new element when they run; leave is sent before enter.
            _cEleUnderMouse = cEle;
            Send(cEleLeft, e, (obj, eRel) => obj.Mouse_Leave(eRel));
            Send(cEle, e, (obj, eRel) => obj.Mouse_Enter(eRel));
        }

        internal void Pic_MouseMove(object sender, MouseEventArgs e)
        {
            // During a press the held element gets every move, even off its bounds.
            if (cEleMouseDown != null)
            {
                Send(cEleMouseDown, e, (obj, eRel) => obj.Mouse_Move(eRel));
                return;
            }
            UnderMouse_Set(Element_Topmost(e.Location), e);
            Send(_cEleUnderMouse, e, (obj, eRel) => obj.Mouse_Move(eRel));
        }
        internal void Pic_MouseDown(object sender, MouseEventArgs e)
        {
            classSweepAndPrune_Element cEle = Element_Topmost(e.Location);
            UnderMouse_Set(cEle, e);
            // The press is captured before Mouse_Down runs.
            cEleMouseDown = cEle;
            Send(cEle, e, (obj, eRel) => obj.Mouse_Down(eRel));
            // A right press is not captured; the nearest element up the Parent chain that has a
            // ContextMenu shows it at the pointer.
            if (e.Button != MouseButtons.Right)
                return;
            cEleMouseDown = null;
            for (classSweepAndPrune_Element cMenu = cEle; cMenu != null; cMenu = cMenu.Parent)
            {
                if (cMenu.ContextMenu != null)
                {
                    cMenu.ContextMenu.Show(picBase, e.Location);
                    break;
                }
            }
        }
        internal void Pic_MouseUp(object sender, MouseEventArgs e)
        {
            // A captured element gets the up even when the pointer has left it; a click follows
            // only when the release lands on that same topmost element.
            classSweepAndPrune_Element cEle = cEleMouseDown ?? Element_Topmost(e.Location);
            cEleMouseDown = null;
            Send(cEle, e, (obj, eRel) => obj.Mouse_Up(eRel));
            classSweepAndPrune_Element cEleNow = Element_Topmost(e.Location);
            if (cEle != null && cEleNow == cEle)
                Send(cEle, e, (obj, eRel) => obj.Mouse_Click(eRel));
            // Enter and leave catch up after release, since they were frozen during the press.
            UnderMouse_Set(cEleNow, e);
        }
        internal void Pic_MouseLeave(object sender, EventArgs e)
        {
            // During a press, leaving the PictureBox keeps the element under the mouse.
            if (cEleMouseDown == null)
                UnderMouse_Set(null, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 0));
        }
        /// <summary>
        /// The element under the pointer gets the wheel; a wheel that no element claimed, by
        /// setting Scrolling_Override, scrolls the view.
        /// </summary>
        internal void Pic_MouseWheel(object sender, MouseEventArgs e)
        {
            Send(Element_Topmost(e.Location), e, (obj, eRel) => obj.Mouse_Wheel(eRel));
            if (!Scrolling_Override && VerticalScroll.Visible)
            {
                // Only the sign of Delta counts: each event moves three SmallChange steps, which
                // is 60 pixels with the SmallChange of 20. A positive delta moves up, and the new
                // Value redraws through Scroll_ValueChanged.
                int intValue = VerticalScroll.Value - Math.Sign(e.Delta) * 3 * VerticalScroll.SmallChange;
                VerticalScroll.Value = Math.Max(VerticalScroll.Minimum, Math.Min(Scroll_Max(VerticalScroll), intValue));
            }
            // Cleared after every event, so the claim holds for one wheel event only.
            Scrolling_Override = false;
        }
        /// <summary>
        /// Mono sends the wheel to the focused control: the container takes it while the pointer
        /// is over its PictureBox.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            // Returning false lets the message go on to its usual target.
            if (m.Msg != WM_MOUSEWHEEL || !picBase.Visible || picBase.IsDisposed)
                return false;
            Point pt = picBase.PointToClient(Control.MousePosition);
            if (!picBase.ClientRectangle.Contains(pt))
                return false;
            // The wheel delta is the signed high word of WParam; the short cast keeps its sign,
            // giving -120 for one notch toward the user.
            int intDelta = (short)((long)m.WParam >> 16);
            Pic_MouseWheel(picBase, new MouseEventArgs(MouseButtons.None, 0, pt.X, pt.Y, intDelta));
            // Returning true swallows the message, so the focused control does not scroll as well.
            return true;
        }
        #endregion
    }
}
