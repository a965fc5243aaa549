/*
 * Lets the user choose local or remote access and then opens the next window, picked from the
 * shared flags in Common. Each button handler sets Common.RemoteAccess, shows exactly one
 * follow-on window, calls MsComms.CloseFtdi, and closes this window. Closing this window any other
 * way runs windowClosing, which opens SelectAccessWindow instead. Any exception in a handler is
 * shown in a message box rather than rethrown.
 */
using System;
using System.Windows;
using System.ComponentModel;

namespace BelvaRa
{
    public partial class SelectLocalRemoteWindow : Window
    {
        public SelectLocalRemoteWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Runs when the window is closed without a choice being made: it calls MsComms.CloseFtdi
        /// and returns the user to SelectAccessWindow.
        /// </summary>
        private void windowClosing(object sender, CancelEventArgs e)
        {
            try
            {
                MsComms.CloseFtdi();

                SelectAccessWindow window = new SelectAccessWindow();
                window.Show();
            }
            catch (Exception exception) { MessageBox.Show(exception.Message, Constants.ExceptionOccurred); }
        }

        private void LocalButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The flag is set before the next window is created, so that window sees local
                // access from the start.
                Common.RemoteAccess = false;

                // There are four cases: with AccessFlash, demo mode opens AccessFlashWindow and a
                // real run opens ConnectDeviceWindow. Without it, demo mode opens DeviceTypeWindow
                // and a real run opens ConnectDeviceWindow.
                if (Common.AccessFlash)
                {
                    if (Common.DemoMode)
                    {
                        AccessFlashWindow window = new AccessFlashWindow();
                        window.Show();
                    }
                    else
                    {
                        ConnectDeviceWindow window = new ConnectDeviceWindow();
                        window.Show();
                    }
                }
                else
                {
                    if (Common.DemoMode)
                    {
                        DeviceTypeWindow window = new DeviceTypeWindow();
                        window.Show();
                    }
                    else
                    {
                        ConnectDeviceWindow window = new ConnectDeviceWindow();
                        window.Show();
                    }
                }

                MsComms.CloseFtdi();

                // The handler is detached before Close so that closing after a choice does not
                // also open SelectAccessWindow. If an earlier line throws, the handler stays
                // attached and this window stays open.
                Closing -= new CancelEventHandler(windowClosing);
                Close();
            }
            catch (Exception exception) { MessageBox.Show(exception.Message, Constants.ExceptionOccurred); }
        }

        private void RemoteButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.RemoteAccess = true;

                // The checks run in order and the first match wins. AccessFlash comes first, then
                // an unknown device type, then ConfigureDevice, and only then the concrete device
                // type. For example, Sens2Eth with ConfigureDevice set opens ConfigureEthWindow,
                // not SensorWindow.
                if (Common.AccessFlash)
                {
                    AccessFlashWindow window = new AccessFlashWindow();
                    window.Show();
                }
                else if (Common.DeviceType == DeviceTypes.Unknown)
                {
                    DeviceTypeWindow window = new DeviceTypeWindow();
                    window.Show();
                }
                else if (Common.ConfigureDevice)
                {
                    ConfigureEthWindow window = new ConfigureEthWindow();
                    window.Show();
                }
                else if (Common.DeviceType == DeviceTypes.Sens2Eth)
                {
                    SensorWindow window = new SensorWindow();
                    window.Show();
                }
                else if (Common.DeviceType == DeviceTypes.Gas2Eth)
                {
                    SensorWindowGas window = new SensorWindowGas();
                    window.Show();
                }
                else if (Common.DeviceType == DeviceTypes.Temp2Eth)
                {
                    SensorWindowTemperature window = new SensorWindowTemperature();
                    window.Show();
                }
                else if (Common.DeviceType == DeviceTypes.Eth2Kbd)
                {
                    if (Common.RemoteAccess)
                    {
                        SendEthWindow window = new SendEthWindow();
                        window.Show();
                    }
                    else
                    {
                        SendComWindow window = new SendComWindow();
                        window.Show();
                    }
                }
                else if (Common.DeviceType == DeviceTypes.Eth2Ser)
                {
                    if (Common.RemoteAccess)
                    {
                        SendReceiveEthWindow window = new SendReceiveEthWindow();
                        window.Show();
                    }
                    else
                    {
                        SendReceiveComWindow window = new SendReceiveComWindow();
                        window.Show();
                    }
                }
                else if (Common.DeviceType == DeviceTypes.VideoServer)
                {
                    VideoServerWindow window = new VideoServerWindow();
                    window.Show();
                }
                else
                {
                    if (Common.RemoteAccess)
                    {
                        ReceiveEthWindow window = new ReceiveEthWindow();
                        window.Show();
                    }
                    else
                    {
                        ReceiveComWindow window = new ReceiveComWindow();
                        window.Show();
                    }
                }

                MsComms.CloseFtdi();

                // This is detached for the same reason as in LocalButton_Click, so that only the
                // chosen window follows this one.
                Closing -= new CancelEventHandler(windowClosing);
                Close();
            }
            catch (Exception exception) { MessageBox.Show(exception.Message, Constants.ExceptionOccurred); }
        }
    }
}
