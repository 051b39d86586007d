/*
 * Displays float values received over UDP on port 9090, one per TextBlock in ValuesGrid. The
 * constructor sets placeholder text, starts a version check and shows the local IPv4 address, then
 * starts a thread that reads datagrams and passes the newest one to the UI thread through the
 * Dispatcher. That thread runs until the window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.ComponentModel;
using System.Linq;
using System.Diagnostics;
using System.Globalization;

namespace SampleClient
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public const float VERSION = 1.0f;

        private UdpClient listenClient;
        private Thread thread;

        public MainWindow()
        {
            InitializeComponent();
            (ValuesGrid.Children[0] as TextBlock).Text = "Waiting for\r\nMotion Data...  ";
            (ValuesGrid.Children[3] as TextBlock).Text = "Make sure the\r\napp is running\r\non your phone!";
            (ValuesGrid.Children[6] as TextBlock).Text = "Make sure\r\nyour phone\r\nis connected\r\nto Wi-Fi!            ";
            VersionBlock.Text += VERSION.ToString("0.0");

            checkForUpdate();
            getLocalIp();

            listenClient = new UdpClient(9090);
            thread = new Thread(receivingLoop);
            thread.Start();
        }

        private void checkForUpdate()
        {
            var webClient = new WebClient();
            webClient.DownloadStringAsync(new Uri("http://www.motion-tools.example/MotionOverUDP.aspx?VersionCheck=MotionDataDisplayer"));
            webClient.DownloadStringCompleted += (s, e) =>
                {
                    try
                    {
                        // Invariant culture makes a reply like "1.1" parse the same on every
                        // locale; a reply that is not a number shows the error box below with the
                        // raw text.
                        float latestVersion = float.Parse(e.Result, CultureInfo.InvariantCulture);
                        if (latestVersion > VERSION)
                        {
                            MessageBoxResult res = System.Windows.MessageBox.Show("A newer version of this app is available!\r\nDo you want to open the downlaod page?",
                                "App Update", MessageBoxButton.YesNo);
                            if (res == MessageBoxResult.Yes)
                            {
                                Process.Start("http://www.motion-tools.example/MotionOverUDP.aspx");
                            }
                        }
                    }
                    catch (FormatException)
                    {
                        System.Windows.MessageBox.Show("An Error happened when trying to check for App Updates!\r\n" + e.Result, "App Update");
                    }
                    catch { }
                };
        }

        private void getLocalIp()
        {
            var ips = Dns.GetHostAddresses(Dns.GetHostName());
            var ip = ips.First(ip1 => ip1.AddressFamily == AddressFamily.InterNetwork); // AddressFamily.InterNetwork is IPv4
            // Appends the first IPv4 address of this host.
            IpBlock.Text += ip;
        }

        private void receivingLoop()
        {
            while (true)
            {
                if (listenClient.Available == 0)
                {
                    Thread.Sleep(0);
                }
                else
                {
                    byte[] receivedData = null;
                    // Empties the queue and keeps only the last datagram, so older queued values
                    // are never shown.
                    while (listenClient.Available > 0)
                    {
                        var remoteEndPoint = new IPEndPoint(IPAddress.Any, 0);
                        receivedData = listenClient.Receive(ref remoteEndPoint);
                    }

                    this.Dispatcher.Invoke(() =>
                    {
                        // Each cell needs four bytes; a shorter packet is ignored and the grid
                        // keeps its previous text.
                        if (receivedData == null || receivedData.Length < ValuesGrid.Children.Count * 4)
                            return;
                        for (int i = 0; i < ValuesGrid.Children.Count; i++)
                        {
                            var tb = ValuesGrid.Children[i] as TextBlock;
                            // Cell i reads bytes i*4 to i*4+3, so cell 2 uses bytes 8 to 11.
                            tb.Text = BitConverter.ToSingle(receivedData, i * 4).ToString("0.00");
                            // "1.50" becomes "+1.50", matching the five characters of "-1.50";
                            // "12.50" already has five and is left alone.
                            if (tb.Text.Length == 4)
                                tb.Text = '+' + tb.Text;
                        }
                    });
                }
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // The loop never exits and the thread is not a background thread, so it must be
            // stopped here for the process to end.
            thread.Abort();
        }
    }
}
