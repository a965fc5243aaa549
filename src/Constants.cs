/*
 * Holds the fixed English texts that the windows show in message boxes, as message bodies,
 * captions and confirmation questions. Each property is get-only and returns the same literal on
 * every call, so callers only read them. Some texts are prefixes ending in ": " that callers
 * complete by appending a device value, and the confirmation texts use "\n\n" to set a warning
 * apart from its question.
 */
using System;

#pragma warning disable 1591

namespace BelvaRa
{
  /// <summary>
  /// Grouped by the window or task that shows each text; for example ExceptionOccurred is the
  /// caption above an exception's Message, and CommunicationError is the caption for OpenError.
  /// </summary>
  public static class Constants
  {
    #region general
    public static String ExceptionOccurred      { get { return "Exception occurred!";     } }
    public static String Success                { get { return "Success";                 } }
    public static String Error                  { get { return "Error";                   } }
    public static String PleaseConfirm          { get { return "Please confirm";          } }
    public static String InvalidResponse        { get { return "The device returned an invalid response. Check if the device is properly connected."; } }
    /// <summary>
    /// Ends with ": " so the raw text the device sent can be appended right after it.
    /// </summary>
    public static String ReturnedResponse       { get { return "Returned response: ";     } }
    public static String InvalidValue           { get { return "The device returned an invalid parameter value."; } }
    public static String InvalidParameter       { get { return "At least one parameter value is invalid."; } }
    public static String ConfigWriteSuccess     { get { return "The configuration was successfully written to the device."; } }
    public static String ConfigReadSuccess      { get { return "The configuration was successfully read from the device."; } }
    public static String CommunicationError     { get { return "Communication error";     } }
    public static String NoDevicesFound         { get { return "No devices found";        } }
    /// <summary>
    /// The embedded "\n" breaks split the message box text into three lines.
    /// </summary>
    public static String NoDevicesFoundLong     { get { return "No devices found. Check that your device is connected to USB\nusing the vertical USB port, and that you have\npressed the button to switch to USB mode."; } }
    #endregion

    #region command execution
    /// <summary>
    /// These command prefixes end with ": " and expect the device's returned value, file size or
    /// reply to be appended directly, e.g. the prefix followed by "42".
    /// </summary>
    public static String SetParamResponse       { get { return "SETPARAM command sent successfully. The device returned the value: ";    } }
    public static String GetParamResponse       { get { return "GETPARAM command sent successfully. The device returned the value: ";    } }
    public static String StoreParamResponse     { get { return "STOREPARAM command sent successfully. The device returned the value: ";  } }
    public static String LoadParamResponse      { get { return "LOADPARAM command sent successfully. The device returned the value: ";   } }
    /// <summary>
    /// Fits a reply that is the literal ERROR, not a value, so it is shown on its own without an
    /// appended value.
    /// </summary>
    public static String ParamResponseError     { get { return "The device returned response ERROR. Most likely the parameter name or value is invalid."; } }
    public static String GetFileResponse        { get { return "GETFILE command sent successfully. The device returned the file size: "; } }
    public static String SetFileResponse        { get { return "SETFILE command sent successfully. The device responded: "; } }
    public static String DeleteResponse         { get { return "DELETE command sent successfully. The device responded: "; } }
    #endregion

    #region file operations
    /// <summary>
    /// The blank line from "\n\n" sets the warning apart from the question in a confirmation
    /// dialog; DeleteConfirm and BackupConfirm follow the same two-part layout.
    /// </summary>
    public static string SetFileConfirm         { get { return "IMPORTANT: THIS WILL VOID THE WARRANTY AND MAY RENDER THE DEVICE USELESS!\n\n" +
                                                                "Are you sure you want to overwrite the file?"; } }
    public static string DeleteConfirm          { get { return "IMPORTANT: THIS WILL VOID THE WARRANTY AND MAY RENDER THE DEVICE USELESS!\n\n" +
                                                                "Are you sure you want to delete the file?"; } }
    public static string BackupConfirm          { get { return "IMPORTANT: MAKE SURE YOU HAVE A BACKUP BEFORE PROCEEDING!\n\n" +
                                                                "Have you made a backup of the configuration file?"; } }
    #endregion

    #region login and configuration
    /// <summary>
    /// Built from two literals; the second begins with a space so the two sentences do not run
    /// together.
    /// </summary>
    public static String RtcNotFound            { get { return "A Real Time Clock is an optional component and was not found in this device." +
                                                                    " It's still possible to enable timestamping using NTP or by setting the time manually with the SETTIME command."; } }
    public static String RtcFound               { get { return "Real Time Clock was found. Configure the date and time, and then write to the device. "; } }
    public static String FlashNotFound          { get { return "Flash memory is an optional component and was not found in this device."; } }
    public static String FlashFound             { get { return "Flash memory was found in this device."; } }
    #endregion

    #region receive data
    /// <summary>
    /// Explains why acquiring data and sending over USB cannot run at the same time on the device.
    /// </summary>
    public static String NoCom                  { get { return "This device cannot acquire data and send data over USB simultaneously."; } }
    #endregion

    #region send data
    /// <summary>
    /// ReceiveComWindow shows this, with CommunicationError as the caption, when MsComms.OpenFtdi
    /// returns false.
    /// </summary>
    public static String OpenError              { get { return "Error opening device."; } }
    public static String SendError              { get { return "Error sending data."; } }
    #endregion

  }

}
