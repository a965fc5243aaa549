using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace BelvaRa {
    public partial class ConfigureSerialWindow : Window {

        private bool verbose;

        public ConfigureSerialWindow() {

            InitializeComponent();
            updateImage();

            foreach (string name in Enum.GetNames(typeof(EnablePorts))) {
                var fi = typeof(EnablePorts).GetField(name);
                var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), true);
                comboBoxEnablePort.Items.Add(attributes[0].Description);
            }
            comboBoxEnablePort.SelectedIndex = 0;

            foreach (string name in Enum.GetNames(typeof(Baudrates))) {
                var fi = typeof(Baudrates).GetField(name);
                var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), true);
                comboBoxBaudrate.Items.Add(attributes[0].Description);
            }
            comboBoxBaudrate.SelectedIndex = (int)Baudrates.B9600;

            foreach (string name in Enum.GetNames(typeof(DataBits))) {
                var fi = typeof(DataBits).GetField(name);
                var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), true);
                comboBoxDataBits.Items.Add(attributes[0].Description);
            }
            comboBoxDataBits.SelectedIndex = (int)DataBits.B8;

            foreach (string name in Enum.GetNames(typeof(ParityTypes))) {
                var fi = typeof(ParityTypes).GetField(name);
                var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), true);
                comboBoxParity.Items.Add(attributes[0].Description);
            }
            comboBoxParity.SelectedIndex = 0;

            foreach (string name in Enum.GetNames(typeof(StopBits))) {
                var fi = typeof(StopBits).GetField(name);
                var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), true);
                comboBoxStopBits.Items.Add(attributes[0].Description);
            }
            comboBoxStopBits.SelectedIndex = 0;

            foreach (string name in Enum.GetNames(typeof(Baudrates))) {
                var fi = typeof(Baudrates).GetField(name);
                var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), true);
                comboBoxBaudrate2.Items.Add(attributes[0].Description);
            }
            comboBoxBaudrate2.SelectedIndex = (int)Baudrates.B9600;

            foreach (string name in Enum.GetNames(typeof(DataBits))) {
                var fi = typeof(DataBits).GetField(name);
                var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), true);
                comboBoxDataBits2.Items.Add(attributes[0].Description);
            }
            comboBoxDataBits2.SelectedIndex = (int)DataBits.B8;

            foreach (string name in Enum.GetNames(typeof(ParityTypes))) {
                var fi = typeof(ParityTypes).GetField(name);
                var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), true);
                comboBoxParity2.Items.Add(attributes[0].Description);
            }
            comboBoxParity2.SelectedIndex = 0;

            foreach (string name in Enum.GetNames(typeof(StopBits))) {
                var fi = typeof(StopBits).GetField(name);
                var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), true);
                comboBoxStopBits2.Items.Add(attributes[0].Description);
            }
            comboBoxStopBits2.SelectedIndex = 0;

            foreach (string name in Enum.GetNames(typeof(LogModes))) {
                var fi = typeof(LogModes).GetField(name);
                var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), true);
                comboBoxLogMode.Items.Add(attributes[0].Description);
            }
            comboBoxLogMode.SelectedIndex = 0;

            foreach (string name in Enum.GetNames(typeof(Separators))) {
                var fi = typeof(Separators).GetField(name);
                var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), true);
                comboBoxSeparator.Items.Add(attributes[0].Description);
            }
            comboBoxSeparator.SelectedIndex = 0;

            buttonRead_Click(null, null);

            verbose = true;

        }

        private void windowClosing(object sender, CancelEventArgs e) {

            try {
                MsComms.CloseFtdi();
                var win = new SelectAccessWindow();
                win.Show();
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void updateChecks() {

            try {
                comboBoxBaudrate.IsEnabled = (comboBoxEnablePort.SelectedIndex != (int)EnablePorts.None);
                comboBoxDataBits.IsEnabled = (comboBoxEnablePort.SelectedIndex != (int)EnablePorts.None);
                comboBoxParity.IsEnabled = (comboBoxEnablePort.SelectedIndex != (int)EnablePorts.None);
                comboBoxStopBits.IsEnabled = (comboBoxEnablePort.SelectedIndex != (int)EnablePorts.None);
                checkBoxDualPort.IsEnabled = (comboBoxEnablePort.SelectedIndex == (int)EnablePorts.Both);
                comboBoxBaudrate2.IsEnabled = (checkBoxDualPort.IsChecked == true) && (comboBoxEnablePort.SelectedIndex == (int)EnablePorts.Both);
                comboBoxDataBits2.IsEnabled = (checkBoxDualPort.IsChecked == true) && (comboBoxEnablePort.SelectedIndex == (int)EnablePorts.Both);
                comboBoxParity2.IsEnabled = (checkBoxDualPort.IsChecked == true) && (comboBoxEnablePort.SelectedIndex == (int)EnablePorts.Both);
                comboBoxStopBits2.IsEnabled = (checkBoxDualPort.IsChecked == true) && (comboBoxEnablePort.SelectedIndex == (int)EnablePorts.Both);
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void updateImage() {

            try {
                image1.Source = new BitmapImage(new Uri("Images/morphstick_11b_125.png", UriKind.Relative));
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void buttonRead_Click(object sender, RoutedEventArgs e) {

            try {

                int goodAcks = 0;
                int badAcks = 0;
                string enablePort = String.Empty;
                string baudrate = String.Empty;
                string dataBits = String.Empty;
                string parity = String.Empty;
                string stopBits = String.Empty;
                string dualPort = String.Empty;
                string baudrate2 = String.Empty;
                string dataBits2 = String.Empty;
                string parity2 = String.Empty;
                string stopBits2 = String.Empty;
                string logMode = String.Empty;
                string separator = String.Empty;
                string disableLogging = String.Empty;

                if (!Common.DemoMode) {

                    if (MsComms.GetParam("EnablePort", ref enablePort, false)) {
                        int i = Array.FindIndex(Enum.GetNames(typeof(EnablePorts)), t => t.Equals(enablePort.Trim(), StringComparison.InvariantCultureIgnoreCase));
                        comboBoxEnablePort.SelectedIndex = Math.Max(0, i);
                        goodAcks++;
                    } else {
                        badAcks++;
                    }

                    if (MsComms.GetParam("Baudrate", ref baudrate, false)) {
                        int i = Array.FindIndex(Enum.GetNames(typeof(Baudrates)), t => t.Equals("B" + baudrate.Trim(), StringComparison.InvariantCultureIgnoreCase));
                        comboBoxBaudrate.SelectedIndex = Math.Max(0, i);
                        goodAcks++;
                    } else {
                        badAcks++;
                    }

                    if (MsComms.GetParam("Bits", ref dataBits, false)) {
                        int i = Array.FindIndex(Enum.GetNames(typeof(DataBits)), t => t.Equals("B" + dataBits.Trim(), StringComparison.InvariantCultureIgnoreCase));
                        comboBoxDataBits.SelectedIndex = Math.Max(0, i);
                        goodAcks++;
                    } else {
                        badAcks++;
                    }

                    if (MsComms.GetParam("Parity", ref parity, false)) {
                        int i = Array.FindIndex(Enum.GetNames(typeof(ParityTypes)), t => t.Equals(parity.Trim(), StringComparison.InvariantCultureIgnoreCase));
                        comboBoxParity.SelectedIndex = Math.Max(0, i);
                        goodAcks++;
                    } else {
                        badAcks++;
                    }

                    if (MsComms.GetParam("StopBits", ref stopBits, false)) {
                        int i = Array.FindIndex(Enum.GetNames(typeof(StopBits)), t => t.Equals("B" + stopBits.Trim(), StringComparison.InvariantCultureIgnoreCase));
                        comboBoxStopBits.SelectedIndex = Math.Max(0, i);
                        goodAcks++;
                    } else {
                        badAcks++;
                    }

                    if (MsComms.GetParam("DualPort", ref dualPort, false)) {
                        checkBoxDualPort.IsChecked = dualPort.Trim().ToLower() == "yes";
                        goodAcks++;
                    } else {
                        badAcks++;
                    }

                    if (MsComms.GetParam("Baudrate2", ref baudrate2, false)) {
                        int i = Array.FindIndex(Enum.GetNames(typeof(Baudrates)), t => t.Equals("B" + baudrate2.Trim(), StringComparison.InvariantCultureIgnoreCase));
                        comboBoxBaudrate2.SelectedIndex = Math.Max(0, i);
                        goodAcks++;
                    } else {
                        badAcks++;
                    }

                    if (MsComms.GetParam("Bits2", ref dataBits2, false)) {
                        int i = Array.FindIndex(Enum.GetNames(typeof(DataBits)), t => t.Equals("B" + dataBits2.Trim(), StringComparison.InvariantCultureIgnoreCase));
                        comboBoxDataBits2.SelectedIndex = Math.Max(0, i);
                        goodAcks++;
                    } else {
                        badAcks++;
                    }

                    if (MsComms.GetParam("Parity2", ref parity2, false)) {
                        int i = Array.FindIndex(Enum.GetNames(typeof(ParityTypes)), t => t.Equals(parity2.Trim(), StringComparison.InvariantCultureIgnoreCase));
                        comboBoxParity2.SelectedIndex = Math.Max(0, i);
                        goodAcks++;
                    } else {
                        badAcks++;
                    }

                    if (MsComms.GetParam("StopBits2", ref stopBits2, false)) {
                        int i = Array.FindIndex(Enum.GetNames(typeof(StopBits)), t => t.Equals("B" + stopBits2.Trim(), StringComparison.InvariantCultureIgnoreCase));
                        comboBoxStopBits2.SelectedIndex = Math.Max(0, i);
                        goodAcks++;
                    } else {
                        badAcks++;
                    }

                    if (MsComms.GetParam("LogMode", ref logMode, false)) {
                        int i = Array.FindIndex(Enum.GetNames(typeof(LogModes)), t => t.Equals(logMode.Trim(), StringComparison.InvariantCultureIgnoreCase));
                        comboBoxLogMode.SelectedIndex = Math.Max(0, i);
                        goodAcks++;
                    } else {
                        badAcks++;
                    }

                    if (MsComms.GetParam("Separator", ref separator, false)) {
                        int i = Array.FindIndex(Enum.GetNames(typeof(Separators)), t => t.Equals(separator.Trim(), StringComparison.InvariantCultureIgnoreCase));
                        comboBoxSeparator.SelectedIndex = Math.Max(0, i);
                        goodAcks++;
                    } else {
                        badAcks++;
                    }

                    if (MsComms.GetParam("DisableLogging", ref disableLogging, false)) {
                        checkBoxDisableLogging.IsChecked = disableLogging.Trim().ToLower() == "yes";
                        goodAcks++;
                    } else {
                        badAcks++;
                    }

                    if (verbose) {
                        if (goodAcks > badAcks) {
                            MessageBox.Show(Constants.ConfigReadSuccess, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                        } else {
                            MessageBox.Show(Constants.InvalidResponse, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }

                }

                updateChecks();

            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void buttonWrite_Click(object sender, RoutedEventArgs e) {

            try {

                int goodAcks = 0;
                int badAcks = 0;
                string value = String.Empty;

                if (!Common.DemoMode) {

                    if (comboBoxEnablePort.IsEnabled) {
                        if (MsComms.SetParam("EnablePort", Enum.GetNames(typeof(EnablePorts))[comboBoxEnablePort.SelectedIndex], true, ref value)) {
                            goodAcks++;
                        } else {
                            badAcks++;
                        }
                    }

                    if (comboBoxBaudrate.IsEnabled) {
                        if (MsComms.SetParam("Baudrate", Enum.GetNames(typeof(Baudrates))[comboBoxBaudrate.SelectedIndex].Substring(1), true, ref value)) {
                            goodAcks++;
                        } else {
                            badAcks++;
                        }
                    }

                    if (comboBoxDataBits.IsEnabled) {
                        if (MsComms.SetParam("Bits", Enum.GetNames(typeof(DataBits))[comboBoxDataBits.SelectedIndex].Substring(1), true, ref value)) {
                            goodAcks++;
                        } else {
                            badAcks++;
                        }
                    }

                    if (comboBoxParity.IsEnabled) {
                        if (MsComms.SetParam("Parity", Enum.GetNames(typeof(ParityTypes))[comboBoxParity.SelectedIndex], true, ref value)) {
                            goodAcks++;
                        } else {
                            badAcks++;
                        }
                    }

                    if (comboBoxStopBits.IsEnabled) {
                        if (MsComms.SetParam("StopBits", Enum.GetNames(typeof(StopBits))[comboBoxStopBits.SelectedIndex].Substring(1), true, ref value)) {
                            goodAcks++;
                        } else {
                            badAcks++;
                        }
                    }

                    if (checkBoxDualPort.IsEnabled) {
                        if (MsComms.SetParam("DualPort", (checkBoxDualPort.IsChecked == true) ? "Yes" : "No", true, ref value)) {
                            goodAcks++;
                        } else {
                            badAcks++;
                        }
                    }

                    if (comboBoxBaudrate2.IsEnabled) {
                        if (MsComms.SetParam("Baudrate2", Enum.GetNames(typeof(Baudrates))[comboBoxBaudrate2.SelectedIndex].Substring(1), true, ref value)) {
                            goodAcks++;
                        } else {
                            badAcks++;
                        }
                    }

                    if (comboBoxDataBits2.IsEnabled) {
                        if (MsComms.SetParam("Bits2", Enum.GetNames(typeof(DataBits))[comboBoxDataBits2.SelectedIndex].Substring(1), true, ref value)) {
                            goodAcks++;
                        } else {
                            badAcks++;
                        }
                    }

                    if (comboBoxParity2.IsEnabled) {
                        if (MsComms.SetParam("Parity2", Enum.GetNames(typeof(ParityTypes))[comboBoxParity2.SelectedIndex], true, ref value)) {
                            goodAcks++;
                        } else {
                            badAcks++;
                        }
                    }

                    if (comboBoxStopBits2.IsEnabled) {
                        if (MsComms.SetParam("StopBits2", Enum.GetNames(typeof(StopBits))[comboBoxStopBits2.SelectedIndex].Substring(1), true, ref value)) {
                            goodAcks++;
                        } else {
                            badAcks++;
                        }
                    }

                    if (comboBoxLogMode.IsEnabled) {
                        if (MsComms.SetParam("LogMode", Enum.GetNames(typeof(LogModes))[comboBoxLogMode.SelectedIndex], true, ref value)) {
                            goodAcks++;
                        } else {
                            badAcks++;
                        }
                    }

                    if (comboBoxSeparator.IsEnabled) {
                        if (MsComms.SetParam("Separator", Enum.GetNames(typeof(Separators))[comboBoxSeparator.SelectedIndex], true, ref value)) {
                            goodAcks++;
                        } else {
                            badAcks++;
                        }
                    }

                    if (checkBoxDisableLogging.IsEnabled) {
                        if (MsComms.SetParam("DisableLogging", (checkBoxDisableLogging.IsChecked == true) ? "Yes" : "No", true, ref value)) {
                            goodAcks++;
                        } else {
                            badAcks++;
                        }
                    }

                    if (verbose) {
                        if (goodAcks > badAcks) {
                            MessageBox.Show(Constants.ConfigWriteSuccess, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                        } else {
                            MessageBox.Show(Constants.InvalidResponse, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }

                }

            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void comboBoxEnablePort_SelectionChanged(object sender, SelectionChangedEventArgs e) {

            try {
                updateChecks();
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void checkBoxDualPort_Checked(object sender, RoutedEventArgs e) {

            try {
                updateChecks();
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void buttonPrevious_Click(object sender, RoutedEventArgs e) {

            try {
                var win = new ConfigureEthWindow();
                win.Show();
                MsComms.CloseFtdi();
                this.Closing -= new System.ComponentModel.CancelEventHandler(this.windowClosing);
                this.Close();
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void buttonNext_Click(object sender, RoutedEventArgs e) {

            try {
                var win = new ConfigureDataFlow();
                win.Show();
                MsComms.CloseFtdi();
                this.Closing -= new System.ComponentModel.CancelEventHandler(this.windowClosing);
                this.Close();
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void buttonAboutEnablePort_Click(object sender, RoutedEventArgs e) {

            try {
                string parameter = "EnablePort";
                MessageBox.Show($"Parameter name: {parameter}\n\n{Common.GetExtendedDescription(parameter)}", $"Description for parameter {parameter}");
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void buttonAboutBaudrate_Click(object sender, RoutedEventArgs e) {

            try {
                string parameter = "Baudrate";
                MessageBox.Show($"Parameter name: {parameter}\n\n{Common.GetExtendedDescription(parameter)}", $"Description for parameter {parameter}");
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void buttonAboutBits_Click(object sender, RoutedEventArgs e) {

            try {
                string parameter = "Bits";
                MessageBox.Show($"Parameter name: {parameter}\n\n{Common.GetExtendedDescription(parameter)}", $"Description for parameter {parameter}");
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void buttonAboutParity_Click(object sender, RoutedEventArgs e) {

            try {
                string parameter = "Parity";
                MessageBox.Show($"Parameter name: {parameter}\n\n{Common.GetExtendedDescription(parameter)}", $"Description for parameter {parameter}");
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void buttonAboutStopBits_Click(object sender, RoutedEventArgs e) {

            try {
                string parameter = "StopBits";
                MessageBox.Show($"Parameter name: {parameter}\n\n{Common.GetExtendedDescription(parameter)}", $"Description for parameter {parameter}");
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void buttonAboutBaudrate2_Click(object sender, RoutedEventArgs e) {

            try {
                string parameter = "Baudrate2";
                MessageBox.Show($"Parameter name: {parameter}\n\n{Common.GetExtendedDescription(parameter)}", $"Description for parameter {parameter}");
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void buttonAboutDualPort_Click(object sender, RoutedEventArgs e) {

            try {
                string parameter = "DualPort";
                MessageBox.Show($"Parameter name: {parameter}\n\n{Common.GetExtendedDescription(parameter)}", $"Description for parameter {parameter}");
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void buttonAboutBits2_Click(object sender, RoutedEventArgs e) {

            try {
                string parameter = "Bits2";
                MessageBox.Show($"Parameter name: {parameter}\n\n{Common.GetExtendedDescription(parameter)}", $"Description for parameter {parameter}");
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void buttonAboutParity2_Click(object sender, RoutedEventArgs e) {

            try{
                string parameter = "Parity2";
                MessageBox.Show($"Parameter name: {parameter}\n\n{Common.GetExtendedDescription(parameter)}", $"Description for parameter {parameter}");
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void buttonAboutStopBits2_Click(object sender, RoutedEventArgs e) {

            try {
                string parameter = "StopBits2";
                MessageBox.Show($"Parameter name: {parameter}\n\n{Common.GetExtendedDescription(parameter)}", $"Description for parameter {parameter}");
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void buttonAboutLogMode_Click(object sender, RoutedEventArgs e) {

            try {
                string parameter = "LogMode";
                MessageBox.Show($"Parameter name: {parameter}\n\n{Common.GetExtendedDescription(parameter)}", $"Description for parameter {parameter}");
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void buttonAboutSeparator_Click(object sender, RoutedEventArgs e) {

            try {
                string parameter = "Separator";
                MessageBox.Show($"Parameter name: {parameter}\n\n{Common.GetExtendedDescription(parameter)}", $"Description for parameter {parameter}");
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

        private void buttonAboutDisableLogging_Click(object sender, RoutedEventArgs e) {

            try {
                string parameter = "DisableLogging";
                MessageBox.Show($"Parameter name: {parameter}\n\n{Common.GetExtendedDescription(parameter)}", $"Description for parameter {parameter}");
            } catch (Exception ex) {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }

        }

    }

}
