/*
 * Runs one background loop that matches outgoing messages to their responses, passes other
 * incoming packets to registered handlers, and shows running counts in a small panel. The comms
 * interface's packet event parses each string and queues the packet, and EnqueueMessage queues
 * outgoing messages. Both queues are locked on themselves because the worker drains them on its
 * own thread. Each pass handles at most one received packet, then counts down, resends or drops
 * the single message awaiting a response, or takes the next queued message and sends it. Start
 * must be called to create the worker, and until an interface is supplied the loop only sleeps.
 * Statistics reach the UI as a copied struct in progress reports, which the labels and the
 * read-only properties read.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

using Gartelix.Logging;

namespace Gartelix.Embedded
{
    internal class GartelixMessaging : UserControl
    {
        /*-----Design Time Interface-----*/
        /* Statistics */
        [DisplayName("Packets RX")]
        public uint PacketsReceived { get { return t_mesgDetails.u32_packetsReceived; } }
        /// <summary>
        /// Like the other statistics properties, this reads t_mesgDetails, which changes only when
        /// worker_ProgressChanged stores a new snapshot, so it can lag behind the worker's own
        /// counts.
        /// </summary>
        [DisplayName("Packets TX")]
        public uint PacketsSent { get { return t_mesgDetails.u32_packetsSent; } }
        [DisplayName("Messages Successful")]
        public uint MessagesSuccessful { get { return t_mesgDetails.u32_packetsAcked; } }
        [DisplayName("Messages Failed")]
        public uint MessagesFailed { get { return t_mesgDetails.u32_packetsNaked; } }

        /// <summary>
        /// These text properties show the same snapshot as the counters: the last sent text, status
        /// and result at the time of the last progress report.
        /// </summary>
        [DisplayName("Currently Sending")]
        public string Sending { get { return t_mesgDetails.str_sending; } }
        [DisplayName("Current Status")]
        public string Status { get { return t_mesgDetails.str_status; } }
        [DisplayName("Current Result")]
        public string Result { get { return t_mesgDetails.str_result; } }
        /*-----End Design Time Interface-----*/

        /* Embedded communications data */
        private struct MessagingDetails
        {
            /// <summary>
            /// Text shown in the Message, Status and Result boxes; str_status and str_result are
            /// set only when a response to the pending message arrives.
            /// </summary>
            public string str_sending;
            public string str_status;
            public string str_result;

            /// <summary>
            /// Counters kept by the worker; u32_packetsAcked counts messages that got a success
            /// response and u32_packetsNaked counts messages given up after a failure response.
            /// </summary>
            public uint u32_packetsReceived;
            public uint u32_packetsSent;
            public uint u32_packetsAcked;
            public uint u32_packetsNaked;
        }

        /// <summary>
        /// The last snapshot handed over by a progress report. It is written only on the thread
        /// that handles ProgressChanged, never by the worker directly.
        /// </summary>
        MessagingDetails        t_mesgDetails;
        /// <summary>
        /// Set by UpdateInterface and read on each pass of the worker loop; while it is null the
        /// loop only sleeps.
        /// </summary>
        GartelixEmbeddedCommsInterface if_messaging;

        /// <summary>
        /// Searched in registration order, so when several handlers could match a packet, the
        /// earliest registered one is used.
        /// </summary>
        List<GartelixMessageHandler>   lst_handlers_messageRecipients;
        BackgroundWorker    bg_messageWorker;
        /// <summary>
        /// Filled by messaging_EventPacketReceived and drained one packet per loop pass by the
        /// worker; every access locks on the queue itself.
        /// </summary>
        Queue<GartelixPacket>  queue_pkt_received;
        /// <summary>
        /// Filled by EnqueueMessage and cleared by CancelMessages or a connection event other than
        /// established; the worker moves one item at a time into its pending slot.
        /// </summary>
        Queue<GartelixMessage> queue_mesg_transmit;

        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.PanelControl pnl_stats;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl lbl_messagesFailed;
        private DevExpress.XtraEditors.LabelControl lbl_messagesSuccessful;
        private DevExpress.XtraEditors.LabelControl lbl_pktsReceived;
        private DevExpress.XtraEditors.LabelControl lbl_pktsSent;
        private DevExpress.XtraLayout.LayoutControl layoutControl1;
        private DevExpress.XtraEditors.TextEdit te_results;
        private DevExpress.XtraEditors.TextEdit te_status;
        private DevExpress.XtraEditors.TextEdit te_message;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraLayout.LayoutControlItem lci_message;
        private DevExpress.XtraLayout.LayoutControlItem lci_status;
        private DevExpress.XtraLayout.LayoutControlItem lsi_result;

        ///////////////////////////////////////////////////////////////////////////
        // Constructor
        public GartelixMessaging()
        {
            // The designer controls must exist before progress reports write to the labels and
            // text boxes.
            InitializeComponent();

            this.lst_handlers_messageRecipients = new List<GartelixMessageHandler>();
            this.queue_pkt_received = new Queue<GartelixPacket>();
            this.queue_mesg_transmit = new Queue<GartelixMessage>();
        }

        ///////////////////////////////////////////////////////////////////////////
        // Public Event Handlers

        /// <summary>
        /// Receives incoming messages and sends queued outgoing messages
        /// </summary>
        /// <param name="messagingInterface"> Interface to use when sending/receiving messages</param>
        public void Start(GartelixEmbeddedCommsInterface messagingInterface = null)
        {
            /* Setup the background worker for transmitting/receiving messages */
            this.bg_messageWorker = new BackgroundWorker();
            // Cancellation support lets the private Dispose stop the loop through CancelAsync, and
            // progress reporting is the only way the worker's statistics reach the UI.
            this.bg_messageWorker.WorkerSupportsCancellation = true;
            this.bg_messageWorker.WorkerReportsProgress = true;
            // Handlers are attached before RunWorkerAsync, so no completion or progress event can
            // be missed.
            this.bg_messageWorker.RunWorkerCompleted += this.worker_Ended;
            this.bg_messageWorker.ProgressChanged += this.worker_ProgressChanged;
            this.bg_messageWorker.DoWork += this.worker_DoWork;

            /* Update the Interface */
            this.UpdateInterface(messagingInterface);

            /* Start running the message worker */
            this.bg_messageWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Updates the comms interface used to send/receive messages
        /// </summary>
        /// <param name="newInterface"></param>
        /// <returns></returns>
        public bool UpdateInterface(GartelixEmbeddedCommsInterface newInterface)
        {
            // Passing the current interface again returns false and does not subscribe its events
            // a second time. Passing null never clears the current one. The interface replaced
            // is no longer listened to.
            if ((newInterface != null) && (newInterface != this.if_messaging))
            {
                if (this.if_messaging != null)
                {
                    this.if_messaging.EventStringPacketReceived -= this.messaging_EventPacketReceived;
                    this.if_messaging.EventConnection -= this.messaging_EventConnection;
                }
                this.if_messaging = newInterface;
                this.if_messaging.EventStringPacketReceived += this.messaging_EventPacketReceived;
                this.if_messaging.EventConnection += this.messaging_EventConnection;

                return true;
            }
            return false;
        }

        /* Register call backs for particular system messages */
        public bool RegisterHandler(string id, string system, string name, handler_MessageReceived handler)
        {
            // The key joins the three parts with "::"; for example id "A", system "B" and name "C"
            // give "A::B::C". Only an exact match with an existing handler's UID counts as a
            // duplicate.
            string str_uid = id + "::" + system + "::" + name;

            /* Check to see if the recipient already exists */
            for (int i = 0; i < this.lst_handlers_messageRecipients.Count; i++)
                if (this.lst_handlers_messageRecipients[i].UID == str_uid)
                {
                    // A duplicate is refused and the existing handler is left in place.
                    Log.Record("GartelixMessaging.Register() - The Identity [" + str_uid + "] already exists");
                    return false;
                }

            /* Check to see if the provided delegate isn't null, has to be a valid method call */
            if (handler != null)
            {
                /* If it doesn't exist, create a new message receipient and add it to the list */
                this.lst_handlers_messageRecipients.Add(new GartelixMessageHandler(id, system, name, handler));
            }
            else
            {
                // Nothing is stored here, so a later call with the same id, system and name can
                // still register a real handler.
                Log.Record("GartelixMessaging.Register() - Received a NULL delegate handler, returning true but ignoring the request");
            }
            return true;
        }

        /* Enqueue a message for transmission */
        public bool EnqueueMessage(string id, string system, string name, string payload, handler_ResponseReceived handler)
        {
            // Locking keeps the worker from dequeuing while the queue is being changed. The fixed
            // arguments 500, 1 and false are passed on to GartelixMessage, which decides what they
            // mean.
            lock (this.queue_mesg_transmit)
                this.queue_mesg_transmit.Enqueue(new GartelixMessage(id, system, name, payload, 500, 1, false, handler));
            return true;
        }

        /* Enqueue a message for transmission */
        public bool EnqueueMessage(GartelixMessage mesg)
        {
            // The message is queued as given and sent only when nothing else is pending in the
            // worker.
            lock (this.queue_mesg_transmit)
                this.queue_mesg_transmit.Enqueue(mesg);
            return true;
        }

        /* Cancel all messages waiting to be sent */
        public void CancelMessages()
        {
            // Only messages still in the queue are dropped; a message the worker already holds as
            // pending keeps waiting for its response.
            lock (this.queue_mesg_transmit)
                this.queue_mesg_transmit.Clear();
        }

        /* Cleanup */
        private void Dispose()
        {
            // This only sets CancellationPending; the loop notices it at the top of its next pass
            // and then ends.
            this.bg_messageWorker.CancelAsync();
        }

        ///////////////////////////////////////////////////////////////////////////
        // Private Event Handlers
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Both variables outlive a single pass: t_pendingMessage holds the one message
            // awaiting a response across many passes, and t_incomingPacket is cleared by the end
            // of each pass.
            GartelixPacket t_incomingPacket = null;
            GartelixMessage t_pendingMessage = null;

            // A local copy of the statistics, boxed into each progress report so the UI thread
            // reads a snapshot and never shares this struct with the worker.
            MessagingDetails t_details = new MessagingDetails();
            // Milliseconds left before the pending message is resent or dropped; zero means act on
            // it in this pass.
            uint u32_transmitTimer = 0;
            // How many more failure responses the pending message may get before it is reported as
            // failed, loaded from the message when it is dequeued.
            uint u32_transmitRetries = 0;
            uint u32_transmitElapsed = 0;

            int i_progress = 0;

            // Starting from now makes the first measured interval close to zero.
            long l64_messageStopTime = System.DateTime.Now.Ticks;
            long l64_elapsedTimeTicks = 0;

            /* Do this until the Task is cancelled */
            while (!this.bg_messageWorker.CancellationPending)
            {
                /* Update the elapsed time */
                l64_elapsedTimeTicks = System.DateTime.Now.Ticks;
                l64_elapsedTimeTicks -= l64_messageStopTime;
                l64_messageStopTime = System.DateTime.Now.Ticks;
                // Ticks are 100 ns, so 10,000 make one millisecond; for example 25,000 elapsed
                // ticks become 2 ms, because the division drops the remainder.
                u32_transmitElapsed = (uint)(l64_elapsedTimeTicks / TimeSpan.TicksPerMillisecond);

                /* Wait until the interface has been created */
                if (this.if_messaging == null)
                {
                    // With no interface there is nowhere to send and nothing to receive, so the
                    // pass is skipped.
                    Thread.Sleep(1);
                    continue;
                }

                /**************************** MESSAGE RECEPTION ****************************/
                /* Check to see if there are any packets to be processed */
                lock (this.queue_pkt_received)
                    if (this.queue_pkt_received.Count > 0)
                    {
                        /* Increment the packet count */
                        t_details.u32_packetsReceived += 1;

                        /* Get the packet */
                        t_incomingPacket = this.queue_pkt_received.Dequeue();
                    }

                /* Go through and process the packet */
                if (t_incomingPacket != null)
                {
                    /* If there is a message pending then */
                    if (t_pendingMessage != null)
                    {
                        /* Check to see if this message is a response to the one pending */
                        if (t_pendingMessage.vp_packet.IsResponse(t_incomingPacket))
                        {
                            /* Check for SUCCESS, then RETRY, then any other response type must indicate failure */
                            switch (t_incomingPacket.Response())
                            {
                                /* The message was acknowledged and completed */
                                case GartelixMessageCode.MESSAGING_SUCCESS_RESPONSE:
                                    // The message is counted as successful only here, and the
                                    // pending slot is freed so the next queued message can go out.
                                    t_details.u32_packetsAcked += 1;
                                    t_details.str_result = "SUCCESS";
                                    t_details.str_status = "Completed";

                                    /* Notify the handler, if required */
                                    if (t_pendingMessage.ResponseHandler != null)
                                        t_pendingMessage.ResponseHandler(t_pendingMessage, true, t_incomingPacket.PAYLOAD);

                                    /* Reset the message */
                                    t_pendingMessage = null;
                                    break;

                                /* Busy response indicates try again */
                                case GartelixMessageCode.MESSAGING_SYSTEM_BUSY:
                                    // BUSY and IN PROGRESS keep the message pending with its timer
                                    // still running, so it is resent when the timer reaches zero
                                    // unless a final response comes first.
                                    t_details.str_result = "BUSY";
                                    t_details.str_status = "Retrying";
                                    break;

                                /* Starting response indicated withdrawal of Busy, keep waiting for proper response */
                                case GartelixMessageCode.MESSAGING_OPERATION_STARTED:
                                    t_details.str_result = "IN PROGRESS";
                                    t_details.str_status = "Retrying";
                                    break;

                                /* All other responses mean fail (we will wait the timeout to retry, wrong results may come back) */
                                default:
                                    // For example, with Retries 1 the first failure response only
                                    // drops the count to 0, and the second failure reports the
                                    // message as failed.
                                    if (u32_transmitRetries == 0)
                                    {
                                        t_details.u32_packetsNaked += 1;
                                        t_details.str_result = "FAILED";
                                        t_details.str_status = "Failed with : " + Enum.GetName(typeof(GartelixMessageCode), t_incomingPacket.Response());

                                        // The message is logged after str_status has been built,
                                        // so the log shows the failing response code by name.
                                        Log.Record("GartelixSerialInterface.worker_DoWorkd() - Message " + t_details.str_status);

                                        /* Notify the handler, if required */
                                        if (t_pendingMessage.ResponseHandler != null)
                                            t_pendingMessage.ResponseHandler(t_pendingMessage, false, null);

                                        /* Reset the message */
                                        t_pendingMessage = null;
                                    }
                                    else
                                    {
                                        u32_transmitRetries -= 1;
                                    }
                                    break;
                            }

                            /* Process the Progress Changed */
                            this.bg_messageWorker.ReportProgress(i_progress, t_details);
                            i_progress += 1;
                        }
                        else /* IF THE CURRENT PACKET WAS NOT A RESPONSE,but there is a pending message, just pass it to the handler */
                        {
                            /* Find the correct handler for the incoming message, as when nothing is pending; wildcard handlers come after */
                            for (int i = 0; i < this.lst_handlers_messageRecipients.Count; i++)
                                if (this.lst_handlers_messageRecipients[i].UID == t_incomingPacket.UID)
                                {
                                    /* Notify the handler, if required, and send a response */
                                    string str_response = this.lst_handlers_messageRecipients[i].handler(t_incomingPacket.PAYLOAD);
                                    // A null reply means nothing is sent back. The handler's
                                    // string is passed to Transmit unchanged, and Transmit's
                                    // return value is not checked.
                                    if (str_response != null)
                                        this.if_messaging.Transmit(str_response);

                                    /* Reset t_incoming message */
                                    t_incomingPacket = null;
                                    // Clearing the packet here stops the wildcard pass below from
                                    // handling it a second time.
                                    break;
                                }
                        }
                    }
                    else /* IF THERE IS NO PENDING MESSAGE, then */
                    {
                        /* Find the correct handler for the incoming message */
                        for (int i = 0; i < this.lst_handlers_messageRecipients.Count; i++)
                            if (this.lst_handlers_messageRecipients[i].UID == t_incomingPacket.UID)
                            {
                                /* Notify the handler, if required, and send a response */
                                string str_response = this.lst_handlers_messageRecipients[i].handler(t_incomingPacket.PAYLOAD);
                                // This is the same exact-match dispatch as in the branch above,
                                // used when no message is awaiting a response.
                                if (str_response != null)
                                    this.if_messaging.Transmit(str_response);

                                /* Reset t_incoming message */
                                t_incomingPacket = null;
                                break;
                            }
                    }

                    /* Check this packet against all registered matching wildcard handlers */
                    if (t_incomingPacket != null)
                    {
                        // This pass is also reached by a packet that answered the pending message,
                        // because that branch never clears t_incomingPacket. Only handlers for the
                        // same ID whose System or Name is "*", and whose other field matches the
                        // packet's, are called, and only the first one found.
                        for (int i = 0; i < this.lst_handlers_messageRecipients.Count; i++)
                            if (this.lst_handlers_messageRecipients[i].ID == t_incomingPacket.ID)
                            {
                                /* Only handlers with a wildcard system or name; a field that is not a wildcard must match */
                                GartelixMessageHandler t_handler = this.lst_handlers_messageRecipients[i];
                                // For example, a handler with System "*" and Name "Reset" is
                                // called for a packet with the same ID and NAME "Reset", whatever
                                // its SYSTEM; a handler with both fields set to "*" is called for
                                // any packet with its ID.
                                if ((t_handler.System != "*" && t_handler.Name != "*")
                                    || (t_handler.System != "*" && t_handler.System != t_incomingPacket.SYSTEM)
                                    || (t_handler.Name != "*" && t_handler.Name != t_incomingPacket.NAME))
                                    continue;
                                else
                                {
                                    // Because the continue above skips non-matching handlers, the
                                    // break below is reached only after a handler has been called.
                                    string str_response = this.lst_handlers_messageRecipients[i].handler(t_incomingPacket.PAYLOAD);
                                    if (str_response != null)
                                        this.if_messaging.Transmit(str_response);
                                }

                                /* Reset t_incoming message */
                                t_incomingPacket = null;
                                break;
                            }
                    }
                } // End if for t_incomingPacket 

                /* The packet has been handled, prevent re-processing */
                t_incomingPacket = null;

                /************************ MESSAGE TRANSMISSION ***********************/
                if (t_pendingMessage != null)
                {
                    // A zero timer on a pending message means its wait has ended, either after the
                    // first send or after a failed send attempt.
                    if (u32_transmitTimer == 0)
                    {
                        /* If the pending message is not a request, discard it */
                        if (!t_pendingMessage.vp_packet.RequiresResponse())
                            t_pendingMessage = null;
                        else
                        {
                            /* See if the interface will take the packet, if not then wait 1 second and try again */
                            if (this.if_messaging.Transmit(t_pendingMessage.vp_packet.ToString()))
                            {
                                // Each resend counts as another packet sent, and the display shows
                                // it again as the message being sent.
                                t_details.str_sending = t_pendingMessage.vp_packet.ToString();
                                t_details.u32_packetsSent += 1;
                                u32_transmitTimer = t_pendingMessage.Timeout;
                            }
                            else
                            {
                                // A refused send is tried again after about one second; reopening
                                // is attempted only if the interface reports itself closed.
                                u32_transmitTimer = 1000;

                                if (!if_messaging.IsOpen())
                                    if_messaging.TryReopen();
                            }
                        }
                    }
                    else
                    {
                        /* Check to see if there has been a time slice since we last ran this task */
                        if (u32_transmitTimer > u32_transmitElapsed)
                            u32_transmitTimer -= u32_transmitElapsed;
                        else
                            u32_transmitTimer = 0;
                    }
                }
                else
                {
                    /* Check to see if there are any messages to be sent */
                    lock (this.queue_mesg_transmit)
                        if (this.queue_mesg_transmit.Count > 0)
                        {
                            /* Get the message and transmit it */
                            t_pendingMessage = this.queue_mesg_transmit.Dequeue();
                            // The first send's return value is not checked; it is counted as sent
                            // either way, and a refused first send is retried only when the timer
                            // expires.
                            this.if_messaging.Transmit(t_pendingMessage.vp_packet.ToString());

                            /* Increment the packets sent */
                            t_details.u32_packetsSent += 1;
                            t_details.str_sending = t_pendingMessage.vp_packet.ToString();

                            /* Set the transmit timeout timer */
                            u32_transmitTimer = t_pendingMessage.Timeout;
                            u32_transmitRetries = t_pendingMessage.Retries;
                        }
                }

                /* Reset t_incoming message */
                t_incomingPacket = null;

                /* Give some time back to the system */
                Thread.Sleep(1);
            }

            // The loop ends only when cancelled, and the completion reports it so.
            e.Cancel = true;
        }

        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // The boxed struct is unboxed into a fresh copy, so the labels and properties read
            // values the worker can no longer change.
            this.t_mesgDetails = (MessagingDetails)e.UserState;

            /* Update user display */
            lbl_pktsSent.Text = this.t_mesgDetails.u32_packetsSent.ToString();
            // BackgroundWorker raises ProgressChanged through the synchronization context captured
            // by RunWorkerAsync, so when Start runs on the UI thread these control updates run
            // there too.
            lbl_pktsReceived.Text = this.t_mesgDetails.u32_packetsReceived.ToString();
            lbl_messagesFailed.Text = this.t_mesgDetails.u32_packetsNaked.ToString();
            lbl_messagesSuccessful.Text = this.t_mesgDetails.u32_packetsAcked.ToString();

            te_message.Text = this.t_mesgDetails.str_sending;
            te_results.Text = this.t_mesgDetails.str_result;
            te_status.Text = this.t_mesgDetails.str_status;
        }

        private void worker_Ended(object sender, RunWorkerCompletedEventArgs e)
        {
            // The error is checked first because a thrown exception ends the loop before e.Cancel
            // is set; a normal exit always reports as cancelled.
            if (e.Error != null)
                Log.Record("GartelixMessaging.worker_Ended() - Message Processing task has ended due to EXCEPTION [" + e.Error.Message + "]");
            else if (e.Cancelled == true)
                Log.Record("GartelixMessaging.worker_Ended() - Message Processing task has ended due to CANCELLATION");
            else
                Log.Record("GartelixMessaging.worker_Ended() - Message Processing task has Completed SUCCESSFULLY");
        }

        private void messaging_EventConnection(object sender, ConnectionEventArgs connectionArgs)
        {
            /* Clear queue on disconnect */
            if (connectionArgs.eventType != ConnectionEventType.CONNECTION_ESTABLISHED)
                lock (this.queue_mesg_transmit)
                    this.queue_mesg_transmit.Clear();
        }

        private void messaging_EventErrorReceived(object sender, GenericEventArgs errorArgs)
        {
            Log.Record("GartelixMessaging.messaging_EventErrorReceived() - Received an ERROR from the Interface with [" + errorArgs.Parameters + "] we disconnected");
        }

        private void messaging_EventPacketReceived(object sender, StringPacketReceivedArgs rxArgs)
        {
            // Parsing runs on the thread that raised the interface's event; only the parsed packet
            // crosses to the worker, through the locked queue.
            GartelixPacket vp_rxPacket = GartelixPacket.Parse(rxArgs.packet);

            // A string that fails to parse is dropped here without being counted as received.
            if (vp_rxPacket != null)
                lock (this.queue_pkt_received)
                    this.queue_pkt_received.Enqueue(vp_rxPacket);
        }


        /* Clean up any resources being used. */
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed first; it holds any components that the designer
            // added to it.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Inside this class Dispose() is the private one above, which cancels the worker
            // that Start began.
            if (disposing && (this.bg_messageWorker != null))
            {
                this.Dispose();
            }
            base.Dispose(disposing);
        }

        /* Required method for Designer support - do not modify
         * the contents of this method with the code editor. */
        private void InitializeComponent()
        {
            this.pnl_stats = new DevExpress.XtraEditors.PanelControl();
            this.lbl_messagesFailed = new DevExpress.XtraEditors.LabelControl();
            this.lbl_messagesSuccessful = new DevExpress.XtraEditors.LabelControl();
            this.lbl_pktsReceived = new DevExpress.XtraEditors.LabelControl();
            this.lbl_pktsSent = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.layoutControl1 = new DevExpress.XtraLayout.LayoutControl();
            this.te_results = new DevExpress.XtraEditors.TextEdit();
            this.te_status = new DevExpress.XtraEditors.TextEdit();
            this.te_message = new DevExpress.XtraEditors.TextEdit();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.lci_message = new DevExpress.XtraLayout.LayoutControlItem();
            this.lci_status = new DevExpress.XtraLayout.LayoutControlItem();
            this.lsi_result = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.pnl_stats)).BeginInit();
            this.pnl_stats.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).BeginInit();
            this.layoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.te_results.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.te_status.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.te_message.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lci_message)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lci_status)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lsi_result)).BeginInit();
            this.SuspendLayout();
            // 
            // pnl_stats
            // 
            this.pnl_stats.Controls.Add(this.lbl_messagesFailed);
            this.pnl_stats.Controls.Add(this.lbl_messagesSuccessful);
            this.pnl_stats.Controls.Add(this.lbl_pktsReceived);
            this.pnl_stats.Controls.Add(this.lbl_pktsSent);
            this.pnl_stats.Controls.Add(this.labelControl4);
            this.pnl_stats.Controls.Add(this.labelControl3);
            this.pnl_stats.Controls.Add(this.labelControl2);
            this.pnl_stats.Controls.Add(this.labelControl1);
            this.pnl_stats.Dock = System.Windows.Forms.DockStyle.Left;
            this.pnl_stats.Location = new System.Drawing.Point(0, 0);
            this.pnl_stats.Name = "pnl_stats";
            this.pnl_stats.Size = new System.Drawing.Size(148, 96);
            this.pnl_stats.TabIndex = 0;
            // 
            // lbl_messagesFailed
            // 
            this.lbl_messagesFailed.Location = new System.Drawing.Point(121, 62);
            this.lbl_messagesFailed.Name = "lbl_messagesFailed";
            this.lbl_messagesFailed.Size = new System.Drawing.Size(6, 13);
            this.lbl_messagesFailed.TabIndex = 7;
            this.lbl_messagesFailed.Text = "0";
            // 
            // lbl_messagesSuccessful
            // 
            this.lbl_messagesSuccessful.Location = new System.Drawing.Point(121, 43);
            this.lbl_messagesSuccessful.Name = "lbl_messagesSuccessful";
            this.lbl_messagesSuccessful.Size = new System.Drawing.Size(6, 13);
            this.lbl_messagesSuccessful.TabIndex = 6;
            this.lbl_messagesSuccessful.Text = "0";
            // 
            // lbl_pktsReceived
            // 
            this.lbl_pktsReceived.Location = new System.Drawing.Point(121, 24);
            this.lbl_pktsReceived.Name = "lbl_pktsReceived";
            this.lbl_pktsReceived.Size = new System.Drawing.Size(6, 13);
            this.lbl_pktsReceived.TabIndex = 5;
            this.lbl_pktsReceived.Text = "0";
            // 
            // lbl_pktsSent
            // 
            this.lbl_pktsSent.Location = new System.Drawing.Point(121, 5);
            this.lbl_pktsSent.Name = "lbl_pktsSent";
            this.lbl_pktsSent.Size = new System.Drawing.Size(6, 13);
            this.lbl_pktsSent.TabIndex = 4;
            this.lbl_pktsSent.Text = "0";
            // 
            // labelControl4
            // 
            this.labelControl4.Location = new System.Drawing.Point(5, 62);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(78, 13);
            this.labelControl4.TabIndex = 3;
            this.labelControl4.Text = "Failed Messages";
            // 
            // labelControl3
            // 
            this.labelControl3.Location = new System.Drawing.Point(5, 43);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(100, 13);
            this.labelControl3.TabIndex = 2;
            this.labelControl3.Text = "Successful Messages";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(5, 24);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(84, 13);
            this.labelControl2.TabIndex = 1;
            this.labelControl2.Text = "Packets Received";
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(5, 5);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(62, 13);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Packets Sent";
            // 
            // layoutControl1
            // 
            this.layoutControl1.Controls.Add(this.te_results);
            this.layoutControl1.Controls.Add(this.te_status);
            this.layoutControl1.Controls.Add(this.te_message);
            this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl1.Location = new System.Drawing.Point(148, 0);
            this.layoutControl1.Name = "layoutControl1";
            this.layoutControl1.Root = this.layoutControlGroup1;
            this.layoutControl1.Size = new System.Drawing.Size(591, 96);
            this.layoutControl1.TabIndex = 1;
            this.layoutControl1.Text = "layoutControl1";
            // 
            // te_results
            // 
            this.te_results.Location = new System.Drawing.Point(57, 60);
            this.te_results.Name = "te_results";
            this.te_results.Size = new System.Drawing.Size(522, 20);
            this.te_results.StyleController = this.layoutControl1;
            this.te_results.TabIndex = 6;
            // 
            // te_status
            // 
            this.te_status.Location = new System.Drawing.Point(57, 36);
            this.te_status.Name = "te_status";
            this.te_status.Size = new System.Drawing.Size(522, 20);
            this.te_status.StyleController = this.layoutControl1;
            this.te_status.TabIndex = 5;
            // 
            // te_message
            // 
            this.te_message.Location = new System.Drawing.Point(57, 12);
            this.te_message.Name = "te_message";
            this.te_message.Size = new System.Drawing.Size(522, 20);
            this.te_message.StyleController = this.layoutControl1;
            this.te_message.TabIndex = 4;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.lci_message,
            this.lci_status,
            this.lsi_result});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Size = new System.Drawing.Size(591, 96);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // lci_message
            // 
            this.lci_message.Control = this.te_message;
            this.lci_message.Location = new System.Drawing.Point(0, 0);
            this.lci_message.Name = "lci_message";
            this.lci_message.Size = new System.Drawing.Size(571, 24);
            this.lci_message.Text = "Message";
            this.lci_message.TextSize = new System.Drawing.Size(42, 13);
            // 
            // lci_status
            // 
            this.lci_status.Control = this.te_status;
            this.lci_status.Location = new System.Drawing.Point(0, 24);
            this.lci_status.Name = "lci_status";
            this.lci_status.Size = new System.Drawing.Size(571, 24);
            this.lci_status.Text = "Status";
            this.lci_status.TextSize = new System.Drawing.Size(42, 13);
            // 
            // lsi_result
            // 
            this.lsi_result.Control = this.te_results;
            this.lsi_result.Location = new System.Drawing.Point(0, 48);
            this.lsi_result.Name = "lsi_result";
            this.lsi_result.Size = new System.Drawing.Size(571, 28);
            this.lsi_result.Text = "Result";
            this.lsi_result.TextSize = new System.Drawing.Size(42, 13);
            // 
            // GartelixMessaging
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl1);
            this.Controls.Add(this.pnl_stats);
            this.Name = "GartelixMessaging";
            this.Size = new System.Drawing.Size(739, 96);
            ((System.ComponentModel.ISupportInitialize)(this.pnl_stats)).EndInit();
            this.pnl_stats.ResumeLayout(false);
            this.pnl_stats.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl1)).EndInit();
            this.layoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.te_results.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.te_status.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.te_message.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lci_message)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lci_status)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lsi_result)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
