/*
 * Draws a titled frame whose top edge runs through the middle of the title, with the title's
 * backdrop painted over that edge.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SPObjects
{
    /// <summary>
    /// A frame with Text as its title; its children, added through cEle.lstEle, sit inside it.
    /// </summary>
    public class GroupBox : SweepPrune_Object
    {
        public GroupBox(ref SPContainer SPContainer) : base(ref SPContainer, enuSweepPrune_ObjectType.GroupBox)
        {
        }
        protected override void Draw(Graphics gfx)
        {
            base.Draw(gfx);
            Size szTitle = TextRenderer.MeasureText(Text, fntDefault);
            using (Pen pen = new Pen(ForeColor))
                gfx.DrawRectangle(pen, 0, szTitle.Height / 2, Width - 1, Height - 1 - szTitle.Height / 2);
            // Painted after the frame and before the text, so the frame's top edge does not show
            // through the title.
            using (SolidBrush sbr = new SolidBrush(BackColor))
                gfx.FillRectangle(sbr, 6, 0, szTitle.Width, szTitle.Height);
            DrawText(gfx, new Rectangle(6, 0, szTitle.Width, szTitle.Height), false);
        }
    }
}
