// Stand-in for the phone app: sends the numbers given on the command line to UDP port 9090
// of this machine as one datagram of 4-byte floats, the way the program reads them.
using System;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;

namespace Phone
{
    class Program
    {
        static void Main(string[] args)
        {
            // One float per grid cell, in the machine's byte order, cell i at bytes i*4 to i*4+3.
            byte[] data = args.SelectMany(arg => BitConverter.GetBytes(float.Parse(arg, CultureInfo.InvariantCulture))).ToArray();
            using (var client = new UdpClient())
            {
                client.Send(data, data.Length, "127.0.0.1", 9090);
            }
        }
    }
}
