/*
 * Drives the main window through its own controls. Open shows frmMain, fills its private
 * connection fields by reflection, and the tests then call TestConnectionMessage and GenerateFiles
 * on it. The first test checks that a successful run writes every output folder under the working
 * folder. The second checks that failures come back as messages and that the progress window is
 * shown, painted and closed. A message filter and a watcher thread observe that window while the
 * window's thread is busy in GenerateFiles.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GenBLLayer;
using Xunit;

namespace GenBLLayer.Tests
{
    /// <summary>
    /// The main window as the program starts it; needs an X display (xvfb-run on a headless machine).
    /// </summary>
    public class MainWindowTests
    {
        private static T Control<T>(frmMain form, string name)
        {
            // If a control field is renamed, GetField returns null and this line throws a
            // NullReferenceException rather than failing an assertion.
            return (T)typeof(frmMain).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static frmMain Open(string database)
        {
            frmMain form = new frmMain();
            form.Show();
            Control<TextBox>(form, "txtServer").Text = StandIn.Server;
            Control<TextBox>(form, "txtDatabase").Text = database;
            Control<RadioButton>(form, "rdoSqlServer").Checked = true;
            Control<TextBox>(form, "txtUserId").Text = "sa";
            // Another password than StandIn's: a refused connection string is failed at once for a while.
            Control<TextBox>(form, "txtPassword").Text = "matkhau";
            return form;
        }

        /// <summary>
        /// Sees the paint messages the window's thread handles; under Mono the progress window is drawn only so.
        /// </summary>
        private class PaintSeen : IMessageFilter
        {
            public bool Progress;

            public bool PreFilterMessage(ref Message m)
            {
                // 0x000F is WM_PAINT. Only paints aimed at a frmProcessImage window count, and
                // once Progress is set it stays true. Returning false lets every message through
                // to its window.
                Progress |= m.Msg == 0x000F && System.Windows.Forms.Control.FromHandle(m.HWnd) is frmProcessImage;
                return false;
            }
        }

        [Fact]
        public void WindowTestsTheConnectionAndGeneratesEveryFolder()
        {
            // The folder becomes the working folder, so the files land under folder/QuanLy, which
            // is the path the message at 58 names.
            string folder = Work.EnterNewFolder();
            using (frmMain form = Open("QuanLy"))
            {
                Assert.True(Control<TextBox>(form, "txtPassword").Enabled);
                Assert.Equal("The connection to QuanLy opened.", form.TestConnectionMessage());
                Assert.Equal("The files were written to " + Path.Combine(folder, "QuanLy"), form.GenerateFiles());
            }
            foreach (string output in new[] { "SQL", "Business", "ASPNET", "HTML", "JAVASCRIPT", "SYSTEM", "CALENDER" })
                Assert.NotEmpty(Directory.GetFiles(Path.Combine(folder, "QuanLy", output)));
            Assert.Contains("st_PhongBan_Update_List", File.ReadAllText(Path.Combine(folder, "QuanLy", "SQL", SqlGenerator.SingleFileName)));
        }

        [Fact]
        public void WindowShowsProgressWhileGenerateRunsAndReportsErrorsInsteadOfClosing()
        {
            Work.EnterNewFolder();
            using (frmMain form = Open("QuanLy"))
            {
                // A cut of 40 characters makes generation fail. GenerateFiles returns a message
                // mentioning the length rather than throwing.
                Control<NumericUpDown>(form, "numCutPrefix").Value = 40;
                Assert.Contains("length", form.GenerateFiles());
            }
            using (frmMain form = Open("KhongCo"))
            {
                // The refused login takes seconds, while the window's thread is busy in Generate; another
                // thread looks at the open forms meanwhile.
                bool shown = false, done = false;
                Thread watcher = new Thread(() =>
                {
                    // Setting done at 93 ends the loop even if the window was never seen, so Join
                    // at 94 cannot hang.
                    while (!shown && !done)
                    {
                        // Reading OpenForms from this thread can throw while the window's thread
                        // changes it, so that case is simply retried. A bar still at Minimum means
                        // the window was up before any progress.
                        try { shown = Application.OpenForms.OfType<frmProcessImage>().Any(p => p.Visible && p.progressBar1.Value == p.progressBar1.Minimum); }
                        catch (InvalidOperationException) { }
                        Thread.Sleep(5);
                    }
                }) { IsBackground = true };
                watcher.Start();
                PaintSeen painted = new PaintSeen();
                Application.AddMessageFilter(painted);
                string message = form.GenerateFiles();
                // The filter is removed before the assertions, so a failure cannot leave it
                // installed for later tests.
                Application.RemoveMessageFilter(painted);
                done = true;
                watcher.Join();
                Assert.True(shown);
                Assert.True(painted.Progress);
                Assert.Contains("Cannot open database \"KhongCo\"", message);
                Assert.Empty(Application.OpenForms.OfType<frmProcessImage>());
                Assert.Equal("The connection to KhongCo could not be opened.", form.TestConnectionMessage());
            }
        }
    }
}
