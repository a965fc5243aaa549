/*
 * Sends typed text as UDP datagrams to the IP address and port entered in the window, encoded with
 * the code page picked in a combo box. The constructor fills the combo box from the CodePages
 * descriptions, and udpSend maps the selection back to a code page number. Text goes out whole on
 * Send or Enter, or as newly typed tail text while auto-send is on, with lastSentPosition
 * recording how much has gone. Closing calls MsComms.CloseFtdi and opens a SelectAccessWindow.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace BelvaRa
{
    public partial class SendEthWindow : Window
    {
        /// <summary>
        /// Length of the trimmed text already sent by auto-send. Clear, paste and a non-empty Send
        /// set it to 0, so the next auto-send starts at the first character.
        /// </summary>
        int lastSentPosition = 0;
        public SendEthWindow()
        {
            InitializeComponent();

            // Items follow Enum.GetNames order, so a combo index is also an index into GetNames,
            // which udpSend relies on. Every member needs a DescriptionAttribute, or
            // attributeValue[0] throws.
            foreach (string codePage in Enum.GetNames(typeof(CodePages)))
            {
                Object[] attributeValue = typeof(CodePages).GetField(codePage).GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), true);
                comboBoxEncoding.Items.Add(((System.ComponentModel.DescriptionAttribute)attributeValue[0]).Description);
            }

            // Uses the enum value of CP1252 as a list position, which selects CP1252 only while
            // the enum values run 0, 1, 2 in name order.
            comboBoxEncoding.SelectedIndex = (int)CodePages.CP1252;
        }

        private void windowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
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
                // Substring(2) drops the first two characters of the enum name, so the entry
                // CP1252 becomes code page 1252 for Encoding.GetEncoding.
                byte[] data = Encoding.GetEncoding(Convert.ToInt32(Enum.GetNames(typeof(CodePages))[comboBoxEncoding.SelectedIndex].Substring(2))).GetBytes(stringData);

                // The client sends from local port 12345. If that port is taken, the constructor
                // throws and the catch shows the message, so nothing is sent.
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
                // Trim removes the paragraph break that the document text ends with, so a box
                // holding only whitespace counts as empty.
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
                // This runs on key up, after the box has inserted the new line, which Trim then
                // drops. Passing null is fine because buttonSend_Click ignores its arguments.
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
                    // Example: with "hello" sent (position 5), typing a space leaves the trimmed
                    // length at 5, so the tail is empty. Typing "w" then gives "hello w" and sends
                    // " w". If the text is shorter than the position, as after a deletion,
                    // everything is sent again.
                    if (lastSentPosition > stringData.Length)
                        lastSentPosition = 0;
                    udpSend(stringData.Substring(lastSentPosition));
                    lastSentPosition = stringData.Length;

                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }
    }

}
