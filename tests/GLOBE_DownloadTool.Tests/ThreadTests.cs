/*
 * Tests the threading helpers. SmartThread calls a function in a loop until it returns true,
 * throws or is stopped, and supports pause, resume and restart. ThreadLibrary sets properties on
 * controls owned by the UI thread from another thread. ThreadSafeBindingList raises its change
 * events on its owner control's thread. DataAwareList shows its items in a DataGridView that it
 * creates. Controls are made through FormHost so that the test thread is never their owner.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Gartelix;
using Xunit;

namespace GLOBE_DownloadTool.Tests
{
    public class ThreadTests
    {
        [Fact]
        public void SmartThreadLoopsUntilItsFunctionIsDone()
        {
            SmartThread thread = new SmartThread("counter", 1);
            int s32_calls = 0;
            object received = null;
            // The argument given to Start is passed to every call; the third call returns true and
            // ends the loop.
            Assert.True(thread.Start(passed => { received = passed; return ++s32_calls == 3; }, "board"));
            Assert.True(SpinWait.SpinUntil(() => !thread.Active && s32_calls == 3, 5000));
            // The short sleep shows that no call follows the one that returned true.
            Thread.Sleep(50);
            Assert.Equal(3, s32_calls);
            Assert.Equal("board", received);

            Assert.True(thread.Start(passed => { Interlocked.Increment(ref s32_calls); return false; }));
            // A second Start while the loop is still active is refused.
            Assert.False(thread.Start(passed => true));
            thread.Pause();
            // The first sleep lets any call already under way finish before the count is sampled,
            // so the count must stay the same across the next 100 ms.
            Thread.Sleep(50);
            int s32_paused = s32_calls;
            Thread.Sleep(100);
            Assert.Equal(s32_paused, s32_calls);
            thread.Resume();
            // After Resume, more than two further calls are needed, which shows the loop really
            // runs again.
            Assert.True(SpinWait.SpinUntil(() => s32_calls > s32_paused + 2, 5000));
            thread.Stop();
            Assert.True(SpinWait.SpinUntil(() => !thread.Active, 5000));

            SmartThread slow = new SmartThread("restarted", 100);
            int s32_first = 0;
            HashSet<Thread> callers = new HashSet<Thread>();
            Assert.True(slow.Start(passed => { Interlocked.Increment(ref s32_first); return false; }));
            Assert.True(SpinWait.SpinUntil(() => s32_first == 1, 5000));
            slow.Stop();
            // Restarting right after Stop must leave a single worker, so every call of the new
            // function comes from one thread.
            Assert.True(slow.Start(passed => { lock (callers) callers.Add(Thread.CurrentThread); return false; }));
            Thread.Sleep(500);
            slow.Stop();
            Assert.Single(callers);

            SmartThread failing = new SmartThread("failing", 1);
            bool flg_thrown = false;
            // An exception ends the loop, Active becomes false, and the thread can then be started
            // again.
            Assert.True(failing.Start(passed => { flg_thrown = true; throw new InvalidOperationException("board gone"); }));
            Assert.True(SpinWait.SpinUntil(() => flg_thrown && !failing.Active, 5000));
            Assert.True(failing.Start(passed => true));
        }

        [Fact]
        public void ControlsAreUpdatedFromAWorkerThread()
        {
            // Each control is created on the UI thread, so the ThreadLibrary calls below run from
            // a thread that does not own them.
            Label label = FormHost.NewControl(() => new Label());
            ProgressBar bar = FormHost.NewControl(() => new ProgressBar());
            ListBox list = FormHost.NewControl(() => new ListBox());
            CheckBox check = FormHost.NewControl(() => new CheckBox());

            ThreadLibrary.SetText(label, "Device Present");
            ThreadLibrary.SetBackcolour(label, Color.Red);
            // SetProgress gives value 150 with maximum 200, and UpdateProgress adds 10, which
            // gives the expected 160.
            ThreadLibrary.SetProgress(bar, 150, 200);
            ThreadLibrary.UpdateProgress(bar, 10);
            ThreadLibrary.AddToListBox(list, "COM7");
            ThreadLibrary.AddToListBox(list, "COM8");
            // Removal is by item, so only "COM8" remains.
            ThreadLibrary.RemoveFromListBox(list, "COM7");
            ThreadLibrary.CheckBox(check, true);

            Assert.Equal("Device Present", FormHost.Ui(() => label.Text));
            Assert.Equal(Color.Red, FormHost.Ui(() => label.BackColor));
            Assert.Equal(new[] { 200, 160 }, FormHost.Ui(() => new[] { bar.Maximum, bar.Value }));
            Assert.Equal(new object[] { "COM8" }, FormHost.Ui(() => list.Items.Cast<object>().ToArray()));
            Assert.True(FormHost.Ui(() => check.Checked));
        }

        [Fact]
        public void BindingListRaisesItsChangesOnTheUiThread()
        {
            Control owner = FormHost.NewControl(() => new Control());
            Thread ui = FormHost.Ui(() => Thread.CurrentThread);
            // The owner control fixes the thread on which ListChanged is raised.
            ThreadSafeBindingList<string> list = new ThreadSafeBindingList<string>(owner);
            List<Thread> raisedOn = new List<Thread>();
            list.ListChanged += (s, e) => raisedOn.Add(Thread.CurrentThread);

            list.Add("a");
            list.RemoveAt(0);
            // The add and the remove are both raised on the UI thread, although they are called
            // from the test thread.
            Assert.Equal(new[] { ui, ui }, raisedOn.ToArray());
        }

        [Fact]
        public void DataAwareListIsShownLiveInItsGrid()
        {
            DataAwareList<LogData> list = new DataAwareList<LogData>();
            // GetUI throws before CreateUI, and "ListView" is not accepted as a UI kind.
            Assert.Throws<Exception>(() => list.GetUI());
            Assert.False(list.CreateUI("ListView"));
            // An item added before the grid exists still shows up later as its first row.
            Assert.True(list.Add(new LogData("before", "grid")));

            // The grid is created, placed on a form and shown on the UI thread, since it becomes a
            // UI control.
            Form form = FormHost.Ui(() => { list.CreateUI("DataGridView"); Form f = new Form(); f.Controls.Add(list.GetUI()); f.Show(); return f; });
            DataGridView grid = (DataGridView)list.GetUI();
            try
            {
                LogData opened = new LogData("serial", "port opened");
                Assert.True(list.Add(opened));
                // A null item is refused and adds no row, so the grid holds only the two real
                // items.
                Assert.False(list.Add(null));
                Assert.Equal(2, FormHost.Ui(() => grid.Rows.Count));
                Assert.Equal("port opened", FormHost.Ui(() => grid.Rows[1].Cells["Message"].Value));

                // Replacing an item through the indexer updates the grid cell that shows it.
                list[1] = new LogData("serial", "port closed");
                Assert.Equal("port closed", FormHost.Ui(() => grid.Rows[1].Cells["Message"].Value));
                Assert.True(list.Remove(list[0]));
                Assert.Equal(1, list.Count);
                list.Clear();
                Assert.Equal(0, FormHost.Ui(() => grid.Rows.Count));
            }
            finally
            {
                // The form is closed in finally so that a failed assert does not leave it open.
                FormHost.Ui(() => { form.Close(); return true; });
            }
        }
    }
}
