/*
 * Lets the user read and write the device's HubMode parameter through one checkbox, and moves to
 * the previous or next setup window. The constructor runs the read handler once while verbose is
 * still false, so the first load shows no result box, then sets verbose so later Read and Write
 * clicks report their outcome. Read and Write count successful and failed MsComms calls and report
 * success only when successes outnumber failures. Previous and Next close the FTDI link themselves
 * and detach windowClosing before closing, so only a plain close of the window sends the user back
 * to SelectAccessWindow.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace BelvaRa
{
    /// <summary>
    /// Interaction logic for ConfigureMultiloggerWindow.xaml
    /// </summary>
    public partial class ConfigureMultiloggerWindow : Window
    {
        #region properties

        /// <summary>
        /// Controls whether Read and Write show their result boxes. It keeps its default of false
        /// until the constructor's first read has finished.
        /// </summary>
        private bool verbose;

        #endregion

        #region methods

        public ConfigureMultiloggerWindow()
        {
            InitializeComponent();
            updateImage();
            // Passing null for sender and e is allowed because buttonRead_Click uses neither of
            // them.
            buttonRead_Click(null, null);
            verbose = true;
        }

        /// <summary>
        /// Only an ordinary close reaches this, since Previous and Next unhook it first. It frees
        /// the FTDI port, then reopens the access window.
        /// </summary>
        private void windowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                MsComms.CloseFtdi();
                SelectAccessWindow selectAccessWindow = new SelectAccessWindow();
                selectAccessWindow.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void updateChecks()
        {
        }

        /// <summary>
        /// Picks the four pictures by device type. Kbd2EthMulti5 gets the 13d, 13b, 15c and 15a
        /// images, and every other device type gets 12d, 12b, 14c and 14a.
        /// </summary>
        private void updateImage()
        {
            try
            {
                if (Common.DeviceType == DeviceTypes.Kbd2EthMulti5)
                {
                    image1.Source = new BitmapImage(new Uri("Images/morphstick_13d_80.png", UriKind.Relative));
                }
                else
                {
                    image1.Source = new BitmapImage(new Uri("Images/morphstick_12d_80.png", UriKind.Relative));
                }
                if (Common.DeviceType == DeviceTypes.Kbd2EthMulti5)
                {
                    image2.Source = new BitmapImage(new Uri("Images/morphstick_13b_80.png", UriKind.Relative));
                }
                else
                {
                    image2.Source = new BitmapImage(new Uri("Images/morphstick_12b_80.png", UriKind.Relative));
                }
                if (Common.DeviceType == DeviceTypes.Kbd2EthMulti5)
                {
                    image3.Source = new BitmapImage(new Uri("Images/morphstick_15c_80.png", UriKind.Relative));
                }
                else
                {
                    image3.Source = new BitmapImage(new Uri("Images/morphstick_14c_80.png", UriKind.Relative));
                }
                if (Common.DeviceType == DeviceTypes.Kbd2EthMulti5)
                {
                    image4.Source = new BitmapImage(new Uri("Images/morphstick_15a_80.png", UriKind.Relative));
                }
                else
                {
                    image4.Source = new BitmapImage(new Uri("Images/morphstick_14a_80.png", UriKind.Relative));
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonRead_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // counters for OK and failed communications:
                int countOk = 0;
                int countFail = 0;

                // a string to store the response received from the target:
                string response = string.Empty;

                if (!Common.DemoMode)
                {
                    // getting the object value:
                    if (MsComms.GetParam("HubMode", ref response, false))
                    {
                        // The reply is trimmed and lower-cased before comparing, so " Yes" or
                        // "YES" checks the box, and any other reply unchecks it. On a failed read
                        // the checkbox is left as it was.
                        checkBoxHubMode.IsChecked = response.Trim().ToLower() == "yes" ? true : false;
                        countOk++;
                    }
                    else
                    {
                        countFail++;
                    }

                    // checking for verbose mode:
                    if (verbose)
                    {
                        // With one parameter read, a success gives 1 > 0 and shows
                        // ConfigReadSuccess, while a failure gives 0 > 1, which is false, and
                        // shows InvalidResponse.
                        if (countOk > countFail)
                        {
                            MessageBox.Show(Constants.ConfigReadSuccess, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show(Constants.InvalidResponse, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
                // updating de checkboxes:
                updateChecks();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonWrite_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // counters for OK and failed communications:
                int countOk = 0;
                int countFail = 0;

                // a string to store the response received from the target:
                string response = string.Empty;

                // Normal data type objects (are written with SetParam):

                if (!Common.DemoMode)
                {
                    // A disabled checkbox is skipped. In that case both counters stay 0, and
                    // because 0 > 0 is false, a verbose Write shows the InvalidResponse box.
                    if (checkBoxHubMode.IsEnabled)
                    {
                        // HubMode is sent as the literal "Yes" or "No". The third argument, true,
                        // matches the Store button's call in ConfigureLowLevelWindow, not its Set
                        // call.
                        if (MsComms.SetParam("HubMode", checkBoxHubMode.IsChecked == true ? "Yes" : "No", true, ref response))
                        {
                            countOk++;
                        }
                        else
                        {
                            countFail++;
                        }
                    }

                    // checking for verbose mode:
                    if (verbose)
                    {
                        if (countOk > countFail)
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
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonPrevious_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Openning the "Configure keyboard" window:
                ConfigureKeyboardWindow configureKeyboardWindow = new ConfigureKeyboardWindow();
                // The next window is shown before this one closes.
                configureKeyboardWindow.Show();
                // Closing the FTDI port:
                MsComms.CloseFtdi();
                // Remove handler so windowClosing method is skipped:
                this.Closing -= new System.ComponentModel.CancelEventHandler(windowClosing);
                // Closing the present window:
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonNext_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // For any device type other than Kbd2EthMulti5 or Kbd2EthMulti3, no window is
                // opened, yet the port is still closed and this window still closes.
                if (Common.DeviceType == DeviceTypes.Kbd2EthMulti5)
                {
                    // Openning the "Configure AUX communication interface" window:
                    ConfigureCommandInterfaceWindow configureCommandInterfaceWindow = new ConfigureCommandInterfaceWindow();
                    configureCommandInterfaceWindow.Show();
                }
                else if (Common.DeviceType == DeviceTypes.Kbd2EthMulti3)
                {
                    // Openning the "Configure data flow" window:
                    ConfigureDataFlow configureDataFlow = new ConfigureDataFlow();
                    configureDataFlow.Show();
                }
                
                // Closing the FTDI port:
                MsComms.CloseFtdi();
                // Remove handler so windowClosing method is skipped:
                this.Closing -= new System.ComponentModel.CancelEventHandler(windowClosing);
                // Closing the present window:
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonAboutHubMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Shows the fixed name followed by Common.GetExtendedDescription for it, the same
                // text the low-level window's description box shows for HubMode.
                const string parameterName = "HubMode";
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" +
                        Common.GetExtendedDescription(parameterName),
                        "Description for parameter " + parameterName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }
        #endregion

    }
}
