using System;
using System.Windows;
using System.ComponentModel;
using LiveCharts;
using LiveCharts.Wpf;
using System.Windows.Controls;

namespace BelvaRa
{
    public partial class ConfigureCommandInterfaceWindow : Window
    {
        private bool verbose;

        public ConfigureCommandInterfaceWindow()
        {
            InitializeComponent();

            // Fill baudrate itemssource
            foreach (string item in Enum.GetNames(typeof(Baudrates)))
            {
                // Items are added in enum name order, so a combo index doubles as an index into
                // Enum.GetNames(typeof(Baudrates)). Every member needs a DescriptionAttribute or
                // attributes[0] throws.
                var info        = typeof(Baudrates).GetField(item);
                var attributes  = (DescriptionAttribute[])info.GetCustomAttributes(typeof(DescriptionAttribute), true);
                var description = attributes[0].Description;
                comboBoxCommandBaudrate.Items.Add(description);
            }
            // Set default value for baudrate
            comboBoxCommandBaudrate.SelectedIndex = (int)Baudrates.B115200;

            // The first read runs while verbose is still false, so opening the page shows no
            // message box. Later button reads do report.
            this.buttonRead_Click(null, null);
            this.verbose = true;

        }

        /// <summary>
        /// Reached when the user closes the window directly. It releases the FTDI link and returns
        /// to the access selection window.
        /// </summary>
        private void windowClosing(object sender, CancelEventArgs e)
        {
            try
            {
                MsComms.CloseFtdi();

                var window = new SelectAccessWindow();
                window.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void updateChecks()
        {
        }

        private void updateImage()
        {
            try
            {
                image1.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Images/morphstick_15e_125.png", UriKind.Relative));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonRead_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int successReadCount = 0;
                int failureReadCount = 0;

                string commandBaudrate     = string.Empty;
                string commandInterface    = string.Empty;

                if (!Common.DemoMode)
                {
                    if (MsComms.GetParam("CommandBaudrate", ref commandBaudrate, false))
                    {
                        // Enum names are "B" plus the rate, so a reply of " 115200 " is compared
                        // with "B115200", ignoring case. A reply that matches no name gives -1,
                        // which falls back to the first entry.
                        var index = Array.FindIndex(Enum.GetNames(typeof(Baudrates)), t => t.Equals("B" + commandBaudrate.Trim(), StringComparison.InvariantCultureIgnoreCase));
                        comboBoxCommandBaudrate.SelectedIndex = Math.Max(0, index);
                        successReadCount++;
                    }
                    else
                    {
                        failureReadCount++;
                    }
                
                    if (MsComms.GetParam("CommandInterface", ref commandInterface, false))
                    {
                        // Only "yes", after trimming and ignoring case, checks the box. Any other
                        // reply unchecks it.
                        checkBoxCommandInterface.IsChecked = commandInterface.Trim().ToLower() == "yes";
                        successReadCount++;
                    }
                    else
                    {
                        failureReadCount++;
                    }



                    if (this.verbose)
                    {
                        // With two parameters, one failure gives 1 against 1 and shows the error.
                        // Only two successes count as a good read.
                        if (successReadCount > failureReadCount)
                        {
                            MessageBox.Show(Constants.ConfigReadSuccess, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information); // Good response from instrument.
                        }
                        else
                        {
                            MessageBox.Show(Constants.InvalidResponse, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand); // Bad response from instrument.
                        }
                    }
                }

                this.updateChecks();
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
                int successWriteCount = 0;
                int failureWriteCount = 0;
                string responseCode   = String.Empty;

                if (!Common.DemoMode)
                {
                    if (comboBoxCommandBaudrate.IsEnabled)
                    {
                        // Substring(1) drops the leading "B", the reverse of the mapping used when
                        // reading. Disabled controls are skipped and do not count toward success
                        // or failure.
                        if (MsComms.SetParam("CommandBaudrate", Enum.GetNames(typeof(Baudrates))[comboBoxCommandBaudrate.SelectedIndex].Substring(1), true, ref responseCode))
                        {
                            successWriteCount++;
                        }
                        else
                        {
                            failureWriteCount++;
                        }
                    }
                  
                    if (checkBoxCommandInterface.IsEnabled)
                    {
                        // An indeterminate (null) checkbox is written as "No".
                        if (MsComms.SetParam("CommandInterface", checkBoxCommandInterface.IsChecked == true ? "Yes" : "No", true, ref responseCode))
                        {
                            successWriteCount++;
                        }
                        else
                        {
                            failureWriteCount++;
                        }
                    }


                    // Same rule as reading: one failure out of two writes reports an error.
                    if (this.verbose)
                    {
                        if (successWriteCount > failureWriteCount)
                        {
                            MessageBox.Show(Constants.ConfigWriteSuccess, Constants.Success, MessageBoxButton.OK,MessageBoxImage.Information); // Good response from instrument.
                        }
                        else
                        {
                            MessageBox.Show(Constants.InvalidResponse, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand); // Bad response from instrument.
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
                var window = new ConfigureMultiloggerWindow();
                window.Show();
                MsComms.CloseFtdi();
                // The handler is detached so the next page is not joined by the access selection
                // window. The FTDI link is therefore closed here instead.
                this.Closing -= windowClosing;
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
                var window = new ConfigureDataFlow();
                window.Show();
                MsComms.CloseFtdi();
                this.Closing -= windowClosing;
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonAboutCommandInterface_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string parameter = "CommandInterface";
                // The help text is looked up by the same parameter name that is sent to the
                // instrument.
                MessageBox.Show("Parameter name: " + parameter + "\n\n" + Common.GetExtendedDescription(parameter), "Description for parameter " + parameter);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonAboutCommandBaudrate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string parameter = "CommandBaudrate";
                MessageBox.Show("Parameter name: " + parameter + "\n\n" + Common.GetExtendedDescription(parameter), "Description for parameter " + parameter);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }
    }
}
