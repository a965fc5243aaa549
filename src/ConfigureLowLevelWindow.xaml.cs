/*
 * Provides a low-level console for one device. It has a parameter picker filled from
 * Common.Parameters, with Set, Get, Store and Load buttons, and a text editor that can fetch, send
 * or delete CONFIG.TXT and LOG.TXT on the device, or open and save the text as local files. Every
 * device call goes through static MsComms methods that return a success flag and fill a ref
 * response string, and each handler shows that string in a success box or a communication-error
 * box. When Common.DemoMode is true, none of the device buttons do anything. Closing the window
 * releases the FTDI link and reopens SelectAccessWindow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

namespace BelvaRa
{
    /// <summary>
    /// Interaction logic for ConfigureLowLevelWindow.xaml
    /// </summary>
    public partial class ConfigureLowLevelWindow : Window
    {
        #region constructors

        public ConfigureLowLevelWindow()
        {
            InitializeComponent();
            updateImage();
            // Parameter names are added in the order Common.Parameters yields them, so index 0
            // below is the first entry of that collection.
            foreach (ParameterDescription param in Common.Parameters)
            {
                comboBoxParamName.Items.Add(param.Name);
            }
            // Selecting the first name up front means comboBoxParamName.Text already holds a
            // parameter name when Set, Get, Store or Load is pressed without the user picking one.
            comboBoxParamName.SelectedIndex = 0;
        }

        #endregion

        #region methods

        /// <summary>
        /// Runs when the user closes this window directly. The FTDI link is closed first so that
        /// SelectAccessWindow starts with the port free. If either step throws, the message is
        /// shown and the close still goes ahead, because e.Cancel is never set.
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

        private void updateImage()
        {
        }

        /// <summary>
        /// Sends the typed value for the chosen parameter with the SetParam flag false.
        /// buttonStoreParam_Click makes the same call with the flag true, and that flag is the only
        /// difference between the two buttons.
        /// </summary>
        private void buttonSetParam_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string response = string.Empty;
                if (!Common.DemoMode)
                {
                    // The parameter name comes from comboBoxParamName.Text and the value from
                    // textBoxParamValue.Text, both passed as typed. On failure the device's reply,
                    // which may be empty, is appended to the error text so the user can see what
                    // came back.
                    if (MsComms.SetParam(comboBoxParamName.Text, textBoxParamValue.Text, false, ref response))
                    {
                        MessageBox.Show(Constants.SetParamResponse + response, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + response, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Reads the chosen parameter with the GetParam flag false, and buttonLoadParam_Click makes
        /// the same call with true. Note the argument order: GetParam takes the flag after the ref
        /// string, whereas SetParam takes it before.
        /// </summary>
        private void buttonGetParam_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string response = string.Empty;
                if (!Common.DemoMode)
                {
                    if (MsComms.GetParam(comboBoxParamName.Text, ref response, false))
                    {
                        // The value box is filled only on success, so a failed read leaves the
                        // previous value in place.
                        textBoxParamValue.Text = response;
                        MessageBox.Show(Constants.GetParamResponse + response, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + response, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Like buttonSetParam_Click but with the SetParam flag true. The same name and value boxes
        /// feed it, and it reports with StoreParamResponse.
        /// </summary>
        private void buttonStoreParam_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string response = string.Empty;
                if (!Common.DemoMode)
                {
                    if (MsComms.SetParam(comboBoxParamName.Text, textBoxParamValue.Text, true, ref response))
                    {
                        MessageBox.Show(Constants.StoreParamResponse + response, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + response, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Like buttonGetParam_Click but with the GetParam flag true. On success it overwrites
        /// textBoxParamValue and reports with LoadParamResponse.
        /// </summary>
        private void buttonLoadParam_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string response = string.Empty;
                if (!Common.DemoMode)
                {
                    if (MsComms.GetParam(comboBoxParamName.Text, ref response, true))
                    {
                        textBoxParamValue.Text = response;
                        MessageBox.Show(Constants.LoadParamResponse + response, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + response, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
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
                int chunkCount = 0;
                if (!Common.DemoMode)
                {
                    // GetFile fills response with the file text and chunkCount with the count the
                    // device declares. ChunkTypes.Default and the two zeros are passed through
                    // unchanged for every file fetched in this window.
                    if (MsComms.GetFile("CONFIG.TXT", ref response, ref chunkCount, ChunkTypes.Default, 0, 0))
                    {
                        // The declared count goes in textBoxDeclaredBytes. Assigning
                        // textBoxFile.Text next lets textBoxFile_TextChanged put the received
                        // length in textBoxActualBytes, so the two can be compared side by side.
                        textBoxDeclaredBytes.Text = chunkCount.ToString();
                        textBoxFile.Text = response;
                        MessageBox.Show(Constants.GetFileResponse + chunkCount.ToString(), Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + response, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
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
                // The && chain short-circuits. In demo mode no dialog is shown at all, and a No on
                // the first confirmation skips the backup question and the send.
                if (!Common.DemoMode &&
                    MessageBox.Show(Constants.SetFileConfirm, Constants.PleaseConfirm, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes &&
                    MessageBox.Show(Constants.BackupConfirm, Constants.PleaseConfirm, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    string text = textBoxFile.Text;
                    string response = string.Empty;
                    // sending multipage file to the SET_FILE command will automatically overwrite any previous file with the same name:
                    if (MsComms.SetFile("CONFIG.TXT", text, ref response))
                    {
                        // After a successful send, the declared-bytes box shows the string's
                        // character count, for example 3 for "abc". The count is not an encoded
                        // byte length, so non-ASCII text can differ from what is stored on the
                        // device.
                        textBoxDeclaredBytes.Text = text.Length.ToString();
                        MessageBox.Show(Constants.SetFileResponse + response, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + response, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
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
                // Deleting CONFIG.TXT asks both the delete and the backup confirmations, in that
                // order, and either No cancels.
                if (!Common.DemoMode &&
                    MessageBox.Show(Constants.DeleteConfirm, Constants.PleaseConfirm, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes &&
                    MessageBox.Show(Constants.BackupConfirm, Constants.PleaseConfirm, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    string response = string.Empty;
                    if (MsComms.DeleteFile("CONFIG.TXT", ref response))
                    {
                        MessageBox.Show(Constants.DeleteResponse + response, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + response, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Unlike the CONFIG.TXT fetch, this first asks the device for its FlashPresent parameter.
        /// LOG.TXT is requested only when that parameter reads yes.
        /// </summary>
        private void buttonGetLogFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string response = string.Empty;
                int chunkCount = 0;
                string flashPresent = string.Empty;
                if (!Common.DemoMode)
                {
                    // checking for the presence of flash memory:
                    if (MsComms.GetParam("FlashPresent", ref flashPresent, false))
                    {
                        // Trimming and lower-casing the reply lets "Yes", "YES" or "yes\r\n" all
                        // pass. Any other reply, such as "No" or an empty string, stops here with
                        // FlashNotFound.
                        if (flashPresent.Trim().ToLower() != "yes")
                        {
                            MessageBox.Show(Constants.FlashNotFound, Constants.Error, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else if (MsComms.GetFile("LOG.TXT", ref response, ref chunkCount, ChunkTypes.Default, 0, 0))
                        {
                            textBoxDeclaredBytes.Text = chunkCount.ToString();
                            textBoxFile.Text = response;
                            MessageBox.Show(Constants.GetFileResponse + chunkCount.ToString(), Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else
                        {
                            MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + response, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                    }
                    else
                    {
                        // Reached when the FlashPresent query itself fails, so the error shows the
                        // reply to that query, not any file data.
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + flashPresent, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Sends the editor text as LOG.TXT after the same FlashPresent check as
        /// buttonGetLogFile_Click. Only the SetFileConfirm question is asked here, and the backup
        /// question is not.
        /// </summary>
        private void buttonSetLogFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                string flashPresent = string.Empty;
                if (!Common.DemoMode)
                {
                    if (MsComms.GetParam("FlashPresent", ref flashPresent, false))
                    {
                        if (flashPresent.Trim().ToLower() != "yes")
                        {
                            MessageBox.Show(Constants.FlashNotFound, Constants.Error, MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                        else if (MessageBox.Show(Constants.SetFileConfirm, Constants.PleaseConfirm, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                        {
                            string text = textBoxFile.Text;
                            string response = string.Empty;
                            // sending multipage file to the SET_FILE command will automatically overwrite any previous file with the same name:
                            if (MsComms.SetFile("LOG.TXT", text, ref response))
                            {
                                // As in buttonSetConfigFile_Click, the declared-bytes box shows
                                // the character count of the text that was sent.
                                textBoxDeclaredBytes.Text = text.Length.ToString();
                                MessageBox.Show(Constants.SetFileResponse + response, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                            }
                            else
                            {
                                MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + response, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + flashPresent, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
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
                // Deleting LOG.TXT needs a single confirmation and, unlike the log fetch and send,
                // does not check FlashPresent first.
                if (!Common.DemoMode &&
                    MessageBox.Show(Constants.DeleteConfirm, Constants.PleaseConfirm, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    string response = string.Empty;
                    if (MsComms.DeleteFile("LOG.TXT", ref response))
                    {
                        MessageBox.Show(Constants.DeleteResponse + response, Constants.Success, MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                    else
                    {
                        MessageBox.Show(Constants.InvalidResponse + "\n\n" + Constants.ReturnedResponse + response, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Loads a local text file into the editor, replacing its contents. The File.Exists check
        /// guards against a name returned for a file that is gone by the time it would be read.
        /// </summary>
        private void buttonOpen_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Filter = "TXT Files (*.txt)|*.txt|All Files (*.*)|*.*";
                dlg.FilterIndex = 0;
                dlg.RestoreDirectory = true;
                if (dlg.ShowDialog() == true && System.IO.File.Exists(dlg.FileName))
                {
                    // Replacing the text raises TextChanged, so textBoxActualBytes is updated.
                    // textBoxDeclaredBytes keeps whatever value it held before.
                    textBoxFile.Text = System.IO.File.ReadAllText(dlg.FileName);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Writes the editor contents to the chosen path. WriteAllText replaces an existing file
        /// there, and the save dialog is the only prompt before that happens.
        /// </summary>
        private void buttonSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = "TXT Files (*.txt)|*.txt|All Files (*.*)|*.*";
                dlg.FilterIndex = 0;
                dlg.RestoreDirectory = true;
                if (dlg.ShowDialog() == true)
                {
                    System.IO.File.WriteAllText(dlg.FileName, textBoxFile.Text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        #endregion

        #region text box handlers

        /// <summary>
        /// Each of these four handlers passes its action to the matching TextBox method on
        /// textBoxFile. Clearing the box also sets textBoxActualBytes to 0 through
        /// textBoxFile_TextChanged.
        /// </summary>
        private void textBoxFile_Clear(object sender, RoutedEventArgs e)
        {
            try
            {
                textBoxFile.Clear();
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
        #endregion

        #region automatic triggers

        /// <summary>
        /// Keeps textBoxActualBytes equal to the number of UTF-16 characters in the editor after
        /// every edit, load or fetch. A surrogate pair counts as 2.
        /// </summary>
        private void textBoxFile_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                textBoxActualBytes.Text = textBoxFile.Text.Length.ToString();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Although named TextChanged, this takes SelectionChangedEventArgs. It reads the
        /// ComboBox's SelectedItem, not its Text, so the description follows the item picked from
        /// the list, not free text typed into the box.
        /// </summary>
        private void comboBoxParamName_TextChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                textBoxDescription.Text = Common.GetExtendedDescription((sender as ComboBox).SelectedItem as string);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }
        #endregion
    }
}
