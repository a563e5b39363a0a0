namespace GLOBE_DownloadTool
{
	partial class form_MainWindow
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(form_MainWindow));
			this.tp_mainPane = new DevExpress.XtraBars.Navigation.TabPane();
			this.tnp_firmwareTools = new DevExpress.XtraBars.Navigation.TabNavigationPage();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.gc_currentDetails = new DevExpress.XtraEditors.GroupControl();
			this.gc_firmwareControls = new DevExpress.XtraEditors.GroupControl();
			this.lbl_firmwareStatus = new DevExpress.XtraEditors.LabelControl();
			this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
			this.btn_sendFirmware = new DevExpress.XtraEditors.SimpleButton();
			this.btn_loadFirmware = new DevExpress.XtraEditors.SimpleButton();
			this.pbc_firmwareProgress = new DevExpress.XtraEditors.ProgressBarControl();
			this.tnp_debug = new DevExpress.XtraBars.Navigation.TabNavigationPage();
			this.rtb_debugLog = new System.Windows.Forms.RichTextBox();
			this.rtb_firmwareLog = new System.Windows.Forms.RichTextBox();
			this.vst_deviceSerial = new Gartelix.UI.GartelixStatusText();
			this.vst_deviceID = new Gartelix.UI.GartelixStatusText();
			this.vst_deviceFirmware = new Gartelix.UI.GartelixStatusText();
			this.vst_devicePresent = new Gartelix.UI.GartelixStatusText();
			this.vst_deviceScanning = new Gartelix.UI.GartelixStatusText();
			this.vst_firmwareUpdateAllowed = new Gartelix.UI.GartelixStatusText();
			this.vst_firmwareFileDevice = new Gartelix.UI.GartelixStatusText();
			this.vst_firmwareFileVersion = new Gartelix.UI.GartelixStatusText();
			((System.ComponentModel.ISupportInitialize)(this.tp_mainPane)).BeginInit();
			this.tp_mainPane.SuspendLayout();
			this.tnp_firmwareTools.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gc_currentDetails)).BeginInit();
			this.gc_currentDetails.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gc_firmwareControls)).BeginInit();
			this.gc_firmwareControls.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
			this.panelControl1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pbc_firmwareProgress.Properties)).BeginInit();
			this.tnp_debug.SuspendLayout();
			this.SuspendLayout();
			// 
			// tp_mainPane
			// 
			this.tp_mainPane.Controls.Add(this.tnp_firmwareTools);
			this.tp_mainPane.Controls.Add(this.tnp_debug);
			this.tp_mainPane.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tp_mainPane.Location = new System.Drawing.Point(0, 0);
			this.tp_mainPane.Name = "tp_mainPane";
			this.tp_mainPane.Pages.AddRange(new DevExpress.XtraBars.Navigation.NavigationPageBase[] {
			this.tnp_firmwareTools,
			this.tnp_debug});
			this.tp_mainPane.RegularSize = new System.Drawing.Size(584, 706);
			this.tp_mainPane.SelectedPage = this.tnp_debug;
			this.tp_mainPane.Size = new System.Drawing.Size(584, 706);
			this.tp_mainPane.TabIndex = 0;
			this.tp_mainPane.Text = "tabPane1";
			// 
			// tnp_firmwareTools
			// 
			this.tnp_firmwareTools.Caption = "Firmware Operations";
			this.tnp_firmwareTools.Controls.Add(this.pictureBox1);
			this.tnp_firmwareTools.Controls.Add(this.gc_currentDetails);
			this.tnp_firmwareTools.Controls.Add(this.gc_firmwareControls);
			this.tnp_firmwareTools.Name = "tnp_firmwareTools";
			this.tnp_firmwareTools.Size = new System.Drawing.Size(566, 661);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.White;
			this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.Location = new System.Drawing.Point(0, 255);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(566, 152);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox1.TabIndex = 11;
			this.pictureBox1.TabStop = false;
			// 
			// gc_currentDetails
			// 
			this.gc_currentDetails.Controls.Add(this.vst_deviceSerial);
			this.gc_currentDetails.Controls.Add(this.vst_deviceID);
			this.gc_currentDetails.Controls.Add(this.vst_deviceFirmware);
			this.gc_currentDetails.Controls.Add(this.vst_devicePresent);
			this.gc_currentDetails.Controls.Add(this.vst_deviceScanning);
			this.gc_currentDetails.Dock = System.Windows.Forms.DockStyle.Top;
			this.gc_currentDetails.Location = new System.Drawing.Point(0, 0);
			this.gc_currentDetails.MaximumSize = new System.Drawing.Size(0, 500);
			this.gc_currentDetails.Name = "gc_currentDetails";
			this.gc_currentDetails.Size = new System.Drawing.Size(566, 255);
			this.gc_currentDetails.TabIndex = 9;
			this.gc_currentDetails.Text = "Current Device Firmware Status";
			// 
			// gc_firmwareControls
			// 
			this.gc_firmwareControls.Controls.Add(this.lbl_firmwareStatus);
			this.gc_firmwareControls.Controls.Add(this.vst_firmwareUpdateAllowed);
			this.gc_firmwareControls.Controls.Add(this.panelControl1);
			this.gc_firmwareControls.Controls.Add(this.pbc_firmwareProgress);
			this.gc_firmwareControls.Controls.Add(this.vst_firmwareFileDevice);
			this.gc_firmwareControls.Controls.Add(this.vst_firmwareFileVersion);
			this.gc_firmwareControls.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.gc_firmwareControls.Location = new System.Drawing.Point(0, 407);
			this.gc_firmwareControls.MinimumSize = new System.Drawing.Size(0, 50);
			this.gc_firmwareControls.Name = "gc_firmwareControls";
			this.gc_firmwareControls.Size = new System.Drawing.Size(566, 254);
			this.gc_firmwareControls.TabIndex = 10;
			this.gc_firmwareControls.Text = "Firmware Controls : No File";
			// 
			// lbl_firmwareStatus
			// 
			this.lbl_firmwareStatus.Appearance.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lbl_firmwareStatus.Appearance.Options.UseFont = true;
			this.lbl_firmwareStatus.Appearance.Options.UseTextOptions = true;
			this.lbl_firmwareStatus.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			this.lbl_firmwareStatus.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Center;
			this.lbl_firmwareStatus.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
			this.lbl_firmwareStatus.Dock = System.Windows.Forms.DockStyle.Top;
			this.lbl_firmwareStatus.Location = new System.Drawing.Point(2, 152);
			this.lbl_firmwareStatus.Name = "lbl_firmwareStatus";
			this.lbl_firmwareStatus.Size = new System.Drawing.Size(562, 24);
			this.lbl_firmwareStatus.TabIndex = 15;
			this.lbl_firmwareStatus.Text = "Status : IDLE";
			// 
			// panelControl1
			// 
			this.panelControl1.Controls.Add(this.btn_sendFirmware);
			this.panelControl1.Controls.Add(this.btn_loadFirmware);
			this.panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panelControl1.Location = new System.Drawing.Point(2, 185);
			this.panelControl1.Name = "panelControl1";
			this.panelControl1.Size = new System.Drawing.Size(562, 49);
			this.panelControl1.TabIndex = 13;
			// 
			// btn_sendFirmware
			// 
			this.btn_sendFirmware.Dock = System.Windows.Forms.DockStyle.Right;
			this.btn_sendFirmware.Image = ((System.Drawing.Image)(resources.GetObject("btn_sendFirmware.Image")));
			this.btn_sendFirmware.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			this.btn_sendFirmware.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
			this.btn_sendFirmware.Location = new System.Drawing.Point(275, 2);
			this.btn_sendFirmware.Name = "btn_sendFirmware";
			this.btn_sendFirmware.Size = new System.Drawing.Size(285, 45);
			this.btn_sendFirmware.TabIndex = 11;
			this.btn_sendFirmware.Text = "Send Firmware To Unit";
			this.btn_sendFirmware.Click += new System.EventHandler(this.btn_sendFirmware_Click);
			// 
			// btn_loadFirmware
			// 
			this.btn_loadFirmware.Dock = System.Windows.Forms.DockStyle.Left;
			this.btn_loadFirmware.Image = ((System.Drawing.Image)(resources.GetObject("btn_loadFirmware.Image")));
			this.btn_loadFirmware.ImageLocation = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
			this.btn_loadFirmware.ImageToTextAlignment = DevExpress.XtraEditors.ImageAlignToText.LeftCenter;
			this.btn_loadFirmware.Location = new System.Drawing.Point(2, 2);
			this.btn_loadFirmware.Name = "btn_loadFirmware";
			this.btn_loadFirmware.Size = new System.Drawing.Size(281, 45);
			this.btn_loadFirmware.TabIndex = 10;
			this.btn_loadFirmware.Text = "Load Firmware File";
			this.btn_loadFirmware.Click += new System.EventHandler(this.btn_loadFirmware_Click);
			// 
			// pbc_firmwareProgress
			// 
			this.pbc_firmwareProgress.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pbc_firmwareProgress.Location = new System.Drawing.Point(2, 234);
			this.pbc_firmwareProgress.Name = "pbc_firmwareProgress";
			this.pbc_firmwareProgress.ShowProgressInTaskBar = true;
			this.pbc_firmwareProgress.Size = new System.Drawing.Size(562, 18);
			this.pbc_firmwareProgress.TabIndex = 12;
			// 
			// tnp_debug
			// 
			this.tnp_debug.Caption = "Debug Information";
			this.tnp_debug.Controls.Add(this.rtb_debugLog);
			this.tnp_debug.Controls.Add(this.rtb_firmwareLog);
			this.tnp_debug.Name = "tnp_debug";
			this.tnp_debug.Size = new System.Drawing.Size(566, 661);
			// 
			// rtb_debugLog
			// 
			this.rtb_debugLog.Dock = System.Windows.Forms.DockStyle.Fill;
			this.rtb_debugLog.Location = new System.Drawing.Point(0, 0);
			this.rtb_debugLog.Name = "rtb_debugLog";
			this.rtb_debugLog.Size = new System.Drawing.Size(566, 447);
			this.rtb_debugLog.TabIndex = 0;
			this.rtb_debugLog.Text = "";
			this.rtb_debugLog.WordWrap = false;
			// 
			// rtb_firmwareLog
			// 
			this.rtb_firmwareLog.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.rtb_firmwareLog.Location = new System.Drawing.Point(0, 447);
			this.rtb_firmwareLog.Name = "rtb_firmwareLog";
			this.rtb_firmwareLog.Size = new System.Drawing.Size(566, 214);
			this.rtb_firmwareLog.TabIndex = 1;
			this.rtb_firmwareLog.Text = "";
			this.rtb_firmwareLog.WordWrap = false;
			// 
			// vst_deviceSerial
			// 
			this.vst_deviceSerial.Content = "-";
			this.vst_deviceSerial.Description = "Current Device Serial";
			this.vst_deviceSerial.Dock = System.Windows.Forms.DockStyle.Top;
			this.vst_deviceSerial.Location = new System.Drawing.Point(2, 196);
			this.vst_deviceSerial.Name = "vst_deviceSerial";
			this.vst_deviceSerial.Size = new System.Drawing.Size(562, 44);
			this.vst_deviceSerial.State = Gartelix.UI.colorState_e.UI_STATE_IDLE;
			this.vst_deviceSerial.TabIndex = 6;
			// 
			// vst_deviceID
			// 
			this.vst_deviceID.Content = "-";
			this.vst_deviceID.Description = "Current Device Variant";
			this.vst_deviceID.Dock = System.Windows.Forms.DockStyle.Top;
			this.vst_deviceID.Location = new System.Drawing.Point(2, 152);
			this.vst_deviceID.Name = "vst_deviceID";
			this.vst_deviceID.Size = new System.Drawing.Size(562, 44);
			this.vst_deviceID.State = Gartelix.UI.colorState_e.UI_STATE_IDLE;
			this.vst_deviceID.TabIndex = 5;
			// 
			// vst_deviceFirmware
			// 
			this.vst_deviceFirmware.Content = "-";
			this.vst_deviceFirmware.Description = "Current Device Firmware";
			this.vst_deviceFirmware.Dock = System.Windows.Forms.DockStyle.Top;
			this.vst_deviceFirmware.Location = new System.Drawing.Point(2, 108);
			this.vst_deviceFirmware.Name = "vst_deviceFirmware";
			this.vst_deviceFirmware.Size = new System.Drawing.Size(562, 44);
			this.vst_deviceFirmware.State = Gartelix.UI.colorState_e.UI_STATE_IDLE;
			this.vst_deviceFirmware.TabIndex = 4;
			// 
			// vst_devicePresent
			// 
			this.vst_devicePresent.Content = "-";
			this.vst_devicePresent.Description = "Device Present";
			this.vst_devicePresent.Dock = System.Windows.Forms.DockStyle.Top;
			this.vst_devicePresent.Location = new System.Drawing.Point(2, 64);
			this.vst_devicePresent.Name = "vst_devicePresent";
			this.vst_devicePresent.Size = new System.Drawing.Size(562, 44);
			this.vst_devicePresent.State = Gartelix.UI.colorState_e.UI_STATE_IDLE;
			this.vst_devicePresent.TabIndex = 2;
			// 
			// vst_deviceScanning
			// 
			this.vst_deviceScanning.Content = "No Device Present";
			this.vst_deviceScanning.Description = "Seeking Device";
			this.vst_deviceScanning.Dock = System.Windows.Forms.DockStyle.Top;
			this.vst_deviceScanning.Location = new System.Drawing.Point(2, 20);
			this.vst_deviceScanning.Name = "vst_deviceScanning";
			this.vst_deviceScanning.Size = new System.Drawing.Size(562, 44);
			this.vst_deviceScanning.State = Gartelix.UI.colorState_e.UI_STATE_IDLE;
			this.vst_deviceScanning.TabIndex = 0;
			// 
			// vst_firmwareUpdateAllowed
			// 
			this.vst_firmwareUpdateAllowed.Content = "-";
			this.vst_firmwareUpdateAllowed.Description = "Can Update Device";
			this.vst_firmwareUpdateAllowed.Dock = System.Windows.Forms.DockStyle.Top;
			this.vst_firmwareUpdateAllowed.Location = new System.Drawing.Point(2, 108);
			this.vst_firmwareUpdateAllowed.Name = "vst_firmwareUpdateAllowed";
			this.vst_firmwareUpdateAllowed.Size = new System.Drawing.Size(562, 44);
			this.vst_firmwareUpdateAllowed.State = Gartelix.UI.colorState_e.UI_STATE_IDLE;
			this.vst_firmwareUpdateAllowed.TabIndex = 14;
			// 
			// vst_firmwareFileDevice
			// 
			this.vst_firmwareFileDevice.Content = "-";
			this.vst_firmwareFileDevice.Description = "Device Variant";
			this.vst_firmwareFileDevice.Dock = System.Windows.Forms.DockStyle.Top;
			this.vst_firmwareFileDevice.Location = new System.Drawing.Point(2, 64);
			this.vst_firmwareFileDevice.Name = "vst_firmwareFileDevice";
			this.vst_firmwareFileDevice.Size = new System.Drawing.Size(562, 44);
			this.vst_firmwareFileDevice.State = Gartelix.UI.colorState_e.UI_STATE_IDLE;
			this.vst_firmwareFileDevice.TabIndex = 2;
			// 
			// vst_firmwareFileVersion
			// 
			this.vst_firmwareFileVersion.Content = "-";
			this.vst_firmwareFileVersion.Description = "Firmware File Version";
			this.vst_firmwareFileVersion.Dock = System.Windows.Forms.DockStyle.Top;
			this.vst_firmwareFileVersion.Location = new System.Drawing.Point(2, 20);
			this.vst_firmwareFileVersion.Name = "vst_firmwareFileVersion";
			this.vst_firmwareFileVersion.Size = new System.Drawing.Size(562, 44);
			this.vst_firmwareFileVersion.State = Gartelix.UI.colorState_e.UI_STATE_IDLE;
			this.vst_firmwareFileVersion.TabIndex = 1;
			// 
			// form_MainWindow
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(584, 706);
			this.Controls.Add(this.tp_mainPane);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(600, 745);
			this.Name = "form_MainWindow";
			this.Text = "DO+ Download Tool";
			((System.ComponentModel.ISupportInitialize)(this.tp_mainPane)).EndInit();
			this.tp_mainPane.ResumeLayout(false);
			this.tnp_firmwareTools.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gc_currentDetails)).EndInit();
			this.gc_currentDetails.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gc_firmwareControls)).EndInit();
			this.gc_firmwareControls.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
			this.panelControl1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pbc_firmwareProgress.Properties)).EndInit();
			this.tnp_debug.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private DevExpress.XtraBars.Navigation.TabPane tp_mainPane;
		private DevExpress.XtraBars.Navigation.TabNavigationPage tnp_firmwareTools;
		private DevExpress.XtraEditors.GroupControl gc_firmwareControls;
		private DevExpress.XtraEditors.GroupControl gc_currentDetails;
		private DevExpress.XtraBars.Navigation.TabNavigationPage tnp_debug;
		private System.Windows.Forms.RichTextBox rtb_debugLog;
		private Gartelix.UI.GartelixStatusText vst_deviceScanning;
		private Gartelix.UI.GartelixStatusText vst_devicePresent;
		private Gartelix.UI.GartelixStatusText vst_deviceFirmware;
		private Gartelix.UI.GartelixStatusText vst_firmwareUpdateAllowed;
		private DevExpress.XtraEditors.PanelControl panelControl1;
		private DevExpress.XtraEditors.SimpleButton btn_sendFirmware;
		private DevExpress.XtraEditors.SimpleButton btn_loadFirmware;
		private DevExpress.XtraEditors.ProgressBarControl pbc_firmwareProgress;
		private Gartelix.UI.GartelixStatusText vst_firmwareFileDevice;
		private Gartelix.UI.GartelixStatusText vst_firmwareFileVersion;
		private Gartelix.UI.GartelixStatusText vst_deviceSerial;
		private Gartelix.UI.GartelixStatusText vst_deviceID;
		private System.Windows.Forms.RichTextBox rtb_firmwareLog;
		private DevExpress.XtraEditors.LabelControl lbl_firmwareStatus;
		private System.Windows.Forms.PictureBox pictureBox1;
	}
}
