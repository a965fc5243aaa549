using System.IO;
using Xunit;

namespace BelvaRa.Tests
{
    public class SerializerTests
    {
        [Fact]
        public void AnObjectGoesThroughAStringAndAnIsoLatin1File()
        {
            ParameterDescription original = new ParameterDescription { Name = "Header", Description = "Température à 20°" };

            string xml = Serializer.SerializeToXmlString(original);
            Assert.Contains("encoding=\"iso-8859-1\"", xml);
            Assert.Equal(original.Description, Serializer.DeserializeFromXmlString<ParameterDescription>(xml).Description);
            // A UTF-8 string holds the text alone, without the byte-order mark written first.
            Assert.Equal('<', Serializer.SerializeToXmlString(original, System.Text.Encoding.UTF8)[0]);

            string file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            try
            {
                Serializer.SerializeToXmlFile(original, file);
                // One byte a character: "é" is 0xE9 in ISO-8859-1.
                Assert.Contains((byte)0xE9, File.ReadAllBytes(file));
                Assert.Equal(original.Description, Serializer.DeserializeFromXmlFile<ParameterDescription>(file).Description);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
