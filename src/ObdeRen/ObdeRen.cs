/*
 * Provides WinForms helpers: the pointer position relative to a control, writing a bitmap as a
 * single-image .ico file, turning a bitmap into a cursor with a chosen hotspot, and a Label that
 * behaves as a button. The label button swaps its colours or images as the pointer enters and
 * leaves. It can stay highlighted while toggled, cycles through a list of texts on each click, and
 * can open its context menu at the pointer on a left click, using the pointer helper for the
 * position. The icon and cursor helpers are independent static methods, and the cursor one calls
 * into user32.
 */
#nullable enable
using Math3;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ObdeRen {
    public class classMouseOnControl {
        public static System.Drawing.Point MouseRelTo(Control ctrl) {
            // The pointer in the control's client coordinates, wherever its window is and whatever
            // border or title bar it has.
            return ctrl.PointToClient(Control.MousePosition);
        }
    }
    public class classIconMaker {
        [DllImport("user32.dll")]
        private static extern bool GetIconInfo(IntPtr hIcon, out ICONINFO piconinfo);

        [DllImport("user32.dll")]
        private static extern IntPtr CreateIconIndirect([In] ref ICONINFO piconinfo);

        //ICO bestand gemakkelijker maken
        //https://www.codeproject.com/articles/210665/saving-png-as-ico-files-in-net

        public static void SaveAsIcon(System.Drawing.Bitmap SourceBitmap, string FilePath) {
            // A null bitmap writes nothing, not even an empty file. Otherwise the source is scaled
            // to 256 by 256, whatever its aspect ratio.
            if (SourceBitmap == null) return;
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(SourceBitmap, 256, 256);

            // FileMode.Create replaces any existing file at FilePath.
            FileStream fs = new FileStream(FilePath, FileMode.Create);
            // ICONDIR structure
            fs.WriteByte(0);
            fs.WriteByte(0);   // Reserved, must be 0
            fs.WriteByte(1);
            fs.WriteByte(0);   // Image type, 1 = ico
            fs.WriteByte(1);
            fs.WriteByte(0);   // Number of images in file

            // ICONDIRENTRY structure
            fs.WriteByte(0);		// Image width in pixels
            fs.WriteByte(0);		// Image height in pixels
            fs.WriteByte(0);    // Number of colors in pallete, 0 for >= 8bpp
            fs.WriteByte(0);   // Reserved, must be 0
            fs.WriteByte(1);	// Color planes
            fs.WriteByte(0);
            fs.WriteByte(32);	// BPP
            fs.WriteByte(0);
            fs.WriteByte(0);
            fs.WriteByte(0);	// Size of image data in bytes
            fs.WriteByte(0);
            fs.WriteByte(0);
            fs.WriteByte(22);	// Offset in file, always 22 because we are using PNG format
            fs.WriteByte(0);
            fs.WriteByte(0);
            fs.WriteByte(0);

            // For PNGs, the entire file is stored in the data field
            bmp.Save(fs, System.Drawing.Imaging.ImageFormat.Png);

            // Calculate length, write to header
            long nLength = fs.Length - 22;
            // Offset 14 is the size field, after the 6 directory bytes and the first 8 entry
            // bytes. The PNG length is only known after saving, so it is patched in here, low byte
            // first: a 1000-byte PNG gives 0xE8, 0x03, 0x00, 0x00.
            fs.Seek(14, SeekOrigin.Begin);
            // must skip the first 14 bytes
            fs.WriteByte((byte)nLength);
            fs.WriteByte((byte)(nLength >> 8));
            fs.WriteByte((byte)(nLength >> 16));
            fs.WriteByte((byte)(nLength >> 24));

            fs.Close();
        }

        public static Cursor BitmapToCursor(System.Drawing.Bitmap bmp) {
            // Puts the hotspot at the centre by integer division, so a 32 by 31 bitmap gets (16,
            // 15).
            return BitmapToCursor(bmp, bmp.Width / 2, bmp.Height / 2);
        }

        public static Cursor BitmapToCursor(System.Drawing.Bitmap bmp, int hot_x, int hot_y) {
            // With the flag false the colour argument is ignored, so no pixel is made transparent.
            return BitmapToCursor(bmp, hot_x, hot_y, System.Drawing.Color.Black, false);
        }

        public static Cursor BitmapToCursor(System.Drawing.Bitmap bmp, int hot_x, int hot_y, System.Drawing.Color clrTransparent) {
            // MakeTransparent changes the caller's bitmap itself, not a copy.
            return BitmapToCursor(bmp, hot_x, hot_y, clrTransparent, true);
        }

        /// <summary>
        /// Gets an icon handle from the bitmap and reads its mask and colour bitmaps through
        /// GetIconInfo. It then rebuilds the handle with the given hotspot and fIcon false, which
        /// makes CreateIconIndirect produce a cursor rather than an icon. Exceptions inside the try
        /// fall back to Cursors.Arrow.
        /// </summary>
        private static Cursor BitmapToCursor(System.Drawing.Bitmap bmp, int hot_x, int hot_y, System.Drawing.Color clrTransparent, bool bolUseTransparent) {
            if (bolUseTransparent) bmp.MakeTransparent(clrTransparent);
            ICONINFO iconInfo = new ICONINFO();
            try {
                IntPtr ptr = bmp.GetHicon();
                GetIconInfo(ptr, out iconInfo);
                iconInfo.xHotspot = hot_x;
                iconInfo.yHotspot = hot_y;
                iconInfo.fIcon = false;

                IntPtr cptr = CreateIconIndirect(ref iconInfo);
                return new Cursor(cptr);
            } catch (Exception) {
                return Cursors.Arrow;
            }
        }

        /// <summary>
        /// Mirrors the native ICONINFO layout for the two user32 calls, so the field order must not
        /// change.
        /// </summary>
        private struct ICONINFO {
            public bool fIcon;
            public int xHotspot;
            public int yHotspot;
            public IntPtr hbmMask;
            public IntPtr hbmColor;
        }
    }
    /// <summary>
    /// A Label that acts as a button. While BlendColor is true, its idle colours are the parent's
    /// own, and its highlight colours are the parent's swapped, so a hovered or toggled button
    /// shows the parent's colours inverted.
    /// </summary>
    public class classLabelButton : Label{
        private EventHandler? _eventHandler_Click = null;
        private int intTextCounter = 0;
        /// <summary>
        /// Texts shown in turn, one per click. intTextCounter is the index of the text now showing.
        /// </summary>
        List<string> _lstText = new List<string>();
        //idle
        private System.Drawing.Color clrForecolor_Idle = System.Drawing.Color.Black;
        private System.Drawing.Color clrForecolor_Highlight = System.Drawing.Color.White;
        /// <summary>
        /// While true, all four colour getters read Parent, so the button must have a parent before
        /// they are read.
        /// </summary>
        private bool bolBlendColor = true;

        private System.Drawing.Color clrBackcolor_Idle = System.Drawing.Color.White;
        public System.Drawing.Color clrBackcolor_Highlight = System.Drawing.Color.Black;

        private bool bolCanBeToggled = false;
        private bool bolToggleOnClick = true;
        private bool bolToggled = false;

        private bool _bolHighlight = false;

        private Image? _img_Idle = null;
        private Image? _img_Highlight = null;
        public classLabelButton() {
            this.MouseEnter += ClassLabelButton_MouseEnter;
            this.MouseLeave += ClassLabelButton_MouseLeave;
            this.MouseClick += ClassLabelButton_MouseClick;
        }

        public List<string> lstText {
            get {
                return _lstText;
            }
            set {
                _lstText = value;
                // Shows the first entry at once, and the counting starts again from it.
                intTextCounter = 0;
                if (_lstText.Count > 0) this.Text = _lstText[0];
            }
        }

        public System.Drawing.Color Forecolor_Idle {
            get {
                if (bolBlendColor) return this.Parent.ForeColor;
                else return clrForecolor_Idle;
            }
            set {
                clrForecolor_Idle = value;
            }
        }
        public System.Drawing.Color Forecolor_Highlight {
            get {
                if (bolBlendColor) return this.Parent.BackColor;
                else return clrForecolor_Highlight;
            }
            set {
                clrForecolor_Highlight = value;
            }
        }
        public bool BlendColor {
            get {
                return bolBlendColor;
            }
            set {
                bolBlendColor = value;
            }
        }
        public System.Drawing.Color Backcolor_Idle {
            get {
                if (bolBlendColor) return this.Parent.BackColor;
                else return clrBackcolor_Idle;
            }
            set {
                clrBackcolor_Idle = value;
            }
        }
        public System.Drawing.Color Backcolor_Highlight {
            get {
                if (bolBlendColor) return this.Parent.ForeColor;
                else return clrBackcolor_Highlight;
            }
            set {
                clrBackcolor_Highlight = value;
            }
        }

        public bool CanBeToggled {
            get {
                return bolCanBeToggled;
            }
            set {
                bolCanBeToggled = value;
            }
        }
        public bool ToggleOnClick {
            get {
                return bolToggleOnClick;
            }
            set {
                bolToggleOnClick = value;
            }
        }
        public bool Toggled {
            get {
                return bolToggled;
            }
            set {
                // Setting Toggled does not repaint; call Draw to show the new state.
                bolToggled = value;
            }
        }
        public void Toggle() {
            Toggled = !Toggled;
        }

        private bool Highlight {
            get {
                // && binds before ||, so a toggled button counts as highlighted even after the
                // pointer has left.
                return CanBeToggled && Toggled || _bolHighlight;
            }
            set {
                _bolHighlight = value;
            }
        }

        public Image? img_Idle {
            get {
                return _img_Idle;
            }
            set {
                if (_img_Idle != value) {
                    _img_Idle = value;
                    // With an image the label stops auto-sizing, so the mouse handlers can size it
                    // to the images. Clearing the image turns auto-sizing back on.
                    this.AutoSize = _img_Idle == null;
                    this.Image = _img_Idle;
                }
            }
        }
        public Image? img_Highlight {
            get {
                return _img_Highlight;
            }
            set {
                if (_img_Highlight != value) {
                    _img_Highlight = value;
                    this.AutoSize = _img_Highlight == null;
                    // at rest the label shows the idle image, where there is one
                    this.Image = _img_Idle ?? _img_Highlight;
                }
            }
        }
        public EventHandler? eventHandler_Click {
            get {
                return _eventHandler_Click;
            }
            set {
                if (_eventHandler_Click != value) {
                    // The earlier handler leaves Click, so only the new one runs.
                    this.Click -= _eventHandler_Click;
                    _eventHandler_Click = value;
                    this.Click += _eventHandler_Click;
                }
            }
        }

        /// <summary>
        /// Applies the colours for the current Highlight state, as the leave handler does. It is
        /// needed after a change made in code, such as Toggle.
        /// </summary>
        public void Draw() {
            this.ForeColor = Highlight ? Forecolor_Highlight : Forecolor_Idle;
            this.BackColor = Highlight ? Backcolor_Highlight : Backcolor_Idle;
        }

        private void ClassLabelButton_MouseLeave(object? sender, EventArgs e) {
            // Images take over only when both are set; otherwise the colours are used. On leaving,
            // a toggled button keeps its highlight colours through Highlight.
            if(img_Highlight != null && img_Idle != null) {
                this.Image = img_Idle;
                this.Size = img_Idle.Size;
            } else {
                this.ForeColor = Highlight ? Forecolor_Highlight : Forecolor_Idle;
                this.BackColor = Highlight ? Backcolor_Highlight : Backcolor_Idle;
            }
        }

        private void ClassLabelButton_MouseEnter(object? sender, EventArgs e) {
            if (img_Highlight != null && img_Idle != null) {
                this.Image = img_Highlight;
                this.Size = img_Highlight.Size;
            } else {
                // Entering always shows the highlight colours, whatever the toggle state.
                this.ForeColor = Forecolor_Highlight;
                this.BackColor = Backcolor_Highlight;
            }
        }

        private void ClassLabelButton_MouseClick(object? sender, MouseEventArgs e) {
            // Toggling and the text change happen for any mouse button; only the context menu is
            // limited to the left button.
            if (CanBeToggled && ToggleOnClick) Toggle();
            if (lstText.Count > 0) {
                // Wraps around the list. With three texts and the counter at 2, (2 + 1) % 3 gives
                // 0, which is the first text again. The Count check keeps the modulo from dividing
                // by zero.
                intTextCounter = (intTextCounter + 1) % (lstText.Count);
                this.Text = lstText[intTextCounter];
            }
            if(e.Button == MouseButtons.Left) ContextMenu_ShowOnLeftClick(sender, e);
        }

        private bool bolContextMenuVisibleOnLeftClick = false;
        public bool ContextMenuVisibleOnLeftClick {
            get {
                return bolContextMenuVisibleOnLeftClick;
            }
            set {
                bolContextMenuVisibleOnLeftClick = value;
            }
        }
        private void ContextMenu_ShowOnLeftClick(object? sender, EventArgs e) {
            if(ContextMenuVisibleOnLeftClick) {
                // Only this control's MouseClick handler calls here, passing the label itself as
                // sender.
                classLabelButton lbtn = (classLabelButton)sender;
                if (lbtn.ContextMenu != null) {
                    System.Windows.Forms.ContextMenu? cm = lbtn.ContextMenu.GetContextMenu();
                    if (cm != null) {
                        System.Drawing.Point pt = classMouseOnControl.MouseRelTo(lbtn);
                        // The menu opens 3 pixels up and left of the pointer: a pointer at (40,
                        // 10) shows it at (37, 7).
                        int intDelta = 3;
                        pt.X -= intDelta;
                        pt.Y -= intDelta;
                        cm.Show(lbtn, pt);
                    }
                }
            }
        }

    }
}
