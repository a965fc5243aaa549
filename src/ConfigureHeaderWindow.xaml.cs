/*
 * A WPF window that reads header, separator, channel-header and heartbeat parameters from the
 * connected unit into its controls, and writes the controls back one named parameter at a time
 * through MsComms.GetParam and MsComms.SetParam. The constructor fills the separator list, runs a
 * silent read, then sets the verbose flag so later Read and Write clicks report a summary.
 * updateChecks enables or disables the channel-header and heartbeat fields from the check boxes
 * and Common.DeviceType, and the write path sends only enabled controls, so enablement decides
 * what is written. Previous and Next open the neighbouring wizard window, close the com port and
 * detach the closing handler, so only a direct close returns to the start window.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BelvaRa
{
    public partial class ConfigureHeaderWindow : Window
    {
        /// <summary>
        /// Stays off during the constructor's first read so that opening the window shows no
        /// success or error box. It is set true afterwards so that Read and Write clicks report
        /// their tally.
        /// </summary>
        private bool verbose = false;

        /// <summary>
        /// The order matters. The separator list must be filled before the read, because the read
        /// selects an entry in it by index, and verbose must still be false while that read runs.
        /// </summary>
        public ConfigureHeaderWindow()
        {
            // This must come first, because every later step in the constructor touches controls
            // that it creates.
            InitializeComponent();

            // Update image and window
            updateImage();

            // Initialize ComboBox with possible separator 
            foreach (string item in Enum.GetNames(typeof(Separators)))
            { Attribute[] attrs = (Attribute[])typeof(Separators).GetField(item).GetCustomAttributes(typeof(DescriptionAttribute), true);
              // Each Separators member must carry a DescriptionAttribute. A member without one
              // leaves attrs empty, attrs[0] throws, and since the constructor has no try block
              // the window fails to construct. The list shows descriptions while the unit receives
              // the enum name, so item i must correspond to Enum.GetNames(...)[i].
              comboBoxSeparator2.Items.Add(((DescriptionAttribute)attrs[0]).Description);
            }
            // This default is overwritten by the read below if Separator2 is returned. Casting
            // NewLine to int gives its position in the list only while Separators values run 0, 1,
            // 2 and so on, because GetNames orders names by their values.
            comboBoxSeparator2.SelectedIndex = (int)Separators.NewLine;

            // Read settings from card
            buttonRead_Click(null, null);

            // Issue additional messages
            verbose = true;

        }

        // Close FTDI upon window closing
        private void windowClosing(object sender, CancelEventArgs e)
        {
            // This runs for any close that still has this handler attached, such as the title-bar
            // button. Previous and Next remove it first so that they do not also open the start
            // window.
            try
            {
                // Close com port
                MsComms.CloseFtdi();

                // Show start window
                SelectAccessWindow selectAccess = new SelectAccessWindow();
                // The start window is shown only after the port has closed. If CloseFtdi throws,
                // the start window is not shown and the catch only reports the message.
                selectAccess.Show();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        // Update control availability
        private void updateChecks()
        {
            // Called after every read and from the check-box handlers. The write path skips
            // disabled controls, so what this method enables is exactly what buttonWrite_Click
            // sends for these fields.
            try
            {
                // Controls tied to check boxes
                textBoxChannel0Header.IsEnabled = checkBoxChannelHeaders.IsChecked == true;
                // Channel 0 needs only the check box, and each further channel also needs a device
                // type with that many channels. Channel 1 needs Ser2Eth, Eth2Ser, Kbd2EthMulti3 or
                // Kbd2EthMulti5, channel 2 needs one of the two Multi types, and channels 3 and 4
                // need Kbd2EthMulti5 alone. For example, Kbd2EthMulti3 with the box checked
                // enables channels 0 to 2 and leaves 3 and 4 disabled.
                textBoxChannel1Header.IsEnabled = checkBoxChannelHeaders.IsChecked == true &&
                    (Common.DeviceType == DeviceTypes.Ser2Eth   || Common.DeviceType == DeviceTypes.Eth2Ser || 
                     Common.DeviceType == DeviceTypes.Kbd2EthMulti3 || Common.DeviceType == DeviceTypes.Kbd2EthMulti5);
                textBoxChannel2Header.IsEnabled = checkBoxChannelHeaders.IsChecked == true &&
                    (Common.DeviceType == DeviceTypes.Kbd2EthMulti3 || Common.DeviceType == DeviceTypes.Kbd2EthMulti5);
                textBoxChannel3Header.IsEnabled = checkBoxChannelHeaders.IsChecked == true &&
                    (Common.DeviceType == DeviceTypes.Kbd2EthMulti5);
                textBoxChannel4Header.IsEnabled = checkBoxChannelHeaders.IsChecked == true &&
                    (Common.DeviceType == DeviceTypes.Kbd2EthMulti5);
                // Comparing IsChecked with false means an unset (null) state disables the
                // heartbeat fields just as a checked box does. Only an explicit false enables
                // them.
                textBoxHeartbeatInterval.IsEnabled = checkBoxHeartbeatDisable.IsChecked == false;
                textBoxHeartbeatMessage.IsEnabled = checkBoxHeartbeatDisable.IsChecked == false;
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        // Update image
        private void updateImage()
        {
        }

        // Read from unit
        private void buttonRead_Click(object sender, RoutedEventArgs e)
        {
            // Reads each parameter separately, copies the trimmed reply into its control on
            // success, and counts each success or failure. A failed read leaves the control's
            // previous content in place rather than clearing it.
            try
            {
                int index;
                // These counts feed the summary. A Kbd2EthMulti5 unit is asked for 13 parameters,
                // a Kbd2EthMulti3 for 11, Ser2Eth or Eth2Ser for 10, and other types for 9.
                int parametersReadSuccess = 0;
                int parametersReadFailure = 0;

                // Store parameter results
                string headerInterval        = String.Empty;
                // Each reply is written into its own local by reference. The locals start empty
                // and are read only after GetParam reports success.
                string separator2            = String.Empty;
                string header                = String.Empty;
                string channelHeaders        = String.Empty;
                string channel0Header        = String.Empty;
                string channel1Header        = String.Empty;
                string channel2Header        = String.Empty;
                string channel3Header        = String.Empty;
                string channel4Header        = String.Empty;
                string headerPerFrameMode    = String.Empty;
                string heartbeatDisable      = String.Empty;
                string heartbeatInterval     = String.Empty;
                string heartbeatMessage      = String.Empty;

                // Bail out if in demo mode
                if (Common.DemoMode == true)
                { updateChecks();
                  // In demo mode no parameter is requested and no message is shown. updateChecks
                  // still runs, so enablement matches the check boxes' current state.
                  return; }

                // HeaderInterval, or TimestampInterval if not available
                if ((MsComms.GetParam("HeaderInterval", ref headerInterval, false) == true) ||
                    (MsComms.GetParam("TimestampInterval", ref headerInterval, false) == true))
                { textBoxInterval.Text = headerInterval.Trim();
                  // Reached when either name answered. The || short-circuits, so TimestampInterval
                  // is requested only after HeaderInterval fails, and both fill the same
                  // headerInterval string. If both fail, that counts as one failure, not two.
                  parametersReadSuccess++;
                }
                else { parametersReadFailure++; }

                // Separator2
                if (MsComms.GetParam("Separator2", ref separator2, false) == true)
                {
                    // Matches the trimmed reply against the enum names, ignoring case, so a reply
                    // such as " newline " finds NewLine. The descriptions shown in the list are
                    // not compared.
                    index = Array.FindIndex(Enum.GetNames(typeof(Separators)), t => t.Equals(separator2.Trim(), 
                                StringComparison.InvariantCultureIgnoreCase));
                    // FindIndex gives -1 when no name matches, and Math.Max turns that into 0. So
                    // an unknown reply selects the first entry and still counts as a success.
                    comboBoxSeparator2.SelectedIndex = Math.Max(0, index);
                    parametersReadSuccess++;
                }
                else { parametersReadFailure++; }

                // Header
                if (MsComms.GetParam("Header", ref header, false) == true)
                {
                    textBoxDeviceHeader.Text = header.Trim();
                    parametersReadSuccess++;
                }
                else { parametersReadFailure++; }

                // ChannelHeaders
                if (MsComms.GetParam("ChannelHeaders", ref channelHeaders, false) == true)
                {
                    // Only "yes", in any case and after trimming, checks the box. "no", an empty
                    // reply or any other text unchecks it.
                    checkBoxChannelHeaders.IsChecked = (channelHeaders.Trim().ToLower() == "yes");
                    parametersReadSuccess++;
                }
                else { parametersReadFailure++; }

                // Channel0Header
                if (MsComms.GetParam("Channel0Header", ref channel0Header, false) == true)
                {
                    // The channel 0 box is filled whatever the device type; only its enablement
                    // depends on the ChannelHeaders check box.
                    textBoxChannel0Header.Text = channel0Header.Trim();
                    parametersReadSuccess++;
                }
                else { parametersReadFailure++; }

                // Channel1Header, Channel2Header, Channel3Header, and Channel4Header - only Ser2Eth, Eth2Ser, KBD2EthMulti3 and KBD2EthMulti5
                if (Common.DeviceType == DeviceTypes.Ser2Eth ||
                    Common.DeviceType == DeviceTypes.Eth2Ser ||
                    Common.DeviceType == DeviceTypes.Kbd2EthMulti3 || 
                    Common.DeviceType == DeviceTypes.Kbd2EthMulti5)
                {
                    // Channel1Header
                    if (MsComms.GetParam("Channel1Header", ref channel1Header, false) == true)
                    {
                        // Channel fields are requested only for device types that have them,
                        // matching the enablement in updateChecks. For other types these text
                        // boxes keep whatever they held and nothing is counted.
                        textBoxChannel1Header.Text = channel1Header.Trim();
                        parametersReadSuccess++;
                    }
                    else { parametersReadFailure++; }

                    // Channel2Header and Channel3Header
                    if (Common.DeviceType == DeviceTypes.Kbd2EthMulti3 || 
                        Common.DeviceType == DeviceTypes.Kbd2EthMulti5)
                    {
                        // Channel2Header
                        if (MsComms.GetParam("Channel2Header", ref channel2Header, false) == true)
                        {
                            textBoxChannel2Header.Text = channel2Header.Trim();
                            parametersReadSuccess++;
                        }
                        else { parametersReadFailure++; }
                          
                        // Channel3Header and Channel4Header - only KBD2EthMulti5
                        if (Common.DeviceType == DeviceTypes.Kbd2EthMulti5)
                        {
                            // Channel3Header
                            if (MsComms.GetParam("Channel3Header", ref channel3Header, false) == true)
                            {
                                textBoxChannel3Header.Text = channel3Header.Trim();
                                parametersReadSuccess++;
                            }
                            else { parametersReadFailure++; }

                             // Channel4Header
                            if (MsComms.GetParam("Channel4Header", ref channel4Header, false) == true)
                            {
                                textBoxChannel4Header.Text = channel4Header.Trim();
                                parametersReadSuccess++;
                            }
                            else { parametersReadFailure++; }
                        }
                    }
                }

                // HeaderPerFrameMode
                if (MsComms.GetParam("HeaderPerFrameMode", ref headerPerFrameMode, false) == true)
                {
                    // This follows the same yes-only rule as ChannelHeaders: any reply other than
                    // yes clears the box.
                    checkBoxHeaderPerFrameMode.IsChecked = (headerPerFrameMode.Trim().ToLower() == "yes");
                    parametersReadSuccess++;
                }
                else { parametersReadFailure++; }

                // HeartbeatDisable
                if (MsComms.GetParam("HeartbeatDisable", ref heartbeatDisable, false) == true)
                {
                    // The value read here decides, through updateChecks at the end, whether the
                    // heartbeat interval and message boxes stay editable, and so whether Write
                    // sends them.
                    checkBoxHeartbeatDisable.IsChecked = (heartbeatDisable.Trim().ToLower() == "yes");
                    parametersReadSuccess++;
                }
                else { parametersReadFailure++; }

                // HeartbeatInterval
                if (MsComms.GetParam("HeartbeatInterval", ref heartbeatInterval, false) == true)
                {
                    textBoxHeartbeatInterval.Text = heartbeatInterval.Trim();
                    parametersReadSuccess++;
                }
                else { parametersReadFailure++; }

                // HeartbeatMessage
                if (MsComms.GetParam("HeartbeatMessage", ref heartbeatMessage, false) == true)
                {
                    // The message is trimmed here and again on Write, so leading or trailing
                    // spaces in it are neither shown nor sent back.
                    textBoxHeartbeatMessage.Text = heartbeatMessage.Trim();
                    parametersReadSuccess++;
                }
                else { parametersReadFailure++; }

                // Show reply to human
                if (verbose == true)
                {
                    // Success needs strictly more successes than failures. For example, 5 of 9
                    // read gives 5 > 4 and the success box, and 4 of 9 gives 4 < 5 and the error
                    // box. With 10 parameters, 5 each is a tie and also shows the error.
                    if (parametersReadSuccess > parametersReadFailure)
                    { MessageBox.Show(Constants.ConfigReadSuccess, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information); }
                    else
                    { MessageBox.Show(Constants.InvalidResponse, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error); }
                }
                // This runs after all check boxes are set, so enablement reflects the values just
                // read. An exception thrown earlier jumps to the catch and skips it.
                updateChecks();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        // Write to unit
        private void buttonWrite_Click(object sender, RoutedEventArgs e)
        {
            // Writes each enabled control to its named parameter and counts each success or
            // failure; disabled controls are neither sent nor counted. The shared response string
            // receives each reply and is overwritten by the next call without being read.
            try
            {
                int parametersWriteSuccess = 0;
                int parametersWriteFailure = 0;

                // Response from unit
                string response = String.Empty;

                // Demo mode returns without writing and without any message, unlike the read,
                // which still refreshes enablement.
                if (Common.DemoMode == true)
                { return; }

                // HeaderInterval, or TimestampInterval if not accepted
                if (textBoxInterval.IsEnabled == true)
                {
                    // If the unit rejects HeaderInterval, the same text is offered as
                    // TimestampInterval. The second call is made only when the first returns
                    // false, and the pair counts once.
                    if (MsComms.SetParam("HeaderInterval", textBoxInterval.Text.Trim(), true, ref response)   == true ||
                        MsComms.SetParam("TimestampInterval", textBoxInterval.Text.Trim(), true, ref response) == true)
                    { parametersWriteSuccess++; }
                    else                                                { parametersWriteFailure++; }
                }

                // Separator2
                if (comboBoxSeparator2.IsEnabled == true)
                {
                    // Sends the enum name at the selected position, not the description shown,
                    // relying on the list having been filled in GetNames order in the constructor.
                    // With nothing selected, SelectedIndex is -1 and indexing throws. The catch
                    // then reports the exception, so no summary appears and parameters after this
                    // one are not written.
                    if (MsComms.SetParam("Separator2", (Enum.GetNames(typeof(Separators))[comboBoxSeparator2.SelectedIndex]), true, ref response) == true)
                    { parametersWriteSuccess++; }
                    else                                                                  { parametersWriteFailure++; }

                }

                // Header
                if (textBoxDeviceHeader.IsEnabled == true)
                {
                    // The header text is trimmed before sending, so it matches how the read
                    // displays it.
                    if (MsComms.SetParam("Header", textBoxDeviceHeader.Text.Trim(), true, ref response)   == true)
                    { parametersWriteSuccess++; }
                    else                                                { parametersWriteFailure++; }
                }

                // ChannelHeaders
                if (checkBoxChannelHeaders.IsEnabled == true)
                {
                    // Booleans are sent as "Yes" or "No", and an unset check box sends "No". This
                    // matches the read side, which accepts "yes" in any case.
                    if (MsComms.SetParam("ChannelHeaders", ((checkBoxChannelHeaders.IsChecked == true) ? "Yes" : "No"), true, ref response) == true)
                    { parametersWriteSuccess++; }
                    else                                                        { parametersWriteFailure++; }
                }

                // Channel0Header
                if (textBoxChannel0Header.IsEnabled == true)
                {
                    if (MsComms.SetParam("Channel0Header", textBoxChannel0Header.Text.Trim(), true, ref response) == true)
                    { parametersWriteSuccess++; }
                    else                                                        { parametersWriteFailure++; }
                }

                // Channel1Header, Channel2Header, Channel3Header, and Channel4Header - only Ser2Eth, Eth2Ser, KBD2EthMulti3 and KBD2EthMulti5
                if (Common.DeviceType == DeviceTypes.Ser2Eth ||
                    Common.DeviceType == DeviceTypes.Eth2Ser ||
                    Common.DeviceType == DeviceTypes.Kbd2EthMulti3 ||
                    Common.DeviceType == DeviceTypes.Kbd2EthMulti5)
                {
                    // Channel1Header
                    if (textBoxChannel1Header.IsEnabled == true)
                    {
                        // These device-type checks repeat the rule in updateChecks. A channel box
                        // that updateChecks disabled, for instance because ChannelHeaders is
                        // unchecked, is skipped even on a device that has the channel.
                        if (MsComms.SetParam("Channel1Header", textBoxChannel1Header.Text.Trim(), true, ref response) == true)
                        { parametersWriteSuccess++; }
                        else                                                    { parametersWriteFailure++; }
                    }

                    // Channel2Header and Channel3Header
                    if (Common.DeviceType == DeviceTypes.Kbd2EthMulti3 || 
                        Common.DeviceType == DeviceTypes.Kbd2EthMulti5)
                    {
                        // Channel2Header
                        if (textBoxChannel2Header.IsEnabled == true)
                        {
                            if (MsComms.SetParam("Channel2Header", textBoxChannel2Header.Text.Trim(), true, ref response) == true)
                            { parametersWriteSuccess++; }
                            else                                                    { parametersWriteFailure++; }
                        }

                        // Channel3Header and Channel4Header - only KBD2EthMulti5
                        if (Common.DeviceType == DeviceTypes.Kbd2EthMulti5)
                        {
                            // Channel3Header
                            if (textBoxChannel3Header.IsEnabled == true)
                            {
                                if (MsComms.SetParam("Channel3Header", textBoxChannel3Header.Text.Trim(), true, ref response) == true)
                                { parametersWriteSuccess++; }
                                else                                                    { parametersWriteFailure++; }
                            }

                            // Channel4Header
                            if (textBoxChannel4Header.IsEnabled == true)
                            {
                                if (MsComms.SetParam("Channel4Header", textBoxChannel4Header.Text.Trim(), true, ref response) == true)
                                { parametersWriteSuccess++; }
                                else                                                    { parametersWriteFailure++; }
                            }
                        }
                    }
                }

                // HeaderPerFrameMode
                if (checkBoxHeaderPerFrameMode.IsEnabled == true)
                {
                    if (MsComms.SetParam("HeaderPerFrameMode", ((checkBoxHeaderPerFrameMode.IsChecked == true) ? "Yes" : "No"), true, ref response) == true)
                    { parametersWriteSuccess++; }
                    else                                                                 {  parametersWriteFailure++; }
                }

                // HeartbeatDisable
                if (checkBoxHeartbeatDisable.IsEnabled == true)
                {
                    // HeartbeatDisable is written whenever its box is enabled. While it is
                    // checked, updateChecks has disabled the interval and message boxes, so those
                    // two parameters are not written at all.
                    if (MsComms.SetParam("HeartbeatDisable", ((checkBoxHeartbeatDisable.IsChecked == true) ? "Yes" : "No"), true, ref response) == true)
                    { parametersWriteSuccess++; }
                    else                                                            { parametersWriteFailure++; }
                }

                // HeartbeatInterval
                if (textBoxHeartbeatInterval.IsEnabled == true)
                {
                    if (MsComms.SetParam("HeartbeatInterval", textBoxHeartbeatInterval.Text.Trim(), true, ref response) == true)
                    { parametersWriteSuccess++; }
                    else                                                            { parametersWriteFailure++; }
                }

                // HeartbeatMessage
                if (textBoxHeartbeatMessage.IsEnabled == true)
                {
                    // This is the last parameter sent. Every write that reaches this point has
                    // been counted, so the summary below covers all enabled controls.
                    if (MsComms.SetParam("HeartbeatMessage", textBoxHeartbeatMessage.Text.Trim(), true, ref response) == true)
                    { parametersWriteSuccess++; }
                    else                                                            { parametersWriteFailure++; }
                }

                // Show reply to human
                if (verbose == true)
                {
                    // Uses the same strict-majority rule as the read summary. No summary is shown
                    // when an exception ends the write early.
                    if (parametersWriteSuccess > parametersWriteFailure)
                    { MessageBox.Show(Constants.ConfigWriteSuccess, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information); }
                    else
                    { MessageBox.Show(Constants.InvalidResponse, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error); }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }

        }

        // Channel headers check box
        private void checkBoxChannelHeaders_Checked(object sender, RoutedEventArgs e)
        {
            // Recomputes which channel-header boxes are enabled whenever this handler fires.
            try
            { updateChecks(); }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        // Heartbeat disable check box
        private void checkBoxHeartbeatDisable_Checked(object sender, RoutedEventArgs e)
        {
            // Recomputes whether the heartbeat interval and message boxes are editable.
            try
            { updateChecks(); }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        // Previous
        private void buttonPrevious_Click(object sender, RoutedEventArgs e)
        {
            // Opens the previous wizard window before closing this one. Removing windowClosing
            // before Close stops the closing handler from closing the com port a second time and
            // from opening the start window.
            try
            {
                // Show previous window
                ConfigureDataFlow configureDataFlow = new ConfigureDataFlow();
                configureDataFlow.Show();

                // Close com port
                MsComms.CloseFtdi(); Closing -= windowClosing;
                Close();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }

        }

        // Next
        private void buttonNext_Click(object sender, RoutedEventArgs e)
        {
            // This follows the same sequence as Previous but leads to the timestamping window. If
            // CloseFtdi throws, the next window is already shown and this one stays open.
            try
            {
                // Show next window
                ConfigureTimestampingWindow configureTimestampingWindow = new ConfigureTimestampingWindow();
                configureTimestampingWindow.Show();

                // Close com port
                MsComms.CloseFtdi(); Closing -= windowClosing;
                Close();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }

        }

        // Header interval about button
        private void buttonAboutInactivityInterval_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each about button shows the text from Common.GetExtendedDescription for one
                // parameter name, with the name in both the text and the title. This one always
                // uses HeaderInterval, even though the read and write may fall back to
                // TimestampInterval.
                string parameterName = "HeaderInterval";
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName),
                   "Description for parameter " + parameterName);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        // Separator2 about button
        private void buttonAboutSeparator2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string parameterName = "Separator2";
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName),
                   "Description for parameter " + parameterName);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        // DeviceHeader about button
        private void buttonAboutDeviceHeader_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string parameterName = "Header";
                // The name here is "Header", the parameter written from textBoxDeviceHeader, not
                // the button's DeviceHeader label.
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName),
                    "Description for parameter " + parameterName);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        // Channel headers about button
        private void buttonAboutChannelHeaders_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string parameterName = "ChannelHeaders";
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName),
                   "Description for parameter " + parameterName);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        // Channel0Header about button
        private void buttonAboutCh0Header_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string parameterName = "Channel0Header";
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName),
                   "Description for parameter " + parameterName);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        // Channel1Header about button
        private void buttonAboutCh1Header_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string parameterName = "Channel1Header";
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName),
                   "Description for parameter " + parameterName);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        // Channel2Header about button
        private void buttonAboutCh2Header_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string parameterName = "Channel2Header";
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName),
                   "Description for parameter " + parameterName);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        // Channel3Header about button
        private void buttonAboutCh3Header_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string parameterName = "Channel3Header";
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName),
                   "Description for parameter " + parameterName);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        // Channel4Header about button
        private void buttonAboutCh4Header_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string parameterName = "Channel4Header";
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName),
                  "Description for parameter " + parameterName);

            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        // HeaderPerFrameMode about button
        private void buttonAboutHeaderPerFrameMode_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string parameterName = "HeaderPerFrameMode";
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName),
                  "Description for parameter " + parameterName);

            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        // HeartbeatDisable about button
        private void buttonAboutHeartbeatDisable_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string parameterName = "HeartbeatDisable";
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName),
                   "Description for parameter " + parameterName);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        // HeartbeatInterval about button
        private void buttonAboutHeartbeatInterval_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string parameterName = "HeartbeatInterval";
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName),
                   "Description for parameter " + parameterName);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        // HeartbeatMessage about button
        private void buttonAboutHeartbeatMessage_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string parameterName = "HeartbeatMessage";
                MessageBox.Show("Parameter name: " + parameterName + "\n\n" + Common.GetExtendedDescription(parameterName),
                   "Description for parameter " + parameterName);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }
    }
}
