/*
 * Helpers for reading and editing Portable Executable (PE) files sit beside extern entry points
 * whose bodies are native code. A string buffer keeps up to 15 characters in place at +4 and moves
 * longer text to the heap. Its size is at +20 and its capacity at +24, and CreateString,
 * AssignCString, DisposeString and GetStringData all depend on that layout. ReadExportDirectory
 * turns a file's export directory into a table of 40-byte function entries, each with a name
 * string at +12, held at +68 of the directory object beside the DLL name string at +40. Other
 * helpers load, check and repair the 64-byte DOS (MZ) header, check a 32-bit PE header, and read
 * or write single header fields.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;

using std;
using b;
using PeLib;

internal partial class Module1
{
    /// <summary>
    /// FixedAddressValueType keeps this static field at one address for the life of the application
    /// domain, so native code may hold a pointer to it; the other fields marked this way below get
    /// the same guarantee.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State PreviousState;

    /// <summary>
    /// MethodImplOptions.Unmanaged on an extern declaration means the body is native code.
    /// SuppressUnmanagedCodeSecurity skips the runtime's security stack walk on each call into it.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void ReleaseFacet(std.locale.facet* p0);

    [FixedAddressValueType]
    internal static b.Progress.State CurrentState;

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.locale.facet* OffsetFacet(std.locale.facet* p0, uint p1);

    [FixedAddressValueType]
    internal static b.Progress.State LastState;

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool IsStreamGood(std.ios_base* p0);

    [FixedAddressValueType]
    internal static b.Progress.State FinalState;

    /// <summary>
    /// Initializes p0 as an empty in-place string and returns p0 so the call can be chained. It
    /// writes over the fields without freeing anything, so it must only run on fresh memory or on a
    /// string whose heap storage is already freed, as DisposeString does.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe std.ManagedBuffer* CreateString(std.ManagedBuffer* p0)
    {
        // An empty string: size 0 at +20, capacity 15 at +24, the characters in place at +4.
        *(int*) ((byte*) p0 + 20) = 0;
        *(int*) ((byte*) p0 + 24) = 15;
        *((byte*) p0 + 4) = 0;
        return p0;
    }

    [FixedAddressValueType]
    internal static bool IsCancelled;

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.ManagedBuffer* AssignString(std.ManagedBuffer* p0, std.ManagedBuffer* p1);

    [FixedAddressValueType]
    internal static int PendingCount;

    [FixedAddressValueType]
    internal static int RetryCount;

    /// <summary>
    /// Copies the NUL-terminated bytes at p1 into p0, growing p0's storage only when needed, and
    /// returns p0. For example, "abc" (length 3) fits the in-place capacity of 15 and is copied
    /// there. A 20-byte string exceeds it, so 21 bytes are allocated and the capacity becomes 20.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe std.ManagedBuffer* AssignCString(std.ManagedBuffer* p0, sbyte* p1)
    {
        // Counts bytes up to the first zero; an empty p1 gives length 0, so only the terminator is
        // copied and the size becomes 0.
        uint length = 0;

        while (p1[length] != 0)
        {
            length++;
        }
        // Storage always holds capacity + 1 bytes, so a length equal to the capacity still fits.
        // The in-place buffer holds 15 characters and the terminator, and a heap block gets length
        // + 1 bytes.
        if (length > *(uint*) ((byte*) p0 + 24))
        {
            // DisposeString must run first: it frees the old heap block, which it finds through
            // the current capacity, and it clears +4. The new address and capacity are written
            // afterwards so that clearing does not overwrite them.
            DisposeString(p0);
            *(int*) ((byte*) p0 + 4) = (int) @new(length + 1);
            *(uint*) ((byte*) p0 + 24) = length;
        }
        // The pointer is fetched only after any growth, because it depends on the capacity just
        // written.
        sbyte* data = GetStringData(p0);
        // Uses <= so the terminator is copied too, leaving the text NUL-terminated in either
        // storage.
        for (uint i = 0; i <= length; i++)
        {
            data[i] = p1[i];
        }
        *(uint*) ((byte*) p0 + 20) = length;
        return p0;
    }

    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Frees heap storage if there is any and leaves p0 as a valid empty string, so it can be
    /// reused or assigned again without another call to CreateString.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe void DisposeString(std.ManagedBuffer* p0)
    {
        // In-place strings always carry capacity exactly 15, because CreateString sets 15 and
        // growth sets a larger value. A capacity above 15 therefore means +4 holds a heap address.
        if (*(uint*) ((byte*) p0 + 24) > 15)
        {
            delete((void*) *(int*) ((byte*) p0 + 4));
        }
        // Resetting after the free keeps the object from pointing at released memory.
        CreateString(p0);
    }

    [FixedAddressValueType]
    internal static b.NativeValueSlot ActiveHandler;

    /// <summary>
    /// Storage is chosen by capacity, not size. Assigning a short string after a long one does not
    /// shrink the capacity, so the text stays on the heap.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe sbyte* GetStringData(std.ManagedBuffer* p0)
    {
        // Up to 15 characters stand in place at +4; a longer string's storage address is kept there.
        return *(uint*) ((byte*) p0 + 24) > 15 ? (sbyte*) *(int*) ((byte*) p0 + 4) : (sbyte*) ((byte*) p0 + 4);
    }

    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void DisposeBlock(std.Block* p0);

    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Assigns p1 to p0 and returns p0. Both pointers must be live.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.ValueCopier* AssignValueCopier(std.ValueCopier* p0, std.ValueCopier* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.ManagedBuffer* AppendChar(std.ManagedBuffer* p0, sbyte p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.ArrayCursor* AssignArrayCursor(std.ArrayCursor* p0, std.ArrayCursor* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.CharBuffer* FillBuffer(std.CharBuffer* p0, sbyte* p1, int p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.CharBuffer* ResizeBuffer(std.CharBuffer* p0, int p1, int p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.Block* InitBlock(std.Block* p0, sbyte* p1, int p2, int p3, int p4);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void FreeBlock(std.Block* p0);

    /// <summary>
    /// Allocates from CRuntimeHeap. Memory from here is returned with delete, which frees through
    /// the same heap.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe void* @new(uint p0)
    {
        return CRuntimeHeap.Allocate(p0);
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern int __CxxQueryExceptionSize();

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int __CxxDetectRethrow(void* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe uint ReadBlockSize(std.Block* p0);

    /// <summary>
    /// Reads the 32-bit BaseOfData value at +68 of the 32-bit header; SetBaseOfData writes the same
    /// offset.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe uint GetBaseOfData(PeLib.PeHeader32* p0)
    {
        return *(uint*) ((byte*) p0 + 68);
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetBaseOfData(PeLib.PeHeader32* p0, uint p1)
    {
        *(uint*) ((byte*) p0 + 68) = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void WriteExportName(PeLib.ExportDirectory* p0, std.ManagedBuffer* p1, uint p2);

    /// <summary>
    /// Counts the entries actually held in the function table at +68, using a 40-byte element size.
    /// This can differ from the NumberOfFunctions field returned by GetExportFunctionCount.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe uint CountExportFunctions(PeLib.ExportDirectory* p0)
    {
        return TableCount((byte*) p0 + 68, 40);
    }

    /// <summary>
    /// Returns the export directory to an empty state so it can be read again.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void ClearExportDirectory(PeLib.ExportDirectory* p0)
    {
        var functions = (byte*) p0 + 68;

        // Each entry's name string may own heap memory, so the entries in the table's range (begin
        // at +4, end at +8 of the table) are destroyed before the table itself is freed.
        DestroyExportFunctionRange((PeLib.PELIB_EXP_FUNC_INFORMATION*) *(int*) (functions + 4), (PeLib.PELIB_EXP_FUNC_INFORMATION*) *(int*) (functions + 8), null);
        FreeTable(functions);
        // The DLL name string at +40 is released and reset to empty.
        DisposeString((std.ManagedBuffer*) ((byte*) p0 + 40));
        // Zeroes only the 40-byte directory copy, so every count, base and address reads 0
        // afterwards.
        Zero(p0, 40);
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe int FindExportIndex(PeLib.ExportDirectory* p0, std.ManagedBuffer* p1);

    /// <summary>
    /// Reads the export directory at offset p2 of the file named p1. Signed return, unlike most
    /// getters here: an error_code that the callers are expected to branch on. p4 is the header the
    /// table is built against and must belong to the same image as p0.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe int ReadExportDirectory(PeLib.ExportDirectory* p0, std.ManagedBuffer* p1, uint p2, uint p3, PeLib.PeHeader* p4)
    {
        // A null result means the file could not be read; nothing in p0 has been changed at that
        // point.
        byte[] file = ReadFile(p1);

        if (file == null)
        {
            return (int) PeLib.error_code.ERROR_OPENING_FILE;
        }
        var header = (PeLib.PeHeaderStruct*) p4;
        var directory = &p0->Directory;
        uint length = (uint) file.Length;

        fixed (byte* data = file)
        {
            // p2 is a file offset, not an RVA. The 64-bit sum prevents a value near 0xFFFFFFFF
            // from wrapping past the check, and p0 is still untouched when this fails.
            if ((ulong) p2 + 40 > length)
            {
                return (int) PeLib.error_code.ERROR_INVALID_FILE;
            }
            // From here on p0 is cleared first. A later ERROR_INVALID_FILE leaves p0 holding
            // whatever was read before the failing check.
            ClearExportDirectory(p0);
            Buffer.MemoryCopy(data + p2, directory, 40, 40);

            // The directory stores RVAs; each is converted through the header p4 into an offset
            // into the file bytes before it is used as an index.
            uint addresses = RvaToOffset(header, directory->AddressOfFunctions);
            uint names = RvaToOffset(header, directory->AddressOfNames);
            uint ordinals = RvaToOffset(header, directory->AddressOfNameOrdinals);
            uint count = directory->NumberOfFunctions;

            // Each table's end is computed in 64 bits. For example, an address table at 0xFFFFFFF0
            // with 8 functions ends at 0x100000010, which fails the check instead of wrapping to a
            // small value.
            if (!AssignFileString((std.ManagedBuffer*) ((byte*) p0 + 40), data, length, RvaToOffset(header, directory->Name))
                || (ulong) addresses + 4UL * count > length
                || (ulong) names + 4UL * directory->NumberOfNames > length
                || (ulong) ordinals + 2UL * directory->NumberOfNames > length)
            {
                return (int) PeLib.error_code.ERROR_INVALID_FILE;
            }
            // Sizes the function table to NumberOfFunctions entries of 40 bytes each and returns
            // the first entry.
            var functions = (PeLib.PELIB_EXP_FUNC_INFORMATION*) ResizeTable((byte*) p0 + 68, count, 40);

            for (uint i = 0; i < count; i++)
            {
                CreateString((std.ManagedBuffer*) ((byte*) &functions[i] + 12));
                functions[i].AddressOfFunction = *(uint*) (data + addresses + 4 * i);
                // Ordinals are Base plus the table index, cut to 16 bits. With Base 1 and three
                // functions, entries 0, 1 and 2 get ordinals 1, 2 and 3.
                functions[i].Ordinal = (ushort) (directory->Base + i);
            }
            // The name table is sorted by name; the ordinal table beside it gives each name's function.
            for (uint i = 0; i < directory->NumberOfNames; i++)
            {
                // The ordinal table holds unbiased indexes into the address table, so Base is not
                // subtracted here.
                uint index = *(ushort*) (data + ordinals + 2 * i);
                uint nameRva = *(uint*) (data + names + 4 * i);

                // An index at or past the function count, or a name that cannot be read from the
                // file, fails the whole read.
                if (index >= count || !AssignFileString((std.ManagedBuffer*) ((byte*) &functions[index] + 12), data, length, RvaToOffset(header, nameRva)))
                {
                    return (int) PeLib.error_code.ERROR_INVALID_FILE;
                }
                // If two names give the same index, the later one's RVA is what remains in
                // AddressOfName.
                functions[index].AddressOfName = nameRva;
            }
        }
        // Functions that no name refers to keep an empty name string.
        return (int) PeLib.error_code.NO_ERROR;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void CopyExportEntries(PeLib.ExportDirectory* p0, std.ByteBufferStruct* p1, uint p2);

    /// <summary>
    /// Removes function entry p1 from the table. Its name string is released first, because erasing
    /// the entry would otherwise lose the pointer to any heap storage it owns.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void RemoveExportFunction(PeLib.ExportDirectory* p0, uint p1)
    {
        var functions = (byte*) p0 + 68;

        DisposeString((std.ManagedBuffer*) (TableEntry(functions, p1, 40) + 12));
        EraseTableEntry(functions, p1, 40);
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe uint GetExportDirectorySize(PeLib.ExportDirectory* p0)
    {
        // As written to a file: the directory, the DLL name, and for each function its address and, when
        // it has a name, the name's address, its ordinal and the name.
        uint size = 40 + *(uint*) ((byte*) p0 + 40 + 20) + 1;
        var functions = (byte*) p0 + 68;

        for (uint i = 0; i < TableCount(functions, 40); i++)
        {
            // Reads the size field at +20 of the entry's name string at +12. A function counts as
            // named when this length is nonzero.
            uint nameLength = *(uint*) (TableEntry(functions, i, 40) + 12 + 20);

            // For example, a DLL name of 8 characters gives 40 + 9 = 49. A function named "Run"
            // then adds 4 + 4 + 2 + 3 + 1 = 14 and an unnamed one adds 4, for 67 in total.
            size += nameLength == 0 ? 4 : 4 + 4 + 2 + nameLength + 1;
        }
        return size;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe int ReadExportNames(PeLib.ExportDirectory* p0, std.ManagedBuffer* p1, uint p2, uint p3);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void ReleaseExportName(PeLib.ExportDirectory* p0, std.ManagedBuffer* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe std.ManagedBuffer* GetExportNameAt(PeLib.ExportDirectory* p0, std.ManagedBuffer* p1);

    /// <summary>
    /// ReadExportDirectory adds Base to each table index to get the ordinals.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe uint GetExportOrdinalBase(PeLib.ExportDirectory* p0)
    {
        return p0->Directory.Base;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe uint GetExportCharacteristics(PeLib.ExportDirectory* p0)
    {
        return p0->Directory.Characteristics;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe uint GetExportTimeStamp(PeLib.ExportDirectory* p0)
    {
        return p0->Directory.TimeDateStamp;
    }

    /// <summary>
    /// The major and minor versions are the export directory's only 16-bit fields; every other field
    /// is 32 bits. A value such as 0x10001 cannot pass through their setters.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetExportMajorVersion(PeLib.ExportDirectory* p0)
    {
        return p0->Directory.MajorVersion;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetExportMinorVersion(PeLib.ExportDirectory* p0)
    {
        return p0->Directory.MinorVersion;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe uint GetExportNameRva(PeLib.ExportDirectory* p0)
    {
        return p0->Directory.Name;
    }

    /// <summary>
    /// Returns the header field, not the number of entries in the table that CountExportFunctions
    /// reports; the two can differ after the setters are used.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe uint GetExportFunctionCount(PeLib.ExportDirectory* p0)
    {
        return p0->Directory.NumberOfFunctions;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe uint GetExportNamePointerCount(PeLib.ExportDirectory* p0)
    {
        return p0->Directory.NumberOfNames;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe uint GetExportAddressRva(PeLib.ExportDirectory* p0)
    {
        return p0->Directory.AddressOfFunctions;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe uint GetExportNamePointerRva(PeLib.ExportDirectory* p0)
    {
        return p0->Directory.AddressOfNames;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe uint GetExportOrdinalRva(PeLib.ExportDirectory* p0)
    {
        return p0->Directory.AddressOfNameOrdinals;
    }

    /// <summary>
    /// Ordinals already stored in the function entries were computed from the old base and are not
    /// renumbered.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetExportOrdinalBase(PeLib.ExportDirectory* p0, uint p1)
    {
        p0->Directory.Base = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetExportCharacteristics(PeLib.ExportDirectory* p0, uint p1)
    {
        p0->Directory.Characteristics = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetExportTimeStamp(PeLib.ExportDirectory* p0, uint p1)
    {
        p0->Directory.TimeDateStamp = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetExportMajorVersion(PeLib.ExportDirectory* p0, ushort p1)
    {
        p0->Directory.MajorVersion = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetExportMinorVersion(PeLib.ExportDirectory* p0, ushort p1)
    {
        p0->Directory.MinorVersion = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetExportNameRva(PeLib.ExportDirectory* p0, uint p1)
    {
        p0->Directory.Name = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetExportFunctionCount(PeLib.ExportDirectory* p0, uint p1)
    {
        p0->Directory.NumberOfFunctions = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetExportNamePointerCount(PeLib.ExportDirectory* p0, uint p1)
    {
        p0->Directory.NumberOfNames = p1;
    }

    /// <summary>
    /// The counts and table addresses are set one field at a time. Changing one leaves the others and
    /// the functions already read as they were, so they must be kept consistent by whoever calls
    /// these.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetExportAddressRva(PeLib.ExportDirectory* p0, uint p1)
    {
        p0->Directory.AddressOfFunctions = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetExportNamePointerRva(PeLib.ExportDirectory* p0, uint p1)
    {
        p0->Directory.AddressOfNames = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetExportOrdinalRva(PeLib.ExportDirectory* p0, uint p1)
    {
        p0->Directory.AddressOfNameOrdinals = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe PeLib.InputBuffer* ReadInputString(PeLib.InputBuffer* p0, std.ByteBufferStruct* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void ReadInputBytes(PeLib.InputBuffer* p0, sbyte* p1, uint p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SkipInputString(PeLib.InputBuffer* p0, std.ByteBufferStruct* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe PeLib.error_code LoadMzHeader(PeLib.MzHeader* p0, byte* p1, uint p2, uint p3);

    /// <summary>
    /// Copies the first 64 bytes of the file named p1 into p0 without checking them;
    /// ValidateMzHeader reports whether the signature and the PE header offset hold.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe PeLib.error_code LoadMzHeaderFromString(PeLib.MzHeader* p0, std.ManagedBuffer* p1)
    {
        byte[] file = ReadFile(p1);

        if (file == null)
        {
            return PeLib.error_code.ERROR_OPENING_FILE;
        }
        // A file shorter than the 64-byte DOS header fails before p0 is written, so p0 keeps its
        // previous contents.
        if (file.Length < 64)
        {
            return PeLib.error_code.ERROR_INVALID_FILE;
        }
        fixed (byte* data = file)
        {
            Buffer.MemoryCopy(data, p0, 64, 64);
        }
        return PeLib.error_code.NO_ERROR;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe PeLib.valid_code ValidateMzField(PeLib.MzHeader* p0, PeLib.MzHeader.MzField p1)
    {
        // Only the signature and the PE header's offset have rules: "MZ", and a nonzero, 4-byte aligned
        // offset. The DOS fields are not used to load a PE file.
        switch (p1)
        {
            case PeLib.MzHeader.MzField.e_magic:
                return p0->Header.e_magic == 0x5A4D ? PeLib.valid_code.VALID : PeLib.valid_code.INVALID;
            // For example, e_lfanew 0x80 is VALID, while 0x82 is INVALID because 0x82 & 3 is 2.
            case PeLib.MzHeader.MzField.e_lfanew:
                return p0->Header.e_lfanew != 0 && (p0->Header.e_lfanew & 3) == 0 ? PeLib.valid_code.VALID : PeLib.valid_code.INVALID;
            default:
                return PeLib.valid_code.INDETERMINABLE;
        }
    }

    /// <summary>
    /// Returns INVALID as soon as any field is INVALID. INDETERMINABLE fields never cause a
    /// failure, so only e_magic and e_lfanew decide the result.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe PeLib.valid_code ValidateMzHeader(PeLib.MzHeader* p0)
    {
        // Steps through every enum value from e_magic to e_lfanew; any value not handled by
        // ValidateMzField falls to its default case and counts as INDETERMINABLE.
        for (var field = PeLib.MzHeader.MzField.e_magic; field <= PeLib.MzHeader.MzField.e_lfanew; field++)
        {
            if (ValidateMzField(p0, field) == PeLib.valid_code.INVALID)
            {
                return PeLib.valid_code.INVALID;
            }
        }
        return PeLib.valid_code.VALID;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void MakeMzFieldValid(PeLib.MzHeader* p0, PeLib.MzHeader.MzField p1)
    {
        // Fields that are VALID or INDETERMINABLE are left as they are, so only e_magic and
        // e_lfanew can ever be written here.
        if (ValidateMzField(p0, p1) != PeLib.valid_code.INVALID)
        {
            return;
        }
        // Only those two fields can be INVALID, so the else branch is reached only for e_lfanew.
        if (p1 == PeLib.MzHeader.MzField.e_magic)
        {
            p0->Header.e_magic = 0x5A4D;
        }
        else
        {
            // The PE header then follows the DOS header directly.
            p0->Header.e_lfanew = 64;
        }
    }

    /// <summary>
    /// Afterwards ValidateMzHeader returns VALID: e_magic is 0x5A4D and e_lfanew is either its
    /// previous valid value or 64, which is nonzero and a multiple of 4.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void MakeMzHeaderValid(PeLib.MzHeader* p0)
    {
        for (var field = PeLib.MzHeader.MzField.e_magic; field <= PeLib.MzHeader.MzField.e_lfanew; field++)
        {
            MakeMzFieldValid(p0, field);
        }
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void WriteMzString(PeLib.MzHeader* p0, std.ByteBufferStruct* p1);

    /// <summary>
    /// Returns e_lfanew's enum value plus one, the same for every header whatever p0 holds.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe uint GetMzFieldCount(PeLib.MzHeader* p0)
    {
        return (uint) PeLib.MzHeader.MzField.e_lfanew + 1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe PeLib.error_code ExportMzHeaderData(PeLib.MzHeader* p0, std.ManagedBuffer* p1, uint p2);

    /// <summary>
    /// These getters and the matching setters below read or write one header field each, with no
    /// checks.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetMzSignature(PeLib.MzHeader* p0)
    {
        return p0->Header.e_magic;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetMzLastPageBytes(PeLib.MzHeader* p0)
    {
        return p0->Header.e_cblp;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetMzPageCount(PeLib.MzHeader* p0)
    {
        return p0->Header.e_cp;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetMzRelocCount(PeLib.MzHeader* p0)
    {
        return p0->Header.e_crlc;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetMzHeaderParagraphs(PeLib.MzHeader* p0)
    {
        return p0->Header.e_cparhdr;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetMzMinAlloc(PeLib.MzHeader* p0)
    {
        return p0->Header.e_minalloc;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetMzMaxAlloc(PeLib.MzHeader* p0)
    {
        return p0->Header.e_maxalloc;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetMzInitialSs(PeLib.MzHeader* p0)
    {
        return p0->Header.e_ss;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetMzInitialSp(PeLib.MzHeader* p0)
    {
        return p0->Header.e_sp;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetMzChecksum(PeLib.MzHeader* p0)
    {
        return p0->Header.e_csum;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetMzInitialIp(PeLib.MzHeader* p0)
    {
        return p0->Header.e_ip;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetMzInitialCs(PeLib.MzHeader* p0)
    {
        return p0->Header.e_cs;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetMzRelocTableOffset(PeLib.MzHeader* p0)
    {
        return p0->Header.e_lfarlc;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetMzOverlayNumber(PeLib.MzHeader* p0)
    {
        return p0->Header.e_ovno;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetMzOemId(PeLib.MzHeader* p0)
    {
        return p0->Header.e_oemid;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetMzOemInfo(PeLib.MzHeader* p0)
    {
        return p0->Header.e_oeminfo;
    }

    /// <summary>
    /// e_lfanew is the only 32-bit field of the DOS header; the others are 16 bits.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe uint GetMzNewHeaderOffset(PeLib.MzHeader* p0)
    {
        return p0->Header.e_lfanew;
    }

    /// <summary>
    /// p1 is an index into e_res (4 words). An index past the end is handed to _invalid_parameter.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetMzReservedWord(PeLib.MzHeader* p0, uint p1)
    {
        return p0->Header.e_res[CheckIndex(p1, 4)];
    }

    /// <summary>
    /// Same as GetMzReservedWord but for e_res2, which has 10 words.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe ushort GetMzReservedWord2(PeLib.MzHeader* p0, uint p1)
    {
        return p0->Header.e_res2[CheckIndex(p1, 10)];
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetMzSignature(PeLib.MzHeader* p0, ushort p1)
    {
        p0->Header.e_magic = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetMzLastPageBytes(PeLib.MzHeader* p0, ushort p1)
    {
        p0->Header.e_cblp = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetMzPageCount(PeLib.MzHeader* p0, ushort p1)
    {
        p0->Header.e_cp = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetMzRelocCount(PeLib.MzHeader* p0, ushort p1)
    {
        p0->Header.e_crlc = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetMzHeaderParagraphs(PeLib.MzHeader* p0, ushort p1)
    {
        p0->Header.e_cparhdr = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetMzMinAlloc(PeLib.MzHeader* p0, ushort p1)
    {
        p0->Header.e_minalloc = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetMzMaxAlloc(PeLib.MzHeader* p0, ushort p1)
    {
        p0->Header.e_maxalloc = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetMzInitialSs(PeLib.MzHeader* p0, ushort p1)
    {
        p0->Header.e_ss = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetMzInitialSp(PeLib.MzHeader* p0, ushort p1)
    {
        p0->Header.e_sp = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetMzChecksum(PeLib.MzHeader* p0, ushort p1)
    {
        p0->Header.e_csum = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetMzInitialIp(PeLib.MzHeader* p0, ushort p1)
    {
        p0->Header.e_ip = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetMzInitialCs(PeLib.MzHeader* p0, ushort p1)
    {
        p0->Header.e_cs = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetMzRelocTableOffset(PeLib.MzHeader* p0, ushort p1)
    {
        p0->Header.e_lfarlc = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetMzOverlayNumber(PeLib.MzHeader* p0, ushort p1)
    {
        p0->Header.e_ovno = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetMzOemId(PeLib.MzHeader* p0, ushort p1)
    {
        p0->Header.e_oemid = p1;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetMzOemInfo(PeLib.MzHeader* p0, ushort p1)
    {
        p0->Header.e_oeminfo = p1;
    }

    /// <summary>
    /// Writes the value unchecked; a value such as 2, which is not a multiple of 4, makes
    /// ValidateMzField report e_lfanew INVALID until it is corrected.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetMzNewHeaderOffset(PeLib.MzHeader* p0, uint p1)
    {
        p0->Header.e_lfanew = p1;
    }

    /// <summary>
    /// SetMzReservedWord writes e_res[p1] (4 words) and SetMzReservedWord2 writes e_res2[p1] (10
    /// words). An index past the end is handed to _invalid_parameter.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetMzReservedWord(PeLib.MzHeader* p0, uint p1, ushort p2)
    {
        p0->Header.e_res[CheckIndex(p1, 4)] = p2;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void SetMzReservedWord2(PeLib.MzHeader* p0, uint p1, ushort p2)
    {
        p0->Header.e_res2[CheckIndex(p1, 10)] = p2;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern uint CombineFlags(uint p0, uint p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe PeLib.OutputBuffer* WriteOutputString(PeLib.OutputBuffer* p0, std.ByteBufferStruct* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void WriteOutputBytes(PeLib.OutputBuffer* p0, sbyte* p1, uint p2);

    /// <summary>
    /// Zeroes all 64 bytes of p0, signature included, and returns p0 so the call can be chained.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe PeLib.PELIB_IMAGE_DOS_HEADER* GetDosHeader(PeLib.PELIB_IMAGE_DOS_HEADER* p0)
    {
        Zero(p0, 64);
        return p0;
    }

    /// <summary>
    /// Reads the optional header's BaseOfData, the field at +48 of the NT headers p2, from p1. Only
    /// a 32-bit header has this field.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe void ReadBaseOfData(PeLib.PeHeaderStruct* p0, PeLib.InputBuffer* p1, PeLib.PELIB_IMAGE_NT_HEADERS* p2)
    {
        ReadUInt32(p1, (uint*) ((byte*) p2 + 48));
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void WriteSection(PeLib.PeHeaderStruct* p0, PeLib.OutputBuffer* p1);

    /// <summary>
    /// Reports VALID only when both the signature and the optional header magic match a 32-bit
    /// image.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static unsafe PeLib.valid_code ValidatePeHeader(PeLib.PeHeaderStruct* p0)
    {
        // The header is read through the 32-bit view, so a 64-bit image with magic 0x20B is
        // reported INVALID.
        var header = (PeLib.PeHeader32*) p0;

        // The signature "PE\0\0" and the optional header magic of a 32-bit image.
        return header->_Signature == 0x4550 && header->_Magic == 0x10B ? PeLib.valid_code.VALID : PeLib.valid_code.INVALID;
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe void delete(void* p0)
    {
        CRuntimeHeap.Free(p0);
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void ReleaseRawBuffer(void* p0);

    /// <summary>
    /// Follows C strncpy: copies at most p2 bytes, pads with zeros, and leaves p0 unterminated when
    /// p1 has p2 or more bytes.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe sbyte* strncpy(sbyte* p0, sbyte* p1, uint p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    /// <summary>
    /// Ignores all five arguments and throws ArgumentOutOfRangeException, so a bad reserved-word
    /// index reaches callers as a managed exception.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static unsafe void _invalid_parameter(char* p0, char* p1, char* p2, uint p3, uint p4)
    {
        throw new ArgumentOutOfRangeException();
    }

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void ReleaseLocaleImp(std.locale._Locimp* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void CopyLocaleImp(std.locale._Locimp* p0, std.locale._Locimp* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.exception* AssignException(std.exception* p0, std.exception* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.exception* CopyException(std.exception* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void DisposeException(std.exception* p0);

    /// <summary>
    /// Follows C memmove_s: p1 is the size of the destination, and a copy of p3 bytes larger than
    /// p1 returns a nonzero error.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int memmove_s(void* p0, uint p1, void* p2, uint p3);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.ManagedBuffer* AppendCString(std.ManagedBuffer* p0, sbyte* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe uint wcstombs(sbyte* p0, char* p1, uint p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* AllocateRawBuffer(uint p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void* __InlineInterlockedCompareExchangePointer(void** p0, void* p1, void* p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void* _getFiberPtrId();

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void _amsg_exit(int p0);

    /// <summary>
    /// Atomically stores p1 in *p0 and returns the value it replaced.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int InterlockedExchange(int* p0, int p1);

    /// <summary>
    /// p0 is the delay in milliseconds.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void Sleep(uint p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void LogFatalError(string p0, System.Exception p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void LogMessage(string p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void ShutdownRuntime();

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void ChainException(System.Exception p0, System.Exception p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void RegisterExitHandler(System.EventHandler p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void _cexit();
}
