/*
 * Declares shared types used across PeLibNet. The std structs are pointer-handled values whose
 * SpecialName CopyFrom and Release methods either forward to Module1 helpers or have empty bodies.
 * The PeLibNet.MzHeader and PeLibNet.PeHeader namespaces add enums that number header and section
 * fields, and delegates for change notifications. They also add provider interfaces through which
 * data-directory and section values are read and written by index.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace std
{
    /// <summary>
    /// Sequential layout with Size = 28 fixes the struct at 28 bytes even though it declares no
    /// fields. Its bytes are reached only through the pointer methods below.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28), MiscellaneousBits(64), DebugInfoInPDB, UnsafeValueType]
    internal struct ManagedBuffer
    {
        [SpecialName]
        public static unsafe void CopyFrom(ManagedBuffer* target, ManagedBuffer* source)
        {
            global::Module1.AssignString(target, source);
        }

        [SpecialName]
        public static unsafe void Release(ManagedBuffer* target)
        {
            global::Module1.DisposeString(target);
        }
    }

    [DebugInfoInPDB, MiscellaneousBits(64)]
    internal struct ValueCopier
    {
        [SpecialName]
        public static unsafe void CopyFrom(ValueCopier* target, ValueCopier* source)
        {
            global::Module1.AssignValueCopier(target, source);
        }
    }

    [DebugInfoInPDB, MiscellaneousBits(64)]
    internal struct RefCountToken
    {
        [SpecialName]
        public static unsafe void CopyFrom(RefCountToken* target, RefCountToken* source)
        {
        }
    }

    [DebugInfoInPDB, MiscellaneousBits(64)]
    internal struct StreamMarker
    {
        [SpecialName]
        public static unsafe void CopyFrom(StreamMarker* target, StreamMarker* source)
        {
        }
    }

    [DebugInfoInPDB, MiscellaneousBits(64)]
    internal struct ArrayCursor
    {
        [SpecialName]
        public static unsafe void CopyFrom(ArrayCursor* target, ArrayCursor* source)
        {
            global::Module1.AssignArrayCursor(target, source);
        }
    }

    [DebugInfoInPDB, MiscellaneousBits(64)]
    internal struct OffsetRange
    {
        /// <summary>
        /// Empty body: copying an OffsetRange through this method changes nothing at the target.
        /// </summary>
        [SpecialName]
        public static unsafe void CopyFrom(OffsetRange* target, OffsetRange* source)
        {
        }
    }

    [MiscellaneousBits(64), DebugInfoInPDB]
    internal struct NodeLink
    {
        [SpecialName]
        public static unsafe void CopyFrom(NodeLink* target, NodeLink* source)
        {
        }
    }

    [DebugInfoInPDB, MiscellaneousBits(64)]
    internal struct SortKey
    {
        [SpecialName]
        public static unsafe void CopyFrom(SortKey* target, SortKey* source)
        {
        }
    }

    [DebugInfoInPDB, MiscellaneousBits(64)]
    internal struct BitMask
    {
        [SpecialName]
        public static unsafe void CopyFrom(BitMask* target, BitMask* source)
        {
        }
    }

    [MiscellaneousBits(64), DebugInfoInPDB]
    internal struct TextSpan
    {
        [SpecialName]
        public static unsafe void CopyFrom(TextSpan* target, TextSpan* source)
        {
        }
    }

    [MiscellaneousBits(64), DebugInfoInPDB]
    internal struct HandleSlot
    {
        /// <summary>
        /// Empty like the other field-less copiers, so only ManagedBuffer, ValueCopier and
        /// ArrayCursor do work when copied.
        /// </summary>
        [SpecialName]
        public static unsafe void CopyFrom(HandleSlot* target, HandleSlot* source)
        {
        }
    }

}

namespace PeLibNet
{
    /// <summary>
    /// Valid is 0, so default(ValidCode) is Valid. Invalid and Indeterminable get 1 and 2 by
    /// implicit numbering.
    /// </summary>
    public enum ValidCode
    {
        Valid = 0,
        Invalid,
        Indeterminable,
    }
}

namespace PeLibNet.MzHeader
{
    /// <summary>
    /// The word index is an int while the returned word is a 16-bit signed short.
    /// </summary>
    public delegate short GetReservedWordDelegate(int wordNumber);

    /// <summary>
    /// All takes 0, so default(MzHeaderFields) is All. The other members are numbered explicitly
    /// from 1 to 19, so inserting a member does not shift existing values.
    /// </summary>
    public enum MzHeaderFields
    {
        All = 0,
        Magic = 1,
        BytesOnLastPage = 2,
        PagesInFile = 3,
        Relocations = 4,
        SizeOfHeader = 5,
        MinExtraParagraphs = 6,
        MaxExtraParagraphs = 7,
        SsValue = 8,
        SpValue = 9,
        Checksum = 10,
        IpValue = 11,
        CsValue = 12,
        AddrOfRelocationTable = 13,
        OverlayNumber = 14,
        OemIdentifier = 15,
        OemInformation = 16,
        AddressOfPeHeader = 17,
        ReservedWords1 = 18,
        ReservedWords2 = 19,
    }

    public delegate void MzHeaderValueChangedHandler(MzHeaderValueChangedArguments e);
    /// <summary>
    /// Counterpart of GetReservedWordDelegate: same int index, with the new 16-bit short value as
    /// the second argument.
    /// </summary>
    public delegate void SetReservedWordDelegate(int wordNumber, short value);
}

namespace PeLibNet.PeHeader
{
    /// <summary>
    /// Values 0, 1 and 2 match SectionChange member for member.
    /// </summary>
    public enum DataDirectoryChange
    {
        ValueChanged = 0,
        Added,
        Removed,
    }

    public delegate void DataDirectoryChangedHandler(DataDirectoryChangedArguments e);
    
    public enum DataDirectoryFields
    {
        Rva = 0,
        Size = 1,
    }

    /// <summary>
    /// RVA and size are read and written separately, each addressed by directory number and carried
    /// as int.
    /// </summary>
    public interface IDataDirectoryDataProvider
    {
        void SetImageDataDirectoryRva(int number, int value);
        int GetImageDataDirectoryRva(int number);
        void SetImageDataDirectorySize(int number, int value);
        int GetImageDataDirectorySize(int number);
    }

    /// <summary>
    /// Every accessor is addressed by section number first. Values are int except the name, which
    /// is a string.
    /// </summary>
    public interface ISectionDataProvider
    {
        string GetSectionName(int sectionNumber);
        void SetSectionName(int sectionNumber, string name);
        int GetVirtualSize(int sectionNumber);        
        void SetVirtualSize(int sectionNumber, int virtualSize);
        int GetVirtualAddress(int sectionNumber);        
        void SetVirtualAddress(int sectionNumber, int virtualSize);
        int GetSizeOfRawData(int sectionNumber);
        void SetSizeOfRawData(int sectionNumber, int virtualSize);
        int GetPointerToRawData(int sectionNumber);
        void SetPointerToRawData(int sectionNumber, int virtualSize);
        int GetPointerToRelocations(int sectionNumber);
        void SetPointerToRelocations(int sectionNumber, int virtualSize);
        int GetPointerToLinenumbers(int sectionNumber);
        void SetPointerToLinenumbers(int sectionNumber, int virtualSize);
        int GetNumberOfRelocations(int sectionNumber);
        void SetNumberOfRelocations(int sectionNumber, int virtualSize);
        int GetNumberOfLinenumbers(int sectionNumber);
        void SetNumberOfLinenumbers(int sectionNumber, int virtualSize);
        int GetCharacteristics(int sectionNumber);
        void SetCharacteristics(int sectionNumber, int virtualSize);
    }

    public delegate void PeHeaderChangedHandler(PeHeaderChangedArguments e);

    /// <summary>
    /// Explicit numbering from 0 to 37 gives 38 members, with NtSignature at 0 and
    /// NumberOfRvaAndSizes at 37.
    /// </summary>
    public enum PeHeaderFields
    {
        NtSignature = 0,
        Machine = 1,
        NumberOfSections = 2,
        TimeDateStamp = 3,
        PointerToSymbolTable = 4,
        NumberOfSymbols = 5,
        SizeOfOptionalHeader = 6,
        Characteristics = 7,
        Magic = 8,
        MajorLinkerVersion = 9,
        MinorLinkerVersion = 10,
        SizeOfCode = 11,
        SizeOfInitializedData = 12,
        SizeOfUninitializedData = 13,
        AddressOfEntryPoint = 14,
        BaseOfCode = 15,
        BaseOfData = 16,
        ImageBase = 17,
        SectionAlignment = 18,
        FileAlignment = 19,
        MajorOperatingSystemVersion = 20,
        MinorOperatingSystemVersion = 21,
        MajorImageVersion = 22,
        MinorImageVersion = 23,
        MajorSubsystemVersion = 24,
        MinorSubsystemVersion = 25,
        Win32VersionValue = 26,
        SizeOfImage = 27,
        SizeOfHeaders = 28,
        CheckSum = 29,
        Subsystem = 30,
        DllCharacteristics = 31,
        SizeOfStackReserve = 32,
        SizeOfStackCommit = 33,
        SizeOfHeapReserve = 34,
        SizeOfHeapCommit = 35,
        LoaderFlags = 36,
        NumberOfRvaAndSizes = 37
    }

    public enum SectionChange
    {
        ValueChanged = 0,
        Added,
        Removed,
    }

    public delegate void SectionChangedHandler(SectionChangedArguments e);

    /// <summary>
    /// Ten members numbered 0 to 9. VirtualAddress is 1 and VirtualSize is 2, the reverse of the
    /// order in which ISectionDataProvider lists their accessors, so enum values do not follow that
    /// interface's order.
    /// </summary>
    public enum SectionFields
    {
        Name = 0,
        VirtualAddress = 1,
        VirtualSize = 2,
        SizeOfRawData = 3,
        PointerToRawData = 4,
        PointerToRelocations = 5,
        PointerToLinenumbers = 6,
        NumberOfRelocations = 7,
        NumberOfLinenumbers = 8,
        Characteristics = 9
    }

}
