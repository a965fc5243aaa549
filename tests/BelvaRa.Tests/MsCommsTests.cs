using FTD2XX_NET;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BelvaRa.Tests
{
    // MsComms keeps one process-wide target and device handle, so each test attaches its own
    // unit and points MsComms at it.
    public class MsCommsTests
    {
        [Fact]
        public void GetParamSendsTheCommandAndHandsBackTheAnswer()
        {
            FTDI.Device unit = FTDI.Attach("GP1");
            unit.Answer("Kbd2EthTap");
            MsComms.SetTarget(true, "GP1");

            string value = string.Empty;
            Assert.True(MsComms.GetParam("DeviceType", ref value));

            Assert.Equal("Kbd2EthTap", value);
            Assert.Equal(new[] { "GetParam DeviceType " }, unit.Written);
        }
    }
}
