/*
 * Checks PeFile32's export directory against the three-function DLL that TestImage writes: its
 * fields, its count and computed Size, and how RemoveFunction and Clear shrink them. One test
 * round-trips every writable ExportDirectory property, and another expects a null ExportDirectory
 * when data directory 0 is zero.
 */
using System;
using System.Linq;
using Xunit;

namespace PeLibNet.Tests
{
    public class ExportDirectoryTests
    {
        [Fact]
        public void PeFile32ReadsTheExportsOfADll()
        {
            using (var image = new TestImage())
            {
                var file = new PeFile32(image.Path);
                var exports = file.ExportDirectory;
                Assert.Equal(0x5A4D, file.MzHeader.MagicNumber);
                Assert.Equal(2, file.PeHeader.CalcNumberOfSections);
                // These are the values TestImage writes at offset 0x600: the name RVA 0x2046 lies
                // after the 40-byte directory, three 4-byte addresses, three 4-byte name RVAs and
                // three 2-byte ordinals (0x2028 + 12 + 12 + 6).
                Assert.Equal(new[] { 0x2046, 5, 3, 3, 0x2028, 0x2034, 0x2040, (int)TestImage.TimeStamp, 1, 2, 0 },
                    new[] { exports.Name, exports.Base, exports.NumberOfFunctions, exports.NumberOfNames, exports.AddressOfFunctions,
                        exports.AddressOfNames, exports.AddressOfNameOrdinals, exports.TimeDateStamp, exports.MajorVersion,
                        exports.MinorVersion, exports.Characteristics });
                Assert.Equal(3, exports.CalcNumberOfFunctions);
                // The directory, "test.dll", and per function its address, name address, ordinal and name.
                Assert.Equal(40 + 9 + (10 + 6) + (10 + 5) + (10 + 6), exports.Size);

                exports.RemoveFunction(0);
                Assert.Equal(2, exports.CalcNumberOfFunctions);
                // Removing function 0 takes out "alpha" with its 10 table bytes and 6 name bytes:
                // 96 - 16 = 80.
                Assert.Equal(40 + 9 + (10 + 5) + (10 + 6), exports.Size);
                // Only indices 0 and 1 remain after the removal.
                Assert.Throws<ArgumentOutOfRangeException>(() => exports.RemoveFunction(2));
                exports.Clear();
                Assert.Equal(0, exports.CalcNumberOfFunctions);
                exports.Dispose();
                file.PeHeader.Dispose();
                file.MzHeader.Dispose();
            }
        }

        [Fact]
        public void EachSetterWritesTheFieldItsGetterReads()
        {
            using (var exports = new ExportDirectory())
            {
                var properties = typeof(ExportDirectory).GetProperties().Where(p => p.CanWrite).ToArray();
                // Each property gets a different value, so a setter that writes another property's
                // field fails the read-back below.
                for (int i = 0; i < properties.Length; i++)
                    properties[i].SetValue(exports, 0x100 + i);
                Assert.Equal(11, properties.Length);
                for (int i = 0; i < properties.Length; i++)
                    Assert.Equal(0x100 + i, properties[i].GetValue(exports));
            }
        }

        [Fact]
        public void AnExeWithoutExportsHasNoExportDirectory()
        {
            // Without exports, data directory 0 holds zero RVA and size, though the .edata section
            // and its bytes are still written.
            using (var image = new TestImage(withExports: false))
                Assert.Null(new PeFile32(image.Path).ExportDirectory);
        }
    }
}
