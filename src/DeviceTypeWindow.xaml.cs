/*
 * Lets the user pick a device type by hand; ConnectDeviceWindow opens it when the device reports
 * no recognised type. The constructor fills the list from the DeviceTypes descriptions, leaving
 * out Unknown, and buttonSetType_Click maps the chosen index back to the enum by adding one. In
 * configure mode the type is written to the device as the DeviceType parameter, a step skipped in
 * demo mode, before ConfigureEthWindow opens. Otherwise the same routing as in ConnectDeviceWindow
 * picks a sensor, send, receive or video window.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace BelvaRa
{
    public partial class DeviceTypeWindow : Window
    {
        /// <summary>
        /// Adds one entry for each DeviceTypes name except Unknown, in declaration order, showing
        /// the member's DescriptionAttribute text. Each listed member must carry that attribute,
        /// because attributes[0] on an empty array throws and this constructor has no catch.
        /// </summary>
        public DeviceTypeWindow()
        {
            InitializeComponent();

            foreach (string type in Enum.GetNames(typeof(DeviceTypes)))
            {
                if (type != DeviceTypes.Unknown.ToString())
                {
                    object[] attributes = typeof(DeviceTypes).GetField(type).GetCustomAttributes(typeof(DescriptionAttribute), false);
                    comboBoxDeviceTypes.Items.Add(((DescriptionAttribute)attributes[0]).Description);
                }
            }
            // Preselects the first type so that pressing Set without choosing still uses a valid
            // entry.
            comboBoxDeviceTypes.SelectedIndex = 0;
        }

        /// <summary>
        /// Releases the FTDI device and returns to SelectAccessWindow when the user closes this
        /// window; the navigation below detaches it first.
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
                var result = MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void updateImage()
        {
        }

        /// <summary>
        /// Turns the chosen entry into a type by adding one to SelectedIndex, which skips back over
        /// the left-out Unknown. This holds only while Unknown is the first enum name and the
        /// values follow declaration order. Example: the first entry, index 0, becomes name
        /// position 1 and value 1.
        /// </summary>
        private void buttonSetType_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Common.ConfigureDevice)
                {
                    // The enum name, not its description, is written to the device; this is the
                    // form ConnectDeviceWindow compares the DeviceType reply against.
                    string deviceType = Enum.GetNames(typeof(DeviceTypes))[comboBoxDeviceTypes.SelectedIndex + 1];
                    string response = string.Empty;

                    // DemoMode short-circuits the call, so nothing is written and the chosen type
                    // is accepted as it is.
                    if (Common.DemoMode || MsComms.SetParam("DeviceType", deviceType, true, ref response))
                    {
                        // Save the configuration.
                        Common.DeviceType = (DeviceTypes)(comboBoxDeviceTypes.SelectedIndex + 1);

                        // Go to the configure ethernet window.
                        ConfigureEthWindow configureEthWindow = new ConfigureEthWindow();
                        configureEthWindow.Show();

                        // Close the device.
                        MsComms.CloseFtdi();

                        // Close the main window.
                        this.Closing -= windowClosing;
                        // Because windowClosing was detached just above, this close neither
                        // reopens SelectAccessWindow nor releases the device a second time.
                        this.Close();
                    }
                    else
                    {
                        // After a rejected write this window stays open so the user can try again;
                        // response carries the device's reply.
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + response, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                else
                {
                    // Outside configure mode the type is only stored in Common and is not written
                    // to the device.
                    Common.DeviceType = (DeviceTypes)(comboBoxDeviceTypes.SelectedIndex + 1);
                    if (Common.DeviceType == DeviceTypes.Sens2Eth)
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
                        // Any type not matched above opens a receive window, using Ethernet or
                        // serial according to RemoteAccess.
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
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                var result = MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }
    }
}
