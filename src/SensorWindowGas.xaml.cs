/*
 * Shows live readings from a temperature, a gas and a humidity sensor, each as a label and as a
 * LiveCharts line plotted against seconds since that chart's first point. Each sensor has its own
 * series collection, start time, empty flag and DispatcherTimer. A timer tick and a read button
 * both fetch the value by name through MsComms.GetParam, parse it with the invariant culture,
 * check its range and append a point, but only the button reports failures. With remote access on,
 * every read first points MsComms at the IP and port typed in the window. A BackgroundWorker can
 * separately bind a UDP port and count incoming bytes until it is cancelled by the bind button or
 * by closing the window.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;
using System.Net;
using System.Net.Sockets;
using System.Globalization;

namespace BelvaRa
{
    public partial class SensorWindowGas : Window
    {
        /// <summary>
        /// Set true and false only on the worker thread. The bind button and window closing read it
        /// to decide whether to request cancellation.
        /// </summary>
        private bool Listening;
        /// <summary>
        /// Running total of bytes taken in by the UDP listener. Nothing here resets it, so it keeps
        /// growing across bind and unbind cycles.
        /// </summary>
        private int Received;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        /// <summary>
        /// Copied from the port text box before the worker starts, because DoWork runs off the UI
        /// thread and reads this field instead of the control.
        /// </summary>
        private int udpReceivePort;

        /// <summary>
        /// Bound from XAML through the DataContext set in the constructor. It holds a single
        /// LineSeries, so index 0 is the only valid series index.
        /// </summary>
        public SeriesCollection TemperatureSeriesCollection { get; set; }
        public string[] TemperatureLabels { get; set; }
        public Func<double, string> TemperatureYFormatter { get; set; }
        /// <summary>
        /// Moment of the first plotted point, and each x value is seconds since it. It has meaning
        /// only while TemperatureChartEmpty is false.
        /// </summary>
        public DateTime TemperatureChartStart = new DateTime();
        /// <summary>
        /// True at start and again after a reset. The next reading then sets a new start time and
        /// is plotted at x = 0.
        /// </summary>
        public bool TemperatureChartEmpty = true;
        /// <summary>
        /// A DispatcherTimer raises Tick on the UI thread, so the tick handler can update labels
        /// and chart values directly.
        /// </summary>
        DispatcherTimer TemperatureTimer = new DispatcherTimer();

        public SeriesCollection GasSeriesCollection { get; set; }
        public string[] GasLabels { get; set; }
        public Func<double, string> GasYFormatter { get; set; }
        public DateTime GasChartStart = new DateTime();
        public bool GasChartEmpty = true;
        DispatcherTimer GasTimer = new DispatcherTimer();

        public SeriesCollection HumiditySeriesCollection { get; set; }
        public string[] HumidityLabels { get; set; }
        public Func<double, string> HumidityYFormatter { get; set; }
        public DateTime HumidityChartStart = new DateTime();
        public bool HumidityChartEmpty = true;
        DispatcherTimer HumidityTimer = new DispatcherTimer();

        public SensorWindowGas()
        {
            InitializeComponent();

            // Cancellation support lets the bind button and window closing ask the listener loop
            // to stop. Progress and completion events are not used.
            backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            backgroundWorker1.WorkerSupportsCancellation = true;
            backgroundWorker1.DoWork += backgroundWorker1_DoWork;

            // Target IP and port are editable only with remote access. buttonBind starts disabled,
            // and nothing in this class enables it.
            textBoxTargetIp.IsEnabled = Common.RemoteAccess;
            textBoxUdpPort.IsEnabled = Common.RemoteAccess;
            buttonBind.IsEnabled = false;

            // Points are ObservablePoint, so each carries its own x (elapsed seconds) rather than
            // an index. LineSmoothness 0 draws straight segments between readings.
            TemperatureSeriesCollection = new SeriesCollection
            {
                new LineSeries
                {
                    Title = "Temp. Sensor",
                    Values = new ChartValues<ObservablePoint>(),
                    PointGeometry = DefaultGeometries.Circle,
                    PointGeometrySize = 15,
                    LineSmoothness = 0
                }
            };

            // Tick handlers are attached once here. Later Start and Stop calls never add more
            // handlers, so one tick gives one read.
            TemperatureTimer.Tick += new EventHandler(TemperatureTimer_Tick);

            GasSeriesCollection = new SeriesCollection
            {
                new LineSeries
                {
                    Title = "Gas Sensor",
                    Values = new ChartValues<ObservablePoint>(),
                    PointGeometry = DefaultGeometries.Diamond,
                    PointGeometrySize = 15,
                    LineSmoothness = 0
                }
            };

            GasTimer.Tick += new EventHandler(GasTimer_Tick);

            HumiditySeriesCollection = new SeriesCollection
            {
                new LineSeries
                {
                    Title = "Humidity Sensor",
                    Values = new ChartValues<ObservablePoint>(),
                    PointGeometry = DefaultGeometries.Square,
                    PointGeometrySize = 15,
                    LineSmoothness = 0
                }
            };

            HumidityTimer.Tick += new EventHandler(HumidityTimer_Tick);

            // Makes the window its own binding source, so the XAML can reach the series collection
            // properties.
            this.DataContext = this;
        }

        private void windowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The listener and the polling stop with the window.
                if (Listening == true)
                    backgroundWorker1.CancelAsync();
                TemperatureTimer.Stop();
                GasTimer.Stop();
                HumidityTimer.Stop();
                // Closes the MsComms connection before the access selection window opens, so the
                // next window starts without it.
                MsComms.CloseFtdi();

                // A new SelectAccessWindow is shown each time this window closes, whatever path
                // led to the close.
                var selectAccessWindow = new SelectAccessWindow();
                selectAccessWindow.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Polls sensor 0 for the temperature chart. In demo mode it reads nothing and adds no
        /// point.
        /// </summary>
        private void TemperatureTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                string rcvString = string.Empty;
                DateTime now = DateTime.Now;

                // Convert.ToInt32 throws on port text that is not an integer. The catch shows it,
                // and since the timer keeps running, the same message can come back on every tick.
                if (Common.RemoteAccess)
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));

                if (Common.DemoMode == false)
                {
                    // The loop runs once, for sensor 0, building the parameter name
                    // "SensorTemperature0Value".
                    for (int i = 0; i < 1; i++)
                    {
                        // No reply, text that does not parse, or a value outside -200 to 500 each
                        // skips this reading with no message, unlike the read button.
                        if ((MsComms.GetParam("SensorTemperature" + i.ToString() + "Value", ref rcvString, false) == true)
                            && (Double.TryParse(rcvString, NumberStyles.Any, CultureInfo.InvariantCulture, out double temperature) == true)
                            && (temperature >= -200) && (temperature <= 500))
                        {
                            // A reading of 21.456 shows as "21.5°".
                            labelTemperature.Content = temperature.ToString("0.0") + "°";

                            if (TemperatureChartEmpty == true)
                            {
                                TemperatureChartStart = now;
                                TemperatureChartEmpty = false;
                            }
                            // A reading taken 12.3456 s after the start time is plotted at x =
                            // 12.35.
                            TimeSpan t = now.Subtract(TemperatureChartStart);
                            TemperatureSeriesCollection[i].Values.Add(new ObservablePoint(Math.Round(t.TotalSeconds, 2), temperature));

                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Works as a toggle. It stops a running listener, or else stores the port, sets the
        /// MsComms target and starts the worker.
        /// </summary>
        private void buttonBind_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // CancelAsync only sets a flag. The worker notices it within about the 500 ms
                // receive timeout, then restores the button text and clears Listening.
                if (Listening == true)
                    backgroundWorker1.CancelAsync();
                else
                {
                    // The port is parsed first. If the text is not a number this throws, and the
                    // worker is not started.
                    udpReceivePort = Convert.ToInt32(textBoxUdpPort.Text);
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                    // If the worker is still busy, for example after a second click before DoWork
                    // set Listening, RunWorkerAsync throws InvalidOperationException, and the
                    // catch reports it.
                    backgroundWorker1.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Same read path as the tick, but each kind of failure raises its own message box. In demo
        /// mode the click does nothing.
        /// </summary>
        private void buttonReadTemperature_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string rcvString = string.Empty;
                int sensorNumber = 0;
                DateTime now = DateTime.Now;

                if (Common.RemoteAccess)
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));

                if (Common.DemoMode == false)
                {
                    // If the request fails, the message also shows whatever text rcvString holds
                    // after the call.
                    if (MsComms.GetParam("SensorTemperature" + sensorNumber.ToString() + "Value", ref rcvString, false) == true)
                    {
                        if (Double.TryParse(rcvString, NumberStyles.Any, CultureInfo.InvariantCulture, out double temperature) == true)
                        {
                            // Same -200 to 500 limits as the timer path, so manual and polled
                            // points obey one rule.
                            if ((temperature >= -200) && (temperature <= 500))
                            {
                                labelTemperature.Content = temperature.ToString("0.0") + "°";

                                if (TemperatureChartEmpty == true)
                                {
                                    TemperatureChartStart = now;
                                    TemperatureChartEmpty = false;
                                }
                                TimeSpan t = now.Subtract(TemperatureChartStart);
                                TemperatureSeriesCollection[sensorNumber].Values.Add(new ObservablePoint(Math.Round(t.TotalSeconds, 2), temperature));
                            }
                            else
                                MessageBox.Show(Constants.InvalidValue, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                        else
                            MessageBox.Show(Constants.InvalidValue, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    else
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + rcvString, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonReadTemperatureInterval_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A checked toggle starts polling and an unchecked one stops it. A negative value
                // gives a negative TimeSpan, which the Interval setter rejects with an exception
                // that the catch shows.
                if (buttonReadTemperatureInterval.IsChecked == true)
                {
                    if (Int32.TryParse(textBoxReadTemperatureInterval.Text, out int interval) == true && interval != 0)
                    {
                        // The text is whole seconds, so "2" ticks every 2 s. If the text is not an
                        // integer or is 0, the timer is not started.
                        TemperatureTimer.Interval = new TimeSpan(0, 0, interval);
                        TemperatureTimer.Start();
                    }
                }
                else
                    TemperatureTimer.Stop();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Empties the chart. The label keeps its last reading.
        /// </summary>
        private void buttonResetTemperature_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Walks every series in the collection, though it holds only one.
                for (int i = 0; i < TemperatureSeriesCollection.Count; i++)
                {
                    TemperatureSeriesCollection[i].Values.Clear();
                }
                // Setting the flag makes the next point start a new time axis at x = 0 with a new
                // start time.
                TemperatureChartEmpty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Polls sensor 0 for the gas chart. Raw readings are accepted only in 0 to 65535.
        /// </summary>
        private void GasTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                string rcvString = string.Empty;
                DateTime now = DateTime.Now;

                if (Common.RemoteAccess)
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));

                if (Common.DemoMode == false)
                {
                    for (int i = 0; i < 1; i++)
                    {
                        // Any failed step drops the reading with no message, so a polling session
                        // does not stack up dialogs.
                        if ((MsComms.GetParam("SensorGas" + i.ToString() + "Value", ref rcvString, false) == true)
                              && (Double.TryParse(rcvString, NumberStyles.Any, CultureInfo.InvariantCulture, out double gas) == true)
                              && (gas >= 0) && (gas <= 65535))
                        {
                            // Scales the raw value to percent of 65535. For example, 32768 gives
                            // 50.0008, shown as "50.0%".
                            labelGas.Content = (gas * 100 / 65535).ToString("0.0") + "%";

                            if (GasChartEmpty == true)
                            {
                                GasChartStart = now;
                                GasChartEmpty = false;
                            }
                            TimeSpan t = now.Subtract(GasChartStart);
                            // The chart stores the same percentage as the label, not the raw
                            // count, so the two agree.
                            GasSeriesCollection[i].Values.Add(new ObservablePoint(Math.Round(t.TotalSeconds, 2), (gas * 100 / 65535)));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Manual gas read, with the same scaling as the tick and one message box for each kind of
        /// failure.
        /// </summary>
        private void buttonReadGas_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string rcvString = string.Empty;
                int sensorNumber = 0;
                DateTime now = DateTime.Now;

                if (Common.RemoteAccess)
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));

                if (Common.DemoMode == false)
                {
                    if (MsComms.GetParam("SensorGas" + sensorNumber.ToString() + "Value", ref rcvString, false) == true)
                    {
                        if (Double.TryParse(rcvString, NumberStyles.Any, CultureInfo.InvariantCulture, out double gas) == true)
                        {
                            if ((gas >= 0) && (gas <= 65535))
                            {
                                labelGas.Content = (gas * 100 / 65535).ToString("0.0") + "%";

                                if (GasChartEmpty == true)
                                {
                                    GasChartStart = now;
                                    GasChartEmpty = false;
                                }
                                TimeSpan t = now.Subtract(GasChartStart);
                                GasSeriesCollection[sensorNumber].Values.Add(new ObservablePoint(Math.Round(t.TotalSeconds, 2), (gas * 100 / 65535)));
                            }
                            else
                                MessageBox.Show(Constants.InvalidValue, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                        else
                            MessageBox.Show(Constants.InvalidValue, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    else
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + rcvString, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Same rules as the temperature interval. Whole seconds from the text, and no start on 0
        /// or text that is not a number.
        /// </summary>
        private void buttonReadGasInterval_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (buttonReadGasInterval.IsChecked == true)
                {
                    if (Int32.TryParse(textBoxReadGasInterval.Text, out int interval) == true && interval != 0)
                    {
                        GasTimer.Interval = new TimeSpan(0, 0, interval);
                        GasTimer.Start();
                    }
                }
                else
                    GasTimer.Stop();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonResetGas_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The fixed bound of 1 matches the one series in GasSeriesCollection. A second
                // series would not be cleared.
                for (int i = 0; i < 1; i++)
                {
                    GasSeriesCollection[i].Values.Clear();
                }
                GasChartEmpty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }


        /// <summary>
        /// Polls sensor 0 for humidity. Values from 0 to 100 are taken as a percentage as they are,
        /// with no scaling.
        /// </summary>
        private void HumidityTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                string rcvString = string.Empty;
                DateTime now = DateTime.Now;

                if (Common.RemoteAccess)
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));

                if (Common.DemoMode == false)
                {
                    for (int i = 0; i < 1; i++)
                    {
                        if ((MsComms.GetParam("SensorHumidity" + i.ToString() + "Value", ref rcvString, false) == true)
                              && (Double.TryParse(rcvString, NumberStyles.Any, CultureInfo.InvariantCulture, out double humidity) == true)
                              && (humidity >= 0) && (humidity <= 100))
                        {
                            // A reading of 45.25 shows as "45.3%".
                            labelHumidity.Content = humidity.ToString("0.0") + "%";

                            if (HumidityChartEmpty == true)
                            {
                                HumidityChartStart = now;
                                HumidityChartEmpty = false;
                            }
                            TimeSpan t = now.Subtract(HumidityChartStart);
                            HumiditySeriesCollection[i].Values.Add(new ObservablePoint(Math.Round(t.TotalSeconds, 2), humidity));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Manual humidity read. It uses the same 0 to 100 check as the tick but reports each
        /// failure.
        /// </summary>
        private void buttonReadHumidity_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string rcvString = string.Empty;
                int sensorNumber = 0;
                DateTime now = DateTime.Now;

                if (Common.RemoteAccess)
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));

                if (Common.DemoMode == false)
                {
                    if (MsComms.GetParam("SensorHumidity" + sensorNumber.ToString() + "Value", ref rcvString, false) == true)
                    {
                        if (Double.TryParse(rcvString, NumberStyles.Any, CultureInfo.InvariantCulture, out double humidity) == true)
                        {
                            if ((humidity >= 0) && (humidity <= 100))
                            {
                                labelHumidity.Content = humidity.ToString("0.0") + "%";

                                if (HumidityChartEmpty == true)
                                {
                                    HumidityChartStart = now;
                                    HumidityChartEmpty = false;
                                }
                                TimeSpan t = now.Subtract(HumidityChartStart);
                                HumiditySeriesCollection[sensorNumber].Values.Add(new ObservablePoint(Math.Round(t.TotalSeconds, 2), humidity));
                            }
                            else
                                MessageBox.Show(Constants.InvalidValue, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                        else
                            MessageBox.Show(Constants.InvalidValue, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                    else
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + rcvString, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Same start and stop rules as the other interval toggles, for the humidity timer.
        /// </summary>
        private void buttonReadHumidityInterval_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (buttonReadHumidityInterval.IsChecked == true)
                {
                    if (Int32.TryParse(textBoxReadHumidityInterval.Text, out int interval) == true && interval != 0)
                    {
                        HumidityTimer.Interval = new TimeSpan(0, 0, interval);
                        HumidityTimer.Start();
                    }
                }
                else
                    HumidityTimer.Stop();

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// The fixed bound of 1 matches the single humidity series. The flag reset restarts the
        /// time axis on the next point.
        /// </summary>
        private void buttonResetHumidity_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                for (int i = 0; i < 1; i++)
                {
                    HumiditySeriesCollection[i].Values.Clear();
                }
                HumidityChartEmpty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. It listens for UDP datagrams until cancellation is
        /// requested, and sends every UI change through the Dispatcher.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                // Captured once so the updates queued from this thread all go through the same
                // Dispatcher.
                var UIThread = this.Dispatcher;
                // Set on the worker thread, so Listening stays false from RunWorkerAsync until
                // this line runs.
                Listening = true;
                UIThread.BeginInvoke(new Action(() =>
                {
                    buttonBind.Content = "Unbind port";
                }));
                System.ComponentModel.BackgroundWorker worker = sender as System.ComponentModel.BackgroundWorker;
                using Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                // A datagram of up to 1024 bytes fits in one receive.
                byte[] receiveBuffer = new byte[1024];
                // With a 500 ms timeout, ReceiveFrom gives up regularly. The loop can then check
                // CancellationPending even when no data arrives.
                socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 500);
                // Listens on every local IPv4 address. If the port is already in use, Bind throws
                // and the outer catch runs.
                IPEndPoint localEndPoint = new IPEndPoint(IPAddress.Any, udpReceivePort);
                socket.Bind(localEndPoint);
                // ReceiveFrom replaces this with the sender's address. It starts as the local
                // endpoint only because the call needs a value.
                EndPoint receiveEndPoint = localEndPoint;

                do
                {
                    int len = 0;
                    try
                    {
                        // On a timeout, ReceiveFrom throws a SocketException. It is swallowed
                        // here, so len stays 0 and the loop simply checks for cancellation again.
                        len = socket.ReceiveFrom(receiveBuffer, ref receiveEndPoint);
                    }
                    catch { }

                    if (len > 0)
                    {
                        // Adds bytes, not datagrams. Two 10-byte packets raise the total by 20.
                        Received = Received + len;
                        // ASCII decoding turns any byte above 127 into a question mark.
                        string data = Encoding.ASCII.GetString(receiveBuffer, 0, len);


                        UIThread.BeginInvoke(new Action(() =>
                        {
                        }));
                    }
                }
                while (worker.CancellationPending == false);
                socket.Close();
                // The button text is restored through the Dispatcher, because this thread must not
                // touch WPF controls.
                UIThread.BeginInvoke(new Action(() =>
                {
                    buttonBind.Content = "Bind port";
                }));
                // Cleared last, so a click that comes in before this point still sees Listening as
                // true and only requests cancellation.
                Listening = false;
            }
            catch (Exception ex)
            {
                // The socket is already closed, and the button binds again.
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
                // Like the normal exit, this restores the button text on the UI thread and clears
                // Listening, so the next click starts a new worker.
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    buttonBind.Content = "Bind port";
                }));
                Listening = false;
            }
        }
    }
}
