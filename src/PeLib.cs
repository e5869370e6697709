using System.Runtime.InteropServices;

// The native structures that Module1 reads and changes, laid out as 32-bit x86 code lays them out:
// a pointer takes 4 bytes and is read and written through int or uint.
namespace PeLib
{
    public enum error_code
    {
        NO_ERROR = 0,
        ERROR_OPENING_FILE,
        ERROR_INVALID_FILE,
    }

    internal enum valid_code
    {
        VALID = 0,
        INVALID,
        INDETERMINABLE,
    }

    /// <summary>
    /// The 64-byte DOS header, field by field as it stands in the file.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, Size = 64)]
    internal unsafe struct PELIB_IMAGE_DOS_HEADER
    {
        public ushort e_magic, e_cblp, e_cp, e_crlc, e_cparhdr, e_minalloc, e_maxalloc, e_ss, e_sp, e_csum, e_ip, e_cs, e_lfarlc, e_ovno;
        public fixed ushort e_res[4];
        public ushort e_oemid, e_oeminfo;
        public fixed ushort e_res2[10];
        public uint e_lfanew;
    }

    [StructLayout(LayoutKind.Sequential, Size = 64)]
    internal struct MzHeader
    {
        public PELIB_IMAGE_DOS_HEADER Header;

        public enum MzField
        {
            e_magic, e_cblp, e_cp, e_crlc, e_cparhdr, e_minalloc, e_maxalloc, e_ss, e_sp, e_csum, e_ip, e_cs,
            e_lfarlc, e_ovno, e_res, e_oemid, e_oeminfo, e_res2, e_lfanew
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct PELIB_IMAGE_DATA_DIRECTORY
    {
        public uint VirtualAddress;
        public uint Size;
    }

    [StructLayout(LayoutKind.Sequential, Size = 40)]
    internal unsafe struct PELIB_IMAGE_SECTION_HEADER
    {
        public fixed byte Name[8];
        public uint VirtualSize, VirtualAddress, SizeOfRawData, PointerToRawData, PointerToRelocations, PointerToLinenumbers;
        public ushort NumberOfRelocations, NumberOfLinenumbers;
        public uint Characteristics;
    }

    /// <summary>
    /// The PE header: +4 the section table, +20 the NT headers (PELIB_IMAGE_NT_HEADERS), +144 the
    /// data directory table, +160 the file offset the header was read from.
    /// </summary>
    [StructLayout(LayoutKind.Explicit, Size = 164)]
    public struct PeHeader32
    {
        [FieldOffset(20)] public uint _Signature;
        [FieldOffset(24)] public ushort _Machine;
        [FieldOffset(26)] public ushort _NumberOfSections;
        [FieldOffset(28)] public uint _TimeDateStamp;
        [FieldOffset(32)] public uint _PointerToSymbolTable;
        [FieldOffset(36)] public uint _NumberOfSymbols;
        [FieldOffset(40)] public ushort _SizeOfOptionalHeader;
        [FieldOffset(42)] public ushort _Characteristics;
        [FieldOffset(44)] public ushort _Magic;
        [FieldOffset(46)] public byte _MajorLinkerVersion;
        [FieldOffset(47)] public byte _MinorLinkerVersion;
        [FieldOffset(48)] public uint _SizeOfCode;
        [FieldOffset(52)] public uint _SizeOfInitializedData;
        [FieldOffset(56)] public uint _SizeOfUninitializedData;
        [FieldOffset(60)] public uint _AddressOfEntryPoint;
        [FieldOffset(64)] public uint _BaseOfCode;
        [FieldOffset(72)] public uint _ImageBase;
        [FieldOffset(76)] public uint _SectionAlignment;
        [FieldOffset(80)] public uint _FileAlignment;
        [FieldOffset(84)] public ushort _MajorOperatingSystemVersion;
        [FieldOffset(86)] public ushort _MinorOperatingSystemVersion;
        [FieldOffset(88)] public ushort _MajorImageVersion;
        [FieldOffset(90)] public ushort _MinorImageVersion;
        [FieldOffset(92)] public ushort _MajorSubsystemVersion;
        [FieldOffset(94)] public ushort _MinorSubsystemVersion;
        [FieldOffset(96)] public uint _Win32VersionValue;
        [FieldOffset(100)] public uint _SizeOfImage;
        [FieldOffset(104)] public uint _SizeOfHeaders;
        [FieldOffset(108)] public uint _CheckSum;
        [FieldOffset(112)] public ushort _Subsystem;
        [FieldOffset(114)] public ushort _DllCharacteristics;
        [FieldOffset(116)] public uint _SizeOfStackReserve;
        [FieldOffset(120)] public uint _SizeOfStackCommit;
        [FieldOffset(124)] public uint _SizeOfHeapReserve;
        [FieldOffset(128)] public uint _SizeOfHeapCommit;
        [FieldOffset(132)] public uint _LoaderFlags;
        [FieldOffset(136)] public uint _NumberOfRvaAndSizes;
        [FieldOffset(160)] public uint _Offset;
    }

    [StructLayout(LayoutKind.Sequential, Size = 164)]
    internal struct PeHeaderStruct { }

    [StructLayout(LayoutKind.Sequential, Size = 164)]
    internal struct PeHeader { }

    /// <summary>
    /// The NT headers: 120 fixed bytes, then the data directory table at +124, whose first and last
    /// pointers sit at +128 and +132.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 140)]
    internal struct PELIB_IMAGE_NT_HEADERS { }

    /// <summary>
    /// One exported function: its address at +0, its name's address at +4, its ordinal at +8 and
    /// its name as a string at +12.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 40)]
    internal struct PELIB_EXP_FUNC_INFORMATION
    {
        public uint AddressOfFunction;
        public uint AddressOfName;
        public ushort Ordinal;
    }

    /// <summary>
    /// The 40-byte export directory, the DLL name as a string at +40 and the table of exported
    /// functions at +68.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 84)]
    internal struct PELIB_IMAGE_EXP_DIRECTORY
    {
        public uint Characteristics, TimeDateStamp;
        public ushort MajorVersion, MinorVersion;
        public uint Name, Base, NumberOfFunctions, NumberOfNames, AddressOfFunctions, AddressOfNames, AddressOfNameOrdinals;
    }

    [StructLayout(LayoutKind.Sequential, Size = 84)]
    internal struct ExportDirectory
    {
        public PELIB_IMAGE_EXP_DIRECTORY Directory;
    }

    /// <summary>
    /// Reads little-endian values from Data, starting at Position; the caller checks beforehand that
    /// the bytes are there.
    /// </summary>
    internal unsafe struct InputBuffer
    {
        public byte* Data;
        public uint Position;
    }

    internal struct OutputBuffer { }

    /// <summary>
    /// Export and import entries: 20 bytes, then a name as a string at +20 and two tables at +48
    /// and +64.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 80)]
    internal struct ExportEntry { }

    [StructLayout(LayoutKind.Sequential, Size = 80)]
    internal struct ImportEntry { }
}

namespace std
{
    /// <summary>
    /// A table (vector): +0 a proxy word, +4 first, +8 last, +12 end of storage.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct SectionTableStruct { }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct DataDirectoryTableStruct { }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct ByteBufferStruct { }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct _Container_base { }

    /// <summary>
    /// Iterators: +0 the container, +4 the element.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct SectionHeaderIterator { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct SectionHeaderConstIterator { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct DataDirectoryIterator { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct DataDirectoryConstIterator { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ByteBufferIterator { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct StreamIterator { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct IteratorState { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ExportIterator { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ImportIterator { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct RelocationIterator { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct ResourceIterator { }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct DebugIterator { }

    internal struct _Nonscalar_ptr_iterator_tag { }

    internal struct _Scalar_ptr_iterator_tag { }

    internal struct _Range_checked_iterator_tag { }

    internal struct input_iterator_tag { }

    internal struct CharBuffer { }

    internal struct Block { }

    internal struct ios_base { }

    internal struct exception { }

    internal struct locale
    {
        internal struct facet { }

        internal struct _Locimp { }
    }
}

namespace stdext
{
    /// <summary>
    /// Checked array iterators: +4 the array, +8 the index, +12 the size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct SectionHeaderCheckedIterator { }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct DataDirectoryCheckedIterator { }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct PointerRange { }
}

namespace b
{
    internal struct NativeValueSlot { }

    internal struct Progress
    {
        internal struct State { }
    }
}

internal struct _s__ThrowInfo { }
