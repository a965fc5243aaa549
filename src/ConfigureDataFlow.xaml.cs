using System;
using System.ComponentModel;
using System.Windows;

namespace BelvaRa
{
    /// <summary>
    /// Interaction logic for ConfigureDataFlow.xaml
    /// </summary>
    public partial class ConfigureDataFlow : Window
    {
        #region properties

        private bool verbose;

        #endregion

        #region methods

        public ConfigureDataFlow()
        {
            InitializeComponent();

            // Each list holds the Description texts in enum order, so an index is also the
            // position of the enum member name that is written.
            foreach (string name in Enum.GetNames(typeof(Targets)))
            {
                var attributes = (DescriptionAttribute[])typeof(Targets).GetField(name).GetCustomAttributes(typeof(DescriptionAttribute), true);
                comboBoxTarget.Items.Add(attributes[0].Description);
            }
            comboBoxTarget.SelectedIndex = 0;

            foreach (string name in Enum.GetNames(typeof(SerialTargets)))
            {
                var attributes = (DescriptionAttribute[])typeof(SerialTargets).GetField(name).GetCustomAttributes(typeof(DescriptionAttribute), true);
                comboBoxSerialTarget.Items.Add(attributes[0].Description);
            }
            comboBoxSerialTarget.SelectedIndex = 0;

            foreach (string name in Enum.GetNames(typeof(SerialModes)))
            {
                var attributes = (DescriptionAttribute[])typeof(SerialModes).GetField(name).GetCustomAttributes(typeof(DescriptionAttribute), true);
                comboBoxSerialMode.Items.Add(attributes[0].Description);
            }
            comboBoxSerialMode.SelectedIndex = 0;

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

        private void updateChecks()
        {
            // Write sends only enabled controls: the serial settings belong to the serial units.
            try
            {
                comboBoxSerialTarget.IsEnabled = Common.DeviceType == DeviceTypes.Ser2Eth || Common.DeviceType == DeviceTypes.Eth2Ser;
                comboBoxSerialMode.IsEnabled = Common.DeviceType == DeviceTypes.Ser2Eth || Common.DeviceType == DeviceTypes.Eth2Ser;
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
                string target = string.Empty;
                string serialTarget = string.Empty;
                string serialMode = string.Empty;

                if (!Common.DemoMode)
                {
                    // A reply is matched to an enum member name ignoring case and spaces. One
                    // that matches nothing selects the first item.
                    if (MsComms.GetParam("Target", ref target, false))
                    {
                        int i = Array.FindIndex(Enum.GetNames(typeof(Targets)), t => t.Equals(target.Trim(), StringComparison.InvariantCultureIgnoreCase));
                        comboBoxTarget.SelectedIndex = Math.Max(0, i);
                        countOk++;
                    }
                    else
                    {
                        countFail++;
                    }

                    if (Common.DeviceType == DeviceTypes.Ser2Eth || Common.DeviceType == DeviceTypes.Eth2Ser)
                    {
                        if (MsComms.GetParam("SerialTarget", ref serialTarget, false))
                        {
                            int i = Array.FindIndex(Enum.GetNames(typeof(SerialTargets)), t => t.Equals(serialTarget.Trim(), StringComparison.InvariantCultureIgnoreCase));
                            comboBoxSerialTarget.SelectedIndex = Math.Max(0, i);
                            countOk++;
                        }
                        else
                        {
                            countFail++;
                        }

                        if (MsComms.GetParam("SerialMode", ref serialMode, false))
                        {
                            int i = Array.FindIndex(Enum.GetNames(typeof(SerialModes)), t => t.Equals(serialMode.Trim(), StringComparison.InvariantCultureIgnoreCase));
                            comboBoxSerialMode.SelectedIndex = Math.Max(0, i);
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
                            MessageBox.Show(Constants.ConfigReadSuccess, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show(Constants.InvalidResponse, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }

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
                int countOk = 0;
                int countFail = 0;
                string response = string.Empty;

                if (!Common.DemoMode)
                {
                    // Each value goes out as its enum member name, e.g. "Flash".
                    if (comboBoxTarget.IsEnabled)
                    {
                        if (MsComms.SetParam("Target", Enum.GetNames(typeof(Targets))[comboBoxTarget.SelectedIndex], true, ref response))
                        {
                            countOk++;
                        }
                        else
                        {
                            countFail++;
                        }
                    }

                    if (comboBoxSerialTarget.IsEnabled)
                    {
                        if (MsComms.SetParam("SerialTarget", Enum.GetNames(typeof(SerialTargets))[comboBoxSerialTarget.SelectedIndex], true, ref response))
                        {
                            countOk++;
                        }
                        else
                        {
                            countFail++;
                        }
                    }

                    if (comboBoxSerialMode.IsEnabled)
                    {
                        if (MsComms.SetParam("SerialMode", Enum.GetNames(typeof(SerialModes))[comboBoxSerialMode.SelectedIndex], true, ref response))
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
                // Back to the page that led here for this unit.
                if (Common.DeviceType == DeviceTypes.Ser2Eth || Common.DeviceType == DeviceTypes.Eth2Ser)
                {
                    ConfigureSerialWindow configureSerialWindow = new ConfigureSerialWindow();
                    configureSerialWindow.Show();
                }
                else if (Common.DeviceType == DeviceTypes.Kbd2EthMulti5)
                {
                    ConfigureCommandInterfaceWindow configureCommandInterfaceWindow = new ConfigureCommandInterfaceWindow();
                    configureCommandInterfaceWindow.Show();
                }
                else if (Common.DeviceType == DeviceTypes.Kbd2EthMulti3)
                {
                    ConfigureMultiloggerWindow configureMultiloggerWindow = new ConfigureMultiloggerWindow();
                    configureMultiloggerWindow.Show();
                }
                else
                {
                    ConfigureKeyboardWindow configureKeyboardWindow = new ConfigureKeyboardWindow();
                    configureKeyboardWindow.Show();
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

        private void buttonNext_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ConfigureHeaderWindow configureHeaderWindow = new ConfigureHeaderWindow();
                configureHeaderWindow.Show();
                MsComms.CloseFtdi();
                this.Closing -= new CancelEventHandler(windowClosing);
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonAboutTarget_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                const string parameterName = "Target";
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName), "Description for parameter " + parameterName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonAboutSerialTarget_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                const string parameterName = "SerialTarget";
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName), "Description for parameter " + parameterName);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonAboutSerialMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                const string parameterName = "SerialMode";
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
