// Stand-in for the DevExpress XtraEditors controls (commercial, not served here): plain Windows
// Forms controls with only the members this project calls.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form
    {
    }

    public static class XtraMessageBox
    {
        /// <summary>
        /// Shows a plain Windows Forms MessageBox, without the skinned dialog that DevExpress
        /// draws.
        /// </summary>
        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons = MessageBoxButtons.OK)
        {
            return MessageBox.Show(text, caption, buttons);
        }
    }

    public class GroupControl : GroupBox, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class PanelControl : Panel, ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }

    public enum LabelAutoSizeMode { Default, None }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            this.AutoSize = true;
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public LabelAutoSizeMode AutoSizeMode
        {
            get { return this.AutoSize ? LabelAutoSizeMode.Default : LabelAutoSizeMode.None; }
            set { this.AutoSize = value != LabelAutoSizeMode.None; }
        }

        /// <summary>
        /// Appearance is applied only when the handle is created, so later changes to it have no
        /// effect here, unlike in DevExpress.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            if (this.Appearance.Options.UseFont)
                this.Font = this.Appearance.Font;
            if (this.Appearance.Options.UseTextOptions)
                this.TextAlign = (ContentAlignment)((1 << (int)this.Appearance.TextOptions.HAlignment) << (4 * (int)this.Appearance.TextOptions.VAlignment));
            base.OnHandleCreated(e);
        }
    }

    public enum ImageLocation { MiddleCenter = ContentAlignment.MiddleCenter }

    public enum ImageAlignToText { LeftCenter = TextImageRelation.ImageBeforeText }

    public class SimpleButton : Button
    {
        public ImageLocation ImageLocation
        {
            get { return (ImageLocation)this.ImageAlign; }
            set { this.ImageAlign = (ContentAlignment)value; }
        }

        public ImageAlignToText ImageToTextAlignment
        {
            get { return (ImageAlignToText)this.TextImageRelation; }
            set { this.TextImageRelation = (TextImageRelation)value; }
        }
    }

    public class ProgressBarControl : ProgressBar
    {
        public ProgressBarControl()
        {
            this.Properties = new RepositoryItemProgressBar(this);
        }

        public RepositoryItemProgressBar Properties { get; }

        public object EditValue
        {
            get { return this.Value; }
            set { this.Value = Convert.ToInt32(value); }
        }

        /// <summary>
        /// Only stored in this stub; nothing shows progress on the taskbar as DevExpress does.
        /// </summary>
        public bool ShowProgressInTaskBar { get; set; }
    }

    public class TextEdit : TextBox
    {
        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();

        /// <summary>
        /// Only stored here; no style is applied from the controller as in DevExpress.
        /// </summary>
        public object StyleController { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemProgressBar : ISupportInitialize
    {
        private readonly ProgressBar pb_bar;

        public RepositoryItemProgressBar(ProgressBar bar)
        {
            this.pb_bar = bar;
        }

        public int Maximum
        {
            get { return this.pb_bar.Maximum; }
            set { this.pb_bar.Maximum = value; }
        }

        public int Step
        {
            get { return this.pb_bar.Step; }
            set { this.pb_bar.Step = value; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class RepositoryItemTextEdit : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() { }
    }
}
