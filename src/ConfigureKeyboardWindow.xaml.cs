using System;
using System.ComponentModel;
using System.Windows;

namespace BelvaRa
{
    /// <summary>
    /// Interaction logic for ConfigureKeyboardWindow.xaml
    /// </summary>
    public partial class ConfigureKeyboardWindow : Window
    {
        #region properties

        private bool verbose;

        #endregion

        #region methods

        public ConfigureKeyboardWindow()
        {
            InitializeComponent();

            // Each list holds the Description texts in enum order, so an index is also the
            // position of the enum member name that is written.
            foreach (string name in Enum.GetNames(typeof(Layouts)))
            {
                var attributes = (DescriptionAttribute[])typeof(Layouts).GetField(name).GetCustomAttributes(typeof(DescriptionAttribute), true);
                comboBoxLayout.Items.Add(attributes[0].Description);
            }
            comboBoxLayout.SelectedIndex = (int)Layouts.EnglishUSStandard;

            foreach (string name in Enum.GetNames(typeof(SpecialKeys)))
            {
                var attributes = (DescriptionAttribute[])typeof(SpecialKeys).GetField(name).GetCustomAttributes(typeof(DescriptionAttribute), true);
                comboBoxSpecialKeys.Items.Add(attributes[0].Description);
            }
            comboBoxSpecialKeys.SelectedIndex = 0;

            foreach (string name in Enum.GetNames(typeof(FrameFilterLevels)))
            {
                var attributes = (DescriptionAttribute[])typeof(FrameFilterLevels).GetField(name).GetCustomAttributes(typeof(DescriptionAttribute), true);
                comboBoxFrameFilter.Items.Add(attributes[0].Description);
            }
            comboBoxFrameFilter.SelectedIndex = 0;

            foreach (string name in Enum.GetNames(typeof(UsbDeviceSpeeds)))
            {
                var attributes = (DescriptionAttribute[])typeof(UsbDeviceSpeeds).GetField(name).GetCustomAttributes(typeof(DescriptionAttribute), true);
                comboBoxUsbSpeed.Items.Add(attributes[0].Description);
            }
            comboBoxUsbSpeed.SelectedIndex = 0;

            // The first read runs while verbose is still false, so opening the window shows no
            // message box.
            buttonRead_Click(null, null);
            verbose = true;
        }

        private void windowClosing(object sender, CancelEventArgs e)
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

        private void buttonRead_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int countOk = 0;
                int countFail = 0;
                string layout = string.Empty;
                string specialKeys = string.Empty;
                string frameFilter = string.Empty;
                string usbSpeed = string.Empty;

                if (!Common.DemoMode)
                {
                    // A reply is matched to an enum member name ignoring case and spaces. One
                    // that matches nothing selects the first item.
                    if (MsComms.GetParam("Layout", ref layout, false))
                    {
                        int i = Array.FindIndex(Enum.GetNames(typeof(Layouts)), t => t.Equals(layout.Trim(), StringComparison.InvariantCultureIgnoreCase));
                        comboBoxLayout.SelectedIndex = Math.Max(0, i);
                        countOk++;
                    }
                    else
                    {
                        countFail++;
                    }

                    if (MsComms.GetParam("SpecialKeys", ref specialKeys, false))
                    {
                        int i = Array.FindIndex(Enum.GetNames(typeof(SpecialKeys)), t => t.Equals(specialKeys.Trim(), StringComparison.InvariantCultureIgnoreCase));
                        comboBoxSpecialKeys.SelectedIndex = Math.Max(0, i);
                        countOk++;
                    }
                    else
                    {
                        countFail++;
                    }

                    if (MsComms.GetParam("FrameFilter", ref frameFilter, false))
                    {
                        int i = Array.FindIndex(Enum.GetNames(typeof(FrameFilterLevels)), t => t.Equals(frameFilter.Trim(), StringComparison.InvariantCultureIgnoreCase));
                        comboBoxFrameFilter.SelectedIndex = Math.Max(0, i);
                        countOk++;
                    }
                    else
                    {
                        countFail++;
                    }

                    if (MsComms.GetParam("UsbSpeed", ref usbSpeed, false))
                    {
                        int i = Array.FindIndex(Enum.GetNames(typeof(UsbDeviceSpeeds)), t => t.Equals(usbSpeed.Trim(), StringComparison.InvariantCultureIgnoreCase));
                        comboBoxUsbSpeed.SelectedIndex = Math.Max(0, i);
                        countOk++;
                    }
                    else
                    {
                        countFail++;
                    }

                    if (verbose)
                    {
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
                int countOk = 0;
                int countFail = 0;
                string response = string.Empty;

                if (!Common.DemoMode)
                {
                    // Each value goes out as its enum member name, e.g. "EnglishUK".
                    if (comboBoxLayout.IsEnabled)
                    {
                        if (MsComms.SetParam("Layout", Enum.GetNames(typeof(Layouts))[comboBoxLayout.SelectedIndex], true, ref response))
                        {
                            countOk++;
                        }
                        else
                        {
                            countFail++;
                        }
                    }

                    if (comboBoxSpecialKeys.IsEnabled)
                    {
                        if (MsComms.SetParam("SpecialKeys", Enum.GetNames(typeof(SpecialKeys))[comboBoxSpecialKeys.SelectedIndex], true, ref response))
                        {
                            countOk++;
                        }
                        else
                        {
                            countFail++;
                        }
                    }

                    if (comboBoxFrameFilter.IsEnabled)
                    {
                        if (MsComms.SetParam("FrameFilter", Enum.GetNames(typeof(FrameFilterLevels))[comboBoxFrameFilter.SelectedIndex], true, ref response))
                        {
                            countOk++;
                        }
                        else
                        {
                            countFail++;
                        }
                    }

                    if (comboBoxUsbSpeed.IsEnabled)
                    {
                        if (MsComms.SetParam("UsbSpeed", Enum.GetNames(typeof(UsbDeviceSpeeds))[comboBoxUsbSpeed.SelectedIndex], true, ref response))
                        {
                            countOk++;
                        }
                        else
                        {
                            countFail++;
                        }
                    }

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
                ConfigureEthWindow configureEthWindow = new ConfigureEthWindow();
                configureEthWindow.Show();
                MsComms.CloseFtdi();
                this.Closing -= new CancelEventHandler(windowClosing);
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
                // The multiloggers have their own page next, every other keyboard unit goes on
                // to the data flow.
                if (Common.DeviceType == DeviceTypes.Kbd2EthMulti3 || Common.DeviceType == DeviceTypes.Kbd2EthMulti5)
                {
                    ConfigureMultiloggerWindow configureMultiloggerWindow = new ConfigureMultiloggerWindow();
                    configureMultiloggerWindow.Show();
                }
                else
                {
                    ConfigureDataFlow configureDataFlow = new ConfigureDataFlow();
                    configureDataFlow.Show();
                }
                MsComms.CloseFtdi();
                this.Closing -= new CancelEventHandler(windowClosing);
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonAboutLayout_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                const string parameterName = "Layout";
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName), "Description for parameter " + parameterName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonAboutSpecialKeys_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                const string parameterName = "SpecialKeys";
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName), "Description for parameter " + parameterName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonAboutFrameFilter_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                const string parameterName = "FrameFilter";
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName), "Description for parameter " + parameterName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonAboutUsbSpeed_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                const string parameterName = "UsbSpeed";
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName), "Description for parameter " + parameterName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }
        #endregion
    }
}
