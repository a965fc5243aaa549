/*
 * Listens for UDP datagrams on a port the user enters, decodes each one with the code page chosen
 * in a combo box and appends the text to a rich text box, optionally prefixed with the time and
 * the sender's endpoint. The bind button toggles between starting a BackgroundWorker and asking it
 * to stop. The combo box lists the Description attributes of the CodePages enum in declaration
 * order, and the worker maps the selected index back to the enum name to find the code page. The
 * Listening flag is shared with the UI thread, and only the worker sets it.
 */
using System;
using System.Net.Sockets;
using System.Net;
using System.Text;
using System.ComponentModel;
using System.Windows.Threading;


namespace BelvaRa
{
  /// <summary>
  /// Interaction logic for ReceiveEthWindow.xaml
  /// </summary>
  public partial class ReceiveEthWindow
  {
    bool Listening;
    /// <summary>
    /// Running total of bytes across all datagrams; it only grows and is never reset in this
    /// window.
    /// </summary>
    int Received;

    BackgroundWorker backgroundWorker1;
    /// <summary>
    /// Read from the text box on the UI thread before the worker starts, so the worker binds to the
    /// value current at click time.
    /// </summary>
    int udpReceivePort;

    public ReceiveEthWindow()
    {
      InitializeComponent();

      // populate combo box
      foreach (string name in Enum.GetNames(typeof(CodePages)))
      {
        // Every CodePages member needs a DescriptionAttribute, because indexing [0] on an empty
        // result throws and the constructor fails.
        object[] customAttributes = typeof(CodePages).GetField(name).GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), true);

        comboBoxEncoding.Items.Add(((System.ComponentModel.DescriptionAttribute)customAttributes[0]).Description);
      }

      // default value
      comboBoxEncoding.SelectedIndex = (int)CodePages.CP1252;

      // subscribe to event
      backgroundWorker1 = new BackgroundWorker();
      backgroundWorker1.WorkerSupportsCancellation = true;
      backgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
    }

    private void windowClosing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      try
      {
        if (Listening)
          backgroundWorker1.CancelAsync();

        MsComms.CloseFtdi();

        SelectAccessWindow saw = new SelectAccessWindow();
        saw.Show();
      }
      catch (Exception exc)
      {
        System.Windows.MessageBox.Show(exc.Message, Constants.ExceptionOccurred);
        return;
      }
    }

    private void buttonBind_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      try
      {
        if (Listening)
        {
          backgroundWorker1.CancelAsync();
        }
        else
        {
          // read value from TextBox
          udpReceivePort = Convert.ToInt32(textBoxUdpReceivePort.Text);
          // spawn thread
          backgroundWorker1.RunWorkerAsync();
        }
      }
      catch (Exception exc)
      {
        System.Windows.MessageBox.Show(exc.Message, Constants.ExceptionOccurred);
        return;
      }
    }

    private void richTextBoxReceive_Clear(object sender, System.Windows.RoutedEventArgs e)
    {
      try
      {
        richTextBoxReceive.Document.Blocks.Clear();
      }
      catch (Exception exc)
      {
        System.Windows.MessageBox.Show(exc.Message, Constants.ExceptionOccurred);
        return;
      }
    }

    private void richTextBoxReceive_SelectAll(object sender, System.Windows.RoutedEventArgs e)
    {
      try
      {
        richTextBoxReceive.SelectAll();
      }
      catch (Exception exc)
      {
        System.Windows.MessageBox.Show(exc.Message, Constants.ExceptionOccurred);
        return;
      }
    }

    private void richTextBoxReceive_Copy(object sender, System.Windows.RoutedEventArgs e)
    {
      try
      {
        richTextBoxReceive.Copy();
      }
      catch (Exception exc)
      {
        System.Windows.MessageBox.Show(exc.Message, Constants.ExceptionOccurred);
        return;
      }

    }

    void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
    {
      try
      {
        Dispatcher dispatcher = this.Dispatcher;

        Listening = true;
        dispatcher.BeginInvoke((Action)(() =>
        {
          buttonBind.Content = "Unbind port";
        }));

        BackgroundWorker worker = sender as BackgroundWorker;
        using Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        // A datagram larger than this buffer does not fit; ReceiveFrom then throws and the inner
        // catch drops it.
        byte[] buffer = new byte[1024];

        // The 500 ms timeout makes ReceiveFrom return regularly, so the loop can check for a stop
        // request even when no data arrives.
        socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 500);

        // IPAddress.Any binds the port on every local IPv4 interface.
        IPEndPoint endpoint = new IPEndPoint(IPAddress.Any, udpReceivePort);
        socket.Bind(endpoint);

        // Starts as the local endpoint only because ReceiveFrom needs a reference; each receive
        // overwrites it with the sender's address.
        EndPoint epSender = endpoint;

        // wait for data
        do
        {
          int rcvBytes = 0;

          try
          {
            // Timeouts surface as SocketException; the empty catch turns them, and any other
            // receive error, into zero bytes, so the loop just checks for a stop request.
            rcvBytes = socket.ReceiveFrom(buffer, ref epSender);
          }
          catch { }

          if (rcvBytes > 0)
          {
            Received += rcvBytes;

            int index = 0;
            // Invoke rather than BeginInvoke, because the worker must wait for the index before it
            // can decode.
            dispatcher.Invoke((Action)(() =>
            {
              index = comboBoxEncoding.SelectedIndex;
            }));

            // Substring(2) drops the first two characters of the enum name, so CP1252 becomes
            // "1252", which GetEncoding takes as a code page number.
            string encoding = Enum.GetNames(typeof(CodePages))[index].Substring(2);

            // Each datagram is decoded on its own, so a multi-byte character split across two
            // datagrams does not decode as one character.
            string stringData = Encoding.GetEncoding(Convert.ToInt32(encoding)).GetString(buffer, 0, rcvBytes);
            // Taken now, because the next ReceiveFrom overwrites epSender before the UI runs this.
            string sentFrom = epSender.ToString();

            dispatcher.BeginInvoke((Action)(() =>
            {
              if (checkBoxAnnotate.IsChecked == true)
                richTextBoxReceive.AppendText("\n" + DateTime.Now.ToString("HH:mm:ss") + " from " + sentFrom + ": " + stringData);
              else
                richTextBoxReceive.AppendText(stringData);
              richTextBoxReceive.ScrollToEnd();
            }));
          }
        } while (!worker.CancellationPending);

        // Closing releases the port so the next bind can reuse it.
        socket.Close();

        dispatcher.BeginInvoke((Action)(() =>
        {
          buttonBind.Content = "Bind receive port";
        }));

        Listening = false;
      }
      catch (Exception exc)
      {
        // Ends the worker on Bind errors, such as a port that is in use or outside 0 to 65535.
        // The socket is already closed, and the button binds again.
        System.Windows.MessageBox.Show(exc.Message, Constants.ExceptionOccurred);
        this.Dispatcher.BeginInvoke((Action)(() =>
        {
          buttonBind.Content = "Bind receive port";
        }));
        Listening = false;
        return;
      }
    }
  }
}
