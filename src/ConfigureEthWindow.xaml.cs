/*
 * Edits a device's network and UDP settings by reading and writing named parameters through
 * MsComms. The constructor picks images from Common.DeviceType and runs the read handler while
 * verbose is still false, so that first read shows no result dialog. updateChecks derives which
 * dependent controls are enabled from three check boxes, and the write handler sends only the
 * enabled controls, so those rules decide what reaches the device. Previous and Next open a
 * neighbouring window, close the FTDI link and detach windowClosing before closing, so its return
 * to SelectAccessWindow happens only on a direct close. Each handler reports exceptions in a
 * message box.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace BelvaRa
{
    /// <summary>
    /// Interaction logic for ConfigureEthWindow.xaml
    /// </summary>
    public partial class ConfigureEthWindow : Window
    {
        // Varaibles
        private bool verbose;

        // Create the form
        public ConfigureEthWindow()
        {
            // Always needed assuming this is a window
            InitializeComponent();

            // The logo is loaded in this program, not in the XAML
            updateImage();

            // Get current values
            buttonRead_Click(null, null);

            // Flag: show success and failure dialog boxes
            verbose = true;
        }

        // On close
        private void windowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // As the Closing handler, this releases the FTDI link and opens SelectAccessWindow in
            // this window's place; Previous and Next remove it before calling Close, so it acts
            // only when the window is closed directly.
            try
            {
                MsComms.CloseFtdi();
                // SelectAccessWindow is created only after CloseFtdi returns; if CloseFtdi throws,
                // the catch skips it and no new window is opened.
                SelectAccessWindow fm = new SelectAccessWindow();

                fm.Show();
            }
            catch (Exception ex)
            {
                // A failure here only shows the message; the close itself goes ahead, because
                // e.Cancel is never set.
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Update the values of check-boxes based on other controls
        /// </summary>
        private void updateChecks()
        {
            try
            {
                // The DHCP and UDP disable boxes are usable only while the network is enabled, and
                // this method never changes checkBoxDisableNetwork itself. The (bool) casts throw
                // if an IsChecked is null, and the catch then shows the message without updating
                // the remaining controls.
                checkBoxDisableDhcp.IsEnabled = !(bool)checkBoxDisableNetwork.IsChecked;
                // The five static address fields are editable only when the network is on and DHCP
                // is disabled: network unchecked with DHCP-disable checked enables them, and
                // clearing either condition greys them out, which also makes the write handler
                // skip them.
                textBoxIpAddress.IsEnabled = !(bool)checkBoxDisableNetwork.IsChecked && (bool)checkBoxDisableDhcp.IsChecked;
                textBoxGateway.IsEnabled = !(bool)checkBoxDisableNetwork.IsChecked && (bool)checkBoxDisableDhcp.IsChecked;
                textBoxNetmask.IsEnabled = !(bool)checkBoxDisableNetwork.IsChecked && (bool)checkBoxDisableDhcp.IsChecked;
                textBoxDns1.IsEnabled = !(bool)checkBoxDisableNetwork.IsChecked && (bool)checkBoxDisableDhcp.IsChecked;
                textBoxDns2.IsEnabled = !(bool)checkBoxDisableNetwork.IsChecked && (bool)checkBoxDisableDhcp.IsChecked;
                checkBoxDisableUdp.IsEnabled = !(bool)checkBoxDisableNetwork.IsChecked;
                // The UDP port and safe-mode controls need the network on and UDP not disabled;
                // with UDP disabled, only checkBoxDisableUdp itself stays editable.
                textBoxUdpPort.IsEnabled = !(bool)checkBoxDisableNetwork.IsChecked && !(bool)checkBoxDisableUdp.IsChecked;
                checkBoxUdpSafeMode.IsEnabled = !(bool)checkBoxDisableNetwork.IsChecked && !(bool)checkBoxDisableUdp.IsChecked;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Update the images to show the correct device
        /// </summary>
        private void updateImage()
        {
            // Two independent switches on Common.DeviceType set image1 and image2, and a device
            // type without a case gets the default image in each.
            try
            {
                // The first image is just the microcontroller module
                switch (Common.DeviceType)
                {
                    // Only Kbd2EthMulti3 and Kbd2EthMulti5 have their own image1; every other
                    // type, including Eth2Kbd and the serial types, uses the default.
                    case DeviceTypes.Kbd2EthMulti3:
                        image1.Source = new BitmapImage(new Uri("Images/bradenia_12a_80.png", UriKind.Relative));
                        break;
                    case DeviceTypes.Kbd2EthMulti5:
                        image1.Source = new BitmapImage(new Uri("Images/bradenia_13a_80.png", UriKind.Relative));
                        break;
                    default:
                        image1.Source = new BitmapImage(new Uri("Images/bradenia_10b_80.png", UriKind.Relative));
                        break;
                }

                // The second image is for the whole device
                switch (Common.DeviceType)
                {
                    // image2 has more cases than image1, so a type can get the default in one
                    // switch and not in the other; Eth2Kbd, for example, gets its own image2 but
                    // the default image1.
                    case DeviceTypes.Kbd2EthMulti3:
                        image2.Source = new BitmapImage(new Uri("Images/bradenia_12b_80.png", UriKind.Relative));
                        break;
                    case DeviceTypes.Kbd2EthMulti5:
                        image2.Source = new BitmapImage(new Uri("Images/bradenia_13b_80.png", UriKind.Relative));
                        break;
                    case DeviceTypes.Eth2Kbd:
                        image2.Source = new BitmapImage(new Uri("Images/bradenia_09d_80.png", UriKind.Relative));
                        break;
                    case DeviceTypes.Ser2Eth:
                        image2.Source = new BitmapImage(new Uri("Images/bradenia_11a_80.png", UriKind.Relative));
                        break;
                    // Eth2Ser uses the same image2 file as Ser2Eth.
                    case DeviceTypes.Eth2Ser:
                        image2.Source = new BitmapImage(new Uri("Images/bradenia_11a_80.png", UriKind.Relative));
                        break;
                    default:
                        image2.Source = new BitmapImage(new Uri("Images/bradenia_09a_80.png", UriKind.Relative));
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any exception while building the images is shown here, and the constructor still
                // goes on to the initial read.
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Read parameters
        /// </summary>
        private void buttonRead_Click(object sender, RoutedEventArgs e)
        {
            // Reads ten parameters one by one. Each successful read updates its control at once,
            // while a failed read leaves the control as it was and only adds to failCount. In demo
            // mode nothing is read and only updateChecks runs, so the controls keep their initial
            // values.
            try
            {
                // Counters to count the number of successful and failed commands
                int successCount = 0;
                // Once the reads finish, the two counters always sum to ten, so the majority test
                // below means at least six successes.
                int failCount = 0;

                // Strings to contain the results
                string networkDisable = string.Empty;
                // Each result string is passed by ref to MsComms.GetParam and is read only when
                // that call returns true.
                string dhcpDisable = string.Empty;
                string ipAddress = string.Empty;
                string netmask = string.Empty;
                string gateway = string.Empty;
                string dns1 = string.Empty;
                string dns2 = string.Empty;
                string udpPort = string.Empty;
                string udpDisable = string.Empty;
                string udpSafeMode = string.Empty;

                // Get the values only if the device is attached
                if (!Common.DemoMode)
                {
                    // Get network disable flag
                    if (MsComms.GetParam("NetworkDisable", ref networkDisable, false))
                    {
                        // Flag values are trimmed and lower-cased before the comparison, so "Yes",
                        // " YES " and "yes" all check the box, while "No", "1" or an empty value
                        // clear it.
                        checkBoxDisableNetwork.IsChecked = networkDisable.Trim().ToLower() == "yes";
                        successCount++;
                    }
                    else
                    {
                        failCount++;
                    }

                    // Get DHCP disable
                    if (MsComms.GetParam("DhcpDisable", ref dhcpDisable, false))
                    {
                        checkBoxDisableDhcp.IsChecked = dhcpDisable.Trim().ToLower() == "yes";
                        successCount++;
                    }
                    else
                    {
                        failCount++;
                    }

                    // Get IP address
                    if (MsComms.GetParam("IpAddress", ref ipAddress, false))
                    {
                        // Text values are trimmed but not validated, so whatever GetParam returns
                        // appears in the box as is.
                        textBoxIpAddress.Text = ipAddress.Trim();
                        successCount++;
                    }
                    else
                    {
                        failCount++;
                    }

                    // Get netmask
                    if (MsComms.GetParam("Netmask", ref netmask, false))
                    {
                        textBoxNetmask.Text = netmask.Trim();
                        successCount++;
                    }
                    else
                    {
                        failCount++;
                    }

                    // Get gateway
                    if (MsComms.GetParam("Gateway", ref gateway, false))
                    {
                        textBoxGateway.Text = gateway.Trim();
                        successCount++;
                    }
                    else
                    {
                        failCount++;
                    }

                    // Get DNS-1
                    if (MsComms.GetParam("DnsServer", ref dns1, false))
                    {
                        // DnsServer fills the first DNS box and DnsServer2 the second; these
                        // parameter names must match the ones used in buttonWrite_Click and the
                        // About buttons.
                        textBoxDns1.Text = dns1.Trim();
                        successCount++;
                    }
                    else
                    {
                        failCount++;
                    }

                    // Get DNS-2
                    if (MsComms.GetParam("DnsServer2", ref dns2, false))
                    {
                        textBoxDns2.Text = dns2.Trim();
                        successCount++;
                    }
                    else
                    {
                        failCount++;
                    }

                    // Get UDP disable flag
                    if (MsComms.GetParam("UdpDisable", ref udpDisable, false))
                    {
                        // UdpDisable is read before UdpPort and UdpSafeMode, but the enabled
                        // states follow from these values only when updateChecks runs after all
                        // the reads.
                        checkBoxDisableUdp.IsChecked = udpDisable.Trim().ToLower() == "yes";
                        successCount++;
                    }
                    else
                    {
                        failCount++;
                    }

                    // Get UDP port
                    if (MsComms.GetParam("UdpPort", ref udpPort, false))
                    {
                        // The port is shown as plain text, and no numeric range is checked on read
                        // or on write.
                        textBoxUdpPort.Text = udpPort.Trim();
                        successCount++;
                    }
                    else
                    {
                        failCount++;
                    }

                    // Get UDP safe mode flag
                    if (MsComms.GetParam("UdpSafeMode", ref udpSafeMode, false))
                    {
                        checkBoxUdpSafeMode.IsChecked = udpSafeMode.Trim().ToLower() == "yes";
                        successCount++;
                    }
                    else
                    {
                        failCount++;
                    }

                    // More successes than failures is considered to be success
                    if (verbose)
                    {
                        // This is a strict majority: 6 successes against 4 failures shows
                        // ConfigReadSuccess, while 5 against 5 shows the InvalidResponse error.
                        // Controls that were already updated stay updated either way.
                        if (successCount > failCount)
                        {
                            MessageBox.Show(Constants.ConfigReadSuccess, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show(Constants.InvalidResponse, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }

                // Update the the check boxes
                updateChecks();
            }
            catch (Exception ex)
            {
                // An exception can stop the reads part way through, leaving the earlier controls
                // updated and skipping updateChecks.
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Write parameters
        /// </summary>
        private void buttonWrite_Click(object sender, RoutedEventArgs e)
        {
            // Writes back only the parameters whose controls are enabled, so what gets sent
            // depends on updateChecks. With the network disabled, only NetworkDisable is sent,
            // because this class never disables checkBoxDisableNetwork. With the network and UDP
            // on and DHCP-disable unchecked, five values are sent: NetworkDisable, DhcpDisable,
            // UdpDisable, UdpPort and UdpSafeMode.
            try
            {
                // Counters to count the number of successful and failed commands
                int successCount = 0;
                // Unlike the read, the number of attempts varies, so the majority below is taken
                // over however many writes were actually made.
                int failCount = 0;

                // Resposne for querying FTDI device
                string response = string.Empty;

                // Write the values only if the device is attached
                if (!Common.DemoMode)
                {
                    // Set network disable flag
                    if (checkBoxDisableNetwork.IsEnabled)
                    {
                        // Check boxes are sent as "Yes" or "No"; comparing IsChecked to true maps
                        // an unset (null) state to "No" instead of throwing.
                        if (MsComms.SetParam("NetworkDisable", checkBoxDisableNetwork.IsChecked == true ? "Yes" : "No", true, ref response))
                        {
                            successCount++;
                        }
                        else
                        {
                            failCount++;
                        }
                    }

                    // Set DHCP disable flag
                    if (checkBoxDisableDhcp.IsEnabled)
                    {
                        if (MsComms.SetParam("DhcpDisable", checkBoxDisableDhcp.IsChecked == true ? "Yes" : "No", true, ref response))
                        {
                            successCount++;
                        }
                        else
                        {
                            failCount++;
                        }
                    }

                    // Set IP address
                    if (textBoxIpAddress.IsEnabled)
                    {
                        // Address and port text is trimmed and passed on without validation here,
                        // and whether it counts as a success depends only on SetParam's return
                        // value.
                        if (MsComms.SetParam("IpAddress", textBoxIpAddress.Text.Trim(), true, ref response))
                        {
                            successCount++;
                        }
                        else
                        {
                            failCount++;
                        }
                    }

                    // Set netmask
                    if (textBoxNetmask.IsEnabled)
                    {
                        if (MsComms.SetParam("Netmask", textBoxNetmask.Text.Trim(), true, ref response))
                        {
                            successCount++;
                        }
                        else
                        {
                            failCount++;
                        }
                    }

                    // Set gateway
                    if (textBoxGateway.IsEnabled)
                    {
                        if (MsComms.SetParam("Gateway", textBoxGateway.Text.Trim(), true, ref response))
                        {
                            successCount++;
                        }
                        else
                        {
                            failCount++;
                        }
                    }

                    // Set DNS-1
                    if (textBoxDns1.IsEnabled)
                    {
                        // DnsServer and DnsServer2 are the same names the read handler uses, so
                        // each DNS box is written back under the name it was read from.
                        if (MsComms.SetParam("DnsServer", textBoxDns1.Text.Trim(), true, ref response))
                        {
                            successCount++;
                        }
                        else
                        {
                            failCount++;
                        }
                    }

                    // Set DNS-2
                    if (textBoxDns2.IsEnabled)
                    {
                        if (MsComms.SetParam("DnsServer2", textBoxDns2.Text.Trim(), true, ref response))
                        {
                            successCount++;
                        }
                        else
                        {
                            failCount++;
                        }
                    }

                    // Set UDP disable flag
                    if (checkBoxDisableUdp.IsEnabled)
                    {
                        if (MsComms.SetParam("UdpDisable", checkBoxDisableUdp.IsChecked == true ? "Yes" : "No", true, ref response))
                        {
                            successCount++;
                        }
                        else
                        {
                            failCount++;
                        }
                    }

                    // Set UDP port
                    if (textBoxUdpPort.IsEnabled)
                    {
                        if (MsComms.SetParam("UdpPort", textBoxUdpPort.Text.Trim(), true, ref response))
                        {
                            successCount++;
                        }
                        else
                        {
                            failCount++;
                        }
                    }

                    // Set UDP safe mode flag
                    if (checkBoxUdpSafeMode.IsEnabled)
                    {
                        // Each write is independent, so a failure part way through leaves the
                        // earlier parameters already written.
                        if (MsComms.SetParam("UdpSafeMode", checkBoxUdpSafeMode.IsChecked == true ? "Yes" : "No", true, ref response))
                        {
                            successCount++;
                        }
                        else
                        {
                            failCount++;
                        }
                    }

                    // More successes than failures is considered to be success
                    if (verbose)
                    {
                        // This is a strict majority over the writes actually made: 1 of 1 counts
                        // as success and 2 of 4 does not. If no control is enabled, 0 is not
                        // greater than 0, so the error dialog appears even though nothing was
                        // sent.
                        if (successCount > failCount)
                        {
                            MessageBox.Show(Constants.ConfigWriteSuccess, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show(Constants.InvalidResponse, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining writes, and the ones already sent are not
                // undone.
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Event handler - evaluate checks
        /// </summary>
        private void checkBoxDisableNetwork_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // All three check-box handlers call updateChecks, so the enable rules live in one
                // place.
                updateChecks();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Event handler - evaluate checks
        /// </summary>
        private void checkBoxDisableDhcp_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Toggling DHCP disable changes only whether the five address fields are editable.
                updateChecks();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Event handler - evaluate checks
        /// </summary>
        private void checkBoxDisableUdp_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                // Toggling UDP disable changes only the UDP port box and the safe-mode check box.
                updateChecks();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Previous 'window'
        /// </summary>
        private void buttonPrevious_Click(object sender, RoutedEventArgs e)
        {
            // Goes back to DeviceTypeWindow in demo mode and to ConnectDeviceWindow otherwise,
            // showing the new window before this one closes. CloseFtdi is called even in demo
            // mode, and windowClosing is detached before Close so that it does not also open
            // SelectAccessWindow.
            try
            {
                if (Common.DemoMode)
                {
                    DeviceTypeWindow fm = new DeviceTypeWindow();
                    fm.Show();
                }
                else
                {
                    ConnectDeviceWindow fm = new ConnectDeviceWindow();
                    fm.Show();
                }

                // Close the device
                MsComms.CloseFtdi();

                // Detach close event handler
                this.Closing -= new CancelEventHandler(this.windowClosing);

                // Go back
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Next 'window'
        /// </summary>
        private void buttonNext_Click(object sender, RoutedEventArgs e)
        {
            // Chooses the next window from Common.DeviceType: Kbd2EthHost, Kbd2EthTap, Eth2Kbd,
            // Kbd2EthMulti3 and Kbd2EthMulti5 go to ConfigureKeyboardWindow, and Ser2Eth and
            // Eth2Ser go to ConfigureSerialWindow. The teardown afterwards matches
            // buttonPrevious_Click.
            try
            {
                // Only advanced modes require further settings
                if (Common.DeviceType == DeviceTypes.Kbd2EthHost ||
                    Common.DeviceType == DeviceTypes.Kbd2EthTap ||
                    Common.DeviceType == DeviceTypes.Eth2Kbd ||
                    Common.DeviceType == DeviceTypes.Kbd2EthMulti3 ||
                    Common.DeviceType == DeviceTypes.Kbd2EthMulti5)
                {
                    ConfigureKeyboardWindow fm = new ConfigureKeyboardWindow();
                    fm.Show();
                }
                else if (Common.DeviceType == DeviceTypes.Ser2Eth ||
                    Common.DeviceType == DeviceTypes.Eth2Ser)
                {
                    ConfigureSerialWindow fm = new ConfigureSerialWindow();
                    fm.Show();
                }
                else
                {
                    // Device types not named in either test go straight to SelectAccessWindow, the
                    // same window windowClosing opens.
                    SelectAccessWindow fm = new SelectAccessWindow();
                    fm.Show();
                }

                // Close the device
                MsComms.CloseFtdi();

                // Detach close event handler
                this.Closing -= new CancelEventHandler(this.windowClosing);

                // Go forward
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Show descriptions
        /// </summary>
        private void buttonAboutDisableNetwork_Click(object sender, RoutedEventArgs e)
        {
            // Shows the parameter name with the text from Common.GetExtendedDescription.
            // parameterName has to be the same string the read and write handlers use, so that the
            // description belongs to the setting this control edits.
            try
            {
                // Title of parameter
                string parameterName = "NetworkDisable";

                // Show the description
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName), "Description for parameter " + parameterName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Show descriptions
        /// </summary>
        private void buttonAboutDisableDhcp_Click(object sender, RoutedEventArgs e)
        {
            // Same pattern as the NetworkDisable button; only the parameter name differs.
            try
            {
                // Title of parameter
                string parameterName = "DhcpDisable";

                // Show the description
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName), "Description for parameter " + parameterName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Show descriptions
        /// </summary>
        private void buttonAboutIpAddress_Click(object sender, RoutedEventArgs e)
        {
            // IpAddress here matches the name that GetParam and SetParam use for the IP address
            // box.
            try
            {
                // Title of parameter
                string parameterName = "IpAddress";

                // Show the description
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName), "Description for parameter " + parameterName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Show descriptions
        /// </summary>
        private void buttonAboutNetmask_Click(object sender, RoutedEventArgs e)
        {
            // Netmask matches the name used for textBoxNetmask in both the read and write
            // handlers.
            try
            {
                // Title of parameter
                string parameterName = "Netmask";

                // Show the description
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName), "Description for parameter " + parameterName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Show descriptions
        /// </summary>
        private void buttonAboutGateway_Click(object sender, RoutedEventArgs e)
        {
            // Gateway matches the name used for textBoxGateway in both the read and write
            // handlers.
            try
            {
                // Title of parameter
                string parameterName = "Gateway";

                // Show the description
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName), "Description for parameter " + parameterName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Show descriptions
        /// </summary>
        private void buttonAboutDns1_Click(object sender, RoutedEventArgs e)
        {
            // The first DNS box's description is looked up under DnsServer, with no numeric
            // suffix.
            try
            {
                // Title of parameter
                string parameterName = "DnsServer";

                // Show the description
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName), "Description for parameter " + parameterName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Show descriptions
        /// </summary>
        private void buttonAboutDns2_Click(object sender, RoutedEventArgs e)
        {
            // The second DNS box uses DnsServer2, as the read and write handlers do.
            try
            {
                // Title of parameter
                string parameterName = "DnsServer2";

                // Show the description
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName), "Description for parameter " + parameterName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Show descriptions
        /// </summary>
        private void buttonAboutDisableUdp_Click(object sender, RoutedEventArgs e)
        {
            // UdpDisable names the flag behind checkBoxDisableUdp, which also gates the port and
            // safe-mode controls.
            try
            {
                // Title of parameter
                string parameterName = "UdpDisable";

                // Show the description
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName), "Description for parameter " + parameterName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Show descriptions
        /// </summary>
        private void buttonAboutUdpPort_Click(object sender, RoutedEventArgs e)
        {
            // UdpPort matches the name read into and written from textBoxUdpPort.
            try
            {
                // Title of parameter
                string parameterName = "UdpPort";

                // Show the description
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName), "Description for parameter " + parameterName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Show descriptions
        /// </summary>
        private void buttonAboutUdpSafeMode_Click(object sender, RoutedEventArgs e)
        {
            // UdpSafeMode matches the name used for checkBoxUdpSafeMode in both the read and write
            // handlers.
            try
            {
                // Title of parameter
                string parameterName = "UdpSafeMode";

                // Show the description
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName), "Description for parameter " + parameterName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

    }
}
