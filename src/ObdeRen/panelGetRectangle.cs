/*
 * Edits a Rectangle by placing a panelGetPoint and a panelGetSize side by side under an optional
 * heading. rec builds the rectangle from the two children's values; setting it writes the size
 * first, then the location. placeObjects runs again on heading text changes, on resize and on
 * TxtBoxWidth changes. It splits the spare width evenly between the two child panels and fits this
 * panel's height to them.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ObdeRen
{
    public class panelGetRectangle : Panel
    {//panel get size find &replace
        public string Heading { get { return lblHeading.Text; } set { lblHeading.Text = value; } }
        /// <summary>
        /// Each half of the setter goes through a child's Value, so each may raise its own change
        /// event.
        /// </summary>
        public Rectangle rec { get { return new Rectangle(pnlGetPoint.Value, pnlGetSize.Value); } set { pnlGetSize.Value = value.Size; pnlGetPoint.Value = value.Location; } }
        /// <summary>
        /// The setter gives the same handler to both children; the getter returns only the point
        /// panel's.
        /// </summary>
        public EventHandler eventValueChanged { get { return pnlGetPoint.event_ValueChanged; } set { pnlGetPoint.event_ValueChanged = pnlGetSize.event_ValueChanged = value;} }
            private Label lblHeading = new Label();
        private panelGetPoint pnlGetPoint = new panelGetPoint("",new Point() );
        private panelGetSize pnlGetSize = new panelGetSize("",new Size(0,0));
        private int intTxtBoxWidth = 40;
        public panelGetRectangle(string strHeading )
        {
            Controls.Add(lblHeading);
            lblHeading.Text = strHeading;
            lblHeading.AutoSize = true;
            lblHeading.TextChanged += new EventHandler(LblHeading_TextChanged);

            Controls.Add(pnlGetPoint);
          
            Controls.Add(pnlGetSize);
            SizeChanged += new EventHandler(PanelGetRectangle_SizeChanged);
            // The first layout uses the panel's default width; a later resize reruns it.
            placeObjects();
        }

        private void LblHeading_TextChanged(object sender, EventArgs e)
        {
            placeObjects();
        }

        private void PanelGetRectangle_SizeChanged(object sender, EventArgs e)
        {//panel get rectangle size changed find & replace
            placeObjects();
        }
        public int TxtBoxWidth { get { return intTxtBoxWidth; } set { intTxtBoxWidth = value; placeObjects(); } }
        private void placeObjects()
        {//place objects find & replace
            lblHeading.Location = new Point();

            pnlGetPoint.TxtBoxWidth = pnlGetSize.TxtBoxWidth =  TxtBoxWidth ;
            Size szX = TextRenderer.MeasureText("X", pnlGetPoint.fnt);
            Size szWidth = TextRenderer.MeasureText("Width", pnlGetSize.fnt);
            // Spare width after both text boxes and the two captions. Example: Width 300, boxes
            // 40, "Width" 40 px, "X" 12 px gives 300-(80+40+12) = 168. The point panel is then
            // 12+40+84 = 136 and the size panel 40+40+84 = 164. A panel narrower than its content
            // makes this negative and shrinks both children.
            int distTotal = (Width - (2 * pnlGetPoint.TxtBoxWidth + szWidth.Width + szX.Width));
            pnlGetPoint.Width = szX.Width + pnlGetPoint.TxtBoxWidth + distTotal/2;
            pnlGetSize.Width =  szWidth.Width + pnlGetSize.TxtBoxWidth + distTotal/2;
            // With an empty heading the children start at the top instead of under the empty
            // label.
            pnlGetPoint.Location = new Point(lblHeading.Left, lblHeading.Text.Length > 0 ? lblHeading.Bottom : 0);
            pnlGetSize.Location = new Point(pnlGetPoint.Width, pnlGetPoint.Top);
            // Setting Height raises SizeChanged, which runs this layout once more; that pass
            // computes the same height, so it stops there.
            Height = pnlGetSize.Bottom + 5;

        }
        
       
    }
}
