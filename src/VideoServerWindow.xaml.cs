/*
 * Code-behind for a window that sends fixed text commands through the static MsComms channel when
 * its buttons are clicked, and that offers clear, select-all, copy and paste actions for the
 * richTextBoxSend box. Every command handler follows the same pattern. When Common.RemoteAccess is
 * set, it first re-targets MsComms using the IP and UDP port typed into the window, then sends one
 * "COMMAND ..." string. Closing the window closes the FTDI link and opens a new
 * SelectAccessWindow. Each handler catches any exception and shows its message under
 * Constants.ExceptionOccurred, so a failure never leaves the handler.
 */
using System;
using System.ComponentModel;
using System.Windows;

namespace BelvaRa
{
    public partial class VideoServerWindow
    {
        public VideoServerWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Handles the window's Closing event without setting e.Cancel, so the close always goes
        /// ahead, even when an error is shown.
        /// </summary>
        private void windowClosing(object sender, CancelEventArgs e)
        {
            try
            {
                // The FTDI link is closed before the selection window opens. If CloseFtdi throws,
                // no SelectAccessWindow is shown and the user only sees the message box.
                MsComms.CloseFtdi();
                SelectAccessWindow accessWindow = new SelectAccessWindow();
                accessWindow.Show();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Removes every block from the send box's FlowDocument, which leaves it empty.
        /// </summary>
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

        /// <summary>
        /// Copies only the current selection, so it is paired with the select-all handler above for
        /// a whole-box copy.
        /// </summary>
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

        /// <summary>
        /// Re-reads the IP and port text boxes on every click, so edits to them take effect on the
        /// next command without any separate apply step.
        /// </summary>
        private void button720p_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Common.RemoteAccess)
                {
                    // Convert.ToInt32 throws on empty or non-numeric text such as "" or "abc", and
                    // on values beyond Int32 such as "99999999999". In those cases SetTarget is
                    // never called and the command is not sent. A value like "5000" parses to 5000
                    // and is passed as is, without any port-range check.
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                }

                // Without remote access, the command goes to whatever target MsComms already
                // holds.
                MsComms.Send("COMMAND 720P");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Same retarget-then-send sequence as the 720P handler, differing only in the command
        /// text.
        /// </summary>
        private void button1080p_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Common.RemoteAccess)
                {
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                }

                MsComms.Send("COMMAND 1080P");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Same sequence, but the command selects CVBS.
        /// </summary>
        private void buttonCvbs_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Common.RemoteAccess)
                {
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                }

                MsComms.Send("COMMAND CVBS");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonYPbPr_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Common.RemoteAccess)
                {
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                }

                MsComms.Send("COMMAND YPBPR");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Same sequence, but the command selects HDMI.
        /// </summary>
        private void buttonHdmi_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Common.RemoteAccess)
                {
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                }

                MsComms.Send("COMMAND HDMI");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Same sequence, but the command is RECORD.
        /// </summary>
        private void buttonRecord_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Common.RemoteAccess)
                {
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                }

                MsComms.Send("COMMAND RECORD");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        private void buttonSnapshot_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Common.RemoteAccess)
                {
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                }

                MsComms.Send("COMMAND SNAPSHOT");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Same sequence, but the command is FRAMEGRABBER.
        /// </summary>
        private void buttonFrameGrabber_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Common.RemoteAccess)
                {
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                }

                MsComms.Send("COMMAND FRAMEGRABBER");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }

        /// <summary>
        /// Same sequence, but the command is FILESERVER.
        /// </summary>
        private void buttonFileServer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (Common.RemoteAccess)
                {
                    MsComms.SetTarget(false, textBoxTargetIp.Text, Convert.ToInt32(textBoxUdpPort.Text));
                }

                MsComms.Send("COMMAND FILESERVER");
            }
            catch (Exception ex)
            {
                // As in the other handlers, a parse error, a SetTarget failure or a Send failure
                // all end up in this one message box.
                MessageBox.Show(ex.Message, Constants.ExceptionOccurred);
            }
        }
    }
}
