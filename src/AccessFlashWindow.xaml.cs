using System;
using System.Windows;
using System.Windows.Threading;

namespace BelvaRa
{
    public partial class AccessFlashWindow : Window
    {
        /// <summary>
        /// Every device action first points MsComms at the IP and UDP port boxes when remote access
        /// is on. An empty or non-numeric port makes Convert.ToInt32 throw, which is shown, and
        /// nothing is sent. Demo mode never contacts the device. verbose controls whether Check
        /// Flash reports its result.
        /// </summary>
        private bool verbose;
        /// <summary>
        /// Gates the log actions. It stays false until Check Flash gets "yes" or demo mode is on.
        /// The config file actions do not check it.
        /// </summary>
        private bool flashPresent;
        /// <summary>
        /// Drives live following of LOG.TXT. Only the advanced read starts it, and it is stopped
        /// before each advanced read.
        /// </summary>
        DispatcherTimer FileReadTimer = new DispatcherTimer();
        /// <summary>
        /// Byte offset in LOG.TXT up to which data has already been appended to the text box. The
        /// next tick reads from here.
        /// </summary>
        private int lastFileSize;

        public AccessFlashWindow()
        {
            InitializeComponent();

            // Runs while flashPresent is still false, so the log buttons start disabled.
            updateChecks();

            FileReadTimer.Tick += new EventHandler(FileReadTimer_Tick);

            verbose = true;
        }

        private void windowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // Releases the FTDI connection before handing back to the access selection window.
                MsComms.CloseFtdi();
                SelectAccessWindow w = new SelectAccessWindow();
                w.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void updateChecks()
        {
            try
            {
                buttonGetLogFile.IsEnabled = flashPresent;
                buttonGetLogFileAdvanced.IsEnabled = flashPresent;
                buttonDeleteLogFile.IsEnabled = flashPresent;

                textBoxTargetIp.IsEnabled = Common.RemoteAccess;
                textBoxUdpPort.IsEnabled = Common.RemoteAccess;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void FileReadTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (!Common.DemoMode && flashPresent)
                {
                    string response = string.Empty;
                    string s = string.Empty;
                    int numberOfBytes = 0;

                    // Polls the device's reported size on each tick. A failed query or a
                    // non-numeric answer skips the tick without a message.
                    if (MsComms.GetParam("LogFileSize", ref s, false) && int.TryParse(s, out numberOfBytes))
                    {
                        // A size below the offset means the log shrank, for example after Delete
                        // Log File. Reading restarts at 0, and the new file is appended after the
                        // text already shown. Example: offset 5000, size 1200 gives a read From
                        // offset 0.
                        if (lastFileSize > numberOfBytes)
                        {
                            lastFileSize = 0;
                        }

                        if (numberOfBytes > lastFileSize && numberOfBytes > 0)
                        {
                            // numberOfBytes goes in as the reported size and comes back as the
                            // count used to advance the offset. Example: offset 1000, size 1500
                            // and 500 returned give an offset of 1500.
                            if (MsComms.GetFile("LOG.TXT", ref response, ref numberOfBytes, ChunkTypes.From, lastFileSize, 0))
                            {
                                textBoxFile.Text += response;
                                lastFileSize += numberOfBytes;
                                // While following, Declared bytes shows the running offset rather
                                // than the size of one transfer.
                                textBoxDeclaredBytes.Text = lastFileSize.ToString();
                                textBoxFile.ScrollToEnd();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonCheck_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string response = string.Empty;

                if (!Common.DemoMode)
                {
                    if (Common.RemoteAccess)
                    {
                        MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                    }

                    // The answer is trimmed and compared ignoring case. Any reply other than "yes"
                    // counts as no flash.
                    if (MsComms.GetParam("FlashPresent", ref response, false))
                    {
                        if (response.Trim().ToLower() == "yes")
                        {
                            flashPresent = true;
                            updateChecks();

                            if (verbose)
                            {
                                MessageBox.Show(Constants.FlashFound, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                        }
                        else
                        {
                            flashPresent = false;
                            updateChecks();

                            if (verbose)
                            {
                                MessageBox.Show(Constants.FlashNotFound, Constants.Error, MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                        }

                        // Both branches above already refreshed the buttons.
                        return;
                    }
                    else
                    {
                        // A failed query leaves flashPresent as it was.
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + response, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
                else
                {
                    // Demo mode assumes flash is present, so the log buttons can be used without a
                    // device.
                    flashPresent = true;
                }

                updateChecks();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonGetConfigFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string response = string.Empty;
                int numberOfBytes = 0;

                if (!Common.DemoMode)
                {
                    if (Common.RemoteAccess)
                    {
                        MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                    }

                    // Declared bytes takes the count GetFile returns, while TextChanged fills
                    // Actual bytes from the text length, so the two can be compared.
                    if (MsComms.GetFile("CONFIG.TXT", ref response, ref numberOfBytes, ChunkTypes.Default, 0, 0))
                    {
                        textBoxDeclaredBytes.Text = numberOfBytes.ToString();
                        textBoxFile.Text = response;
                        MessageBox.Show(Constants.GetFileResponse + numberOfBytes.ToString(), Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + response, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonSetConfigFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!Common.DemoMode)
                {
                    if (Common.RemoteAccess)
                    {
                        MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                    }

                    // Confirmation is asked after the target is set, so declining still leaves
                    // MsComms pointed at the address in the boxes.
                    if (MessageBox.Show(Constants.SetFileConfirm, Constants.PleaseConfirm, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                    {
                        string data = textBoxFile.Text;
                        string response = string.Empty;

                        // The whole text box replaces CONFIG.TXT on the device.
                        if (MsComms.SetFile("CONFIG.TXT", data, ref response))
                        {
                            // data.Length counts characters, not encoded bytes.
                            textBoxDeclaredBytes.Text = data.Length.ToString();
                            MessageBox.Show(Constants.SetFileResponse + response, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + response, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonDeleteConfigFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!Common.DemoMode)
                {
                    if (Common.RemoteAccess)
                    {
                        MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                    }

                    if (MessageBox.Show(Constants.DeleteConfirm, Constants.PleaseConfirm, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                    {
                        string response = string.Empty;

                        if (MsComms.DeleteFile("CONFIG.TXT", ref response))
                        {
                            MessageBox.Show(Constants.DeleteResponse + response, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + response, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonGetLogFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string response = string.Empty;
                int numberOfBytes = 0;

                if (!Common.DemoMode)
                {
                    if (Common.RemoteAccess)
                    {
                        MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                    }

                    if (flashPresent)
                    {
                        if (MsComms.GetFile("LOG.TXT", ref response, ref numberOfBytes, ChunkTypes.Default, 0, 0))
                        {
                            textBoxDeclaredBytes.Text = numberOfBytes.ToString();
                            textBoxFile.Text = response;
                            MessageBox.Show(Constants.GetFileResponse + numberOfBytes.ToString(), Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + response, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    }
                    else
                    {
                        MessageBox.Show(Constants.FlashNotFound, Constants.Error, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonGetLogFileAdvanced_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Stopping and resetting first ends any live follow, even if this dialog is
                // cancelled or the read fails.
                FileReadTimer.Stop();
                lastFileSize = 0;

                AccessFlashAdvancedWindow w = new AccessFlashAdvancedWindow();
                w.Owner = this;
                if (w.ShowDialog() == true && !Common.DemoMode)
                {
                    if (Common.RemoteAccess)
                    {
                        MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                    }

                    if (flashPresent)
                    {
                        string response = string.Empty;
                        int numberOfBytes = 0;

                        if (MsComms.GetFile("LOG.TXT", ref response, ref numberOfBytes, w.ReadType, w.Val1, w.Val2))
                        {
                            textBoxDeclaredBytes.Text = numberOfBytes.ToString();
                            textBoxFile.Text = response;
                            MessageBox.Show(Constants.GetFileResponse + numberOfBytes.ToString(), Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                            // Following starts only for the new-data option with a positive
                            // interval. Val1 is in seconds, so 5 gives a 5 s tick.
                            if (w.ReadType == ChunkTypes.Default && w.Val1 > 0)
                            {
                                FileReadTimer.Interval = new TimeSpan(0, 0, w.Val1);
                                FileReadTimer.Start();
                                // Starting the offset at the bytes just loaded makes the first
                                // tick fetch only what was added since. Setting it after Start
                                // works because DispatcherTimer ticks on this UI thread and cannot
                                // fire before this handler returns.
                                lastFileSize = numberOfBytes;
                            }
                        }
                        else
                        {
                            MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + response, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                        }
                    }
                    else
                    {
                        MessageBox.Show(Constants.FlashNotFound, Constants.Error, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonSetLogFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!Common.DemoMode)
                {
                    if (Common.RemoteAccess)
                    {
                        MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                    }

                    if (flashPresent)
                    {
                        if (MessageBox.Show(Constants.SetFileConfirm, Constants.PleaseConfirm, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                        {
                            string data = textBoxFile.Text;
                            string response = string.Empty;

                            if (MsComms.SetFile("LOG.TXT", data, ref response))
                            {
                                textBoxDeclaredBytes.Text = data.Length.ToString();
                                MessageBox.Show(Constants.SetFileResponse + response, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                            else
                            {
                                MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + response, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(Constants.FlashNotFound, Constants.Error, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonDeleteLogFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (!Common.DemoMode)
                {
                    if (Common.RemoteAccess)
                    {
                        MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                    }

                    if (flashPresent)
                    {
                        if (MessageBox.Show(Constants.DeleteConfirm, Constants.PleaseConfirm, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                        {
                            string response = string.Empty;

                            // A running follow then sees a size below its offset and restarts from
                            // 0.
                            if (MsComms.DeleteFile("LOG.TXT", ref response))
                            {
                                MessageBox.Show(Constants.DeleteResponse + response, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                            else
                            {
                                MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + response, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Hand);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(Constants.FlashNotFound, Constants.Error, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonOpen_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.OpenFileDialog d = new Microsoft.Win32.OpenFileDialog();

                // Set filter for file extension
                d.Filter = "TXT Files (*.txt)|*.txt|All Files (*.*)|*.*";
                d.FilterIndex = 0;

                // Display Open File dialog window
                d.RestoreDirectory = true;
                // A cancelled dialog returns false or null; only true loads the file.
                Nullable<bool> result = d.ShowDialog();

                // Process open file dialog box results
                if (result == true)
                {
                    // Open document
                    if (System.IO.File.Exists(d.FileName))
                    {
                        // Replaces the text but keeps lastFileSize, so a running follow keeps
                        // appending device data after the loaded text.
                        textBoxFile.Text = System.IO.File.ReadAllText(d.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Microsoft.Win32.SaveFileDialog d = new Microsoft.Win32.SaveFileDialog();

                // Set filter for file extension
                d.Filter = "TXT Files (*.txt)|*.txt|All Files (*.*)|*.*";
                d.FilterIndex = 0;

                // Display Save File dialog window
                d.RestoreDirectory = true;
                // On true, the chosen file is overwritten with the text, written as UTF-8 without
                // a byte order mark.
                Nullable<bool> result = d.ShowDialog();

                // Process save file dialog box results
                if (result == true)
                {
                    // Save document
                    System.IO.File.WriteAllText(d.FileName, textBoxFile.Text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void textBoxFile_Clear(object sender, RoutedEventArgs e)
        {
            try
            {
                textBoxFile.Clear();
                // Resetting the offset makes a running follow re-read the log from the start into
                // the emptied box.
                lastFileSize = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void textBoxFile_SelectAll(object sender, RoutedEventArgs e)
        {
            try
            {
                textBoxFile.SelectAll();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void textBoxFile_Copy(object sender, RoutedEventArgs e)
        {
            try
            {
                textBoxFile.Copy();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void textBoxFile_Paste(object sender, RoutedEventArgs e)
        {
            try
            {
                textBoxFile.Paste();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void textBoxFile_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
                // Length counts UTF-16 characters, so it can differ from the device's byte count
                // for non-ASCII text.
                textBoxActualBytes.Text = textBoxFile.Text.Length.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }
    }
}
