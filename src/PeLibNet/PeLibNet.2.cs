using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.VisualC;

namespace PeLibNet
{
    public partial class ExportDirectory : IDisposable
    {
        /// <summary>
        /// Pointer to the native export directory this wrapper owns. It is null when the native
        /// allocation returned null.
        /// </summary>
        private unsafe PeLib.ExportDirectory* expdir;

        /// <summary>
        /// Allocates and constructs the native object in two steps so a failed construction cannot
        /// leak the raw block.
        /// </summary>
        public unsafe ExportDirectory()
        {
            // Requests an 84-byte native block, and the constructor below initialises it in place.
            // That size has to match the native type's layout.
            var allocated = (global::PeLib.ExportDirectory*)global::Module1.@new(84);
            global::PeLib.ExportDirectory* result = null;
            // This flag is set only after construction finishes. If ConstructExportDirectory
            // throws, it stays false and the finally block frees the block.
            bool constructed = false;
            try
            {
                // A null allocation skips construction, so result stays null. Every member below
                // then passes a null pointer to the native calls.
                if (allocated != null)
                {
                    global::Module1.ConstructExportDirectory((global::PeLib.PELIB_IMAGE_EXP_DIRECTORY*)allocated);
                    result = allocated;
                }
                constructed = true;
            }
            finally
            {
                // Cleanup runs only on the exception path. On success, ownership of the block
                // passes to expdir.
                if (!constructed)
                {
                    global::Module1.delete((void*)allocated);
                }
            }

            // Assigned last, so the field never holds a block that was allocated but not
            // constructed.
            expdir = result;
        }

        /// <summary>
        /// Read-only count that comes from the native object, not from a managed field.
        /// </summary>
        public unsafe int CalcNumberOfFunctions
        {
            get
            {
                return (int)global::Module1.CountExportFunctions(expdir);
            }
        }

        /// <summary>
        /// Resets the native export directory in place. The wrapper keeps the same pointer.
        /// </summary>
        public unsafe void Clear()
        {
            global::Module1.ClearExportDirectory(expdir);
        }

        /// <summary>
        /// The index is cast to uint without a check, so a negative index reaches native code as a
        /// large value. For example, -1 becomes 4294967295.
        /// </summary>
        public unsafe void RemoveFunction(int index)
        {
            global::Module1.RemoveExportFunction(expdir, (uint)index);
        }

        public unsafe int Size
        {
            get
            {
                return (int)global::Module1.GetExportDirectorySize(expdir);
            }
        }

        /// <summary>
        /// Each property below casts between int and the native uint or ushort without range
        /// checks. Values above int.MaxValue read back negative, and setters wrap negatives.
        /// </summary>
        public unsafe int Base
        {
            get
            {
                return (int)global::Module1.GetExportOrdinalBase(expdir);
            }
            set
            {
                global::Module1.SetExportOrdinalBase(expdir, (uint)value);
            }
        }

        public unsafe int Characteristics
        {
            get
            {
                return (int)global::Module1.GetExportCharacteristics(expdir);
            }
            set
            {
                global::Module1.SetExportCharacteristics(expdir, (uint)value);
            }
        }

        public unsafe int TimeDateStamp
        {
            get
            {
                return (int)global::Module1.GetExportTimeStamp(expdir);
            }
            set
            {
                global::Module1.SetExportTimeStamp(expdir, (uint)value);
            }
        }

        /// <summary>
        /// The setter truncates to 16 bits. For example, 70000 is stored as 4464, because 70000 -
        /// 65536 = 4464.
        /// </summary>
        public unsafe int MajorVersion
        {
            get
            {
                return (int)global::Module1.GetExportMajorVersion(expdir);
            }
            set
            {
                global::Module1.SetExportMajorVersion(expdir, (ushort)value);
            }
        }

        /// <summary>
        /// The setter keeps only the low 16 bits of the value.
        /// </summary>
        public unsafe int MinorVersion
        {
            get
            {
                return (int)global::Module1.GetExportMinorVersion(expdir);
            }
            set
            {
                global::Module1.SetExportMinorVersion(expdir, (ushort)value);
            }
        }

        public unsafe int Name
        {
            get
            {
                return (int)global::Module1.GetExportNameRva(expdir);
            }
            set
            {
                global::Module1.SetExportNameRva(expdir, (uint)value);
            }
        }

        public unsafe int NumberOfFunctions
        {
            get
            {
                return (int)global::Module1.GetExportFunctionCount(expdir);
            }
            set
            {
                global::Module1.SetExportFunctionCount(expdir, (uint)value);
            }
        }

        public unsafe int NumberOfNames
        {
            get
            {
                return (int)global::Module1.GetExportNamePointerCount(expdir);
            }
            set
            {
                global::Module1.SetExportNamePointerCount(expdir, (uint)value);
            }
        }

        public unsafe int AddressOfFunctions
        {
            get
            {
                return (int)global::Module1.GetExportAddressRva(expdir);
            }
            set
            {
                global::Module1.SetExportAddressRva(expdir, (uint)value);
            }
        }

        public unsafe int AddressOfNames
        {
            get
            {
                return (int)global::Module1.GetExportNamePointerRva(expdir);
            }
            set
            {
                global::Module1.SetExportNamePointerRva(expdir, (uint)value);
            }
        }

        public unsafe int AddressOfNameOrdinals
        {
            get
            {
                return (int)global::Module1.GetExportOrdinalRva(expdir);
            }
            set
            {
                global::Module1.SetExportOrdinalRva(expdir, (uint)value);
            }
        }
        /// <summary>
        /// Reads the export directory at the file offset, with the DLL name and each exported
        /// function's address, name and ordinal; the PE header turns their RVAs into offsets.
        /// </summary>
        public unsafe void Read(string filename, int offset, int size, PeLibNet.PeHeader.PeHeader32 peHeader)
        {
            global::Module1.LoadFile(filename, name => (global::PeLib.error_code)global::Module1.ReadExportDirectory(expdir, name, (uint)offset, (uint)size, (global::PeLib.PeHeader*)peHeader.NativeHeader));
        }

        private unsafe void DestroyExportDirectory()
        {
            if (expdir != null)
            {
                global::Module1.ClearExportDirectory(expdir);
                global::Module1.delete((void*)expdir);
                expdir = null;
            }
        }

        /// <summary>
        /// Native state is released only when disposing is true. There is no finalizer here, so a
        /// caller that never calls Dispose leaves the native object alive.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DestroyExportDirectory();
            }
        }

        /// <summary>
        /// Frees the native object and then skips finalization, which has nothing left to do.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // This must come after Dispose(true), so finalization is suppressed only once cleanup
            // has run.
            GC.SuppressFinalize(this);
        }
    }

}

namespace std
{
    /// <summary>
    /// The size is fixed at 28 bytes to mirror the native layout, so adding fields would break
    /// interop with the native helpers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 28), MiscellaneousBits(64), DebugInfoInPDB, UnsafeValueType]
    internal struct ManagedBuffer
    {
        /// <summary>
        /// Copy-assignment hook. The native helper does the copy, including any contents the buffer
        /// owns.
        /// </summary>
        [SpecialName]
        public static unsafe void CopyFrom(ManagedBuffer* target, ManagedBuffer* source)
        {
            global::Module1.AssignString(target, source);
        }

        /// <summary>
        /// Releases what the buffer owns. Call it once per buffer, after its last use.
        /// </summary>
        [SpecialName]
        public static unsafe void Release(ManagedBuffer* target)
        {
            global::Module1.DisposeString(target);
        }
    }

    [DebugInfoInPDB, MiscellaneousBits(64)]
    internal struct ValueCopier
    {
        /// <summary>
        /// Copy-assignment delegates to a native helper instead of doing a bitwise copy.
        /// </summary>
        [SpecialName]
        public static unsafe void CopyFrom(ValueCopier* target, ValueCopier* source)
        {
            global::Module1.CombineCx(target, source);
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
        /// <summary>
        /// Like ValueCopier, copying goes through a native helper.
        /// </summary>
        [SpecialName]
        public static unsafe void CopyFrom(ArrayCursor* target, ArrayCursor* source)
        {
            global::Module1.CombineDr(target, source);
        }
    }

    [DebugInfoInPDB, MiscellaneousBits(64)]
    internal struct OffsetRange
    {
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
        [SpecialName]
        public static unsafe void CopyFrom(HandleSlot* target, HandleSlot* source)
        {
        }
    }

}

namespace PeLibNet
{
    /// <summary>
    /// Tri-state result. Indeterminable is kept apart from Invalid so that callers can tell
    /// "checked and failed" from "could not be checked".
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
    /// Reserved words are accessed by index, not as fixed fields.
    /// </summary>
    public delegate short GetReservedWordDelegate(int wordNumber);

    public enum MzHeaderFields
    {
        /// <summary>
        /// All reports a change that is not tied to one field. The other values stay fixed, because
        /// handlers may switch on them.
        /// </summary>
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
    public delegate void SetReservedWordDelegate(int wordNumber, short value);
}

namespace PeLibNet.PeHeader
{
    /// <summary>
    /// Describes whether a data directory entry was edited, added or removed. Handlers receive this
    /// value with the field that changed.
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
    /// Data directory entries are addressed by their index number.
    /// </summary>
    public interface IDataDirectoryDataProvider
    {
        void SetImageDataDirectoryRva(int number, int value);
        int GetImageDataDirectoryRva(int number);
        void SetImageDataDirectorySize(int number, int value);
        int GetImageDataDirectorySize(int number);
    }

    /// <summary>
    /// Every member takes a zero-based or one-based section number set by the implementer. Setters
    /// all take the new field value in their second parameter, whatever its name.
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
    /// The numbering follows the order of the fields in the file header and then the optional
    /// header.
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
    /// Field identifiers reported in section change notifications.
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
