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

        [Fact]
        public void GetExtendedDescriptionMatchesAnyCaseAndListsValuesOnlyForStrings()
        {
            List<ParameterDescription> saved = Common.Parameters;
            Common.Parameters = new List<ParameterDescription>
            {
                new ParameterDescription { Name = "Target", Type = "String", DefaultValue = "Network", Description = "Where data goes.",
                                           PossibleStringValues = new List<string> { "Network", "Com", "Flash" } },
                new ParameterDescription { Name = "UdpPort", Type = "int", PossibleStringValues = new List<string> { "25998" } },
            };
            try
            {
                string target = Common.GetExtendedDescription("TARGET");
                Assert.StartsWith("Description: Where data goes.\nParameter type: String\nDefault value: Network\nPossible values: Network, Com, Flash\n", target);
                Assert.Contains("\nTARGET=Value\n", target);
                Assert.Contains("SETPARAM TARGET Value", target);
                Assert.EndsWith("LOADPARAM TARGET", target);

                Assert.DoesNotContain("Possible values", Common.GetExtendedDescription("UdpPort"));
                Assert.Equal(string.Empty, Common.GetExtendedDescription("Unknown"));
            }
            finally
            {
                Common.Parameters = saved;
            }
        }

        [Fact]
        public void ExportedParametersImportAsTheyWere()
        {
            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            List<ParameterDescription> exported = new List<ParameterDescription>
            {
                new ParameterDescription { IsReadOnly = true, Name = "RtcPresent", Type = "string", Description = "A <clock> & more.",
                                           PossibleStringValues = new List<string> { "Yes", "No" } },
            };
            try
            {
                Assert.True(Common.ExportParameters(file, exported));
                List<ParameterDescription> imported = new List<ParameterDescription>();
                Assert.True(Common.ImportParameters(file, ref imported));

                ParameterDescription p = Assert.Single(imported);
                Assert.True(p.IsReadOnly);
                Assert.Equal("RtcPresent", p.Name);
                Assert.Equal("A <clock> & more.", p.Description);
                Assert.Equal(new[] { "Yes", "No" }, p.PossibleStringValues);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
