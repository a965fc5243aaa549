/*
 * Drives a board over one of two transports: an FTDI USB device picked by serial number, or UDP to
 * an IP address, chosen by SetTarget and held in static fields that every later call reads. Each
 * command method builds a text command such as "SetParam", "GetFile" or "GetTime", opens or reuses
 * the single shared FTDI handle on demand, and writes the command. Query methods then wait for a
 * reply. On FTDI they poll every 50 ms and give up after 12 empty polls. On UDP they read from a
 * socket bound to the UDP port with 100 ms timeouts and give up after 12 timeouts. Outgoing
 * datagrams leave from local port 12345, and results come back through ref parameters, with a bool
 * for success.
 */
using System;
using System.Linq;
using System.Net.Sockets;
using System.Net;
using System.Text;
using System.Threading;
using System.Globalization;
using FTD2XX_NET;

namespace BelvaRa
{
    internal static class MsComms
    {
        private static string FtSerial = string.Empty;         // Serial number of module
        /// <summary>
        /// Set only after OpenBySerialNumber succeeds and cleared whenever the handle is closed.
        /// Every FTDI path compares it with FtSerial to decide whether the handle must be reopened,
        /// so an empty value means no usable open device.
        /// </summary>
        private static string FtSerialOpened = string.Empty;   // Serial number of open module
        private static string Ip = string.Empty;               // IP address of module
        private static bool PreferFt = true;                   // Communicate via FTDI? If not via ethernet
        private static int UdpPort = 25998;                    // UDP port. Depending on version of firmware, MiniStat supports either 25995 or 25998. Re-flash FPGA with 25995 if needed
        /// <summary>
        /// One handle shared by all methods. Opening it for a new serial always closes the previous
        /// device first, so only one board is connected through FTDI at a time.
        /// </summary>
        private static FTDI FtdiDevice = new FTDI();

        // Ideally set target only once in beginning of the program. PreferFt = true => use ftdi serial number. False => use ip address
        public static void SetTarget(bool preferFtOverIp, string ftSerialOrIp, int udpPort = 0)
        {
            // Only the field for the chosen transport is overwritten; the other keeps its earlier
            // value. Changing FtSerial here does not touch the open handle: the next FTDI call
            // sees FtSerial differ from FtSerialOpened, then closes and reopens.
            PreferFt = preferFtOverIp;
            if (preferFtOverIp)
            {
                FtSerial = ftSerialOrIp;
            }
            else
            {
                Ip = ftSerialOrIp;
                // A udpPort of zero or less keeps the current port, so the default stays unless a
                // positive number is passed. In FTDI mode this argument is ignored.
                if (udpPort > 0) UdpPort = udpPort;
            }
        }

        // Can use to override default UDP port
        public static void SetUdpPort(int udpPort)
        {
            // No range check is made. The value becomes both the remote port of every command and
            // the local port bound to wait for replies.
            UdpPort = udpPort;
        }

        // Normally don't need this, but we can confirm FTDI number if needed for reference
        public static string GetFtSerialOpened()
        {
            return FtSerialOpened;
        }

        // We can open FTDI connection ahead of time - useful if needing to read an extra stream of data
        public static bool OpenFtdi()
        {
            // In UDP mode, or before any serial has been set, nothing is opened and false is
            // returned.
            if (PreferFt && FtSerial != string.Empty)
            {
                // The device is reopened only when the target serial differs from the opened one,
                // so repeated calls reuse the same handle. The method returns false when the open
                // fails and true when that serial is already open.
                if (FtSerial != FtSerialOpened)
                {
                    if (FtdiDevice.IsOpen) { FtdiDevice.Close(); FtSerialOpened = string.Empty; };
                    FTDI.FT_STATUS status = FtdiDevice.OpenBySerialNumber(FtSerial);
                    if (status != FTDI.FT_STATUS.FT_OK)
                    {
                        return false;
                    }
                    else
                    {
                        FtSerialOpened = FtSerial;
                        return true;
                    }
                }
                return true;
            }

            return false;
        }

        // Close FTDI connection at end of task
        public static void CloseFtdi()
        {
            // A device opened earlier is closed even after SetTarget switched to UDP.
            if (FtdiDevice.IsOpen) { FtdiDevice.Close(); FtSerialOpened = string.Empty; };
        }

        // Send a command. No return value
        public static bool Send(string str)
        {
            // Fire-and-forget: true means only that the FTDI driver accepted the write or that a
            // datagram was sent. No reply is read, so on FTDI any answer the board sends stays in
            // the driver's receive buffer for the next read.
            if (PreferFt)
            {
                if (FtSerial != string.Empty)
                {
                    // This open-on-demand block recurs in every FTDI path. It closes a handle left
                    // open on another serial, then opens FtSerial. FtSerialOpened is updated only
                    // on success, so a failed open is tried again on the next call.
                    if (FtSerial != FtSerialOpened)
                    {
                        if (FtdiDevice.IsOpen) { FtdiDevice.Close(); FtSerialOpened = string.Empty; };
                        FTDI.FT_STATUS status = FtdiDevice.OpenBySerialNumber(FtSerial);
                        if (status != FTDI.FT_STATUS.FT_OK)
                        {
                            return false;
                        }
                        else
                        {
                            FtSerialOpened = FtSerial;
                        }
                    }
                    uint bytesWritten = 0;
                    // The character count is passed as the length, and the command goes out
                    // exactly as built; this code appends no terminator.
                    FTDI.FT_STATUS writeStatus = FtdiDevice.Write(str, str.Length, ref bytesWritten);
                    if (writeStatus == FTDI.FT_STATUS.FT_OK)
                    {
                        // No need to wait long - just make sure buffer is not too full
                        Thread.Sleep(50);
                        return true;
                    }
                }
            }
            else // UDP
            {
                // In UDP mode an empty Ip makes the call return false without sending anything.
                if (Ip != string.Empty)
                {
                    // ASCII encoding replaces any character above 127 with '?', so only 7-bit text
                    // reaches the board intact.
                    Byte[] sendBytes = Encoding.ASCII.GetBytes(str);
                    // Local port 12345 is fixed and is released after the send, or when the parse
                    // or the send throws, so the next call can bind it again. If another socket
                    // holds that port, the constructor throws.
                    using UdpClient dev = new UdpClient(12345);
                    // IPAddress.Parse throws on a malformed Ip. It is not caught here, so the
                    // exception reaches the caller.
                    IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Parse(Ip), UdpPort);
                    dev.Send(sendBytes, sendBytes.Length, RemoteIpEndPoint);
                    dev.Close();
                    return true;
                }
            }

            return false;
        }

        // Reads streaming data from WaveMem etc. If Ethernet has a receive timeout of 100ms
        public static bool Receive(ref string str)
        {
            // Cleared first, so every false return leaves str empty.
            str = string.Empty;

            if (PreferFt)
            {
                if (FtSerial != string.Empty)
                {
                    FTDI.FT_STATUS status;
                    if (FtSerial != FtSerialOpened)
                    {
                        if (FtdiDevice.IsOpen) { FtdiDevice.Close(); FtSerialOpened = string.Empty; };
                        status = FtdiDevice.OpenBySerialNumber(FtSerial);
                        if (status != FTDI.FT_STATUS.FT_OK)
                        {
                            return false;
                        }
                        else
                        {
                            FtSerialOpened = FtSerial;
                        }
                    }

                    uint bytesAvailable = 0;
                    // Only data the driver already holds is read. This path does not wait, so if
                    // nothing has arrived yet it returns false at once.
                    status = FtdiDevice.GetRxBytesAvailable(ref bytesAvailable);
                    if (bytesAvailable > 0 && status == FTDI.FT_STATUS.FT_OK)
                    {
                        byte[] bytes = new byte[bytesAvailable];
                        uint bytesRead = 0;
                        status = FtdiDevice.Read(bytes, bytesAvailable, ref bytesRead);
                        // A buffer whose first byte is NUL leaves str empty but still returns
                        // true, and those bytes are consumed. Code page 0 is the system code page
                        // once the App constructor has registered the code pages provider, while
                        // the UDP path uses ASCII, so bytes above 127 decode differently depending
                        // on transport.
                        if (bytes[0] != 0) str = System.Text.Encoding.GetEncoding(0).GetString(bytes);
                        return true;
                    }
                }
            }
            else // UDP
            {
                // Binds the local UdpPort for this call only and takes the first datagram from any
                // sender; Ip is not checked, so this works even when no IP has been set. If the
                // port is already bound by another socket, the constructor throws before the try
                // block.
                UdpClient dev = new UdpClient(UdpPort);
                dev.Client.ReceiveBufferSize = 65536;
                dev.Client.DontFragment = true;
                dev.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 100);
                IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);
                try
                {
                    Byte[] receiveBytes = dev.Receive(ref RemoteIpEndPoint);

                    // An empty datagram falls through to the close and the false return below.
                    if (receiveBytes.Length > 0)
                    {
                        str = Encoding.ASCII.GetString(receiveBytes);
                        dev.Close();
                        return true;
                    }
                }
                catch (Exception)
                {
                    dev.Close();
                    return false; // Timeout
                }
                dev.Close();
            }

            return false;
        }

        // Set value of a parameter - and optionally store in flash. No return parameter
        public static bool SetParam(string param, string value, bool store)
        {
            // The store flag only picks the command word. For example, param "P", value "5" and
            // store true send "StoreParam P 5".
            string str = (store ? "StoreParam " : "SetParam ") + param + " " + value;

            if (PreferFt)
            {
                if (FtSerial != string.Empty)
                {
                    if (FtSerial != FtSerialOpened)
                    {
                        if (FtdiDevice.IsOpen) { FtdiDevice.Close(); FtSerialOpened = string.Empty; };
                        FTDI.FT_STATUS status = FtdiDevice.OpenBySerialNumber(FtSerial);
                        if (status != FTDI.FT_STATUS.FT_OK)
                        {
                            return false;
                        }
                        else
                        {
                            FtSerialOpened = FtSerial;
                        }
                    }
                    uint bytesWritten = 0;
                    FTDI.FT_STATUS writeStatus = FtdiDevice.Write(str, str.Length, ref bytesWritten);
                    if (writeStatus == FTDI.FT_STATUS.FT_OK)
                    {
                        // No need to wait long - just make sure buffer is not too full
                        Thread.Sleep(50);
                        return true;
                    }
                }
            }
            else // UDP
            {
                if (Ip != string.Empty)
                {
                    Byte[] sendBytes = Encoding.ASCII.GetBytes(str);
                    using UdpClient dev = new UdpClient(12345);
                    IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Parse(Ip), UdpPort);
                    dev.Send(sendBytes, sendBytes.Length, RemoteIpEndPoint);
                    dev.Close();
                    return true;
                }
            }

            return false;
        }

        // Set value of a parameter - and optionally store in flash. Return parameter - use if expecting a warning back from board - like "OutOfRange"
        public static bool SetParam(string param, string value, bool store, ref string returnValue)
        {
            // Unlike the overload above, this one waits for the board's answer. returnValue is not
            // cleared first, so on false it holds either the caller's value or the last "ERROR"
            // reply received.
            string str = (store ? "StoreParam " : "SetParam ") + param + " " + value;

            if (PreferFt)
            {
                if (FtSerial != string.Empty)
                {
                    FTDI.FT_STATUS status;
                    if (FtSerial != FtSerialOpened)
                    {
                        if (FtdiDevice.IsOpen) { FtdiDevice.Close(); FtSerialOpened = string.Empty; };
                        status = FtdiDevice.OpenBySerialNumber(FtSerial);
                        if (status != FTDI.FT_STATUS.FT_OK)
                        {
                            return false;
                        }
                        else
                        {
                            FtSerialOpened = FtSerial;
                        }
                    }
                    uint bytesWritten = 0;
                    FTDI.FT_STATUS writeStatus = FtdiDevice.Write(str, str.Length, ref bytesWritten);
                    if (writeStatus == FTDI.FT_STATUS.FT_OK)
                    {
                        int cnt = 0;
                        while (true)
                        {
                            Thread.Sleep(50);
                            uint bytesAvailable = 0;
                            status = FtdiDevice.GetRxBytesAvailable(ref bytesAvailable);
                            if (bytesAvailable > 0 && status == FTDI.FT_STATUS.FT_OK)
                            {
                                byte[] bytes = new byte[bytesAvailable];
                                uint bytesRead = 0;
                                status = FtdiDevice.Read(bytes, bytesAvailable, ref bytesRead);

                                returnValue = System.Text.Encoding.GetEncoding(0).GetString(bytes);
                                if (returnValue == "ERROR") continue; // Ignore and wait for real answer
                                return true;
                            }
                            else
                            {
                                // cnt counts empty polls only and is never reset. The test first
                                // passes on the 12th empty poll (cnt 11 > 10), so the wait ends
                                // after about 12 × 50 ms = 600 ms without data. An "ERROR" reply
                                // loops again without advancing cnt.
                                if (cnt++ > 10) break;
                            }
                        }
                    }
                }
            }
            else // UDP
            {
                if (Ip != string.Empty)
                {
                    using UdpClient dev = new UdpClient(UdpPort);
                    // dev, bound just above to local UdpPort, is ready before the command is sent,
                    // so a quick reply already has a bound socket to land in. A datagram sent to
                    // an unbound UDP port is dropped.
                    dev.Client.ReceiveBufferSize = 65536;
                    dev.Client.DontFragment = true;
                    // Each Receive blocks at most 100 ms and then throws a SocketException with
                    // TimedOut, which drives the retry count below.
                    dev.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 100);
                    IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);

                    Byte[] sendBytes = Encoding.ASCII.GetBytes(str);
                    using UdpClient txDev = new UdpClient(12345);
                    // The command leaves from local port 12345 on a separate socket. The reply is
                    // expected on UdpPort, the same number as the board's port.
                    IPEndPoint RemoteIpEndPointTx = new IPEndPoint(IPAddress.Parse(Ip), UdpPort);
                    txDev.Send(sendBytes, sendBytes.Length, RemoteIpEndPointTx);
                    txDev.Close();

                    int cnt = 0;
                    while (true)
                    {
                        try
                        {
                            // RemoteIpEndPoint is overwritten with each datagram's sender, and the
                            // sender is not compared with Ip, so any datagram reaching UdpPort is
                            // taken as the answer.
                            Byte[] receiveBytes = dev.Receive(ref RemoteIpEndPoint);

                            if (receiveBytes.Length > 0)
                            {
                                returnValue = Encoding.ASCII.GetString(receiveBytes);

                                if (returnValue == "ERROR") continue; // Ignore and wait for real answer

                                dev.Close();
                                return true;
                            }
                        }
                        catch (SocketException ex)
                        {
                            // Any socket error other than a timeout ends the wait at once, and the
                            // method returns false.
                            if (ex.SocketErrorCode == SocketError.TimedOut)
                            {
                                // Twelve timeouts in total (cnt 0 through 11) end the wait, which
                                // is about 1.2 s of silence.
                                if (cnt++ > 10) break;
                                continue; /// Continue trying for a while
                            }
                            break; /// Timeout
                        }
                    }
                    dev.Close();
                }
            }

            return false;
        }

        // Read a parameter value - using GetParam, or LoadParam if load=true. Normally set to false so can be used for random status checking
        public static bool GetParam(string param, ref string value, bool load = false)
        {
            // Whatever value holds on entry is appended as an extra argument. With param "P" and
            // an empty value, the command is "GetParam P " with a trailing space.
            string str = (load ? "LoadParam " : "GetParam ") + param + " " + value;
            // value is cleared only after it has been copied into the command, so the result never
            // contains the argument passed in.
            value = string.Empty;

            if (PreferFt)
            {
                if (FtSerial != string.Empty)
                {
                    FTDI.FT_STATUS status;
                    if (FtSerial != FtSerialOpened)
                    {
                        if (FtdiDevice.IsOpen) { FtdiDevice.Close(); FtSerialOpened = string.Empty; };
                        status = FtdiDevice.OpenBySerialNumber(FtSerial);
                        if (status != FTDI.FT_STATUS.FT_OK)
                        {
                            return false;
                        }
                        else
                        {
                            FtSerialOpened = FtSerial;
                        }
                    }
                    uint bytesWritten = 0;
                    FTDI.FT_STATUS writeStatus = FtdiDevice.Write(str, str.Length, ref bytesWritten);
                    if (writeStatus == FTDI.FT_STATUS.FT_OK)
                    {
                        int cnt = 0;
                        while (true)
                        {
                            Thread.Sleep(50);
                            uint bytesAvailable = 0;
                            status = FtdiDevice.GetRxBytesAvailable(ref bytesAvailable);
                            if (bytesAvailable > 0 && status == FTDI.FT_STATUS.FT_OK)
                            {
                                byte[] bytes = new byte[bytesAvailable];
                                uint bytesRead = 0;
                                status = FtdiDevice.Read(bytes, bytesAvailable, ref bytesRead);
                                if (bytes[0] == 0) continue; // Response was a NUL char not the real value. Keep trying

                                value = System.Text.Encoding.GetEncoding(0).GetString(bytes);
                                // If only "ERROR" replies arrive before the polls run out, the
                                // method returns false with value still "ERROR".
                                if (value == "ERROR") continue; // Ignore and wait for real answer
                                return true;
                            }
                            else
                            {
                                if (cnt++ > 10) break;
                            }
                        }
                    }
                }
            }
            else // UDP
            {
                if (Ip != string.Empty)
                {
                    using UdpClient dev = new UdpClient(UdpPort);
                    dev.Client.ReceiveBufferSize = 65536;
                    dev.Client.DontFragment = true;
                    dev.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 100);
                    IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);

                    Byte[] sendBytes = Encoding.ASCII.GetBytes(str);
                    using UdpClient txDev = new UdpClient(12345);
                    IPEndPoint RemoteIpEndPointTx = new IPEndPoint(IPAddress.Parse(Ip), UdpPort);
                    txDev.Send(sendBytes, sendBytes.Length, RemoteIpEndPointTx);
                    txDev.Close();

                    int cnt = 0;
                    while (true)
                    {
                        try
                        {
                            Byte[] receiveBytes = dev.Receive(ref RemoteIpEndPoint);

                            if (receiveBytes.Length > 0)
                            {
                                value = Encoding.ASCII.GetString(receiveBytes);

                                if (value == "ERROR") continue; // Ignore and wait for real answer

                                dev.Close();
                                return true;
                            }
                        }
                        catch (SocketException ex)
                        {
                            if (ex.SocketErrorCode == SocketError.TimedOut)
                            {
                                if (cnt++ > 10) break;
                                continue; /// Continue trying for a while
                            }
                            break; /// Timeout
                        }
                    }
                    dev.Close();
                }
            }

            return false;
        }

        // Read a file from the board, optionally only a chunk of it. Size is stripped from the front of the contents
        public static bool GetFile(string fileName, ref string fileContents, ref int fileSize, ChunkTypes chunkType = ChunkTypes.Default, int val1 = 0, int val2 = 0)
        {
            string str = "GetFile ";
            // Only a space triggers quoting. For example, "my log.txt" becomes "\"my log.txt\"",
            // while other names go out bare.
            if (fileName.Contains(' ')) // Use extra quotes if spaces in name
            {
                str += "\"" + fileName + "\"";
            }
            else
            {
                str += fileName;
            }
            // The range is appended as text: Last gives " N", First gives " -N", From gives " N-",
            // FromTo gives " N-M", and Default adds nothing. For example, FromTo with 10 and 20 on
            // "a.txt" sends "GetFile a.txt 10-20". val2 is used only by FromTo.
            if (chunkType == ChunkTypes.Last)
            {
                str += " " + val1.ToString();
            }
            else if (chunkType == ChunkTypes.First)
            {
                str += " -" + val1.ToString();
            }
            else if (chunkType == ChunkTypes.From)
            {
                str += " " + val1.ToString() + "-";
            }
            else if (chunkType == ChunkTypes.FromTo)
            {
                str += " " + val1.ToString() + "-" + val2.ToString();
            }

            // fileContents is cleared here, but fileSize is written only after a successful parse
            // at the end.
            fileContents = string.Empty;

            if (PreferFt)
            {
                if (FtSerial != string.Empty)
                {
                    FTDI.FT_STATUS status;
                    if (FtSerial != FtSerialOpened)
                    {
                        if (FtdiDevice.IsOpen) { FtdiDevice.Close(); FtSerialOpened = string.Empty; };
                        status = FtdiDevice.OpenBySerialNumber(FtSerial);
                        if (status != FTDI.FT_STATUS.FT_OK)
                        {
                            return false;
                        }
                        else
                        {
                            FtSerialOpened = FtSerial;
                        }
                    }
                    uint bytesWritten = 0;
                    FTDI.FT_STATUS writeStatus = FtdiDevice.Write(str, str.Length, ref bytesWritten);
                    if (writeStatus == FTDI.FT_STATUS.FT_OK)
                    {
                        // Unlike the single-answer queries, this loop keeps collecting. cnt is
                        // reset on every chunk, so reading stops only after 12 consecutive empty
                        // polls, about 600 ms of silence after the last data.
                        int cnt = 0;
                        while (true)
                        {
                            Thread.Sleep(50);
                            uint bytesAvailable = 0;
                            status = FtdiDevice.GetRxBytesAvailable(ref bytesAvailable);
                            if (bytesAvailable > 0 && status == FTDI.FT_STATUS.FT_OK)
                            {
                                byte[] bytes = new byte[bytesAvailable];
                                uint bytesRead = 0;
                                status = FtdiDevice.Read(bytes, bytesAvailable, ref bytesRead);

                                // Chunks are appended in arrival order. Each Read takes whatever
                                // the driver holds, so one reply can span several polls.
                                fileContents += System.Text.Encoding.GetEncoding(0).GetString(bytes);
                                cnt = 0;
                            }
                            else
                            {
                                if (cnt++ > 10) break;
                            }
                        }
                    }
                }
            }
            else // UDP
            {
                if (Ip != string.Empty)
                {
                    using UdpClient dev = new UdpClient(UdpPort);
                    dev.Client.ReceiveBufferSize = 65536;
                    dev.Client.DontFragment = true;
                    dev.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 100);
                    IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);

                    Byte[] sendBytes = Encoding.ASCII.GetBytes(str);
                    using UdpClient txDev = new UdpClient(12345);
                    IPEndPoint RemoteIpEndPointTx = new IPEndPoint(IPAddress.Parse(Ip), UdpPort);
                    txDev.Send(sendBytes, sendBytes.Length, RemoteIpEndPointTx);
                    txDev.Close();

                    int cnt = 0;
                    while (true)
                    {
                        try
                        {
                            Byte[] receiveBytes = dev.Receive(ref RemoteIpEndPoint);

                            if (receiveBytes.Length > 0)
                            {
                                // Datagrams are concatenated in arrival order with no "ERROR"
                                // filtering. Reading ends only after 12 consecutive 100 ms
                                // timeouts, because cnt is reset whenever data arrives.
                                fileContents += Encoding.ASCII.GetString(receiveBytes);
                                cnt = 0;
                            }
                        }
                        catch (SocketException ex)
                        {
                            if (ex.SocketErrorCode == SocketError.TimedOut)
                            {
                                if (cnt++ > 10) break;
                                continue; /// Continue trying for a while
                            }
                            break; /// Timeout
                        }
                    }
                    dev.Close();
                }
            }

            // An empty result, a timeout or a reply without a space or a number in front returns
            // false and leaves fileSize untouched.
            if (fileContents != string.Empty) // Strip out size at start
            {
                // The reply starts with the size and one space, so "12 hello world!" gives
                // fileSize 12 and contents "hello world!". Only the first space splits, and spaces
                // inside the contents stay, and an error text such as "ERROR File not found"
                // returns false.
                int loc = fileContents.IndexOf(' ');
                if (loc != -1 && int.TryParse(fileContents.Substring(0, loc), out int size))
                {
                    fileSize = size;
                    fileContents = fileContents.Substring(loc + 1);

                    return true;
                }
            }

            return false;
        }

        // Send a file to the board. Needs size in front of contents
        public static bool SetFile(string fileName, string fileContents, ref string returnValue)
        {
            // The size sent is the character count of fileContents, not a byte count.
            int fileSize = fileContents.Length;
            string str = "SetFile ";
            if (fileName.Contains(' ')) // Use extra quotes if spaces in name
            {
                str += "\"" + fileName + "\"";
            }
            else
            {
                str += fileName;
            }
            // The size goes between the name and the contents. For example, "a.txt" with contents
            // "hi there" sends "SetFile a.txt 8 hi there".
            str += " " + fileSize.ToString() + " " + fileContents;
            returnValue = string.Empty;

            if (PreferFt)
            {
                if (FtSerial != string.Empty)
                {
                    FTDI.FT_STATUS status;
                    if (FtSerial != FtSerialOpened)
                    {
                        if (FtdiDevice.IsOpen) { FtdiDevice.Close(); FtSerialOpened = string.Empty; };
                        status = FtdiDevice.OpenBySerialNumber(FtSerial);
                        if (status != FTDI.FT_STATUS.FT_OK)
                        {
                            return false;
                        }
                        else
                        {
                            FtSerialOpened = FtSerial;
                        }
                    }
                    uint bytesWritten = 0;
                    FTDI.FT_STATUS writeStatus = FtdiDevice.Write(str, str.Length, ref bytesWritten);
                    if (writeStatus == FTDI.FT_STATUS.FT_OK)
                    {
                        int cnt = 0;
                        while (true)
                        {
                            Thread.Sleep(50);
                            uint bytesAvailable = 0;
                            status = FtdiDevice.GetRxBytesAvailable(ref bytesAvailable);
                            if (bytesAvailable > 0 && status == FTDI.FT_STATUS.FT_OK)
                            {
                                byte[] bytes = new byte[bytesAvailable];
                                uint bytesRead = 0;
                                status = FtdiDevice.Read(bytes, bytesAvailable, ref bytesRead);

                                // The first non-empty read is returned as the answer, with no
                                // "ERROR" filtering, so an error text from the board also yields
                                // true.
                                returnValue = System.Text.Encoding.GetEncoding(0).GetString(bytes);

                                return true;
                            }
                            else
                            {
                                if (cnt++ > 10) break;
                            }
                        }
                    }
                }
            }
            else // UDP
            {
                if (Ip != string.Empty)
                {
                    using UdpClient dev = new UdpClient(UdpPort);
                    dev.Client.ReceiveBufferSize = 65536;
                    dev.Client.DontFragment = true;
                    dev.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 100);
                    IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);

                    Byte[] sendBytes = Encoding.ASCII.GetBytes(str);
                    using UdpClient txDev = new UdpClient(12345);
                    IPEndPoint RemoteIpEndPointTx = new IPEndPoint(IPAddress.Parse(Ip), UdpPort);
                    txDev.Send(sendBytes, sendBytes.Length, RemoteIpEndPointTx);
                    txDev.Close();

                    int cnt = 0;
                    while (true)
                    {
                        try
                        {
                            Byte[] receiveBytes = dev.Receive(ref RemoteIpEndPoint);

                            if (receiveBytes.Length > 0)
                            {
                                // The first datagram is the answer; as on the FTDI path, its
                                // content is not checked.
                                returnValue = Encoding.ASCII.GetString(receiveBytes);
                                dev.Close();

                                return true;
                            }
                        }
                        catch (SocketException ex)
                        {
                            if (ex.SocketErrorCode == SocketError.TimedOut)
                            {
                                if (cnt++ > 10) break;
                                continue; /// Continue trying for a while
                            }
                            break; /// Timeout
                        }
                    }
                    dev.Close();
                }
            }

            return false;
        }

        // Delete a file from flash memory
        public static bool DeleteFile(string fileName, ref string returnValue)
        {
            // For example, "old log.txt" sends "Delete \"old log.txt\"". The board's reply text is
            // returned unexamined.
            string str = "Delete ";
            if (fileName.Contains(' ')) // Use extra quotes if spaces in name
            {
                str += "\"" + fileName + "\"";
            }
            else
            {
                str += fileName;
            }
            returnValue = string.Empty;

            if (PreferFt)
            {
                if (FtSerial != string.Empty)
                {
                    FTDI.FT_STATUS status;
                    if (FtSerial != FtSerialOpened)
                    {
                        if (FtdiDevice.IsOpen) { FtdiDevice.Close(); FtSerialOpened = string.Empty; };
                        status = FtdiDevice.OpenBySerialNumber(FtSerial);
                        if (status != FTDI.FT_STATUS.FT_OK)
                        {
                            return false;
                        }
                        else
                        {
                            FtSerialOpened = FtSerial;
                        }
                    }
                    uint bytesWritten = 0;
                    FTDI.FT_STATUS writeStatus = FtdiDevice.Write(str, str.Length, ref bytesWritten);
                    if (writeStatus == FTDI.FT_STATUS.FT_OK)
                    {
                        int cnt = 0;
                        while (true)
                        {
                            Thread.Sleep(50);
                            uint bytesAvailable = 0;
                            status = FtdiDevice.GetRxBytesAvailable(ref bytesAvailable);
                            if (bytesAvailable > 0 && status == FTDI.FT_STATUS.FT_OK)
                            {
                                byte[] bytes = new byte[bytesAvailable];
                                uint bytesRead = 0;
                                status = FtdiDevice.Read(bytes, bytesAvailable, ref bytesRead);

                                returnValue = System.Text.Encoding.GetEncoding(0).GetString(bytes);

                                return true;
                            }
                            else
                            {
                                if (cnt++ > 10) break;
                            }
                        }
                    }
                }
            }
            else // UDP
            {
                if (Ip != string.Empty)
                {
                    using UdpClient dev = new UdpClient(UdpPort);
                    dev.Client.ReceiveBufferSize = 65536;
                    dev.Client.DontFragment = true;
                    dev.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 100);
                    IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);

                    Byte[] sendBytes = Encoding.ASCII.GetBytes(str);
                    using UdpClient txDev = new UdpClient(12345);
                    IPEndPoint RemoteIpEndPointTx = new IPEndPoint(IPAddress.Parse(Ip), UdpPort);
                    txDev.Send(sendBytes, sendBytes.Length, RemoteIpEndPointTx);
                    txDev.Close();

                    int cnt = 0;
                    while (true)
                    {
                        try
                        {
                            Byte[] receiveBytes = dev.Receive(ref RemoteIpEndPoint);

                            if (receiveBytes.Length > 0)
                            {
                                returnValue = Encoding.ASCII.GetString(receiveBytes);
                                dev.Close();

                                return true;
                            }
                        }
                        catch (SocketException ex)
                        {
                            if (ex.SocketErrorCode == SocketError.TimedOut)
                            {
                                if (cnt++ > 10) break;
                                continue; /// Continue trying for a while
                            }
                            break; /// Timeout
                        }
                    }
                    dev.Close();
                }
            }

            return false;
        }

        // Set time. No return value
        public static bool SetTime(int year, int month, int day, int hour, int minute, int second)
        {
            // The numbers are sent as given, with no range check, in the order year, month, day,
            // hour, minute, second, separated by single spaces.
            string str = "SetTime " + year.ToString() + " " + month.ToString() + " " + day.ToString() + " " + hour.ToString() + " " + minute.ToString() + " " + second.ToString();

            if (PreferFt)
            {
                if (FtSerial != string.Empty)
                {
                    if (FtSerial != FtSerialOpened)
                    {
                        if (FtdiDevice.IsOpen) { FtdiDevice.Close(); FtSerialOpened = string.Empty; };
                        FTDI.FT_STATUS status = FtdiDevice.OpenBySerialNumber(FtSerial);
                        if (status != FTDI.FT_STATUS.FT_OK)
                        {
                            return false;
                        }
                        else
                        {
                            FtSerialOpened = FtSerial;
                        }
                    }
                    uint bytesWritten = 0;
                    FTDI.FT_STATUS writeStatus = FtdiDevice.Write(str, str.Length, ref bytesWritten);
                    if (writeStatus == FTDI.FT_STATUS.FT_OK)
                    {
                        // No need to wait long - just make sure buffer is not too full
                        Thread.Sleep(50);
                        return true;
                    }
                }
            }
            else // UDP
            {
                if (Ip != string.Empty)
                {
                    Byte[] sendBytes = Encoding.ASCII.GetBytes(str);
                    using UdpClient dev = new UdpClient(12345);
                    IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Parse(Ip), UdpPort);
                    dev.Send(sendBytes, sendBytes.Length, RemoteIpEndPoint);
                    dev.Close();
                    return true;
                }
            }

            return false;
        }

        // Set time. Return parameter holds the board's answer
        public static bool SetTime(int year, int month, int day, int hour, int minute, int second, ref string returnValue)
        {
            // Unlike SetFile and DeleteFile, returnValue is not cleared first, so on false it
            // keeps what the caller passed in.
            string str = "SetTime " + year.ToString() + " " + month.ToString() + " " + day.ToString() + " " + hour.ToString() + " " + minute.ToString() + " " + second.ToString();

            if (PreferFt)
            {
                if (FtSerial != string.Empty)
                {
                    FTDI.FT_STATUS status;
                    if (FtSerial != FtSerialOpened)
                    {
                        if (FtdiDevice.IsOpen) { FtdiDevice.Close(); FtSerialOpened = string.Empty; };
                        status = FtdiDevice.OpenBySerialNumber(FtSerial);
                        if (status != FTDI.FT_STATUS.FT_OK)
                        {
                            return false;
                        }
                        else
                        {
                            FtSerialOpened = FtSerial;
                        }
                    }
                    uint bytesWritten = 0;
                    FTDI.FT_STATUS writeStatus = FtdiDevice.Write(str, str.Length, ref bytesWritten);
                    if (writeStatus == FTDI.FT_STATUS.FT_OK)
                    {
                        int cnt = 0;
                        while (true)
                        {
                            Thread.Sleep(50);
                            uint bytesAvailable = 0;
                            status = FtdiDevice.GetRxBytesAvailable(ref bytesAvailable);
                            if (bytesAvailable > 0 && status == FTDI.FT_STATUS.FT_OK)
                            {
                                byte[] bytes = new byte[bytesAvailable];
                                uint bytesRead = 0;
                                status = FtdiDevice.Read(bytes, bytesAvailable, ref bytesRead);

                                // The first non-empty read is returned as the answer, without
                                // skipping NUL-led or "ERROR" replies.
                                returnValue = System.Text.Encoding.GetEncoding(0).GetString(bytes);
                                return true;
                            }
                            else
                            {
                                if (cnt++ > 10) break;
                            }
                        }
                    }
                }
            }
            else // UDP
            {
                if (Ip != string.Empty)
                {
                    using UdpClient dev = new UdpClient(UdpPort);
                    dev.Client.ReceiveBufferSize = 65536;
                    dev.Client.DontFragment = true;
                    dev.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 100);
                    IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);

                    Byte[] sendBytes = Encoding.ASCII.GetBytes(str);
                    using UdpClient txDev = new UdpClient(12345);
                    IPEndPoint RemoteIpEndPointTx = new IPEndPoint(IPAddress.Parse(Ip), UdpPort);
                    txDev.Send(sendBytes, sendBytes.Length, RemoteIpEndPointTx);
                    txDev.Close();

                    int cnt = 0;
                    while (true)
                    {
                        try
                        {
                            Byte[] receiveBytes = dev.Receive(ref RemoteIpEndPoint);

                            if (receiveBytes.Length > 0)
                            {
                                returnValue = Encoding.ASCII.GetString(receiveBytes);
                                dev.Close();
                                return true;
                            }
                        }
                        catch (SocketException ex)
                        {
                            if (ex.SocketErrorCode == SocketError.TimedOut)
                            {
                                if (cnt++ > 10) break;
                                continue; /// Continue trying for a while
                            }
                            break; /// Timeout
                        }
                    }
                    dev.Close();
                }
            }

            return false;
        }

        // Get time from the board
        public static bool GetTime(ref int year, ref int month, ref int day, ref int hour, ref int minute, ref int second)
        {
            string str = "GetTime";
            string fileContents = string.Empty;

            if (PreferFt)
            {
                if (FtSerial != string.Empty)
                {
                    FTDI.FT_STATUS status;
                    if (FtSerial != FtSerialOpened)
                    {
                        if (FtdiDevice.IsOpen) { FtdiDevice.Close(); FtSerialOpened = string.Empty; };
                        status = FtdiDevice.OpenBySerialNumber(FtSerial);
                        if (status != FTDI.FT_STATUS.FT_OK)
                        {
                            return false;
                        }
                        else
                        {
                            FtSerialOpened = FtSerial;
                        }
                    }
                    uint bytesWritten = 0;
                    FTDI.FT_STATUS writeStatus = FtdiDevice.Write(str, str.Length, ref bytesWritten);
                    if (writeStatus == FTDI.FT_STATUS.FT_OK)
                    {
                        int cnt = 0;
                        while (true)
                        {
                            Thread.Sleep(50);
                            uint bytesAvailable = 0;
                            status = FtdiDevice.GetRxBytesAvailable(ref bytesAvailable);
                            if (bytesAvailable > 0 && status == FTDI.FT_STATUS.FT_OK)
                            {
                                byte[] bytes = new byte[bytesAvailable];
                                uint bytesRead = 0;
                                status = FtdiDevice.Read(bytes, bytesAvailable, ref bytesRead);
                                if (bytes[0] == 0) continue; // Response was a NUL char not the real value. Keep trying
                                fileContents = System.Text.Encoding.GetEncoding(0).GetString(bytes);
                                // break rather than return, so both transports fall through to the
                                // shared parse below.
                                break;
                            }
                            else
                            {
                                if (cnt++ > 10) break;
                            }
                        }
                    }
                }
            }
            else // UDP
            {
                if (Ip != string.Empty)
                {
                    using UdpClient dev = new UdpClient(UdpPort);
                    dev.Client.ReceiveBufferSize = 65536;
                    dev.Client.DontFragment = true;
                    dev.Client.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 100);
                    IPEndPoint RemoteIpEndPoint = new IPEndPoint(IPAddress.Any, 0);

                    Byte[] sendBytes = Encoding.ASCII.GetBytes(str);
                    using UdpClient txDev = new UdpClient(12345);
                    IPEndPoint RemoteIpEndPointTx = new IPEndPoint(IPAddress.Parse(Ip), UdpPort);
                    txDev.Send(sendBytes, sendBytes.Length, RemoteIpEndPointTx);
                    txDev.Close();

                    int cnt = 0;
                    while (true)
                    {
                        try
                        {
                            Byte[] receiveBytes = dev.Receive(ref RemoteIpEndPoint);

                            if (receiveBytes.Length > 0)
                            {
                                fileContents = Encoding.ASCII.GetString(receiveBytes);
                                break;
                            }
                        }
                        catch (SocketException ex)
                        {
                            if (ex.SocketErrorCode == SocketError.TimedOut)
                            {
                                if (cnt++ > 10) break;
                                continue; /// Continue trying for a while
                            }
                            break; /// Timeout
                        }
                    }
                    dev.Close();
                }
            }
            // Only spaces split, with empty entries dropped, so exactly six tokens are required;
            // five fields or an extra word fails. NumberStyles.Any lets a token carry surrounding
            // whitespace such as a trailing CR/LF and still parse.
            char[] delimiterChars = { ' ' };
            string[] items = fileContents.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);
            if (items.Length == 6)
            {
                int yeartemp;
                bool r0 = Int32.TryParse(items[0], NumberStyles.Any, CultureInfo.InvariantCulture, out yeartemp);
                int monthtemp;
                bool r1 = Int32.TryParse(items[1], NumberStyles.Any, CultureInfo.InvariantCulture, out monthtemp);
                int daytemp;
                bool r2 = Int32.TryParse(items[2], NumberStyles.Any, CultureInfo.InvariantCulture, out daytemp);
                int hourtemp;
                bool r3 = Int32.TryParse(items[3], NumberStyles.Any, CultureInfo.InvariantCulture, out hourtemp);
                int minutetemp;
                bool r4 = Int32.TryParse(items[4], NumberStyles.Any, CultureInfo.InvariantCulture, out minutetemp);
                int secondtemp;
                bool r5 = Int32.TryParse(items[5], NumberStyles.Any, CultureInfo.InvariantCulture, out secondtemp);

                // The ref outputs are written only when all six tokens parse, so on false the
                // caller's values are left untouched.
                if (r0 & r1 & r2 & r3 & r4 & r5)
                {
                    year = yeartemp;
                    month = monthtemp;
                    day = daytemp;
                    hour = hourtemp;
                    minute = minutetemp;
                    second = secondtemp;
                    return true;
                }
            }

            // A timeout leaves fileContents empty. That splits into no items, so the method ends
            // here with false.
            return false;
        }
    }
}
