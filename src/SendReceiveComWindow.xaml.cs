/*
 * Sends text to and receives text from a device reached through MsComms, shown in two rich text
 * boxes. The Connect button opens the device with MsComms.OpenFtdi and starts a BackgroundWorker.
 * The worker polls MsComms.Receive and hands each string to the UI thread through the Dispatcher.
 * Pressing the button again requests cancellation, and the worker then closes the device and
 * restores the button. The Listening flag, set and cleared by the worker, decides which of the two
 * the button does. Closing the window cancels a running worker, closes the device and opens a
 * SelectAccessWindow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Threading;
using System.ComponentModel;
using System.Threading;


namespace BelvaRa
{
    public partial class SendReceiveComWindow : Window
    {
        /// <summary>
        /// True from the moment the worker starts until it leaves its loop. It is written on the
        /// worker thread and read by the UI handlers to choose between cancel and connect.
        /// </summary>
        bool Listening = false;
        BackgroundWorker backgroundWorker1 = null;
        public SendReceiveComWindow()
        {
            InitializeComponent();

            backgroundWorker1 = new BackgroundWorker();
            // Without this, CancelAsync would throw an InvalidOperationException instead of
            // setting CancellationPending.
            backgroundWorker1.WorkerSupportsCancellation = true;
            backgroundWorker1.DoWork += backgroundWorker1_DoWork;
        }

        private void windowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // CancelAsync only sets a flag, so the worker may still be polling when CloseFtdi
                // runs on the next line. The worker calls CloseFtdi again once it notices the
                // flag.
                if (Listening)
                    backgroundWorker1.CancelAsync();
                MsComms.CloseFtdi();
                SelectAccessWindow selectAccess = new SelectAccessWindow();
                selectAccess.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        //// Context menu in send window

        private void richTextBoxSend_Clear(object sender, RoutedEventArgs e)
        {
            try
            {
                richTextBoxSend.Document.Blocks.Clear();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void richTextBoxSend_SelectAll(object sender, RoutedEventArgs e)
        {
            try
            {
                richTextBoxSend.SelectAll();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void richTextBoxSend_Copy(object sender, RoutedEventArgs e)
        {
            try
            {
                richTextBoxSend.Copy();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void richTextBoxSend_Paste(object sender, RoutedEventArgs e)
        {
            try
            {
                richTextBoxSend.Paste();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        //// Button click to write data to serial port
        private void buttonSend_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Trim drops the paragraph break at the end of the document text, so the text is
                // sent without that trailing line end.
                string stringData = new TextRange(richTextBoxSend.Document.ContentStart, richTextBoxSend.Document.ContentEnd).Text.Trim();
                MsComms.Send(stringData);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        //// Context menu in receive window

        private void richTextBoxReceive_Clear(object sender, RoutedEventArgs e)
        {
            try
            {
                richTextBoxReceive.Document.Blocks.Clear();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void richTextBoxReceive_SelectAll(object sender, RoutedEventArgs e)
        {
            try
            {
                richTextBoxReceive.SelectAll();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void richTextBoxReceive_Copy(object sender, RoutedEventArgs e)
        {
            try
            {
                richTextBoxReceive.Copy();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Captured once so that every UI update from this worker thread goes through the
                // window's Dispatcher. BeginInvoke queues each update without waiting for the UI.
                Dispatcher callerDispatcher = this.Dispatcher;
                Listening = true;
                callerDispatcher.BeginInvoke(new Action(() => {
                    buttonConnect.Content = "Disconnect";
                }));
                BackgroundWorker worker = sender as BackgroundWorker;
                while (true)
                {
                    // Declared inside the loop, so each queued lambda captures its own string. A
                    // shared variable could be overwritten by the next poll before the UI thread
                    // runs the lambda.
                    string stringData = string.Empty;
                    if (MsComms.Receive(ref stringData))
                    {
                        callerDispatcher.BeginInvoke(new Action(() => {
                            // The checkbox is read on the UI thread inside the lambda. With
                            // annotation on, each chunk starts on a new line with the time as
                            // HH:mm:ss, "from MS", the opened serial and then the text.
                            if (checkBoxAnnotate.IsChecked == true)
                                richTextBoxReceive.AppendText("\n" + DateTime.Now.ToString("HH:mm:ss") +
                                                              " from MS " +
                                                              MsComms.GetFtSerialOpened() +
                                                              ": " +
                                                              stringData);
                            else
                                richTextBoxReceive.AppendText(stringData);
                            richTextBoxReceive.ScrollToEnd();
                        }));
                    }
                    // Cancellation is checked once per pass, after a poll. Disconnecting therefore
                    // takes effect within about one Receive call plus one 50 ms sleep.
                    if (worker.CancellationPending)
                        break;
                    Thread.Sleep(50);
                }
                // Reached only on cancellation. The device is closed on the worker thread before
                // the button returns to Connect.
                MsComms.CloseFtdi();
                callerDispatcher.BeginInvoke(new Action(() => {
                    buttonConnect.Content = "Connect";
                }));
                Listening = false;
            }
            catch (Exception ex)
            {
                // The device is closed and the button connects again, as when the loop ends.
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
                MsComms.CloseFtdi();
                this.Dispatcher.BeginInvoke(new Action(() => {
                    buttonConnect.Content = "Connect";
                }));
                Listening = false;
            }
        }

        private void buttonConnect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The worker starts only when OpenFtdi reports success. A failed open shows an
                // error and leaves the worker stopped, so the button stays Connect.
                if (Listening)
                    backgroundWorker1.CancelAsync();
                else if (MsComms.OpenFtdi())
                    backgroundWorker1.RunWorkerAsync();
                else
                    MessageBox.Show(Constants.OpenError, Constants.CommunicationError, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }
    }

}
