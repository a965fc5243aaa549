/*
 * Shows a picture of the connected device and, when the user leaves by OK or by closing the
 * window, closes the FTDI connection through MsComms and opens a new SelectAccessWindow.
 */
using System;
using System.Windows.Media.Imaging;


namespace BelvaRa
{
  /// <summary>
  /// Interaction logic for DisconnectDeviceWindow.xaml
  /// </summary>
  public partial class DisconnectDeviceWindow
  {
    public DisconnectDeviceWindow()
    {
      InitializeComponent();

      updateImage();
    }

    /// <summary>
    /// Runs when the window is closed from its title bar; it does not cancel the close, it only
    /// releases the device and returns to access selection.
    /// </summary>
    private void windowClosing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      try
      {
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

    /// <summary>
    /// Kbd2EthMulti3 and Kbd2EthMulti5 each get their own image, and every other DeviceTypes value
    /// falls back to the 10a image; the relative URIs resolve against the application's own
    /// resources.
    /// </summary>
    private void updateImage()
    {
      try
      {
        DeviceTypes type = Common.DeviceType;

        if (type == DeviceTypes.Kbd2EthMulti3)
        {
          image1.Source = new BitmapImage(new Uri("Images/morphstick_14b_125.png", UriKind.Relative));
        }
        else if (type == DeviceTypes.Kbd2EthMulti5)
        {
          image1.Source = new BitmapImage(new Uri("Images/morphstick_15c_125.png", UriKind.Relative));
        }
        else
        {
          image1.Source = new BitmapImage(new Uri("Images/morphstick_10a_125.png", UriKind.Relative));
        }

      }
      catch (Exception exc)
      {
        System.Windows.MessageBox.Show(exc.Message, Constants.ExceptionOccurred);
        return;
      }
    }


    private void buttonOK_Click(object sender, System.Windows.RoutedEventArgs e)
    {
      try
      {
        SelectAccessWindow saw = new SelectAccessWindow();
        saw.Show();

        MsComms.CloseFtdi();
        // Unhooking windowClosing before Close stops that handler from closing the device again
        // and opening a second SelectAccessWindow.
        this.Closing -= windowClosing;
        this.Close();
      }
      catch (Exception exc)
      {
        System.Windows.MessageBox.Show(exc.Message, Constants.ExceptionOccurred);
        return;
      }
    }
  }
}
