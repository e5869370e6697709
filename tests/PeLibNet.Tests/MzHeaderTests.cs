/*
 * Tests MzHeader against the DOS header TestImage writes. It covers reading fields and reserved
 * words, setter and indexer round-trips with their change events, and IsValid and MakeValid on the
 * signature and PE offset. It also checks index bounds, and that FileOpenException is thrown when
 * the path does not exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PeLibNet.MzHeader;
using Xunit;

namespace PeLibNet.Tests
{
    public class MzHeaderTests
    {
        [Fact]
        public void ReadsTheDosHeaderOfAFile()
        {
            using (var image = new TestImage())
            using (var mz = new MzHeader.MzHeader())
            {
                mz.Read(image.Path);
                Assert.Equal(0x5A4D, mz.MagicNumber);
                Assert.Equal(TestImage.PeOffset, mz.AddressOfPeHeader);
                // TestImage fills DOS word k (byte offset 2k) with 0x100 + k, so BytesOnLastPage
                // at word 1 reads 0x101, OemInformation at word 19 reads 0x113, and the two
                // reserved blocks start at words 14 and 20.
                Assert.Equal(0x101, mz.BytesOnLastPage);
                Assert.Equal(0x113, mz.OemInformation);
                Assert.Equal(0x10E, mz.ReservedWords1[0]);
                Assert.Equal(0x11D, mz.ReservedWords2[9]);
                Assert.Equal(ValidCode.Valid, mz.IsValid());
            }
        }

        [Fact]
        public void EachSetterWritesTheFieldItsGetterReadsAndRaisesOneEvent()
        {
            using (var mz = new MzHeader.MzHeader())
            {
                var raised = new List<MzHeaderFields>();
                mz.OnValueChanged += e => raised.Add(e.Field);
                var properties = typeof(MzHeader.MzHeader).GetProperties().Where(p => p.CanWrite).ToArray();
                for (int i = 0; i < properties.Length; i++)
                {
                    // Convert.ChangeType fits each value to the property's own type; 0x1000 + i
                    // stays within short range for all 17 properties.
                    var value = Convert.ChangeType(0x1000 + i, properties[i].PropertyType);
                    properties[i].SetValue(mz, value);
                }
                for (int i = 0; i < 4; i++)
                    mz.ReservedWords1[i] = (short)(0x2000 + i);
                for (int i = 0; i < 10; i++)
                    mz.ReservedWords2[i] = (short)(0x3000 + i);

                Assert.Equal(17, properties.Length);
                for (int i = 0; i < properties.Length; i++)
                    Assert.Equal(0x1000 + i, Convert.ToInt32(properties[i].GetValue(mz)));
                for (int i = 0; i < 4; i++)
                    Assert.Equal(0x2000 + i, mz.ReservedWords1[i]);
                for (int i = 0; i < 10; i++)
                    Assert.Equal(0x3000 + i, mz.ReservedWords2[i]);
                // Expected events: one per property in the same order, named after it except
                // MagicNumber, which reports Magic, then one per indexer write tagged
                // ReservedWords1 or ReservedWords2.
                var expected = properties.Select(p => (MzHeaderFields)Enum.Parse(typeof(MzHeaderFields), p.Name == "MagicNumber" ? "Magic" : p.Name))
                    .Concat(Enumerable.Repeat(MzHeaderFields.ReservedWords1, 4)).Concat(Enumerable.Repeat(MzHeaderFields.ReservedWords2, 10));
                // The handler is still attached during the read-back loops, so an exact match
                // shows that getters raise nothing and each write raises exactly once.
                Assert.Equal(expected, raised);
            }
        }

        [Fact]
        public void IsValidJudgesTheSignatureAndPeOffsetAndMakeValidRepairsThem()
        {
            using (var image = new TestImage())
            using (var mz = new MzHeader.MzHeader())
            {
                mz.Read(image.Path);
                mz.MagicNumber = 0;
                Assert.Equal(ValidCode.Invalid, mz.IsValid());
                Assert.Equal(ValidCode.Invalid, mz.IsValid(MzHeaderFields.Magic));
                // Checksum is not judged, so it reports Indeterminable rather than Valid or
                // Invalid.
                Assert.Equal(ValidCode.Indeterminable, mz.IsValid(MzHeaderFields.Checksum));
                mz.MakeValid(MzHeaderFields.Magic);
                Assert.Equal(0x5A4D, mz.MagicNumber);
                Assert.Equal(ValidCode.Valid, mz.IsValid());

                // 0x82 is judged invalid; MakeValid with no field then sets the PE offset to 0x40,
                // just past the 64-byte DOS header.
                mz.AddressOfPeHeader = 0x82;
                Assert.Equal(ValidCode.Invalid, mz.IsValid(MzHeaderFields.AddressOfPeHeader));
                mz.MakeValid();
                Assert.Equal(0x40, mz.AddressOfPeHeader);
                Assert.Equal(ValidCode.Valid, mz.IsValid());
                // Assert.Throws needs the exact type, so MakeValid on an unjudged field must throw
                // Exception itself, not a subclass.
                Assert.Throws<Exception>(() => mz.MakeValid(MzHeaderFields.Checksum));
            }
        }

        [Fact]
        public void AReservedWordPastTheEndIsRejected()
        {
            using (var mz = new MzHeader.MzHeader())
            {
                // ReservedWords1 holds 4 words and ReservedWords2 holds 10, so index 4 and index
                // 10 are one past the end, for reading and for writing.
                Assert.Throws<ArgumentOutOfRangeException>(() => mz.ReservedWords1[4]);
                Assert.Throws<ArgumentOutOfRangeException>(() => mz.ReservedWords2[10] = 1);
            }
        }

        [Fact]
        public void AFileThatCannotBeOpenedThrowsFileOpenException()
        {
            // A fresh GUID name in the temp folder gives a path that does not exist.
            string missing = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid().ToString());
            using (var mz = new MzHeader.MzHeader())
                Assert.Throws<FileOpenException>(() => mz.Read(missing));
            using (var pe = new PeHeader.PeHeader32())
                Assert.Throws<FileOpenException>(() => pe.Read(missing, 0x80));
            Assert.Throws<FileOpenException>(() => new PeFile32(missing));
        }
    }
}
