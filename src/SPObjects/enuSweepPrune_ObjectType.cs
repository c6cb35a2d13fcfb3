namespace SPObjects
{
    /// <summary>
    /// The kind of control an element wraps; _num is an element's default until its control sets
    /// it.
    /// </summary>
    public enum enuSweepPrune_ObjectType { Label, PictureBox, CheckBox, ComboBox, ProgressBar, ListBox, CheckedListBox, Button, TextBox, TrackBar, numericUpDown, GroupBox, getPoint, getSize, getRectangle, UserDefined, _num }
}
