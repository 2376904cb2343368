// The program's jobs, through Form1's own controls, against two stand-in IO24 modules (stubs/)
// on 127.0.0.2 and 127.0.0.3, with the scan's broadcast at 127.255.255.255.
using System;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;

namespace EtherIOProTCP.Tests
{
    /// <summary>
    /// Runs Form1 end to end against two stub module processes that are started and awaited once
    /// per fixture. Each test creates a fresh form through Open, or takes it from
    /// Application.OpenForms, and the per-test TearDown disposes it, so every test must set form.
    /// Controls are found by their designer names, either on the form or on toolStrip1. Pump runs
    /// the window's message loop so replies and timers get handled, Scan clicks search and pumps
    /// for 300 ms, and Raise fires protected On... event methods by reflection.
    /// </summary>
    [TestFixture]
    public class Form1Tests
    {
        static readonly string[] ModuleIPs = { "127.0.0.2", "127.0.0.3" };
        Process[] modules;
        Form1 form;

        [TestFixtureSetUp]
        public void StartModules()
        {
            // Mono reads no applicationSettings in NUnit's test domain, so the tests set BroadcastAddress here.
            ((SettingsBase)typeof(Form1).Assembly.GetType("EtherIOProTCP.Properties.Settings").GetProperty("Default").GetValue(null, null))["BroadcastAddress"] = "127.255.255.255";
            // Only the address is passed, so each stub listens on its default port 2424.
            modules = ModuleIPs.Select(ip => Process.Start("mono", AppDomain.CurrentDomain.BaseDirectory + "IO24Module.exe " + ip)).ToArray();
            using (UdpClient udp = new UdpClient())
            {
                // Each module gets up to 51 tries at 200 ms each, about 10 s, before the last
                // SocketException is rethrown and the fixture fails.
                udp.Client.ReceiveTimeout = 200;
                foreach (string ip in ModuleIPs)
                    for (int tries = 0; ; tries++)
                    {
                        udp.Send(System.Text.Encoding.ASCII.GetBytes("IO24"), 4, new IPEndPoint(IPAddress.Parse(ip), 2424));
                        // Any answer shows the module is listening, so its content is not checked.
                        try { IPEndPoint from = null; udp.Receive(ref from); break; }
                        catch (SocketException) { if (tries == 50) throw; }
                    }
            }
        }

        [TestFixtureTearDown]
        public void StopModules()
        {
            // Kill does not wait for exit, and the processes are never disposed.
            foreach (Process module in modules) module.Kill();
        }

        [TearDown]
        public void CloseForm()
        {
            form.Dispose();
        }

        void Open()
        {
            form = new Form1();
            form.Show();
        }

        T Item<T>(string name) where T : ToolStripItem
        {
            // The cast throws if the item has another type, and a wrong name yields null and fails
            // at the caller.
            return (T)((ToolStrip)form.Controls["toolStrip1"]).Items[name];
        }

        T Control<T>(string name) where T : Control
        {
            return (T)form.Controls[name];
        }

        ToolStripDropDownButton Modules { get { return Item<ToolStripDropDownButton>("tsddModules"); } }

        static void Pump(int milliseconds)  // runs the window's messages and timers for a while
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            // DoEvents lets the form handle queued messages, and the 10 ms sleep keeps the loop
            // from spinning.
            while (DateTime.Now < end) { Application.DoEvents(); Thread.Sleep(10); }
        }

        void Scan()
        {
            Item<ToolStripButton>("tsbSearch").PerformClick();
            Pump(300);
        }

        void Select(string ip)
        {
            Modules.DropDownItems.Cast<ToolStripItem>().First(item => item.Text.StartsWith(ip + " ")).PerformClick();
        }

        static void Raise(Control control, string onEvent, EventArgs e)
        {
            // On... methods are protected instance members of Control and Form, so they are looked
            // up as NonPublic on the runtime type.
            control.GetType().GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }

        [Test]
        public void MainOpensForm1WithItsToolbar()
        {
            string title = null;
            object binoculars = null;
            EventHandler idle = null;
            // Main blocks in the message loop until its form closes. This handler runs once the
            // loop goes idle and removes itself first so it runs once. It records what the test
            // checks, then closes the form so Invoke returns.
            idle = delegate
            {
                Application.Idle -= idle;
                form = (Form1)Application.OpenForms[0];
                title = form.Text;
                binoculars = Item<ToolStripButton>("tsbSearch").Image;
                form.Close();
            };
            Application.Idle += idle;
            // Passing null arguments works only if the entry point takes no parameters.
            typeof(Form1).Assembly.EntryPoint.Invoke(null, null);
            Assert.AreEqual("UDP GPIO Test", title);
            Assert.IsNotNull(binoculars);
        }

        [Test]
        public void ScanListsEachModuleThatAnswersIO24()
        {
            Open();
            using (UdpClient other = new UdpClient())
            {
                // With ReuseAddress this socket shares port 2424 with the stubs, so it also
                // receives the scan's broadcast and learns the form's endpoint from it.
                other.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                other.Client.Bind(new IPEndPoint(IPAddress.Any, 2424));
                other.Client.ReceiveTimeout = 1000;
                Scan();
                IPEndPoint scanner = null;
                other.Receive(ref scanner);
                // Twelve zero bytes lack the "IO24" header, and the expected count of 2 shows the
                // form drops such a reply.
                other.Send(new byte[12], 12, scanner);  // an answer that isn't from an IO24
                Pump(300);
            }
            Assert.AreEqual("2 modules found", Modules.Text);
            CollectionAssert.AreEquivalent(new[] { "127.0.0.2 - MAC 02:00:7F:00:00:02 V1.0", "127.0.0.3 - MAC 02:00:7F:00:00:03 V1.0" },
                Modules.DropDownItems.Cast<ToolStripItem>().Select(item => item.Text));
        }

        [Test]
        public void FirstActivationScansOnce()
        {
            Open();
            Raise(form, "OnActivated", EventArgs.Empty);
            Pump(300);
            Assert.AreEqual(2, Modules.DropDownItems.Count);
            Select("127.0.0.2");
            // A second activation must not rescan, because a scan disables the GPIO test button.
            Raise(form, "OnActivated", EventArgs.Empty);
            Assert.IsTrue(Control<Button>("btnGPIOTestUDP").Enabled);
        }

        [TestCase("2425")]
        [TestCase("not a port")]
        public void ScanFindsNoneWhereNoModuleAnswers(string port)
        {
            Open();
            // Port 2425 has no listener, and the other text is not a valid port, yet either way
            // the scan must end with search enabled again.
            Item<ToolStripTextBox>("tbDestinationPort").Text = port;
            Scan();
            Assert.AreEqual("No modules found", Modules.Text);
            Assert.AreEqual(0, Modules.DropDownItems.Count);
            Assert.IsTrue(Item<ToolStripButton>("tsbSearch").Enabled);
        }

        [Test]
        public void SelectShowsItsIPAndEnablesGpioTestUntilTheNextScan()
        {
            Open();
            Scan();
            Assert.IsFalse(Control<Button>("btnGPIOTestUDP").Enabled);
            Select("127.0.0.3");
            Assert.AreEqual("127.0.0.3", Control<Label>("lDeviceIP").Text);
            Assert.IsTrue(Control<Button>("btnGPIOTestUDP").Enabled);
            Assert.IsTrue(Control<ComboBox>("cbGPIOPortUDP").Enabled);
            Scan();
            Assert.IsFalse(Control<Button>("btnGPIOTestUDP").Enabled);
        }

        /// <summary>
        /// The stub answers commands for any host port other than A with 0xFF bytes, so Port B
        /// reads 255. Only Port A reaches the stub's U1 registers.
        /// </summary>
        [TestCase("Port A", "Read U1 Port B 170", "Loopback Passed")]
        [TestCase("Port B", "Read U1 Port B 255", "Loopback Failed")]
        public void GpioTestReportsTheLoopback(string port, string read, string verdict)
        {
            Open();
            Scan();
            Select("127.0.0.2");
            Control<ComboBox>("cbGPIOPortUDP").Text = port;
            Control<Button>("btnGPIOTestUDP").PerformClick();
            StringAssert.Contains(read + "\r\n\r\n" + verdict, Control<TextBox>("TestTextBoxUDP").Text);
        }

        /// <summary>
        /// The timeout turns a form that waits forever for a reply into a failure instead of a
        /// hang.
        /// </summary>
        [Test, Timeout(10000)]
        public void GpioTestFailsWhenTheModuleDoesNotAnswer()
        {
            Open();
            using (UdpClient scanned = new UdpClient(), silent = new UdpClient(new IPEndPoint(IPAddress.Parse("127.0.0.4"), 2424)))
            {
                scanned.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
                scanned.Client.Bind(new IPEndPoint(IPAddress.Any, 2424));
                Scan();
                IPEndPoint scanner = null;
                scanned.Receive(ref scanner);
                silent.Send(new byte[] { 0x49, 0x4F, 0x32, 0x34, 2, 0, 127, 0, 0, 4, 1, 0 }, 12, scanner);  // answers the scan, then nothing
                Pump(300);
                Select("127.0.0.4");
                Control<Button>("btnGPIOTestUDP").PerformClick();
                StringAssert.Contains("Loopback Failed", Control<TextBox>("TestTextBoxUDP").Text);
            }
        }

        [Test]
        public void DoubleClickClearsTheLog()
        {
            Open();
            TextBox log = Control<TextBox>("TestTextBoxUDP");
            log.Text = "Loopback Passed";
            Raise(log, "OnMouseDoubleClick", new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0));
            Assert.AreEqual("", log.Text);
        }

        [Test]
        public void ExitClosesTheWindow()
        {
            Open();
            Item<ToolStripButton>("tsbExit").PerformClick();
            // Closing a form shown with Show disposes it, so IsDisposed shows that Exit closed the
            // window.
            Assert.IsTrue(form.IsDisposed);
        }
    }
}
