/*
 * Models one rectangle in a tree of elements held by an SPContainer. Each element keeps its
 * children in lstEle, and its rec is relative to its parent: recSP sums the offsets up the chain,
 * and recDraw subtracts the container's visible area. Changes to the rectangle, visibility or
 * colours set NeedsToBeRedrawn, which spreads upward to the parent and the container when set and
 * downward to children when cleared. Draw order is the position in the container's lstElements,
 * and SendToBack, BringToFront and DrawSequence_Set reorder that list so children follow their
 * parent. MyImage and ForeColor dispatch on eSP_ObjectType to the wrapper object held in obj.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace SPObjects
{
    public class classSweepAndPrune_Element
    {
        public object tag = null;
        /// <summary>
        /// Shared by every instance; each new element takes the current value as its ID and then
        /// advances it, so the first element gets 0.
        /// </summary>
        static int intIDCounter = 0;
        public int ID { get { return intID; } }
        /// <summary>
        /// Setting true marks this element, its parent, and through the parent's own setter every
        /// ancestor up to the root, plus the container's flag. Setting false only walks downward.
        /// </summary>
        public bool NeedsToBeRedrawn
        {
            get
            {
                return bolNeedsToBeRedrawn;
            }
            set
            {
                bolNeedsToBeRedrawn = value;
                if (bolNeedsToBeRedrawn)
                {
                    if (Parent != null) Parent.NeedsToBeRedrawn = true;
                    SPContainer.NeedsToBeRedrawn = true;
                }
                else
                {
                    // Clearing recurses only into children that are still set; it stops at any
                    // child already false, so that child's own descendants are left as they are.
                    // The parent is never touched when clearing.
                    for (int i = 0; i < lstEle.lst.Count; i++)
                    {
                        if (lstEle.lst[i].NeedsToBeRedrawn) lstEle.lst[i].NeedsToBeRedrawn = false;
                    }
                }
            }
        }
        /// <summary>
        /// Unlike the false branch of NeedsToBeRedrawn, this visits every descendant whatever its
        /// current flag, so the whole subtree ends up cleared.
        /// </summary>
        public void DoNotDrawChildElements()
        {
            for (int i = 0; i < lstEle.Count; i++)
            {
                classSweepAndPrune_Element cEle = lstEle.lst[i];
                cEle.NeedsToBeRedrawn = false;
                cEle.DoNotDrawChildElements();
            }
        }
        /// <summary>
        /// Puts the element just after its parent in draw order, so that the parent does not paint
        /// over it, or at position 0 without a parent; the parent's index is read after removal,
        /// so it already reflects the shorter list.
        /// </summary>
        public void SendToBack()
        {
            this.SPContainer.lstElements.Remove(this);
            if (Parent != null)
            {
                // Example: with lstElements [P, X, C] and C a child of P, C is removed to give [P,
                // X]. P.Index is then 0, so C is inserted at 1, giving [P, C, X].
                this.SPContainer.lstElements.Insert(Parent.Index + 1, this);
            }
            else this.SPContainer.lstElements.Insert(0, this);
        }
        /// <summary>
        /// Moves this element to the end of the container list, then does the same for each child
        /// in turn, so the subtree ends up last, with each child placed after its parent. Example:
        /// [P, C1, C2, A] becomes [C1, C2, A, P], then [C2, A, P, C1], then [A, P, C1, C2].
        /// </summary>
        public void BringToFront()
        {
            this.SPContainer.lstElements.Remove(this);
            this.SPContainer.lstElements.Add(this);
            for (int i = 0; i < lstEle.Count; i++)
            {
                classSweepAndPrune_Element cEle = lstEle.lst[i];
                cEle.BringToFront();
            }
        }
        public bool Visible
        {
            get
            {
                return bolVisible;
            }
            set
            {
                // Setting the value it already has does nothing, so there are no redraw flags and
                // no search.
                if (bolVisible != value)
                {
                    bolVisible = value;
                    // Each child runs this same setter, so grandchildren and their redraw marks
                    // follow. A child already at the new value is skipped by its own equality
                    // check.
                    for (int i = 0; i < lstEle.Count; i++) lstEle.lst[i].Visible = value;
                    if (Parent != null) Parent.NeedsToBeRedrawn = true;
                    SPContainer SP = this.SPContainer;
                    // A local copy is passed because Search takes the container by ref; this keeps
                    // the call from replacing the element's own SPContainer field. Every element
                    // that Search returns for this element's container-space rectangle is then
                    // marked for redraw.
                    List<classSweepAndPrune_Element> ls = classSweepAndPrune_Engine.Search(recSP, ref SP);
                    for (int i = 0; i < ls.Count; i++)
                    {
                        classSweepAndPrune_Element cEle = ls[i];
                        cEle.NeedsToBeRedrawn = true;
                    }
                    if (!bolVisible)
                    {
                        // Only hiding raises the container's lstElements_Removed flag; showing
                        // does not.
                        this.SPContainer.lstElements_Removed = true;
                    }
                    NeedsToBeRedrawn = true;
                }
            }
        }
        /// <summary>
        /// Must be non-null before rec is set or before Index, Visible, SendToBack, BringToFront or
        /// DrawSequence_Set is used, because these all dereference it. recDraw alone tolerates
        /// null.
        /// </summary>
        public SPContainer SPContainer = null;
        /// <summary>
        /// Holds this element itself. A class instance's `this` cannot be passed by ref, so this
        /// field stands in for it when the constructor builds lstEle, and Index searches for it.
        /// </summary>
        classSweepAndPrune_Element cMyRef = null;
        public ContextMenu ContextMenu = null;
        public string Name = "MyName";
        /// <summary>
        /// Holds the wrapper that MyImage and ForeColor read and write. Its runtime type must match
        /// eSP_ObjectType, or the explicit casts in those switches throw InvalidCastException.
        /// </summary>
        public object obj = null;
        /// <summary>
        /// Runs as a field initializer on each construction and post-increments the shared counter,
        /// so IDs are unique only within one process run.
        /// </summary>
        int intID = intIDCounter++;
        /// <summary>
        /// A linear IndexOf over the container list, giving the draw position. It returns -1 when
        /// the element is not in that list.
        /// </summary>
        public int Index { get { return this.SPContainer.lstElements.IndexOf(cMyRef); } }
        /// <summary>
        /// Set and cleared by the parent's SP_ListElement when this element is added to or removed
        /// from the parent's lstEle.
        /// </summary>
        public classSweepAndPrune_Element Parent = null;
        public SP_ListElement lstEle = null;
        bool bolNeedsToBeRedrawn = true;
        bool bolVisible = true;
        /// <summary>
        /// While left at _num, MyImage and ForeColor fall to their default branch, show a message
        /// box and return null or black.
        /// </summary>
        public enuSweepPrune_ObjectType eSP_ObjectType = enuSweepPrune_ObjectType._num;
        Rectangle _rec = new Rectangle(new Point(0, 0), SweepPrune_Object.szDefault);
        /// <summary>
        /// Relative to the parent's recSP when a parent exists, otherwise in container coordinates.
        /// </summary>
        public Rectangle rec
        {
            get { return _rec; }
            set
            {
                // All four fields are compared, so assigning an equal rectangle skips the redraw
                // marks and the container Reset. A real change marks this element and its parent
                // and then resets the container.
                if (rec.Left != value.Left || rec.Top != value.Top || rec.Width != value.Width || rec.Height != value.Height)
                {
                    _rec = value;
                    NeedsToBeRedrawn = true;
                    if (Parent != null) Parent.NeedsToBeRedrawn = true;
                    this.SPContainer.Reset();
                }
            }
        }
        /// <summary>
        /// Recurses up the parent chain. Example: the parent's recSP is at (10, 20) and this rec is
        /// (5, 5, 30, 40), so the result is (15, 25, 30, 40). Width and height always come from rec
        /// alone.
        /// </summary>
        public Rectangle recSP
        {
            get
            {
                if (Parent != null) return new Rectangle(Parent.recSP.Left + rec.Left, Parent.recSP.Top + rec.Top, rec.Width, rec.Height);
                else return _rec;
            }
        }
        /// <summary>
        /// Shifts the container-space rectangle by the origin of the container's recVisible.
        /// Example: recSP at (15, 25) with recVisible at (10, 0) draws at (5, 25). Without a
        /// container, the parent-relative rec is returned unchanged.
        /// </summary>
        public Rectangle recDraw
        {
            get
            {
                if (this.SPContainer != null)
                {
                    return new Rectangle(recSP.Left - this.SPContainer.recVisible.Left, recSP.Top - this.SPContainer.recVisible.Top, recSP.Width, recSP.Height);
                }
                else
                    return rec;
            }
        }
        /// <summary>
        /// Moves every child to just after this element in the container list. Because each child
        /// is inserted at the same index, later children land before earlier ones: children [C1,
        /// C2, C3] of P give P, C3, C2, C1. Recursion then places each child's own children
        /// directly after that child. If this element is absent from the list, IndexOf gives -1 and
        /// the children are inserted from position 0.
        /// </summary>
        public void DrawSequence_Set()
        {
            for (int index = 0; index < lstEle.Count; index++) this.SPContainer.lstElements.Remove(lstEle.lst[index]);
            int indexMyself = this.SPContainer.lstElements.IndexOf(this);
            for (int index = 0; index < lstEle.Count; index++) this.SPContainer.lstElements.Insert(indexMyself + 1, lstEle.lst[index]); 

            for (int index = 0; index < lstEle.Count; index++) lstEle.lst[index].DrawSequence_Set();
        }
        public classSweepAndPrune_Element(ref SPContainer SPContainer)
        {
            this.SPContainer = SPContainer;
            cMyRef = this;
            // The child list must be built after cMyRef is set, since it is passed by ref as the
            // children's owner.
            lstEle = new SP_ListElement(ref cMyRef);
        }
        /// <summary>
        /// Casts obj to the wrapper type named by eSP_ObjectType and returns that wrapper's image.
        /// A null obj gives null, and UserDefined elements always give null.
        /// </summary>
        public Bitmap MyImage
        {
            get
            {
                switch (eSP_ObjectType)
                {
                    case (enuSweepPrune_ObjectType.Label):
                        Label cLabel = (Label)obj;
                        if (cLabel != null)
                        {
                            return cLabel.MyImage;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.PictureBox):
                        PictureBox cPictureBox = (PictureBox)obj;
                        if (cPictureBox != null)
                        {
                            return cPictureBox.MyImage;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.CheckBox):
                        CheckBox cCheckBox = (CheckBox)obj;
                        if (cCheckBox != null)
                        {
                            return cCheckBox.MyImage;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.ComboBox):
                        ComboBox cComboBox = (ComboBox)obj;
                        if (cComboBox != null)
                        {
                            return cComboBox.MyImage;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.ProgressBar):
                        ProgressBar cProgressBar = (ProgressBar)obj;
                        if (cProgressBar != null)
                        {
                            return cProgressBar.MyImage;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.ListBox):
                        ListBox cListBox = (ListBox)obj;
                        if (cListBox != null)
                        {
                            return cListBox.MyImage;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.CheckedListBox):
                        CheckedListBox cCheckedListBox = (CheckedListBox)obj;
                        if (cCheckedListBox != null)
                        {
                            return cCheckedListBox.MyImage;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.Button):
                        Button cButton = (Button)obj;
                        if (cButton != null)
                        {
                            return cButton.MyImage;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.TextBox):
                        Textbox cTextBox = (Textbox)obj;
                        if (cTextBox != null)
                        {
                            return cTextBox.MyImage;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.TrackBar):
                        TrackBar cTrackBar = (TrackBar)obj;
                        if (cTrackBar != null)
                        {
                            return cTrackBar.MyImage;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.numericUpDown):
                        numericUpDown cnumericUpDown = (numericUpDown)obj;
                        if (cnumericUpDown != null)
                        {
                            return cnumericUpDown.MyImage;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.GroupBox):
                        GroupBox cGroupBox = (GroupBox)obj;
                        if (cGroupBox != null)
                        {
                            return cGroupBox.MyImage;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.getPoint):
                        getPoint cgetPoint = (getPoint)obj;
                        if (cgetPoint != null)
                        {
                            return cgetPoint.MyImage;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.getSize):
                        getSize cgetSize = (getSize)obj;
                        if (cgetSize != null)
                        {
                            return cgetSize.MyImage;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.getRectangle):
                        getRectangle cgetRectangle = (getRectangle)obj;
                        if (cgetRectangle != null)
                        {
                            return cgetRectangle.MyImage;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.UserDefined):
                        return null;
                    default:
                        // Reached for _num or any other unlisted type; the message box appears on
                        // every read, and the property then returns null.
                        MessageBox.Show("SPObjects.classSweepAndPrune.MyImage property) : this should not happen");
                        break;
                }
                return null;
            }
        }
        Color _forecolor = Color.Black;
        /// <summary>
        /// Reads the colour from the wrapper in obj. UserDefined elements keep their own
        /// _forecolor, and a null obj falls through to black.
        /// </summary>
        public Color ForeColor
        {
            get
            {
                switch (eSP_ObjectType)
                {
                    case (enuSweepPrune_ObjectType.Label):
                        Label cLabel = (Label)obj;
                        if (cLabel != null)
                        {
                            return cLabel.ForeColor;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.PictureBox):
                        PictureBox cPictureBox = (PictureBox)obj;
                        if (cPictureBox != null)
                        {
                            return cPictureBox.ForeColor;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.ProgressBar):
                        ProgressBar cProgressBar = (ProgressBar)obj;
                        if (cProgressBar != null)
                        {
                            return cProgressBar.ForeColor;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.CheckBox):
                        CheckBox cCheckBox = (CheckBox)obj;
                        if (cCheckBox != null)
                        {
                            return cCheckBox.ForeColor;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.ComboBox):
                        ComboBox cComboBox = (ComboBox)obj;
                        if (cComboBox != null)
                        {
                            return cComboBox.ForeColor;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.ListBox):
                        ListBox cListBox = (ListBox)obj;
                        if (cListBox != null)
                        {
                            return cListBox.ForeColor;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.CheckedListBox):
                        CheckedListBox cCheckedListBox = (CheckedListBox)obj;
                        if (cCheckedListBox != null)
                        {
                            return cCheckedListBox.ForeColor;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.Button):
                        Button cButton = (Button)obj;
                        if (cButton != null)
                        {
                            return cButton.ForeColor;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.TextBox):
                        Textbox cTextBox = (Textbox)obj;
                        if (cTextBox != null)
                        {
                            return cTextBox.ForeColor;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.TrackBar):
                        TrackBar cTrackBar = (TrackBar)obj;
                        if (cTrackBar != null)
                        {
                            return cTrackBar.ForeColor;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.numericUpDown):
                        numericUpDown cnumericUpDown = (numericUpDown)obj;
                        if (cnumericUpDown != null)
                        {
                            return cnumericUpDown.ForeColor;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.GroupBox):
                        GroupBox cGroupBox = (GroupBox)obj;
                        if (cGroupBox != null)
                        {
                            return cGroupBox.ForeColor;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.getPoint):
                        getPoint cgetPoint = (getPoint)obj;
                        if (cgetPoint != null)
                        {
                            return cgetPoint.ForeColor;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.getSize):
                        getSize cgetSize = (getSize)obj;
                        if (cgetSize != null)
                        {
                            return cgetSize.ForeColor;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.getRectangle):
                        getRectangle cgetRectangle = (getRectangle)obj;
                        if (cgetRectangle != null)
                        {
                            return cgetRectangle.ForeColor;
                        }
                        break;
                    case (enuSweepPrune_ObjectType.UserDefined):
                        return _forecolor;
                    default:
                        MessageBox.Show("SPObjects.classSweepAndPrune.ForeColor property) : this should not happen");
                        break;
                }
                return Color.Black;
            }
            // Writes the colour into the wrapper and then raises that wrapper's Forecolor_Change,
            // if any handler is attached, with the wrapper as the sender. Unlike BackColor,
            // nothing here checks for an unchanged value or sets NeedsToBeRedrawn.
            set
            {
                switch (eSP_ObjectType)
                {
                    case (enuSweepPrune_ObjectType.Label):
                        Label cLabel = (Label)obj;
                        if (cLabel != null)
                        {
                            cLabel.ForeColor = value;
                            if (cLabel.Forecolor_Change != null) cLabel.Forecolor_Change(cLabel, new EventArgs());
                        }
                        break;
                    case (enuSweepPrune_ObjectType.PictureBox):
                        PictureBox cPictureBox = (PictureBox)obj;
                        if (cPictureBox != null)
                        {
                            cPictureBox.ForeColor = value;
                            if (cPictureBox.Forecolor_Change != null) cPictureBox.Forecolor_Change(cPictureBox, new EventArgs());
                        }
                        break;
                    case (enuSweepPrune_ObjectType.CheckBox):
                        CheckBox cCheckBox = (CheckBox)obj;
                        if (cCheckBox != null)
                        {
                            cCheckBox.ForeColor = value;
                            if (cCheckBox.Forecolor_Change != null) cCheckBox.Forecolor_Change(cCheckBox, new EventArgs());
                        }
                        break;
                    case (enuSweepPrune_ObjectType.ComboBox):
                        ComboBox cComboBox = (ComboBox)obj;
                        if (cComboBox != null)
                        {
                            cComboBox.ForeColor = value;
                            if (cComboBox.Forecolor_Change != null) cComboBox.Forecolor_Change(cComboBox, new EventArgs());
                        }
                        break;
                    case (enuSweepPrune_ObjectType.ProgressBar):
                        ProgressBar cProgressBar = (ProgressBar)obj;
                        if (cProgressBar != null)
                        {
                            cProgressBar.ForeColor = value;
                            if (cProgressBar.Forecolor_Change != null) cProgressBar.Forecolor_Change(cProgressBar, new EventArgs());
                        }
                        break;
                    case (enuSweepPrune_ObjectType.ListBox):
                        ListBox cListBox = (ListBox)obj;
                        if (cListBox != null)
                        {
                            cListBox.ForeColor = value;
                            if (cListBox.Forecolor_Change != null) cListBox.Forecolor_Change(cListBox, new EventArgs());
                        }
                        break;
                    case (enuSweepPrune_ObjectType.CheckedListBox):
                        CheckedListBox cCheckedListBox = (CheckedListBox)obj;
                        if (cCheckedListBox != null)
                        {
                            cCheckedListBox.ForeColor = value;
                            if (cCheckedListBox.Forecolor_Change != null) cCheckedListBox.Forecolor_Change(cCheckedListBox, new EventArgs());
                        }
                        break;
                    case (enuSweepPrune_ObjectType.Button):
                        Button cButton = (Button)obj;
                        if (cButton != null)
                        {
                            cButton.ForeColor = value;
                            if (cButton.Forecolor_Change != null) cButton.Forecolor_Change(cButton, new EventArgs());
                        }
                        break;
                    case (enuSweepPrune_ObjectType.TextBox):
                        Textbox cTextBox = (Textbox)obj;
                        if (cTextBox != null)
                        {
                            cTextBox.ForeColor = value;
                            if (cTextBox.Forecolor_Change != null) cTextBox.Forecolor_Change(cTextBox, new EventArgs());
                        }
                        break;
                    case (enuSweepPrune_ObjectType.TrackBar):
                        TrackBar cTrackBar = (TrackBar)obj;
                        if (cTrackBar != null)
                        {
                            cTrackBar.ForeColor = value;
                            if (cTrackBar.Forecolor_Change != null) cTrackBar.Forecolor_Change(cTrackBar, new EventArgs());
                        }
                        break;
                    case (enuSweepPrune_ObjectType.numericUpDown):
                        numericUpDown cnumericUpDown = (numericUpDown)obj;
                        if (cnumericUpDown != null)
                        {
                            cnumericUpDown.ForeColor = value;
                            if (cnumericUpDown.Forecolor_Change != null) cnumericUpDown.Forecolor_Change(cnumericUpDown, new EventArgs());
                        }
                        break;
                    case (enuSweepPrune_ObjectType.GroupBox):
                        GroupBox cGroupBox = (GroupBox)obj;
                        if (cGroupBox != null)
                        {
                            cGroupBox.ForeColor = value;
                            if (cGroupBox.Forecolor_Change != null) cGroupBox.Forecolor_Change(cGroupBox, new EventArgs());
                        }
                        break;
                    case (enuSweepPrune_ObjectType.getPoint):
                        getPoint cgetPoint = (getPoint)obj;
                        if (cgetPoint != null)
                        {
                            cgetPoint.ForeColor = value;
                            if (cgetPoint.Forecolor_Change != null) cgetPoint.Forecolor_Change(cgetPoint, new EventArgs());
                        }
                        break;
                    case (enuSweepPrune_ObjectType.getSize):
                        getSize cgetSize = (getSize)obj;
                        if (cgetSize != null)
                        {
                            cgetSize.ForeColor = value;
                            if (cgetSize.Forecolor_Change != null) cgetSize.Forecolor_Change(cgetSize, new EventArgs());
                        }
                        break;
                    case (enuSweepPrune_ObjectType.getRectangle):
                        getRectangle cgetRectangle = (getRectangle)obj;
                        if (cgetRectangle != null)
                        {
                            cgetRectangle.ForeColor = value;
                            if (cgetRectangle.Forecolor_Change != null) cgetRectangle.Forecolor_Change(cgetRectangle, new EventArgs());
                        }
                        break;
                    case (enuSweepPrune_ObjectType.UserDefined):
                        _forecolor = value;
                        break;
                    default:
                        MessageBox.Show("SPObjects.classSweepAndPrune.ForeColor property) : this should not happen");
                        break;
                }
                // Children receive what this element's getter reports after the switch. That
                // equals value when the colour was stored, but is black when obj is null, so every
                // descendant is updated recursively with that result.
                for (int i = 0; i < lstEle.Count; i++) lstEle.lst[i].ForeColor = ForeColor;
            }
        }
        /// <summary>
        /// Starts gray while the dull brush starts white; the two agree only once BackColor has
        /// been set to a different colour.
        /// </summary>
        Color _backColor = Color.Gray;
        /// <summary>
        /// A new brush is made on each change and the old one is disposed; callers should take
        /// brushes from the properties rather than keeping them.
        /// </summary>
        SolidBrush _sbrBackColor_Dull = new SolidBrush(Color.White);
        public SolidBrush sbrBackColor_Dull { get { return _sbrBackColor_Dull; } }
        Color _clrBackColor_Highlight = Color.Black;
        /// <summary>
        /// Only a real change disposes the old brush, builds a new one and marks the element for
        /// redraw. Unlike BackColor, the highlight colour is not pushed to children.
        /// </summary>
        public Color BackColor_Highlight
        {
            get { return _clrBackColor_Highlight; }
            set
            {
                if (_clrBackColor_Highlight != value)
                {
                    _clrBackColor_Highlight = value;
                    _sbrBackColor_Highlight.Dispose();
                    _sbrBackColor_Highlight = new System.Drawing.SolidBrush(_clrBackColor_Highlight);
                    this.NeedsToBeRedrawn = true;
                }
            }
        }
        /// <summary>
        /// Starts black, matching the default of _clrBackColor_Highlight.
        /// </summary>
        SolidBrush _sbrBackColor_Highlight = new SolidBrush(Color.Black);
        public SolidBrush sbrBackColor_Highlight { get { return _sbrBackColor_Highlight; } }
        /// <summary>
        /// On a change the dull brush is rebuilt and the element is marked for redraw, and then
        /// each child runs this same setter. A child already at the colour stops the recursion for
        /// its own subtree, because its equality check does nothing.
        /// </summary>
        public Color BackColor
        {
            get { return _backColor; }
            set
            {
                if (_backColor != value)
                {
                    _backColor = value;
                    _sbrBackColor_Dull.Dispose();
                    _sbrBackColor_Dull = new System.Drawing.SolidBrush(_backColor);
                    this.NeedsToBeRedrawn = true;
                    for (int i = 0; i < lstEle.Count; i++) lstEle.lst[i].BackColor = BackColor;
                }
            }
        }
        EventHandler _eventDraw = null;
        /// <summary>
        /// Only stored here; nothing in this class invokes the handler.
        /// </summary>
        public EventHandler eventDraw { get { return _eventDraw; } set { _eventDraw = value; } }
    }
    /// <summary>
    /// Bundles a list of elements with a start and an end integer. Copy gives the copy its own list
    /// holding the same element references, so adding to or removing from the copy's list leaves
    /// the original list alone, while the elements themselves stay shared.
    /// </summary>
    public class classSweepAndPrune_ElementFind
    {
        public List<classSweepAndPrune_Element> lstElements = new List<classSweepAndPrune_Element>();
        int _intStart = 0;
        public int intStart
        {
            get { return _intStart; }
            set
            {
                // Writing only on change has the same effect as a plain assignment for an int
                // field.
                if (intStart != value)
                {
                    _intStart = value;
                }
            }
        }
        int _intEnd = 0;
        public int intEnd
        {
            get { return _intEnd; }
            set
            {
                if (intEnd != value)
                {
                    _intEnd = value;
                }
            }
        }
        public classSweepAndPrune_ElementFind Copy()
        {
            classSweepAndPrune_ElementFind ret = new classSweepAndPrune_ElementFind();
            ret.intStart = this.intStart;
            ret.intEnd = this.intEnd;
            // AddRange copies references only, so the two finds share element objects.
            ret.lstElements.AddRange(this.lstElements);
            return ret;
        }
    }
}
