using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Gartelix.UI;
using GLOBE_DownloadTool;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute { }
}

namespace GLOBE_DownloadTool.Tests
{
    /// <summary>
    /// Runs the main window on one UI thread that lives as long as the tests, as the program's
    /// own main thread does: Mono's Windows Forms posts every thread's BackgroundWorker reports
    /// to the first UI thread there was, so that thread must stay and keep pumping.
    /// </summary>
    sealed class FormHost : IDisposable
    {
        private static Control control_ui;

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void StartUiThread()
        {
            ManualResetEventSlim ready = new ManualResetEventSlim();
            Thread thread_ui = new Thread(() =>
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
                control_ui = new Control();
                control_ui.CreateControl();
                ready.Set();
                Application.Run();
            });
            thread_ui.IsBackground = true;
            thread_ui.SetApartmentState(ApartmentState.STA);
            thread_ui.Start();
            ready.Wait();
        }

        public form_MainWindow Form { get; private set; }

        public FormHost(params string[] arguments)
        {
            // The window keeps the first instance for its replies; each test starts afresh.
            typeof(form_MainWindow).GetField("form_mainInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            this.Form = Ui(() => { form_MainWindow form = new form_MainWindow(arguments); form.Show(); return form; });
        }

        public static T Ui<T>(Func<T> read)
        {
            return (T)control_ui.Invoke(read);
        }

        /// <summary>
        /// A control made on the UI thread with its window, as the program's own controls are.
        /// </summary>
        public static T NewControl<T>(Func<T> make) where T : Control
        {
            return Ui(() => { T control = make(); control.CreateControl(); return control; });
        }

        /// <summary>
        /// Runs the action on the UI thread without waiting, for what opens a modal window.
        /// </summary>
        public static void Later(Action action)
        {
            control_ui.BeginInvoke(action);
        }

        public Control Find(string name)
        {
            return Ui(() => { Control[] found = this.Form.Controls.Find(name, true); return found.Length > 0 ? found[0] : null; });
        }

        public string Text(string name)
        {
            return Ui(() => this.Find(name).Text);
        }

        public string Status(string name)
        {
            return ((GartelixStatusText)this.Find(name)).Content;
        }

        public void WaitFor(Func<bool> condition, string what, int seconds = 20)
        {
            DateTime deadline = DateTime.Now.AddSeconds(seconds);
            while (!Ui(condition))
            {
                if (DateTime.Now > deadline)
                    Assert.Fail("timed out waiting for " + what + "; open: " + Ui(() => string.Join(" / ", Application.OpenForms.Cast<Form>().Select(f => f.Text))) + " status: " + this.Text("lbl_firmwareStatus") + "; the log:\n" + string.Join("\n", Gartelix.Logging.Log.GetConcatenatedLog()));
                Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Clicks the button as the user does; what it opens is answered with Answer.
        /// </summary>
        public void Click(string button)
        {
            Later(((Button)this.Find(button)).PerformClick);
        }

        /// <summary>
        /// Waits for the box or file dialog with this caption, types the file name if one is
        /// given, presses the button and returns the box's message once the box has gone.
        /// </summary>
        public string Answer(string caption, string button, string fileName = null)
        {
            Form box = null;
            this.WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Text == caption)) != null, "the " + caption + " box");
            string str_message = Ui(() =>
            {
                if (fileName != null)
                    box.Controls.OfType<ComboBox>().First(combo => combo.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
                box.BeginInvoke((Action)box.Controls.OfType<Button>().First(b => b.Text == button).PerformClick);
                return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(box);
            });
            // The window takes clicks again only once the box has gone.
            this.WaitFor(() => !Application.OpenForms.Cast<Form>().Contains(box), "the " + caption + " box to close");
            return str_message;
        }

        /// <summary>
        /// Closes the window. In the program that ends the process; here the window's scan timer
        /// would go on ticking on the shared thread, so it is stopped too.
        /// </summary>
        public void Dispose()
        {
            System.Windows.Forms.Timer timer_scan = (System.Windows.Forms.Timer)typeof(form_MainWindow).GetField("timer_deviceScanTimer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.Form);
            Ui(() => { timer_scan.Stop(); this.Form.Close(); return true; });
        }
    }
}
