/*
 * Sends typed text as UDP datagrams and receives datagrams on a bound local port, decoding both
 * ways with the code page picked in a combo box. udpSend encodes and sends. Send, Enter and
 * auto-send decide which text goes, with lastSentPosition marking how much auto-send has sent. The
 * Bind button reads the port and starts a BackgroundWorker. The worker receives on a socket with a
 * timeout, reads the encoding through the Dispatcher and queues decoded text to the receive box.
 * Pressing the button again cancels, and the worker closes the socket and restores the button.
 * Closing the window cancels the worker, calls MsComms.CloseFtdi and opens a SelectAccessWindow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.ComponentModel;
using System.Windows.Threading;

namespace BelvaRa
{
    public partial class SendReceiveEthWindow : Window
    {
        /// <summary>
        /// Length of the trimmed send text already sent by auto-send. A non-empty Send, clear and
        /// paste reset it to 0.
        /// </summary>
        int lastSentPosition = 0;
        /// <summary>
        /// True while the worker runs its receive loop. It is set and cleared on the worker thread,
        /// and read by buttonBind_Click and windowClosing to decide whether to cancel.
        /// </summary>
        bool Listening = false;
        /// <summary>
        /// Running total of bytes received over all datagrams since the window opened.
        /// </summary>
        int Received = 0;
        BackgroundWorker backgroundWorker1 = null;
        /// <summary>
        /// Copied from the text box on the UI thread before the worker starts, because the worker
        /// thread cannot read WPF controls. A non-numeric entry throws in buttonBind_Click, and the
        /// worker never starts.
        /// </summary>
        int udpReceivePort;
        public SendReceiveEthWindow()
        {
            InitializeComponent();

            // Combo items follow Enum.GetNames order, so udpSend and the worker can turn
            // SelectedIndex back into a name with the same GetNames call.
            foreach (string codePage in Enum.GetNames(typeof(CodePages)))
            {
                Object[] attributeValue = typeof(CodePages).GetField(codePage).GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), true);
                comboBoxEncoding.Items.Add(((System.ComponentModel.DescriptionAttribute)attributeValue[0]).Description);
            }

            // Treats the value of CP1252 as a list position, which matches only while the enum
            // values run 0, 1, 2 in name order.
            comboBoxEncoding.SelectedIndex = (int)CodePages.CP1252;

            backgroundWorker1 = new BackgroundWorker();
            backgroundWorker1.WorkerSupportsCancellation = true;
            backgroundWorker1.DoWork += backgroundWorker1_DoWork;
        }

        private void windowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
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

        private void udpSend(string stringData)
        {
            try
            {
                // The first two characters of the enum name are cut off, so the entry CP1252
                // yields Encoding.GetEncoding(1252).
                byte[] data = Encoding.GetEncoding(Convert.ToInt32(Enum.GetNames(typeof(CodePages))[comboBoxEncoding.SelectedIndex].Substring(2))).GetBytes(stringData);

                // Sends from the fixed local port 12345, separate from the receive port. If 12345
                // is in use, the constructor throws and the message is shown.
                using (UdpClient udpClient = new UdpClient(12345))
                {
                    int sendPort = Convert.ToInt32(textBoxUdpSendPort.Text);
                    IPEndPoint iep = new IPEndPoint(IPAddress.Parse(textBoxTargetIp.Text), sendPort);
                    udpClient.Send(data, data.Length, iep);
                    udpClient.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        //// Button click send entire data
        private void buttonSend_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Trim strips the paragraph break at the end of the document text and any
                // surrounding whitespace. Whitespace-only text is not sent, and the box is kept.
                string stringData = new TextRange(richTextBoxSend.Document.ContentStart, richTextBoxSend.Document.ContentEnd).Text.Trim();
                if (stringData.Length > 0) // Do not send empty message
                {
                    udpSend(stringData);

                    richTextBoxSend.Document.Blocks.Clear();
                    lastSentPosition = 0;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void richTextBoxSend_Clear(object sender, RoutedEventArgs e)
        {
            try
            {
                richTextBoxSend.Document.Blocks.Clear();
                lastSentPosition = 0;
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
                // Paste may insert anywhere in the text, so the position is reset and the next
                // auto-send sends the whole text again.
                lastSentPosition = 0;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void richTextBoxSend_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Key up comes after the box has inserted the new line, so the send includes the
                // line just typed, and Trim drops the break.
                if (e.Key == Key.Return)
                    if (checkBoxSendOnEnter.IsChecked == true)
                        buttonSend_Click(sender, null);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void richTextBoxSend_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (checkBoxAutoSend.IsChecked == true)
                {
                    string stringData = new TextRange(richTextBoxSend.Document.ContentStart, richTextBoxSend.Document.ContentEnd).Text.Trim();
                    // Sends only the new tail. Example: after "abc" (position 3), typing "d" sends
                    // "d" and sets position 4. If the text shrinks below the position, the whole
                    // text is sent again. An empty tail, as when Send clears the box, sends
                    // nothing.
                    if (lastSentPosition > stringData.Length)
                        lastSentPosition = 0;
                    if (stringData.Length > lastSentPosition)
                        udpSend(stringData.Substring(lastSentPosition));
                    lastSentPosition = stringData.Length;

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonBind_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Listening decides the toggle: cancel while the loop runs, otherwise read the
                // port and start the worker.
                if (Listening)
                    backgroundWorker1.CancelAsync();
                else
                {
                    udpReceivePort = Convert.ToInt32(textBoxUdpReceivePort.Text);
                    backgroundWorker1.RunWorkerAsync();
                }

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
                Dispatcher callerDispatcher = this.Dispatcher;
                // Set on the worker thread as soon as DoWork starts. The button label follows
                // through BeginInvoke.
                Listening = true;
                callerDispatcher.BeginInvoke(new Action(() => {
                    buttonBind.Content = "Unbind port";
                }));
                BackgroundWorker worker = sender as BackgroundWorker;
                using Socket ReceiveSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
                // Each ReceiveFrom fills this buffer from the start, and rcvBytes says how much of
                // it belongs to the current datagram.
                byte[] data = new byte[1024];
                // With a 500 ms timeout, ReceiveFrom returns at least twice a second even when
                // nothing arrives, so the loop can check CancellationPending. Without it,
                // unbinding would wait for the next datagram.
                ReceiveSocket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 500);
                // IPAddress.Any receives on all local IPv4 interfaces. Bind throws if the port is
                // already in use, and the outer catch reports it and resets the button.
                IPEndPoint iep = new IPEndPoint(IPAddress.Any, udpReceivePort);
                ReceiveSocket.Bind(iep);
                // ReceiveFrom needs a ref EndPoint. It starts as the bind endpoint and is
                // overwritten with each datagram's sender.
                EndPoint ep = iep;
                do
                {
                    int rcvBytes = 0;
                    // A timeout surfaces as a SocketException. Swallowing it leaves rcvBytes at 0,
                    // so nothing is appended.
                    try
                    {
                        rcvBytes = ReceiveSocket.ReceiveFrom(data, ref ep);
                    }
                    catch 
                    {
                    }

                    if (rcvBytes > 0)
                    {
                        Received += rcvBytes;
                        int index = 0;
                        // Invoke, unlike BeginInvoke, waits for the UI thread, so index holds the
                        // current selection before decoding. Reading SelectedIndex directly from
                        // this thread would throw.
                        callerDispatcher.Invoke(new Action(() => {
                            index = comboBoxEncoding.SelectedIndex;
                        }));
                        // Decoding uses the selection at the time each datagram arrives, so
                        // changing the combo box affects only later datagrams.
                        string encodingNumber = Enum.GetNames(typeof(CodePages))[index].Substring(2);
                        // Only the bytes received are decoded. The rest of the buffer may still
                        // hold an earlier datagram.
                        string stringData = Encoding.GetEncoding(Convert.ToInt32(encodingNumber)).GetString(data, 0, rcvBytes);
                        // Taken now, because the next ReceiveFrom overwrites ep before the UI runs
                        // this.
                        string sentFrom = ep.ToString();
                        // Queued without waiting, so the loop goes straight back to receiving.
                        // stringData and sentFrom are locals of this pass, so each lambda keeps
                        // its own values. Annotated lines show the time, the sender's IP and port,
                        // and the text.
                        callerDispatcher.BeginInvoke(new Action(() => {
                            if (checkBoxAnnotate.IsChecked == true)
                                richTextBoxReceive.AppendText("\n" + DateTime.Now.ToString("HH:mm:ss") + " from " + sentFrom + ": " + stringData);
                            else
                                richTextBoxReceive.AppendText(stringData);
                            richTextBoxReceive.ScrollToEnd();
                        }));
                    }

                } while (!worker.CancellationPending);

                // Closed explicitly when cancellation ends the loop. The using declaration
                // disposes it again at the end of the try block.
                ReceiveSocket.Close();
                callerDispatcher.BeginInvoke(new Action(() => {
                    buttonBind.Content = "Bind receive port";
                }));
                Listening = false;
            }
            catch (Exception ex)
            {
                // The socket is already closed, and the button binds again.
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
                this.Dispatcher.BeginInvoke(new Action(() => {
                    buttonBind.Content = "Bind receive port";
                }));
                Listening = false;
            }
        }
    }

}
