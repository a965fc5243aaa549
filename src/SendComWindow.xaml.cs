/*
 * Gives the user a rich text box in which to type text and sends that text through MsComms.Send
 * when the send button is clicked. Small handlers clear, select, copy and paste the box contents.
 * Closing the window calls MsComms.CloseFtdi and reopens SelectAccessWindow. Each handler catches
 * its own exceptions and reports them in a message box.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.ComponentModel;

namespace BelvaRa
{
    public partial class SendComWindow : Window
    {
        public SendComWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Closing always returns to SelectAccessWindow, since this handler is not detached
        /// anywhere in this class.
        /// </summary>
        private void windowClosing(object sender, CancelEventArgs e)
        {
            try
            {
                MsComms.CloseFtdi();

                SelectAccessWindow window = new SelectAccessWindow();
                window.Show();
            }
            catch (Exception exception) { MessageBox.Show(exception.Message, Constants.ExceptionOccurred); }
        }

        private void richTextBoxSend_Clear(object sender, RoutedEventArgs e)
        {
            try
            {
                // Removing every block empties the whole document, including any formatting, not
                // just the selected text.
                richTextBoxSend.Document.Blocks.Clear();
            }
            catch (Exception exception) { MessageBox.Show(exception.Message, Constants.ExceptionOccurred); }
        }

        private void richTextBoxSend_SelectAll(object sender, RoutedEventArgs e)
        {
            try
            {
                richTextBoxSend.SelectAll();
            }
            catch (Exception exception) { MessageBox.Show(exception.Message, Constants.ExceptionOccurred); }
        }

        private void richTextBoxSend_Copy(object sender, RoutedEventArgs e)
        {
            try
            {
                richTextBoxSend.Copy();
            }
            catch (Exception exception) { MessageBox.Show(exception.Message, Constants.ExceptionOccurred); }
        }

        private void richTextBoxSend_Paste(object sender, RoutedEventArgs e)
        {
            try
            {
                richTextBoxSend.Paste();
            }
            catch (Exception exception) { MessageBox.Show(exception.Message, Constants.ExceptionOccurred); }
        }

        private void buttonSend_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The range spans the whole document, so all paragraphs are sent as one string.
                // Trim drops leading and trailing whitespace, including the final paragraph break
                // that the range text ends with. An empty box therefore sends an empty string.
                MsComms.Send(new TextRange(richTextBoxSend.Document.ContentStart, richTextBoxSend.Document.ContentEnd).Text.Trim());
            }
            catch (Exception exception) { MessageBox.Show(exception.Message, Constants.ExceptionOccurred); }
        }
    }
}
