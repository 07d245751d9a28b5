/*
 * Drives the licence form FormLizenzierung through reflection, reaching its private controls by
 * field name and its event handlers by method name. Each test ends by checking that no activation
 * was recorded. The online test starts a Python licence server on a free loopback port, points the
 * form's static server address at it and reads the one dialog the load handler shows. The offline
 * test types a key and calls the activation handler. Both run the handler inside Dialogs, whose
 * timer captures and closes each form that opens during the call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace TimeTracker.Desktop.Tests
{
    /// <summary>
    /// The licence dialog refuses: the licence-server stand-in (stubs/LicenseServer) never hands out a
    /// licence, and a wrong key typed in offline is not accepted. Dialogs the form opens are read
    /// and closed by a timer.
    /// </summary>
    public class LicenceTests
    {
        /// <summary>
        /// Binding flags for the reflection helpers: instance members of any visibility, so private
        /// controls and handlers are found.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        [Fact]
        public void OnlineRequest_StandInRefuses_NoLicenceStored()
        {
            int port = FreePort();
            var server = Process.Start(new ProcessStartInfo("python3",
                "\"" + Path.Combine(PrintingTests.RepoRoot(), "stubs", "LicenseServer", "license_server.py") + "\" " + port)
            { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                // Waiting for the script's first output line keeps the form's request from going
                // out before the script has started.
                server.StandardOutput.ReadLine();   // "licence server stand-in on ..."
                // server is a static field, so this address stays set for later FormLizenzierung
                // instances in the same test process.
                FormLizenzierung.server = "http://127.0.0.1:" + port;
                using (var form = new FormLizenzierung())
                {
                    Field<TextBox>(form, "tbEmail").Text = "kunde@example.org";
                    Field<TextBox>(form, "tbBestNr").Text = "ABCDEF-1234";
                    // Runs the load handler directly instead of showing the form; the message it
                    // opens is captured and closed by Dialogs.
                    List<string> shown = Dialogs(() => Call(form, "DownloadForm_Load"));
                    Assert.Single(shown);
                    Assert.Contains("noch nicht bestätigt", shown[0]);
                    Assert.False(Field<Panel>(form, "panelOffline").Visible);   // server reached: no offline panel
                }
                AssertNotActivated();
            }
            finally
            {
                // Kill and WaitForExit sit in finally so the Python process ends even when an
                // assertion above fails.
                server.Kill();
                server.WaitForExit();
            }
        }

        [Fact]
        public void OfflineActivation_WrongKey_RefusedWithMessage()
        {
            using (var form = new FormLizenzierung())
            {
                Field<TextBox>(form, "tbEmail").Text = "kunde@example.org";
                Field<TextBox>(form, "tbLicense").Text = "0123AB-CDEF01-234567";
                // The form itself is passed as the sender, as a click on its button would pass a
                // sender with the event.
                List<string> shown = Dialogs(() => Call(form, "btnActivation_Click", form, EventArgs.Empty));
                Assert.Single(shown);
                Assert.Contains("Der Lizenzcode kann nicht verifiziert werden", shown[0]);
            }
            AssertNotActivated();
        }

        /// <summary>
        /// Checks activation in two ways: the form's own chkActivation returns false, and the
        /// License value under the default user's TimeTracker key is missing or empty.
        /// </summary>
        static void AssertNotActivated()
        {
            using (var form = new FormLizenzierung())
                Assert.False(form.chkActivation());
            RegistryKey key = Registry.Users.OpenSubKey(".DEFAULT\\Software\\TimeTracker", false);
            // A missing key and a missing value both count as not activated; a missing value reads
            // as the empty default.
            Assert.True(key == null || key.GetValue("License", "").ToString() == "");
            key?.Close();
        }

        /// <summary>Runs action; every form that opens meanwhile is read (all its texts) and closed.</summary>
        static List<string> Dialogs(Action action)
        {
            var shown = new List<string>();
            // Forms already open before the action are excluded, so only the forms opened during
            // it are captured.
            var before = Application.OpenForms.Cast<Form>().ToList();
            // A Windows Forms timer ticks on the UI thread, so it also runs inside the message
            // loop of a modal dialog that the action opens.
            var timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Except(before).ToList())
                {
                    var texts = new List<string> { f.Text };
                    texts.AddRange(f.Controls.Cast<Control>().Select(c => c.Text));
                    // Walks from the dialog's own type up to Form, collecting the string fields
                    // each class declares. This captures text held in fields of the dialog class
                    // and its bases, not only text in its controls.
                    for (Type t = f.GetType(); t != typeof(Form); t = t.BaseType)
                        texts.AddRange(t.GetFields(Any | BindingFlags.DeclaredOnly).Where(fi => fi.FieldType == typeof(string))
                                        .Select(fi => (string)fi.GetValue(f)));
                    // Empty texts are dropped and the rest joined by newlines, giving one entry
                    // per dialog.
                    shown.Add(string.Join("\n", texts.Where(x => !string.IsNullOrEmpty(x))));
                    // Adding the form to before keeps a dialog that is still closing from being
                    // captured again on the next tick.
                    before.Add(f);
                    f.Close();
                }
            };
            timer.Start();
            // The timer is stopped and disposed even if the action throws.
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return shown;
        }

        /// <summary>
        /// If no field has that name, GetField returns null and the GetValue call throws
        /// NullReferenceException.
        /// </summary>
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);

        static void Call(object o, string name, params object[] args)
        {
            // Unwrapping TargetInvocationException lets the handler's own exception fail the test
            // instead of the reflection wrapper.
            try { o.GetType().GetMethod(name, Any).Invoke(o, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        static int FreePort()
        {
            // Port 0 makes the system pick a free loopback port; the listener stops at once so the
            // Python server can bind that port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }
    }
}
