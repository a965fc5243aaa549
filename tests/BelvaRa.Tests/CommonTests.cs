using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace BelvaRa.Tests
{
    public class CommonTests
    {
        // The build copies the app's ParameterList.xml beside the tests, as beside the program.
        private static readonly string ShippedList = Path.Combine(AppContext.BaseDirectory, "ParameterList.xml");

        [Fact]
        public void ImportParametersReadsTheShippedListWithTheWizardParameters()
        {
            List<ParameterDescription> parameters = new List<ParameterDescription>();
            Assert.True(Common.ImportParameters(ShippedList, ref parameters));

            ParameterDescription layout = parameters.Find(p => p.Name == "Layout");
            Assert.Equal("string", layout.Type);
            Assert.Contains("EnglishUSStandard", layout.PossibleStringValues);
            foreach (string name in new[] { "SpecialKeys", "FrameFilter", "UsbSpeed", "Target", "SerialTarget", "SerialMode", "DeviceType", "UdpPort" })
                Assert.Contains(parameters, p => p.Name == name);
            Assert.True(parameters.Find(p => p.Name == "FlashPresent").IsReadOnly);
        }
    }
}
