/*
 * Builds a two-label status line and keeps the content label's background in step with a stored
 * colorState_e. The content label fills whatever the fixed 200-pixel description column leaves.
 * Description and Content forward their text, and State records its value before picking a colour;
 * any state other than active, error or processing is shown as Gainsboro grey.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Gartelix.UI
{
    /// <summary>
    /// A status line: the description on the left and the content on the right, the content
    /// coloured by its colorState_e. Every change goes through ThreadLibrary, so it lands on the
    /// control's own thread.
    /// </summary>
    public class GartelixStatusText : UserControl
    {
        private readonly Label lbl_description;
        private readonly Label lbl_content;
        private colorState_e e_state;

        public GartelixStatusText()
        {
            this.lbl_content = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
            this.lbl_description = new Label { Dock = DockStyle.Left, Width = 200, TextAlign = ContentAlignment.MiddleLeft };
            // Docking runs from the last control added to the first, so the description takes its
            // left strip before the content fills the rest; reversing the adds would let the fill
            // label cover the whole control.
            this.Controls.Add(this.lbl_content);
            this.Controls.Add(this.lbl_description);
            // Setting the state here gives the content label its idle Gainsboro background from
            // the default case.
            this.State = colorState_e.UI_STATE_IDLE;
        }

        public string Description
        {
            get { return this.lbl_description.Text; }
            set { ThreadLibrary.SetText(this.lbl_description, value); }
        }

        public string Content
        {
            get { return this.lbl_content.Text; }
            set { ThreadLibrary.SetText(this.lbl_content, value); }
        }

        public colorState_e State
        {
            get { return this.e_state; }
            set
            {
                this.e_state = value;
                switch (value)
                {
                    case colorState_e.UI_STATE_ACTIVE:      ThreadLibrary.SetBackcolour(this.lbl_content, Color.LightGreen); break;
                    case colorState_e.UI_STATE_ERROR:       ThreadLibrary.SetBackcolour(this.lbl_content, Color.LightCoral); break;
                    case colorState_e.UI_STATE_PROCESSING:  ThreadLibrary.SetBackcolour(this.lbl_content, Color.Khaki); break;
                    default:                                ThreadLibrary.SetBackcolour(this.lbl_content, Color.Gainsboro); break;
                }
            }
        }
    }
}
