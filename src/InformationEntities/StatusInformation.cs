/*
 * Shows a small fixed-size window with a progress bar and a text label as soon as it is
 * constructed. Callers then update the bar, the label or the window title through ThreadLibrary,
 * and call Finished to close the window when the work is done.
 */
using System.Windows;
using System.Windows.Forms;
using System.Drawing;

using Gartelix.Logging;

namespace Gartelix.InformationEntities
{
    class StatusInformation
    {
        private Form  form_infoForm;
        private ProgressBar pb_progress;
        private Label lbl_info;
        private int s32_maxValue;

        /// <summary>
        /// str_id becomes the window title and part of the form's Name. s32_totalValue sets the
        /// bar's Maximum and is kept so that each progress update can pass it on.
        /// </summary>
        public StatusInformation(string str_id, int s32_totalValue, string str_info)
        {
            form_infoForm = new Form();

            form_infoForm.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            form_infoForm.AutoScaleMode = AutoScaleMode.Font;
            form_infoForm.ClientSize = new System.Drawing.Size(363, 49);
 
            form_infoForm.FormBorderStyle = FormBorderStyle.FixedSingle;
            form_infoForm.MaximizeBox = false;
            form_infoForm.MinimizeBox = false;
            form_infoForm.Name = "Information Form for " + str_id;
            form_infoForm.ShowIcon = false;
            form_infoForm.Text = str_id;

            this.lbl_info = new Label();
            this.lbl_info.Text = str_info;
            this.lbl_info.Dock = DockStyle.Right;

            this.pb_progress = new ProgressBar();
            this.pb_progress.MinimumSize = new Size(180, 0);
            this.pb_progress.Maximum = s32_totalValue;
            this.pb_progress.Dock = DockStyle.Fill;


            // The label is added last, so WinForms docks it first against the right edge, and the
            // Fill bar takes the space left of it; swapping the two adds would let the bar cover
            // the label.
            form_infoForm.Controls.Add(this.pb_progress);
            form_infoForm.Controls.Add(this.lbl_info);

            this.s32_maxValue = s32_totalValue;

            form_infoForm.Show();
        }

        /// <summary>
        /// The value is passed with the total given at construction, which cannot be changed
        /// afterwards.
        /// </summary>
        public void SetProgress(int s32_currentProgress) { ThreadLibrary.SetProgress(this.pb_progress, s32_currentProgress, s32_maxValue); }
        public void SetInfo(string str_info) { ThreadLibrary.SetText(this.lbl_info, str_info); }
        public void SetTaskName(string str_name) { ThreadLibrary.SetText(this.form_infoForm, str_name); }

        public void Finished()
        {
            form_infoForm.Close();
        }
    };

}
