/*
 * Feeds base-station bytes to Form1's serial code without hardware. The constructor opens a Unix
 * socket pair through libc and hands one end to a Mono SerialPort by setting its private stream
 * and open flag. It then builds Form1 without its constructor and sets the fields the handlers
 * touch. Station writes text into the other end as the station would send it, and FromStation
 * reads what the form wrote. Tests call getBetriebsModus or serialPort1_DataReceived and check the
 * fields those methods set.
 */
using System;
using System.IO.Ports;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TimeTracker.Desktop.Tests
{
    /// <summary>
    /// Frames from the base station as Form1 reads them from serialPort1 (serialPort1_DataReceived,
    /// and the port search getBetriebsModus). The port is Mono's SerialPort, opened onto one end of
    /// a socket pair; the test writes the station's bytes into the other end.
    /// </summary>
    public class TimingDeviceFrameTests : IDisposable
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
        [DllImport("libc")] static extern int socketpair(int domain, int type, int protocol, int[] sv);
        [DllImport("libc")] static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc")] static extern int close(int fd);

        readonly int[] sv = new int[2];
        readonly SerialPort port = new SerialPort();
        readonly Form1 form;

        public TimingDeviceFrameTests()
        {
            // sv[0] becomes the port's end of the pair and sv[1] the station's end.
            Assert.Equal(0, socketpair(1 /* AF_UNIX */, 1 /* SOCK_STREAM */, 0, sv));
            // What SerialPort.Open leaves behind, without the modem-line calls a socket refuses.
            Type streamType = typeof(SerialPort).Assembly.GetType("System.IO.Ports.SerialPortStream");
            // Built without a constructor so that no device is opened; only the descriptor and
            // infinite timeouts are set, so reads wait until data arrives.
            object stream = FormatterServices.GetUninitializedObject(streamType);
            streamType.GetField("fd", Any).SetValue(stream, sv[0]);
            streamType.GetField("read_timeout", Any).SetValue(stream, SerialPort.InfiniteTimeout);
            streamType.GetField("write_timeout", Any).SetValue(stream, SerialPort.InfiniteTimeout);
            typeof(SerialPort).GetField("stream", Any).SetValue(port, stream);
            typeof(SerialPort).GetField("is_open", Any).SetValue(port, true);

            form = (Form1)FormatterServices.GetUninitializedObject(typeof(Form1));
            GC.SuppressFinalize(form);
            Set("serialPort1", port);
            // Two-entry arrays, enough for the two barriers the tests send.
            Set("lsAdr", new int[2]);
            Set("lsVoltage", new int[2]);
            Set("lsLow", new bool[2]);
            Set("lsEmpty", new bool[2]);
            foreach (string f in new[] { "msec_array", "sec_array", "min_array" })
                Set(f, new int[10]);
            Set("mtbWkTime", new TextBox());
            Set("LCD4_1", new Label());
            foreach (string f in new[] { "btnWkManuell", "btnWkManuellMannschaft", "btnWkVkSave", "btnWkVkAbbruch" })
                Set(f, new Button());
            Set("toolStripStatusLabel1", new ToolStripStatusLabel());
            foreach (string f in new[] { "manuell", "received", "disqual", "simulation", "bereit", "keyReceived" })
                Set(f, false);
        }

        public void Dispose()
        {
            // is_open is reset first so the port is not left marked open on a closed descriptor.
            typeof(SerialPort).GetField("is_open", Any).SetValue(port, false);
            close(sv[0]);
            close(sv[1]);
        }

        [Fact]
        public void PortSearch_WholeFramesInOneRead_TakeBarriersAndBatteryOver()
        {
            Set("lsNo", 0);
            Set("voltageBasis", 0f);
            // The station's answer to GETFOREXTERN: two barriers, finish 3, start 1; then its battery.
            Station("<00 99 99 02000031>\r<00 20 10 00000745>\r");

            // Both frames are written before the call, so a single read can hold the whole answer.
            bool found = (bool)Call("getBetriebsModus");

            Assert.True(found);
            // The port search sends this GETFOREXTERN request first; the test reads it from the
            // station end.
            Assert.Equal("<99><GETFOREXTERN>\r\n\r", FromStation());
            Assert.Equal(2, Get("lsNo"));
            // Addresses are stored start first: start 1, then finish 3.
            Assert.Equal(new[] { 1, 3 }, (int[])Get("lsAdr"));
            // The battery frame's digits 00000745 become 745.
            Assert.Equal(745f, Get("voltageBasis"));
        }

        [Theory]
        [InlineData("<00 20 05 000", "07523>\r")]
        [InlineData("", "<00 20 05 00007523>\r")]   // the event comes when the buffer is already empty
        public void ResultFrameSplitOverTwoReads_IsJoinedAndTheTimeTakenOver(string first, string rest)
        {
            // Puts the form in ths mode with a run in progress before the result frame arrives.
            Set("modus", (int)Mode.ths);
            Set("running", 1);
            Set("lsCnt1", 0);
            Station(first);
            // The port's event thread, as SerialPort raises DataReceived.
            Thread rx = new Thread(() => form.serialPort1_DataReceived(port, null));
            rx.Start();
            // 300 ms gives the handler time to read the first part and start waiting for the rest.
            Thread.Sleep(300);
            Assert.True(rx.IsAlive);       // waits for the rest of the frame
            Station(rest);

            Assert.True(rx.Join(5000));
            // The frame's 00007523 shows as 75.23, and running drops to 0 once the time is taken
            // over.
            Assert.Equal("75.23", ((TextBox)Get("mtbWkTime")).Text);
            Assert.Equal(0, Get("running"));
        }

        [Theory]
        [InlineData("<0A 20 10 00000600>\r")]   // address not two digits: no frame
        [InlineData("<00 20 10 6,00Volt>\r")]   // battery data not eight digits
        public void BadFrame_ChangesNothing(string bad)
        {
            Set("voltageBasis", 700f);
            Station(bad);

            // The whole frame is written before this call, so the handler is called directly on
            // the test thread.
            form.serialPort1_DataReceived(port, null);

            Assert.Equal(700f, Get("voltageBasis"));
            // serDebug holds the raw text received, even when the frame is rejected.
            Assert.Equal(bad, Get("serDebug"));
        }

        void Station(string text)
        {
            byte[] b = Encoding.ASCII.GetBytes(text);
            // The write must take every byte at once; a short write fails the test.
            Assert.Equal(b.Length, (int)write(sv[1], b, (IntPtr)b.Length));
        }

        string FromStation()
        {
            byte[] b = new byte[256];
            // One read returns what the form has written so far, up to 256 bytes.
            int n = (int)read(sv[1], b, (IntPtr)b.Length);
            return Encoding.ASCII.GetString(b, 0, n);
        }

        FieldInfo Field(string name) => typeof(Form1).GetField(name, Any);
        /// <summary>
        /// Static fields get a null target, so the same helpers serve both instance and static
        /// fields.
        /// </summary>
        void Set(string name, object value) => Field(name).SetValue(Field(name).IsStatic ? null : form, value);
        object Get(string name) => Field(name).GetValue(Field(name).IsStatic ? null : form);
        /// <summary>
        /// Picks the overload that takes no parameters.
        /// </summary>
        object Call(string name) => typeof(Form1).GetMethod(name, Any, null, Type.EmptyTypes, null).Invoke(form, null);
    }
}
