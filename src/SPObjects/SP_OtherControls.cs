/*
 * Eight thin subclasses of SweepPrune_Object. Each constructor only forwards the container and
 * tags the new element with its own enuSweepPrune_ObjectType value. They add no state, drawing or
 * input handling, so position, look, MyImage and the mouse handlers all come from the base.
 */
namespace SPObjects
{
    // Controls that the element knows by type but that nothing creates yet: each draws its
    // background through the base.
    public class ComboBox : SweepPrune_Object
    {
        /// <summary>
        /// The ref container is passed on unchanged. The base constructor adds the element to the
        /// container's list and calls Reset, so constructing one of these is enough to register it.
        /// </summary>
        public ComboBox(ref SPContainer SPContainer) : base(ref SPContainer, enuSweepPrune_ObjectType.ComboBox) { }
    }
    public class ListBox : SweepPrune_Object
    {
        public ListBox(ref SPContainer SPContainer) : base(ref SPContainer, enuSweepPrune_ObjectType.ListBox) { }
    }
    public class CheckedListBox : SweepPrune_Object
    {
        public CheckedListBox(ref SPContainer SPContainer) : base(ref SPContainer, enuSweepPrune_ObjectType.CheckedListBox) { }
    }
    public class Textbox : SweepPrune_Object
    {
        /// <summary>
        /// The class is spelled Textbox but tags its element with the enum member TextBox; the type
        /// tag comes from the enum, not from the class name.
        /// </summary>
        public Textbox(ref SPContainer SPContainer) : base(ref SPContainer, enuSweepPrune_ObjectType.TextBox) { }
    }
    public class numericUpDown : SweepPrune_Object
    {
        public numericUpDown(ref SPContainer SPContainer) : base(ref SPContainer, enuSweepPrune_ObjectType.numericUpDown) { }
    }
    public class getPoint : SweepPrune_Object
    {
        public getPoint(ref SPContainer SPContainer) : base(ref SPContainer, enuSweepPrune_ObjectType.getPoint) { }
    }
    public class getSize : SweepPrune_Object
    {
        public getSize(ref SPContainer SPContainer) : base(ref SPContainer, enuSweepPrune_ObjectType.getSize) { }
    }
    public class getRectangle : SweepPrune_Object
    {
        public getRectangle(ref SPContainer SPContainer) : base(ref SPContainer, enuSweepPrune_ObjectType.getRectangle) { }
    }
}
