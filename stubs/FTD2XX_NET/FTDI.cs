// Stand-in for FTDI's D2XX managed driver (FTD2XX_NET.FTDI). No USB device can be reached
// here, so the units are kept in a process-wide list, empty at start: Attach adds one and
// hands back its far end, which sees what the program wrote and gives the bytes the unit
// answers. Only the members that BelvaRa calls are here.
using System;
using System.Collections.Generic;
using System.Text;

namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS
        {
            FT_OK = 0,
            FT_DEVICE_NOT_FOUND = 2,
            FT_DEVICE_NOT_OPENED = 3,
        }

        public class FT_DEVICE_INFO_NODE
        {
            public string SerialNumber = string.Empty;
        }

        /// <summary>
        /// The far end of an attached unit: the text the program wrote to it, in order, and the
        /// answers it gives. Each answer arrives as one transfer, so a read takes one at a time.
        /// </summary>
        public class Device
        {
            public readonly string SerialNumber;
            private readonly List<string> written = new List<string>();
            private readonly List<byte[]> answers = new List<byte[]>();

            internal Device(string serialNumber)
            {
                SerialNumber = serialNumber;
            }

            public string[] Written
            {
                get { lock (this) return written.ToArray(); }
            }

            public void Answer(string text)
            {
                Answer(Encoding.Latin1.GetBytes(text));
            }

            public void Answer(byte[] bytes)
            {
                lock (this) answers.Add(bytes);
            }

            internal void Write(string text)
            {
                lock (this) written.Add(text);
            }

            internal uint Available()
            {
                lock (this) return answers.Count > 0 ? (uint)answers[0].Length : 0;
            }

            internal uint Read(byte[] buffer, uint count)
            {
                lock (this)
                {
                    uint done = 0;
                    while (done < count && answers.Count > 0)
                    {
                        byte[] head = answers[0];
                        uint n = Math.Min(count - done, (uint)head.Length);
                        Array.Copy(head, 0, buffer, done, n);
                        done += n;
                        if (n < head.Length) answers[0] = head[(int)n..];
                        else answers.RemoveAt(0);
                    }
                    return done;
                }
            }
        }

        private static readonly List<Device> attached = new List<Device>();
        private Device opened;

        /// <summary>
        /// Plugs in a unit with this serial number and returns its far end.
        /// </summary>
        public static Device Attach(string serialNumber)
        {
            Device device = new Device(serialNumber);
            lock (attached) attached.Add(device);
            return device;
        }

        public bool IsOpen
        {
            get { return opened != null; }
        }

        public FT_STATUS GetNumberOfDevices(ref uint devcount)
        {
            lock (attached) devcount = (uint)attached.Count;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist)
        {
            lock (attached)
            {
                for (int n = 0; n < devicelist.Length && n < attached.Count; n++)
                    devicelist[n] = new FT_DEVICE_INFO_NODE { SerialNumber = attached[n].SerialNumber };
            }
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS OpenBySerialNumber(string serialnumber)
        {
            lock (attached) opened = attached.Find(d => d.SerialNumber == serialnumber);
            return opened != null ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_FOUND;
        }

        public FT_STATUS Close()
        {
            opened = null;
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Write(string dataBuffer, int numBytesToWrite, ref uint numBytesWritten)
        {
            if (opened == null) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            string text = dataBuffer.Substring(0, Math.Min(numBytesToWrite, dataBuffer.Length));
            opened.Write(text);
            numBytesWritten = (uint)Encoding.Latin1.GetByteCount(text);
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS GetRxBytesAvailable(ref uint RxQueue)
        {
            if (opened == null) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            RxQueue = opened.Available();
            return FT_STATUS.FT_OK;
        }

        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead)
        {
            if (opened == null) return FT_STATUS.FT_DEVICE_NOT_OPENED;
            numBytesRead = opened.Read(dataBuffer, Math.Min(numBytesToRead, (uint)dataBuffer.Length));
            return FT_STATUS.FT_OK;
        }
    }
}
