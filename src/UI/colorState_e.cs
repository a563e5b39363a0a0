using System.Windows.Forms;

using Gartelix.Errors;

namespace Gartelix.UI
{
    /// <summary>
    /// Colour state used by many software applications - defines colours of interface elements
    /// </summary>
    public enum colorState_e
    {
        /// <summary>
        /// Values follow declaration order starting at 0; reordering changes the stored numbers.
        /// </summary>
        UI_STATE_IDLE,
        UI_STATE_ACTIVE,
        UI_STATE_ERROR,
        UI_STATE_PROCESSING
    };

}
