/*
 * Loads the file named by the only argument as a 32-bit PE image and prints its MZ header, PE
 * header, section table, data directories and export directory. Errors go to standard error. The
 * exit code is 2 for a wrong argument count, 1 when loading throws a PeLibException, and 0
 * otherwise.
 */
using System;
using PeLibNet;

// Prints the headers, sections, data directories and exports of a 32-bit PE file.
class Program
{
    static int Main(string[] args)
    {
        if (args.Length != 1)
        {
            Console.Error.WriteLine("usage: PeInfo.exe FILE");
            // Exit code 2 marks a usage error, kept apart from 1 for a file that fails to load.
            return 2;
        }
        PeFile32 file;
        try
        {
            file = new PeFile32(args[0]);
        }
        catch (PeLibException e)
        {
            // Only the exception's type name is printed, not its message.
            Console.Error.WriteLine("{0}: {1}", args[0], e.GetType().Name);
            return 1;
        }

        var mz = file.MzHeader;
        Console.WriteLine("MZ header: magic 0x{0:X4}, PE header at 0x{1:X}, {2}", mz.MagicNumber, mz.AddressOfPeHeader, mz.IsValid());

        var pe = file.PeHeader;
        Console.WriteLine("PE header: signature 0x{0:X}, machine 0x{1:X4}, {2} sections, characteristics 0x{3:X4}, {4}",
            pe.NtSignature, pe.Machine, pe.NumberOfSections, pe.Characteristics, pe.IsValid());
        Console.WriteLine("  magic 0x{0:X}, entry point 0x{1:X}, image base 0x{2:X}, size of image 0x{3:X}, subsystem {4}",
            pe.Magic, pe.AddressOfEntryPoint, pe.ImageBase, pe.SizeOfImage, pe.Subsystem);
        // The loop is bounded by CalcNumberOfSections, not by the NumberOfSections field printed
        // above.
        for (int i = 0; i < pe.CalcNumberOfSections; i++)
        {
            var s = pe.Sections[i];
            Console.WriteLine("  section {0,-8} rva 0x{1:X8} size 0x{2:X8} raw 0x{3:X8} size 0x{4:X8} flags 0x{5:X8}",
                s.Name, s.VirtualAddress, s.VirtualSize, s.PointerToRawData, s.SizeOfRawData, s.Characteristics);
        }
        // Likewise bounded by CalcNumberOfRvaAndSizes; each directory is printed with its index.
        for (int i = 0; i < pe.CalcNumberOfRvaAndSizes; i++)
        {
            var d = pe.DataDirectory[i];
            Console.WriteLine("  directory {0,2}: rva 0x{1:X8} size 0x{2:X}", i, d.Rva, d.Size);
        }

        var exports = file.ExportDirectory;
        // A null ExportDirectory means the file has none, so nothing is printed for it.
        if (exports == null)
        {
            Console.WriteLine("No export directory.");
        }
        else
        {
            Console.WriteLine("Export directory: name 0x{0:X}, base {1}, {2} functions, {3} names, time stamp 0x{4:X}",
                exports.Name, exports.Base, exports.NumberOfFunctions, exports.NumberOfNames, exports.TimeDateStamp);
            Console.WriteLine("  functions at 0x{0:X}, names at 0x{1:X}, ordinals at 0x{2:X}, {3} functions read, {4} bytes",
                exports.AddressOfFunctions, exports.AddressOfNames, exports.AddressOfNameOrdinals, exports.CalcNumberOfFunctions, exports.Size);
            // The export directory is disposed only in this branch, because it is null otherwise.
            exports.Dispose();
        }
        pe.Dispose();
        mz.Dispose();
        return 0;
    }
}
