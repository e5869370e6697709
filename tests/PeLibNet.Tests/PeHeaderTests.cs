/*
 * Tests PeHeader32 on the TestImage file: the values it reads, setters and the events they raise,
 * adding and removing data directories and sections, address conversion through the section table,
 * and the layout values it computes. Each test reads a fresh header from a fresh file, so edits in
 * one test don't reach another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PeLibNet.PeHeader;
using Xunit;

namespace PeLibNet.Tests
{
    public class PeHeaderTests
    {
        /// <summary>
        /// Reads the header at TestImage.PeOffset; the caller owns the result and disposes it.
        /// </summary>
        static PeHeader32 Read(TestImage image)
        {
            var pe = new PeHeader32();
            pe.Read(image.Path, TestImage.PeOffset);
            return pe;
        }

        [Fact]
        public void ReadsTheHeaderSectionsAndDataDirectoriesOfAFile()
        {
            // Each value is what TestImage writes; the two Calc entries give the current table
            // sizes, which here equal the stored counts.
            var expected = new Dictionary<string, int>
            {
                { "NtSignature", 0x4550 }, { "Machine", 0x14C }, { "NumberOfSections", 2 }, { "TimeDateStamp", 0x12345678 },
                { "SizeOfOptionalHeader", 0xE0 }, { "Characteristics", 0x2102 }, { "Magic", 0x10B }, { "MajorLinkerVersion", 2 },
                { "MinorLinkerVersion", 30 }, { "SizeOfCode", 0x200 }, { "AddressOfEntryPoint", 0x1010 }, { "BaseOfCode", 0x1000 },
                { "BaseOfData", 0x2000 }, { "ImageBase", 0x10000000 }, { "SectionAlignment", 0x1000 }, { "FileAlignment", 0x200 },
                { "MajorOperatingSystemVersion", 4 }, { "MinorImageVersion", 2 }, { "MajorSubsystemVersion", 4 }, { "SizeOfImage", 0x3000 },
                { "SizeOfHeaders", 0x400 }, { "Subsystem", 3 }, { "DllCharacteristics", 0x40 }, { "SizeOfStackReserve", 0x200000 },
                { "SizeOfStackCommit", 0x1000 }, { "SizeOfHeapReserve", 0x100000 }, { "SizeOfHeapCommit", 0x1000 },
                { "NumberOfRvaAndSizes", 16 }, { "CalcNumberOfSections", 2 }, { "CalcNumberOfRvaAndSizes", 16 },
            };
            using (var image = new TestImage())
            using (var pe = Read(image))
            {
                foreach (var field in expected)
                    Assert.True(field.Value == (int)typeof(PeHeader32).GetProperty(field.Key).GetValue(pe), field.Key);
                var edata = pe.Sections[1];
                Assert.Equal(new object[] { ".edata", 0x2000, 0x100, 0x200, 0x600, 0x40000040 },
                    new object[] { edata.Name, edata.VirtualAddress, edata.VirtualSize, edata.SizeOfRawData, edata.PointerToRawData, edata.Characteristics });
                Assert.Equal(".text", pe.Sections[0].Name);
                Assert.Equal(TestImage.ExportRva, pe.DataDirectory[0].Rva);
                // IddExportSize is the size stored in data directory 0 (0x80), not the 0x60 bytes
                // the export data actually spans.
                Assert.Equal(TestImage.ExportSize, pe.IddExportSize);
                Assert.Equal(0, pe.DataDirectory[15].Size);
                Assert.Equal(ValidCode.Valid, pe.IsValid());
                pe.NtSignature = 0;
                Assert.Equal(ValidCode.Invalid, pe.IsValid());
            }
        }

        [Fact]
        public void SettersWriteTheirOwnFieldAndRaiseTheirEvents()
        {
            using (var image = new TestImage())
            using (var pe = Read(image))
            {
                var raised = new List<PeHeaderFields>();
                var directoryEvents = new List<string>();
                pe.OnPeHeaderChanged += e => raised.Add(e.Field);
                pe.OnDataDirectoryChanged += e => directoryEvents.Add(e.DataDirectory + " " + e.Field + " " + e.Change);
                var fields = Enum.GetValues(typeof(PeHeaderFields)).Cast<PeHeaderFields>().ToArray();
                // Each field gets (int)field + 1, distinct and nonzero even for NtSignature, so
                // reading back shows every setter writes its own field.
                foreach (var field in fields)
                    typeof(PeHeader32).GetProperty(field.ToString()).SetValue(pe, (int)field + 1);
                foreach (var field in fields)
                    Assert.Equal((int)field + 1, typeof(PeHeader32).GetProperty(field.ToString()).GetValue(pe));
                // One event per set, in enum order, with no extras.
                Assert.Equal(string.Join(",", fields), string.Join(",", raised));

                var section = pe.Sections[0];
                var sectionFields = typeof(PeHeaderSection).GetProperties().Where(p => p.PropertyType == typeof(int)).ToArray();
                for (int i = 0; i < sectionFields.Length; i++)
                    sectionFields[i].SetValue(section, 0x100 + i);
                for (int i = 0; i < sectionFields.Length; i++)
                    Assert.Equal(0x100 + i, sectionFields[i].GetValue(pe.Sections[0]));
                section.Name = "averylongname";
                // Section names hold 8 bytes, so a longer name is cut to its first eight
                // characters.
                Assert.Equal("averylon", section.Name);
                // Setting NumberOfSections to 3 above did not change the section table: section 1
                // still reads .edata, and renaming section 0 left it alone.
                Assert.Equal(".edata", pe.Sections[1].Name);

                pe.DataDirectory[3].Rva = 0x1234;
                pe.DataDirectory[3].Size = 0x56;
                Assert.Equal(new[] { 0x1234, 0x56, 0 }, new[] { pe.DataDirectory[3].Rva, pe.DataDirectory[3].Size, pe.DataDirectory[4].Rva });
                // Only the two data directory writes raise directory events; neither the header
                // setters nor the section writes do.
                Assert.Equal(new[] { "3 Rva ValueChanged", "3 Size ValueChanged" }, directoryEvents);
            }
        }

        [Fact]
        public void AddingAndRemovingEntriesChangesTheTables()
        {
            using (var image = new TestImage())
            using (var pe = Read(image))
            {
                var changes = new List<string>();
                pe.OnDataDirectoryChanged += e => changes.Add(e.DataDirectory + " " + e.Change);
                pe.OnSectionChanged += e => changes.Add("section " + e.Section + " " + e.Change);

                // Inserting at 0 adds a zeroed entry and shifts the export entry to index 1;
                // removing it shifts it back.
                pe.AddDataDirectory(0);
                Assert.Equal(17, pe.CalcNumberOfRvaAndSizes);
                Assert.Equal(0, pe.DataDirectory[0].Rva);
                Assert.Equal(TestImage.ExportRva, pe.DataDirectory[1].Rva);
                pe.RemoveDataDirectory(0);
                Assert.Equal(16, pe.CalcNumberOfRvaAndSizes);
                Assert.Equal(TestImage.ExportRva, pe.DataDirectory[0].Rva);

                // Enlarging the last section (.edata) by 0x1000 grows raw size 0x200 to 0x1200 and
                // virtual size 0x100 to 0x1100; the image then ends at 0x2000 + 0x1100 = 0x3100,
                // which rounds up to 0x4000 at the 0x1000 section alignment.
                pe.EnlargeLastSection(0x1000);
                Assert.Equal(0x1200, pe.Sections[1].SizeOfRawData);
                Assert.Equal(0x1100, pe.Sections[1].VirtualSize);
                Assert.Equal(0x4000, pe.CalcSizeOfImage);
                pe.RemoveSection(0);
                Assert.Equal(1, pe.CalcNumberOfSections);
                Assert.Equal(".edata", pe.Sections[0].Name);
                // EnlargeLastSection raised no section event; only the removal is reported, with
                // the index the section had.
                Assert.Equal(new[] { "0 Added", "0 Removed", "section 0 Removed" }, changes);

                Assert.Throws<ArgumentOutOfRangeException>(() => pe.RemoveSection(1));
                Assert.Throws<ArgumentOutOfRangeException>(() => pe.AddDataDirectory(17));
                Assert.Throws<ArgumentOutOfRangeException>(() => pe.Sections[1].Name);
                // Removing the only section leaves an empty table, which EnlargeLastSection
                // rejects.
                pe.RemoveSection(0);
                Assert.Throws<ArgumentOutOfRangeException>(() => pe.EnlargeLastSection(1));
            }
        }

        [Fact]
        public void ConvertsAddressesThroughTheSectionTable()
        {
            using (var image = new TestImage())
            using (var pe = Read(image))
            {
                // .text maps RVA 0x1000 to offset 0x400, so 0x1010 gives 0x410; .edata maps 0x2000
                // to 0x600, so 0x2040 gives 0x640. An address before the first section, in the
                // headers, comes back unchanged.
                Assert.Equal(0x410, pe.RvaToOffset(0x1010));
                Assert.Equal(0x640, pe.RvaToOffset(0x2040));
                Assert.Equal(0x80, pe.RvaToOffset(0x80));
                // Offset 0x650 lies in .edata's raw data from 0x600 to 0x800, so it maps to 0x2000
                // + 0x50.
                Assert.Equal(0x2050, pe.OffsetToRva(0x650));
                Assert.Equal(0x80, pe.OffsetToRva(0x80));
                // VA and RVA differ by ImageBase 0x10000000.
                Assert.Equal(0x10001010, pe.RvaToVa(0x1010));
                Assert.Equal(0x2040, pe.VaToRva(0x10002040));
                Assert.Equal(0x10002040, pe.OffsetToVa(0x640));
                Assert.Equal(0x410, pe.VaToOffset(0x10001010));
                Assert.Equal(1, pe.GetSectionWithOffset(0x650));
                // Lookup by RVA uses VirtualSize: .text covers 0x1000 to 0x10FF, so 0x1100 below
                // falls outside even though its raw data is 0x200 long.
                Assert.Equal(0, pe.GetSectionWithRva(0x10FF));

                // Between and past the sections.
                Assert.Equal(-1, pe.GetSectionWithRva(0x1100));
                // Raw ranges end exclusively: .edata's raw data ends at 0x800, so that offset has
                // no section.
                Assert.Equal(-1, pe.GetSectionWithOffset(0x800));
                Assert.Equal(-1, pe.OffsetToRva(0x800));
                Assert.Equal(-1, pe.VaToRva(0x10005000));
                Assert.Equal(-1, pe.RvaToOffset(0x5000));
                Assert.Equal(-1, pe.OffsetToVa(0x900));
            }
        }

        [Fact]
        public void CalculatesTheLayoutOfTheImage()
        {
            using (var image = new TestImage())
            using (var pe = Read(image))
            {
                // 0x400 is where .text's raw data begins; 0x800 is the end of .edata's raw data
                // (0x600 + 0x200); 0x3000 is .edata's end, 0x2100, rounded up to the 0x1000
                // section alignment.
                Assert.Equal(0x400, pe.CalcStartOfCode);
                Assert.Equal(0x800, pe.CalcOffset);
                Assert.Equal(0x3000, pe.CalcRva);
                Assert.Equal(0x3000, pe.CalcSizeOfImage);
                // The section table ends at 0x178 + 2 * 40; the first section's data starts at 0x400.
                Assert.Equal(0x400 - 0x1C8, pe.CalcSpaceAfterHeader);
                // Size spans the signature, the file header, the optional header and the two
                // 40-byte section entries: 4 + 20 + 0xE0 + 80 = 0x148.
                Assert.Equal(0x1C8 - TestImage.PeOffset, pe.Size);
            }
        }
    }
}
