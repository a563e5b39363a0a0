/*
 * Adds RichTextBox extensions that append text in a chosen colour by moving the selection to the
 * end, and clear the box through ThreadLibrary.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Gartelix
{
    /// <summary>
    /// Coloured appends and clearing for the log boxes.
    /// </summary>
    public static class RichTextBoxExtensions
    {
        public static void AppendText(this RichTextBox gui_object, string str_text, Color color)
        {
            gui_object.SelectionStart = gui_object.TextLength;
            gui_object.SelectionLength = 0;
            gui_object.SelectionColor = color;
            // This call binds to RichTextBox's own one-argument AppendText, because instance
            // methods win over extensions, so it does not recurse.
            gui_object.AppendText(str_text);
            gui_object.SelectionColor = gui_object.ForeColor;
        }

        public static void ClearText(this RichTextBox gui_object)
        {
            ThreadLibrary.ClearText(gui_object);
        }
    }
}
