/*
 * Runs the start window, which applies the saved theme, loads the parameter list and lets the user
 * pick one of three modes. Each mode button writes its choice into shared static flags on Common,
 * opens the next window, closes the FTDI link and then closes this window. The closing handler is
 * detached before that Close call, so only the button handler closes the FTDI link and
 * windowClosing does not close it a second time. Closing the window any other way still runs
 * windowClosing. Exceptions are shown in a message box instead of propagating.
 */
using System;
using System.Windows;
using WPF.Themes;

namespace BelvaRa
{
    /// <summary>
    /// Interaction logic for SelectAccessWindow.xaml
    /// </summary>
    public partial class SelectAccessWindow
    {
        #region WindowEventHandlers


        /// <summary>
        /// Select access window constructor
        /// </summary>
        public SelectAccessWindow()
        {
            InitializeComponent();
            // The theme from the saved setting is applied to the whole application before the
            // window appears, so the first window already uses the theme chosen in an earlier run.
            ThemeManager.ApplyTheme(Application.Current, Properties.Settings.Default.Theme);
            version.Content = "ver. " + Common.AppVersion;
            Title = "BelvaRa " + Common.AppVersion;
        }


        /// <summary>
        /// Windows closing event handler.
        /// </summary>
        private void windowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                MsComms.CloseFtdi();
            }

            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, Constants.ExceptionOccurred);
            }
        }


        /// <summary>
        /// Window loaded event handler
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                comboBoxThemes.ItemsSource = ThemeManager.GetThemes();
                comboBoxThemes.SelectedItem = Properties.Settings.Default.Theme;
                // The parameter list is passed by ref, so the call can assign a new object to the
                // shared Common.Parameters field.
                Common.ImportParameters("ParameterList.xml", ref Common.Parameters);
            }

            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, Constants.ExceptionOccurred);
            }
        }


        #endregion


        #region GUIEventHandlers

        /// <summary>
        /// Send receive button event handler
        /// </summary>
        private void buttonSendReceive_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Clearing the three flags makes this path independent of any earlier choice;
                // IsChecked is a nullable bool, so == true counts an indeterminate box as
                // unchecked.
                Common.ConfigureDevice = false;
                Common.AccessFlash = false;
                Common.LowLevelConfiguration = false;
                Common.DemoMode = checkBoxDemo.IsChecked == true;
                // The next window is shown before this one closes; under WPF's default shutdown
                // mode, closing the only open window first would end the application.
                SelectLocalRemoteWindow window = new SelectLocalRemoteWindow();
                window.Show();
                MsComms.CloseFtdi();
                // Unhooking windowClosing stops Close from calling CloseFtdi again right after the
                // call above.
                Closing -= windowClosing;
                Close();
            }

            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Access flash button event handler
        /// </summary>
        private void buttonAccessFlash_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Unlike the other two buttons, this handler leaves LowLevelConfiguration and
                // RemoteAccess at whatever values they already hold.
                Common.ConfigureDevice = false;
                Common.AccessFlash = true;
                Common.DemoMode = checkBoxDemo.IsChecked == true;
                SelectLocalRemoteWindow window = new SelectLocalRemoteWindow();
                window.Show();
                MsComms.CloseFtdi();
                Closing -= windowClosing;
                Close();
            }

            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Configure device button event handler
        /// </summary>
        private void buttonConfigure_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Common.ConfigureDevice = true;
                Common.AccessFlash = false;
                Common.LowLevelConfiguration = checkBoxLowLevel.IsChecked == true;
                Common.DemoMode = checkBoxDemo.IsChecked == true;
                // Only this button clears RemoteAccess.
                Common.RemoteAccess = false;

                // In demo mode the connection window is skipped and the low-level box picks
                // between the low-level and device-type windows; otherwise ConnectDeviceWindow
                // opens whatever the box says, and the choice stays in
                // Common.LowLevelConfiguration.
                if (Common.DemoMode)
                {
                    if (Common.LowLevelConfiguration)
                    {
                        ConfigureLowLevelWindow window = new ConfigureLowLevelWindow();
                        window.Show();
                    }

                    else
                    {
                        DeviceTypeWindow window = new DeviceTypeWindow();
                        window.Show();
                    }
                }

                else
                {
                    ConnectDeviceWindow window = new ConnectDeviceWindow();
                    window.Show();
                }

                MsComms.CloseFtdi();
                Closing -= windowClosing;
                Close();
            }

            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, Constants.ExceptionOccurred);
            }
        }

        #endregion

        private void comboBoxThemes_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // A null selection casts to null, and a non-string item throws
                // InvalidCastException, which the catch reports; saving the setting makes the
                // constructor apply this theme on the next start.
                Properties.Settings.Default.Theme = (string)comboBoxThemes.SelectedItem;
                ThemeManager.ApplyTheme(Application.Current, Properties.Settings.Default.Theme);
                Properties.Settings.Default.Save();
            }

            catch (Exception exception)
            {
                MessageBox.Show(exception.Message, Constants.ExceptionOccurred);
            }
        }
    }
}
