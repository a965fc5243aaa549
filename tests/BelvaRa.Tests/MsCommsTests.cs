using System.Net;
using System.Net.Sockets;
using FTD2XX_NET;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelvaRa.Tests
{
    // MsComms keeps one process-wide target and device handle, so each test attaches its own
    // unit and points MsComms at it, as ConnectDeviceWindow does with the serial it found.
    public class MsCommsTests
    {
        private static FTDI.Device Connect(string serial)
        {
            FTDI.Device unit = FTDI.Attach(serial);
            MsComms.SetTarget(true, serial, 0);
            return unit;
        }

        // Device parameters: the configuration pages, the low-level window and the sensors.

        [Fact]
        public void GetParamSendsTheCommandAndHandsBackTheAnswer()
        {
            FTDI.Device unit = Connect("GP1");
            unit.Answer("Kbd2EthTap");

            string value = string.Empty;
            Assert.True(MsComms.GetParam("DeviceType", ref value, false));

            Assert.Equal("Kbd2EthTap", value);
            Assert.Equal(new[] { "GetParam DeviceType " }, unit.Written);
        }

        [Fact]
        public void LoadParamSkipsANulLedAnswerAndAnErrorForTheRealOne()
        {
            FTDI.Device unit = Connect("GP2");
            unit.Answer(new byte[] { 0, 0 });
            unit.Answer("ERROR");
            unit.Answer("Yes");

            string value = string.Empty;
            Assert.True(MsComms.GetParam("HubMode", ref value, true));

            Assert.Equal("Yes", value);
            Assert.Equal(new[] { "LoadParam HubMode " }, unit.Written);
        }

        [Fact]
        public void SetParamSetsOrStoresAndSkipsAnError()
        {
            FTDI.Device unit = Connect("SP1");
            unit.Answer("OK");
            unit.Answer("ERROR");
            unit.Answer("OutOfRange");

            string response = string.Empty;
            Assert.True(MsComms.SetParam("Layout", "German", false, ref response));
            Assert.Equal("OK", response);
            Assert.True(MsComms.SetParam("UdpPort", "70000", true, ref response));
            Assert.Equal("OutOfRange", response);

            Assert.Equal(new[] { "SetParam Layout German", "StoreParam UdpPort 70000" }, unit.Written);
        }

        [Fact]
        public void ParameterCallsFailWhenNoUnitAnswersOrNoSerialIsSet()
        {
            FTDI.Device unit = Connect("NA1");
            string value = "old";
            Assert.False(MsComms.GetParam("Target", ref value, false));
            Assert.Equal(string.Empty, value);
            Assert.False(MsComms.SetParam("Target", "Flash", true, ref value));
            Assert.Equal(2, unit.Written.Length);

            MsComms.SetTarget(true, string.Empty, 0);
            Assert.False(MsComms.GetParam("Target", ref value, false));
            Assert.False(MsComms.SetParam("Target", "Flash", true, ref value));
            Assert.Equal(2, unit.Written.Length);
        }

        // Flash files: AccessFlashWindow and ConfigureLowLevelWindow.

        [Theory]
        [InlineData("LOG.TXT", ChunkTypes.Default, "GetFile LOG.TXT")]
        [InlineData("LOG.TXT", ChunkTypes.Last, "GetFile LOG.TXT 100")]
        [InlineData("LOG.TXT", ChunkTypes.First, "GetFile LOG.TXT -100")]
        [InlineData("LOG.TXT", ChunkTypes.From, "GetFile LOG.TXT 100-")]
        [InlineData("my log.txt", ChunkTypes.FromTo, "GetFile \"my log.txt\" 100-200")]
        public void GetFileAsksForTheChunkAndSplitsTheSizeFromTheContents(string name, ChunkTypes chunk, string command)
        {
            FTDI.Device unit = Connect("GF" + chunk);
            unit.Answer("12 hello ");
            unit.Answer("world!");

            string contents = string.Empty;
            int size = 0;
            Assert.True(MsComms.GetFile(name, ref contents, ref size, chunk, 100, 200));

            Assert.Equal(new[] { command }, unit.Written);
            Assert.Equal(12, size);
            Assert.Equal("hello world!", contents);
        }

        [Fact]
        public void GetFileFailsOnAnAnswerWithoutSize()
        {
            FTDI.Device unit = Connect("GF2");
            unit.Answer("ERROR");

            string contents = string.Empty;
            int size = 7;
            Assert.False(MsComms.GetFile("CONFIG.TXT", ref contents, ref size));
            Assert.Equal(7, size);

            // An error text with a space has no number in front of it either.
            unit.Answer("ERROR File not found");
            Assert.False(MsComms.GetFile("CONFIG.TXT", ref contents, ref size));
            Assert.Equal(7, size);
        }

        [Fact]
        public void SetFileAndDeleteFileSendTheirCommands()
        {
            FTDI.Device unit = Connect("SF1");
            unit.Answer("OK");
            unit.Answer("Deleted");

            string response = string.Empty;
            Assert.True(MsComms.SetFile("CONFIG.TXT", "Target=Flash", ref response));
            Assert.Equal("OK", response);
            Assert.True(MsComms.DeleteFile("my log.txt", ref response));
            Assert.Equal("Deleted", response);

            Assert.Equal(new[] { "SetFile CONFIG.TXT 12 Target=Flash", "Delete \"my log.txt\"" }, unit.Written);
        }

        // Clock: ConfigureTimestampingWindow.

        [Fact]
        public void SetTimeSendsTheSixNumbersAndGetTimeReadsThem()
        {
            FTDI.Device unit = Connect("CL1");
            unit.Answer("OK");
            unit.Answer("24 5 17 13 45 30");

            string response = string.Empty;
            Assert.True(MsComms.SetTime(24, 5, 17, 9, 5, 0, ref response));
            Assert.Equal("OK", response);

            int year = 0, month = 0, day = 0, hour = 0, minute = 0, second = 0;
            Assert.True(MsComms.GetTime(ref year, ref month, ref day, ref hour, ref minute, ref second));
            Assert.Equal(new[] { 24, 5, 17, 13, 45, 30 }, new[] { year, month, day, hour, minute, second });

            Assert.Equal(new[] { "SetTime 24 5 17 9 5 0", "GetTime" }, unit.Written);
        }

        [Theory]
        [InlineData("ERROR")]
        [InlineData("24 5 17 13 45 xx")]
        public void GetTimeLeavesTheOutputsOnAnyOtherAnswer(string answer)
        {
            FTDI.Device unit = Connect("CL" + answer.Length);
            unit.Answer(answer);

            int year = 1, month = 2, day = 3, hour = 4, minute = 5, second = 6;
            Assert.False(MsComms.GetTime(ref year, ref month, ref day, ref hour, ref minute, ref second));
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, new[] { year, month, day, hour, minute, second });
        }

        // Send and receive over USB: the Com windows and VideoServerWindow's commands.

        [Fact]
        public void SendThenOpenFtdiAndReceiveHandOverWhatTheUnitSent()
        {
            FTDI.Device unit = Connect("SR1");
            Assert.True(MsComms.Send("COMMAND 720P"));
            Assert.Equal(new[] { "COMMAND 720P" }, unit.Written);

            // SendReceiveComWindow connects after a send has left the unit open.
            Assert.True(MsComms.OpenFtdi());
            Assert.Equal("SR1", MsComms.GetFtSerialOpened());

            string data = "old";
            Assert.False(MsComms.Receive(ref data));
            Assert.Equal(string.Empty, data);
            unit.Answer("key log");
            Assert.True(MsComms.Receive(ref data));
            Assert.Equal("key log", data);

            MsComms.CloseFtdi();
            Assert.Equal(string.Empty, MsComms.GetFtSerialOpened());
        }

        [Fact]
        public void OpenFtdiFailsForAUnitThatIsNotAttached()
        {
            MsComms.SetTarget(true, "NOT-ATTACHED", 0);
            Assert.False(MsComms.OpenFtdi());
            Assert.False(MsComms.Send("COMMAND HDMI"));
        }

        // Remote access over UDP. MsComms listens on the port it sends to, so a command sent to
        // 127.0.0.1 comes back to its own listener as the answer.

        [Fact]
        public void GetParamOverUdpOnLoopbackHearsItsOwnCommand()
        {
            MsComms.SetTarget(false, "127.0.0.1", 26001);
            try
            {
                string value = string.Empty;
                Assert.True(MsComms.GetParam("UdpPort", ref value, false));
                Assert.Equal("GetParam UdpPort ", value);
            }
            finally
            {
                MsComms.SetTarget(true, string.Empty, 0);
            }
        }

        [Fact]
        public void SendOverUdpReachesThePortOnLoopback()
        {
            using (UdpClient listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 26002)))
            {
                listener.Client.ReceiveTimeout = 2000;
                MsComms.SetTarget(false, "127.0.0.1", 26002);
                try
                {
                    Assert.True(MsComms.Send("COMMAND RECORD"));
                    IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
                    Assert.Equal("COMMAND RECORD", System.Text.Encoding.ASCII.GetString(listener.Receive(ref from)));
                }
                finally
                {
                    MsComms.SetTarget(true, string.Empty, 0);
                }
            }
        }
    }
}
