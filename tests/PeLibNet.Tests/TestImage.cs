/*
 * Builds a 0x800-byte 32-bit PE image in memory with a BinaryWriter, writing each header at its
 * fixed offset over a zeroed buffer. It then saves the image to a temporary file, which Dispose
 * deletes. The constants let tests name the offsets and values it writes.
 */
using System;
using System.IO;
using System.Text;

namespace PeLibNet.Tests
{
    /// <summary>
    /// Writes a small 32-bit PE file: the DOS header, the PE header with 16 data directories, a
    /// .text section and an .edata section that holds the export directory of three functions.
    /// </summary>
    public sealed class TestImage : IDisposable
    {
        /// <summary>
        /// SectionTable is PeOffset plus the 4-byte signature, the 20-byte file header and the
        /// 0xE0-byte optional header: 0x80 + 0x18 + 0xE0 = 0x178.
        /// </summary>
        public const int PeOffset = 0x80, SectionTable = 0x178, ExportRva = 0x2000, ExportOffset = 0x600, ExportSize = 0x80;
        public const uint TimeStamp = 0x5F00AB12;
        public static readonly string[] Exports = { "alpha", "beta", "gamma" };

        public readonly string Path = System.IO.Path.GetTempFileName();
        /// <summary>
        /// Fields never written, such as data directories 1 to 15, stay zero.
        /// </summary>
        public readonly byte[] Bytes = new byte[0x800];

        public TestImage(bool withExports = true)
        {
            var w = new BinaryWriter(new MemoryStream(Bytes));
            w.Write((ushort)0x5A4D);
            for (ushort i = 1; i < 30; i++)
                w.Write((ushort)(0x100 + i));        // every other DOS word: 0x101, 0x102, ...
            // This int lands at offset 0x3C, the DOS header field that points to the PE header.
            w.Write(PeOffset);

            w.Seek(PeOffset, SeekOrigin.Begin);
            w.Write(0x4550); w.Write((ushort)0x14C); w.Write((ushort)2); w.Write(0x12345678); w.Write(0); w.Write(0);
            w.Write((ushort)0xE0); w.Write((ushort)0x2102);
            w.Write((ushort)0x10B); w.Write((byte)2); w.Write((byte)30);
            foreach (int v in new[] { 0x200, 0x200, 0, 0x1010, 0x1000, 0x2000, 0x10000000, 0x1000, 0x200 })
                w.Write(v);
            foreach (ushort v in new ushort[] { 4, 0, 1, 2, 4, 0 })
                w.Write(v);
            w.Write(0); w.Write(0x3000); w.Write(0x400); w.Write(0); w.Write((ushort)3); w.Write((ushort)0x40);
            foreach (int v in new[] { 0x200000, 0x1000, 0x100000, 0x1000, 0, 16 })
                w.Write(v);
            // Data directory 0; without exports it stays zero, though the .edata section is still
            // written.
            w.Write(withExports ? ExportRva : 0); w.Write(withExports ? ExportSize : 0);

            w.Seek(SectionTable, SeekOrigin.Begin);
            // Each section gets 0x200 raw bytes, so .text's data fills 0x400 to 0x600 and .edata's
            // fills 0x600 to 0x800, the end of the buffer.
            WriteSection(w, ".text", 0x1000, 0x100, 0x400, 0x60000020);
            WriteSection(w, ".edata", 0x2000, 0x100, 0x600, 0x40000040);

            // The export directory, then its address, name and ordinal tables, then the names.
            w.Seek(ExportOffset, SeekOrigin.Begin);
            w.Write(0); w.Write(TimeStamp); w.Write((ushort)1); w.Write((ushort)2);
            foreach (int v in new[] { 0x2046, 5, 3, 3, 0x2028, 0x2034, 0x2040 })
                w.Write(v);
            // Function RVAs, all inside .text.
            foreach (int v in new[] { 0x1000, 0x1010, 0x1020 })
                w.Write(v);
            // The first name follows "test.dll" and its terminator: 0x2046 + 9 = 0x204F.
            int name = 0x204F;
            foreach (string export in Exports)
            {
                w.Write(name);
                name += export.Length + 1;
            }
            // Ordinals 0 to 2 index the address table directly, without Base.
            w.Write((ushort)0); w.Write((ushort)1); w.Write((ushort)2);
            foreach (string s in new[] { "test.dll", "alpha", "beta", "gamma" })
                w.Write(Encoding.ASCII.GetBytes(s + "\0"));
            File.WriteAllBytes(Path, Bytes);
        }

        static void WriteSection(BinaryWriter w, string name, int rva, int size, int offset, int flags)
        {
            w.Write(Encoding.ASCII.GetBytes(name.PadRight(8, '\0')));
            // VirtualSize comes before VirtualAddress in a section header, so size is written
            // first.
            w.Write(size); w.Write(rva); w.Write(0x200); w.Write(offset); w.Write(0); w.Write(0);
            w.Write((ushort)0); w.Write((ushort)0); w.Write(flags);
        }

        public void Dispose()
        {
            File.Delete(Path);
        }
    }
}
