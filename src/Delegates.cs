/*
 * Declares delegate types in the Gartelix namespace; most take a Windows Forms control (or a
 * RichTextBox, DataGridView, PropertyGrid, CheckBox or PictureBox) as the first argument, followed
 * by the value to apply to it, such as text, a colour, an image, a data source or progress counts.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Gartelix

{

    /// <summary>
    /// Delegates which are used by common utilities
    /// </summary>
    public delegate void AppendTextCallback(RichTextBox gui_object, string str_text);
    public delegate void ClearTextCallback(RichTextBox gui_object);
    public delegate void ControlCallback(Control gui_object, Control cntrl_toUse);
    public delegate void GenericEventHandler(object sender, GenericEventArgs e);
    /// <summary>
    /// Takes a ToolStripItem as well as a Control, because a ToolStripItem is not itself a Control.
    /// </summary>
    public delegate void IncrementToolStripProgressCallback(Control gui_object, ToolStripItem ts_item, int s32_value);
    public delegate void NotifyUpdateCallback(string str_id);
    public delegate void RefreshDatasourceDGVCallback(DataGridView gui_object, object obj_dataSource);
    public delegate void RefreshDatasourcePGCallback(PropertyGrid gui_object, object obj_dataSource);
    public delegate void RefreshRequiredCallback(Control gui_object);
    public delegate void SetBackColourCallback(Control gui_object, Color new_color);
    public delegate void SetChecked(CheckBox gui_object, bool flg_checked);
    public delegate void SetImageCallback(PictureBox gui_object, Image image_newImage);
    /// <summary>
    /// Passes both the current value and the maximum, unlike SetUpdateProgressCallback, which
    /// passes only a value.
    /// </summary>
    public delegate void SetProgressCallback(Control gui_object, int s32_value, int s32_maxValue);
    public delegate void SetStatusTextCallback(Control gui_object, ToolStripItem ts_item, string str_text);
    public delegate void SetTextCallback(Control gui_object, string str_text);
    public delegate void SetToolStripProgressCallback(Control gui_object, ToolStripItem ts_item, int s32_value, int s32_max);
    public delegate void SetUpdateProgressCallback(Control gui_object, int s32_value);
    /// <summary>
    /// The only delegate here that returns a value: a bool, given a single untyped object argument.
    /// </summary>
    public delegate bool SmartThreadFunction(object obj_passedIn);

}
