/*
 * Receives data from the device over USB and appends it to a rich text box, optionally prefixed
 * with the time and the opened device's serial. buttonConnect toggles the link: it opens the FTDI
 * device and starts a BackgroundWorker, or asks a running worker to stop. The worker polls
 * MsComms.Receive every 50 ms, hands each text to the UI thread with BeginInvoke, and on
 * cancellation or an exception closes the device and resets the button. The Listening flag is
 * shared between the UI thread and the worker, and only the worker sets it.
 */
using System;
using System.ComponentModel;
using System.Windows.Threading;
using System.Threading;


namespace BelvaRa
{
  /// <summary>
  /// Interaction logic for ReceiveComWindow.xaml
  /// </summary>
  public partial class ReceiveComWindow
  {
    /// <summary>
    /// Set true when the worker starts and false when it ends; the UI reads it to choose between
    /// stopping and starting.
    /// </summary>
    bool Listening;
    BackgroundWorker backgroundWorker1;

    public ReceiveComWindow()
    {
      InitializeComponent();

      // subscribe to event
      backgroundWorker1 = new BackgroundWorker();
      // Required for CancelAsync; without it BackgroundWorker throws InvalidOperationException
      // when cancellation is requested.
      backgroundWorker1.WorkerSupportsCancellation = true;
      backgroundWorker1.DoWork += new DoWorkEventHandler(backgroundWorker1_DoWork);
    }

    /// <summary>
    /// CancelAsync only asks the worker to stop, and the worker notices at its next check;
    /// CloseFtdi here closes the device right away.
    /// </summary>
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
        // Controls belong to the UI thread, so the worker queues every change through the
        // Dispatcher.
        dispatcher.BeginInvoke((Action)(() =>
        {
          buttonConnect.Content = "Disconnect";
        }));

        BackgroundWorker worker = sender as BackgroundWorker;

        // wait for data
        do
        {
          // A new local on each pass, so each queued lambda captures its own text rather than a
          // later one.
          string stringData = String.Empty;

          // Text is appended only when Receive returns true; stringData is filled through ref.
          if (MsComms.Receive(ref stringData))
          {
            dispatcher.BeginInvoke((Action)(() =>
            {
              // IsChecked is a nullable bool, so an indeterminate state counts as unchecked;
              // annotated output looks like "\n14:03:07 from MS <serial>: <text>".
              if (checkBoxAnnotate.IsChecked == true)
                richTextBoxReceive.AppendText("\n" + DateTime.Now.ToString("HH:mm:ss") + " from MS " + MsComms.GetFtSerialOpened() + ": " + stringData);
              else
                richTextBoxReceive.AppendText(stringData);
              richTextBoxReceive.ScrollToEnd();
            }));
          }

          // stop?
          if ( worker.CancellationPending )
            break;

          // The pause keeps the poll from spinning; a stop request is seen within about one
          // Receive call plus 50 ms.
          Thread.Sleep(50);
        } while (true);

        // The worker owns closing the device once it leaves the loop, then it restores the button
        // text.
        MsComms.CloseFtdi();

        dispatcher.BeginInvoke((Action)(() =>
        {
          buttonConnect.Content = "Connect";
        }));

        Listening = false;
      }
      catch (Exception exc)
      {
        // The device is closed and the button connects again, as when the loop ends.
        System.Windows.MessageBox.Show(exc.Message, Constants.ExceptionOccurred);
        MsComms.CloseFtdi();
        this.Dispatcher.BeginInvoke((Action)(() =>
        {
          buttonConnect.Content = "Connect";
        }));
        Listening = false;
        return;
      }
    }

    private void buttonConnect_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      try
      {
        if (Listening)
        {
          backgroundWorker1.CancelAsync();
        }
        else
        {
          // If the device cannot be opened, the worker is not started and Listening stays false.
          if ( MsComms.OpenFtdi() )
            backgroundWorker1.RunWorkerAsync();
          else
            System.Windows.MessageBox.Show(Constants.OpenError, Constants.CommunicationError, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
        }
      }
      catch (Exception exc)
      {
        System.Windows.MessageBox.Show(exc.Message, Constants.ExceptionOccurred);
        return;
      }
    }
  }
}
