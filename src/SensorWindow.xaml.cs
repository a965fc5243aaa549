/*
 * Reads temperature (two sensors), pressure and humidity values through MsComms, either once per
 * button click or repeatedly on a DispatcherTimer for each quantity, and plots each accepted value
 * on a LiveCharts line series. The X value of each point is the number of seconds since that
 * chart's first accepted point. Every read follows the same path: when Common.RemoteAccess is set,
 * it calls MsComms.SetTarget with the IP and port from the text boxes, then asks GetParam for a
 * named parameter, parses the reply with the invariant culture, and range-checks it before
 * updating the label and the series. Each chart keeps its own start time and an empty flag, and
 * its Reset button clears both. A BackgroundWorker binds a UDP port and receives datagrams until
 * it is cancelled, and the Listening flag tells the bind button whether to start or cancel it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.ComponentModel;
using System.Globalization;
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;

namespace BelvaRa
{
    public partial class SensorWindow : Window
    {
        /// <summary>
        /// The series and timers are built before DataContext is assigned at the end. These
        /// properties raise no change notification, so the XAML bindings only see the filled
        /// collections because DataContext is set last.
        /// </summary>
        public SensorWindow()
        {
            InitializeComponent();

            // Cancellation is the only way the receive loop in backgroundWorker1_DoWork ends. No
            // ProgressChanged or RunWorkerCompleted handler is attached, so the worker reports
            // back through Dispatcher.BeginInvoke and the Listening field.
            backgroundWorker1 = new BackgroundWorker();
            backgroundWorker1.WorkerSupportsCancellation = true;
            backgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);

            // The target IP and port boxes can only be edited in remote access mode. Every read
            // still passes their text to SetTarget whenever RemoteAccess is set.
            textBoxTargetIp.IsEnabled = Common.RemoteAccess;
            textBoxUdpPort.IsEnabled = Common.RemoteAccess;
            buttonBind.IsEnabled = false;

            // The series index equals the sensor number. Series 0 receives
            // "SensorTemperature0Value" and series 1 receives "SensorTemperature1Value", because
            // both temperature readers index this collection with the sensor number. A
            // LineSmoothness of 0 draws straight segments between points.
            TemperatureSeriesCollection = new SeriesCollection
            {
                new LineSeries
                {
                    Title = "Temp. Sensor 0",
                    Values = new ChartValues<ObservablePoint>(),
                    PointGeometry = DefaultGeometries.Circle,
                    PointGeometrySize = 15,
                    LineSmoothness = 0
                },
                new LineSeries
                {
                    Title = "Temp. Sensor 1",
                    Values = new ChartValues<ObservablePoint>(),
                    PointGeometry = DefaultGeometries.Triangle,
                    PointGeometrySize = 15,
                    LineSmoothness = 0
                }
            };
            // Each Tick handler is attached once, here. The interval buttons only change Interval
            // and call Start or Stop, so toggling them repeatedly never adds duplicate handlers.
            TemperatureTimer.Tick += TemperatureTimer_Tick;

            // This collection has a single series, and the pressure code only ever indexes it with
            // 0.
            PressureSeriesCollection = new SeriesCollection
            {
                new LineSeries
                {
                    Title = "Pressure Sensor",
                    Values = new ChartValues<ObservablePoint>(),
                    PointGeometry = DefaultGeometries.Diamond,
                    PointGeometrySize = 15,
                    LineSmoothness = 0
                }
            };
            PressureTimer.Tick += PressureTimer_Tick;

            // This collection has a single series, and the humidity code only ever indexes it with
            // 0.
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
            HumidityTimer.Tick += HumidityTimer_Tick;

            // With this window as its own DataContext, the chart bindings resolve to the
            // SeriesCollection properties declared below.
            DataContext = this;
        }

        /// <summary>
        /// CancelAsync only requests a stop. The worker leaves its loop at the next
        /// CancellationPending check, which comes within about the 500 ms receive timeout, so the
        /// UDP port can stay bound briefly after the window is gone.
        /// </summary>
        private void windowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The listener and the polling stop with the window. CloseFtdi runs before the
                // next window opens, so that window starts without this window's connection still
                // held.
                if (Listening)
                    backgroundWorker1.CancelAsync();
                TemperatureTimer.Stop();
                PressureTimer.Stop();
                HumidityTimer.Stop();
                MsComms.CloseFtdi();

                // If any earlier step throws, the catch skips these lines, so SelectAccessWindow
                // is opened only when every shutdown step succeeds.
                SelectAccessWindow selectAccessWindow = new SelectAccessWindow();
                selectAccessWindow.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// The item order must match the parameter and series numbering: item 0 reads
        /// "SensorTemperature0Value" into series 0. Selecting index 0 gives
        /// buttonReadTemperature_Click a valid sensor index. With -1 it would request
        /// "SensorTemperature-1Value", and indexing series -1 would throw.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                comboBoxTemperatureSensor.Items.Add("Sensor 0");
                comboBoxTemperatureSensor.Items.Add("Sensor 1");
                comboBoxTemperatureSensor.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        public SeriesCollection TemperatureSeriesCollection { get; set; }
        public string[] TemperatureLabels { get; set; }
        public Func<double, string> TemperatureYFormatter { get; set; }
        /// <summary>
        /// A DispatcherTimer ticks on the UI thread, so the Tick handler can set labels and series
        /// directly. The time GetParam takes is spent on that thread.
        /// </summary>
        private DispatcherTimer TemperatureTimer = new DispatcherTimer();
        /// <summary>
        /// This is the time origin of the temperature X axis. The first accepted reading after
        /// construction or after a reset sets it, and both temperature series share it.
        /// </summary>
        public DateTime TemperatureChartStart;

        public SeriesCollection PressureSeriesCollection { get; set; }
        public string[] PressureLabels { get; set; }
        public Func<double, string> PressureYFormatter { get; set; }
        private DispatcherTimer PressureTimer = new DispatcherTimer();
        public DateTime PressureChartStart;

        public SeriesCollection HumiditySeriesCollection { get; set; }
        public string[] HumidityLabels { get; set; }
        public Func<double, string> HumidityYFormatter { get; set; }
        private DispatcherTimer HumidityTimer = new DispatcherTimer();
        public DateTime HumidityChartStart;

        /// <summary>
        /// True means the next accepted reading of that chart becomes its time origin. The readers
        /// set the flag to false at that point, and the Reset buttons set it back to true after
        /// clearing the series.
        /// </summary>
        public bool TemperatureChartEmpty = true;
        public bool PressureChartEmpty = true;
        public bool HumidityChartEmpty = true;

        /// <summary>
        /// Polls both temperature sensors on each tick and adds every in-range value to its own
        /// series. The label shows only the sensor selected in the combo box. Failed requests,
        /// unparsable replies and out-of-range values are skipped without a dialog, so a failing
        /// sensor does not open a message box on every tick.
        /// </summary>
        private void TemperatureTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                int i, iFirst, iLast;
                string sResult = String.Empty;
                // The time is captured once before the loop, so both sensors' points from one tick
                // get the same X. For example, with a start at 10:00:00.000 and a tick at
                // 10:00:05.127, both points land at X = 5.13.
                DateTime momentNow = DateTime.Now;
                double temperatureValue = 0;
                {
                    // If the port box text is not an integer, Convert.ToInt32 throws, and the
                    // catch shows a dialog on that tick.
                    if (Common.RemoteAccess)
                        MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));

                    if (!Common.DemoMode)
                    {
                        iFirst = 0;
                        iLast = 1;
                        for (i = iFirst; i <= iLast; i++)
                        {
                            temperatureValue = 0;
                            // The && short-circuits, so TryParse runs only when GetParam returns
                            // true.
                            if (MsComms.GetParam("SensorTemperature" + i.ToString() + "Value", ref sResult, false) &&
                                Double.TryParse(sResult, NumberStyles.Any, CultureInfo.InvariantCulture, out temperatureValue))
                            {
                                // The bounds are inclusive: -200 and 500 are accepted, and 500.1
                                // is dropped silently.
                                if (temperatureValue >= -200 && temperatureValue <= 500)
                                {
                                    if (i == comboBoxTemperatureSensor.SelectedIndex)
                                        labelTemperature.Content = temperatureValue.ToString("0.0") + "°";

                                    if (TemperatureChartEmpty)
                                    {
                                        TemperatureChartStart = momentNow;
                                        TemperatureChartEmpty = false;
                                    }
                                    TimeSpan timeSpan = momentNow.Subtract(TemperatureChartStart);
                                    // The elapsed time is rounded to two decimals, so 5.1274 s
                                    // becomes X = 5.13.
                                    TemperatureSeriesCollection[i].Values.Add(new ObservablePoint(Math.Round(timeSpan.TotalSeconds, 2), temperatureValue));
                                }
                            }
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
        /// Toggles the listener. While Listening is true, a click only requests cancellation, and
        /// the button text returns to "Bind port" when the worker leaves its loop. Otherwise the
        /// port box supplies both the local receive port and the SetTarget port.
        /// </summary>
        private void buttonBind_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Listening)
                {
                    backgroundWorker1.CancelAsync();
                }
                else
                {
                    // The port is stored before RunWorkerAsync because DoWork reads udpReceivePort
                    // when it binds.
                    udpReceivePort = Convert.ToInt32(textBoxUdpPort.Text);
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                    // If the worker is still busy, for example after a second click before
                    // Listening became true, RunWorkerAsync throws InvalidOperationException and
                    // the catch reports it.
                    backgroundWorker1.RunWorkerAsync();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// The worker thread writes Listening and the UI thread reads it. It is true from the start
        /// of DoWork until the loop ends or binding fails.
        /// </summary>
        Boolean Listening;
        /// <summary>
        /// Holds the total number of bytes received over all datagrams. Only the worker adds to it,
        /// and nothing here resets it.
        /// </summary>
        int Received;
        BackgroundWorker backgroundWorker1;

        /// <summary>
        /// Reads only the sensor selected in the combo box, once. Unlike the timer, it reports
        /// every failure: a false return from GetParam shows the returned response text, while a
        /// parse failure or an out-of-range value shows InvalidValue. It uses the same start time
        /// and empty flag as the timer, so manual and timed points share one time axis.
        /// </summary>
        private void buttonReadTemperature_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string sResult = String.Empty;
                int i;
                double temperatureValue = 0;
                DateTime momentNow = DateTime.Now;
                i = comboBoxTemperatureSensor.SelectedIndex;
                if (Common.RemoteAccess)
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));

                if (!Common.DemoMode)
                {
                    if (MsComms.GetParam("SensorTemperature" + i.ToString() + "Value", ref sResult, false))
                    {
                        if (Double.TryParse(sResult, NumberStyles.Any, CultureInfo.InvariantCulture, out temperatureValue))
                        {
                            if (temperatureValue >= -200 && temperatureValue <= 500)
                            {
                                labelTemperature.Content = temperatureValue.ToString("0.0") + "°";

                                if (TemperatureChartEmpty)
                                {
                                    TemperatureChartStart = momentNow;
                                    TemperatureChartEmpty = false;
                                }
                                TimeSpan timeSpan = momentNow.Subtract(TemperatureChartStart);
                                TemperatureSeriesCollection[i].Values.Add(new ObservablePoint(Math.Round(timeSpan.TotalSeconds, 2), temperatureValue));
                            }
                            else
                            {
                                MessageBox.Show(Constants.InvalidValue, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                        }
                        else
                        {
                            MessageBox.Show(Constants.InvalidValue, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    }
                    else
                    {
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + sResult, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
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
                // IsChecked is a bool?, so comparing it to true treats null (indeterminate) as
                // unchecked, which stops the timer.
                if (buttonReadTemperatureInterval.IsChecked == true)
                {
                    int valueMilliseconds;
                    if (Int32.TryParse(textBoxReadTemperatureInterval.Text, out valueMilliseconds) && valueMilliseconds != 0)
                    {
                        // TimeSpan(hours, minutes, seconds) is used here, so the text is read as
                        // whole seconds, which matches the "s" label beside the box. An entry of 5
                        // fires the timer every 5 s. If the text doesn't parse or is 0, the timer
                        // is not started and the toggle stays checked. A negative value makes the
                        // Interval setter throw, and the catch below reports it.
                        TemperatureTimer.Interval = new TimeSpan(0, 0, valueMilliseconds);
                        TemperatureTimer.Start();
                    }
                }
                else
                {
                    TemperatureTimer.Stop();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Clears both temperature series and sets the empty flag, so the next accepted reading
        /// starts again at X = 0. A running timer keeps polling. The loop bound of 1 matches the
        /// two series built in the constructor.
        /// </summary>
        private void buttonResetTemperature_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int i;
                for (i = 0; i <= 1; i++)
                    TemperatureSeriesCollection[i].Values.Clear();
                TemperatureChartEmpty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Follows the same pattern as TemperatureTimer_Tick for the single pressure sensor 0. The
        /// range check is part of the if condition: 0 to 1,000,000 inclusive. The label is always
        /// updated because there is no sensor selector.
        /// </summary>
        private void PressureTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                int i, iFirst, iLast;
                string sResult = String.Empty;
                DateTime momentNow = DateTime.Now;
                double pressureValue = 0;
                {
                    if (Common.RemoteAccess)
                        MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));

                    if (!Common.DemoMode)
                    {
                        iFirst = 0;
                        iLast = 0;
                        for (i = iFirst; i <= iLast; i++)
                        {
                            pressureValue = 0;
                            if (MsComms.GetParam("SensorPressure" + i.ToString() + "Value", ref sResult, false) && 
                                Double.TryParse(sResult, NumberStyles.Any, CultureInfo.InvariantCulture, out pressureValue) && 
                                pressureValue >= 0 && pressureValue <= 1000000)
                            {
                                labelPressure.Content = pressureValue.ToString("0.0") + "Pa";

                                if (PressureChartEmpty)
                                {
                                    PressureChartStart = momentNow;
                                    PressureChartEmpty = false;
                                }
                                TimeSpan timeSpan = momentNow.Subtract(PressureChartStart);
                                PressureSeriesCollection[i].Values.Add(new ObservablePoint(Math.Round(timeSpan.TotalSeconds, 2), pressureValue));
                            }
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
        /// A one-shot read of pressure sensor 0 with the same three kinds of failure dialog as
        /// buttonReadTemperature_Click. An accepted value shares its time axis with
        /// PressureTimer_Tick.
        /// </summary>
        private void buttonReadPressure_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string sResult = String.Empty;
                int i;
                double pressureValue = 0;
                DateTime momentNow = DateTime.Now;
                i = 0;
                if (Common.RemoteAccess)
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));

                if (!Common.DemoMode)
                {
                    if (MsComms.GetParam("SensorPressure" + i.ToString() + "Value", ref sResult, false))
                    {
                        if (Double.TryParse(sResult, NumberStyles.Any, CultureInfo.InvariantCulture, out pressureValue))
                        {
                            // Negative values and anything above 1,000,000 get the InvalidValue
                            // dialog.
                            if (pressureValue >= 0 && pressureValue <= 1000000)
                            {
                                labelPressure.Content = pressureValue.ToString("0.0") + "Pa";

                                if (PressureChartEmpty)
                                {
                                    PressureChartStart = momentNow;
                                    PressureChartEmpty = false;
                                }
                                TimeSpan timeSpan = momentNow.Subtract(PressureChartStart);
                                PressureSeriesCollection[i].Values.Add(new ObservablePoint(Math.Round(timeSpan.TotalSeconds, 2), pressureValue));
                            }
                            else
                            {
                                MessageBox.Show(Constants.InvalidValue, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                        }
                        else
                        {
                            MessageBox.Show(Constants.InvalidValue, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    }
                    else
                    {
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + sResult, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Reads the interval as whole seconds in the same way as the temperature toggle: an entry
        /// of 2 polls every 2 s, and an entry of 0 or unparsable text leaves the timer stopped.
        /// </summary>
        private void buttonReadPressureInterval_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (buttonReadPressureInterval.IsChecked == true)
                {
                    int valueMilliseconds;
                    if (Int32.TryParse(textBoxReadPressureInterval.Text, out valueMilliseconds) && valueMilliseconds != 0)
                    {
                        PressureTimer.Interval = new TimeSpan(0, 0, valueMilliseconds);
                        PressureTimer.Start();
                    }
                }
                else
                {
                    PressureTimer.Stop();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Clears the one pressure series and sets the empty flag, so the next accepted pressure
        /// reading becomes X = 0.
        /// </summary>
        private void buttonResetPressure_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int i;
                for (i = 0; i <= 0; i++)
                    PressureSeriesCollection[i].Values.Clear();
                PressureChartEmpty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Polls humidity sensor 0 in the same way as the pressure timer. It accepts 0 to 100
        /// inclusive and shows the value with a percent sign. Rejected or failed reads are skipped
        /// silently.
        /// </summary>
        private void HumidityTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                int i, iFirst, iLast;
                string sResult = String.Empty;
                DateTime momentNow = DateTime.Now;
                double humidityValue = 0;
                {
                    if (Common.RemoteAccess)
                        MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));

                    if (!Common.DemoMode)
                    {
                        iFirst = 0;
                        iLast = 0;
                        for (i = iFirst; i <= iLast; i++)
                        {
                            humidityValue = 0;
                            if (MsComms.GetParam("SensorHumidity" + i.ToString() + "Value", ref sResult, false) &&
                                Double.TryParse(sResult, NumberStyles.Any, CultureInfo.InvariantCulture, out humidityValue) &&
                                humidityValue >= 0 && humidityValue <= 100)
                            {
                                labelHumidity.Content = humidityValue.ToString("0.0") + "%";

                                if (HumidityChartEmpty)
                                {
                                    HumidityChartStart = momentNow;
                                    HumidityChartEmpty = false;
                                }
                                TimeSpan timeSpan = momentNow.Subtract(HumidityChartStart);
                                HumiditySeriesCollection[i].Values.Add(new ObservablePoint(Math.Round(timeSpan.TotalSeconds, 2), humidityValue));
                            }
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
        /// A one-shot read of humidity sensor 0. A false GetParam return shows the response text,
        /// and a parse failure or a value outside 0 to 100 shows InvalidValue.
        /// </summary>
        private void buttonReadHumidity_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string sResult = String.Empty;
                int i;
                double humidityValue = 0;
                DateTime momentNow = DateTime.Now;
                i = 0;
                if (Common.RemoteAccess)
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));

                if (!Common.DemoMode)
                {
                    if (MsComms.GetParam("SensorHumidity" + i.ToString() + "Value", ref sResult, false))
                    {
                        if (Double.TryParse(sResult, NumberStyles.Any, CultureInfo.InvariantCulture, out humidityValue))
                        {
                            // For example, 100 is accepted and 100.5 brings up the InvalidValue
                            // dialog.
                            if (humidityValue >= 0 && humidityValue <= 100)
                            {
                                labelHumidity.Content = humidityValue.ToString("0.0") + "%";

                                if (HumidityChartEmpty)
                                {
                                    HumidityChartStart = momentNow;
                                    HumidityChartEmpty = false;
                                }
                                TimeSpan timeSpan = momentNow.Subtract(HumidityChartStart);
                                HumiditySeriesCollection[i].Values.Add(new ObservablePoint(Math.Round(timeSpan.TotalSeconds, 2), humidityValue));
                            }
                            else
                            {
                                MessageBox.Show(Constants.InvalidValue, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                        }
                        else
                        {
                            MessageBox.Show(Constants.InvalidValue, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    }
                    else
                    {
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + sResult, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Interprets the box as whole seconds, the same way as the other two interval toggles.
        /// Unchecking the button stops the timer but keeps its last Interval.
        /// </summary>
        private void buttonReadHumidityInterval_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (buttonReadHumidityInterval.IsChecked == true)
                {
                    int valueMilliseconds;
                    if (Int32.TryParse(textBoxReadHumidityInterval.Text, out valueMilliseconds) && valueMilliseconds != 0)
                    {
                        HumidityTimer.Interval = new TimeSpan(0, 0, valueMilliseconds);
                        HumidityTimer.Start();
                    }
                }
                else
                {
                    HumidityTimer.Stop();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Clears the humidity series and sets the empty flag, so the next accepted reading
        /// restarts the X axis at 0.
        /// </summary>
        private void buttonResetHumidity_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int i;
                for (i = 0; i <= 0; i++)
                    HumiditySeriesCollection[i].Values.Clear();
                HumidityChartEmpty = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread, so it changes controls only through
        /// Dispatcher.BeginInvoke. It binds a UDP socket on udpReceivePort and receives into a
        /// buffer until CancelAsync is requested. Each datagram is counted in Received and decoded.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                this.Dispatcher.BeginInvoke(new Action(() => { buttonBind.Content = "Unbind port"; }));
                Listening = true;

                BackgroundWorker worker = sender as BackgroundWorker;

                // "using var" disposes the socket when control leaves the try block, and that
                // includes the case where Bind throws.
                using var myUdpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                // Each receive stores at most 1024 bytes.
                byte[] bytes = new byte[1024];
                // With no data, ReceiveFrom throws after 500 ms. This lets the loop check
                // CancellationPending at least twice a second; without the timeout, a cancel would
                // wait until the next datagram arrived.
                myUdpSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 500);

                // IPAddress.Any binds the port on every local IPv4 interface. If the port is
                // already in use, Bind throws and the outer catch reports it and resets the button.
                var endPointAny = new IPEndPoint(IPAddress.Any, udpReceivePort);
                myUdpSocket.Bind(endPointAny);
                // This starts as the bound endpoint, and each ReceiveFrom overwrites it with the
                // sender's address.
                EndPoint remoteEndPoint = endPointAny;

                do
                {
                    int NoOfBytes = 0;
                    // The empty catch absorbs the timeout and any other receive error. NoOfBytes
                    // stays 0, so the loop simply checks for cancellation and tries again.
                    try { NoOfBytes = myUdpSocket.ReceiveFrom(bytes, ref remoteEndPoint); }
                    catch { }
                    
                    if (NoOfBytes > 0)
                    {
                        Received += NoOfBytes;
                        // The ASCII decoder replaces any byte above 127 with '?'.
                        String sResult = ASCIIEncoding.ASCII.GetString(bytes, 0, NoOfBytes);
                        this.Dispatcher.BeginInvoke(new Action(() => { }));
                    }

                } while (worker.CancellationPending == false);

                // The socket is closed before Listening is cleared, so the port is released by the
                // time a new bind click can start the worker again.
                myUdpSocket.Close();
                this.Dispatcher.BeginInvoke(new Action(() => { buttonBind.Content = "Bind port"; }));
                Listening = false;
            }
            catch (Exception ex)
            {
                // The socket is already closed, and the button binds again.
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
                this.Dispatcher.BeginInvoke(new Action(() => { buttonBind.Content = "Bind port"; }));
                // Resetting Listening here makes the next click on buttonBind start the worker
                // instead of cancelling it.
                Listening = false;
            }
        }

        /// <summary>
        /// buttonBind_Click sets this port, and backgroundWorker1_DoWork binds to it.
        /// </summary>
        int udpReceivePort;

    }

}
