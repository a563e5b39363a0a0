using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Gartelix.UI;
using GLOBE_DownloadTool;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GLOBE_DownloadTool.Tests
{
    /// <summary>
    /// Runs the main window as Program.Main does, on a UI thread of its own, and reads it
    /// through that thread.
    /// </summary>
    sealed class FormHost : IDisposable
    {
        private readonly Thread thread_ui;
        public form_MainWindow Form { get; private set; }

        public FormHost(params string[] arguments)
        {
            // The window keeps the first instance for its replies; each test starts afresh.
            typeof(form_MainWindow).GetField("form_mainInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            ManualResetEventSlim shown = new ManualResetEventSlim();
            Exception failure = null;
            this.thread_ui = new Thread(() =>
            {
                try
                {
                    this.Form = new form_MainWindow(arguments);
                    this.Form.Shown += (s, e) => shown.Set();
                    Application.Run(this.Form);
                }
                catch (Exception ex)
                {
                    failure = ex;
                    shown.Set();
                }
            });
            this.thread_ui.SetApartmentState(ApartmentState.STA);
            this.thread_ui.Start();
            Assert.True(shown.Wait(TimeSpan.FromSeconds(30)), "the window did not open");
            Assert.Null(failure);
        }

        public T Ui<T>(Func<T> read)
        {
            return (T)this.Form.Invoke(read);
        }

        public Control Find(string name)
        {
            return this.Ui(() => { Control[] found = this.Form.Controls.Find(name, true); return found.Length > 0 ? found[0] : null; });
        }

        public string Status(string name)
        {
            return this.Ui(() => ((GartelixStatusText)this.Form.Controls.Find(name, true)[0]).Content);
        }

        public void WaitFor(Func<bool> condition, string what, int seconds = 20)
        {
            DateTime deadline = DateTime.Now.AddSeconds(seconds);
            while (!this.Ui(condition))
            {
                Assert.True(DateTime.Now < deadline, "timed out waiting for " + what);
                Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
            if (!this.Form.IsDisposed)
                this.Form.Invoke((Action)this.Form.Close);
            this.thread_ui.Join(TimeSpan.FromSeconds(30));
        }
    }
}
