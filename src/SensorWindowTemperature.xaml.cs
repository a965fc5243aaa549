/*
 * A WPF window reads six temperature sensors through MsComms and plots each reading against the
 * seconds since the chart's first sample. Readings come from a button that reads the sensor chosen
 * in the combo box, or from a DispatcherTimer that polls all six. Both paths share
 * TemperatureChartStart and TemperatureChartEmpty, so the first accepted sample sets time zero and
 * Reset clears it. A BackgroundWorker can separately bind the typed UDP port and receive datagrams
 * until it is cancelled, switching the bind button's caption as it goes. Closing the window stops
 * both, closes the FTDI link and shows SelectAccessWindow again.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using System.Windows.Threading;
using System.Net.NetworkInformation;
using System.Xml.Serialization;
using System.Windows.Controls.Primitives;
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;

using Microsoft.Win32;
using System.Globalization; // NumberStyle

namespace BelvaRa
{
    public partial class SensorWindowTemperature : Window
    {
        private BackgroundWorker backgroundWorker1; // Background Worker for Udp Port Binding
        // Temperature Variables
        private DispatcherTimer TemperatureTimer = new DispatcherTimer();
        /// <summary>
        /// Wall-clock time of the first accepted sample since the last reset; every x value is
        /// measured in seconds after it, so that first point plots at 0.
        /// </summary>
        public DateTime TemperatureChartStart;
        /// <summary>
        /// True until a sample is plotted, and set back to true by Reset, which makes the next
        /// accepted sample restart time zero.
        /// </summary>
        public bool TemperatureChartEmpty = true;
        // Bind Variables
        private bool Listening;
        /// <summary>
        /// Running total of bytes received over UDP; the worker adds the size of each non-empty
        /// datagram.
        /// </summary>
        private int Received;
        /// <summary>
        /// Copied from the port box on the UI thread before the worker starts, so the worker can
        /// bind without touching any control.
        /// </summary>
        private int udpReceivePort;


        public SensorWindowTemperature()
        {
            InitializeComponent();

            // Initialize backgroundWorker1
            backgroundWorker1 = new BackgroundWorker();
            // CancelAsync needs this; with it false, CancelAsync throws InvalidOperationException
            // and the worker could not be stopped.
            backgroundWorker1.WorkerSupportsCancellation = true;
            backgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
            // Controls for Remote / Local Access
            textBoxTargetIp.IsEnabled = Common.RemoteAccess;
            textBoxUdpPort.IsEnabled = Common.RemoteAccess;
            buttonBind.IsEnabled = false;

            #region Temperature
            // The six series are in sensor order 0 to 5, matching the combo box and the parameter
            // names, because the handlers index this collection directly by sensor number.
            // LineSmoothness 0 draws straight segments between samples.
            TemperatureSeriesCollection = new SeriesCollection
            {
                new LineSeries
                {
                    Title = "Temp. Sensor 0",
                    Values = new ChartValues<ObservablePoint> { },
                    PointGeometry = DefaultGeometries.Circle,
                    PointGeometrySize=15,LineSmoothness = 0
                },
                new LineSeries
                {
                    Title = "Temp. Sensor 1",
                    Values = new ChartValues<ObservablePoint> { },
                    PointGeometry = DefaultGeometries.Triangle,
                    PointGeometrySize=15,LineSmoothness =0
                },
                new LineSeries
                {
                    Title = "Temp. Sensor 2",
                    Values = new ChartValues<ObservablePoint> { },
                    PointGeometry = DefaultGeometries.Cross,
                    PointGeometrySize=15,LineSmoothness = 0
                },
                new LineSeries
                {
                    Title = "Temp. Sensor 3",
                    Values = new ChartValues<ObservablePoint> { },
                    PointGeometry = DefaultGeometries.Diamond,
                    PointGeometrySize=15,LineSmoothness = 0
                },
                                new LineSeries
                {
                    Title = "Temp. Sensor 4",
                    Values = new ChartValues<ObservablePoint> { },
                    PointGeometry = DefaultGeometries.Square,
                    PointGeometrySize=15,LineSmoothness = 0
                },
                                                new LineSeries
                {
                    Title = "Temp. Sensor 5",
                    Values = new ChartValues<ObservablePoint> { },
                    PointGeometry = DefaultGeometries.Circle,
                    PointGeometrySize=15,LineSmoothness = 0
                }
            };

            // Initialize Timer
            TemperatureTimer.Tick += TemperatureTimer_Tick;

            // The window is its own DataContext so XAML bindings reach
            // TemperatureSeriesCollection; it is set after the collection exists, since the plain
            // property would not notify a later assignment.
            DataContext = this;
            #endregion
        }

        /// <summary>
        /// Auto-properties without change notification: the handlers add points to and clear this
        /// same collection instead of replacing it, so bound charts keep seeing it.
        /// </summary>
        public SeriesCollection TemperatureSeriesCollection { get; set; }
        public string[] TemperatureLabels { get; set; }
        public Func<double, string> TemperatureYFormatter { get; set; }


        /// <summary>
        /// CancelAsync only requests a stop, and the worker leaves its loop at its next check,
        /// within about the 500 ms receive timeout. Errors go to a message box and the window still
        /// closes, because e.Cancel is never set.
        /// </summary>
        private void windowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Stop the listener and the polling.
                if (Listening)
                    backgroundWorker1.CancelAsync();
                TemperatureTimer.Stop();

                // Close ftdichip.
                MsComms.CloseFtdi();

                // Reopen Main window
                SelectAccessWindow SelectAccessWindow = new SelectAccessWindow();
                SelectAccessWindow.Show();
            }
            catch (Exception exc)
            { MessageBox.Show(exc.Message, Constants.ExceptionOccurred); }
        }

        /// <summary>
        /// Fills the selector in the same 0 to 5 order as the chart series, so SelectedIndex is
        /// both the sensor number in the parameter name and the series index.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                comboBoxTemperatureSensor.Items.Add("Sensor 0");
                comboBoxTemperatureSensor.Items.Add("Sensor 1");
                comboBoxTemperatureSensor.Items.Add("Sensor 2");
                comboBoxTemperatureSensor.Items.Add("Sensor 3");
                comboBoxTemperatureSensor.Items.Add("Sensor 4");
                comboBoxTemperatureSensor.Items.Add("Sensor 5");
                // Selecting sensor 0 up front keeps SelectedIndex from being -1, which would make
                // the read handler ask for sensor -1 and index the series with -1.
                comboBoxTemperatureSensor.SelectedIndex = 0;

            }
            catch (Exception exc)
            { MessageBox.Show(exc.Message, Constants.ExceptionOccurred); }
        }

        #region Temp. Sensors
        /// <summary>
        /// Polls every sensor on each tick, plots each valid reading on its own series, and updates
        /// the label only for the selected sensor. In demo mode nothing is read. Failed requests,
        /// unparsable text and out-of-range values are skipped without a message, unlike the
        /// single-read button.
        /// </summary>
        private void TemperatureTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                String str = string.Empty;
                // One timestamp is taken before the loop, so all six points from a tick share the
                // same x value even though they are read one after another.
                var sampleTime = DateTime.Now;
                double TempValue;
                
                // In remote access the target is set from the text boxes on every tick, so edits
                // apply to the next poll. A non-numeric port throws here and is shown in a message
                // box, while the timer keeps ticking.
                if (Common.RemoteAccess) MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                if (!Common.DemoMode)
                {
                    for (int s = 0; s < 6; s++)
                    {
                        // The parameter name is built from the index, so s = 3 asks for
                        // SensorTemperature3Value; the returned text lands in str.
                        if (MsComms.GetParam("SensorTemperature" + s + "Value", ref str))
                        {
                            // With the invariant culture a dot is the decimal separator on any
                            // locale, so "23.5" always parses as 23.5.
                            if (Double.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out TempValue))
                            {
                                // Readings outside -200 to 500 are treated as bad data and are not
                                // plotted.
                                if (TempValue >= -200 && TempValue <= 500)
                                {
                                    if(s == comboBoxTemperatureSensor.SelectedIndex)
                                    {
                                       labelTemperature.Content = TempValue.ToString("0.0") + "°";
                                    }
                                    // The first accepted point since a reset fixes time zero,
                                    // whichever sensor or handler produced it.
                                    if (TemperatureChartEmpty)
                                    {
                                        TemperatureChartStart = sampleTime;
                                        TemperatureChartEmpty = false;
                                    }

                                    var Time = sampleTime.Subtract(TemperatureChartStart);
                                    // x is the seconds since time zero rounded to two decimals; a
                                    // sample 12.3467 s after the start plots at 12.35.
                                    TemperatureSeriesCollection[s].Values.Add(new ObservablePoint(Math.Round(Time.TotalSeconds, 2), TempValue));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            { MessageBox.Show(exc.Message, Constants.ExceptionOccurred); }

        }

        /// <summary>
        /// Reads only the sensor chosen in the combo box, shows the value in the label and adds it
        /// to that sensor's series. Every failure is reported: a failed request shows the returned
        /// text, and unparsable or out-of-range values show an invalid-value message.
        /// </summary>
        private void buttonReadTemperature_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                String str = string.Empty;
                // The combo box index is the sensor number, used both in the parameter name and as
                // the series index.
                int TempSensor = comboBoxTemperatureSensor.SelectedIndex;
                var sampleTime = DateTime.Now;
                double TempValue;

                if (Common.RemoteAccess) MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                if (!Common.DemoMode)
                {
                    if (MsComms.GetParam("SensorTemperature" + TempSensor + "Value", ref str))
                    {
                        if (Double.TryParse(str, NumberStyles.Any, CultureInfo.InvariantCulture, out TempValue))
                        {
                            if (TempValue >= -200 && TempValue <= 500)
                            {
                                labelTemperature.Content = TempValue.ToString("0.0") + "°";

                                if (TemperatureChartEmpty)
                                {
                                    TemperatureChartStart = sampleTime;
                                    TemperatureChartEmpty = false;
                                }

                                var Time = sampleTime.Subtract(TemperatureChartStart);
                                TemperatureSeriesCollection[TempSensor].Values.Add(new ObservablePoint(Math.Round(Time.TotalSeconds, 2), TempValue));
                            }
                            else
                            {
                                System.Windows.MessageBox.Show(Constants.InvalidValue, Constants.CommunicationError, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                            }
                        }
                        else
                        {
                            System.Windows.MessageBox.Show(Constants.InvalidValue, Constants.CommunicationError, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        // str is shown as GetParam left it, so the message includes whatever
                        // response came back.
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + str, Constants.CommunicationError,
                            MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception exc)
            { MessageBox.Show(exc.Message, Constants.ExceptionOccurred); }
        }

        /// <summary>
        /// The toggle's checked state drives the timer: checking it starts polling at the typed
        /// interval, and unchecking it stops polling.
        /// </summary>
        private void buttonReadTemperatureInterval_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (buttonReadTemperatureInterval.IsChecked == true)
                {
                    int Interval = 0;
                    // Only whole seconds are accepted, e.g. "2" gives 2 s. Text such as "0.5"
                    // fails to parse, and 0 would poll without pause, so the timer does not start
                    // even though the toggle stays checked.
                    if (Int32.TryParse(textBoxReadTemperatureInterval.Text, out Interval) && Interval != 0)
                    {
                        // The TimeSpan is in whole seconds, so "5" polls every 5 seconds.
                        TemperatureTimer.Interval = new TimeSpan(0, 0, Interval);
                        TemperatureTimer.Start();
                    }
                }
                else
                {
                    TemperatureTimer.Stop();
                }
            }
            catch (Exception exc)
            { MessageBox.Show(exc.Message, Constants.ExceptionOccurred); }
        }

        /// <summary>
        /// Empties all six series and marks the chart empty, so the next accepted sample becomes
        /// time zero again; a running timer keeps polling.
        /// </summary>
        private void buttonResetTemperature_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                for (int s = 0; s < 6; s++)
                {
                    TemperatureSeriesCollection[s].Values.Clear();
                }
                TemperatureChartEmpty = true;
            }
            
            catch (Exception exc)
            { MessageBox.Show(exc.Message, Constants.ExceptionOccurred); }
        }
        #endregion

        #region Communication
        /// <summary>
        /// Listening decides the action. While the worker runs, the click requests cancellation.
        /// Otherwise it copies the port, points MsComms at the typed IP and port, and starts the
        /// worker, which switches the caption itself.
        /// </summary>
        private void buttonBind_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Listening)
                { backgroundWorker1.CancelAsync(); }
                else
                {
                    // A non-numeric port throws here before the worker starts and is reported in
                    // the message box.
                    udpReceivePort = Convert.ToInt32(textBoxUdpPort.Text);
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));

                    backgroundWorker1.RunWorkerAsync();
                }
            }
            catch (Exception exc)
            { MessageBox.Show(exc.Message, Constants.ExceptionOccurred); }
        }

        // Background Worker to receive UDP packets until cancelled
        void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // The window's Dispatcher is captured so UI changes from this worker thread are
                // queued with BeginInvoke; WPF allows controls to be touched only from their own
                // thread.
                System.Windows.Threading.Dispatcher UIThread = Dispatcher;

                // Listening becomes true only once the worker is actually running.
                Listening = true;
                UIThread.BeginInvoke((Action)
                delegate()
                {
                    buttonBind.Content = "Unbind port";
                }
                );

                BackgroundWorker worker = sender as BackgroundWorker;

                // Bind udp port for receive
                using Socket sck = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                Byte[] receivedDataBuffer = new Byte[1024];
                // The 500 ms timeout makes ReceiveFrom return regularly so the loop can check
                // CancellationPending; on a quiet port a receive with no timeout would block and
                // cancelling would never end the loop.
                sck.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 500);

                // Binds to every local IPv4 address on the chosen port.
                IPEndPoint localEndPoint = new IPEndPoint(IPAddress.Any, udpReceivePort);
                sck.Bind(localEndPoint);
                // senderEndPoint starts as the local endpoint only to have a value of the right
                // type; ReceiveFrom overwrites it with each datagram's source.
                EndPoint senderEndPoint = localEndPoint;

                do
                {
                    // Receive all data
                    int sizeOfReceivedData = 0;

                    // A timeout throws a SocketException; swallowing it leaves the size at 0, so
                    // the pass does nothing and goes straight to the cancellation check.
                    try
                    {
                        sizeOfReceivedData = sck.ReceiveFrom(receivedDataBuffer, ref senderEndPoint);
                    }
                    catch (Exception) { }


                    if (sizeOfReceivedData > 0)
                    {
                        Received += sizeOfReceivedData;

                        // Only the filled part of the buffer is decoded, as ASCII.
                        String StrValue = System.Text.Encoding.ASCII.GetString(receivedDataBuffer, 0, sizeOfReceivedData);
                        UIThread.BeginInvoke((Action)
                        delegate()
                        {
                        }
                        );
                    }
                } while (!worker.CancellationPending);

                // The using declaration also disposes the socket when the method exits, including
                // when it leaves through the catch below.
                sck.Close();

                UIThread.BeginInvoke((Action)
                delegate()
                {
                    buttonBind.Content = "Bind port";
                }
                );
                // Listening is cleared only after the socket is closed, so the port is already
                // free when a click can bind again.
                Listening = false;
            }
            catch (Exception exc)
            {
                // The socket is already closed, and the button binds again.
                MessageBox.Show(exc.Message, Constants.ExceptionOccurred);
                // A Bind failure, such as the port already being in use, ends up here. The caption
                // was queued as Unbind port before binding, so it is switched back to Bind port
                // here.
                Dispatcher.BeginInvoke((Action)
                delegate()
                {
                    buttonBind.Content = "Bind port";
                }
                );
                Listening = false;
            }
        }

        #endregion
    }
}
