/*
 * Drives a firmware download tool window. A timer polls the USB serial devices every three seconds
 * and opens the first one whose vendor and product IDs match the configuration, then asks it for
 * firmware, variant and serial in a chain of responses. A firmware file is read into a list of
 * messages: a START from its header, one WRITE per later line and a closing COMPLETE. Sending
 * copies that list into a queue and sends one message at a time, and each completion handler
 * dequeues and sends the next. The handlers may run off the UI thread, so they marshal control
 * updates through Invoke. flg_deviceReady, set only once the serial query succeeds, gates them,
 * and AbortDownload or device removal clears the queue and cancels pending messages.
 */
namespace GLOBE_DownloadTool
{
	using Gartelix;
	using Gartelix.DML;
    using Gartelix.Embedded;
    using Gartelix.Logging;
    using Gartelix.Storage;
	using Gartelix.UI;
	using Gartelix.USB;
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;


	public partial class form_MainWindow : DevExpress.XtraEditors.XtraForm
	{

		/// <summary>
		/// Becomes true only when the GETSERIAL response succeeds, at the end of the query chain,
		/// and false again in DeviceRemoved; the firmware handlers ignore responses while it is
		/// false.
		/// </summary>
		bool						flg_deviceReady			= false;
		Timer						timer_deviceScanTimer;
		
		string						str_firmwareFileName;
		/// <summary>
		/// Filled from lst_msg_loadedFirmwareFile on each send and drained one message per
		/// successful response, so the list survives and the same file can be sent again.
		/// </summary>
		Queue<GartelixMessage>		queue_msg_firmwareToDownload;
		/// <summary>
		/// Holds START, the WRITE messages and COMPLETE in file order; it is empty when no valid
		/// file has been loaded, which is what btn_sendFirmware_Click checks.
		/// </summary>
		List<GartelixMessage>		lst_msg_loadedFirmwareFile;

		/// <summary>
		/// Null while no device is open; the scan tick uses this to tell a newly found device from
		/// one that is already open.
		/// </summary>
		GartelixSerialInterface	vsi_interface;
		GartelixMessaging			vm_device;
		GartelixConfiguration		vc_config;
		
		/// <summary>
		/// These three instances are reused every time a device is opened or a download completes;
		/// all route to the static handle_SystemResponse, which is static because a field
		/// initializer cannot refer to instance members.
		/// </summary>
		private readonly GartelixMessage	mesg_getSerial		= new GartelixMessage("DIAG", "SYSTEM", "GETSERIAL",	null, 500, requiresResponse: true, function_completeHandler: handle_SystemResponse);
		private readonly GartelixMessage	mesg_getID			= new GartelixMessage("DIAG", "SYSTEM", "GETID",		null, 500, requiresResponse: true, function_completeHandler: handle_SystemResponse);
		private readonly GartelixMessage	mesg_getFW			= new GartelixMessage("DIAG", "SYSTEM", "GETFW",		null, 500, requiresResponse: true, function_completeHandler: handle_SystemResponse);


		/// <summary>
		/// Lets the static handle_SystemResponse reach the form; only the first form constructed is
		/// stored here.
		/// </summary>
		static form_MainWindow			form_mainInstance		= null;

		public string FirmwareVersion
		{
			get;
			set;
		}

		public string DeviceIdentity
		{
			get;
			set;
		}

		public string DeviceSerial
		{
			get;
			set;
		}


		public form_MainWindow(string[] arguments = null)
		{
			this.InitializeComponent();
			// Replaces the caption set in InitializeComponent.
			this.Text = "SELDERIA Firmware Download Tool : Rev 01.000.0003";

			Log.SetLogTextbox(rtb_debugLog);

			tp_mainPane.SelectedPageIndex = 0;
			// The debug page is hidden by default and shown only when "-debug" or "-DEBUG" is
			// passed on the command line.
			tp_mainPane.Pages[1].PageVisible = false;

			if(arguments != null)
			{
				foreach(string argument in arguments)
				{
					if(argument == "-debug" || argument == "-DEBUG")
					{
						tp_mainPane.Pages[1].PageVisible = true;
					}
				}
			}

			// The scan interval is fixed here at 3000 ms and does not read the QUERYPERIOD entry
			// added below.
			this.timer_deviceScanTimer              = new Timer();
			this.timer_deviceScanTimer.Interval     = 3000;
			this.timer_deviceScanTimer.Tick         += this.timer_deviceScanTimer_Tick;
			this.timer_deviceScanTimer.Start();

			this.vm_device							= new GartelixMessaging();
			this.vm_device.Start();

			this.queue_msg_firmwareToDownload		= new Queue<GartelixMessage>();
			this.lst_msg_loadedFirmwareFile			= new List<GartelixMessage>();

			// Missing keys get defaults, so later GetConfig calls for VENDORID, PRODUCTID and
			// BAUDRATE find a value; an entry already in the file is kept as it is.
			this.vc_config							= new GartelixConfiguration(Application.StartupPath, "IxnoVik.cfg");

			//Add config values if they are not already there
			if(!this.vc_config.Exists("VENDORID"))		{this.vc_config.AddConfig("VENDORID",		"0403");}
			if(!this.vc_config.Exists("PRODUCTID"))		{this.vc_config.AddConfig("PRODUCTID",		"6015");}
			if(!this.vc_config.Exists("QUERYPERIOD"))	{this.vc_config.AddConfig("QUERYPERIOD",	"3000");}
			if(!this.vc_config.Exists("BAUDRATE"))		{this.vc_config.AddConfig("BAUDRATE",		"115200");}

			//Set up for other forms to have access
			if(form_mainInstance == null)				{form_mainInstance = this;}

			//Perform a single device query
			this.timer_deviceScanTimer_Tick(this, null);

			// Saving the configuration on disposal keeps any defaults added above for the next
			// run.
			this.Disposed += form_MainWindow_Disposed;
		}

		private void form_MainWindow_Disposed(object sender, EventArgs e)
		{
			this.vc_config.Update();
		}


		#region Device Communication 
		/// <summary>
		/// The first listed device matching both IDs ends the tick with a return, so the removal
		/// branch further down runs only when no matching device is listed at all. An already open
		/// device just refreshes the firmware indicators.
		/// </summary>
		private void timer_deviceScanTimer_Tick(object sender, EventArgs e)
		{
			//Go perform a query
			List<USBDeviceInfo> lst_usbDevices = EnumerateDevices.GetUSBComDevices();

			for(int i = 0; i < lst_usbDevices.Count; i++)
			{
				if(string.Equals(lst_usbDevices[i].VendorID, this.vc_config.GetConfig("VENDORID")) &&
				   string.Equals(lst_usbDevices[i].ProductID, this.vc_config.GetConfig("PRODUCTID")))
				{
					if(this.vsi_interface == null)
					{
						//This is a new device we've discovered
						Log.Record("Device Detected, opening");
						string str_device = null;

						// The COM name is taken from the text in parentheses; for example "USB
						// Serial Port (COM7)" splits into "USB Serial Port " and "COM7", and the
						// first part containing "COM" is used. With no such part nothing is
						// opened, and the next tick tries again.
						if(lst_usbDevices[i].Details.Contains("(COM"))
						{
							string[] sector = lst_usbDevices[i].Details.Split(new char[] {'(', ')'}, StringSplitOptions.RemoveEmptyEntries);

							for(int j = 0; j < sector.Length; j++)
							{
								if(sector[j].Contains("COM"))
								{
									str_device = sector[j];
									break;
								}
							}
						}

						if(str_device != null)
						{
							this.OpenDevice(str_device);
						}
					}
					else
					{
						//Everything is still present - ok to act as normal 
						this.RefreshStatus();
					}

					return;
				}
			}

			//If we get here then there was no valid device found 
			//Update indicators
			if(this.vst_deviceScanning.State != colorState_e.UI_STATE_PROCESSING)
			{
				this.vst_deviceScanning.Content		= "Scanning";
				this.vst_deviceScanning.State       = colorState_e.UI_STATE_PROCESSING;
			}

			// The device was open on an earlier tick but is gone now: reset the UI and any
			// download first, then close the port and drop the interface so a later tick can
			// reopen it.
			if(this.vsi_interface != null)
			{
				//Device has been removed
				this.DeviceRemoved();
				this.vsi_interface.Close("Device Removed");
				this.vsi_interface = null;
				Log.Record("Device Removed");
				this.vst_firmwareFileVersion.State = colorState_e.UI_STATE_IDLE;
				this.vst_firmwareFileDevice.State = colorState_e.UI_STATE_IDLE;
				this.vst_firmwareUpdateAllowed.Content = "No Device - No Update";
				this.vst_firmwareUpdateAllowed.State = colorState_e.UI_STATE_IDLE;
			}
		}

		/// <summary>
		/// Opens the port at the configured baud rate and attaches it to the messaging object. A
		/// non-numeric BAUDRATE or a failing open leaves vsi_interface null and returns false. On
		/// success it queues GETFW, which starts the GETFW, GETID, GETSERIAL chain in
		/// handle_SystemResponse.
		/// </summary>
		public bool OpenDevice(string commDevice)
		{
			try
			{
				this.vsi_interface				= new GartelixSerialInterface();
				// A port that does not open leaves no interface, so the next scan tries again.
				if(!this.vsi_interface.Open(commDevice, Int32.Parse(this.vc_config.GetConfig("BAUDRATE"))))
				{
					this.vsi_interface			= null;
					return false;
				}
	            this.vm_device.UpdateInterface(this.vsi_interface);

				this.vst_deviceScanning.State       = colorState_e.UI_STATE_ACTIVE;
				this.vst_deviceScanning.Content		= "Scanning Paused - Device Found";

				this.vst_devicePresent.State        = colorState_e.UI_STATE_PROCESSING;
				this.vst_devicePresent.Content		= "Validating Device";

				// flg_deviceReady stays false until this chain reaches a successful GETSERIAL.
				this.vm_device.EnqueueMessage(mesg_getFW);
				return true;
			}
			catch(Exception E)
			{
				Log.Record("SELDERIA.OpenDevice() - Failed to open the Device [" + commDevice + "] with Exception :\r\n" + E.Message);
				this.vsi_interface				= null;
				return false;
			}
		}

		/// <summary>
		/// Cancels outstanding messages and clears the ready flag before AbortDownload, so late
		/// firmware responses are ignored; then resets every device indicator to its idle state.
		/// </summary>
		public void DeviceRemoved()
		{
            this.vm_device.CancelMessages();
			this.flg_deviceReady                = false;
			this.AbortDownload("Status : Device Removed");

            this.vst_devicePresent.State		= colorState_e.UI_STATE_IDLE;
			this.vst_devicePresent.Content		= "No Device Present";

			this.vst_deviceScanning.Content		= "Scanning";
			this.vst_deviceScanning.State       = colorState_e.UI_STATE_PROCESSING;

			this.vst_deviceFirmware.State		= colorState_e.UI_STATE_IDLE;
			this.vst_deviceFirmware.Content		= "-";
			this.vst_deviceSerial.State			= colorState_e.UI_STATE_IDLE;
			this.vst_deviceSerial.Content		= "-";
			this.vst_deviceID.State				= colorState_e.UI_STATE_IDLE;
			this.vst_deviceID.Content			= "-";

		}
		#endregion


		#region Firmware Functions 
		/// <summary>
		/// A file device of "-" means no file is loaded, and the file device state is then left as
		/// it was. Otherwise the file's variant is compared with the connected device's variant,
		/// and "Update Allowed" is shown only when they match.
		/// </summary>
		private void RefreshStatus()
		{
			if(this.vst_firmwareFileDevice.Content != "-")
			{
				if(this.vst_firmwareFileDevice.Content != this.vst_deviceID.Content)
				{
					this.lbl_firmwareStatus.Text = "Status : Firmware for wrong device";
					this.lbl_firmwareStatus.ForeColor = System.Drawing.Color.Red;
					this.vst_firmwareFileDevice.State	= colorState_e.UI_STATE_ERROR;
				}
				else
				{
					// Only the wrong-device message is replaced here, so other status texts, such
					// as an abort reason or "Update Complete", survive a refresh.
					if(this.lbl_firmwareStatus.Text == "Status : Firmware for wrong device")
					{
						this.lbl_firmwareStatus.ForeColor = System.Drawing.Color.Green;
						this.lbl_firmwareStatus.Text = "Status : Ok to Program";
					}

					this.vst_firmwareFileDevice.State	= colorState_e.UI_STATE_ACTIVE;
				}
			}

			if(this.vst_firmwareFileVersion.Content != "-")
			{
				this.vst_firmwareFileVersion.State = colorState_e.UI_STATE_ACTIVE;
			}

			if(this.vst_firmwareFileDevice.State == colorState_e.UI_STATE_ACTIVE)
			{
				this.vst_firmwareUpdateAllowed.Content		= "Update Allowed";
				this.vst_firmwareUpdateAllowed.State		= colorState_e.UI_STATE_ACTIVE;
			}
			else
			{
				this.vst_firmwareUpdateAllowed.Content		= "No Update Possible";
				this.vst_firmwareUpdateAllowed.State		= colorState_e.UI_STATE_IDLE;
			}
		}

		private void btn_loadFirmware_Click(object sender, EventArgs e)
		{
			OpenFileDialog dialog_openFirmware		= new OpenFileDialog();
			dialog_openFirmware.DefaultExt			= "*.fw";
			dialog_openFirmware.Filter				= "Firmware files (*.fw)|*.fw";
			dialog_openFirmware.Title				= "Load Firmware File";

			if(dialog_openFirmware.ShowDialog() == DialogResult.OK)
			{
				// Any queued download is dropped before a new file replaces the loaded list.
				this.queue_msg_firmwareToDownload.Clear();
				this.str_firmwareFileName = dialog_openFirmware.FileName;
				this.LoadFirmwareFile(this.str_firmwareFileName);
				this.RefreshStatus();
			}
		}

		/// <summary>
		/// Lines without "&gt;&lt;" are skipped. The first remaining line is the header, which must
		/// carry both DEVICE and FW fields; it sets the file indicators and becomes the START
		/// message. Each later line becomes a WRITE, and COMPLETE is appended last. On either error
		/// path the list stays empty, because it is cleared before reading, so sending is refused.
		/// </summary>
		private void LoadFirmwareFile(string filename)
		{
			bool flg_isFirstLine			= true;
			// Disposed however the method ends, an exception included.
			using StreamReader sr_inputFile	= new StreamReader(filename);

			Dictionary<string, string>	dict_header;

			this.lst_msg_loadedFirmwareFile.Clear();

			while(!sr_inputFile.EndOfStream)
			{
				GartelixMessage vmesg_temp;
				string str_line				= sr_inputFile.ReadLine();

				if(!str_line.Contains("><"))
				{
					//invalid line - skip
					continue;
				}

				if(flg_isFirstLine)
				{
					if(!str_line.Contains("<DEVICE>") || !str_line.Contains("<FW>"))	
					{
						//invalid file 
						sr_inputFile.Close();
						DevExpress.XtraEditors.XtraMessageBox.Show("The file [" + filename + "] is not a valid Firmware File", "Error");
						return;
					}

					// Breakdown is trusted to return DEVICE and FW keys, since the line was
					// checked to contain both tags.
					dict_header						= GartelixDML.Breakdown(str_line);
					this.vst_firmwareFileDevice.Content	= dict_header["DEVICE"];
					this.vst_firmwareFileVersion.Content = dict_header["FW"];
					this.gc_firmwareControls.Text	= "Firmware Controls : " + filename;

					flg_isFirstLine					= false;
					vmesg_temp						= new GartelixMessage("DIAG", "FIRMWARE", "START", str_line, 1000, 5, true, function_completeHandler: handle_FirmwareStart);
				}
				else
				{
					vmesg_temp						= new GartelixMessage("DIAG", "FIRMWARE", "WRITE", str_line, 1000, 5, true, function_completeHandler: handle_FirmwareLine);
				}

				this.lst_msg_loadedFirmwareFile.Add(vmesg_temp);
			}

			// A file with no header line at all is no firmware file either.
			if(flg_isFirstLine)
			{
				DevExpress.XtraEditors.XtraMessageBox.Show("The file [" + filename + "] is not a valid Firmware File", "Error");
				return;
			}

			this.lst_msg_loadedFirmwareFile.Add(new GartelixMessage("DIAG", "FIRMWARE", "COMPLETE", "true", 1000, 5, true, function_completeHandler: handle_FirmwareComplete));
			sr_inputFile.Close();
		}
		
		private void btn_sendFirmware_Click(object sender, EventArgs e)
		{
			// An empty list means no file, or an invalid one, was loaded.
			if(this.lst_msg_loadedFirmwareFile.Count < 1)
			{
				this.lbl_firmwareStatus.Text = "Status : No File Selected, please load a file";
				this.lbl_firmwareStatus.ForeColor = System.Drawing.Color.Red;

				DevExpress.XtraEditors.XtraMessageBox.Show("Please Load a FILE", "INFO");
				return;
			}

			//Configure a progress bar and update text
			this.queue_msg_firmwareToDownload.Clear();

			for(int i = 0; i < this.lst_msg_loadedFirmwareFile.Count; i++)
			{
				this.queue_msg_firmwareToDownload.Enqueue(this.lst_msg_loadedFirmwareFile[i]);
			}

			// With a variant mismatch the queue stays filled but nothing is sent, and the button
			// stays enabled.
			if(this.vst_firmwareFileDevice.Content != this.vst_deviceID.Content)
			{
				DevExpress.XtraEditors.XtraMessageBox.Show("Sorry, this FW file isnt for this module type", "Warning");
			}
			else
			{
				//Check if we are overwriting the same firmware
				if(this.vst_deviceFirmware.Content == this.vst_firmwareFileVersion.Content)
				{
					this.lbl_firmwareStatus.Text = "Status : Overwriting same firmware";
					this.lbl_firmwareStatus.ForeColor = System.Drawing.Color.Green;
					this.vst_firmwareFileVersion.State = colorState_e.UI_STATE_PROCESSING;
					if(DevExpress.XtraEditors.XtraMessageBox.Show("Are you sure you want to overwrite the same firmware [" + this.vst_firmwareFileVersion.Content + "]",
																	"Query",
																	MessageBoxButtons.OKCancel) != DialogResult.OK)
					{
						//Dont continue since the operator doesn't want to proceed
						return;
					}
				}

				//Refresh UI Lights
				this.RefreshStatus();

				this.rtb_firmwareLog.Clear();
				// Maximum is the number of messages after START; for a header, three data lines
				// and COMPLETE (five messages) it is 4, and the progress bar reaches it once the
				// last WRITE is acknowledged.
				this.pbc_firmwareProgress.Properties.Maximum = this.queue_msg_firmwareToDownload.Count - 1;
				this.pbc_firmwareProgress.Properties.Step = 1;

				this.pbc_firmwareProgress.EditValue		= 0;

				this.lbl_firmwareStatus.Text = "Status : Sending START";
				this.lbl_firmwareStatus.ForeColor = System.Drawing.Color.Blue;

				//First stage is to dequeue and send the Start Command
				GartelixMessage vmesg_temp = this.queue_msg_firmwareToDownload.Dequeue();

				//Send it
				this.vm_device.EnqueueMessage(vmesg_temp);

				// Re-enabled only by handle_FirmwareComplete on success or by AbortDownload.
				this.btn_sendFirmware.Enabled	= false;
			}
		}
		#endregion


		#region Firmware Handlers 
		/// <summary>
		/// Runs when START is answered. A failure aborts the download; a success logs it and sends
		/// the next queued message. After a normal start the queue still holds at least COMPLETE at
		/// this point, since it follows the header even when the file has no data lines.
		/// </summary>
		private void handle_FirmwareStart(GartelixMessage source, bool success, string payload)
		{
			GartelixMessage vmesg_temp;

			//Make sure we aren't handling it after we lose the device
			if(!this.flg_deviceReady)
			{
				Log.Record("SELDERIA.handle_FirmwareStart() - Called with no device connected");
				return;
			}

			//Check if it worked
			if(!success)
			{
				//Failure!!!
				Log.Record("SELDERIA.handle_FirmwareStart() - Failed on [" + payload + "]");

				if(this.rtb_firmwareLog.InvokeRequired)
				{
					this.rtb_firmwareLog.Invoke((Action)(() =>
					{
						this.rtb_firmwareLog.AppendText("Failed to Start Firmware with [" + payload + "]\r\n", System.Drawing.Color.Red);
						this.AbortDownload("Status : Failed to Start");
					}));
				}
				else
				{
					this.rtb_firmwareLog.AppendText("Failed to Start Firmware with [" + payload + "]\r\n", System.Drawing.Color.Red);
					this.AbortDownload("Status : Failed to Start");
				}

				return;
			}

			if(this.rtb_firmwareLog.InvokeRequired)
			{
				this.rtb_firmwareLog.Invoke((Action)(() =>
				{
					this.rtb_firmwareLog.AppendText("Firmware Started Download\r\n", System.Drawing.Color.Green);
				}));
			}
			else
			{
				this.rtb_firmwareLog.AppendText("Firmware Started Download\r\n", System.Drawing.Color.Green);
			}

			//It said it worked. Go check if there is anything in the queue to send 
			vmesg_temp = this.queue_msg_firmwareToDownload.Dequeue();

			//Print something
			if(this.rtb_firmwareLog.InvokeRequired)
			{
				this.rtb_firmwareLog.Invoke((Action)(() =>
				{
					this.rtb_firmwareLog.AppendText("SENDING [" + vmesg_temp.vp_packet.ToString() + "]\r\n", Color.Black);
				}));
				this.pbc_firmwareProgress.Invoke((Action)(() =>
				{
					this.pbc_firmwareProgress.PerformStep();
				}));
			}
			else
			{
				this.rtb_firmwareLog.AppendText("SENDING [" + vmesg_temp.vp_packet.ToString() + "]\r\n", Color.Black);
				this.pbc_firmwareProgress.PerformStep();
			}

			//Send it
			this.vm_device.EnqueueMessage(vmesg_temp);			
		}

		/// <summary>
		/// Runs when a WRITE is answered. A failure aborts the download and reports the block. A
		/// success updates the percentage and sends the next queued message, which may be COMPLETE.
		/// </summary>
		private void handle_FirmwareLine(GartelixMessage source, bool success, string payload)
		{
			uint u32_percentage;
			GartelixMessage vmesg_temp;

			//Make sure we aren't handling it after we lose the device
			if(!this.flg_deviceReady)
			{
				Log.Record("SELDERIA.handle_FirmwareLine() - Called with no device connected");
				return;
			}

			//Check if it worked
			if(!success)
			{
				//Failure!!!
				Log.Record("SELDERIA.handle_FirmwareLine() - Failed on [" + payload + "]");

				//Figure out which line it failed on 

				int i32_blockLength			= source.vp_packet.PAYLOAD.IndexOf("</>", 5) - 5;
				string str_block			= source.vp_packet.PAYLOAD.Substring(5, i32_blockLength);

				if(this.rtb_firmwareLog.InvokeRequired)
				{
					this.rtb_firmwareLog.Invoke((Action)(() =>
					{
						this.rtb_firmwareLog.AppendText("Failed at Block [" + str_block + "]\r\n", Color.Red);
						this.AbortDownload("Failed on Block [" + str_block + "]");
					}));
				}
				else
				{
					this.rtb_firmwareLog.AppendText("Failed to Send Firmware with [" + payload + "]\r\n", Color.Red);
					this.AbortDownload("Failed on Block [" + str_block + "]");
				}

				return;
			}

			// Messages acknowledged so far, times 100, over Maximum. With Maximum 4 and three
			// WRITEs, the queue holds 3, 2 and 1 after each WRITE is answered, giving 50, 75 and
			// 100. This handler only runs when a WRITE line exists, so Maximum is then at least 2
			// and never zero.
			u32_percentage = (uint)(this.pbc_firmwareProgress.Properties.Maximum + 1
									- this.queue_msg_firmwareToDownload.Count);
			u32_percentage *= 100;
			u32_percentage /= (uint)this.pbc_firmwareProgress.Properties.Maximum;

			if(this.lbl_firmwareStatus.InvokeRequired)
			{
				this.lbl_firmwareStatus.Invoke((Action)(() =>
				{
					this.lbl_firmwareStatus.Text = "Status : In Progress [" + u32_percentage.ToString() + "%]";
					this.lbl_firmwareStatus.ForeColor = System.Drawing.Color.Blue;
				}));
			}
			else
			{
				this.lbl_firmwareStatus.Text = "Status : In Progress [" + u32_percentage.ToString() + "%]";
				this.lbl_firmwareStatus.ForeColor = System.Drawing.Color.Blue;
			}

			//It said it worked. Go check if there is anything in the queue to send 
			if(this.rtb_firmwareLog.InvokeRequired)
			{
				this.rtb_firmwareLog.Invoke((Action)(() =>
				{
					this.rtb_firmwareLog.AppendText("Success " + payload + "\r\n", Color.Green);
				}));
			}
			else
			{
				this.rtb_firmwareLog.AppendText("Success " + payload + "\r\n", Color.Green);
			}


			vmesg_temp = null;

			// The queue is empty here only if it was cleared by an abort, since COMPLETE is
			// normally still queued after the last WRITE.
			if(this.queue_msg_firmwareToDownload.Count > 0)
			{
				//There is something, so dequeue it 
				vmesg_temp = this.queue_msg_firmwareToDownload.Dequeue();

				//Print something
				if(this.rtb_firmwareLog.InvokeRequired)
				{
					this.rtb_firmwareLog.Invoke((Action)(() =>
					{
						this.rtb_firmwareLog.AppendText("SENDING [" + vmesg_temp.vp_packet.ToString() + "]\r\n", Color.Black);
						this.pbc_firmwareProgress.Increment(1);
					}));

				}
				else
				{
					this.rtb_firmwareLog.AppendText("SENDING [" + vmesg_temp.vp_packet.ToString() + "]\r\n", Color.Black);
					this.pbc_firmwareProgress.Increment(1);
				}

			}

			if(vmesg_temp != null)
			{
				//Send it
				this.vm_device.EnqueueMessage(vmesg_temp);
			}
		}

		/// <summary>
		/// Runs when COMPLETE is answered. On success it re-enables sending and re-queries GETFW,
		/// so the firmware, variant and serial indicators are re-read through the same chain used
		/// on connection.
		/// </summary>
		private void handle_FirmwareComplete(GartelixMessage source, bool success, string payload)
		{
			//Make sure we aren't handling it after we lose the device
			if(!this.flg_deviceReady)
			{
				Log.Record("SELDERIA.handle_FirmwareComplete() - Called with no device connected");
				return;
			}

			//Check if it worked
			if(!success)
			{
				if(this.rtb_firmwareLog.InvokeRequired)
				{
					this.rtb_firmwareLog.Invoke((Action)(() =>
					{
						this.rtb_firmwareLog.AppendText("Failed to COMPLETE with [" + payload + "]\r\n", Color.Red);
						this.AbortDownload("Status : Failed to Complete Programming");
					}));
				}
				else
				{
					this.rtb_firmwareLog.AppendText("Failed to COMPLETE with [" + payload + "]\r\n", Color.Red);
					this.AbortDownload("Status : Failed to Complete Programming");
				}
			}
			else
			{
				if(this.rtb_firmwareLog.InvokeRequired)
				{
					this.rtb_firmwareLog.Invoke((Action)(() =>
					{
						this.rtb_firmwareLog.AppendText("FIRMWARE COMPLETE\r\n", Color.Green);
						this.lbl_firmwareStatus.Text = "Status : Firmware Update Complete";
						this.lbl_firmwareStatus.ForeColor = System.Drawing.Color.Green;
						this.btn_sendFirmware.Enabled = true;
					}));
				}
				else
				{
					this.rtb_firmwareLog.AppendText("FIRMWARE COMPLETE\r\n", Color.Green);
					this.lbl_firmwareStatus.Text = "Status : Firmware Update Complete";
					this.lbl_firmwareStatus.ForeColor = System.Drawing.Color.Green;
					this.btn_sendFirmware.Enabled = true;
				}

				this.vm_device.EnqueueMessage(this.mesg_getFW);

				if(this.vst_deviceFirmware.InvokeRequired)
				{
					this.vst_deviceFirmware.Invoke((Action)(() =>
					{
						this.vst_deviceFirmware.Content = "Getting new Firmware Version";
                        this.vst_deviceFirmware.State = colorState_e.UI_STATE_PROCESSING;
					}));
				}
				else
				{
					this.vst_deviceFirmware.Content = "Getting new Firmware Version";
                    this.vst_deviceFirmware.State = colorState_e.UI_STATE_PROCESSING;
				}
			}
		}

		#endregion


		/// <summary>
		/// Besides the callers shown here, it is reached from DeviceRemoved on the timer's UI
		/// thread. The label updates are not marshalled, and the handlers call it from inside their
		/// Invoke blocks. The queue is cleared before messages are cancelled, so nothing further is
		/// sent.
		/// </summary>
		private void AbortDownload(string reason)
		{
			Log.Record("SELDERIA.AbortDownload() - Download aborted due to [" + reason + "]");
			this.lbl_firmwareStatus.Text = reason;
			this.lbl_firmwareStatus.ForeColor = System.Drawing.Color.Red;
		    
			if(this.pbc_firmwareProgress.InvokeRequired)
			{
				this.pbc_firmwareProgress.Invoke((Action)(() =>
				{
					this.pbc_firmwareProgress.EditValue = 0;
				}));
			}
			else
			{
				this.pbc_firmwareProgress.EditValue = 0;
			}

			this.queue_msg_firmwareToDownload.Clear();
		    this.vm_device.CancelMessages();
			this.btn_sendFirmware.Enabled	= true;
		}

		#region System Handlers 
		/// <summary>
		/// Handles the connection query chain by Identity. A successful GETFW queues GETID, a
		/// successful GETID queues GETSERIAL, and a successful GETSERIAL sets flg_deviceReady. Any
		/// failure shows an error and stops the chain, leaving the device not ready until it is
		/// reconnected.
		/// </summary>
		private static void handle_SystemResponse(GartelixMessage source, bool success, string payload)
		{
			if(form_mainInstance == null) {return;}

			switch(source.Identity)
			{
				case "DIAG::SYSTEM::GETFW":
					if(success)
					{
						form_mainInstance.Invoke((Action)(() =>
						{
							form_mainInstance.vst_deviceFirmware.Content = payload;
							form_mainInstance.vst_deviceFirmware.State = colorState_e.UI_STATE_ACTIVE;

							form_mainInstance.vst_deviceID.State			= colorState_e.UI_STATE_PROCESSING;
							form_mainInstance.vst_deviceID.Content			= "Querying...";
						}));

						form_mainInstance.vm_device.EnqueueMessage(form_mainInstance.mesg_getID);
					}
					else
					{
						form_mainInstance.Invoke((Action)(() =>
						{
							form_mainInstance.vst_deviceFirmware.Content	= "Failed, Please Reconnect device";
							form_mainInstance.vst_deviceFirmware.State		= colorState_e.UI_STATE_ERROR;

							form_mainInstance.vst_deviceID.State			= colorState_e.UI_STATE_IDLE;
						}));
					}
					break;

				case "DIAG::SYSTEM::GETID":
					if(success)
					{
						form_mainInstance.Invoke((Action)(() =>
						{
							form_mainInstance.vst_deviceID.Content = payload;
							form_mainInstance.vst_deviceID.State = colorState_e.UI_STATE_ACTIVE;

							form_mainInstance.vst_deviceSerial.State			= colorState_e.UI_STATE_PROCESSING;
							form_mainInstance.vst_deviceSerial.Content			= "Querying...";
						}));

						form_mainInstance.vm_device.EnqueueMessage(form_mainInstance.mesg_getSerial);
					}
					else
					{
						form_mainInstance.Invoke((Action)(() =>
						{
							form_mainInstance.vst_deviceID.Content			= "Failed, Please Reconnect device";
							form_mainInstance.vst_deviceID.State			= colorState_e.UI_STATE_ERROR;

							form_mainInstance.vst_deviceSerial.State		= colorState_e.UI_STATE_IDLE;
						}));
					}
					break;

				case "DIAG::SYSTEM::GETSERIAL":
					if(success)
					{
						form_mainInstance.Invoke((Action)(() =>
						{
							form_mainInstance.vst_deviceSerial.Content = payload;
							form_mainInstance.vst_deviceSerial.State = colorState_e.UI_STATE_ACTIVE;

							form_mainInstance.vst_devicePresent.State			= colorState_e.UI_STATE_ACTIVE;
							form_mainInstance.vst_devicePresent.Content			= "Device Present";
						}));

						// Set outside the Invoke block, after the indicators are queued for update
						// on the UI thread.
						form_mainInstance.flg_deviceReady	= true;
					}
					else
					{
						form_mainInstance.Invoke((Action)(() =>
						{
							form_mainInstance.vst_deviceSerial.Content		= "Failed, Please Reconnect device";
							form_mainInstance.vst_deviceSerial.State		= colorState_e.UI_STATE_ERROR;
						}));
					}
					break;

				default:
					break;
			}
		}
		#endregion

	}
}
