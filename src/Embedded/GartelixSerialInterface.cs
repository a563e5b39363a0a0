using System;
using System.ComponentModel;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Repository;
using Gartelix.Logging;

namespace Gartelix.Embedded
{
    public class GartelixSerialInterface : GartelixEmbeddedCommsInterface
    {

        #region Variables

        readonly Queue<char>     queue_char_rxData;
        readonly Queue<string>   queue_str_txPackets;

        ulong       u64_packetsRx;
        ulong       u64_packetsTx;
        ulong       u64_bytesRx;
        ulong       u64_bytesTx;
        UInt32      u32_secondsSinceLastRx;
        
        readonly SerialPort port_Serial;
        readonly Timer timer_idleTimer;

        readonly BackgroundWorker bg_worker;

        string  str_port;
        int     s32_baud    = 0;

        bool    flg_portOpen = false;

        #endregion

        #region Events

        public event handler_StringPacketReceived EventStringPacketReceived;
        public event handler_ErrorEvent EventErrorReceived;
        public event handler_ConnectionEvent EventConnection;

        #endregion

        #region Device Descriptors

        [Description("Port Open")]
        [DisplayName("Open")]
        public bool PortOpen { get { return flg_portOpen; } }
        
        [Description("Current Device Port")]
        [DisplayName("Port")]
        public string Port { get { return str_port; } }

        [Description("Current Device Baudrate")]
        [DisplayName("Baud")]
        public int Baud { get { return s32_baud; } }

        [Description("Number of Packets Received via the channel")]
        [DisplayName("Packets Received")]
        public ulong PacketsReceived { get { return u64_packetsRx; } }

        [Description("Number of Packets sent via the channel")]
        [DisplayName("Packets Sent")]
        public ulong PacketsTransmitted { get { return u64_packetsTx; } }

        [Description("Number of Bytes Received via the channel")]
        [DisplayName("Bytes Received")]
        public ulong BytesReceived { get { return u64_bytesRx; } }

        [Description("Number of Bytes Sent via the channel")]
        [DisplayName("Bytes Sent")]
        public ulong BytesTransmitted { get { return u64_bytesTx; } }

        [Description("Number of seconds since the last Byte received")]
        [DisplayName("Seconds Delta")]
        public UInt32 SecondsDelta { get { return u32_secondsSinceLastRx; } }

        #endregion
        
        #region Constructor
        public GartelixSerialInterface()
        {
            // Create received_character queue
            queue_char_rxData = new Queue<char>();

            // Create a transmit packet queue
            queue_str_txPackets = new Queue<string>();

            /* ################################
            * DEFINE/CONFIGURE the SERIAL PORT THIS Thread uses, IF ID used then configure that port
            ################################ */
            port_Serial = new SerialPort();

            // Register Data Receive eventhandler
            port_Serial.DataReceived += new SerialDataReceivedEventHandler(SerialDataReceived);

            // Register Error received eventhandler
            port_Serial.ErrorReceived += new SerialErrorReceivedEventHandler(SerialErrorReceived);

            // Set read timeout [ms]
            port_Serial.ReadTimeout = 10;

            // Default All Packet rates
            u64_bytesRx = 0;
            u64_bytesTx = 0;
            u32_secondsSinceLastRx = 0;

            // create Timer
            timer_idleTimer = new Timer();
            timer_idleTimer.Tick += new EventHandler(timer_idleTimer_Tick);
            timer_idleTimer.Interval = 1000;
            timer_idleTimer.Enabled = false;

            // create a background worker and associate it with our BackgroundWorker1
            bg_worker = new BackgroundWorker();

            // Need to set to HAVE progress report
            bg_worker.WorkerReportsProgress = true;
            bg_worker.WorkerSupportsCancellation = true;

            // Assosciate Event handles to background worker functions
            bg_worker.DoWork += new DoWorkEventHandler(bg_worker_DoWork);
            bg_worker.ProgressChanged += new ProgressChangedEventHandler(bg_worker_ProgressChanged);
            bg_worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bg_worker_RunWorkerCompleted);
        }
        #endregion

        #region Destructor
        ~GartelixSerialInterface()
        {
            // Close Thread first !
            bg_worker.CancelAsync();

            // Default Port Variables
            flg_portOpen = false;
            str_port = "Closed";
            s32_baud = 0;

            // Stop Timer !
            timer_idleTimer.Stop();
            timer_idleTimer.Enabled = false;

            // Check port not left open !
            if (port_Serial != null)
            {
                port_Serial.DtrEnable = false;
                port_Serial.Close();
            }

            // Clear Receive Queue !
            queue_char_rxData.Clear();
        }
        #endregion

        #region Methods

        public string GetID()
        {
            return port_Serial.PortName + " @ " + port_Serial.BaudRate.ToString();
        }

        public string[] GetAvailablePorts()
        {
            return SerialPort.GetPortNames();
        }

        public bool IsOpen()
        {
            if (port_Serial != null)
            {
                return port_Serial.IsOpen;
            }

            return false;
        }

        public bool Open(string port, int baud)
        {
            
            // Already Open !?
            if (port_Serial.IsOpen == false)
            {
                try
                {
                    // Set BAUDRATE
                    port_Serial.PortName = port;
                    port_Serial.BaudRate = baud;
                    port_Serial.Parity = Parity.None;
                    port_Serial.Handshake = Handshake.None;

                    // Open Serial Port pair
                    port_Serial.Open();

                    // Run backgroud worker service ! It throws while the last one's completion
                    // is still to come, before any state below is set.
                    bg_worker.RunWorkerAsync();

                    // Update our Device Variables
                    str_port = port;
                    s32_baud = baud;
                    flg_portOpen = true;

                    // Restart/Start Timer !
                    timer_idleTimer.Start();

                    // Report connection !
                    if(EventConnection != null)
                    {
                        EventConnection(this, new ConnectionEventArgs("GartelixInterface::Connecting", ConnectionEventType.CONNECTION_ESTABLISHED));
                    }

                    // Log Event
                    Log.Record("GartelixSerialInterface.Open() - Opened Port [" + port + "@" + baud.ToString() + "]");

                }
                catch (Exception ex)
                {
                    // Pull the PLUG !
                    port_Serial.Close();
                    Log.Record("GartelixSerialInterface.Open() - Attempting to open [" + port + "]@[" + baud.ToString() + "] gave the following exception : \r\n" + ex.Message);
                    return false;
                }

                return true;
            }
            
            // Log Event
            Log.Record("GartelixSerialInterface.Open() - Attempting to re-open and already open port");
            return false;
        }

        public void Close(string reason)
        {
            // Close BACKGROUND WORKER !
            bg_worker.CancelAsync();

            // Default Port Variables
            flg_portOpen = false;
            str_port = "Closed";
            s32_baud = 0;

            // Stop Timer !
            timer_idleTimer.Stop();
            timer_idleTimer.Enabled = false;

            // Check port not left open !
            if (port_Serial != null)
            {
                port_Serial.DtrEnable = false;
                port_Serial.Close();
            }

            // Clear Receive Queue !
            lock (queue_char_rxData)
                queue_char_rxData.Clear();

            // Log Event
            Log.Record("GartelixSerialInterface.Close() - Closed Port [" + reason + "]");

            // Report Closure !
            if(EventConnection != null)
            {
                EventConnection(this, new ConnectionEventArgs("GartelixInterface::Disconnecting", ConnectionEventType.CONNECTION_FINISHED));
            }
            
        }

        public bool Transmit(string packet)
        {
            if (port_Serial.IsOpen == false)
            {
                Log.Record("GartelixSerialInterface.Transmit() - Port is closed");
                return false;
            }
            
            lock (queue_str_txPackets)
            {
                queue_str_txPackets.Enqueue(packet);
            }

            // Added Tx Data to Queue !
            return true;
        }

        public bool TryReopen()
        {
            try
            {
                return this.Open(port_Serial.PortName, port_Serial.BaudRate);
            }
            catch (Exception ex)
            {
                Log.Record("GartelixSerialInterface.TryReopen() - Failed to reopen with Exception :\r\n" + ex.Message);
                return false;
            }
        }
        #endregion

        #region SerialPort Event Handlers

        void SerialErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {

            Log.Record("GartelixSerialInterface.SerialErrorReceived() -  Serial Error Detected [" + e.ToString() + "] Port Closing on [" + port_Serial.PortName + "@" + port_Serial.BaudRate.ToString() + "]\r\n");

            if(EventErrorReceived != null)
            {
                EventErrorReceived(this, new GenericEventArgs("Serial Error", false, e.EventType.ToString()));
            }

            // Closing the port ends the worker, whose completion runs Close on the thread that
            // opened the port, where the timer and the connection event belong.
            port_Serial.Close();
        }

        private void SerialDataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            SerialPort comPort = (SerialPort)sender;
            
            SerialData serialData = e.EventType;

            switch(serialData)
            {
                // RECEIVED DATA !
                case SerialData.Chars:

                    lock (queue_char_rxData)
                    {

                        while (comPort.BytesToRead != 0)
                        {

						    // Read a single byte from the SerialPort
						    char data_char = (char)comPort.ReadByte();

						    // Add to the receive queue !
						    queue_char_rxData.Enqueue(data_char);

                            // Record qty of bytes received !
                            u64_bytesRx++;

					    }
                    }

                    
                    break;

                // END-OF-FILE !
                case SerialData.Eof:
                    System.Console.WriteLine("GartelixSerialInterface.DataReceived() - Received a BREAK Character [" + comPort.ReadExisting() + "]\r\n");
                    break;
                
            }
            

        }
        #endregion

        #region Background Worker

        void bg_worker_DoWork(object sender, DoWorkEventArgs e)
        {

            // Define Buffers
            StringBuilder sb_msgStringBuilder = new StringBuilder();
            Queue<char> queue_rxDataBuffer = new Queue<char>();

            // Do FOREVER until port closed
            while (port_Serial.IsOpen)
            {

                #region Copy Rx Data to local buffer
                // Do we have data to process !
                if (queue_char_rxData.Count > 0)
                {
                    lock (queue_char_rxData)
                    {
                        // Move all RxData to local buffer and Release Lock earlier !
                        while (queue_char_rxData.Count > 0)
                        {
                            queue_rxDataBuffer.Enqueue(queue_char_rxData.Dequeue());
                        }
                    }
                }
                #endregion

                #region Process all Rx Characters to full messages
                // Process All Chars individually
                char data_char = 'a';

                while (queue_rxDataBuffer.Count > 0)
                {

                    // Grab Char
                    data_char = queue_rxDataBuffer.Dequeue();

                    // "Packet-ize" the serial characters, basically we are looking for a "FULL STOP" character then we know the message is complete

                    switch (data_char)
                    {

                        // SKIP NULL Character !
                        case '\0':
                            break;

                        // FULL STOP - message complete !
                        case '\r':

                            // Append FULL STOP to string
                            sb_msgStringBuilder.Append(data_char);

                            // Report the packet for processing !
                            bg_worker.ReportProgress(sb_msgStringBuilder.Length, sb_msgStringBuilder.ToString());

                            // Clear String builder for next assembly !
                            sb_msgStringBuilder.Clear();

                            // exit SWITCH !
                            break;

                        // Any other character !
                        default:

                            // Append char to string
                            sb_msgStringBuilder.Append(data_char);

                            break;

                    }
                }
                #endregion

                #region Check for messages to be transmitted !
                // Send any enqued data !
                lock (queue_str_txPackets)
                {
                    // Any packets to send ?
                    if (queue_str_txPackets.Count > 0)
                    {
                        // Access packet !
                        string packet = queue_str_txPackets.Dequeue();

                        // Log it
                        Log.Record("SerialInterface() TX -> " + packet);

                        // Send data !
                        port_Serial.Write(packet);

                        // Update TX Packet count !
                        u64_packetsTx++;
                    }
                }

                #endregion

            } // End of WHILE <port not closed> !

            // Release all buffers
            queue_rxDataBuffer.Clear();
            sb_msgStringBuilder.Clear();
            
            // We Manually stopped the run !
            System.Threading.Thread.Sleep(1);
        }

        void bg_worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Ahh sweet cancellation, I have always wanted to be cancelled !
            if (e.Cancelled)
            {
                // Log it
                Gartelix.Logging.Log.Record("GartelixSerialInterface.bg_worker_RunWorkerCompleted - Background worker CANCELLED\r\n");
            }
            else
            {
                // Log it
                Gartelix.Logging.Log.Record("GartelixSerialInterface.bg_worker_RunWorkerCompleted - Background worker completed\r\n");
            }

            // Ooops was forced to stop - due to the serial device being removed !
            if (flg_portOpen)
            {
                // Log it
                Gartelix.Logging.Log.Record("GartelixSerialInterface.bg_worker_RunWorkerCompleted - SERIAL DEVICE DISCONNECTED/CLOSED, Background worker Ended\r\n");

                // Close the serial device session !
                Close("Device Disconnected/Closed");
            }
            
        }

        void bg_worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Byte Received so reset Timer counter !
            u32_secondsSinceLastRx = 0;

            // Delete running timer, and restart for accurate timing
            timer_idleTimer.Stop();
            timer_idleTimer.Start();

            // Decode String received at Background worker !
            string rxMessage = (string)e.UserState;

            // DEBUG !
            Log.Record("SerialInterface() RX -> " + rxMessage);

            // Update RX Stats !
            u64_packetsRx++;

            // Send to Subscriber !
            if(EventStringPacketReceived != null)
            {
                EventStringPacketReceived(this, new StringPacketReceivedArgs(rxMessage));
            }
        }
        #endregion

        #region Timer Event Handler

        void timer_idleTimer_Tick(object sender, EventArgs e)
        {
            // Update seconds since last received packet !
            u32_secondsSinceLastRx++;
        }

        #endregion

        #region DevExpress events

        private void gv_main_RowStyle(object sender, RowStyleEventArgs e)
        {
            GridView view = sender as GridView;

            if (e.RowHandle >= 0)
            {

                string 		type = view.GetRowCellDisplayText(e.RowHandle, view.Columns["Type"]);
                bool 		valid_bool = (bool)view.GetRowCellValue(e.RowHandle, view.Columns["Valid"]);

                // Valid Rx Packet
                if((type == "RX"))
                {
                    if (valid_bool)
                    {
                        e.Appearance.BackColor = System.Drawing.Color.LightBlue;
                        e.Appearance.BackColor2 = System.Drawing.Color.Blue;
                    }
                    else
                    {
                        e.Appearance.BackColor = System.Drawing.Color.LightGray;
                        e.Appearance.BackColor2 = System.Drawing.Color.Gray;
                    }
                }
                else
                {
                    e.Appearance.BackColor = System.Drawing.Color.White;
                    e.Appearance.BackColor2 = System.Drawing.Color.White;
                }
            }
        }
        #endregion

    }
}
