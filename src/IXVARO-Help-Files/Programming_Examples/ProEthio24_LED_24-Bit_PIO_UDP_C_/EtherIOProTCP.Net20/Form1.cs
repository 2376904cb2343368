using System;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;


namespace EtherIOProTCP
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        private int _EEReadDelay;
        private UdpClient _udp;
        private IPAddress _deviceIP;
        private int _devicePort;
        private IPEndPoint _deviceEP;
        private bool _ReadingEE = false;
        private bool _scanned;

        public Form1()
        {
            this.InitializeComponent();

            _EEReadDelay = 10;
            _devicePort = 2424;
            // One IPv4 socket, created once, is shared by the scan and by the timer polling for
            // replies.
            _udp = new UdpClient(AddressFamily.InterNetwork);
        }

        private void TestTextBoxUDP_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            TestTextBoxUDP.Clear();
        }

        private void Form1_Activated(object sender, EventArgs e)
        {
            // The flag is set before scanning because Activated fires every time the form regains
            // focus; only the first activation scans.
            if (!_scanned)
            {
                _scanned = true;
                Module_Scan(null, null);
            }
        }

        private void Module_Scan(object sender, EventArgs e)
        {
            tsbSearch.Enabled = false;
            btnGPIOTestUDP.Enabled = false;
            cbGPIOPortUDP.Enabled = false;
            TestTextBoxUDP.Enabled = false;
            tsddModules.DropDownItems.Clear();
            tsddModules.Text = "No modules found";
            // The test controls stay disabled until a module is picked from the list.
            enableModuleItems(false);
            // Sending to a broadcast address needs this set first, or Send raises a
            // SocketException.
            _udp.EnableBroadcast = true;
            _deviceIP = IPAddress.Parse(Properties.Settings.Default.BroadcastAddress);  // Broadcast mode;
            IPEndPoint deviceEP = new IPEndPoint(_deviceIP, _devicePort);
            byte[] sendBytes = System.Text.Encoding.UTF8.GetBytes("IO24");

            try
            {
                // The port text is parsed here, so text that isn't a number throws and the catch
                // ends the scan with "No modules found". _devicePort keeps the parsed value for
                // Module_Select and the test.
                deviceEP.Port = _devicePort = int.Parse(tbDestinationPort.Text);
                _udp.Send(sendBytes, sendBytes.Length, deviceEP);  // Send request to detect IO24/48 modules
                waitForData(1000);  // once the request is issued, wait 1s for responses from devices.
            }
            catch
            {

            }

            // This runs on both paths, so the search button always comes back.
            tsbSearch.Enabled = true;
        }

        private void enableModuleItems(bool enabled)
        {
            btnGPIOTestUDP.Enabled = enabled;
            cbGPIOPortUDP.Enabled = enabled;
            TestTextBoxUDP.Enabled = enabled;
        }

        private void tsbExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private bool waitForData(double timeout)
        {
            // The timer is stopped so its Tick can't re-enter this loop. The loop busy-waits on
            // the UI thread until at least 4 bytes are queued or the timeout passes.
            tmrCheckAvailable.Stop();

            if (_udp == null) return false;
            bool dataReceived = false;
            DateTime now = DateTime.Now;
            while (!dataReceived && DateTime.Now < now.AddMilliseconds(timeout))
            {
                if (_udp != null && _udp.Available >= 4)
                {
                    processUDPdata();
                    dataReceived = true;
                }
            }

            tmrCheckAvailable.Start();
            return dataReceived;
        }

        private void tmrCheckAvailable_Tick(object sender, EventArgs e)
        {
            if (_udp == null) return;
            waitForData(10);
        }

        private void processUDPdata()
        {
            if (_udp != null)
            {
                // All queued datagrams are drained, so one call lists every module that answered.
                while (_udp.Available > 0)
                {
                    IPEndPoint remoteEP = new IPEndPoint(IPAddress.Broadcast, 0);
                    byte[] receiveBytes = _udp.Receive(ref remoteEP);
                    string remoteIP = remoteEP.Address.ToString();
                    string statusStr = System.Text.Encoding.UTF8.GetString(receiveBytes);

                    // Each reply shorter than the 4-byte "IO24" header adds 10 to _EEReadDelay.
                    if (receiveBytes.Length < 4)
                    {
                        _EEReadDelay += 10;  // If data format is weird,  delay reading the EEPROM longer.
                    }
                    else if (statusStr.Length > 4 && statusStr.Substring(0, 4) == "IO24")
                    {
                        // Reply layout: bytes 0-3 are "IO24", bytes 4-9 are the MAC shown as hex,
                        // and bytes 10-11 are the version, so 1 and 5 give "V1.5".
                        if (receiveBytes.Length > 4)
                        {
                            if (!_ReadingEE)
                            {
                                string newStatus = string.Format("{0} - MAC {1}:{2}:{3}:{4}:{5}:{6} V{7}.{8}", remoteIP, receiveBytes[4].ToString("X2"), receiveBytes[5].ToString("X2"),
                                    receiveBytes[6].ToString("X2"), receiveBytes[7].ToString("X2"), receiveBytes[8].ToString("X2"), receiveBytes[9].ToString("X2"), receiveBytes[10], receiveBytes[11]);
                                var menuItem = new ToolStripMenuItem(newStatus, null, Module_Select);
                                // The sender's address is kept as a string; Module_Select parses
                                // it back into an IPAddress.
                                menuItem.Tag = remoteEP.Address.ToString();
                                tsddModules.DropDownItems.Add(menuItem);
                                tsddModules.Text = string.Format("{0} modules found", tsddModules.DropDownItems.Count);
                            }
                        }

                        // An empty queue gets a 100 ms pause so later modules have time to answer
                        // before the loop checks Available again.
                        if (_udp.Available == 0) System.Threading.Thread.Sleep(100);
                    }
                }
            }
        }

        private void Module_Select(object sender, EventArgs e)
        {
            ToolStripMenuItem sel = (ToolStripMenuItem)sender;
            tsddModules.Text = sel.Text;
            enableModuleItems(true);
            lDeviceIP.Text = (String)sel.Tag;
            _deviceIP = IPAddress.Parse(lDeviceIP.Text);
            // The endpoint uses the port that was in effect at the last scan.
            _deviceEP = new IPEndPoint(_deviceIP, _devicePort);
            Application.DoEvents();
        }


        private void btnGPIOTestUDP_Click(object sender, System.EventArgs e)
        {
            // This is a separate socket, so the device's replies come back here and not to the
            // shared scan socket.
            UdpClient udp = new UdpClient();
            udp.Client.ReceiveTimeout = 1000;  // a reply that doesn't come in 1s fails the test instead of hanging the form
            IPEndPoint searchEP = new IPEndPoint(_deviceIP, _devicePort);
            byte[] sendBytes = new byte[16];
            byte[] receiveBytes = new byte[16];
            // 0x41, 0x42 and 0x43 are the ASCII letters A, B and C. Any other combo text keeps
            // Port A.
            byte port = 0x41;  //Port A

            if (cbGPIOPortUDP.Text == "Port A") port = 0x41;
            else if (cbGPIOPortUDP.Text == "Port B") port = 0x42;
            else if (cbGPIOPortUDP.Text == "Port C") port = 0x43;

            try
            {
                // Set the pins for port as an output pin
                sendBytes[0] = 0x21; //config pins
                sendBytes[1] = port;  //port A = 0x41
                sendBytes[2] = 0x64;  //value
                // The 16-byte buffer is reused and only the first count bytes are sent, so stale
                // tail bytes never go out.
                udp.Send(sendBytes, 3, searchEP);

                // Read status pin
                sendBytes[0] = port;  //?? path up
                sendBytes[1] = 0x99;  //?? path up
                udp.Send(sendBytes, 2, searchEP);

                Application.DoEvents();  //doesn't always notice the response from below without this
                sendBytes[0] = port;
                sendBytes[1] = 0x91;  //get status pin
                udp.Send(sendBytes, 2, searchEP);

                // Send a discrete output value (0x00) to Port A
                sendBytes[0] = 0x53; // Send Discrete Outputs starting at Port A
                sendBytes[1] = port;
                sendBytes[2] = 0x03; // Number of Ports to write
                sendBytes[3] = 0x42; // Output value
                sendBytes[4] = 0x00; // Output value
                sendBytes[5] = 0x00; // Output value

                udp.Send(sendBytes, 6, searchEP);
                // Each 6-byte write waits for one reply. Past the 1 s timeout, Receive throws a
                // SocketException, which the catch at the end handles.
                receiveBytes = udp.Receive(ref searchEP);

                // Clr ?? for host path up
                sendBytes[0] = port;
                sendBytes[1] = 0x99;
                udp.Send(sendBytes, 2, searchEP);

                // Clr status pin for host path down
                sendBytes[0] = port;
                sendBytes[1] = 0x91;
                udp.Send(sendBytes, 2, searchEP);

                // Send a discrete output value (0xFF) to Port A
                sendBytes[0] = 0x53; // Send Discrete Outputs starting at Port A
                sendBytes[1] = port;
                sendBytes[2] = 0x03; // Number of Ports to write
                sendBytes[3] = 0x42; // Output value
                sendBytes[4] = 0x01; // Output value
                sendBytes[5] = 0xFF; // Output value

                udp.Send(sendBytes, 6, searchEP);
                receiveBytes = udp.Receive(ref searchEP);

                // Clr ?? for host path up
                sendBytes[0] = port;
                sendBytes[1] = 0x99;
                udp.Send(sendBytes, 2, searchEP);

                // Clr status pin for host path down
                sendBytes[0] = port;
                sendBytes[1] = 0x91;
                udp.Send(sendBytes, 2, searchEP);

                // Send a discrete output value (0xAA) to Port A
                sendBytes[0] = 0x53; // Send Discrete Outputs starting at Port A
                sendBytes[1] = port;
                sendBytes[2] = 0x03; // Number of Ports to write
                sendBytes[3] = 0x42; // Output value
                sendBytes[4] = 0x12; // Output value
                sendBytes[5] = 0xAA; // Output value

                udp.Send(sendBytes, 6, searchEP);
                receiveBytes = udp.Receive(ref searchEP);


                // Clr ?? for host path up
                sendBytes[0] = port;
                sendBytes[1] = 0x99;
                udp.Send(sendBytes, 2, searchEP);

                TestTextBoxUDP.AppendText("U1 Port A 170 (0xAA) \r\n");

                // Clr status pin for host path down
                sendBytes[0] = port;
                sendBytes[1] = 0x91;
                udp.Send(sendBytes, 2, searchEP);

                // Read Port B, based on this being the loopback value
                sendBytes[0] = 0x53; // Send Discrete Outputs starting at Port A
                sendBytes[1] = port;
                sendBytes[2] = 0x03; // Number of Ports to write
                sendBytes[3] = 0x43;  //Port B
                sendBytes[4] = 0x13;
                sendBytes[5] = 0x00; // Output value
                udp.Send(sendBytes, 6, searchEP);
                receiveBytes = udp.Receive(ref searchEP);

                // Clr ?? for host path up
                sendBytes[0] = port;
                sendBytes[1] = 0x99;
                udp.Send(sendBytes, 2, searchEP);

                // The pass check compares byte 5 of the last reply with 0xAA, the value written
                // two steps earlier.
                byte value = receiveBytes[5];
                if (value == 0xAA)
                {
                    // The value prints in decimal, so 0xAA shows as 170.
                    TestTextBoxUDP.AppendText("Read U1 Port B " + value + "\r\n");
                    TestTextBoxUDP.AppendText("\r\nLoopback Passed \r\n");
                    TestTextBoxUDP.AppendText("\r\n");
                }
                else
                {
                    TestTextBoxUDP.AppendText("Read U1 Port B " + value + "\r\n");
                    TestTextBoxUDP.AppendText("\r\nLoopback Failed \r\n");
                    TestTextBoxUDP.AppendText("\r\n");
                }
            }
            catch (SocketException)  // the module didn't answer within the timeout
            {
                TestTextBoxUDP.AppendText("\r\nLoopback Failed \r\n");
                TestTextBoxUDP.AppendText("\r\n");
            }
        }
    }
}
