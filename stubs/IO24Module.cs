// Stand-in for an IO24 Ethernet I/O module, which these machines lack: one process is one module.
// Usage: mono IO24Module.exe <loopback address, e.g. 127.0.0.2> [UDP port, 2424 unless given]
// Answers "IO24" with "IO24" + MAC + firmware version, and each 'S' command with the bytes clocked
// back from the loopback test board (chip U1, U1 port B wired to U1 port A) that sits on host Port A.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace IO24Module
{
    static class Program
    {
        static readonly byte[] u1 = new byte[256];  // U1's registers
        static Socket own;

        static void Main(string[] args)
        {
            IPAddress address = IPAddress.Parse(args[0]);
            int port = args.Length > 1 ? int.Parse(args[1]) : 2424;
            u1[0x00] = u1[0x01] = 0xFF;  // both U1 ports are inputs after reset
            Socket any = Bind(IPAddress.Any, port);  // hears the broadcast
            own = Bind(address, port);  // hears datagrams to this module, and answers from its address
            new Thread(() => Serve(any, address)) { IsBackground = true }.Start();
            Serve(own, address);
        }

        static Socket Bind(IPAddress address, int port)
        {
            Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            socket.Bind(new IPEndPoint(address, port));
            return socket;
        }

        static void Serve(Socket socket, IPAddress address)
        {
            byte[] data = new byte[64];
            while (true)
            {
                EndPoint sender = new IPEndPoint(IPAddress.Any, 0);
                int length = socket.ReceiveFrom(data, ref sender);
                byte[] answer = Answer(data, length, address);
                if (answer != null) own.SendTo(answer, sender);
            }
        }

        static byte[] Answer(byte[] data, int length, IPAddress address)
        {
            if (length == 4 && System.Text.Encoding.ASCII.GetString(data, 0, 4) == "IO24")
            {
                byte[] ip = address.GetAddressBytes();
                return new byte[] { 0x49, 0x4F, 0x32, 0x34, 0x02, 0x00, ip[0], ip[1], ip[2], ip[3], 1, 0 };
            }
            if (length < 3 || data[0] != 0x53 || length < 3 + data[2]) return null;
            byte[] answer = new byte[3 + data[2]];
            Array.Copy(data, answer, answer.Length);
            if (data[1] != 0x41)  // nothing attached to this host port
            {
                for (int i = 3; i < answer.Length; i++) answer[i] = 0xFF;
            }
            else if (data[2] == 3)
            {
                byte register = data[4];
                if ((data[3] & 1) == 0) u1[register] = data[5];
                answer[5] = register == 0x13 ? (byte)(u1[0x12] & ~u1[0x00]) : u1[register];
            }
            return answer;
        }
    }
}
