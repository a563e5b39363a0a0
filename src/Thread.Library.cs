/*
 * Lets worker threads update Windows Forms controls by running each change on the thread that owns
 * the control. Each static ThreadLibrary helper checks InvokeRequired. When called from another
 * thread, it wraps itself in a delegate and calls Control.Invoke, which blocks until the same
 * method runs again on the owning thread and takes the direct branch. ThreadSafeBindingList raises
 * its change notifications through an ISynchronizeInvoke in the same way. TestResult carries
 * display names for grid columns, and LogData stamps each entry with its creation time.
 */
namespace Gartelix {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The helpers read InvokeRequired on the control argument first, so that argument has to be
    /// non-null in every one of them.
    /// </summary>
    internal class ThreadLibrary {
        /// <summary>
        /// Imported from user32 so AppendText can send WM_VSCROLL directly to the text box's window
        /// handle.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, UInt32 Msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Win32 vertical-scroll message and scroll-bar command codes; the command code travels in
        /// wParam.
        /// </summary>
        private const int WM_VSCROLL = 0x115;
        private const int SB_LINEUP = 0;
        private const int SB_LINEDOWN = 1;
        private const int SB_TOP = 6;
        private const int SB_BOTTOM = 7;


        public ThreadLibrary() {
        }

        /// <summary>
        /// Removes the first item equal to str_text and leaves the list unchanged if none matches.
        /// On the owning thread, a control that is not a ListBox makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public static void RemoveFromListBox(Control gui_object, string str_text) {
            // Invoke re-runs this method on the owning thread and blocks until it finishes. An
            // exception thrown there is rethrown by Invoke into this catch, which only writes it
            // to the console; a call made on the owning thread has no such catch.
            if (gui_object.InvokeRequired) {
                try {
                    SetTextCallback stc_d = new SetTextCallback(RemoveFromListBox);
                    gui_object.Invoke(stc_d, new object[] { gui_object, str_text });
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }
            } else {
                ListBox lb_item = (ListBox)gui_object;
                lb_item.Items.Remove(str_text);
            }
        }

        /// <summary>
        /// Adds str_text as a further item, duplicates included; gui_object must be a ListBox.
        /// </summary>
        public static void AddToListBox(Control gui_object, string str_text) {
            if (gui_object.InvokeRequired) {
                try {
                    SetTextCallback stc_d = new SetTextCallback(AddToListBox);
                    gui_object.Invoke(stc_d, new object[] { gui_object, str_text });
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }
            } else {
                ListBox lb_item = (ListBox)gui_object;
                lb_item.Items.Add(str_text);
            }
        }

        /// <summary>
        /// Works for any control because it sets only the base Text property.
        /// </summary>
        public static void SetText(Control gui_object, string str_text) {
            if (gui_object.InvokeRequired) {
                try {
                    SetTextCallback stc_d = new SetTextCallback(SetText);
                    gui_object.Invoke(stc_d, new object[] { gui_object, str_text });
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }
            } else {
                gui_object.Text = str_text;
            }
        }

        /// <summary>
        /// The PictureBox parameter type lets the compiler reject other controls, unlike the
        /// ListBox helpers, which cast at run time.
        /// </summary>
        public static void SetImage(PictureBox gui_object, Image image_newImage) {
            if (gui_object.InvokeRequired) {
                try {
                    SetImageCallback stc_d = new SetImageCallback(SetImage);
                    gui_object.Invoke(stc_d, new object[] { gui_object, image_newImage });
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }
            } else {
                gui_object.Image = image_newImage;
            }
        }

        /// <summary>
        /// Changing Checked raises CheckedChanged on the owning thread, so a worker caller stays
        /// blocked in Invoke until those handlers return.
        /// </summary>
        public static void CheckBox(CheckBox gui_object, bool flg_checked) {
            if (gui_object.InvokeRequired) {
                try {
                    SetChecked stc_d = new SetChecked(CheckBox);
                    gui_object.Invoke(stc_d, new object[] { gui_object, flg_checked });
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }
            } else {
                gui_object.SuspendLayout();
                gui_object.Checked = flg_checked;
                gui_object.ResumeLayout();
            }
        }

        /// <summary>
        /// Unlike most helpers, the direct branch also catches and prints exceptions, so a failure
        /// on either thread does not reach the caller.
        /// </summary>
        public static void AppendText(RichTextBox gui_object, string str_text) {
            if (gui_object.InvokeRequired) {
                try {
                    AppendTextCallback atc_d = new AppendTextCallback(AppendText);
                    gui_object.Invoke(atc_d, new object[] { gui_object, str_text });
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }
            } else {
                try {
                    gui_object.SuspendLayout();
                    // Text += rebuilds the whole content as a new string on every call. The
                    // SB_BOTTOM scroll then moves the view to the last line, and it has to come
                    // after the assignment so that the new text is included.
                    gui_object.Text += str_text;
                    SendMessage(gui_object.Handle, WM_VSCROLL, (IntPtr)SB_BOTTOM, IntPtr.Zero);
                    gui_object.ResumeLayout();
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }
            }
        }

        /// <summary>
        /// Like AppendText, this catches and prints failures on both branches.
        /// </summary>
        public static void ClearText(RichTextBox gui_object) {
            if (gui_object.InvokeRequired) {
                try {
                    ClearTextCallback ctc_d = new ClearTextCallback(ClearText);
                    gui_object.Invoke(ctc_d, new object[] { gui_object });
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }
            } else {
                try {
                    gui_object.SuspendLayout();
                    gui_object.Clear();
                    gui_object.ResumeLayout();
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }
            }
        }

        /// <summary>
        /// SuspendLayout holds layout while the child is added, and ResumeLayout then runs it once.
        /// </summary>
        public static void AddControl(Control gui_object, Control cntrl_toAdd) {
            if (gui_object.InvokeRequired) {
                try {
                    ControlCallback ac_d = new ControlCallback(AddControl);
                    gui_object.Invoke(ac_d, new object[] { gui_object, cntrl_toAdd });
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }
            } else {
                gui_object.SuspendLayout();
                gui_object.Controls.Add(cntrl_toAdd);
                gui_object.ResumeLayout();
            }
        }

        /// <summary>
        /// A ToolStripItem is not a Control and has no InvokeRequired, so the thread check and
        /// Invoke go through gui_object. That control has to belong to the same thread as the strip
        /// item.
        /// </summary>
        public static void SetStatusText(Control gui_object, ToolStripItem ts_item, string str_text) {
            SetStatusTextCallback sstc_d;
            if (gui_object.InvokeRequired) {
                sstc_d = new SetStatusTextCallback(SetStatusText);
                try {
                    gui_object.Invoke(sstc_d, new object[] { gui_object, ts_item, str_text });
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }
            } else {
                gui_object.SuspendLayout();
                ts_item.Text = str_text;
                gui_object.ResumeLayout();
            }
        }

        /// <summary>
        /// Maximum is set before Value because Value must lie between Minimum and Maximum: raising
        /// the maximum from 100 to 200 and setting Value to 150 would throw
        /// ArgumentOutOfRangeException in the other order. ts_item must be a ToolStripProgressBar,
        /// or the cast throws.
        /// </summary>
        public static void SetToolStripProgress(Control gui_object, ToolStripItem ts_item, int s32_value, int s32_max) {
            if (gui_object.InvokeRequired) {
                SetToolStripProgressCallback ssp_d = new SetToolStripProgressCallback(SetToolStripProgress);
                try {
                    gui_object.Invoke(ssp_d, new object[] { gui_object, ts_item, s32_value, s32_max });
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }

            } else {
                gui_object.SuspendLayout();
                ToolStripProgressBar tspb_item = (ToolStripProgressBar)ts_item;
                tspb_item.Maximum = s32_max;
                tspb_item.Minimum = 0;
                tspb_item.Value = s32_value;
                gui_object.ResumeLayout();
            }
        }

        /// <summary>
        /// Increment clamps the result to Minimum..Maximum, so overshooting the maximum stops at it
        /// instead of throwing.
        /// </summary>
        public static void IncrementToolStripProgress(Control gui_object, ToolStripItem ts_item, int s32_incrementAmount) {
            if (gui_object.InvokeRequired) {
                IncrementToolStripProgressCallback istp_d = new IncrementToolStripProgressCallback(IncrementToolStripProgress);
                try {
                    gui_object.Invoke(istp_d, new object[] { gui_object, ts_item, s32_incrementAmount });
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }

            } else {
                gui_object.SuspendLayout();
                ToolStripProgressBar tspb_item = (ToolStripProgressBar)ts_item;
                tspb_item.Increment(s32_incrementAmount);
                gui_object.ResumeLayout();
            }
        }

        /// <summary>
        /// gui_object must itself be a ProgressBar. Maximum is written only when it differs, and
        /// always before Value; a Value outside Minimum..Maximum throws ArgumentOutOfRangeException
        /// on the owning thread.
        /// </summary>
        public static void SetProgress(Control gui_object, int s32_value, int s32_maxValue) {
            if (gui_object.InvokeRequired) {
                SetProgressCallback spc_d = new SetProgressCallback(SetProgress);
                try {
                    gui_object.Invoke(spc_d, new object[] { gui_object, s32_value, s32_maxValue });
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }

            } else {
                gui_object.SuspendLayout();
                ProgressBar pb_object = (ProgressBar)gui_object;
                if (pb_object.Maximum != s32_maxValue) {
                    pb_object.Maximum = s32_maxValue;
                }
                pb_object.Value = s32_value;
                gui_object.ResumeLayout();
            }
        }

        /// <summary>
        /// Adds through the Value setter rather than Increment, so 90 + 20 with a Maximum of 100
        /// throws ArgumentOutOfRangeException instead of clamping. Refresh then repaints the bar
        /// immediately.
        /// </summary>
        public static void UpdateProgress(Control gui_object, int s32_incrementedBy) {
            if (gui_object.InvokeRequired) {
                SetUpdateProgressCallback supc_d = new SetUpdateProgressCallback(UpdateProgress);
                try {
                    gui_object.Invoke(supc_d, new object[] { gui_object, s32_incrementedBy });
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }
            } else {
                gui_object.SuspendLayout();
                ProgressBar pb_object = (ProgressBar)gui_object;
                pb_object.Value += s32_incrementedBy;
                pb_object.Refresh();
                gui_object.ResumeLayout();
            }
        }

        /// <summary>
        /// Control.Refresh invalidates the control and its children and repaints them before
        /// returning.
        /// </summary>
        public static void Refresh(Control gui_object) {
            if (gui_object.InvokeRequired) {
                RefreshRequiredCallback rrc_d = new RefreshRequiredCallback(Refresh);
                try {
                    gui_object.Invoke(rrc_d, new object[] { gui_object });
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }
            } else {
                gui_object.SuspendLayout();
                gui_object.Refresh();
                gui_object.ResumeLayout();
            }
        }

        /// <summary>
        /// ControlCollection.Remove detaches the child without disposing it, and it does nothing if
        /// cntrl_toRemove is not a child of gui_object.
        /// </summary>
        public static void RemoveControl(Control gui_object, Control cntrl_toRemove) {
            if (gui_object.InvokeRequired) {
                ControlCallback rc_d = new ControlCallback(RemoveControl);
                try {
                    gui_object.Invoke(rc_d, new object[] { gui_object, cntrl_toRemove });
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }
            } else {
                gui_object.SuspendLayout();
                gui_object.Controls.Remove(cntrl_toRemove);
                gui_object.ResumeLayout();
            }
        }

        /// <summary>
        /// A null source is ignored, which leaves the grid bound to its previous source instead of
        /// clearing it.
        /// </summary>
        public static void RefreshDatasource(DataGridView gui_object, Object obj_dataSource) {
            if (gui_object.InvokeRequired) {
                RefreshDatasourceDGVCallback rsd_d = new RefreshDatasourceDGVCallback(RefreshDatasource);
                try {
                    gui_object.Invoke(rsd_d, new object[] { gui_object, obj_dataSource });
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }
            } else {
                if (obj_dataSource != null) {
                    gui_object.SuspendLayout();
                    gui_object.DataSource = obj_dataSource;
                    gui_object.ResumeLayout();
                }
            }
        }

        /// <summary>
        /// A null object is ignored, so the grid keeps showing the previous selection.
        /// </summary>
        public static void RefreshSelectedObject(PropertyGrid gui_object, Object obj_dataSource) {
            if (gui_object.InvokeRequired) {
                RefreshDatasourcePGCallback rsd_d = new RefreshDatasourcePGCallback(RefreshSelectedObject);
                try {
                    gui_object.Invoke(rsd_d, new object[] { gui_object, obj_dataSource });
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }
            } else {
                if (obj_dataSource != null) {
                    gui_object.SuspendLayout();
                    gui_object.SelectedObject = obj_dataSource;
                    gui_object.ResumeLayout();
                }
            }
        }

        public static void SetBackcolour(Control gui_object, Color new_color) {
            if (gui_object.InvokeRequired) {
                SetBackColourCallback sbc_d = new SetBackColourCallback(SetBackcolour);
                try {
                    gui_object.Invoke(sbc_d, new object[] { gui_object, new_color });
                } catch (Exception ex) {
                    Console.WriteLine(ex.Message + "\n");
                }
            } else {
                if (gui_object != null) {
                    gui_object.BackColor = new_color;
                }
            }
        }
    }

    /// <summary>
    /// Raises ListChanged through the given ISynchronizeInvoke, such as a Control, so controls
    /// bound to the list handle changes made by other threads on their own thread.
    /// </summary>
    public class ThreadSafeBindingList<T> : BindingList<T> {
        private ISynchronizeInvoke _SyncObject;
        private Action<ListChangedEventArgs> _FireEventAction;


        /// <summary>
        /// With a null syncObject, events fire on whichever thread changed the list. The delegate
        /// is built once here and reused for every change.
        /// </summary>
        public ThreadSafeBindingList(ISynchronizeInvoke syncObject) {
            this._SyncObject = syncObject;
            this._FireEventAction = FireEvent;
        }

        /// <summary>
        /// ISynchronizeInvoke.Invoke is synchronous, so an Add or Remove on a worker thread does
        /// not return until the bound handlers have finished on the other thread.
        /// </summary>
        protected override void OnListChanged(ListChangedEventArgs args) {
            if (_SyncObject == null) {
                FireEvent(args);
            } else {
                _SyncObject.Invoke(_FireEventAction, new object[] { args });
            }
        }

        /// <summary>
        /// Calls base.OnListChanged rather than the override; calling the override would marshal
        /// again instead of raising the event.
        /// </summary>
        private void FireEvent(ListChangedEventArgs args) {
            base.OnListChanged(args);
        }
    }

    public class TestResult {
        private UInt32 u32_uid;
        private DateTime dt_start;

        [DisplayName("Details")]
        [Browsable(true)]
        public string Details { get; set; }

        [DisplayName("Status")]
        [Browsable(true)]
        public string Status { get;  set; }

        /// <summary>
        /// Computed from the construction time as a short time string in the current culture. It
        /// has no setter, so a grid cannot edit it.
        /// </summary>
        [DisplayName("Start Time")]
        [Browsable(true)]
        public string Start {
            get {
                return dt_start.ToShortTimeString();
            }
        }

        [DisplayName("Elapsed Time [s]")]
        [Browsable(true)]
        public UInt32 Elapsed { get;  set; }

        [DisplayName("Attempts Made")]
        [Browsable(true)]
        public UInt32 Attempts { get; set; }

        [DisplayName("Result")]
        [Browsable(true)]
        public string Result { get; set; }

        /// <summary>
        /// The "??" values stand until the fields are set. The start time is captured here, and
        /// Elapsed stays 0 until UpdateResults.
        /// </summary>
        public TestResult(UInt32 uid) {
            this.Details = "??";
            this.Status = "??";
            this.Attempts = 0;
            this.Result = "??";
            this.dt_start = DateTime.Now;
            this.Elapsed = 0;
            this.u32_uid = uid;
        }

        /// <summary>
        /// Same as the one-argument constructor, except that Details, Result and Status come from
        /// the caller.
        /// </summary>
        public TestResult(String str_testName, String str_newResult, String str_status, UInt32 uid) {
            this.Details = str_testName;
            this.Result = str_newResult;
            this.Status = str_status;
            this.Attempts = 0;
            this.Elapsed = 0;
            this.dt_start = DateTime.Now;
            this.u32_uid = uid;
        }

        public UInt32 UID() {
            return u32_uid;
        }

        /// <summary>
        /// Elapsed is recomputed on each call as the whole seconds since construction, truncated by
        /// the cast: a test started at 10:00:00 and updated at 10:01:05.7 shows 65.
        /// </summary>
        public void UpdateResults(String str_newResult, String str_newStatus) {
            this.Result = str_newResult;
            this.Status = str_newStatus;
            this.Elapsed = (UInt32)(DateTime.Now - this.dt_start).TotalSeconds;
        }

    };

    /// <summary>
    /// A mutable log entry; Time is a string formatted from DateTime.Now in the current culture
    /// when the entry is created, and it does not change unless it is set.
    /// </summary>
    public class LogData {
        private String str_location;
        private String str_message;
        private String str_time;

        public String Location { get { return str_location; } set { this.str_location = value; } }
        public String Message { get { return str_message; } set { this.str_message = value; } }
        public String Time { get { return str_time; } set { this.str_time = value; } }

        /// <summary>
        /// Fills "None" into Location and Message.
        /// </summary>
        public LogData() {
            this.Location = "None";
            this.Message = "None";
            this.Time = DateTime.Now.ToString();
        }

        public LogData(String str_newLocation, String str_newMessage) {
            this.Location = str_newLocation;
            this.Message = str_newMessage;
            this.Time = DateTime.Now.ToString();
        }

    };
}
