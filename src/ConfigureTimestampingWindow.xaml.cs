/*
 * Shows and edits a device's timestamping settings (enable flag, 12/24-hour format, clock
 * correction, NTP switch and four servers, time zone, daylight-saving rule) and the device clock
 * itself. Values move between the controls and the device through MsComms.GetParam/SetParam and
 * GetTime/SetTime, and no device call is made while Common.DemoMode is set. The constructor fills
 * the combo boxes, then runs the check, PC-time and read handlers silently before turning on
 * verbose messages. updateChecks derives each control's IsEnabled from the checkboxes, and the
 * write handler sends only enabled controls, so enabled state decides what gets written. Leaving
 * the window closes the FTDI link and opens another window.
 */
using Microsoft.Win32;
using System;
using System.Globalization;
using System.IO.Ports;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace BelvaRa
{
    /// <summary>
    /// Interaction logic for ConfigureTimestampingWindow.xaml
    /// </summary>
    public partial class ConfigureTimestampingWindow : Window
    {
        /// <summary>
        /// Gates the success and failure summary dialogs. It stays false while the constructor
        /// calls the handlers, so the initial check and read stay quiet. It becomes true only after
        /// those calls finish, so later button clicks report their results.
        /// </summary>
        bool verbose;

        /// <summary>
        /// The order here matters. The combo boxes must be filled before the read handler sets
        /// SelectedIndex on them. The PC time is loaded first, so it stays in the boxes whenever
        /// the device read of the clock fails or demo mode is on.
        /// </summary>
        public ConfigureTimestampingWindow()
        {
            InitializeComponent();
            comboBoxAmPm.Items.Add("AM");
            comboBoxAmPm.Items.Add("PM");
            comboBoxAmPm.SelectedIndex = 0;
            // Lists the enum members in declaration order, so combo index n always stands for
            // Enum.GetNames(...)[n]. The read handler and the write handler both rely on that
            // mapping.
            foreach (string name in Enum.GetNames(typeof(DaylighSavingTimeTypes)))
            {
                // attrs[0] assumes every enum member carries a DescriptionAttribute. A member
                // without one throws here, and the constructor has no try/catch around it.
                object[] attrs = typeof(DaylighSavingTimeTypes).GetField(name).GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), true);
                comboBoxDaylightSavingTime.Items.Add(((System.ComponentModel.DescriptionAttribute)attrs[0]).Description);
            }
            comboBoxDaylightSavingTime.SelectedIndex = 0;
            // Called with null sender and args, which is harmless because these handlers never
            // read them. verbose is still false, so only a communication failure in the check
            // produces a dialog.
            buttonCheck_Click(null, null);
            buttonUpdate_Click(null, null);
            buttonRead_Click(null, null);
            // From here on, the check, read and write handlers show their summary dialogs.
            verbose = true;
       }

        /// <summary>
        /// Runs on any close that still has this handler attached, for example the title-bar close
        /// button. It releases the FTDI connection and returns the user to SelectAccessWindow.
        /// buttonPrevious_Click and buttonNext_Click detach this handler before they close the
        /// window, so they do not also open that window.
        /// </summary>
        private void windowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                MsComms.CloseFtdi();
                SelectAccessWindow newWindow = new SelectAccessWindow();
                newWindow.Show();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        /// <summary>
        /// Recomputes IsEnabled for every editable control from the three checkboxes.
        /// buttonWrite_Click sends only the controls that are enabled, so this method also decides
        /// which parameters a write includes.
        /// </summary>
        private void updateChecks()
        {
            try
            {
                // IsChecked is a nullable bool, and comparing it with == true treats the
                // indeterminate state as unchecked. Clearing the timestamping box disables every
                // field below it.
                textBoxYear.IsEnabled = checkBoxEnableTimestamping.IsChecked == true;
                textBoxMonth.IsEnabled = checkBoxEnableTimestamping.IsChecked == true;
                textBoxDay.IsEnabled = checkBoxEnableTimestamping.IsChecked == true;
                textBoxHour.IsEnabled = checkBoxEnableTimestamping.IsChecked == true;
                textBoxMinute.IsEnabled = checkBoxEnableTimestamping.IsChecked == true;
                textBoxSecond.IsEnabled = checkBoxEnableTimestamping.IsChecked == true;
                checkBox12hFormat.IsEnabled = checkBoxEnableTimestamping.IsChecked == true;
                // The AM/PM selector is usable only when timestamping is on and the 12-hour format
                // is checked.
                comboBoxAmPm.IsEnabled = (checkBoxEnableTimestamping.IsChecked == true) && (checkBox12hFormat.IsChecked == true);
                textBoxClockCorrection.IsEnabled = checkBoxEnableTimestamping.IsChecked == true;
                checkBoxDisableNtp.IsEnabled = checkBoxEnableTimestamping.IsChecked == true;
                // NTP fields use IsChecked == false, so an indeterminate "disable NTP" box
                // disables them just as a checked one does. The time zone and daylight-saving
                // controls follow the same rule.
                textBoxNtpServer0.IsEnabled = (checkBoxEnableTimestamping.IsChecked == true) && (checkBoxDisableNtp.IsChecked == false);
                textBoxNtpServer1.IsEnabled = (checkBoxEnableTimestamping.IsChecked == true) && (checkBoxDisableNtp.IsChecked == false);
                textBoxNtpServer2.IsEnabled = (checkBoxEnableTimestamping.IsChecked == true) && (checkBoxDisableNtp.IsChecked == false);
                textBoxNtpServer3.IsEnabled = (checkBoxEnableTimestamping.IsChecked == true) && (checkBoxDisableNtp.IsChecked == false);
                textBoxTimeZone.IsEnabled = (checkBoxEnableTimestamping.IsChecked == true) && (checkBoxDisableNtp.IsChecked == false);
                comboBoxDaylightSavingTime.IsEnabled = (checkBoxEnableTimestamping.IsChecked == true) && (checkBoxDisableNtp.IsChecked == false);
             }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        private void updateImage()
        {
        }

        /// <summary>
        /// Fills the date and time boxes from the PC's local clock. When 12-hour format is checked,
        /// the hour is shown that way.
        /// </summary>
        private void buttonUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DateTime t = DateTime.Now;
                textBoxYear.Text = t.Year.ToString();
                textBoxMonth.Text = t.Month.ToString();
                textBoxDay.Text = t.Day.ToString();
                textBoxMinute.Text = t.Minute.ToString();
                textBoxSecond.Text = t.Second.ToString();
                if (checkBox12hFormat.IsChecked == true)
                {
                    // 24-hour to 12-hour mapping. 0 becomes 12 AM, 1–11 stay AM, 12 becomes 12 PM,
                    // and 13–23 subtract 12 (e.g. 15 becomes 3 PM). buttonWrite_Click applies the
                    // inverse mapping.
                    if (t.Hour == 0) { textBoxHour.Text = "12"; comboBoxAmPm.SelectedIndex = 0; }
                    else if (t.Hour < 12) { textBoxHour.Text = t.Hour.ToString(); comboBoxAmPm.SelectedIndex = 0; }
                    else if (t.Hour == 12) { textBoxHour.Text = "12"; comboBoxAmPm.SelectedIndex = 1; }
                    else { textBoxHour.Text = (t.Hour-12).ToString(); comboBoxAmPm.SelectedIndex = 1; }
                }
                else
                {
                    textBoxHour.Text = t.Hour.ToString();
                }
             }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        /// <summary>
        /// Reads ten parameters and the clock from the device into the controls. Each call adds to
        /// either successes or failures, so a failed parameter leaves its control unchanged while
        /// the rest still load.
        /// </summary>
        private void buttonRead_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int successes = 0, failures = 0;
                string param_timestamping = string.Empty;
                string param_timeformat = string.Empty;
                string param_clockcorrection = string.Empty;
                string param_ntpdisable = string.Empty;
                string param_ntpserver0 = string.Empty;
                string param_ntpserver1 = string.Empty;
                string param_ntpserver2 = string.Empty;
                string param_ntpserver3 = string.Empty;
                string param_timezone = string.Empty;
                string param_daylightsavingtime = string.Empty;
                // GetTime fills these by ref. The zeros only matter if the call fails, and in that
                // case they are never shown.
                int year = 0, month = 0, day = 0, hour = 0, minute = 0, second = 0;
                // In demo mode, nothing is read and no dialog appears. Only updateChecks runs.
                if (!Common.DemoMode)
                {
                    if (MsComms.GetParam("Timestamping", ref param_timestamping, false))
                    {
                        // Only "yes", in any case and with surrounding spaces, checks the box. Any
                        // other reply unchecks it.
                        checkBoxEnableTimestamping.IsChecked = param_timestamping.Trim().ToLower() == "yes";
                        successes++;
                    }
                    else failures++;
                    if (MsComms.GetParam("TimeFormat", ref param_timeformat, false))
                    {
                        // Any reply other than "24" (for example "AM" or "PM") counts as 12-hour
                        // format. This must be set before the time is read, because the hour
                        // display below depends on it.
                        checkBox12hFormat.IsChecked = param_timeformat.Trim().ToLower() != "24";
                        successes++;
                    }
                    else failures++;
                    if (MsComms.GetParam("ClockCorrection", ref param_clockcorrection, false))
                    {
                        textBoxClockCorrection.Text = param_clockcorrection.Trim();
                        successes++;
                    }
                    else failures++;
                    if (MsComms.GetParam("NtpDisable", ref param_ntpdisable, false))
                    {
                        checkBoxDisableNtp.IsChecked = param_ntpdisable.Trim().ToLower() == "yes";
                        successes++;
                    }
                    else failures++;
                    if (MsComms.GetParam("NtpServer0", ref param_ntpserver0, false))
                    {
                        textBoxNtpServer0.Text = param_ntpserver0.Trim();
                        successes++;
                    }
                    else failures++;
                    if (MsComms.GetParam("NtpServer1", ref param_ntpserver1, false))
                    {
                        textBoxNtpServer1.Text = param_ntpserver1.Trim();
                        successes++;
                    }
                    else failures++;
                    if (MsComms.GetParam("NtpServer2", ref param_ntpserver2, false))
                    {
                        textBoxNtpServer2.Text = param_ntpserver2.Trim();
                        successes++;
                    }
                    else failures++;
                    if (MsComms.GetParam("NtpServer3", ref param_ntpserver3, false))
                    {
                        textBoxNtpServer3.Text = param_ntpserver3.Trim();
                        successes++;
                    }
                    else failures++;
                    if (MsComms.GetParam("TimeZone", ref param_timezone, false))
                    {
                        textBoxTimeZone.Text = param_timezone.Trim();
                        successes++;
                    }
                    else failures++;
                    if (MsComms.GetParam("DaylightSavingTime", ref param_daylightsavingtime, false))
                    {
                        // Matches the reply against the enum member names, ignoring case, to get
                        // the combo index.
                        int i = Array.FindIndex(Enum.GetNames(typeof(DaylighSavingTimeTypes)), t => t.Equals(param_daylightsavingtime.Trim(), StringComparison.InvariantCultureIgnoreCase));
                        // An unknown name makes FindIndex return -1, and Math.Max turns that into
                        // 0, the first entry.
                        comboBoxDaylightSavingTime.SelectedIndex = Math.Max(0, i);
                        successes++;
                    }
                    else failures++;
                    // The 12-hour branch below depends on checkBox12hFormat, which the TimeFormat
                    // read above has already updated.
                    if (MsComms.GetTime(ref year, ref month, ref day, ref hour, ref minute, ref second))
                    {
                        // Two-digit years are taken as 2000-based (e.g. 24 becomes 2024).
                        // buttonWrite_Click reverses this.
                        if (year < 100) year += 2000;
                        textBoxYear.Text = year.ToString();
                        textBoxMonth.Text = month.ToString();
                        textBoxDay.Text = day.ToString();
                        textBoxMinute.Text = minute.ToString();
                        textBoxSecond.Text = second.ToString();
                        // The same 12-hour mapping as in buttonUpdate_Click. For example, a device
                        // hour of 0 shows as 12 AM.
                        if (checkBox12hFormat.IsChecked == true)
                        {
                            if (hour == 0) { textBoxHour.Text = "12"; comboBoxAmPm.SelectedIndex = 0; }
                            else if (hour < 12) { textBoxHour.Text = hour.ToString(); comboBoxAmPm.SelectedIndex = 0; }
                            else if (hour == 12) { textBoxHour.Text = "12"; comboBoxAmPm.SelectedIndex = 1; }
                            else { textBoxHour.Text = (hour - 12).ToString(); comboBoxAmPm.SelectedIndex = 1; }
                        }
                        else
                        {
                            textBoxHour.Text = hour.ToString();
                        }
                        successes++;
                    }
                    else failures++;
                    // There are eleven calls in total, so the success dialog needs at least six of
                    // them to succeed. With six successes and five failures it reports success
                    // even though some values were not loaded.
                    if (verbose)
                    {
                        if (successes > failures)
                            MessageBox.Show(Constants.ConfigReadSuccess, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                        else
                            MessageBox.Show(Constants.InvalidResponse, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
                // Runs in demo mode as well, so the enabled states always match the checkboxes
                // after a read.
                updateChecks();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        /// <summary>
        /// Sends each enabled setting, then the clamped date and time, to the device. Disabled
        /// controls are skipped completely and count toward neither total.
        /// </summary>
        private void buttonWrite_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                int successes = 0, failures = 0;
                string param_result = string.Empty;
                int year = 0, month = 0, day = 0, hour = 0, minute = 0, second = 0;
                // In demo mode, nothing is sent and no dialog appears.
                if (!Common.DemoMode)
                {
                    // The enabled state of this checkbox is not changed by updateChecks.
                    if (checkBoxEnableTimestamping.IsEnabled)
                    {
                        if (MsComms.SetParam("Timestamping", checkBoxEnableTimestamping.IsChecked == true ? "Yes" : "No", true, ref param_result))
                            successes++;
                        else failures++;
                    }
                    if (checkBox12hFormat.IsEnabled)
                    {
                        // The 12-hour format is written as the AM/PM designator currently
                        // selected, and the 24-hour format as "24". buttonRead_Click reads back
                        // anything other than "24" as 12-hour.
                        if (MsComms.SetParam("TimeFormat", checkBox12hFormat.IsChecked == false ? "24" : (comboBoxAmPm.SelectedIndex == 0 ? "AM" : "PM"), true, ref param_result))
                            successes++;
                        else failures++;
                    }
                    if (textBoxClockCorrection.IsEnabled)
                    {
                        // A decimal comma becomes a dot before sending, so "1,5" is sent as "1.5".
                        // The time zone below is treated the same way.
                        if (MsComms.SetParam("ClockCorrection", textBoxClockCorrection.Text.Replace(',', '.').Trim(), true, ref param_result))
                            successes++;
                        else failures++;
                    }
                    if (checkBoxDisableNtp.IsEnabled)
                    {
                        if (MsComms.SetParam("NtpDisable", checkBoxDisableNtp.IsChecked == true ? "Yes" : "No", true, ref param_result))
                            successes++;
                        else failures++;
                    }
                    if (textBoxNtpServer0.IsEnabled)
                    {
                        if (MsComms.SetParam("NtpServer0", textBoxNtpServer0.Text.Trim(), true, ref param_result))
                            successes++;
                        else failures++;
                    }
                    if (textBoxNtpServer1.IsEnabled)
                    {
                        if (MsComms.SetParam("NtpServer1", textBoxNtpServer1.Text.Trim(), true, ref param_result))
                            successes++;
                        else failures++;
                    }
                    if (textBoxNtpServer2.IsEnabled)
                    {
                        if (MsComms.SetParam("NtpServer2", textBoxNtpServer2.Text.Trim(), true, ref param_result))
                            successes++;
                        else failures++;
                    }
                    if (textBoxNtpServer3.IsEnabled)
                    {
                        if (MsComms.SetParam("NtpServer3", textBoxNtpServer3.Text.Trim(), true, ref param_result))
                            successes++;
                        else failures++;
                    }
                    if (textBoxTimeZone.IsEnabled)
                    {
                        if (MsComms.SetParam("TimeZone", textBoxTimeZone.Text.Replace(',', '.').Trim(), true, ref param_result))
                            successes++;
                        else failures++;
                    }
                    if (comboBoxDaylightSavingTime.IsEnabled)
                    {
                        // Converts the combo index back to the enum member name, using the order
                        // set up in the constructor.
                        if (MsComms.SetParam("DaylightSavingTime", 
                            Enum.GetNames(typeof(DaylighSavingTimeTypes))[comboBoxDaylightSavingTime.SelectedIndex], 
                            true, ref param_result))
                            successes++;
                        else failures++;
                    }
                    // The date and time boxes are enabled only while timestamping is checked.
                    if (textBoxYear.IsEnabled)
                    {
                        // All six fields must parse, otherwise the clock is not sent at all. Each
                        // clamp below also writes the corrected value back into its text box so
                        // the user sees what was sent.
                        bool parsedyear = int.TryParse(textBoxYear.Text, NumberStyles.Any, CultureInfo.InvariantCulture, out year);
                        bool parsedmonth = int.TryParse(textBoxMonth.Text, NumberStyles.Any, CultureInfo.InvariantCulture, out month);
                        bool parsedday = int.TryParse(textBoxDay.Text, NumberStyles.Any, CultureInfo.InvariantCulture, out day);
                        bool parsedhour = int.TryParse(textBoxHour.Text, NumberStyles.Any, CultureInfo.InvariantCulture, out hour);
                        bool parsedminute = int.TryParse(textBoxMinute.Text, NumberStyles.Any, CultureInfo.InvariantCulture, out minute);
                        bool parsedsecond = int.TryParse(textBoxSecond.Text, NumberStyles.Any, CultureInfo.InvariantCulture, out second);
                        // A failed parse leaves the clock out of the success and failure counts.
                        if (parsedyear && parsedmonth && parsedday && parsedhour && parsedminute && parsedsecond)
                        {
                            // The device takes a 0–99 year offset from 2000. A negative year
                            // becomes 0, and the box shows 2000.
                            if (year < 0)
                            {
                                year = 0;
                                textBoxYear.Text = "2000";
                            }
                            else
                            {
                                // Full years are reduced to an offset (e.g. 2024 becomes 24).
                                // Values 0–99 are already offsets. Anything still above 99 (e.g.
                                // 2150, or 1999, which is not reduced) is capped at 99, and the
                                // box shows 2099.
                                if (year >= 2000) year = year - 2000;
                                if (year > 99)
                                {
                                    year = 99;
                                    textBoxYear.Text = "2099";
                                }
                            }
                            // The month is clamped to 1–12 before the day check, because
                            // DateTime.DaysInMonth throws for a month outside that range.
                            if (month > 12)
                            {
                                month = 12;
                                textBoxMonth.Text = "12";
                            }
                            else if (month < 1)
                            {
                                month = 1;
                                textBoxMonth.Text = "1";
                            }
                            // The day is capped at the real length of the month. For example, day
                            // 31 in month 2 with offset 24 becomes 29, because 2024 is a leap
                            // year.
                            if (day > DateTime.DaysInMonth(year + 2000, month))
                            {
                                day = DateTime.DaysInMonth(year + 2000, month);
                                textBoxDay.Text = DateTime.DaysInMonth(year + 2000, month).ToString();
                            }
                            else if (day < 1)
                            {
                                day = 1;
                                textBoxDay.Text = "1";
                            }
                            // In 12-hour mode, the box is clamped to 1–12 and then converted to
                            // 0–23 for the device. Only the local hour changes, and the box keeps
                            // the 12-hour value.
                            if (checkBox12hFormat.IsChecked == true)
                            {
                                if (hour > 12)
                                {
                                    hour = 12;
                                    textBoxHour.Text = "12";
                                }
                                else if (hour < 1)
                                {
                                    hour = 1;
                                    textBoxHour.Text = "1";
                                }
                                // AM maps 12 to 0 and leaves 1–11 unchanged. PM adds 12 to 1–11
                                // (e.g. 3 becomes 15) and leaves 12 as 12.
                                if (comboBoxAmPm.SelectedIndex == 0)
                                {
                                    if (hour == 12) hour = 0;
                                }
                                else
                                {
                                    if (hour < 12) hour += 12;
                                }
                            }
                            else
                            {
                                // In 24-hour mode, the hour is simply clamped to 0–23.
                                if (hour > 23)
                                {
                                    hour = 23;
                                    textBoxHour.Text = "23";
                                }
                                else if (hour < 0)
                                {
                                    hour = 0;
                                    textBoxHour.Text = "0";
                                }
                            }
                            if (minute > 59)
                            {
                                minute = 59;
                                textBoxMinute.Text = "59";
                            }
                            else if (minute < 0)
                            {
                                minute = 0;
                                textBoxMinute.Text = "0";
                            }
                            if (second > 59)
                            {
                                second = 59;
                                textBoxSecond.Text = "59";
                            }
                            else if (second < 0)
                            {
                                second = 0;
                                textBoxSecond.Text = "0";
                            }
                            // The clock is sent with the two-digit year offset and a 24-hour hour.
                            if (MsComms.SetTime(year, month, day, hour, minute, second, ref param_result))
                                successes++;
                            else failures++;
                        }
                        // This dialog sits inside the date and time block, so it appears only
                        // while the year box is enabled, that is, while timestamping is checked.
                        if (verbose)
                        {
                            if (successes > failures)
                                MessageBox.Show(Constants.ConfigWriteSuccess, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                            else
                                MessageBox.Show(Constants.InvalidResponse, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        /// <summary>
        /// Moves back to ConfigureHeaderWindow and closes the FTDI link directly.
        /// </summary>
        private void buttonPrevious_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                ConfigureHeaderWindow newWindow = new ConfigureHeaderWindow();
                newWindow.Show();
                MsComms.CloseFtdi();
                // Detaching windowClosing before Close stops the close from also opening
                // SelectAccessWindow and closing the FTDI link a second time.
                this.Closing -= new System.ComponentModel.CancelEventHandler(windowClosing);
                this.Close();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }


        /// <summary>
        /// Moves on to DisconnectDeviceWindow, using the same steps as buttonPrevious_Click.
        /// </summary>
        private void buttonNext_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                DisconnectDeviceWindow newWindow = new DisconnectDeviceWindow();
                newWindow.Show();
                MsComms.CloseFtdi();
                this.Closing -= new System.ComponentModel.CancelEventHandler(windowClosing);
                this.Close();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        /// <summary>
        /// Asks the device whether a real-time clock is present and reports the answer.
        /// </summary>
        private void buttonCheck_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string param_result = string.Empty;
                if (!Common.DemoMode)
                {
                    // Only "yes", in any case, counts as found. Any other successful reply reports
                    // that no clock was found.
                    if (MsComms.GetParam("RtcPresent", ref param_result, false))
                    {
                        if (param_result.Trim().ToLower() == "yes")
                        { if (verbose)MessageBox.Show(Constants.RtcFound, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information); }
                        else
                        { if (verbose)MessageBox.Show(Constants.RtcNotFound, Constants.Error, MessageBoxButton.OK, MessageBoxImage.Information); }
                    }
                    else
                    {
                        // This error is shown even while verbose is false, so a failed check
                        // during construction still opens a dialog.
                        MessageBox.Show(Constants.InvalidResponse, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }

        }

        /// <summary>
        /// These three checkbox handlers only refresh the enabled states, so changes in the XAML
        /// wiring affect only what updateChecks sees.
        /// </summary>
        private void checkBoxEnableTimestamping_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                updateChecks();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        private void checkBox12hFormat_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                updateChecks();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        private void checkBoxDisableNtp_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                updateChecks();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        #region 'About' buttons
        /// <summary>
        /// The About buttons pass the same parameter names used with GetParam and SetParam to
        /// Common.GetExtendedDescription, and show the text in a dialog titled with that name.
        /// </summary>
        private void buttonAboutTimestamping_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string param = "Timestamping";
                MessageBox.Show("Parameter name: " + param + "\n\n" + Common.GetExtendedDescription(param),
                    "Description for parameter " + param);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        private void buttonAboutTimeFormat_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string param = "TimeFormat";
                MessageBox.Show("Parameter name: " + param + "\n\n" + Common.GetExtendedDescription(param),
                    "Description for parameter " + param);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        private void buttonAboutClockCorrection_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string param = "ClockCorrection";
                MessageBox.Show("Parameter name: " + param + "\n\n" + Common.GetExtendedDescription(param),
                    "Description for parameter " + param);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        private void buttonAboutDisableNtp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string param = "NtpDisable";
                MessageBox.Show("Parameter name: " + param + "\n\n" + Common.GetExtendedDescription(param),
                    "Description for parameter " + param);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        private void buttonAboutNtpServer0_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string param = "NtpServer0";
                MessageBox.Show("Parameter name: " + param + "\n\n" + Common.GetExtendedDescription(param),
                    "Description for parameter " + param);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        private void buttonAboutNtpServer1_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string param = "NtpServer1";
                MessageBox.Show("Parameter name: " + param + "\n\n" + Common.GetExtendedDescription(param),
                    "Description for parameter " + param);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        private void buttonAboutNtpServer2_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string param = "NtpServer2";
                MessageBox.Show("Parameter name: " + param + "\n\n" + Common.GetExtendedDescription(param),
                    "Description for parameter " + param);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        private void buttonAboutNtpServer3_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string param = "NtpServer3";
                MessageBox.Show("Parameter name: " + param + "\n\n" + Common.GetExtendedDescription(param),
                    "Description for parameter " + param);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        private void buttonAboutTimeZone_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string param = "TimeZone";
                MessageBox.Show("Parameter name: " + param + "\n\n" + Common.GetExtendedDescription(param),
                    "Description for parameter " + param);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }

        private void buttonAboutDaylightSavingTime_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string param = "DaylightSavingTime";
                MessageBox.Show("Parameter name: " + param + "\n\n" + Common.GetExtendedDescription(param),
                    "Description for parameter " + param);
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, Constants.ExceptionOccurred); }
        }
        #endregion
    }
}
