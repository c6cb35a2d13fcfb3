/*
 * Draws a text label element: the base background, then Text over the whole element, with
 * DrawText's third argument false where Button passes true.
 */
using System.Drawing;

namespace SPObjects
{
    /// <summary>
    /// Its background with Text in ForeColor.
    /// </summary>
    public class Label : SweepPrune_Object
    {
        public Label(ref SPContainer SPContainer) : base(ref SPContainer, enuSweepPrune_ObjectType.Label)
        {
        }
        protected override void Draw(Graphics gfx)
        {
            base.Draw(gfx);
            DrawText(gfx, new Rectangle(0, 0, Width, Height), false);
        }
    }
}
