/*
 * Lets the user find a connected FTDI device, pick it by serial number and connect, then opens the
 * next window. That window is chosen from the shared Common settings and from the type the device
 * reports. The search button fills the device list and enables Connect. The connect button passes
 * the selected serial to MsComms.SetTarget and may then query the device with MsComms.GetParam.
 * Each path that opens another window shows it first, then closes the FTDI link and this window
 * with windowClosing detached; a close by the user instead releases the device and returns to
 * SelectAccessWindow.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using FTD2XX_NET;

namespace BelvaRa
{
    public partial class ConnectDeviceWindow : Window
    {
        /// <summary>
        /// The pictures depend on Common.DeviceType, so it must be set before this window is
        /// created; a type not named in the switches gets the default pictures.
        /// </summary>
        public ConnectDeviceWindow()
        {
            InitializeComponent();

            updateImage();
        }

        /// <summary>
        /// Handles a close that was not started by navigation: it releases the FTDI device and
        /// reopens SelectAccessWindow so the user is back at the access choice. The navigation
        /// paths below detach this handler before they call Close.
        /// </summary>
        private void windowClosing(object sender, CancelEventArgs e)
        {
            try
            {
                // Close the device.
                MsComms.CloseFtdi();

                // Go to the access window.
                SelectAccessWindow accessWindow = new SelectAccessWindow();
                accessWindow.Show();
            }
            catch (Exception ex)
            {
                // A failure here is only reported; the close still goes ahead because e.Cancel is
                // never set.
                var result = MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Picks two pictures from the device type. image1 has separate choices for the two multi
        /// models, for the Tap/Host pair and for the Ser2Eth/Eth2Ser pair, while image2 only tells
        /// the two multi models apart.
        /// </summary>
        private void updateImage()
        {
            try
            {
                switch (Common.DeviceType)
                {
                    case DeviceTypes.Kbd2EthMulti5:
                        image1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/bradenia_15a_125.png", UriKind.Relative));
                        break;
                    case DeviceTypes.Kbd2EthMulti3:
                        image1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/bradenia_14a_125.png", UriKind.Relative));
                        break;
                    case DeviceTypes.Kbd2EthTap:
                    case DeviceTypes.Kbd2EthHost:
                        image1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/bradenia_09a_125.png", UriKind.Relative));
                        break;
                    case DeviceTypes.Ser2Eth:
                    case DeviceTypes.Eth2Ser:
                        image1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/bradenia_11a_125.png", UriKind.Relative));
                        break;
                    default:
                        image1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/bradenia_09d_125.png", UriKind.Relative));
                        break;
                }
                // A second switch is used because image2 groups the types differently from image1.
                switch (Common.DeviceType)
                {
                    case DeviceTypes.Kbd2EthMulti5:
                        image2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/bradenia_15c_125.png", UriKind.Relative));
                        break;
                    case DeviceTypes.Kbd2EthMulti3:
                        image2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/bradenia_14b_125.png", UriKind.Relative));
                        break;
                    default:
                        image2.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/bradenia_10a_125.png", UriKind.Relative));
                        break;
                }
            }
            catch (Exception ex)
            {
                var result = MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Counts the FTDI devices, reads their info nodes and lists each one whose serial is
        /// longer than one character as "MS " plus the serial. buttonConnect_Click strips that
        /// prefix again. Connect is enabled only when the count is above zero.
        /// </summary>
        private void buttonSearch_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Create a new instance of the FTDI device class.
                FTDI ftdi = new FTDI();

                // Determine the number of FTDI devices found.
                UInt32 numDevices = 0;
                // numDevices is filled by reference and sizes the info array below, so a count of
                // zero gives an empty array and takes the else branch.
                FTDI.FT_STATUS status = ftdi.GetNumberOfDevices(ref numDevices);

                // Create the device information list.
                FTDI.FT_DEVICE_INFO_NODE[] devicesList = new FTDI.FT_DEVICE_INFO_NODE[numDevices];

                // Get the list of devices.
                comboBoxDevices.Items.Clear();
                if (numDevices > 0)
                {
                    status |= ftdi.GetDeviceList(devicesList);
                    // Example: serial "A1B2" is listed as "MS A1B2", while an empty or
                    // one-character serial is left out.
                    for (int n = 0; n < numDevices; n++)
                    {                        
                        // Ignore devices with short serial numbers.
                        if (devicesList[n].SerialNumber.Length > 1)
                            comboBoxDevices.Items.Add("MS " + devicesList[n].SerialNumber);
                    }

                    // Preselects the first listed device so Connect has an item to use.
                    comboBoxDevices.SelectedIndex = 0;
                    buttonConnect.IsEnabled = true;
                }
                else
                {
                    MessageBox.Show(Constants.NoDevicesFoundLong, Constants.NoDevicesFound, MessageBoxButton.OK, MessageBoxImage.Error);
                    buttonConnect.IsEnabled = false;
                }
            }
            catch (Exception ex)
            {
                var result = MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Targets the selected device, then routes. Flash access and low-level configuration open
        /// their windows without querying the device. Otherwise, outside demo mode, the DeviceType
        /// parameter read from the device decides which window opens.
        /// </summary>
        private void buttonConnect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Substring(3) removes the three-character "MS " prefix added by the search, so
                // "MS A1B2" targets serial "A1B2". With nothing selected, SelectedItem is null and
                // this throws, which the catch below reports.
                MsComms.SetTarget(true, ((string)comboBoxDevices.SelectedItem).Substring(3), 0);

                if (Common.AccessFlash)
                {
                    // Go to the access flash.
                    AccessFlashWindow accessFlashWindow = new AccessFlashWindow();
                    // The new window is shown before this one is closed.
                    accessFlashWindow.Show();

                    // Close the device.
                    MsComms.CloseFtdi();

                    // Close the main window.
                    this.Closing -= windowClosing;
                    // Since windowClosing was detached just above, this close does not release the
                    // device a second time or open SelectAccessWindow beside the window just
                    // shown.
                    this.Close();
                }
                else if (Common.LowLevelConfiguration)
                {
                    // Go to the low-level configure window.
                    ConfigureLowLevelWindow configureEthWindow = new ConfigureLowLevelWindow();
                    configureEthWindow.Show();

                    // Close the device.
                    MsComms.CloseFtdi();

                    // Close the main window.
                    this.Closing -= windowClosing;
                    this.Close();
                }
                else
                {
                    string deviceType = string.Empty;
                    // In demo mode nothing is queried, no window opens and this window stays as it
                    // is.
                    if (!Common.DemoMode)
                    {
                        // deviceType receives the device's reply by reference and is shown in the
                        // error message if the call fails.
                        if (MsComms.GetParam("DeviceType", ref deviceType, false))
                        {
                            // Finds the enum name equal to the trimmed reply, ignoring case, so "
                            // ser2eth " matches Ser2Eth. No match gives -1.
                            int typeIndex = Array.FindIndex(Enum.GetNames(typeof(DeviceTypes)), t => t.Equals(deviceType.Trim(), StringComparison.InvariantCultureIgnoreCase));
                            // Math.Max turns -1 into 0. The cast uses the name's position as the
                            // enum value, which holds only while the DeviceTypes values follow
                            // declaration order.
                            Common.DeviceType = (DeviceTypes)Math.Max(0, typeIndex);
                            // An unrecognised type sends the user to DeviceTypeWindow to choose
                            // one by hand.
                            if (Common.DeviceType == DeviceTypes.Unknown)
                            {
                                // Go to the configure type window.
                                DeviceTypeWindow deviceTypeWindow = new DeviceTypeWindow();
                                deviceTypeWindow.Show();
                            }
                            else if (Common.ConfigureDevice)
                            {
                                // Go to the configure ethernet window.
                                ConfigureEthWindow configureEthWindow = new ConfigureEthWindow();
                                // Configuration is offered only once the type is recognised,
                                // because Unknown is handled first. The sensor, send, receive and
                                // video windows are reached only when ConfigureDevice is off.
                                configureEthWindow.Show();
                            }
                            else if (Common.DeviceType == DeviceTypes.Sens2Eth)
                            {
                                // Go to the bar graph aka sensor window.
                                SensorWindow sensorWindow = new SensorWindow();
                                sensorWindow.Show();
                            }
                            else if (Common.DeviceType == DeviceTypes.Gas2Eth)
                            {
                                // Go to the gas graph aka sensor window.
                                SensorWindowGas sensorWindow = new SensorWindowGas();
                                sensorWindow.Show();
                            }
                            else if (Common.DeviceType == DeviceTypes.Temp2Eth)
                            {
                                // Go to the temperature graph aka sensor window.
                                SensorWindowTemperature sensorWindow = new SensorWindowTemperature();
                                sensorWindow.Show();
                            }
                            else if (Common.DeviceType == DeviceTypes.Eth2Kbd)
                            {
                                // RemoteAccess picks the Ethernet window; otherwise the serial COM
                                // window is used. Eth2Ser and the receive-only fallback below make
                                // the same split.
                                if (Common.RemoteAccess)
                                {
                                    // Go to the ethernet send window.
                                    SendEthWindow sendEthWindow = new SendEthWindow();
                                    sendEthWindow.Show();
                                }
                                else
                                {
                                    // Go to the serial com1 out send window.
                                    SendComWindow sendComWindow = new SendComWindow();
                                    sendComWindow.Show();
                                }
                            }
                            else if (Common.DeviceType == DeviceTypes.Eth2Ser)
                            {
                                if (Common.RemoteAccess)
                                {
                                    // Go to the Ethernet send / receive window.
                                    SendReceiveEthWindow sendReceiveEthWindow = new SendReceiveEthWindow();
                                    sendReceiveEthWindow.Show();
                                }
                                else
                                {
                                    // Go to the serial send / receive window.
                                    SendReceiveComWindow sendReceiveComWindow = new SendReceiveComWindow();
                                    sendReceiveComWindow.Show();
                                }
                            }
                            else if (Common.DeviceType == DeviceTypes.VideoServer)
                            {
                                // Go to the video player window.
                                VideoServerWindow videoServerWindow = new VideoServerWindow();
                                videoServerWindow.Show();
                            }
                            else // It must be a receive only type.
                            {
                                // Every type not matched above, such as Ser2Eth or the Kbd2Eth
                                // types, opens a receive window.
                                if (Common.RemoteAccess)
                                {
                                    // Go to the ethernet receive window.
                                    ReceiveEthWindow receiveEthWindow = new ReceiveEthWindow();
                                    receiveEthWindow.Show();
                                }
                                else
                                {
                                    // Go to the serial com1 receive window.
                                    ReceiveComWindow receiveComWindow = new ReceiveComWindow();
                                    receiveComWindow.Show();
                                }
                            }

                            // Close the device.
                            MsComms.CloseFtdi();

                            // Close the main window.
                            this.Closing -= windowClosing;
                            // Closing with windowClosing detached releases the device only once
                            // and leaves the chosen window as the only one opened.
                            this.Close();
                        }
                        else
                        {
                            // Connect is disabled after a failed query, so the user has to search
                            // again to enable it.
                            MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + deviceType, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                            buttonConnect.IsEnabled = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any step, including window construction, are reported here
                // instead of propagating out of the click handler.
                var result = MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }
    }
}
