/*
 * Runs a single-window bitmap editor. Image_Edit holds the picture at full size, and pic shows a
 * copy stretched by the current zoom factor, so every mouse position is divided by ZoomFactor to
 * find an image pixel. A floating Selection button carries lifted pixels and eight resize handles.
 * The eEdit setter moves it through select, hold, move, resize and rotate states: it cuts the
 * source area when selecting ends and merges the pixels back through Selection_Paste when it
 * returns to idle. Timers poll the mouse while dragging, close the hover menus and clear status
 * messages, and visual changes are wrapped in SPContainer Building_Start and Building_Complete
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Math3;
using SPObjects;
using Button = SPObjects.Button;
using Label = SPObjects.Label;
using ProgressBar = SPObjects.ProgressBar;
using PictureBox = SPObjects.PictureBox;
using GroupBox = SPObjects.GroupBox;
using CheckBox = SPObjects.CheckBox;
using TrackBar = SPObjects.TrackBar;

namespace Pictus
{
    public partial class formPictus : Form
    {


        /// <summary>
        /// Holds the parent buttons of the four hover menus, each carrying its GroupBox in Tag.
        /// placeButtons stacks them by list index, and btnControl_MouseEnter and TmrGrbHide_Tick
        /// walk the list to hide group boxes. Being static, these lists are shared by every
        /// instance of the form.
        /// </summary>
        public static List<SPObjects.Button> lstControl = new List<SPObjects.Button>();
        /// <summary>
        /// Corner and edge handles are created once by Selection_Build and reused for every later
        /// selection. A handle's list index equals its enuEdit_PullCorners or enuEdit_PullEdges
        /// value, and the MouseDown handlers use IndexOf to recover which side is being pulled.
        /// </summary>
        public static List<SPObjects.Button> lstEdit_Selection_Corners = new List<SPObjects.Button>();
        public static List<SPObjects.Button> lstEdit_Selection_Edges = new List<SPObjects.Button>();
        /// <summary>
        /// txtFocus receives the keyboard input. The form and picForm pass their focus to it in
        /// _GotFocus, and its KeyDown and KeyUp handlers implement the shortcuts and track the
        /// Control key.
        /// </summary>
        private System.Windows.Forms.TextBox txtFocus = new System.Windows.Forms.TextBox();
        /// <summary>
        /// picForm fills the form and is passed by reference to the SPContainer constructor. Its
        /// width and height give the visible area in placeObjects and in the ZoomIndex and
        /// Image_Edit setters.
        /// </summary>
        private System.Windows.Forms.PictureBox picForm = new System.Windows.Forms.PictureBox();
        /// <summary>
        /// tmrGrbHide (200 ms) closes a hover menu once the mouse leaves it. tmrMessage (2000 ms)
        /// restores the heading after a status message. tmrEdit_Select (200 ms) polls the mouse
        /// while a selection is drawn, moved or resized. All three start disabled and are wired up
        /// in the constructor.
        /// </summary>
        private Timer tmrGrbHide = new Timer();
        private Timer tmrMessage = new Timer();
        private Timer tmrEdit_Select = new Timer();
        /// <summary>
        /// Rotation_Build fills this with 180 angles two degrees apart. intRotationIndex points
        /// into it, and the mouse wheel moves it one step either way with wraparound.
        /// </summary>
        private float[] fltRotationAngles = null;
        /// <summary>
        /// These are the zoom factors indexed by ZoomIndex. The setter clamps the index to 0..6,
        /// and the starting index 2 gives factor 1, one screen pixel per image pixel.
        /// </summary>
        private float[] fltZoomValues = { 0.25f, 0.5f, 1f, 1.5f, 2, 4, 8 };
        private int intRotationIndex = 0;
        /// <summary>
        /// Holds the images picked for the spiral rotation. mnuEditRotate_Spiral_Click refills the
        /// list, and Rotate_Spiral hands all of it to classGraphics.RotateSpiral.
        /// </summary>
        private List<Bitmap> lstSourceImages = new List<Bitmap>();
        private ContextMenu cMnu = new ContextMenu();
        /// <summary>
        /// A count-one semaphore taken around the bodies of pic_MouseMove and Selection_MouseWheel,
        /// so one of them finishes before the other starts.
        /// </summary>
        private System.Threading.Semaphore semMouseMove = new System.Threading.Semaphore(1, 1);


        #region SPObjects

        /// <summary>
        /// Created in the constructor around picForm. Every SPObjects control is constructed with a
        /// reference to it, and changes to those controls are bracketed by its Building_Start and
        /// Building_Complete calls.
        /// </summary>
        SPObjects.SPContainer SPContainer = null;
        SPObjects.PictureBox pic = null;
        SPObjects.Label lblHeading = null;
        SPObjects.ProgressBar proBar = null;
        /// <summary>
        /// The floating selection. Its BackgroundImage holds the lifted pixels at full size, and
        /// its element rectangle is recSelectionZoom. Null means no selection exists:
        /// Selection_Build creates it, and Selection_Destroy and Selection_Paste set it back to
        /// null.
        /// </summary>
        SPObjects.Button Selection = null;

        #region menu
        /// <summary>
        /// Each menu group pairs a hidden GroupBox with the controls added to its element list.
        /// ControlButtons_Build creates and lays them out, and hovering over the group's parent
        /// button shows the box.
        /// </summary>
        SPObjects.GroupBox grbFile = null;
        SPObjects.Button btnFile_New = null;
        SPObjects.Button btnFile_Load = null;
        SPObjects.Button btnFile_Save = null;
        SPObjects.Button btnFile_SaveAs = null;
        SPObjects.Button btnFile_Quit = null;
        SPObjects.CheckBox chxFile_FastLoad = null;

        SPObjects.GroupBox grbFloodFill = null;
        SPObjects.Button btnFloodFill_Color_Border = null;
        SPObjects.Button btnFloodFill_Color_Fill = null;
        SPObjects.CheckBox chxFloodFill_Edge = null;
        SPObjects.CheckBox chxFloodFill_SameColor = null;
        SPObjects.Button btnFloodFill_Seed = null;

        /// <summary>
        /// The track bars run 0..255. Each channel's check box decides whether ForceColor adds (+)
        /// or subtracts (-) that channel's value. The Common bar and box copy their state to all
        /// three channels.
        /// </summary>
        SPObjects.GroupBox grbForceColor = null;
        SPObjects.TrackBar trbForceColor_Common = null;
        SPObjects.TrackBar trbForceColor_R = null; SPObjects.Label lblR = null;
        SPObjects.TrackBar trbForceColor_G = null; SPObjects.Label lblG = null;
        SPObjects.TrackBar trbForceColor_B = null; SPObjects.Label lblB = null;
        SPObjects.CheckBox chxForceColor_Common = null;
        SPObjects.CheckBox chxForceColor_R = null;
        SPObjects.CheckBox chxForceColor_G = null;
        SPObjects.CheckBox chxForceColor_B = null;
        SPObjects.Button btnForceColor_Go = null;
        SPObjects.Button btnForceColor_RemoveBlack = null;
        SPObjects.Button btnForceColor_RemoveWhite = null;
        SPObjects.Button btnForceColor_RemoveBlackAndWhite = null;
        SPObjects.Button btnForceColor_Sample = null;

        SPObjects.GroupBox grbEdit = null;
        SPObjects.Button btnEdit_Copy = null;
        SPObjects.Button btnEdit_Cut = null;
        SPObjects.Button btnEdit_Crop = null;
        SPObjects.Button btnEdit_Paste = null;
        SPObjects.Button btnEdit_PasteNew = null;
        SPObjects.Button btnEdit_TransparentColor = null;
        SPObjects.CheckBox chxEdit_UseTransparentColor = null;
        SPObjects.Label lblEdit_Zoom = null;
        #endregion
        #endregion
        /// <summary>
        /// Set after the first activation, so maximizing and placeObjects run only once while every
        /// activation still refocuses txtFocus.
        /// </summary>
        private bool bolActivated = false;
        /// <summary>
        /// Mouse points in image pixels, that is, the mouse position divided by ZoomFactor.
        /// pic_MouseMove refreshes ptSelect_MouseLocation and ptPic_MouseLocation, and
        /// pic_MouseDown copies the former into ptSelect_MouseDown as the fixed corner of a new
        /// selection.
        /// </summary>
        private Point _ptSelect_MouseDown = new Point();
        private Point _ptSelect_MouseUp = new Point();
        /// <summary>
        /// Records where Selection was pressed, in the coordinates its mouse events report. The
        /// Move tick subtracts it so the grabbed spot stays under the cursor.
        /// </summary>
        private Point _ptGrab = new Point();
        private Point _ptPic_MouseLocation = new Point();
        private int _ZoomIndex = 2; // index into the zoom list
        private Point _ptSelect_MouseLocation = new Point();
        /// <summary>
        /// Selection bounds in image pixels. The recSelection setter keeps width and height at 10
        /// or more and rebuilds Selection; code that writes this field directly skips both. The
        /// starting 10 by 10 equals that minimum.
        /// </summary>
        private Rectangle _recSelection = new Rectangle(0, 0, 10, 10);
        /// <summary>
        /// _numCorners and _numEdges act as "nothing pulled". During a resize exactly one of the
        /// two holds a real value, so only one of the tick's two switches acts.
        /// </summary>
        private enuEdit_PullCorners _ePullCorner = enuEdit_PullCorners._numCorners;
        private enuEdit_PullEdges _ePullEdge = enuEdit_PullEdges._numEdges;
        /// <summary>
        /// Selection state, normally changed through the eEdit property. Its setter stops or starts
        /// the poll timer, cuts or merges pixels, and picks the selection cursor. btnEdit_SelectAll
        /// writes the field directly to skip those side effects.
        /// </summary>
        private enuEdit _eEdit = enuEdit.idle;
        private Point ptRotateP1 = new Point();
        private Point ptRotateP2 = new Point();
        /// <summary>
        /// Picture-click mode: idle, one of four colour-sampling modes, or Seeding for flood fill.
        /// A click in the picture or the selection acts on the mode and returns it to idle.
        /// </summary>
        private enuMode _eMode = enuMode.idle;
        /// <summary>
        /// The full-size working image behind Image_Edit. The getter fills it with a white 250 by
        /// 250 bitmap on first use.
        /// </summary>
        private Bitmap _bmpImage_Edit = null;
        /// <summary>
        /// Files still waiting from the last multi-file Load. With Fast Load checked, each Save
        /// loads the first of them and removes it from the list.
        /// </summary>
        List<string> lstFilenames = new List<string>();
        private string strFilename = "";
        private Color clrTransparent = Color.FromArgb(1, 2, 3);
        private Color clrColor_Fill = Color.White;
        /// <summary>
        /// Re-entry flag for the Color_ForceColor setter, set while that setter pushes the colour
        /// into the sliders.
        /// </summary>
        private bool bolColor_ForceColor_Ignore = false;
        private Color clrColor_ForceColor = Color.White;
        private Color clrColor_Border = Color.White;
        /// <summary>
        /// Whether a Control key is down, tracked from the txtFocus KeyDown and KeyUp events; the
        /// shortcut cases test this flag.
        /// </summary>
        private bool bolControlKey = false;
        /// <summary>
        /// _bmpSelection_Unrotated is the base every wheel or mouse rotation starts from.
        /// _bmpSelection is what Selection shows when it is rebuilt outside the Select state.
        /// </summary>
        private Bitmap _bmpSelection_Unrotated = null;
        private Bitmap _bmpSelection = null;
        /// <summary>
        /// The eyedropper and rotate cursors are built from resources by their properties on first
        /// use. cursor_Pic and cursor_Selection are applied when the mouse enters the picture or
        /// the selection, and the eMode and eEdit setters change them.
        /// </summary>
        private Cursor _cursor_EyeDropper = null;
        private Cursor _cursor_Ruler = null;
        private Cursor _cursor_Pic = Cursors.Arrow;
        private Cursor _cursor_Selection = Cursors.Arrow;
        private Cursor _cursor_Default = Cursors.Arrow;

        /// <summary>
        /// Sets up the borderless window, the timers, the rotation table, the focus box, and
        /// SPContainer with its heading, progress bar and picture, then builds the context menu and
        /// the four menu groups.
        /// </summary>
        public formPictus()
        {
            InitializeComponent();

            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;


            tmrGrbHide.Enabled = false;
            tmrGrbHide.Interval = 200;
            tmrGrbHide.Tick += TmrGrbHide_Tick;
            tmrMessage.Enabled = false;
            tmrMessage.Interval = 2000;
            tmrMessage.Tick += TmrMessage_Tick;
            tmrEdit_Select.Enabled = false;
            tmrEdit_Select.Interval = 200;
            tmrEdit_Select.Tick += tmrEdit_Select_Tick;

            // Fills fltRotationAngles before anything can read Rotation.
            Rotation_Build();

            // picForm fills the client area and passes focus on to txtFocus; SPContainer is then
            // built on top of it.
            Controls.Add(picForm);
            picForm.Dock = DockStyle.Fill;
            picForm.BackColor = Color.Gray;
            picForm.GotFocus += _GotFocus;

            // The focus box receives focus from _GotFocus, so key presses reach TxtFocus_KeyDown.
            Controls.Add(txtFocus);
            txtFocus.KeyDown += TxtFocus_KeyDown;
            txtFocus.KeyUp += TxtFocus_KeyUp;
            #region SPContainer
            SPContainer = new SPContainer(ref picForm, "Pictus Main");

            lblHeading = new Label(ref SPContainer);
            lblHeading.Text = "new file";
            lblHeading.AutoSize = true;

            proBar = new ProgressBar(ref SPContainer);
            proBar.Visible = false;

            pic = new PictureBox(ref SPContainer);
            // Only the Image_Edit getter runs here. It creates the default white bitmap, and pic
            // shows that same bitmap object rather than the copy the setter would give it.
            pic.Image = Image_Edit;
            // pic is set to stretch its image, and elsewhere it is sized to the image size times
            // ZoomFactor; together these produce the zoomed view.
            pic.SizeMode = PictureBoxSizeMode.StretchImage;
            pic.MouseClick = pic_MouseClick;
            pic.MouseDown = pic_MouseDown;
            pic.MouseUp = pic_MouseUp;
            pic.MouseMove = pic_MouseMove;
            pic.MouseWheel = pic_MouseWheel;
            pic.MouseEnter = pic_MouseEnter;
            pic.MouseLeave = pic_MouseLeave;

            #endregion

            cMnu_Build();

            #region control buttons
            // This must run before the lines below, because they colour track bars that
            // ControlButtons_Build creates.
            ControlButtons_Build();


            #endregion

            SPContainer.BackColor = Color.LightGray;
            SPContainer.ForeColor = Color.Black;
            pic.BackColor = Color.White;
            trbForceColor_R.BackColor = Color.Red;
            trbForceColor_G.BackColor = Color.Green;
            trbForceColor_B.BackColor = Color.Blue;


            // Layout waits for FormPictus_Activated, which maximizes the form before placeObjects
            // reads picForm's size.
            Activated += FormPictus_Activated;

            GotFocus += _GotFocus;

        }

        /// <summary>
        /// Clears ControlKey when any Control key is released; other keys are ignored.
        /// </summary>
        private void TxtFocus_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.ControlKey:
                case Keys.LControlKey:
                case Keys.RControlKey:
                    ControlKey = false;
                    break;
            }
        }

        /// <summary>
        /// Handles the shortcuts first: Escape ends editing, and Ctrl+C, Ctrl+V and Ctrl+X copy,
        /// paste and cut. Then, while a selection is held, it handles Delete and the arrow keys.
        /// </summary>
        private void TxtFocus_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            {
                case Keys.ControlKey:
                case Keys.LControlKey:
                case Keys.RControlKey:
                    ControlKey = true;
                    break;
                case Keys.Escape:
                    // Going idle through the eEdit setter merges any floating selection back into
                    // the image.
                    eEdit = enuEdit.idle;
                    break;
                case Keys.C:
                    if (ControlKey)
                        mnuEditSelection_Copy_Click(sender, e);
                    break;
                case Keys.V:
                    // Ctrl+V with no selection pastes through mnuEditSelection_Paste_Click. With a
                    // selection, the clipboard image replaces the selection's pixels and the
                    // selection moves to the top-left corner at the clipboard image's size.
                    if (ControlKey && Clipboard.ContainsImage())
                    {
                        if (Selection == null)
                        {
                            mnuEditSelection_Paste_Click(sender, e);
                            break;
                        }

                        SPContainer.Building_Start();
                        // The bmpSelection setter disposes the previous selection bitmap, stores a
                        // copy as the unrotated base and resets the rotation index.
                        bmpSelection = new Bitmap(Clipboard.GetImage());
                        // Pixels matching Color_Transparent become fully transparent, so when the
                        // selection is merged those areas let the image underneath show.
                        bmpSelection.MakeTransparent(Color_Transparent);
                        Selection.cEle.rec = recSelection = new Rectangle(0, 0, bmpSelection.Width, bmpSelection.Height);
                        // The handles are placed again because the selection's size has changed.
                        Selection_Build_PlaceHandles();
                        SPContainer.Building_Complete();
                    }
                    break;
                case Keys.X:
                    if (ControlKey)
                        mnuEditSelection_Cut_Click(sender, e);
                    break;
            }
            // This second switch runs after the shortcut switch, so one key can be handled by
            // both; only the Hold state reacts here.
            switch (eEdit)
            {
                case enuEdit.Hold:
                    switch (e.KeyCode)
                    {
                        case Keys.Delete:
                            // Delete discards the selection. Selection_Destroy never merges it, so
                            // the area it was lifted from keeps the fill written by
                            // Selection_CutImage.
                            Selection_Destroy();
                            break;
                        case Keys.Left:
                            // Each arrow press moves the selection one image pixel. The
                            // recSelection setter rebuilds Selection, and the element rectangle is
                            // then set in displayed pixels, so at zoom factor 2 one press moves it
                            // two screen pixels.
                            recSelection = new Rectangle(new Point(recSelection.Left - 1, recSelection.Top), recSelection.Size);
                            Selection.cEle.rec = recSelectionZoom;
                            break;
                        case Keys.Right:
                            recSelection = new Rectangle(new Point(recSelection.Left + 1, recSelection.Top), recSelection.Size);
                            Selection.cEle.rec = recSelectionZoom;
                            break;
                        case Keys.Up:
                            recSelection = new Rectangle(new Point(recSelection.Left, recSelection.Top - 1), recSelection.Size);
                            Selection.cEle.rec = recSelectionZoom;
                            break;
                        case Keys.Down:
                            recSelection = new Rectangle(new Point(recSelection.Left, recSelection.Top + 1), recSelection.Size);
                            Selection.cEle.rec = recSelectionZoom;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Passes focus on to txtFocus whenever the form or picForm receives it, so key presses
        /// reach the shortcut handlers.
        /// </summary>
        private void _GotFocus(object sender, EventArgs e)
        {
            txtFocus.Focus();
        }

        private void FormPictus_Activated(object sender, EventArgs e)
        {
            txtFocus.Focus();
            // Every activation refocuses the key box; the rest of the method runs only on the
            // first activation.
            if (bolActivated)
                return;

            WindowState = FormWindowState.Maximized;
            placeObjects();
            bolActivated = true;
        }

        /// <summary>
        /// Polls the mouse every 200 ms while eEdit is Move, Select or reSize. It takes
        /// Control.MousePosition, subtracts pic's position and divides by ZoomFactor to reach image
        /// pixels. Every recSelection assignment here runs Selection_Build.
        /// </summary>
        private void tmrEdit_Select_Tick(object sender, EventArgs e)
        {
            switch (eEdit)
            {
                case enuEdit.Move:
                    // Subtracting ptGrab keeps the grabbed point under the cursor. At factor 1,
                    // with pic.Left 30, mouse X 130 and grab X 20, the selection's left edge
                    // becomes 80.
                    ptSelect_MouseLocation = new Point((int)((MousePosition.X - ptGrab.X - pic.Left) / ZoomFactor), (int)((MousePosition.Y - ptGrab.Y - pic.Top) / ZoomFactor));
                    recSelection = new Rectangle(ptSelect_MouseLocation, recSelection.Size);
                    break;
                case enuEdit.Select:
                    // The current mouse point and the ptSelect_MouseDown corner from pic_MouseDown
                    // are passed to classMath3.RectangleFromTwoPoints to form the new selection
                    // bounds.
                    Point ptScreenWindow = new Point((int)((MousePosition.X - pic.Left) / ZoomFactor), (int)((MousePosition.Y - pic.Top) / ZoomFactor));
                    recSelection = Math3.classMath3.RectangleFromTwoPoints(ptScreenWindow, ptSelect_MouseDown);
                    break;
                case enuEdit.reSize:
                    // Each tick shows the name of the element under the mouse as a status message.
                    classSweepAndPrune_Element cEleTemp = SPContainer.cEleUnderMouse;
                    if (cEleTemp != null)
                        Message(cEleTemp.Name);
                    Point ptPull = new Point((int)((MousePosition.X - pic.Left) / ZoomFactor), (int)((MousePosition.Y - pic.Top) / ZoomFactor));
                    // Each corner keeps its opposite corner fixed. With recSelection
                    // (10,10,50,50), right and bottom are 60, so pulling TL to (20,15) gives
                    // (20,15,40,45). Pulling past the fixed side gives a negative size, which the
                    // setter raises to 10.
                    switch (ePullCorner)
                    {
                        case enuEdit_PullCorners.TL:
                            recSelection = new Rectangle(ptPull, new Size(recSelection.Right - ptPull.X, recSelection.Bottom - ptPull.Y));
                            break;
                        case enuEdit_PullCorners.TR:
                            recSelection = new Rectangle(new Point(recSelection.Left, ptPull.Y), new Size(ptPull.X - recSelection.Left, recSelection.Bottom - ptPull.Y));
                            break;
                        case enuEdit_PullCorners.BL:
                            recSelection = new Rectangle(new Point(ptPull.X, recSelection.Top), new Size(recSelection.Right - ptPull.X, ptPull.Y - recSelection.Top));
                            break;
                        case enuEdit_PullCorners.BR:
                            recSelection = new Rectangle(recSelection.Location, new Size(ptPull.X - recSelection.Left, ptPull.Y - recSelection.Top));
                            break;
                    }
                    // Edges change one side only. The other switch's value is the "none" sentinel,
                    // so only one of the two switches assigns.
                    switch (ePullEdge)
                    {
                        case enuEdit_PullEdges.Top:
                            recSelection = new Rectangle(new Point(recSelection.Left, ptPull.Y), new Size(recSelection.Width, recSelection.Bottom - ptPull.Y));
                            break;
                        case enuEdit_PullEdges.Bottom:
                            recSelection = new Rectangle(recSelection.Location, new Size(recSelection.Width, ptPull.Y - recSelection.Top));
                            break;
                        case enuEdit_PullEdges.Left:
                            recSelection = new Rectangle(new Point(ptPull.X, recSelection.Top), new Size(recSelection.Right - ptPull.X, recSelection.Height));
                            break;
                        case enuEdit_PullEdges.Right:
                            recSelection = new Rectangle(recSelection.Location, new Size(ptPull.X - recSelection.Left, recSelection.Height));
                            break;
                    }
                    break;

            }
        }

        /// <summary>
        /// Runs once per message: it restores the heading to the file name, padded with spaces, and
        /// stops the timer.
        /// </summary>
        private void TmrMessage_Tick(object sender, EventArgs e)
        {
            lblHeading.Text = Filename + "                                                ";
            tmrMessage.Enabled = false;
        }

        /// <summary>
        /// Reads the group box that btnControl_MouseEnter stored in Tag. Once that box is no longer
        /// under the mouse, or nothing is, it hides every group box and stops the timer; otherwise
        /// it checks again after 200 ms.
        /// </summary>
        private void TmrGrbHide_Tick(object sender, EventArgs e)
        {
            List<classSweepAndPrune_Element> lstEle = SPContainer.ElementsUnderMouse;
            GroupBox grb = (GroupBox)tmrGrbHide.Tag;
            if (lstEle == null || !lstEle.Contains(grb.cEle))
            {
                tmrGrbHide.Enabled = false;
                SPContainer.Building_Start();
                for (int x = 0; x < lstControl.Count; x++)
                {
                    Button b = lstControl[x];
                    GroupBox g = (GroupBox)b.Tag;
                    g.Hide();
                }
                SPContainer.Building_Complete();
            }
        }

        #region pic events
        /// <summary>
        /// Reacts to left presses only, and ptSelect_MouseDown takes the last point from
        /// pic_MouseMove. In idle mode: a press in Hold stores the selection's pixels and goes
        /// idle, which merges them; a press in idle starts a new selection; a press in reSize ends
        /// the resize.
        /// </summary>
        private void pic_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            ptSelect_MouseDown = ptSelect_MouseLocation;

            switch (eMode)
            {
                case enuMode.idle:
                    switch (eEdit)
                    {
                        case enuEdit.Hold:
                            // Refreshing bmpSelection from what Selection shows also resets the
                            // unrotated base and the rotation index, before the idle transition
                            // pastes the pixels.
                            bmpSelection = new Bitmap(Selection.BackgroundImage);
                            eEdit = enuEdit.idle;
                            break;
                        case enuEdit.idle://start a new selection?
                            eEdit = enuEdit.Select;
                            break;
                        case enuEdit.reSize:
                            eEdit = enuEdit.Hold;
                            break;
                        case enuEdit.Select:
                            break;
                    }
                    break;
            }
        }

        private void pic_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            ptSelect_MouseUp = ptSelect_MouseLocation;

            switch (eMode)
            {
                case enuMode.idle:
                    switch (eEdit)
                    {
                        case enuEdit.Hold:
                            break;
                        case enuEdit.idle:
                            break;
                        case enuEdit.Move:
                            eEdit = enuEdit.Hold;
                            break;
                        // Selection_Build runs while eEdit is still Select, so it copies pixels
                        // from pic.Image. Only afterwards does the setter cut that area, so the
                        // selection holds the original pixels rather than the fill colour.
                        case enuEdit.Select:
                            Selection_Build();
                            eEdit = enuEdit.Hold;
                            break;
                        case enuEdit.reSize:
                            Selection_Build();
                            eEdit = enuEdit.Hold;
                            break;
                        // Going idle first merges any selection. Rotate_Spiral then uses the last
                        // point that pic_MouseMove stored in RotateP1.
                        case enuEdit.Rotate_Spiral:
                            eEdit = enuEdit.idle;
                            Rotate_Spiral(ptRotateP1);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Converts the mouse position to image pixels: at zoom index 4 (factor 2), e.X 100 gives x
        /// 50. Both location fields get that point, and during a spiral rotation it also becomes
        /// RotateP1.
        /// </summary>
        private void pic_MouseMove(object sender, MouseEventArgs e)
        {
            semMouseMove.WaitOne();
            Point ptMouseLocation = new Point((int)(e.X / ZoomFactor), (int)(e.Y / ZoomFactor));
            ptPic_MouseLocation = ptMouseLocation;
            ptSelect_MouseLocation = ptMouseLocation;
            switch (eMode)
            {
                case enuMode.idle:
                    switch (eEdit)
                    {
                        case enuEdit.Hold:
                            break;
                        case enuEdit.Move:
                            break;
                        case enuEdit.idle:
                            break;
                        case enuEdit.Select:
                            break;
                        case enuEdit.Rotate_Spiral:
                            RotateP1 = ptMouseLocation;
                            break;
                    }
                    break;
            }
            semMouseMove.Release();
        }

        private void pic_MouseWheel(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Sampling modes read the clicked pixel from pic.Image. A click outside the image makes
        /// GetPixel throw; the exception is ignored, and the mode returns to idle either way.
        /// Seeding runs a flood fill from the clicked pixel.
        /// </summary>
        private void pic_MouseClick(object sender, MouseEventArgs e)
        {
            switch (eMode)
            {
                case enuMode.SampleColor_ForceColor:
                    try
                    {
                        Color_ForceColor = pic.Image.GetPixel(ptPic_MouseLocation.X, ptPic_MouseLocation.Y);
                    }
                    catch (Exception)
                    { }
                    eMode = enuMode.idle;
                    break;
                case enuMode.SampleColor_Border:
                    try
                    {
                        Color_Border = pic.Image.GetPixel(ptPic_MouseLocation.X, ptPic_MouseLocation.Y);
                    }
                    catch (Exception)
                    { }
                    eMode = enuMode.idle;
                    break;
                case enuMode.SampleColor_Fill:
                    try
                    {
                        Color_Fill = pic.Image.GetPixel(ptPic_MouseLocation.X, ptPic_MouseLocation.Y);
                    }
                    catch (Exception)
                    { }
                    eMode = enuMode.idle;
                    break;
                case enuMode.SampleColor_Transparent:
                    try
                    {
                        Color_Transparent = pic.Image.GetPixel(ptPic_MouseLocation.X, ptPic_MouseLocation.Y);
                    }
                    catch (Exception)
                    { }
                    eMode = enuMode.idle;
                    break;
                case enuMode.Seeding:
                    FloodFill(new Point(ptPic_MouseLocation.X, ptPic_MouseLocation.Y));
                    eMode = enuMode.idle;
                    break;
            }
        }

        /// <summary>
        /// Attaches the shared context menu and applies the picture cursor chosen by the eMode
        /// setter.
        /// </summary>
        private void pic_MouseEnter(object sender, MouseEventArgs e)
        {
            pic.ContextMenu = cMnu;
            Cursor = cursor_Pic;
        }

        private void pic_MouseLeave(object sender, MouseEventArgs e)
        {
            Cursor = cursor_Default;
        }
        #endregion

        #region menu click methods

        /// <summary>
        /// Makes the selection's pixels the whole image. The selection moves to (0,0) at its
        /// bitmap's size, the picture and scroll area shrink to fit, and Image_Edit is replaced by
        /// the bitmap, whose setter resizes pic again by ZoomFactor. Capturing BuildingInProgress
        /// first lets a caller that is already building keep control of Building_Complete.
        /// </summary>
        private void mnuEditSelection_Crop_Click(object sender, EventArgs e)
        {
            if (Selection == null)
                return;
            Bitmap bmp = new Bitmap(Selection.BackgroundImage);
            bool bolBuildingInProgress = SPContainer.BuildingInProgress;
            SPContainer.Building_Start();
            Selection.cEle.rec = _recSelection = new Rectangle(0, 0, bmp.Width, bmp.Height);
            eEdit = enuEdit.Hold;
            pic.Width = bmp.Width;
            pic.Height = bmp.Height;
            SPContainer.recSPArea = new Rectangle(0, 0, pic.Right, pic.Bottom);
            Selection_Build_PlaceHandles();
            pic.cEle.NeedsToBeRedrawn = true;
            SPContainer.NeedsToBeRedrawn = true;
            Image_Edit = bmp;
            if (!bolBuildingInProgress)
                SPContainer.Building_Complete();
        }

        /// <summary>
        /// Pastes the clipboard image as a new floating selection at (0,0), made transparent where
        /// it matches Color_Transparent, and grows pic if the paste is larger. Image_Edit is not
        /// changed until the selection is merged.
        /// </summary>
        private void mnuEditSelection_Paste_Click(object sender, EventArgs e)
        {
            if (Clipboard.ContainsImage())
            {
                bool bolBuildingInProgress = SPContainer.BuildingInProgress;
                SPContainer.Building_Start();
                bmpSelection = (Bitmap)Clipboard.GetImage();
                bmpSelection.MakeTransparent(Color_Transparent);
                recSelection = new Rectangle(0, 0, bmpSelection.Width, bmpSelection.Height);
                // Selection exists here even if it was null before, because the recSelection
                // setter on the previous line already ran Selection_Build.
                Selection.cEle.rec = recSelectionZoom;
                Selection_Build();
                if (pic.Width < Selection.Width)
                    pic.Width = Selection.Width;
                if (pic.Height < Selection.Height)
                    pic.Height = Selection.Height;
                // If eMode was a sampling or seeding mode, entering idle runs the setter's
                // Selection_Paste and merges this selection at once. If eMode is already idle, the
                // setter returns early.
                eMode = enuMode.idle;
                eEdit = enuEdit.Hold;
                if (!bolBuildingInProgress)
                    SPContainer.Building_Complete();
            }
        }

        /// <summary>
        /// Works like Paste, but pic and the scroll area take the clipboard image's size.
        /// Image_Edit itself is not changed here.
        /// </summary>
        private void mnuEditSelection_PasteNew_Click(object sender, EventArgs e)
        {
            if (Clipboard.ContainsImage())
            {
                bool bolBuildingInProgress = SPContainer.BuildingInProgress;
                SPContainer.Building_Start();
                bmpSelection = (Bitmap)Clipboard.GetImage();
                bmpSelection.MakeTransparent(Color_Transparent);
                recSelection = new Rectangle(0, 0, bmpSelection.Width, bmpSelection.Height);
                Selection.cEle.rec = recSelectionZoom;
                Selection_Build();
                pic.Size = bmpSelection.Size;
                SPContainer.recSPArea = new Rectangle(0, 0, pic.Right, pic.Bottom);
                eMode = enuMode.idle;
                eEdit = enuEdit.Hold;
                if (!bolBuildingInProgress)
                    SPContainer.Building_Complete();
            }
        }

        /// <summary>
        /// Puts a copy of the selection's pixels on the clipboard; with no selection it does
        /// nothing.
        /// </summary>
        private void mnuEditSelection_Copy_Click(object sender, EventArgs e)
        {
            if (Selection == null)
                return;
            Bitmap bmp = new Bitmap(Selection.BackgroundImage);
            Clipboard.SetImage(bmp);
        }

        /// <summary>
        /// Copies the selection to the clipboard, then discards it. The area it came from already
        /// holds the Color_Transparent fill written when selecting ended.
        /// </summary>
        private void mnuEditSelection_Cut_Click(object sender, EventArgs e)
        {
            if (Selection == null)
                return;
            Clipboard.SetImage(new Bitmap(Selection.BackgroundImage));
            Selection_Destroy();
        }

        /// <summary>
        /// Flips a copy of the selection left to right. The size is unchanged, so the bounds and
        /// handles stay where they are, and going through bmpSelection makes the flipped image the
        /// new rotation base.
        /// </summary>
        private void mnuEditFlip_Horizontal_Click(object sender, EventArgs e)
        {
            if (Selection == null)
                return;
            Bitmap bmp = new Bitmap(Selection.BackgroundImage);
            bmp.RotateFlip(RotateFlipType.RotateNoneFlipX);
            SPContainer.Building_Start();
            bmpSelection = bmp;
            Selection.BackgroundImage = new Bitmap(bmp);
            SPContainer.Building_Complete();
        }

        private void mnuEditFlip_Vertical_Click(object sender, EventArgs e)
        {
            if (Selection == null)
                return;
            Bitmap bmp = new Bitmap(Selection.BackgroundImage);
            // Rotate180FlipX turns the image 180 degrees and then mirrors it left to right;
            // together these flip it top to bottom only.
            bmp.RotateFlip(RotateFlipType.Rotate180FlipX);
            SPContainer.Building_Start();
            bmpSelection = bmp;
            Selection.BackgroundImage = new Bitmap(bmp);
            SPContainer.Building_Complete();
        }

        /// <summary>
        /// Turns the selection 90 degrees about its centre. A 100 by 50 selection at (0,0) has
        /// centre (50,25), and the 50 by 100 result is placed at (25,-25). Writing _recSelection
        /// skips the setter's minimum size and rebuild, so the element rectangle and handles are
        /// updated by hand.
        /// </summary>
        private void mnuEditRotate_QuarterTurn_Click(object sender, EventArgs e)
        {
            if (Selection == null)
                return;
            Point pt = new Point(recSelection.Left + recSelection.Width / 2, recSelection.Top + recSelection.Height / 2);
            Bitmap bmp = new Bitmap(Selection.BackgroundImage);
            bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
            SPContainer.Building_Start();
            bmpSelection = new Bitmap(bmp);
            Selection.BackgroundImage = bmp;
            _recSelection = new Rectangle(new Point(pt.X - bmp.Width / 2, pt.Y - bmp.Height / 2), bmp.Size);
            Selection.cEle.rec = recSelectionZoom;
            Selection_Build_PlaceHandles();
            SPContainer.Building_Complete();
        }

        /// <summary>
        /// A half turn keeps width and height, so only the bitmap and the rotation base change.
        /// </summary>
        private void mnuEditRotate_HalfTurn_Click(object sender, EventArgs e)
        {
            if (Selection == null)
                return;
            Bitmap bmp = new Bitmap(Selection.BackgroundImage);
            bmp.RotateFlip(RotateFlipType.Rotate180FlipNone);
            SPContainer.Building_Start();
            bmpSelection = bmp;
            Selection.BackgroundImage = new Bitmap(bmp);
            SPContainer.Building_Complete();
        }

        /// <summary>
        /// Same as the quarter turn but in the opposite direction: the centre is kept and width and
        /// height are swapped.
        /// </summary>
        private void mnuEditRotate_ThreeQuarterTurn_Click(object sender, EventArgs e)
        {
            if (Selection == null)
                return;
            Point pt = new Point(recSelection.Left + recSelection.Width / 2, recSelection.Top + recSelection.Height / 2);
            Bitmap bmp = new Bitmap(Selection.BackgroundImage);
            bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
            SPContainer.Building_Start();
            bmpSelection = new Bitmap(bmp);
            Selection.BackgroundImage = bmp;
            _recSelection = new Rectangle(new Point(pt.X - bmp.Width / 2, pt.Y - bmp.Height / 2), bmp.Size);
            Selection.cEle.rec = recSelectionZoom;
            Selection_Build_PlaceHandles();
            SPContainer.Building_Complete();
        }

        /// <summary>
        /// Enters the spiral state and loads the chosen files as source images, showing the first
        /// in pic while Image_Edit stays unchanged. The spiral is drawn on the next left release
        /// over the picture. Cancelling the dialog keeps both the state and the previous list.
        /// </summary>
        private void mnuEditRotate_Spiral_Click(object sender, EventArgs e)
        {
            eEdit = enuEdit.Rotate_Spiral;
            OpenFileDialog op = new OpenFileDialog();
            op.Title = "select image source files";
            op.Multiselect = true;
            if (op.ShowDialog() == DialogResult.OK)
            {
                lstSourceImages.Clear();
                for (int x = 0; x < op.FileNames.Length; x++)
                {
                    if (System.IO.File.Exists(op.FileNames[x]))
                    {
                        Bitmap bmp = new Bitmap(op.FileNames[x]);
                        if (bmp != null)
                            lstSourceImages.Add(bmp);
                    }
                }
                if (lstSourceImages.Count > 0)
                    pic.Image = lstSourceImages[0];
            }
        }

        /// <summary>
        /// Starts a mouse rotation: the next press on the selection fixes the first point, and the
        /// release applies the rotation.
        /// </summary>
        private void mnuEditRotate_Mouse_Click(object sender, EventArgs e)
        {
            eEdit = enuEdit.RotatePt1;
        }

        /// <summary>
        /// The next click on the picture or selection samples the transparent colour.
        /// </summary>
        private void mnuEditSelection_SetTransparentColor(object sender, EventArgs e)
        {
            eMode = enuMode.SampleColor_Transparent;
        }
        #endregion

        #region Selection methods
        #region Selection button methods
        #region button methods
        /// <summary>
        /// Each handle's Tag holds the cursor assigned to it in Selection_Build.
        /// </summary>
        private void btnSelectionHandle_MouseEnter(object sender, EventArgs e)
        {
            SPObjects.Button btn = (SPObjects.Button)sender;
            Cursor = (Cursor)btn.Tag;
        }

        /// <summary>
        /// A press on a corner in Hold starts resizing from that corner and starts the poll timer
        /// through the eEdit setter. IndexOf gives the enum value because the handles are stored in
        /// enum order. A press while already resizing cancels back to Hold.
        /// </summary>
        private void btnSelectionCorner_MouseDown(object sender, MouseEventArgs e)
        {
            switch (eEdit)
            {
                case enuEdit.Hold:
                    SPObjects.Button btn = (SPObjects.Button)sender;
                    ePullCorner = (enuEdit_PullCorners)lstEdit_Selection_Corners.IndexOf(btn);
                    ePullEdge = enuEdit_PullEdges._numEdges;
                    eEdit = enuEdit.reSize;
                    break;
                case enuEdit.reSize:
                    ePullCorner = enuEdit_PullCorners._numCorners;
                    ePullEdge = enuEdit_PullEdges._numEdges;
                    eEdit = enuEdit.Hold;
                    break;
            }
        }

        /// <summary>
        /// Releasing ends a move, selection or resize by returning to Hold, and the setter stops
        /// the poll timer.
        /// </summary>
        private void btnSelectionCorner_MouseUp(object sender, MouseEventArgs e)
        {
            switch (eEdit)
            {
                case enuEdit.Move:
                    eEdit = enuEdit.Hold;
                    break;
                case enuEdit.Select:
                case enuEdit.reSize:
                    eEdit = enuEdit.Hold;
                    break;
            }
        }

        private void btnSelectionCorner_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// The edge counterpart of the corner press: it fixes the pulled edge, clears the corner,
        /// and toggles between Hold and reSize.
        /// </summary>
        private void btnSelectionEdge_MouseDown(object sender, MouseEventArgs e)
        {
            switch (eEdit)
            {
                case enuEdit.Hold:
                    SPObjects.Button btn = (SPObjects.Button)sender;
                    ePullCorner = enuEdit_PullCorners._numCorners;
                    ePullEdge = (enuEdit_PullEdges)lstEdit_Selection_Edges.IndexOf(btn);
                    eEdit = enuEdit.reSize;
                    break;
                case enuEdit.reSize:
                    ePullCorner = enuEdit_PullCorners._numCorners;
                    ePullEdge = enuEdit_PullEdges._numEdges;
                    eEdit = enuEdit.Hold;
                    break;
            }
        }

        private void btnSelectionEdge_MouseUp(object sender, MouseEventArgs e)
        {
            switch (eEdit)
            {
                case enuEdit.Move:
                    eEdit = enuEdit.Hold;
                    break;
                case enuEdit.Select:
                case enuEdit.reSize:
                    eEdit = enuEdit.Hold;
                    break;
            }
        }

        private void btnSelectionEdge_MouseLeave(object sender, MouseEventArgs e)
        {

        }
        #endregion
        #region Selection body methods
        /// <summary>
        /// In the rotation states, records the mouse point as the selection's event reports it. In
        /// RotatePt2 it redraws the selection as its unrotated image with a guide line from
        /// RotateP1 to the mouse, drawn in yellow and then in black one pixel down and to the
        /// right.
        /// </summary>
        private void Selection_MouseMove(object sender, MouseEventArgs e)
        {
            switch (eEdit)
            {
                case enuEdit.RotatePt1:
                case enuEdit.Rotate_Spiral:
                    RotateP1 = new Point(e.X, e.Y);
                    break;
                case enuEdit.RotatePt2:
                    RotateP2 = new Point(e.X, e.Y);
                    bool bolBuildingInProgress = SPContainer.BuildingInProgress;
                    SPContainer.Building_Start();
                    Bitmap bmp = new Bitmap(bmpSelection_Unrotated);
                    using (Graphics gfx = Graphics.FromImage(bmp))
                    {
                        gfx.DrawLine(Pens.Yellow, RotateP1, RotateP2);
                        gfx.DrawLine(Pens.Black, new Point(RotateP1.X + 1, RotateP1.Y + 1), new Point(RotateP2.X + 1, RotateP2.Y + 1));
                    }
                    Selection.BackgroundImage = bmp;
                    Selection.cEle.NeedsToBeRedrawn = true;
                    if (!bolBuildingInProgress)
                        SPContainer.Building_Complete();
                    break;
            }
        }

        /// <summary>
        /// ptGrab records the press for the Move tick and for sampling. Sampling divides by
        /// ZoomFactor because the selection's bitmap is full size: at factor 2, a press at (40,10)
        /// samples pixel (20,5). In idle mode a press toggles between Hold and Move, or fixes
        /// RotateP1 and waits for the second point.
        /// </summary>
        private void Selection_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            ptGrab = new Point(e.X, e.Y);


            switch (eMode)
            {
                case enuMode.SampleColor_ForceColor:
                    try
                    {
                        Color_ForceColor = Selection.BackgroundImage.GetPixel((int)(ptGrab.X / ZoomFactor), (int)(ptGrab.Y / ZoomFactor));
                    }
                    catch (Exception)
                    { }
                    eMode = enuMode.idle;
                    break;
                case enuMode.SampleColor_Fill:
                    try
                    {
                        Color_Fill = Selection.BackgroundImage.GetPixel((int)(ptGrab.X / ZoomFactor), (int)(ptGrab.Y / ZoomFactor));
                    }
                    catch (Exception)
                    { }
                    eMode = enuMode.idle;
                    break;
                case enuMode.SampleColor_Border:
                    try
                    {
                        Color_Border = Selection.BackgroundImage.GetPixel((int)(ptGrab.X / ZoomFactor), (int)(ptGrab.Y / ZoomFactor));
                    }
                    catch (Exception)
                    { }
                    eMode = enuMode.idle;
                    break;
                case enuMode.SampleColor_Transparent:
                    try
                    {
                        Color_Transparent = Selection.BackgroundImage.GetPixel((int)(ptGrab.X / ZoomFactor), (int)(ptGrab.Y / ZoomFactor));
                    }
                    catch (Exception)
                    { }
                    eMode = enuMode.idle;
                    break;
                case enuMode.idle:
                    switch (eEdit)
                    {
                        case enuEdit.Move:
                            eEdit = enuEdit.Hold;
                            break;
                        case enuEdit.Hold:
                            eEdit = enuEdit.Move;
                            break;
                        case enuEdit.RotatePt1:
                            RotateP1 = ptGrab;
                            eEdit = enuEdit.RotatePt2;
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Releasing ends a move or resize; in RotatePt2 it applies the rotation between the two
        /// points.
        /// </summary>
        private void Selection_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;
            switch (eEdit)
            {
                case enuEdit.Move:
                    eEdit = enuEdit.Hold;
                    break;
                case enuEdit.Select:
                case enuEdit.reSize:
                    eEdit = enuEdit.Hold;
                    break;
                case enuEdit.RotatePt2:
                    Selection_Rotate();
                    break;
            }
        }

        /// <summary>
        /// In Hold, wheel up advances the angle index by one step (two degrees) and wheel down goes
        /// back one. The unrotated base is then rotated by the resulting absolute angle,
        /// Color_Transparent pixels are made transparent, and the bounds are recentred.
        /// SPContainer.Scrolling_Override is set first.
        /// </summary>
        private void Selection_MouseWheel(object sender, MouseEventArgs e)
        {
            semMouseMove.WaitOne();
            switch (eEdit)
            {
                case enuEdit.Hold:
                    SPContainer.Scrolling_Override = true;
                    if (e.Delta > 0)
                        RotateLeft();
                    else
                        RotateRight();

                    Bitmap bmp = classGraphics.Rotate(bmpSelection_Unrotated, Rotation);

                    bmp.MakeTransparent(Color_Transparent);
                    // Recentring works like this: a 100 by 50 selection at (0,0) has centre
                    // (50,25), so a 112 by 112 result lands at (-6,-31). The field is written
                    // rather than the property, which skips the 10-pixel minimum and
                    // Selection_Build.
                    Point pt = new Point(recSelection.Left + recSelection.Width / 2, recSelection.Top + recSelection.Height / 2);
                    SPContainer.Building_Start();
                    proBar.Hide();
                    Selection.BackgroundImage = bmp;
                    // a rebuild shows bmpSelection; the unrotated image stays the base of the next turn
                    if (_bmpSelection != null)
                        _bmpSelection.Dispose();
                    // Writing the field rather than the bmpSelection property matters here. The
                    // property setter would replace bmpSelection_Unrotated with this rotated copy
                    // and reset intRotationIndex to 0.
                    _bmpSelection = new Bitmap(bmp);
                    _recSelection = new Rectangle(new Point(pt.X - bmp.Width / 2, pt.Y - bmp.Height / 2), bmp.Size);
                    Selection.cEle.rec = recSelectionZoom;
                    Selection_Build_PlaceHandles();
                    SPContainer.Building_Complete();
                    break;
            }
            semMouseMove.Release();
        }

        /// <summary>
        /// Attaches the shared context menu and applies the selection cursor chosen by the eEdit
        /// setter.
        /// </summary>
        private void Selection_MouseEnter(object sender, MouseEventArgs e)
        {
            Selection.ContextMenu = cMnu;
            Cursor = cursor_Selection;
        }

        private void Selection_MouseLeave(object sender, MouseEventArgs e)
        {
        }

        #endregion
        #endregion
        #endregion

        #region ForceColor methods
        /// <summary>
        /// Moves all three channel bars to the Common value inside one build bracket. If the bars
        /// raise ValueChanged on assignment, each channel handler then updates its label and the
        /// colour.
        /// </summary>
        private void trbForceColor_Common_ValueChanged(object sender, EventArgs e)
        {
            bool bolIsBuilding = SPContainer.BuildingInProgress;
            SPContainer.Building_Start();
            trbForceColor_R.Value = trbForceColor_G.Value = trbForceColor_B.Value = trbForceColor_Common.Value;
            if (!bolIsBuilding)
                SPContainer.Building_Complete();
        }

        /// <summary>
        /// Shows the red value and rebuilds Color_ForceColor from all three bars. That setter
        /// writes the bars back, and its guard flag stops the loop.
        /// </summary>
        private void trbForceColor_R_ValueChanged(object sender, EventArgs e)
        {
            bool bolIsBuilding = SPContainer.BuildingInProgress;
            SPContainer.Building_Start();
            lblR.Text = trbForceColor_R.Value.ToString();
            Color_ForceColor = Color.FromArgb(trbForceColor_R.Value, trbForceColor_G.Value, trbForceColor_B.Value);
            if (!bolIsBuilding)
                SPContainer.Building_Complete();
        }

        /// <summary>
        /// Same as the red handler, for green.
        /// </summary>
        private void trbForceColor_G_ValueChanged(object sender, EventArgs e)
        {
            bool bolIsBuilding = SPContainer.BuildingInProgress;
            SPContainer.Building_Start();
            lblG.Text = trbForceColor_G.Value.ToString();
            Color_ForceColor = Color.FromArgb(trbForceColor_R.Value, trbForceColor_G.Value, trbForceColor_B.Value);
            if (!bolIsBuilding)
                SPContainer.Building_Complete();
        }

        /// <summary>
        /// Same as the red handler, for blue.
        /// </summary>
        private void trbForceColor_B_ValueChanged(object sender, EventArgs e)
        {
            bool bolIsBuilding = SPContainer.BuildingInProgress;
            SPContainer.Building_Start();
            lblB.Text = trbForceColor_B.Value.ToString();
            Color_ForceColor = Color.FromArgb(trbForceColor_R.Value, trbForceColor_G.Value, trbForceColor_B.Value);
            if (!bolIsBuilding)
                SPContainer.Building_Complete();
        }

        /// <summary>
        /// Copies Common's checked state to the three channel boxes.
        /// </summary>
        private void chxForceColor_Common_CheckChanged(object sender, EventArgs e)
        {
            bool bolIsBuilding = SPContainer.BuildingInProgress;
            SPContainer.Building_Start();
            chxForceColor_R.Checked = chxForceColor_G.Checked = chxForceColor_B.Checked = chxForceColor_Common.Checked;
            if (!bolIsBuilding)
                SPContainer.Building_Complete();
        }

        /// <summary>
        /// Shows "+" when ForceColor will add the red value and "-" when it will subtract it.
        /// </summary>
        private void chxForceColorR_CheckChanged(object sender, EventArgs e)
        {
            bool bolIsBuilding = SPContainer.BuildingInProgress;
            SPContainer.Building_Start();
            chxForceColor_R.Text = chxForceColor_R.Checked ? "+ " : "- ";
            if (!bolIsBuilding)
                SPContainer.Building_Complete();
        }

        private void chxForceColorG_CheckChanged(object sender, EventArgs e)
        {
            bool bolIsBuilding = SPContainer.BuildingInProgress;
            SPContainer.Building_Start();
            chxForceColor_G.Text = chxForceColor_G.Checked ? "+ " : "- ";
            if (!bolIsBuilding)
                SPContainer.Building_Complete();
        }

        private void chxForceColorB_CheckChanged(object sender, EventArgs e)
        {
            bool bolIsBuilding = SPContainer.BuildingInProgress;
            SPContainer.Building_Start();
            chxForceColor_B.Text = chxForceColor_B.Checked ? "+ " : "- ";
            if (!bolIsBuilding)
                SPContainer.Building_Complete();
        }

        #region button methods
        private void btnForceColor_Go_MouseClick(object sender, EventArgs e)
        {
            ForceColor();
        }

        /// <summary>
        /// The three Remove buttons choose which extremes RemoveColor replaces: black, white, or
        /// both.
        /// </summary>
        private void btnForceColor_RemoveBlack_MouseClick(object sender, EventArgs e)
        {
            RemoveColor(true, false);
        }

        private void btnForceColor_RemoveWhite_MouseClick(object sender, EventArgs e)
        {
            RemoveColor(false, true);
        }
        private void btnForceColor_RemoveBlackAndWhite_MouseClick(object sender, EventArgs e)
        {
            RemoveColor(true, true);
        }

        /// <summary>
        /// The next click on the picture or selection samples the force colour, which also moves
        /// the sliders.
        /// </summary>
        private void btnForceColor_Sample_MouseClick(object sender, EventArgs e)
        {
            eMode = enuMode.SampleColor_ForceColor;
        }

        /// <summary>
        /// Shows the progress bar on top, running from 0 to intMax and starting at 0.
        /// </summary>
        private void ProBar_Ready(int intMax)
        {
            proBar.Visible = true;
            proBar.BringToFront();
            proBar.Min = 0;
            proBar.Max = intMax;
            proBar.Value = 0;
        }

        /// <summary>
        /// Works on a copy of the image, replacing pure black (0,0,0) with (1,1,1) and pure white
        /// (255,255,255) with (254,254,254), then makes the copy the image. The hover-menu timer is
        /// paused for the run and restored to its earlier state. The bar's maximum is the pixel
        /// count (62,500 for 250 by 250), and the bar is updated every 1024 pixels.
        /// </summary>
        private void RemoveColor(bool bolBlack, bool bolWhite)
        {
            bool bolTmrGrbHide_Enabled = tmrGrbHide.Enabled;
            tmrGrbHide.Enabled = false;
            SPContainer.Building_Start();
            Bitmap bmp = new Bitmap(Image_Edit);
            ProBar_Ready(bmp.Width * bmp.Height);
            SPContainer.Building_Complete();

            int intSinceLastPictureRefresh = 0;
            Color clrBlack = Color.FromArgb(1, 1, 1);
            Color clrWhite = Color.FromArgb(254, 254, 254);
            for (int x = 0; x < bmp.Width; x++)
            {
                for (int y = 0; y < bmp.Height; y++)
                {
                    intSinceLastPictureRefresh++;
                    Color clr = bmp.GetPixel(x, y);
                    int intR = clr.R;
                    int intG = clr.G;
                    int intB = clr.B;
                    // Only exact matches change. Alpha is ignored in the test, and the replacement
                    // colours are opaque.
                    if (bolBlack && intR == 0 && intG == 0 && intB == 0)
                        bmp.SetPixel(x, y, clrBlack);
                    if (bolWhite && intR == 255 && intG == 255 && intB == 255)
                        bmp.SetPixel(x, y, clrWhite);
                    if (intSinceLastPictureRefresh % 1024 == 0)
                        proBar.Value = intSinceLastPictureRefresh;
                }
            }
            proBar.Hide();
            Image_Edit = new Bitmap(bmp);
            tmrGrbHide.Enabled = bolTmrGrbHide_Enabled;
        }


        /// <summary>
        /// Shifts each pixel's channels by the slider values, adding where the channel's box is
        /// checked and subtracting where it is not, then clamps to 0..255. Red 200 with slider 80
        /// gives 255 when checked and 120 when not. The results are opaque. pic shows a copy every
        /// 1024 pixels as progress, and Image_Edit receives the final result.
        /// </summary>
        private void ForceColor()
        {
            bool bolTmrGrbHide_Enabled = tmrGrbHide.Enabled;
            tmrGrbHide.Enabled = false;

            Bitmap bmp = new Bitmap(Image_Edit);
            int intSinceLastPictureRefresh = 0;
            for (int x = 0; x < bmp.Width; x++)
            {
                for (int y = 0; y < bmp.Height; y++)
                {
                    intSinceLastPictureRefresh++;
                    Color clr = bmp.GetPixel(x, y);
                    int intR = clr.R;
                    int intG = clr.G;
                    int intB = clr.B;
                    if (chxForceColor_R.Checked)
                        intR += trbForceColor_R.Value;
                    else
                        intR -= trbForceColor_R.Value;
                    if (chxForceColor_G.Checked)
                        intG += trbForceColor_G.Value;
                    else
                        intG -= trbForceColor_G.Value;
                    if (chxForceColor_B.Checked)
                        intB += trbForceColor_B.Value;
                    else
                        intB -= trbForceColor_B.Value;
                    // Clamping keeps the values valid for Color.FromArgb, which throws for channel
                    // values outside 0..255.
                    if (intR > 255)
                        intR = 255;
                    else if (intR < 0)
                        intR = 0;
                    if (intG > 255)
                        intG = 255;
                    else if (intG < 0)
                        intG = 0;
                    if (intB > 255)
                        intB = 255;
                    else if (intB < 0)
                        intB = 0;
                    clr = Color.FromArgb(intR, intG, intB);
                    bmp.SetPixel(x, y, clr);
                    if (intSinceLastPictureRefresh % 1024 == 0)
                        pic.Image = new Bitmap(bmp);
                }
            }
            Image_Edit = new Bitmap(bmp);
            tmrGrbHide.Enabled = bolTmrGrbHide_Enabled;
        }
        #endregion
        #endregion

        #region Build methods - buttons

        /// <summary>
        /// Opens the hovered button's group box at the button's location and on top, hides the
        /// other boxes, and starts tmrGrbHide. The box is stored in the timer's Tag so the tick can
        /// check whether the mouse is still over it.
        /// </summary>
        private void btnControl_MouseEnter(object sender, MouseEventArgs e)
        {
            SPObjects.Button btn = (SPObjects.Button)sender;
            GroupBox grb = (GroupBox)btn.Tag;
            tmrGrbHide.Tag = grb;
            SPContainer.Building_Start();
            grb.Location = btn.Location;
            grb.BringToFront();
            grb.Visible = true;
            for (int x = 0; x < lstControl.Count; x++)
            {
                Button b = lstControl[x];
                GroupBox g = (GroupBox)b.Tag;
                if (g != grb)
                    g.Hide();
            }

            tmrGrbHide.Enabled = true;
            SPContainer.Building_Complete();
        }

        private void btnEdit_Copy_MouseClick(object sender, EventArgs e)
        {
            mnuEditSelection_Copy_Click(sender, e);
        }

        /// <summary>
        /// Discards any selection, then selects the whole image. Writing _eEdit and _eMode directly
        /// skips their setters, so Selection_Build runs in the Select state and copies every pixel
        /// of pic.Image, and that copy becomes the unrotated base. The image is not cut here,
        /// because the eEdit setter does not run.
        /// </summary>
        private void btnEdit_SelectAll_MouseClick(object sender, EventArgs e)
        {
            Selection_Destroy();
            _eEdit = enuEdit.Select;
            _eMode = enuMode.idle;
            _recSelection = new Rectangle(0, 0, Image_Edit.Width, Image_Edit.Height);
            Selection_Build();
            bmpSelection_Unrotated = new Bitmap(Selection.BackgroundImage);
        }

        private void btnEdit_Cut_MouseClick(object sender, EventArgs e)
        {
            mnuEditSelection_Cut_Click(sender, e);
        }

        private void btnEdit_PasteNew_MouseClick(object sender, EventArgs e)
        {
            mnuEditSelection_PasteNew_Click(sender, e);
        }

        private void btnEdit_Paste_MouseClick(object sender, EventArgs e)
        {
            mnuEditSelection_Paste_Click(sender, e);
        }

        private void btnEdit_Crop_MouseClick(object sender, EventArgs e)
        {
            mnuEditSelection_Crop_Click(sender, e);
        }

        /// <summary>
        /// A click on the left half arms transparent-colour sampling; a click on the right half
        /// opens a colour dialog. Setting Color_Transparent recolours the button and makes that
        /// colour transparent in pic.
        /// </summary>
        private void btnEdit_TransparentColor_MouseClick(object sender, MouseEventArgs e)
        {
            Button b = (Button)sender;
            if (e.X < b.Width / 2)
                eMode = enuMode.SampleColor_Transparent;
            else
            {
                ColorDialog cd = new ColorDialog();
                if (cd.ShowDialog() == DialogResult.OK)
                    Color_Transparent = cd.Color;
            }

        }

        /// <summary>
        /// Discards any selection and starts a blank white 250 by 250 image with no file name.
        /// _bmpSelection is cleared directly, which leaves the unrotated base in place.
        /// </summary>
        private void btnFile_New_MouseClick(object sender, EventArgs e)
        {
            Selection_Destroy();
            _bmpSelection = null;
            Image_Edit = bmpImageEdit_Default;
            Filename = "";
        }

        /// <summary>
        /// Loads the first picked file and queues the rest in lstFilenames for Fast Load.
        /// </summary>
        private void btnFile_Load_MouseClick(object sender, EventArgs e)
        {
            OpenFileDialog op = new OpenFileDialog();
            op.Filter = "images | *.bmp;*.png;*.jpg;*.gif;";
            op.Multiselect = true;
            op.Title = "Open File";
            if (op.ShowDialog() == DialogResult.OK)
            {
                if (System.IO.File.Exists(op.FileName))
                {
                    File_Load(op.FileName);
                    //op.Filenames are filename and all filenames the user selected. we only want the latter
                    lstFilenames.Clear();
                    if (op.FileNames.Length > 0)
                    {
                        lstFilenames.AddRange(op.FileNames);
                        lstFilenames.Remove(op.FileName);
                    }
                }
            }
        }

        /// <summary>
        /// Merges any floating selection into the current image before replacing it, resets both
        /// state machines, then loads the file and shows its name.
        /// </summary>
        private void File_Load(string strFilename)
        {
            Selection_Paste();
            eEdit = enuEdit.idle;
            eMode = enuMode.idle;
            // the stream stays open: an image reads from its stream for as long as it lives
            System.IO.MemoryStream ms = new System.IO.MemoryStream(System.IO.File.ReadAllBytes(strFilename));
            Image_Edit = (Bitmap)Image.FromStream(ms);
            Filename = strFilename;
            Message(Filename + " Loaded...");
        }

        /// <summary>
        /// Saves Image_Edit under the current file name. With Fast Load on and files queued, the
        /// next file is loaded straight afterwards. Any exception is printed to debug output and
        /// shown in the heading instead of being thrown.
        /// </summary>
        private void btnFile_Save_MouseClick(object sender, EventArgs e)
        {
            try
            {
                Image_Edit.Save(Filename);
                if (chxFile_FastLoad.Checked && lstFilenames.Count > 0)
                {
                    string strTemp = lstFilenames[0];
                    lstFilenames.RemoveAt(0);
                    File_Load(strTemp);
                }
                Message(strFilename + "  fast saved...");
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.Print(ex.Message);
                Message("Save: " + ex.Message);
            }
        }

        /// <summary>
        /// The chosen name becomes Filename, so later Saves write to it.
        /// </summary>
        private void btnFile_SaveAs_MouseClick(object sender, EventArgs e)
        {
            SaveFileDialog sp = new SaveFileDialog();
            sp.Filter = "images | *.bmp;*.png;*.jpg;*.gif;";
            sp.Title = "Save File";
            sp.DefaultExt = "png";
            if (sp.ShowDialog() == DialogResult.OK)
            {
                Image_Edit.Save(sp.FileName);
                Filename = sp.FileName;
                Message(Filename + "  saved...");
            }

        }

        /// <summary>
        /// Disposing the form closes the editor.
        /// </summary>
        private void btnFile_Quit_MouseClick(object sender, EventArgs e)
        {
            Dispose();
        }

        /// <summary>
        /// The left half samples the border colour from the picture, and the right half picks it
        /// from a dialog. FloodFill reads the colour back from this button's BackColor.
        /// </summary>
        private void btnFloodFill_Color_Border_MouseClick(object sender, MouseEventArgs e)
        {
            Button b = (Button)sender;
            if (e.X < b.Width / 2)
                eMode = enuMode.SampleColor_Border;
            else
            {
                ColorDialog cd = new ColorDialog();
                if (cd.ShowDialog() == DialogResult.OK)
                    Color_Border = cd.Color;
            }
        }

        /// <summary>
        /// Same split as the border button, for the fill colour.
        /// </summary>
        private void btnFloodFill_Color_Fill_MouseClick(object sender, MouseEventArgs e)
        {
            Button b = (Button)sender;
            if (e.X < b.Width / 2)
                eMode = enuMode.SampleColor_Fill;
            else
            {
                ColorDialog cd = new ColorDialog();
                if (cd.ShowDialog() == DialogResult.OK)
                    Color_Fill = cd.Color;
            }
        }

        private void chxFloodFill_Edge_MouseClick(object sender, EventArgs e)
        {

        }

        private void chxFloodFill_SameColor_MouseClick(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The next click on the picture starts a flood fill at that pixel.
        /// </summary>
        private void btnFloodFill_Seed_MouseClick(object sender, EventArgs e)
        {
            eMode = enuMode.Seeding;
        }

        /// <summary>
        /// While idle or in three of the sampling modes, shows the eyedropper over the left half of
        /// the button and the arrow over the right half. In any other mode the cursor is left
        /// alone.
        /// </summary>
        private void btnColorSample_MouseMove(object sender, MouseEventArgs e)
        {

            Button b = (Button)sender;
            switch (eMode)
            {
                case enuMode.idle:
                case enuMode.SampleColor_ForceColor:
                case enuMode.SampleColor_Border:
                case enuMode.SampleColor_Fill:
                    if (e.X < b.Width / 2)
                        Cursor = cursor_EyeDropper;
                    else
                        Cursor = Cursors.Arrow;
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Wheel up zooms in one step and wheel down one step out; the ZoomIndex setter clamps the
        /// index and rebuilds the picture.
        /// </summary>
        private void lblEdit_Zoom_MouseWheel(object sender, MouseEventArgs e)
        {

            if (e.Delta > 0)
                ZoomIndex += 1;
            else
                ZoomIndex -= 1;

        }
        /// <summary>
        /// Keeps the eyedropper when the mouse leaves during force-colour or border sampling;
        /// otherwise resets the cursor to the arrow.
        /// </summary>
        private void btnColorSample_MouseLeave(object sender, EventArgs e)
        {
            switch (eMode)
            {
                case enuMode.SampleColor_ForceColor:
                case enuMode.SampleColor_Border:
                    return;
            }
            Cursor = Cursors.Arrow;
        }
        #endregion

        #region rotating

        /// <summary>
        /// Builds 4 × 45 = 180 angles, where entry i is i/180 × 360 = 2i degrees; index 45, for
        /// example, is 90 degrees.
        /// </summary>
        private void Rotation_Build()
        {
            int intAngle = 45;
            float fltAngleTimes4 = 4f * intAngle;
            fltRotationAngles = new float[(int)fltAngleTimes4];
            for (float x = 0; x < fltAngleTimes4; x++)
                fltRotationAngles[(int)x] = x / fltAngleTimes4 * 360;
        }

        /// <summary>
        /// Steps forward, wrapping from 179 back to 0.
        /// </summary>
        private void RotateLeft()
        {
            intRotationIndex = (intRotationIndex + 1) % fltRotationAngles.Length;
        }

        /// <summary>
        /// Steps back. Adding the length first keeps the remainder non-negative, so 0 goes to 179
        /// (358 degrees).
        /// </summary>
        private void RotateRight()
        {
            intRotationIndex = (intRotationIndex - 1 + fltRotationAngles.Length) % fltRotationAngles.Length;
        }

        /// <summary>
        /// Replaces pic's image with classGraphics.RotateSpiral's result for the source list and
        /// ptSeed; with no source images nothing changes.
        /// </summary>
        private void Rotate_Spiral(Point ptSeed)
        {
            if (lstSourceImages.Count > 0)
            {
                pic.Image = classGraphics.RotateSpiral(lstSourceImages, ptSeed);
            }
        }
        #endregion

        #region messages
        /// <summary>
        /// Shows a status line in the heading for two seconds. Toggling Enabled off and on restarts
        /// the interval, so a newer message gets its full time.
        /// </summary>
        private void Message(string strMessage)
        {
            lblHeading.Text = strMessage + "".PadRight(256, ' ');
            tmrMessage.Enabled = false;
            tmrMessage.Enabled = true;
        }
        #endregion

        #region place methods
        /// <summary>
        /// Stacks the menu buttons at the visible area's left edge, 5 pixels apart, below the
        /// heading. With 32-pixel buttons and the heading's bottom at 15, button 0 sits at y 20 and
        /// button 1 at 57, each offset by recVisible.Top.
        /// </summary>
        private void placeButtons()
        {
            bool bolIsBuilding = SPContainer.BuildingInProgress;
            SPContainer.Building_Start();
            for (int x = 0; x < lstControl.Count; x++)
            {
                SPObjects.Button b = lstControl[x];
                b.Location = new Point(SPContainer.recVisible.Left + 5, SPContainer.recVisible.Top + x * (5 + b.Height) + lblHeading.Bottom + 5);
            }
            if (!bolIsBuilding)
                SPContainer.Building_Complete();
        }
        #endregion

        #region methods
        #region FloodFill Old school
        /// <summary>
        /// Fills a copy of Image_Edit; the ref overload stores the result back into Image_Edit.
        /// </summary>
        private void FloodFill(Point ptSeed)
        {
            Bitmap bmp = new Bitmap(Image_Edit);
            FloodFill(ref bmp, ptSeed);
        }

        /// <summary>
        /// Compares RGB only. Alpha is ignored, so a transparent pixel matches an opaque one of the
        /// same colour.
        /// </summary>
        private bool compareColor(Color clr1, Color clr2)
        {
            return clr1.R == clr2.R && clr1.G == clr2.G && clr1.B == clr2.B;
        }

        /// <summary>
        /// A breadth-first fill from ptSeed over the four neighbours. A pixel stops the fill if it
        /// has the border colour or, with Same Color checked, differs from the seed colour;
        /// stopping pixels are neither painted nor expanded. Every other reached pixel is painted
        /// (with Edge Only, only those next to a border-coloured pixel), and its unvisited
        /// neighbours are queued.
        /// </summary>
        private void FloodFill(ref Bitmap bmp, Point ptSeed)
        {
            if (ptSeed.X < 0 || ptSeed.X >= bmp.Width || ptSeed.Y < 0 || ptSeed.Y >= bmp.Height)
                return;
            // These colours come from the buttons' BackColor, which the Color_Border and
            // Color_Fill setters keep in step.
            Color clrBoxColor = btnFloodFill_Color_Border.BackColor;
            Color clrFillColor = btnFloodFill_Color_Fill.BackColor;
            // Pixels are marked when queued, so each pixel enters the queue at most once and the
            // loop ends after at most width × height steps.
            bool[,] blnPixelsChecked = new bool[bmp.Width, bmp.Height];

            List<Point> lstPoint = new List<Point>();
            lstPoint.Clear();
            lstPoint.Add(ptSeed);

            Color clrSeedColor = bmp.GetPixel(ptSeed.X, ptSeed.Y);

            if (ptSeed.X >= 0 && ptSeed.X <= bmp.Width && ptSeed.Y >= 0 && ptSeed.Y <= bmp.Height)
            {
                blnPixelsChecked[ptSeed.X, ptSeed.Y] = true;
            }
            int intSinceLastPictureRefresh = 0;
            while (lstPoint.Count > 0)
            {
                // The list acts as a queue: the first point is taken and removed. Marking on
                // enqueue keeps the points unique, so Remove drops exactly that entry.
                Point pt = lstPoint[0];
                lstPoint.Remove(pt);

                Color clr = bmp.GetPixel(pt.X, pt.Y);

                if (compareColor(clr, clrBoxColor) || (chxFloodFill_SameColor.Checked && !compareColor(clrSeedColor, clr)))
                { }
                else
                {
                    intSinceLastPictureRefresh++;
                    // With Edge Only, a pixel is painted only if an in-bounds neighbour has the
                    // border colour, yet the fill still spreads through every non-stopping pixel.
                    if (chxFloodFill_Edge.Checked)
                    {
                        List<Point> lstTemp = new List<Point>();
                        if (pt.X > 0)
                        {
                            Point ptTemp = new Point(pt.X - 1, pt.Y);
                            lstTemp.Add(ptTemp);
                        }
                        if (pt.X < bmp.Width - 1)
                        {
                            Point ptTemp = new Point(pt.X + 1, pt.Y);
                            lstTemp.Add(ptTemp);
                        }
                        if (pt.Y > 0)
                        {
                            Point ptTemp = new Point(pt.X, pt.Y - 1);
                            lstTemp.Add(ptTemp);
                        }
                        if (pt.Y < bmp.Height - 1)
                        {
                            Point ptTemp = new Point(pt.X, pt.Y + 1);
                            lstTemp.Add(ptTemp);
                        }
                        for (int x = 0; x < lstTemp.Count; x++)
                        {
                            Point ptTemp = lstTemp[x];
                            if (compareColor(bmp.GetPixel(ptTemp.X, ptTemp.Y), clrBoxColor))
                            {
                                bmp.SetPixel(pt.X, pt.Y, clrColor_Fill);
                                break;
                            }
                        }
                    }
                    else
                        bmp.SetPixel(pt.X, pt.Y, clrFillColor);

                    // Neighbours are queued whatever their colour; their colour is tested when
                    // they are dequeued.
                    if (pt.X > 0 && !blnPixelsChecked[pt.X - 1, pt.Y])
                    {
                        Point ptTemp = new Point(pt.X - 1, pt.Y);
                        lstPoint.Add(ptTemp);
                        blnPixelsChecked[ptTemp.X, ptTemp.Y] = true;
                    }
                    if (pt.X < bmp.Width - 1 && !blnPixelsChecked[pt.X + 1, pt.Y])
                    {
                        Point ptTemp = new Point(pt.X + 1, pt.Y);
                        lstPoint.Add(ptTemp);
                        blnPixelsChecked[ptTemp.X, ptTemp.Y] = true;
                    }

                    if (pt.Y > 0 && !blnPixelsChecked[pt.X, pt.Y - 1])
                    {
                        Point ptTemp = new Point(pt.X, pt.Y - 1);
                        lstPoint.Add(ptTemp);
                        blnPixelsChecked[ptTemp.X, ptTemp.Y] = true;
                    }

                    if (pt.Y < bmp.Height - 1 && !blnPixelsChecked[pt.X, pt.Y + 1])
                    {
                        Point ptTemp = new Point(pt.X, pt.Y + 1);
                        lstPoint.Add(ptTemp);
                        blnPixelsChecked[ptTemp.X, ptTemp.Y] = true;
                    }


                    // The counter grows only for non-stopping pixels, and after every 1024 of them
                    // pic shows a snapshot of the fill so far.
                    if (intSinceLastPictureRefresh % 1024 == 0)
                    {
                        pic.Image = new Bitmap(bmp);
                    }
                }
            }


            // The Image_Edit setter refreshes pic and the scroll area from the result.
            Image_Edit = new Bitmap(bmp);
        }

        /// <summary>
        /// Compares all four channels, alpha included, unlike compareColor.
        /// </summary>
        private bool ColorsCompare(Color clr1, Color clr2)
        {
            if (clr1.A != clr2.A)
                return false;
            if (clr1.R != clr2.R)
                return false;
            if (clr1.G != clr2.G)
                return false;
            if (clr1.B != clr2.B)
                return false;
            return true;
        }

        #endregion



        /// <summary>
        /// Lays out the form on first activation. The heading goes at the top, and pic goes at (30,
        /// heading bottom) at its image's size. The progress bar is centred and 20 pixels narrower
        /// than picForm. The scroll area is set to pic's extent and the visible area to picForm,
        /// and then the menu buttons are placed.
        /// </summary>
        private void placeObjects()
        {
            lblHeading.Location = new Point(0, 0);
            pic.Size = pic.Image.Size;
            pic.Location = new Point(30, lblHeading.Bottom);
            proBar.Size = new Size(picForm.Width - 20, 20);
            proBar.Location = new Point((picForm.Width - proBar.Width) / 2, (picForm.Height - proBar.Height) / 2);
            proBar.BringToFront();
            SPContainer.recSPArea = new Rectangle(0, 0, pic.Right, pic.Bottom);
            SPContainer.recVisible = new Rectangle(0, 0, picForm.Width, picForm.Height);
            placeButtons();
            SPContainer.Building_Complete();
        }

        /// <summary>
        /// One context menu serves both the picture and the selection, with Flip and Rotate as
        /// submenus.
        /// </summary>
        private void cMnu_Build()
        {
            cMnu.MenuItems.Add(new MenuItem("SelectAll", btnEdit_SelectAll_MouseClick));
            cMnu.MenuItems.Add(new MenuItem("Crop", btnEdit_Crop_MouseClick));
            cMnu.MenuItems.Add(new MenuItem("Cut", btnEdit_Cut_MouseClick));
            cMnu.MenuItems.Add(new MenuItem("Copy", btnEdit_Copy_MouseClick));
            cMnu.MenuItems.Add(new MenuItem("Paste", btnEdit_Paste_MouseClick));
            cMnu.MenuItems.Add(new MenuItem("PasteNew", btnEdit_PasteNew_MouseClick));
            MenuItem mnuFlip = new MenuItem("Flip");//submenu
            mnuFlip.MenuItems.Add("Horizontal", mnuEditFlip_Horizontal_Click);
            mnuFlip.MenuItems.Add("Vertical", mnuEditFlip_Vertical_Click);
            cMnu.MenuItems.Add(mnuFlip);
            MenuItem mnuRotate = new MenuItem("Rotate");
            mnuRotate.MenuItems.Add("90°", mnuEditRotate_QuarterTurn_Click);
            mnuRotate.MenuItems.Add("180°", mnuEditRotate_HalfTurn_Click);
            mnuRotate.MenuItems.Add("270°", mnuEditRotate_ThreeQuarterTurn_Click);
            mnuRotate.MenuItems.Add("Mouse°", mnuEditRotate_Mouse_Click);
            mnuRotate.MenuItems.Add("Spiral", mnuEditRotate_Spiral_Click);
            cMnu.MenuItems.Add(mnuRotate);
            cMnu.MenuItems.Add(new MenuItem("Set Transparent Color", mnuEditSelection_SetTransparentColor));
        }
        /// <summary>
        /// Fills the selection's area in a copy of Image_Edit with Color_Transparent and makes that
        /// copy the image, so the lifted pixels remain only in Selection.
        /// </summary>
        private void Selection_CutImage()
        {
            if (Selection == null)
                return;
            Bitmap bmp = new Bitmap(Image_Edit);
            using (Graphics gfx = Graphics.FromImage(bmp))
            {
                gfx.FillRectangle(new SolidBrush(Color_Transparent), recSelection);
            }
            Image_Edit = bmp;
        }

        /// <summary>
        /// Rotates the unrotated base by the angle of the line from RotateP1 to RotateP2, taken
        /// from classRadialCoordinate. Radians of π/2 give 180 × (π/2)/π = 90 degrees. The form is
        /// disabled meanwhile. The result is recentred on the old centre and pushed to non-negative
        /// coordinates, and pic and the scroll area grow to contain it before the state returns to
        /// Hold.
        /// </summary>
        private void Selection_Rotate()
        {
            classRadialCoordinate RC = new classRadialCoordinate(RotateP1, RotateP2);
            Enabled = false;
            Bitmap bmp = classGraphics.Rotate(bmpSelection_Unrotated, (float)(180 * (RC.Radians) / Math.PI));
            bmp.MakeTransparent(Color_Transparent);
            Point pt = new Point(recSelection.Left + recSelection.Width / 2, recSelection.Top + recSelection.Height / 2);
            SPContainer.Building_Start();
            proBar.Hide();
            Selection.BackgroundImage = bmp;
            if (_bmpSelection != null)
                _bmpSelection.Dispose();
            _bmpSelection = new Bitmap(bmp);
            _recSelection = new Rectangle(new Point(pt.X - bmp.Width / 2, pt.Y - bmp.Height / 2), bmp.Size);
            // Clamping only moves the rectangle: a 112-wide result at x -6 moves to x 0, and its
            // right edge moves to 112.
            if (_recSelection.X < 0)
                _recSelection.X = 0;
            if (_recSelection.Y < 0)
                _recSelection.Y = 0;
            Selection.cEle.rec = recSelectionZoom;
            // pic and the scroll area are only enlarged here, never shrunk.
            if (_recSelection.Right > pic.Width)
                pic.Width = _recSelection.Right;
            if (_recSelection.Bottom > pic.Height)
                pic.Height = _recSelection.Bottom;
            int intW = SPContainer.Width;
            int intH = SPContainer.Height;
            if (pic.Right > intW)
                intW = pic.Right;
            if (pic.Bottom > intH)
                intH = pic.Bottom;
            SPContainer.recSPArea = new Rectangle(0, 0, intW, intH);
            Selection.cEle.rec = recSelectionZoom;
            Selection_Build_PlaceHandles();
            SPContainer.Building_Complete();
            eEdit = enuEdit.Hold;
            Enabled = true;
        }


        #region Selection Methods
        /// <summary>
        /// Drops the selection without merging it. It unlinks Selection from SPContainer and from
        /// pic's children and hides the handles, which stay in the static lists for reuse.
        /// </summary>
        private void Selection_Destroy()
        {
            if (Selection == null)
                return;
            bool bolIsBuildingAlready = SPContainer.BuildingInProgress;
            SPContainer.Building_Start();
            SPContainer.Sub(ref Selection.cEle);
            pic.cEle.lstEle.Remove(ref Selection.cEle);
            for (int x = 0; x < (int)enuEdit_PullCorners._numCorners; x++)
                lstEdit_Selection_Corners[x].Hide();
            for (int x = 0; x < (int)enuEdit_PullEdges._numEdges; x++)
                lstEdit_Selection_Edges[x].Hide();
            // Selection is set to null before eEdit becomes idle, so the setter's merge branch is
            // skipped.
            Selection = null;
            eEdit = enuEdit.idle;
            pic.cEle.NeedsToBeRedrawn = true;
            SPContainer.NeedsToBeRedrawn = true;
            if (!bolIsBuildingAlready)
                SPContainer.Building_Complete();
        }
        /// <summary>
        /// Merges the floating selection into the image. The canvas takes the larger width and
        /// height of the image and the selection bitmap (250 by 250 with 300 by 100 gives 300 by
        /// 250). The image is drawn at (0,0) and the selection bitmap into recSelection, so
        /// transparent pixels let the image show through. The selection is then torn down as in
        /// Selection_Destroy.
        /// </summary>
        private void Selection_Paste()
        {
            if (Selection == null)
                return;
            Bitmap bmp = new Bitmap(Image_Edit.Width > Selection.BackgroundImage.Width ? Image_Edit.Width : Selection.BackgroundImage.Width,
                Image_Edit.Height > Selection.BackgroundImage.Height ? Image_Edit.Height : Selection.BackgroundImage.Height);
            using (Graphics gfx = Graphics.FromImage(bmp))
            {
                gfx.DrawImage(Image_Edit, new Point(0, 0));
                Rectangle rec = new Rectangle(0, 0, Selection.BackgroundImage.Width, Selection.BackgroundImage.Height);
                gfx.DrawImage(Selection.BackgroundImage, recSelection, rec, GraphicsUnit.Pixel);
            }
            bool bolIsBuildingAlready = SPContainer.BuildingInProgress;
            SPContainer.Building_Start();
            SPContainer.Sub(ref Selection.cEle);
            pic.cEle.lstEle.Remove(ref Selection.cEle);
            for (int x = 0; x < (int)enuEdit_PullCorners._numCorners; x++)
                lstEdit_Selection_Corners[x].Hide();
            for (int x = 0; x < (int)enuEdit_PullEdges._numEdges; x++)
                lstEdit_Selection_Edges[x].Hide();
            // Setting Selection to null before going idle stops the eEdit setter from calling back
            // into this method.
            Selection = null;
            eEdit = enuEdit.idle;
            // pic and the scroll area grow to cover the picture. Image_Edit is assigned last,
            // after teardown, and its setter resizes pic by the zoom factor.
            if (pic.Width < pic.Image.Width)
                pic.Width = pic.Image.Width;
            if (pic.Height < pic.Image.Height)
                pic.Height = pic.Image.Height;
            int intW = SPContainer.recSPArea.Width;
            int intH = SPContainer.recSPArea.Height;
            if (intW < pic.Right)
                intW = pic.Right;
            if (intH < pic.Bottom)
                intH = pic.Bottom;
            SPContainer.recSPArea = new Rectangle(0, 0, intW, intH);
            pic.cEle.NeedsToBeRedrawn = true;
            SPContainer.NeedsToBeRedrawn = true;
            Image_Edit = bmp;
            if (!bolIsBuildingAlready)
                SPContainer.Building_Complete();
        }

        /// <summary>
        /// Places the eight handles inside the selection, in displayed pixels: corners flush with
        /// the corners and edge handles centred on each side. With recSelectionZoom 100 by 60 and 8
        /// by 8 handles, the top handle sits at (46,0) and the right one at (92,26).
        /// </summary>
        private void Selection_Build_PlaceHandles()
        {
            bool bolIsBuildingAlready = SPContainer.BuildingInProgress;
            SPContainer.Building_Start();
            for (int x = 0; x < lstEdit_Selection_Corners.Count; x++)
            {
                SPObjects.Button btn = lstEdit_Selection_Corners[x];
                btn.BringToFront();
                enuEdit_PullCorners eCorner = (enuEdit_PullCorners)x;
                btn.Show();
                switch (eCorner)
                {
                    case enuEdit_PullCorners.TL:
                        btn.Left = 0;
                        btn.Top = 0;
                        break;
                    case enuEdit_PullCorners.TR:
                        btn.Left = recSelectionZoom.Width - btn.Width;
                        btn.Top = 0;
                        break;
                    case enuEdit_PullCorners.BL:
                        btn.Left = 0;
                        btn.Top = recSelectionZoom.Height - btn.Height;
                        break;
                    case enuEdit_PullCorners.BR:
                        btn.Left = recSelectionZoom.Width - btn.Width;
                        btn.Top = recSelectionZoom.Height - btn.Height;
                        break;
                }
            }
            // Every edge handle is centred using the first edge handle's size.
            int X = recSelectionZoom.Width / 2 - (lstEdit_Selection_Edges[0].Width / 2);
            int Y = recSelectionZoom.Height / 2 - (lstEdit_Selection_Edges[0].Height / 2);
            for (int x = 0; x < lstEdit_Selection_Edges.Count; x++)
            {
                SPObjects.Button btn = lstEdit_Selection_Edges[x];
                btn.BringToFront();
                btn.Show();
                enuEdit_PullEdges eEdge = (enuEdit_PullEdges)x;
                switch (eEdge)
                {
                    case enuEdit_PullEdges.Top:
                        btn.Left = X;
                        btn.Top = 0;
                        break;
                    case enuEdit_PullEdges.Right:
                        btn.Left = recSelectionZoom.Width - btn.Width;
                        btn.Top = Y;
                        break;
                    case enuEdit_PullEdges.Bottom:
                        btn.Left = X;
                        btn.Top = recSelectionZoom.Height - btn.Height;
                        break;
                    case enuEdit_PullEdges.Left:
                        btn.Left = 0;
                        btn.Top = Y;
                        break;
                }
            }
            Selection.cEle.DrawSequence_Set();
            if (!bolIsBuildingAlready)
                SPContainer.Building_Complete();
        }
        /// <summary>
        /// In Move and reSize, only the element rectangle follows recSelection. In Select, the
        /// rectangle is updated and the selection's bitmap is copied from pic.Image at
        /// recSelection, so the selection shows the pixels it covers. In every other state, the
        /// bitmap is reset to a copy of bmpSelection.
        /// </summary>
        private void Selection_Build_SetRecImage()
        {
            bool bolIsBuildingAlready = SPContainer.BuildingInProgress;
            SPContainer.Building_Start();
            switch (eEdit)
            {
                case enuEdit.Move:
                case enuEdit.reSize:
                    Selection.cEle.rec = recSelectionZoom;
                    break;
                case enuEdit.Select:
                    Selection.cEle.rec = recSelectionZoom;
                    Selection.BackgroundImage = new Bitmap(recSelection.Width, recSelection.Height);
                    using (Graphics gfx = Graphics.FromImage(Selection.BackgroundImage))
                    {
                        Rectangle srcRec = recSelection;
                        Rectangle dstRec = new Rectangle(0, 0, recSelection.Width, recSelection.Height);
                        gfx.DrawImage(pic.Image, dstRec, srcRec, GraphicsUnit.Pixel);
                    }
                    break;
                default:
                    Selection.BackgroundImage = new Bitmap(bmpSelection);
                    break;
            }
            if (!bolIsBuildingAlready)
                SPContainer.Building_Complete();
        }
        /// <summary>
        /// Creates Selection when first needed: a bordered button wired to the Selection_ handlers
        /// and added as a child of pic's element. Handles are created only while their static lists
        /// are short, so at most four corners and four edges ever exist, and they are attached to
        /// each new Selection. Every call refreshes the bitmap and the handle positions.
        /// </summary>
        private void Selection_Build()
        {
            bool bolIsBuildingAlready = SPContainer.BuildingInProgress;
            SPContainer.Building_Start();
            if (Selection == null)
            {
                Selection = new SPObjects.Button(ref SPContainer);
                Selection.DrawBorder = true;
                Selection.cEle.Name = "Selection";
                Selection.MouseDown = Selection_MouseDown;
                Selection.MouseUp = Selection_MouseUp;
                Selection.MouseMove = Selection_MouseMove;
                Selection.MouseLeave = Selection_MouseLeave;
                Selection.MouseEnter = Selection_MouseEnter;
                Selection.MouseWheel = Selection_MouseWheel;
                pic.cEle.lstEle.Add(ref Selection.cEle);

                Bitmap bmpDull = new Bitmap(Pictus.Properties.Resources.Handle_Dull);
                Bitmap bmpHighlight = new Bitmap(Pictus.Properties.Resources.Handle_Highlight);

                for (int x = 0; x < (int)enuEdit_PullCorners._numCorners; x++)
                {
                    // Whether a handle is created depends on the list count, not on x; this keeps
                    // each list index equal to the enum value the MouseDown handlers recover with
                    // IndexOf.
                    if (lstEdit_Selection_Corners.Count < (int)enuEdit_PullCorners._numCorners)
                    {
                        SPObjects.Button c = new SPObjects.Button(ref SPContainer);
                        c.DrawBorder = true;
                        c.Size = bmpDull.Size;
                        c.bmpDull = new Bitmap(bmpDull);
                        c.bmpHighlight = new Bitmap(bmpHighlight);
                        c.MouseDown = btnSelectionCorner_MouseDown;
                        c.MouseUp = btnSelectionCorner_MouseUp;
                        c.MouseLeave = btnSelectionCorner_MouseLeave;
                        c.MouseEnter = btnSelectionHandle_MouseEnter;
                        enuEdit_PullCorners eCursor = (enuEdit_PullCorners)x;
                        switch (eCursor)
                        {
                            case enuEdit_PullCorners.TR:
                            case enuEdit_PullCorners.BL:
                                c.Tag = Cursors.PanSW;
                                break;
                            case enuEdit_PullCorners.TL:
                            case enuEdit_PullCorners.BR:
                                c.Tag = Cursors.PanSE;
                                break;
                        }
                        lstEdit_Selection_Corners.Add(c);
                    }
                    // The check stops a rebuild from attaching the same handle twice.
                    if (!Selection.cEle.lstEle.lst.Contains(lstEdit_Selection_Corners[x].cEle))
                        Selection.cEle.lstEle.Add(ref lstEdit_Selection_Corners[x].cEle);
                }
                for (int x = 0; x < (int)enuEdit_PullEdges._numEdges; x++)
                {
                    if (lstEdit_Selection_Edges.Count < (int)enuEdit_PullEdges._numEdges)
                    {
                        SPObjects.Button c = new SPObjects.Button(ref SPContainer);
                        c.DrawBorder = true;
                        c.Size = bmpDull.Size;
                        c.bmpDull = new Bitmap(bmpDull);
                        c.bmpHighlight = new Bitmap(bmpHighlight);
                        c.MouseDown = btnSelectionEdge_MouseDown;
                        c.MouseUp = btnSelectionEdge_MouseUp;
                        c.MouseLeave = btnSelectionEdge_MouseLeave;
                        c.MouseEnter = btnSelectionHandle_MouseEnter;
                        enuEdit_PullEdges eCursor = (enuEdit_PullEdges)x;
                        switch (eCursor)
                        {
                            case enuEdit_PullEdges.Left:
                                c.Tag = Cursors.PanWest;
                                break;
                            case enuEdit_PullEdges.Right:
                                c.Tag = Cursors.PanEast;
                                break;
                            case enuEdit_PullEdges.Top:
                                c.Tag = Cursors.PanNorth;
                                break;
                            case enuEdit_PullEdges.Bottom:
                                c.Tag = Cursors.PanSouth;
                                break;
                        }
                        lstEdit_Selection_Edges.Add(c);
                    }
                    if (!Selection.cEle.lstEle.lst.Contains(lstEdit_Selection_Edges[x].cEle))
                        Selection.cEle.lstEle.Add(ref lstEdit_Selection_Edges[x].cEle);
                }
            }
            Selection_Build_SetRecImage();
            Selection_Build_PlaceHandles();
            if (Selection.BackgroundImage == null)
                MessageBox.Show("this shouldn't happen");
            if (!bolIsBuildingAlready)
                SPContainer.Building_Complete();
        }
        /// <summary>
        /// Builds the four hover menus. Each index 0..3 is cast to enuControlButtons, and the
        /// matching case creates a hidden GroupBox, a parent button whose Tag is that box, and the
        /// group's controls. File, Edit and FloodFill arrange their controls in a column of
        /// 12-pixel rows starting at (14,14) inside the box.
        /// </summary>
        private void ControlButtons_Build()
        {
            int intMargin = 7;
            for (int x = 0; x < 4; x++)
            {
                enuControlButtons e = (enuControlButtons)x;
                switch (e)
                {
                    case enuControlButtons.File:
                        #region File

                        grbFile = new GroupBox(ref SPContainer);
                        grbFile.Text = "File";

                        Button btnFile_Parent = new Button(ref SPContainer); lstControl.Add(btnFile_Parent);
                        btnFile_Parent.Tag = grbFile;
                        btnFile_Parent.BackgroundImage = ButtonSetImage(Pictus.Properties.Resources.Button_File_Dull);
                        btnFile_Parent.MouseEnter = btnControl_MouseEnter;
                        btnFile_Parent.Size = btnFile_Parent.BackgroundImage.Size;
                        // All parent buttons start at the same spot; placeButtons stacks them once
                        // the form has been laid out.
                        btnFile_Parent.Location = new Point(intMargin, 2 * intMargin);

                        int intBtnFileWidth = 80;
                        btnFile_New = new Button(ref SPContainer);
                        btnFile_New.Text = "New";
                        btnFile_New.MouseClick = btnFile_New_MouseClick;
                        grbFile.cEle.lstEle.Add(ref btnFile_New.cEle);

                        btnFile_Load = new Button(ref SPContainer);
                        btnFile_Load.Text = "Load";
                        btnFile_Load.MouseClick = btnFile_Load_MouseClick;
                        grbFile.cEle.lstEle.Add(ref btnFile_Load.cEle);

                        btnFile_Save = new Button(ref SPContainer);
                        btnFile_Save.Text = "Save";
                        btnFile_Save.MouseClick = btnFile_Save_MouseClick;
                        grbFile.cEle.lstEle.Add(ref btnFile_Save.cEle);

                        btnFile_SaveAs = new Button(ref SPContainer);
                        btnFile_SaveAs.Text = "SaveAs";
                        btnFile_SaveAs.MouseClick = btnFile_SaveAs_MouseClick;
                        grbFile.cEle.lstEle.Add(ref btnFile_SaveAs.cEle);

                        chxFile_FastLoad = new CheckBox(ref SPContainer);
                        chxFile_FastLoad.Text = "Fast Load";
                        grbFile.cEle.lstEle.Add(ref chxFile_FastLoad.cEle);

                        btnFile_Quit = new Button(ref SPContainer);
                        btnFile_Quit.Text = "Quit";
                        btnFile_Quit.MouseClick = btnFile_Quit_MouseClick;
                        grbFile.cEle.lstEle.Add(ref btnFile_Quit.cEle);

                        // The File controls share width 80 and height 12 and stack by each one's
                        // Bottom, so the box is 80 + 21 = 101 wide.
                        btnFile_Load.AutoSize = btnFile_New.AutoSize = btnFile_Save.AutoSize = btnFile_SaveAs.AutoSize = btnFile_Quit.AutoSize = false;
                        btnFile_Load.Width = btnFile_New.Width = btnFile_Save.Width = btnFile_SaveAs.Width = btnFile_Quit.Width = chxFile_FastLoad.Width = intBtnFileWidth;
                        btnFile_Load.Height = btnFile_New.Height = btnFile_Save.Height = btnFile_SaveAs.Height = btnFile_Quit.Height = chxFile_FastLoad.Height = 12;

                        btnFile_New.Location = new Point(2 * intMargin, 2 * intMargin);
                        btnFile_Load.Location = new Point(btnFile_New.Left, btnFile_New.Bottom);
                        btnFile_Save.Location = new Point(btnFile_New.Left, btnFile_Load.Bottom);
                        btnFile_SaveAs.Location = new Point(btnFile_New.Left, btnFile_Save.Bottom);
                        chxFile_FastLoad.Location = new Point(btnFile_New.Left, btnFile_SaveAs.Bottom);
                        btnFile_Quit.Location = new Point(btnFile_New.Left, chxFile_FastLoad.Bottom);

                        grbFile.BackColor = Color.White;
                        grbFile.ForeColor = Color.Black;
                        grbFile.Width = intBtnFileWidth + 3 * intMargin;
                        grbFile.Height = btnFile_Quit.Bottom + intMargin;
                        grbFile.Hide();

                        #endregion
                        break;
                    case enuControlButtons.Edit:
                        #region Edit

                        grbEdit = new GroupBox(ref SPContainer);
                        grbEdit.Text = "Edit";

                        Button btnEdit_Parent = new Button(ref SPContainer); lstControl.Add(btnEdit_Parent);
                        btnEdit_Parent.Tag = grbEdit;
                        btnEdit_Parent.BackgroundImage = ButtonSetImage(Pictus.Properties.Resources.Button_Edit_Dull);
                        btnEdit_Parent.MouseEnter = btnControl_MouseEnter;
                        btnEdit_Parent.Size = btnEdit_Parent.BackgroundImage.Size;
                        btnEdit_Parent.Location = new Point(intMargin, 2 * intMargin);

                        btnEdit_Copy = new Button(ref SPContainer);
                        btnEdit_Copy.Text = "Copy";
                        btnEdit_Copy.MouseClick = btnEdit_Copy_MouseClick;
                        grbEdit.cEle.lstEle.Add(ref btnEdit_Copy.cEle);
                        btnEdit_Cut = new Button(ref SPContainer);
                        btnEdit_Cut.Text = "Cut";
                        btnEdit_Cut.MouseClick = btnEdit_Cut_MouseClick;
                        grbEdit.cEle.lstEle.Add(ref btnEdit_Cut.cEle);
                        btnEdit_Crop = new Button(ref SPContainer);
                        btnEdit_Crop.Text = "Crop";
                        btnEdit_Crop.MouseClick = btnEdit_Crop_MouseClick;
                        grbEdit.cEle.lstEle.Add(ref btnEdit_Crop.cEle);
                        btnEdit_Paste = new Button(ref SPContainer);
                        btnEdit_Paste.Text = "Paste";
                        btnEdit_Paste.MouseClick = btnEdit_Paste_MouseClick;
                        grbEdit.cEle.lstEle.Add(ref btnEdit_Paste.cEle);
                        btnEdit_PasteNew = new Button(ref SPContainer);
                        btnEdit_PasteNew.Text = "PasteNew";
                        btnEdit_PasteNew.MouseClick = btnEdit_PasteNew_MouseClick;
                        grbEdit.cEle.lstEle.Add(ref btnEdit_PasteNew.cEle);
                        btnEdit_TransparentColor = new Button(ref SPContainer);
                        btnEdit_TransparentColor.Text = "Transparent Color";
                        btnEdit_TransparentColor.MouseClick = btnEdit_TransparentColor_MouseClick;
                        btnEdit_TransparentColor.MouseMove = btnColorSample_MouseMove;
                        btnEdit_TransparentColor.MouseLeave = btnColorSample_MouseLeave;
                        grbEdit.cEle.lstEle.Add(ref btnEdit_TransparentColor.cEle);

                        chxEdit_UseTransparentColor = new CheckBox(ref SPContainer);
                        chxEdit_UseTransparentColor.Text = "Use Transparent Color";
                        grbEdit.cEle.lstEle.Add(ref chxEdit_UseTransparentColor.cEle);
                        lblEdit_Zoom = new Label(ref SPContainer);
                        lblEdit_Zoom.AutoSize = true;
                        lblEdit_Zoom.Text = "Zoom:";
                        lblEdit_Zoom.MouseWheel = lblEdit_Zoom_MouseWheel;
                        grbEdit.cEle.lstEle.Add(ref lblEdit_Zoom.cEle);

                        btnEdit_Copy.AutoSize = btnEdit_Cut.AutoSize = btnEdit_Crop.AutoSize = btnEdit_Paste.AutoSize = btnEdit_PasteNew.AutoSize =
                            btnEdit_TransparentColor.AutoSize = lblEdit_Zoom.AutoSize = chxEdit_UseTransparentColor.AutoSize = false;
                        // The Edit controls are 140 wide and 12 high; the box is 161 wide and ends
                        // 7 pixels below the Zoom label.
                        int intBtnEditWidth = 140;
                        btnEdit_Copy.Width = btnEdit_Cut.Width = btnEdit_Paste.Width = btnEdit_PasteNew.Width =
                            btnEdit_TransparentColor.Width = lblEdit_Zoom.Width = chxEdit_UseTransparentColor.Width = intBtnEditWidth;
                        btnEdit_Copy.Height = btnEdit_Cut.Height = btnEdit_Crop.Height = btnEdit_Paste.Height = btnEdit_PasteNew.Height =
                            btnEdit_TransparentColor.Height = lblEdit_Zoom.Height = chxEdit_UseTransparentColor.Height = 12;

                        btnEdit_Copy.Location = new Point(2 * intMargin, 2 * intMargin);
                        btnEdit_Cut.Location = new Point(btnEdit_Copy.Left, btnEdit_Copy.Bottom);
                        btnEdit_Crop.Location = new Point(btnEdit_Copy.Left, btnEdit_Cut.Bottom);
                        btnEdit_Paste.Location = new Point(btnEdit_Cut.Left, btnEdit_Crop.Bottom);
                        btnEdit_PasteNew.Location = new Point(btnEdit_Cut.Left, btnEdit_Paste.Bottom);
                        btnEdit_TransparentColor.Location = new Point(btnEdit_Copy.Left, btnEdit_PasteNew.Bottom);
                        chxEdit_UseTransparentColor.Location = new Point(btnEdit_Copy.Left, btnEdit_TransparentColor.Bottom);
                        lblEdit_Zoom.Location = new Point(btnEdit_Copy.Left, chxEdit_UseTransparentColor.Bottom);

                        grbEdit.BackColor = Color.White;
                        grbEdit.ForeColor = Color.Black;
                        grbEdit.Width = intBtnEditWidth + 3 * intMargin;
                        grbEdit.Height = lblEdit_Zoom.Bottom + intMargin;
                        grbEdit.Hide();

                        #endregion
                        break;
                    case enuControlButtons.FloodFill:
                        #region FloodFill

                        grbFloodFill = new GroupBox(ref SPContainer);
                        grbFloodFill.Text = "FloodFill";

                        Button btnFloodFill_Parent = new Button(ref SPContainer); lstControl.Add(btnFloodFill_Parent);
                        btnFloodFill_Parent.Tag = grbFloodFill;
                        btnFloodFill_Parent.BackgroundImage = ButtonSetImage(Pictus.Properties.Resources.Button_FloodFill_Dull);
                        btnFloodFill_Parent.MouseEnter = btnControl_MouseEnter;
                        btnFloodFill_Parent.Size = btnFloodFill_Parent.BackgroundImage.Size;
                        btnFloodFill_Parent.Location = new Point(intMargin, 2 * intMargin);

                        int intBtnFloodFillWidth = 0;
                        btnFloodFill_Color_Border = new Button(ref SPContainer);
                        btnFloodFill_Color_Border.Text = "Border Color";
                        btnFloodFill_Color_Border.AutoSize = true;
                        btnFloodFill_Color_Border.MouseClick = btnFloodFill_Color_Border_MouseClick;
                        btnFloodFill_Color_Border.MouseMove = btnColorSample_MouseMove;
                        btnFloodFill_Color_Border.MouseLeave = btnColorSample_MouseLeave;
                        grbFloodFill.cEle.lstEle.Add(ref btnFloodFill_Color_Border.cEle);
                        // The FloodFill column width is the widest of its controls, measured while
                        // AutoSize is still on; afterwards AutoSize is turned off and every
                        // control gets that width.
                        intBtnFloodFillWidth = btnFloodFill_Color_Border.Width;
                        btnFloodFill_Color_Fill = new Button(ref SPContainer);
                        btnFloodFill_Color_Fill.Text = "Fill Color";
                        btnFloodFill_Color_Fill.AutoSize = true;
                        btnFloodFill_Color_Fill.MouseClick = btnFloodFill_Color_Fill_MouseClick;
                        btnFloodFill_Color_Fill.MouseMove = btnColorSample_MouseMove;
                        btnFloodFill_Color_Fill.MouseLeave = btnColorSample_MouseLeave;
                        grbFloodFill.cEle.lstEle.Add(ref btnFloodFill_Color_Fill.cEle);
                        if (intBtnFloodFillWidth < btnFloodFill_Color_Fill.Width)
                            intBtnFloodFillWidth = btnFloodFill_Color_Fill.Width;
                        chxFloodFill_Edge = new CheckBox(ref SPContainer);
                        chxFloodFill_Edge.Text = "Edge Only";
                        chxFloodFill_Edge.Size = new Size(80, 13);
                        chxFloodFill_Edge.MouseClick = chxFloodFill_Edge_MouseClick;
                        grbFloodFill.cEle.lstEle.Add(ref chxFloodFill_Edge.cEle);
                        if (intBtnFloodFillWidth < chxFloodFill_Edge.Width)
                            intBtnFloodFillWidth = chxFloodFill_Edge.Width;
                        chxFloodFill_SameColor = new CheckBox(ref SPContainer);
                        chxFloodFill_SameColor.Text = "Same Color";
                        chxFloodFill_SameColor.Size = new Size(80, 13);
                        chxFloodFill_SameColor.MouseClick = chxFloodFill_SameColor_MouseClick;
                        grbFloodFill.cEle.lstEle.Add(ref chxFloodFill_SameColor.cEle);
                        if (intBtnFloodFillWidth < chxFloodFill_SameColor.Width)
                            intBtnFloodFillWidth = chxFloodFill_SameColor.Width;
                        btnFloodFill_Seed = new Button(ref SPContainer);
                        btnFloodFill_Seed.Text = "Seed";
                        btnFloodFill_Seed.AutoSize = true;
                        btnFloodFill_Seed.MouseClick = btnFloodFill_Seed_MouseClick;
                        grbFloodFill.cEle.lstEle.Add(ref btnFloodFill_Seed.cEle);
                        if (intBtnFloodFillWidth < btnFloodFill_Seed.Width)
                            intBtnFloodFillWidth = btnFloodFill_Seed.Width;

                        btnFloodFill_Color_Border.AutoSize = btnFloodFill_Color_Fill.AutoSize = btnFloodFill_Seed.AutoSize = false;
                        btnFloodFill_Color_Border.Width = btnFloodFill_Color_Fill.Width = chxFloodFill_Edge.Width = chxFloodFill_SameColor.Width = btnFloodFill_Seed.Width = intBtnFloodFillWidth;
                        btnFloodFill_Color_Border.Height = btnFloodFill_Color_Fill.Height = chxFloodFill_Edge.Height = chxFloodFill_SameColor.Height = btnFloodFill_Seed.Height = 12;

                        btnFloodFill_Color_Border.Location = new Point(2 * intMargin, 2 * intMargin);
                        btnFloodFill_Color_Fill.Location = new Point(btnFloodFill_Color_Border.Left, btnFloodFill_Color_Border.Bottom);
                        chxFloodFill_Edge.Location = new Point(btnFloodFill_Color_Fill.Left, btnFloodFill_Color_Fill.Bottom);
                        chxFloodFill_SameColor.Location = new Point(chxFloodFill_Edge.Left, chxFloodFill_Edge.Bottom);
                        btnFloodFill_Seed.Location = new Point(chxFloodFill_Edge.Left, chxFloodFill_SameColor.Bottom);

                        grbFloodFill.BackColor = Color.White;
                        grbFloodFill.ForeColor = Color.Black;
                        grbFloodFill.Width = intBtnFloodFillWidth + 3 * intMargin;
                        grbFloodFill.Height = btnFloodFill_Seed.Bottom + intMargin;
                        grbFloodFill.Hide();
                        #endregion
                        break;
                    case enuControlButtons.ForceColor:
                        #region ForceColor

                        grbForceColor = new GroupBox(ref SPContainer);
                        grbForceColor.Text = "ForceColor";

                        Button btnForceColor_Parent = new Button(ref SPContainer); lstControl.Add(btnForceColor_Parent);
                        btnForceColor_Parent.Tag = grbForceColor;
                        btnForceColor_Parent.BackgroundImage = ButtonSetImage(Pictus.Properties.Resources.Button_ForceColor_Dull);
                        btnForceColor_Parent.MouseEnter = btnControl_MouseEnter;
                        btnForceColor_Parent.Size = btnForceColor_Parent.BackgroundImage.Size;
                        btnForceColor_Parent.Location = new Point(intMargin, 2 * intMargin);

                        // The bars are 240 wide when created and widened to 400 below. Each row
                        // puts the check box at x 10, the label after it, and the bar 15 pixels
                        // after the label, with rows stacked by the bars' bottoms starting at y
                        // 15.
                        int intForceColorWidth = 240;

                        trbForceColor_Common = new TrackBar(ref SPContainer);//common
                        trbForceColor_Common.Width = intForceColorWidth;
                        trbForceColor_Common.Min = 0;
                        trbForceColor_Common.Max = 255;
                        trbForceColor_Common.ValueChanged = trbForceColor_Common_ValueChanged;
                        grbForceColor.cEle.lstEle.Add(ref trbForceColor_Common.cEle);

                        trbForceColor_R = new TrackBar(ref SPContainer);//R
                        trbForceColor_R.Width = intForceColorWidth;
                        trbForceColor_R.Min = 0;
                        trbForceColor_R.Max = 255;
                        trbForceColor_R.ValueChanged = trbForceColor_R_ValueChanged;
                        grbForceColor.cEle.lstEle.Add(ref trbForceColor_R.cEle);

                        trbForceColor_G = new TrackBar(ref SPContainer);//G
                        trbForceColor_G.Width = intForceColorWidth;
                        trbForceColor_G.Min = 0;
                        trbForceColor_G.Max = 255;
                        trbForceColor_G.ValueChanged = trbForceColor_G_ValueChanged;
                        grbForceColor.cEle.lstEle.Add(ref trbForceColor_G.cEle);

                        trbForceColor_B = new TrackBar(ref SPContainer);//B
                        trbForceColor_B.Width = intForceColorWidth;
                        trbForceColor_B.Min = 0;
                        trbForceColor_B.Max = 255;
                        trbForceColor_B.ValueChanged = trbForceColor_B_ValueChanged;
                        grbForceColor.cEle.lstEle.Add(ref trbForceColor_B.cEle);

                        lblR = new Label(ref SPContainer);
                        lblR.Text = "R";
                        lblR.AutoSize = true;
                        lblR.Width = intForceColorWidth;
                        grbForceColor.cEle.lstEle.Add(ref lblR.cEle);
                        lblG = new Label(ref SPContainer);
                        lblG.Text = "G";
                        lblG.AutoSize = true;
                        lblG.Width = intForceColorWidth;
                        grbForceColor.cEle.lstEle.Add(ref lblG.cEle);
                        lblB = new Label(ref SPContainer);
                        lblB.Text = "B";
                        lblB.AutoSize = true;
                        lblB.Width = intForceColorWidth;
                        grbForceColor.cEle.lstEle.Add(ref lblB.cEle);

                        int intCheckBoxWidth = 25;
                        chxForceColor_Common = new CheckBox(ref SPContainer);
                        chxForceColor_Common.Width = intCheckBoxWidth;
                        chxForceColor_Common.Text = "-";
                        chxForceColor_Common.CheckedChanged = chxForceColor_Common_CheckChanged;
                        grbForceColor.cEle.lstEle.Add(ref chxForceColor_Common.cEle);
                        chxForceColor_R = new CheckBox(ref SPContainer);
                        chxForceColor_R.Width = intCheckBoxWidth;
                        chxForceColor_R.Text = "-";
                        chxForceColor_R.CheckedChanged = chxForceColorR_CheckChanged;
                        grbForceColor.cEle.lstEle.Add(ref chxForceColor_R.cEle);
                        chxForceColor_G = new CheckBox(ref SPContainer);
                        chxForceColor_G.Width = intCheckBoxWidth;
                        chxForceColor_G.Text = "-";
                        chxForceColor_G.CheckedChanged = chxForceColorG_CheckChanged;
                        grbForceColor.cEle.lstEle.Add(ref chxForceColor_G.cEle);
                        chxForceColor_B = new CheckBox(ref SPContainer);
                        chxForceColor_B.Width = intCheckBoxWidth;
                        chxForceColor_B.Text = "-";
                        chxForceColor_B.CheckedChanged = chxForceColorB_CheckChanged;
                        grbForceColor.cEle.lstEle.Add(ref chxForceColor_B.cEle);

                        btnForceColor_Go = new Button(ref SPContainer);
                        btnForceColor_Go.AutoSize = true;
                        btnForceColor_Go.Text = "Go";
                        btnForceColor_Go.MouseClick = btnForceColor_Go_MouseClick;
                        grbForceColor.cEle.lstEle.Add(ref btnForceColor_Go.cEle);

                        btnForceColor_RemoveBlack = new Button(ref SPContainer);
                        btnForceColor_RemoveBlack.AutoSize = true;
                        btnForceColor_RemoveBlack.Text = "Remove Black";
                        btnForceColor_RemoveBlack.MouseClick = btnForceColor_RemoveBlack_MouseClick;
                        grbForceColor.cEle.lstEle.Add(ref btnForceColor_RemoveBlack.cEle);
                        btnForceColor_RemoveWhite = new Button(ref SPContainer);
                        btnForceColor_RemoveWhite.AutoSize = true;
                        btnForceColor_RemoveWhite.Text = "Remove White";
                        btnForceColor_RemoveWhite.MouseClick = btnForceColor_RemoveWhite_MouseClick;
                        grbForceColor.cEle.lstEle.Add(ref btnForceColor_RemoveWhite.cEle);
                        btnForceColor_RemoveBlackAndWhite = new Button(ref SPContainer);
                        btnForceColor_RemoveBlackAndWhite.AutoSize = true;
                        btnForceColor_RemoveBlackAndWhite.Text = "Remove BlackAndWhite";
                        btnForceColor_RemoveBlackAndWhite.MouseClick = btnForceColor_RemoveBlackAndWhite_MouseClick;
                        grbForceColor.cEle.lstEle.Add(ref btnForceColor_RemoveBlackAndWhite.cEle);
                        btnForceColor_Sample = new Button(ref SPContainer);
                        btnForceColor_Sample.AutoSize = true;
                        btnForceColor_Sample.Text = "Sample Color";
                        btnForceColor_Sample.MouseClick = btnForceColor_Sample_MouseClick;
                        grbForceColor.cEle.lstEle.Add(ref btnForceColor_Sample.cEle);

                        trbForceColor_Common.Width = trbForceColor_R.Width = trbForceColor_G.Width = trbForceColor_B.Width = 400;
                        trbForceColor_Common.Height = trbForceColor_R.Height = trbForceColor_G.Height = trbForceColor_B.Height = 30;
                        lblR.Height = lblG.Height = lblB.Height = chxForceColor_Common.Height = chxForceColor_R.Height = chxForceColor_G.Height = chxForceColor_B.Height = 12;



                        Point ptForceColor = new Point(10, 15);
                        trbForceColor_Common.Top = chxForceColor_Common.Top = ptForceColor.Y;
                        trbForceColor_R.Top = chxForceColor_R.Top = lblR.Top = trbForceColor_Common.Bottom;
                        trbForceColor_G.Top = chxForceColor_G.Top = lblG.Top = trbForceColor_R.Bottom;
                        trbForceColor_B.Top = chxForceColor_B.Top = lblB.Top = trbForceColor_G.Bottom;
                        chxForceColor_Common.Left = chxForceColor_R.Left = chxForceColor_G.Left = chxForceColor_B.Left = ptForceColor.X;
                        lblR.Left = lblG.Left = lblB.Left = chxForceColor_R.Right;
                        trbForceColor_Common.Left = trbForceColor_R.Left = trbForceColor_G.Left = trbForceColor_B.Left = lblR.Right + 15;
                        // The box ends 10 pixels right of the bars and leaves room below the blue
                        // bar for the action row. That row is right-aligned: Go sits at the bars'
                        // right edge, and each further button sits to the left of the previous
                        // one.
                        grbForceColor.Size = new Size(trbForceColor_Common.Right + ptForceColor.X, trbForceColor_B.Bottom + btnForceColor_Go.Height + ptForceColor.Y);
                        btnForceColor_Go.Location = new Point(trbForceColor_Common.Right - btnForceColor_Go.Width, trbForceColor_B.Bottom);
                        btnForceColor_RemoveBlack.Location = new Point(btnForceColor_Go.Left - btnForceColor_RemoveBlack.Width, btnForceColor_Go.Top);
                        btnForceColor_RemoveWhite.Location = new Point(btnForceColor_RemoveBlack.Left - btnForceColor_RemoveWhite.Width, btnForceColor_Go.Top);
                        btnForceColor_RemoveBlackAndWhite.Location = new Point(btnForceColor_RemoveWhite.Left - btnForceColor_RemoveBlackAndWhite.Width, btnForceColor_Go.Top);
                        btnForceColor_Sample.Location = new Point(btnForceColor_RemoveBlackAndWhite.Left - btnForceColor_Sample.Width, btnForceColor_Go.Top);

                        grbForceColor.BackColor = Color.White;
                        grbForceColor.ForeColor = Color.Black;
                        grbForceColor.Hide();
                        #endregion
                        break;
                }
            }
        }
        #endregion
        #endregion
        #region button helpers
        /// <summary>
        /// Gives white text on dark colours (every channel below 50) and black otherwise:
        /// (40,40,40) gives white, while (40,40,60) gives black.
        /// </summary>
        private Color Color_Contrast(Color clrSource)
        {
            if (clrSource.R < 50 && clrSource.G < 50 && clrSource.B < 50)
                return Color.White;
            return Color.Black;
        }

        /// <summary>
        /// Returns a copy in which the top-left pixel's colour is transparent everywhere; the
        /// source resource is not changed.
        /// </summary>
        private Bitmap ButtonSetImage(Bitmap bmpSource)
        {
            Bitmap bmp = new Bitmap(bmpSource);
            bmp.MakeTransparent(bmp.GetPixel(0, 0));
            return bmp;
        }
        #endregion
        #region properties
        public Point ptSelect_MouseDown { get => _ptSelect_MouseDown; set => _ptSelect_MouseDown = value; }
        public Point ptSelect_MouseUp { get => _ptSelect_MouseUp; set => _ptSelect_MouseUp = value; }
        public Point ptGrab { get => _ptGrab; set => _ptGrab = value; }
        public Point ptPic_MouseLocation { get => _ptPic_MouseLocation; set => _ptPic_MouseLocation = value; }
        /// <summary>
        /// Clamps the index to 0..6, then gives pic a fresh copy of Image_Edit sized by the new
        /// factor: index 5 (factor 4) turns a 250 by 250 image into 1000 by 1000. The scroll area
        /// and both scroll values are zeroed before the new extent is set.
        /// </summary>
        public int ZoomIndex
        {
            get => _ZoomIndex;
            set
            {
                if (ZoomIndex == value)
                    return;
                if (value < 0)
                    value = 0;
                else if (value >= fltZoomValues.Length)
                    value = fltZoomValues.Length - 1;
                _ZoomIndex = value;
                bool bolSPContainer_BuildingInProgress = SPContainer.BuildingInProgress; if (!bolSPContainer_BuildingInProgress) SPContainer.Building_Start();
                pic.Image = new Bitmap(Image_Edit);
                pic.Size = new Size((int)(Image_Edit.Width * ZoomFactor), (int)(Image_Edit.Height * ZoomFactor));
                SPContainer._recSPArea = new Rectangle(0, 0, 0, 0);
                SPContainer.HorizontalScroll.Value = SPContainer.VerticalScroll.Value = 0;
                SPContainer.recSPArea = new Rectangle(0, 0, pic.Right, pic.Bottom);
                SPContainer.recVisible = new Rectangle(0, 0, picForm.Width, picForm.Height);
                if (!bolSPContainer_BuildingInProgress) SPContainer.Building_Complete();
            }
        }
        /// <summary>
        /// Returns the factor for the current index, for example 0.25 at index 0.
        /// </summary>
        public float ZoomFactor
        {
            get
            {
                return fltZoomValues[ZoomIndex];
            }
        }
        public Point ptSelect_MouseLocation { get => _ptSelect_MouseLocation; set => _ptSelect_MouseLocation = value; }
        /// <summary>
        /// Raises width and height to at least 10, so (5,5,3,20) becomes (5,5,10,20), then rebuilds
        /// Selection, creating it if needed. Code that must avoid the rebuild or the minimum writes
        /// _recSelection instead.
        /// </summary>
        public Rectangle recSelection
        {
            get => _recSelection;
            set
            {
                if (value.Width < 10)
                    value.Width = 10;
                if (value.Height < 10)
                    value.Height = 10;
                _recSelection = value;
                Selection_Build();
            }
        }

        /// <summary>
        /// Scales recSelection to displayed pixels, truncating each part. (10,20,30,40) becomes
        /// (20,40,60,80) at factor 2 and (2,5,7,10) at factor 0.25.
        /// </summary>
        public Rectangle recSelectionZoom
        {
            get => new Rectangle((int)(_recSelection.X * ZoomFactor), (int)(_recSelection.Y * ZoomFactor), (int)(_recSelection.Width * ZoomFactor), (int)(_recSelection.Height * ZoomFactor));
        }

        private enuEdit_PullCorners ePullCorner { get => _ePullCorner; set => _ePullCorner = value; }
        private enuEdit_PullEdges ePullEdge { get => _ePullEdge; set => _ePullEdge = value; }
        /// <summary>
        /// A state change runs the old state's exit actions, then the new state's entry actions;
        /// assigning the current state does nothing.
        /// </summary>
        private enuEdit eEdit
        {
            get => _eEdit;
            set
            {
                if (eEdit == value)
                    return;
                // Exit actions: Move and reSize stop the poll timer, and reSize also clears the
                // pulled side. Select stops the timer, cuts the selected area out of the image
                // and, when going to Hold, keeps the selection's pixels as bmpSelection.
                switch (eEdit)
                {
                    case enuEdit.Move:
                        tmrEdit_Select.Enabled = false;
                        break;
                    case enuEdit.Select:
                        tmrEdit_Select.Enabled = false;
                        Selection_CutImage();
                        if (value == enuEdit.Hold && Selection != null)
                            bmpSelection = new Bitmap(Selection.BackgroundImage);
                        break;
                    case enuEdit.reSize:
                        ePullCorner = enuEdit_PullCorners._numCorners;
                        ePullEdge = enuEdit_PullEdges._numEdges;
                        tmrEdit_Select.Enabled = false;
                        break;
                    case enuEdit.Hold:
                        break;
                }
                _eEdit = value;
                // Every change is shown as a status message naming the new state.
                Message(_eEdit.ToString());
                switch (eEdit)
                {
                    // Entry actions: idle merges any selection; Select, Move and reSize start the
                    // 200 ms poll; Hold and RotatePt1 set the selection cursor.
                    case enuEdit.idle:
                        if (Selection != null)
                            Selection_Paste();
                        cursor_Selection = Cursors.Arrow;
                        break;
                    case enuEdit.Hold:
                        cursor_Selection = Cursors.Hand;
                        break;
                    case enuEdit.RotatePt1:
                        cursor_Selection = cursor_Ruler;
                        break;
                    case enuEdit.Select:
                    case enuEdit.Move:
                    case enuEdit.reSize:
                        tmrEdit_Select.Enabled = true;
                        cursor_Selection = Cursors.Arrow;
                        break;
                }
            }
        }

        public Point RotateP1 { get => ptRotateP1; set => ptRotateP1 = value; }
        public Point RotateP2 { get => ptRotateP2; set => ptRotateP2 = value; }

        /// <summary>
        /// On a change to idle, the picture cursor becomes a cross when there is no selection and
        /// an arrow when there is one, and any selection is merged. Sampling modes use the
        /// eyedropper and announce themselves; other modes use the arrow.
        /// </summary>
        private enuMode eMode
        {
            get => _eMode;
            set
            {
                if (_eMode == value)
                    return;
                _eMode = value;
                switch (_eMode)
                {
                    case enuMode.idle:
                        cursor_Pic = this.Cursor = Selection == null ? Cursors.Cross : Cursors.Arrow;
                        Selection_Paste();
                        break;
                    case enuMode.SampleColor_ForceColor:
                    case enuMode.SampleColor_Border:
                    case enuMode.SampleColor_Fill:
                    case enuMode.SampleColor_Transparent:
                        cursor_Pic = cursor_EyeDropper;
                        Message(eMode.ToString());
                        break;
                    default:
                        cursor_Pic = Cursors.Arrow;
                        break;
                }
            }
        }

        /// <summary>
        /// Each read builds a new white 250 by 250 bitmap.
        /// </summary>
        private Bitmap bmpImageEdit_Default
        {
            get
            {
                Bitmap bmpTemp = new Bitmap(250, 250);
                using (Graphics gfx = Graphics.FromImage(bmpTemp))
                    gfx.FillRectangle(Brushes.White, new RectangleF(0, 0, bmpTemp.Width, bmpTemp.Height));
                return bmpTemp;
            }
        }
        /// <summary>
        /// Setting replaces the working image and gives pic a copy sized by ZoomFactor, then resets
        /// the scroll area and the visible area.
        /// </summary>
        public Bitmap Image_Edit
        {
            get
            {
                if (_bmpImage_Edit == null)
                {
                    _bmpImage_Edit = bmpImageEdit_Default;
                }
                return _bmpImage_Edit;
            }
            set
            {
                _bmpImage_Edit = value;
                bool bolBuildInProgress = SPContainer.BuildingInProgress;
                SPContainer.Building_Start();
                pic.Image = new Bitmap(_bmpImage_Edit);
                pic.Size = new Size((int)(_bmpImage_Edit.Width * ZoomFactor), (int)(_bmpImage_Edit.Height * ZoomFactor));
                SPContainer.recSPArea = new Rectangle(0, 0, pic.Right, pic.Bottom);
                SPContainer.recVisible = new Rectangle(0, 0, picForm.Width, picForm.Height);
                if (!bolBuildInProgress) SPContainer.Building_Complete();
            }
        }

        /// <summary>
        /// Setting the name also shows it in the heading.
        /// </summary>
        public string Filename
        {
            get
            {
                return strFilename;
            }
            set
            {
                strFilename = value;
                lblHeading.Text = strFilename;
            }
        }

        /// <summary>
        /// Recolours the transparent-colour button with contrasting text, and makes that colour
        /// transparent in a copy of pic's image; Image_Edit is left unchanged.
        /// </summary>
        public Color Color_Transparent
        {
            get => clrTransparent;
            set
            {
                clrTransparent = value;
                btnEdit_TransparentColor.BackColor = Color_Transparent;
                btnEdit_TransparentColor.ForeColor = Color_Contrast(Color_Transparent);
                Bitmap bmp = new Bitmap(pic.Image);
                bmp.MakeTransparent(Color_Transparent);
                bool bolBuildInProgress = SPContainer.BuildingInProgress;
                SPContainer.Building_Start();
                pic.Image = bmp; if (!bolBuildInProgress) SPContainer.Building_Complete();
            }
        }
        public Color Color_Fill
        {
            get => clrColor_Fill;
            set
            {
                clrColor_Fill = value;
                btnFloodFill_Color_Fill.BackColor = clrColor_Fill;
                btnFloodFill_Color_Fill.ForeColor = Color_Contrast(clrColor_Fill);
            }
        }
        /// <summary>
        /// Stores the colour, shows it on the Sample button and moves the three sliders. The flag
        /// makes nested calls from the slider handlers return at once.
        /// </summary>
        public Color Color_ForceColor
        {
            get => clrColor_ForceColor;
            set
            {
                if (bolColor_ForceColor_Ignore)
                    return;
                bolColor_ForceColor_Ignore = true;
                bool bolBuildInProgress = SPContainer.BuildingInProgress;
                SPContainer.Building_Start();

                clrColor_ForceColor = btnForceColor_Sample.BackColor = value;
                trbForceColor_R.Value = clrColor_ForceColor.R;
                trbForceColor_G.Value = clrColor_ForceColor.G;
                trbForceColor_B.Value = clrColor_ForceColor.B;
                if (!bolBuildInProgress)
                    SPContainer.Building_Complete();
                bolColor_ForceColor_Ignore = false;
            }
        }
        public Color Color_Border
        {
            get => clrColor_Border;
            set
            {
                clrColor_Border = value;
                btnFloodFill_Color_Border.BackColor = clrColor_Border;
                btnFloodFill_Color_Border.ForeColor = Color_Contrast(clrColor_Border);
            }
        }

        public bool ControlKey
        {
            get => bolControlKey;
            set
            {
                bolControlKey = value;
            }
        }

        /// <summary>
        /// Returns the angle in degrees for the current index.
        /// </summary>
        public float Rotation
        {
            get
            {
                return fltRotationAngles[intRotationIndex];
            }
        }

        /// <summary>
        /// Setting a new base resets the rotation index to 0 and disposes the previous base.
        /// </summary>
        public Bitmap bmpSelection_Unrotated
        {
            get => _bmpSelection_Unrotated;
            set
            {
                intRotationIndex = 0;
                if (_bmpSelection_Unrotated != null)
                    _bmpSelection_Unrotated.Dispose();
                _bmpSelection_Unrotated = value;
            }
        }
        /// <summary>
        /// Disposes the previous bitmap and keeps a copy of the new one as the unrotated base.
        /// </summary>
        public Bitmap bmpSelection
        {
            get => _bmpSelection;
            set
            {
                if (_bmpSelection != null)
                    _bmpSelection.Dispose();
                bmpSelection_Unrotated = new Bitmap(value);
                _bmpSelection = value;
            }
        }

        /// <summary>
        /// Built once from a resource through ObdeRen.classIconMaker and then cached; the
        /// resource's top-left pixel colour is passed along with it.
        /// </summary>
        private Cursor cursor_EyeDropper
        {
            get
            {
                if (_cursor_EyeDropper == null)
                {
                    _cursor_EyeDropper = ObdeRen.classIconMaker.BitmapToCursor(Pictus.Properties.Resources.Cursor_eyeDropper_HOT, 0, 14, Pictus.Properties.Resources.Cursor_eyeDropper_HOT.GetPixel(0, 0));
                }
                return _cursor_EyeDropper;
            }
        }

        private Cursor cursor_Ruler
        {
            get
            {
                if (_cursor_Ruler == null)
                {
                    _cursor_Ruler = ObdeRen.classIconMaker.BitmapToCursor(Pictus.Properties.Resources.Cursor_Rotate, 0, 19, Pictus.Properties.Resources.Cursor_Rotate.GetPixel(0, 0));
                }
                return _cursor_Ruler;
            }
        }

        private Cursor cursor_Pic { get => _cursor_Pic; set => _cursor_Pic = value; }
        private Cursor cursor_Selection { get => _cursor_Selection; set => _cursor_Selection = value; }
        private Cursor cursor_Default { get => _cursor_Default; set => _cursor_Default = value; }
        #endregion
    }
}
