using System;
using System.IO;
using System.Text;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security.Permissions;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Header setters write straight into the structure at fixed byte offsets. The section count is
    /// the only 2-byte field here, at offset 114.
    /// </summary>
    internal static unsafe void SetSectionCount(PeLib.PeHeaderStruct* e, ushort value)
    {
        *(ushort*) ((byte*) e + 114) = value;
    }

    /// <summary>
    /// The cast to int keeps the same 32 bits, so values above int.MaxValue are stored unchanged.
    /// </summary>
    internal static unsafe void SetEntryPointRva(PeLib.PeHeaderStruct* e, uint value)
    {
        *(int*) ((byte*) e + 116) = (int) value;
    }

    internal static unsafe void SetBaseOfCode(PeLib.PeHeaderStruct* e, uint value)
    {
        *(int*) ((byte*) e + 120) = (int) value;
    }

    internal static unsafe void SetImageBase(PeLib.PeHeaderStruct* e, uint value)
    {
        *(int*) ((byte*) e + 124) = (int) value;
    }

    internal static unsafe void SetSectionAlignment(PeLib.PeHeaderStruct* e, uint value)
    {
        *(int*) ((byte*) e + 128) = (int) value;
    }

    internal static unsafe void SetFileAlignment(PeLib.PeHeaderStruct* e, uint value)
    {
        *(int*) ((byte*) e + 132) = (int) value;
    }

    internal static unsafe void SetSizeOfImage(PeLib.PeHeaderStruct* e, uint value)
    {
        *(int*) ((byte*) e + 136) = (int) value;
    }

    internal static unsafe void DestroyDataDirectoryRange(PeLib.PELIB_IMAGE_DATA_DIRECTORY* _First, PeLib.PELIB_IMAGE_DATA_DIRECTORY* _Last, std.NodeLink* _Al)
    {
    }

    internal static unsafe void DestroyExportFunctionRange(PeLib.PELIB_EXP_FUNC_INFORMATION* _First, PeLib.PELIB_EXP_FUNC_INFORMATION* _Last, std.RefCountToken* _Al)
    {
        // The loop body runs only for a non-empty range, so _First == _Last releases nothing.
        while (_First != _Last)
        {
            // Each 40-byte export function record holds a string at offset 12, which is released
            // here.
            DisposeString((std.ManagedBuffer*) ((byte*) _First + 12));
            _First = (PeLib.PELIB_EXP_FUNC_INFORMATION*) ((byte*) _First + 40);
        }
    }

    internal static unsafe PeLib.PELIB_EXP_FUNC_INFORMATION* AllocateExportFunctions(uint _Count, PeLib.PELIB_EXP_FUNC_INFORMATION* __unnamed001)
    {
        // The byte size is _Count * 40 in 32-bit unsigned arithmetic. It wraps for _Count above
        // 107374182; 3 entries ask for 120 bytes.
        return (PeLib.PELIB_EXP_FUNC_INFORMATION*) @new(_Count * 40);
    }

    internal static unsafe void DestroyByteRange(byte* _First, byte* _Last, std.StreamMarker* _Al)
    {
    }

    internal static unsafe byte* AllocateBytes(uint _Count, byte* __unnamed001)
    {
        return (byte*) @new(_Count);
    }

    internal static unsafe void DestroySectionHeaderRange(PeLib.PELIB_IMAGE_SECTION_HEADER* _First, PeLib.PELIB_IMAGE_SECTION_HEADER* _Last, std.OffsetRange* _Al)
    {
    }

    internal static unsafe PeLib.PELIB_IMAGE_SECTION_HEADER* AllocateSectionHeaders(uint _Count, PeLib.PELIB_IMAGE_SECTION_HEADER* __unnamed001)
    {
        // Same 40-byte stride as export functions. For example, 4 headers ask for 160 bytes.
        return (PeLib.PELIB_IMAGE_SECTION_HEADER*) @new(_Count * 40);
    }

    internal static unsafe void DestroyExportEntryRange(PeLib.ExportEntry* _First, PeLib.ExportEntry* _Last, std.SortKey* _Al)
    {
        while (_First != _Last)
        {
            // Export entries are 80 bytes apart, and each is passed to DestroyExportEntry with the
            // same _Al.
            DestroyExportEntry(_Al, _First);
            _First = (PeLib.ExportEntry*) ((byte*) _First + 80);
        }
    }

    internal static unsafe void DestroyImportEntryRange(PeLib.ImportEntry* _First, PeLib.ImportEntry* _Last, std.BitMask* _Al)
    {
        while (_First != _Last)
        {
            // Import entries also use an 80-byte stride, passed one at a time to
            // DestroyImportEntry.
            DestroyImportEntry(_Al, _First);
            _First = (PeLib.ImportEntry*) ((byte*) _First + 80);
        }
    }

    internal static unsafe PeLib.PELIB_IMAGE_DATA_DIRECTORY* AllocateDataDirectories(uint _Count, PeLib.PELIB_IMAGE_DATA_DIRECTORY* __unnamed001)
    {
        // The shift multiplies by the 8-byte directory size and wraps for _Count above 536870911.
        return (PeLib.PELIB_IMAGE_DATA_DIRECTORY*) @new(_Count << 3);
    }

    internal static unsafe std.DataDirectoryIterator* BeginDataDirectories(std.DataDirectoryTableStruct* _Left, std.DataDirectoryIterator* _Result)
    {
        var _Last = (uint) *(int*) ((byte*) _Left + 4);

        *(int*) _Result = 0;
        // The result's container word is zeroed before the check and is set only after it. A begin
        // pointer past the last pointer is rejected.
        if (_Last > (uint) *(int*) ((byte*) _Left + 8))
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) _Result = (int) _Left;
        *(int*) ((byte*) _Result + 4) = (int) _Last;
        return _Result;
    }

    internal static unsafe uint DataDirectoryCount(std.DataDirectoryTableStruct* _Cont)
    {
        var x = (uint) *(int*) ((byte*) _Cont + 4);
        int v;

        if (x == 0)
        {
            v = 0;
        }
        else
        {
            // The count is (last - first) / 8. A null first pointer means an empty table and gives
            // 0 without reading the last pointer.
            v = (*(int*) ((byte*) _Cont + 8) - (int) x) >> 3;
        }
        return (uint) v;
    }

    internal static unsafe PeLib.PELIB_IMAGE_DATA_DIRECTORY* DataDirectoryAt(std.DataDirectoryTableStruct* _Cont, uint _Pos)
    {
        var x = (uint) *(int*) ((byte*) _Cont + 4);

        // Index must be below the current count. An empty table (null first pointer) fails for
        // every index, including 0.
        if (x == 0 || _Pos >= (uint) ((*(int*) ((byte*) _Cont + 8) - (int) x) >> 3))
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        // The entry address is first + _Pos * 8, computed in 32 bits.
        return (PeLib.PELIB_IMAGE_DATA_DIRECTORY*) ((int) (_Pos * 8) + *(int*) ((byte*) _Cont + 4));
    }

    internal static unsafe PeLib.PELIB_IMAGE_DATA_DIRECTORY* DataDirectoryAtChecked(std.DataDirectoryTableStruct* _Cont, uint _Pos)
    {
        var x = (uint) *(int*) ((byte*) _Cont + 4);

        if (x == 0 || _Pos >= (uint) ((*(int*) ((byte*) _Cont + 8) - (int) x) >> 3))
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        return (PeLib.PELIB_IMAGE_DATA_DIRECTORY*) ((int) (_Pos * 8) + *(int*) ((byte*) _Cont + 4));
    }

    internal static unsafe void ResizeByteBuffer(std.ByteBufferStruct* _Cont, uint _Newsize)
    {
        ResizeByteBuffer(_Cont, _Newsize, 0);
    }

    internal static unsafe std.SectionHeaderIterator* BeginSectionHeaders(std.SectionTableStruct* _Right, std.SectionHeaderIterator* _Result)
    {
        var _Last = (uint) *(int*) ((byte*) _Right + 4);

        *(int*) _Result = 0;
        if (_Last > (uint) *(int*) ((byte*) _Right + 8))
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) _Result = (int) _Right;
        *(int*) ((byte*) _Result + 4) = (int) _Last;
        return _Result;
    }

    internal static unsafe std.SectionHeaderConstIterator* BeginSectionHeadersConst(std.SectionTableStruct* _Right, std.SectionHeaderConstIterator* _Result)
    {
        var _Last = (uint) *(int*) ((byte*) _Right + 4);

        *(int*) _Result = 0;
        if (_Last > (uint) *(int*) ((byte*) _Right + 8))
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) _Result = (int) _Right;
        *(int*) ((byte*) _Result + 4) = (int) _Last;
        return _Result;
    }

    internal static unsafe std.SectionHeaderIterator* EndSectionHeaders(std.SectionTableStruct* _Left, std.SectionHeaderIterator* _Result)
    {
        var _First = (uint) *(int*) ((byte*) _Left + 8);

        *(int*) _Result = 0;
        // Rejects a table whose first pointer lies past its last pointer. Otherwise the end
        // iterator holds the last pointer.
        if ((uint) *(int*) ((byte*) _Left + 4) > _First)
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) _Result = (int) _Left;
        *(int*) ((byte*) _Result + 4) = (int) _First;
        return _Result;
    }

    internal static unsafe std.SectionHeaderConstIterator* EndSectionHeadersConst(std.SectionTableStruct* _Left, std.SectionHeaderConstIterator* _Result)
    {
        var _First = (uint) *(int*) ((byte*) _Left + 8);

        *(int*) _Result = 0;
        if ((uint) *(int*) ((byte*) _Left + 4) > _First)
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) _Result = (int) _Left;
        *(int*) ((byte*) _Result + 4) = (int) _First;
        return _Result;
    }

    internal static unsafe uint SectionHeaderCount(std.SectionTableStruct* _Cont)
    {
        var x = (uint) *(int*) ((byte*) _Cont + 4);
        int v;

        if (x == 0)
        {
            v = 0;
        }
        else
        {
            // The count is (last - first) / 40. For example, 120 bytes give 3 section headers.
            v = (*(int*) ((byte*) _Cont + 8) - (int) x) / 40;
        }
        return (uint) v;
    }

    internal static unsafe PeLib.PELIB_IMAGE_SECTION_HEADER* SectionHeaderAt(std.SectionTableStruct* _Cont, uint _Pos)
    {
        var x = (uint) *(int*) ((byte*) _Cont + 4);

        if (x == 0 || _Pos >= (uint) ((*(int*) ((byte*) _Cont + 8) - (int) x) / 40))
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        // The header address is first + _Pos * 40.
        return (PeLib.PELIB_IMAGE_SECTION_HEADER*) ((int) (_Pos * 40) + *(int*) ((byte*) _Cont + 4));
    }

    internal static unsafe PeLib.PELIB_IMAGE_SECTION_HEADER* SectionHeaderAtChecked(std.SectionTableStruct* _Cont, uint _Pos)
    {
        var x = (uint) *(int*) ((byte*) _Cont + 4);

        if (x == 0 || _Pos >= (uint) ((*(int*) ((byte*) _Cont + 8) - (int) x) / 40))
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        return (PeLib.PELIB_IMAGE_SECTION_HEADER*) ((int) (_Pos * 40) + *(int*) ((byte*) _Cont + 4));
    }

    /// <summary>
    /// Returns the byte size of the fixed header plus its data directory table. The table's first
    /// and last pointers sit at offsets 128 and 132 of the header.
    /// </summary>
    internal static unsafe uint ComputeDirectoriesSize(PeLib.PELIB_IMAGE_NT_HEADERS* _Cont)
    {
        var x = (uint) *(int*) ((byte*) _Cont + 128);
        int v;

        if (x == 0)
        {
            v = 0;
        }
        else
        {
            v = (*(int*) ((byte*) _Cont + 132) - (int) x) >> 3;
        }
        // Each directory takes 8 bytes after the 120 fixed bytes. For example, 16 directories give
        // 16 * 8 + 120 = 248, and an empty table (null first pointer) gives 120.
        return (uint) (v << 3) + 120;
    }

    internal static unsafe uint SectionHeaderCapacity(std.SectionTableStruct* _Cont)
    {
        var x = (uint) *(int*) ((byte*) _Cont + 4);
        int v;

        if (x == 0)
        {
            v = 0;
        }
        else
        {
            // The capacity counts to the end of storage at offset 12, so it is never below
            // SectionHeaderCount for the same table.
            v = (*(int*) ((byte*) _Cont + 12) - (int) x) / 40;
        }
        return (uint) v;
    }

    internal static unsafe stdext.SectionHeaderCheckedIterator* SectionHeaderIteratorAt(std.SectionTableStruct* _Cont, stdext.SectionHeaderCheckedIterator* _It, PeLib.PELIB_IMAGE_SECTION_HEADER* _Ptr)
    {
        var _Left = (uint) *(int*) ((byte*) _Cont + 4);
        int x;
        uint y;

        if (_Left == 0)
        {
            x = 0;
        }
        else
        {
            // The bound stored in the iterator is the capacity in elements, taken from offset 12
            // (end of storage), not the element count at offset 8. An index between the count and
            // the capacity therefore passes the check below.
            x = (*(int*) ((byte*) _Cont + 12) - (int) _Left) / 40;
        }
        // A _Ptr below the first element gives a negative difference. Cast to uint, that becomes a
        // huge index, so it fails the check against the bound.
        y = (uint) (((int) _Ptr - *(int*) ((byte*) _Cont + 4)) / 40);

        var _ContPtr = *(int*) ((byte*) _Cont + 4);

        *(int*) _It = 0;
        if (y > (uint) x)
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) ((byte*) _It + 4) = _ContPtr;
        *(int*) ((byte*) _It + 12) = x;
        *(int*) ((byte*) _It + 8) = (int) y;
        return _It;
    }

    internal static unsafe std.SectionHeaderIterator* InitSectionHeaderIterator(std.SectionHeaderIterator* _Left, PeLib.PELIB_IMAGE_SECTION_HEADER* _Ptr, std._Container_base* _Pvector)
    {
        *(int*) _Left = 0;
        // The pointer must lie within [first, last] of the container, inclusive of last, so an end
        // position is a valid iterator. A null container is always rejected.
        if (_Pvector == null || (uint) *(int*) ((byte*) _Pvector + 4) > (uint) _Ptr || (uint) _Ptr > (uint) *(int*) ((byte*) _Pvector + 8))
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) _Left = (int) _Pvector;
        *(int*) ((byte*) _Left + 4) = (int) _Ptr;
        return _Left;
    }

    internal static unsafe std.SectionHeaderIterator* AdvanceSectionHeaderIterator(std.SectionHeaderIterator* _Left, int _Off)
    {
        AdvanceSectionHeaderConstIterator((std.SectionHeaderConstIterator*) _Left, _Off);
        return _Left;
    }

    internal static unsafe int SectionHeaderIteratorDistance(std.SectionHeaderIterator* _Left, std.SectionHeaderConstIterator* _Right)
    {
        // Both iterators must belong to the same non-null container; the container word at offset
        // 0 is what is compared.
        if (*(int*) _Left == 0 || *(int*) _Left != *(int*) _Right)
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        // The byte distance is divided by the 40-byte header size. For example, pointers 80 bytes
        // apart give 2.
        return (*(int*) ((byte*) _Left + 4) - *(int*) ((byte*) _Right + 4)) / 40;
    }

    internal static unsafe std.SectionHeaderConstIterator* InitSectionHeaderConstIterator(std.SectionHeaderConstIterator* _Left, PeLib.PELIB_IMAGE_SECTION_HEADER* _Ptr, std._Container_base* _Pvector)
    {
        *(int*) _Left = 0;
        if (_Pvector == null || (uint) *(int*) ((byte*) _Pvector + 4) > (uint) _Ptr || (uint) _Ptr > (uint) *(int*) ((byte*) _Pvector + 8))
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) _Left = (int) _Pvector;
        *(int*) ((byte*) _Left + 4) = (int) _Ptr;
        return _Left;
    }

    internal static unsafe std.DataDirectoryIterator* InitDataDirectoryIterator(std.DataDirectoryIterator* _Left, PeLib.PELIB_IMAGE_DATA_DIRECTORY* _Ptr, std._Container_base* _Pvector)
    {
        *(int*) _Left = 0;
        if (_Pvector == null || (uint) *(int*) ((byte*) _Pvector + 4) > (uint) _Ptr || (uint) _Ptr > (uint) *(int*) ((byte*) _Pvector + 8))
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) _Left = (int) _Pvector;
        *(int*) ((byte*) _Left + 4) = (int) _Ptr;
        return _Left;
    }

    internal static unsafe std.DataDirectoryIterator* AdvanceDataDirectoryIterator(std.DataDirectoryIterator* _Left, int _Off)
    {
        AdvanceDataDirectoryConstIterator((std.DataDirectoryConstIterator*) _Left, _Off);
        return _Left;
    }

    internal static unsafe int DataDirectoryIteratorDistance(std.DataDirectoryIterator* _Left, std.DataDirectoryConstIterator* _Right)
    {
        if (*(int*) _Left == 0 || *(int*) _Left != *(int*) _Right)
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        // The shift by 3 divides by the 8-byte directory size. For example, 80 bytes apart gives
        // 10 entries.
        return (*(int*) ((byte*) _Left + 4) - *(int*) ((byte*) _Right + 4)) >> 3;
    }

    internal static unsafe PeLib.PELIB_IMAGE_SECTION_HEADER* DereferenceSectionHeaderIterator(stdext.SectionHeaderCheckedIterator* _It)
    {
        // Address = base at offset 4 + index at offset 8 * 40. The index is not checked again
        // here.
        return (PeLib.PELIB_IMAGE_SECTION_HEADER*) (*(int*) ((byte*) _It + 8) * 40 + *(int*) ((byte*) _It + 4));
    }

    /// <summary>
    /// Only the container word at offset 0 is cleared; other fields are left as they were.
    /// </summary>
    internal static unsafe std.IteratorState* ResetIteratorState(std.IteratorState* _Left)
    {
        *(int*) _Left = 0;
        return _Left;
    }

    internal static unsafe uint DataDirectoryCapacity(std.DataDirectoryTableStruct* _Cont)
    {
        var x = (uint) *(int*) ((byte*) _Cont + 4);
        int v;

        if (x == 0)
        {
            v = 0;
        }
        else
        {
            v = (*(int*) ((byte*) _Cont + 12) - (int) x) >> 3;
        }
        return (uint) v;
    }

    internal static unsafe stdext.DataDirectoryCheckedIterator* DataDirectoryIteratorAt(std.DataDirectoryTableStruct* _Cont, stdext.DataDirectoryCheckedIterator* _It, PeLib.PELIB_IMAGE_DATA_DIRECTORY* _Ptr)
    {
        var _Left = (uint) *(int*) ((byte*) _Cont + 4);
        int x;
        uint y;

        if (_Left == 0)
        {
            x = 0;
        }
        else
        {
            x = (*(int*) ((byte*) _Cont + 12) - (int) _Left) >> 3;
        }
        // Same rule as for section headers, with an 8-byte stride: a _Ptr below the first entry
        // wraps to a huge index and is rejected.
        y = (uint) (((int) _Ptr - *(int*) ((byte*) _Cont + 4)) >> 3);

        var _ContPtr = *(int*) ((byte*) _Cont + 4);

        *(int*) _It = 0;
        if (y > (uint) x)
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) ((byte*) _It + 4) = _ContPtr;
        *(int*) ((byte*) _It + 12) = x;
        *(int*) ((byte*) _It + 8) = (int) y;
        return _It;
    }

    internal static unsafe std.ByteBufferIterator* BeginByteBuffer(std.ByteBufferStruct* _Right, std.ByteBufferIterator* _Result)
    {
        var _Last = (uint) *(int*) ((byte*) _Right + 4);

        *(int*) _Result = 0;
        if (_Last > (uint) *(int*) ((byte*) _Right + 8))
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) _Result = (int) _Right;
        *(int*) ((byte*) _Result + 4) = (int) _Last;
        return _Result;
    }

    internal static unsafe std.ByteBufferIterator* EndByteBuffer(std.ByteBufferStruct* _Left, std.ByteBufferIterator* _Result)
    {
        var _First = (uint) *(int*) ((byte*) _Left + 8);

        *(int*) _Result = 0;
        if ((uint) *(int*) ((byte*) _Left + 4) > _First)
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) _Result = (int) _Left;
        *(int*) ((byte*) _Result + 4) = (int) _First;
        return _Result;
    }

    internal static unsafe stdext.PointerRange* ByteBufferIteratorAt(std.ByteBufferStruct* _Cont, stdext.PointerRange* _It, byte* _Ptr)
    {
        var _Left = (uint) *(int*) ((byte*) _Cont + 4);
        int x;
        int _First;
        byte* y;

        if (_Left == 0)
        {
            x = 0;
        }
        else
        {
            x = *(int*) ((byte*) _Cont + 12) - (int) _Left;
        }
        _First = *(int*) ((byte*) _Cont + 4);
        // Bytes need no stride division, so the offset from the first byte is the index itself.
        y = (byte*) ((int) _Ptr - _First);

        var _ContPtr = _First;

        *(int*) _It = 0;
        if ((uint) y > (uint) x)
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) ((byte*) _It + 4) = _ContPtr;
        *(int*) ((byte*) _It + 12) = x;
        *(int*) ((byte*) _It + 8) = (int) y;
        return _It;
    }

    internal static unsafe int SectionHeaderConstIteratorDistance(std.SectionHeaderConstIterator* _Left, std.SectionHeaderConstIterator* _Right)
    {
        if (*(int*) _Left == 0 || *(int*) _Left != *(int*) _Right)
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        return (*(int*) ((byte*) _Left + 4) - *(int*) ((byte*) _Right + 4)) / 40;
    }

    internal static unsafe std.DataDirectoryConstIterator* InitDataDirectoryConstIterator(std.DataDirectoryConstIterator* _Left, PeLib.PELIB_IMAGE_DATA_DIRECTORY* _Ptr, std._Container_base* _Pvector)
    {
        *(int*) _Left = 0;
        if (_Pvector == null || (uint) *(int*) ((byte*) _Pvector + 4) > (uint) _Ptr || (uint) _Ptr > (uint) *(int*) ((byte*) _Pvector + 8))
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) _Left = (int) _Pvector;
        *(int*) ((byte*) _Left + 4) = (int) _Ptr;
        return _Left;
    }

    internal static unsafe int DataDirectoryConstIteratorDistance(std.DataDirectoryConstIterator* _Left, std.DataDirectoryConstIterator* _Right)
    {
        if (*(int*) _Left == 0 || *(int*) _Left != *(int*) _Right)
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        return (*(int*) ((byte*) _Left + 4) - *(int*) ((byte*) _Right + 4)) >> 3;
    }

    internal static unsafe stdext.SectionHeaderCheckedIterator* MakeSectionHeaderIteratorRange(stdext.SectionHeaderCheckedIterator* _It, PeLib.PELIB_IMAGE_SECTION_HEADER* _Cont, uint _S, uint _Index)
    {
        *(int*) _It = 0;
        // An index equal to the size is allowed and marks one past the last element. Only a larger
        // index is rejected.
        if (_Index > _S)
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) ((byte*) _It + 4) = (int) _Cont;
        *(int*) ((byte*) _It + 12) = (int) _S;
        *(int*) ((byte*) _It + 8) = (int) _Index;
        return _It;
    }

    internal static unsafe stdext.DataDirectoryCheckedIterator* MakeDataDirectoryIteratorRange(stdext.DataDirectoryCheckedIterator* _It, PeLib.PELIB_IMAGE_DATA_DIRECTORY* _Cont, uint _S, uint _Index)
    {
        *(int*) _It = 0;
        if (_Index > _S)
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) ((byte*) _It + 4) = (int) _Cont;
        *(int*) ((byte*) _It + 12) = (int) _S;
        *(int*) ((byte*) _It + 8) = (int) _Index;
        return _It;
    }

    internal static unsafe PeLib.PELIB_IMAGE_DATA_DIRECTORY* DereferenceDataDirectoryIterator(stdext.DataDirectoryCheckedIterator* _It)
    {
        // Address = base + index * 8, with no bounds check at this step.
        return (PeLib.PELIB_IMAGE_DATA_DIRECTORY*) (*(int*) ((byte*) _It + 8) * 8 + *(int*) ((byte*) _It + 4));
    }

    internal static unsafe byte* DereferenceByteIterator(stdext.PointerRange* _It)
    {
        return (byte*) (*(int*) ((byte*) _It + 8) + *(int*) ((byte*) _It + 4));
    }

    internal static unsafe std.ExportIterator* ResetExportIterator(std.ExportIterator* _Left)
    {
        *(int*) _Left = 0;
        return _Left;
    }

    internal static unsafe std.ImportIterator* ResetImportIterator(std.ImportIterator* _Left)
    {
        *(int*) _Left = 0;
        return _Left;
    }

    internal static unsafe std.RelocationIterator* ResetRelocationIterator(std.RelocationIterator* _Left)
    {
        *(int*) _Left = 0;
        return _Left;
    }

    internal static unsafe uint ByteBufferCapacity(std.ByteBufferStruct* _Cont)
    {
        var x = (uint) *(int*) ((byte*) _Cont + 4);
        int v;

        if (x == 0)
        {
            v = 0;
        }
        else
        {
            // For bytes, capacity is the raw byte span from first to end of storage.
            v = *(int*) ((byte*) _Cont + 12) - (int) x;
        }
        return (uint) v;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SectionHeaderConstIteratorNotEqual(std.SectionHeaderConstIterator* _Left, std.SectionHeaderConstIterator* _Right)
    {
        if (*(int*) _Left == 0 || *(int*) _Left != *(int*) _Right)
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        return *(int*) ((byte*) _Left + 4) != *(int*) ((byte*) _Right + 4);
    }

    internal static unsafe stdext.PointerRange* MakeByteIteratorRange(stdext.PointerRange* _It, byte* _Cont, uint _S, uint _Index)
    {
        *(int*) _It = 0;
        if (_Index > _S)
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) ((byte*) _It + 4) = (int) _Cont;
        *(int*) ((byte*) _It + 12) = (int) _S;
        *(int*) ((byte*) _It + 8) = (int) _Index;
        return _It;
    }

    internal static unsafe std.ByteBufferIterator* InitByteBufferIterator(std.ByteBufferIterator* _Left, byte* _Ptr, std._Container_base* _Pvector)
    {
        *(int*) _Left = 0;
        if (_Pvector == null || (uint) *(int*) ((byte*) _Pvector + 4) > (uint) _Ptr || (uint) _Ptr > (uint) *(int*) ((byte*) _Pvector + 8))
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) _Left = (int) _Pvector;
        *(int*) ((byte*) _Left + 4) = (int) _Ptr;
        return _Left;
    }

    internal static unsafe std.ByteBufferIterator* AdvanceByteBufferIterator(std.ByteBufferIterator* _Left, int _Off)
    {
        AdvanceStreamIterator((std.StreamIterator*) _Left, _Off);
        return _Left;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StreamIteratorNotEqual(std.StreamIterator* _Left, std.StreamIterator* _Right)
    {
        if (*(int*) _Left == 0 || *(int*) _Left != *(int*) _Right)
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        return *(int*) ((byte*) _Left + 4) != *(int*) ((byte*) _Right + 4);
    }

    internal static unsafe std.ResourceIterator* ResetResourceIterator(std.ResourceIterator* _Left)
    {
        *(int*) _Left = 0;
        return _Left;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool SectionHeaderConstIteratorEqual(std.SectionHeaderConstIterator* _Left, std.SectionHeaderConstIterator* _Right)
    {
        if (*(int*) _Left == 0 || *(int*) _Left != *(int*) _Right)
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        return *(int*) ((byte*) _Left + 4) == *(int*) ((byte*) _Right + 4);
    }

    internal static unsafe stdext.SectionHeaderCheckedIterator* AdvanceSectionHeaderIteratorBy(stdext.SectionHeaderCheckedIterator* _It, int _Off)
    {
        // The sum is compared as uint, so moving before index 0 also fails. For example, index 2
        // with _Off = -3 gives -1, read as 0xFFFFFFFF, which is above any bound.
        if ((uint) (_Off + *(int*) ((byte*) _It + 8)) > (uint) *(int*) ((byte*) _It + 12))
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) ((byte*) _It + 8) += _Off;
        return _It;
    }

    internal static unsafe stdext.DataDirectoryCheckedIterator* AdvanceDataDirectoryIteratorBy(stdext.DataDirectoryCheckedIterator* _It, int _Off)
    {
        if ((uint) (_Off + *(int*) ((byte*) _It + 8)) > (uint) *(int*) ((byte*) _It + 12))
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) ((byte*) _It + 8) += _Off;
        return _It;
    }

    internal static unsafe stdext.PointerRange* AdvanceByteIteratorBy(stdext.PointerRange* _It, int _Off)
    {
        if ((uint) (_Off + *(int*) ((byte*) _It + 8)) > (uint) *(int*) ((byte*) _It + 12))
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) ((byte*) _It + 8) += _Off;
        return _It;
    }

    internal static unsafe std.StreamIterator* InitStreamIterator(std.StreamIterator* _Left, byte* _Ptr, std._Container_base* _Pvector)
    {
        *(int*) _Left = 0;
        if (_Pvector == null || (uint) *(int*) ((byte*) _Pvector + 4) > (uint) _Ptr || (uint) _Ptr > (uint) *(int*) ((byte*) _Pvector + 8))
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) _Left = (int) _Pvector;
        *(int*) ((byte*) _Left + 4) = (int) _Ptr;
        return _Left;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool StreamIteratorEqual(std.StreamIterator* _Left, std.StreamIterator* _Right)
    {
        if (*(int*) _Left == 0 || *(int*) _Left != *(int*) _Right)
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        return *(int*) ((byte*) _Left + 4) == *(int*) ((byte*) _Right + 4);
    }

    internal static unsafe std.DebugIterator* ResetDebugIterator(std.DebugIterator* _Left)
    {
        *(int*) _Left = 0;
        return _Left;
    }

    /// <summary>
    /// Fills the fixed part of the extended header from the input buffer, one field at a time in
    /// rising offset order. Each call's pointer type sets the width taken: uint for 4-byte fields,
    /// ushort for 2-byte fields, byte for the two single bytes.
    /// </summary>
    internal static unsafe void ReadNtHeaders(PeLib.PeHeaderStruct* e, PeLib.InputBuffer* ibBuffer, PeLib.PELIB_IMAGE_NT_HEADERS* header)
    {
        var p = (byte*) header;

        ReadUInt32(ibBuffer, (uint*) p);
        ReadUInt16(ibBuffer, (ushort*) (p + 4));
        ReadUInt16(ibBuffer, (ushort*) (p + 6));
        ReadUInt32(ibBuffer, (uint*) (p + 8));
        ReadUInt32(ibBuffer, (uint*) (p + 12));
        ReadUInt32(ibBuffer, (uint*) (p + 16));
        ReadUInt16(ibBuffer, (ushort*) (p + 20));
        ReadUInt16(ibBuffer, (ushort*) (p + 22));
        ReadUInt16(ibBuffer, (ushort*) (p + 24));
        ReadByte(ibBuffer, p + 26);
        ReadByte(ibBuffer, p + 27);
        ReadUInt32(ibBuffer, (uint*) (p + 28));
        ReadUInt32(ibBuffer, (uint*) (p + 32));
        ReadUInt32(ibBuffer, (uint*) (p + 36));
        ReadUInt32(ibBuffer, (uint*) (p + 40));
        ReadUInt32(ibBuffer, (uint*) (p + 44));
        // Offset 48 is not read by this method; ReadBaseOfData is called at this point in the
        // sequence instead. Fields from offset 52 on are read only after it returns, so any
        // reordering must keep this call between offsets 44 and 52.
        ReadBaseOfData(e, ibBuffer, header);
        ReadUInt32(ibBuffer, (uint*) (p + 52));
        ReadUInt32(ibBuffer, (uint*) (p + 56));
        ReadUInt32(ibBuffer, (uint*) (p + 60));
        ReadUInt16(ibBuffer, (ushort*) (p + 64));
        ReadUInt16(ibBuffer, (ushort*) (p + 66));
        ReadUInt16(ibBuffer, (ushort*) (p + 68));
        ReadUInt16(ibBuffer, (ushort*) (p + 70));
        ReadUInt16(ibBuffer, (ushort*) (p + 72));
        ReadUInt16(ibBuffer, (ushort*) (p + 74));
        ReadUInt32(ibBuffer, (uint*) (p + 76));
        ReadUInt32(ibBuffer, (uint*) (p + 80));
        ReadUInt32(ibBuffer, (uint*) (p + 84));
        ReadUInt32(ibBuffer, (uint*) (p + 88));
        ReadUInt16(ibBuffer, (ushort*) (p + 92));
        ReadUInt16(ibBuffer, (ushort*) (p + 94));
        ReadUInt32(ibBuffer, (uint*) (p + 96));
        ReadUInt32(ibBuffer, (uint*) (p + 100));
        ReadUInt32(ibBuffer, (uint*) (p + 104));
        ReadUInt32(ibBuffer, (uint*) (p + 108));
        ReadUInt32(ibBuffer, (uint*) (p + 112));
        // This last 4-byte field ends at offset 120, which is the fixed size that
        // ComputeDirectoriesSize adds the directory bytes to.
        ReadUInt32(ibBuffer, (uint*) (p + 116));
    }

    internal static unsafe uint* SelectLargerPointer(uint* _Left, uint* _Right)
    {
        // Returns _Right only when its value is strictly larger, so on ties _Left is returned.
        return *_Left < *_Right ? _Right : _Left;
    }

    internal static unsafe std.ByteBufferStruct* AssignByteRange(std.ByteBufferStruct* _Left, byte* _First, byte* _Last)
    {
        AssignByteRangeTagged(_Left, _First, _Last, default);
        return _Left;
    }

    internal static unsafe void ReplaceByteRange(std.ByteBufferStruct* _Left, byte* _First, byte* _Last)
    {
        ReplaceByteRangeTagged(_Left, _First, _Last, default);
    }

    /// <summary>
    /// The arguments are not read. Only the returned tag type matters, as it selects the overload
    /// for these element types.
    /// </summary>
    internal static unsafe std._Nonscalar_ptr_iterator_tag DataDirectoryIteratorTag(PeLib.PELIB_IMAGE_DATA_DIRECTORY** _Iter1, PeLib.PELIB_IMAGE_DATA_DIRECTORY** __unnamed001)
    {
        return default;
    }

    internal static unsafe void DestroyDataDirectoryRangeTagged(PeLib.PELIB_IMAGE_DATA_DIRECTORY* _First, PeLib.PELIB_IMAGE_DATA_DIRECTORY* _Last, std.NodeLink* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag ExportFunctionIteratorTag(PeLib.PELIB_EXP_FUNC_INFORMATION** _Iter1, PeLib.PELIB_EXP_FUNC_INFORMATION** __unnamed001)
    {
        return default;
    }

    internal static unsafe void DestroyExportFunctionRangeTagged(PeLib.PELIB_EXP_FUNC_INFORMATION* _First, PeLib.PELIB_EXP_FUNC_INFORMATION* _Last, std.RefCountToken* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        // The same walk as DestroyExportFunctionRange.
        while (_First != _Last)
        {
            DisposeString((std.ManagedBuffer*) ((byte*) _First + 12));
            _First = (PeLib.PELIB_EXP_FUNC_INFORMATION*) ((byte*) _First + 40);
        }
    }

    internal static unsafe std._Scalar_ptr_iterator_tag BytePointerIteratorTag(byte** _Iter1, byte** __unnamed001)
    {
        return default;
    }

    internal static unsafe void DestroyByteRangeTagged(byte* _First, byte* _Last, std.StreamMarker* _Al, std._Scalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag SectionHeaderIteratorTag(PeLib.PELIB_IMAGE_SECTION_HEADER** _Iter1, PeLib.PELIB_IMAGE_SECTION_HEADER** __unnamed001)
    {
        return default;
    }

    internal static unsafe void DestroySectionHeaderRangeTagged(PeLib.PELIB_IMAGE_SECTION_HEADER* _First, PeLib.PELIB_IMAGE_SECTION_HEADER* _Last, std.OffsetRange* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag ExportEntryIteratorTag(PeLib.ExportEntry** _Iter1, PeLib.ExportEntry** __unnamed001)
    {
        return default;
    }

    internal static unsafe void DestroyExportEntryRangeTagged(PeLib.ExportEntry* _First, PeLib.ExportEntry* _Last, std.SortKey* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        while (_First != _Last)
        {
            DestroyExportEntry(_Al, _First);
            _First = (PeLib.ExportEntry*) ((byte*) _First + 80);
        }
    }

    internal static unsafe std._Nonscalar_ptr_iterator_tag ImportEntryIteratorTag(PeLib.ImportEntry** _Iter1, PeLib.ImportEntry** __unnamed001)
    {
        return default;
    }

    internal static unsafe void DestroyImportEntryRangeTagged(PeLib.ImportEntry* _First, PeLib.ImportEntry* _Last, std.BitMask* _Al, std._Nonscalar_ptr_iterator_tag __unnamed003)
    {
        while (_First != _Last)
        {
            DestroyImportEntry(_Al, _First);
            _First = (PeLib.ImportEntry*) ((byte*) _First + 80);
        }
    }

    internal static unsafe std.DataDirectoryIterator* CopyDataDirectoryRange(std.DataDirectoryIterator* _Result, PeLib.PELIB_IMAGE_DATA_DIRECTORY* _First, PeLib.PELIB_IMAGE_DATA_DIRECTORY* _Last, std.DataDirectoryIterator _Dest)
    {
        CopyDataDirectoryRangeTagged(_Result, _First, _Last, _Dest, default, default);
        return _Result;
    }

    internal static unsafe void ReadUInt32(PeLib.InputBuffer* ibBuffer, uint* value)
    {
        *value = *(uint*) (ibBuffer->Data + ibBuffer->Position);
        ibBuffer->Position += 4;
    }

    internal static unsafe void ReadUInt16(PeLib.InputBuffer* ibBuffer, ushort* value)
    {
        *value = *(ushort*) (ibBuffer->Data + ibBuffer->Position);
        ibBuffer->Position += 2;
    }

    internal static unsafe void ReadByte(PeLib.InputBuffer* ibBuffer, byte* value)
    {
        *value = ibBuffer->Data[ibBuffer->Position];
        ibBuffer->Position += 1;
    }

    /// <summary>
    /// Resizes a byte table to _Newsize bytes; the bytes added take the value _Val.
    /// </summary>
    internal static unsafe void ResizeByteBuffer(std.ByteBufferStruct* _Cont, uint _Newsize, byte _Val)
    {
        uint count = TableCount(_Cont, 1);

        if (_Newsize > ByteBufferCapacity(_Cont))
        {
            var storage = (byte*) @new(_Newsize);

            Buffer.MemoryCopy((void*) *(int*) ((byte*) _Cont + 4), storage, count, count);
            delete((void*) *(int*) ((byte*) _Cont + 4));
            *(int*) ((byte*) _Cont + 4) = (int) storage;
            *(int*) ((byte*) _Cont + 12) = (int) (storage + _Newsize);
        }
        var first = (byte*) *(int*) ((byte*) _Cont + 4);

        for (uint i = count; i < _Newsize; i++)
        {
            first[i] = _Val;
        }
        *(int*) ((byte*) _Cont + 8) = (int) (first + _Newsize);
    }

    internal static unsafe void AdvanceSectionHeaderConstIterator(std.SectionHeaderConstIterator* _Left, int _Off)
    {
        AdvanceIterator(_Left, _Off, 40);
    }

    internal static unsafe void AdvanceDataDirectoryConstIterator(std.DataDirectoryConstIterator* _Left, int _Off)
    {
        AdvanceIterator(_Left, _Off, 8);
    }

    internal static unsafe void AdvanceStreamIterator(std.StreamIterator* _Left, int _Off)
    {
        AdvanceIterator(_Left, _Off, 1);
    }

    /// <summary>
    /// Destroys an entry: its name string at +20 and its two tables at +48 and +64. Import
    /// entries have the same layout.
    /// </summary>
    internal static unsafe void DestroyExportEntry(std.SortKey* _Al, PeLib.ExportEntry* _Ptr)
    {
        DisposeString((std.ManagedBuffer*) ((byte*) _Ptr + 20));
        FreeTable((byte*) _Ptr + 48);
        FreeTable((byte*) _Ptr + 64);
    }

    internal static unsafe void DestroyImportEntry(std.BitMask* _Al, PeLib.ImportEntry* _Ptr)
    {
        DestroyExportEntry(null, (PeLib.ExportEntry*) _Ptr);
    }

    internal static unsafe void AssignByteRangeTagged(std.ByteBufferStruct* _Left, byte* _First, byte* _Last, std.input_iterator_tag _Cat)
    {
        var count = (uint) (_Last - _First);

        ResizeByteBuffer(_Left, 0, 0);
        ResizeByteBuffer(_Left, count, 0);
        Buffer.MemoryCopy(_First, (void*) *(int*) ((byte*) _Left + 4), count, count);
    }

    internal static unsafe void ReplaceByteRangeTagged(std.ByteBufferStruct* _Left, byte* _First, byte* _Last, std.input_iterator_tag _Cat)
    {
        AssignByteRangeTagged(_Left, _First, _Last, _Cat);
    }

    /// <summary>
    /// Copies the directories from _First to _Last to _Dest, and gives the iterator past the last
    /// one copied.
    /// </summary>
    internal static unsafe void CopyDataDirectoryRangeTagged(std.DataDirectoryIterator* _Result, PeLib.PELIB_IMAGE_DATA_DIRECTORY* _First, PeLib.PELIB_IMAGE_DATA_DIRECTORY* _Last, std.DataDirectoryIterator _Dest, std._Nonscalar_ptr_iterator_tag _Ptr_cat0, std._Range_checked_iterator_tag _Checked_cat0)
    {
        var bytes = (long) ((byte*) _Last - (byte*) _First);

        *_Result = _Dest;
        AdvanceIterator(_Result, (int) (bytes >> 3), 8);
        Buffer.MemoryCopy(_First, (void*) *(int*) ((byte*) &_Dest + 4), bytes, bytes);
    }

    /// <summary>
    /// Moves an iterator (+0 its table, +4 its element) by _Off entries of the given size; it must
    /// stay within the table's entries or just past the last.
    /// </summary>
    static unsafe void AdvanceIterator(void* _Left, int _Off, int size)
    {
        var table = (byte*) *(int*) _Left;
        var position = *(int*) ((byte*) _Left + 4) + _Off * size;

        if (table == null || position < *(int*) (table + 4) || position > *(int*) (table + 8))
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        *(int*) ((byte*) _Left + 4) = position;
    }

    internal static unsafe void Zero(void* block, uint size)
    {
        for (uint i = 0; i < size; i++)
        {
            ((byte*) block)[i] = 0;
        }
    }

    internal static unsafe int CheckIndex(uint index, uint count)
    {
        if (index >= count)
        {
            _invalid_parameter(null, null, null, 0, 0);
        }
        return (int) index;
    }

    /// <summary>
    /// The tables below are laid out as SectionTableStruct: +4 first, +8 last, +12 end of storage.
    /// </summary>
    internal static unsafe uint TableCount(void* table, uint size)
    {
        return (uint) (*(int*) ((byte*) table + 8) - *(int*) ((byte*) table + 4)) / size;
    }

    internal static unsafe byte* TableEntry(void* table, uint index, uint size)
    {
        return (byte*) *(int*) ((byte*) table + 4) + CheckIndex(index, TableCount(table, size)) * size;
    }

    internal static unsafe void FreeTable(void* table)
    {
        delete((void*) *(int*) ((byte*) table + 4));
        Zero((byte*) table + 4, 12);
    }

    /// <summary>
    /// Replaces what a table holds by count zeroed entries, and returns the first.
    /// </summary>
    internal static unsafe byte* ResizeTable(void* table, uint count, uint size)
    {
        FreeTable(table);
        var first = (byte*) @new(count * size);

        Zero(first, count * size);
        *(int*) ((byte*) table + 4) = (int) first;
        *(int*) ((byte*) table + 8) = *(int*) ((byte*) table + 12) = (int) (first + count * size);
        return first;
    }

    internal static unsafe void InsertTableEntry(void* table, uint position, uint size)
    {
        uint count = TableCount(table, size);

        CheckIndex(position, count + 1);
        var old = (byte*) *(int*) ((byte*) table + 4);
        *(int*) ((byte*) table + 4) = 0;
        var first = ResizeTable(table, count + 1, size);

        Buffer.MemoryCopy(old, first, position * size, position * size);
        Buffer.MemoryCopy(old + position * size, first + (position + 1) * size, (count - position) * size, (count - position) * size);
        delete(old);
    }

    internal static unsafe void EraseTableEntry(void* table, uint position, uint size)
    {
        var entry = TableEntry(table, position, size);
        var last = (byte*) *(int*) ((byte*) table + 8);

        Buffer.MemoryCopy(entry + size, entry, last - entry - size, last - entry - size);
        *(int*) ((byte*) table + 8) -= (int) size;
    }

    internal static unsafe PeLib.PELIB_IMAGE_SECTION_HEADER* Section(PeLib.PeHeaderStruct* e, uint number)
    {
        return SectionHeaderAt((std.SectionTableStruct*) ((byte*) e + 4), number);
    }

    internal static unsafe uint SectionCount(PeLib.PeHeaderStruct* e)
    {
        return SectionHeaderCount((std.SectionTableStruct*) ((byte*) e + 4));
    }

    internal static unsafe uint GetVirtualSize(PeLib.PeHeaderStruct* e, ushort number) { return Section(e, number)->VirtualSize; }
    internal static unsafe uint GetVirtualAddress(PeLib.PeHeaderStruct* e, ushort number) { return Section(e, number)->VirtualAddress; }
    internal static unsafe uint GetSizeOfRawData(PeLib.PeHeaderStruct* e, ushort number) { return Section(e, number)->SizeOfRawData; }
    internal static unsafe uint GetPointerToRawData(PeLib.PeHeaderStruct* e, ushort number) { return Section(e, number)->PointerToRawData; }
    internal static unsafe uint GetPointerToRelocations(PeLib.PeHeaderStruct* e, ushort number) { return Section(e, number)->PointerToRelocations; }
    internal static unsafe uint GetPointerToLinenumbers(PeLib.PeHeaderStruct* e, ushort number) { return Section(e, number)->PointerToLinenumbers; }
    internal static unsafe ushort GetNumberOfRelocations(PeLib.PeHeaderStruct* e, ushort number) { return Section(e, number)->NumberOfRelocations; }
    internal static unsafe ushort GetNumberOfLinenumbers(PeLib.PeHeaderStruct* e, ushort number) { return Section(e, number)->NumberOfLinenumbers; }
    internal static unsafe uint GetCharacteristics(PeLib.PeHeaderStruct* e, ushort number) { return Section(e, number)->Characteristics; }
    internal static unsafe void SetVirtualSize(PeLib.PeHeaderStruct* e, ushort number, uint value) { Section(e, number)->VirtualSize = value; }
    internal static unsafe void SetVirtualAddress(PeLib.PeHeaderStruct* e, ushort number, uint value) { Section(e, number)->VirtualAddress = value; }
    internal static unsafe void SetSizeOfRawData(PeLib.PeHeaderStruct* e, ushort number, uint value) { Section(e, number)->SizeOfRawData = value; }
    internal static unsafe void SetPointerToRawData(PeLib.PeHeaderStruct* e, ushort number, uint value) { Section(e, number)->PointerToRawData = value; }
    internal static unsafe void SetPointerToRelocations(PeLib.PeHeaderStruct* e, ushort number, uint value) { Section(e, number)->PointerToRelocations = value; }
    internal static unsafe void SetPointerToLinenumbers(PeLib.PeHeaderStruct* e, ushort number, uint value) { Section(e, number)->PointerToLinenumbers = value; }
    internal static unsafe void SetNumberOfRelocations(PeLib.PeHeaderStruct* e, ushort number, uint value) { Section(e, number)->NumberOfRelocations = (ushort) value; }
    internal static unsafe void SetNumberOfLinenumbers(PeLib.PeHeaderStruct* e, ushort number, uint value) { Section(e, number)->NumberOfLinenumbers = (ushort) value; }
    internal static unsafe void SetCharacteristics(PeLib.PeHeaderStruct* e, ushort number, uint value) { Section(e, number)->Characteristics = value; }

    internal static unsafe void RemoveSection(PeLib.PeHeaderStruct* e, uint position)
    {
        EraseTableEntry((byte*) e + 4, position, 40);
    }

    internal static unsafe void EnlargeLastSection(PeLib.PeHeaderStruct* e, uint size)
    {
        var last = Section(e, SectionCount(e) - 1);

        last->SizeOfRawData += size;
        last->VirtualSize += size;
    }

    internal static uint AlignUp(uint value, uint alignment)
    {
        return alignment == 0 ? value : (value + alignment - 1) / alignment * alignment;
    }

    /// <summary>
    /// The bytes of a section in memory: its virtual size, or its raw size where that is 0.
    /// </summary>
    static unsafe uint MappedSize(PeLib.PELIB_IMAGE_SECTION_HEADER* section)
    {
        return section->VirtualSize != 0 ? section->VirtualSize : section->SizeOfRawData;
    }

    internal static unsafe uint CalcSizeOfImage(PeLib.PeHeaderStruct* e)
    {
        var header = (PeLib.PeHeader32*) e;
        uint end = header->_SizeOfHeaders;

        for (uint i = 0; i < SectionCount(e); i++)
        {
            end = Math.Max(end, Section(e, i)->VirtualAddress + MappedSize(Section(e, i)));
        }
        return AlignUp(end, header->_SectionAlignment);
    }

    /// <summary>
    /// The RVA at which a section added after the others would start.
    /// </summary>
    internal static unsafe uint CalcRva(PeLib.PeHeaderStruct* e)
    {
        return CalcSizeOfImage(e);
    }

    /// <summary>
    /// The file offset at which the raw data of a section added after the others would start.
    /// </summary>
    internal static unsafe uint CalcOffset(PeLib.PeHeaderStruct* e)
    {
        var header = (PeLib.PeHeader32*) e;
        uint end = header->_SizeOfHeaders;

        for (uint i = 0; i < SectionCount(e); i++)
        {
            end = Math.Max(end, Section(e, i)->PointerToRawData + Section(e, i)->SizeOfRawData);
        }
        return AlignUp(end, header->_FileAlignment);
    }

    /// <summary>
    /// The first file offset that holds section data; everything before it is the headers, whose
    /// offsets and RVAs are the same.
    /// </summary>
    internal static unsafe uint CalcStartOfCode(PeLib.PeHeaderStruct* e)
    {
        uint start = uint.MaxValue;

        for (uint i = 0; i < SectionCount(e); i++)
        {
            if (Section(e, i)->SizeOfRawData != 0)
            {
                start = Math.Min(start, Section(e, i)->PointerToRawData);
            }
        }
        return start != uint.MaxValue ? start : ((PeLib.PeHeader32*) e)->_SizeOfHeaders;
    }

    /// <summary>
    /// The bytes between the end of the section table and the first section's data.
    /// </summary>
    internal static unsafe uint CalcSpaceAfterHeader(PeLib.PeHeaderStruct* e)
    {
        return CalcStartOfCode(e) - (((PeLib.PeHeader32*) e)->_Offset + ComputeDirectoriesSize((PeLib.PELIB_IMAGE_NT_HEADERS*) ((byte*) e + 20)) + SectionCount(e) * 40);
    }

    internal static unsafe ushort GetSectionWithOffset(PeLib.PeHeaderStruct* e, uint offset)
    {
        for (uint i = 0; i < SectionCount(e); i++)
        {
            if (offset >= Section(e, i)->PointerToRawData && offset - Section(e, i)->PointerToRawData < Section(e, i)->SizeOfRawData)
            {
                return (ushort) i;
            }
        }
        return ushort.MaxValue;
    }

    internal static unsafe ushort GetSectionWithRva(PeLib.PeHeaderStruct* e, uint rva)
    {
        for (uint i = 0; i < SectionCount(e); i++)
        {
            if (rva >= Section(e, i)->VirtualAddress && rva - Section(e, i)->VirtualAddress < MappedSize(Section(e, i)))
            {
                return (ushort) i;
            }
        }
        return ushort.MaxValue;
    }

    /// <summary>
    /// uint.MaxValue where no section holds the RVA.
    /// </summary>
    internal static unsafe uint RvaToOffset(PeLib.PeHeaderStruct* e, uint rva)
    {
        if (rva < CalcStartOfCode(e))
        {
            return rva;
        }
        ushort number = GetSectionWithRva(e, rva);

        return number == ushort.MaxValue ? uint.MaxValue : Section(e, number)->PointerToRawData + (rva - Section(e, number)->VirtualAddress);
    }

    /// <summary>
    /// uint.MaxValue where no section holds the offset.
    /// </summary>
    internal static unsafe uint OffsetToVa(PeLib.PeHeaderStruct* e, uint offset)
    {
        if (offset < CalcStartOfCode(e))
        {
            return ((PeLib.PeHeader32*) e)->_ImageBase + offset;
        }
        ushort number = GetSectionWithOffset(e, offset);

        return number == ushort.MaxValue ? uint.MaxValue : ((PeLib.PeHeader32*) e)->_ImageBase + Section(e, number)->VirtualAddress + (offset - Section(e, number)->PointerToRawData);
    }

    internal static unsafe void AddDataDirectory(PeLib.PeHeaderStruct* e, uint position)
    {
        InsertTableEntry((byte*) e + 144, position, 8);
    }

    internal static unsafe void RemoveDataDirectory(PeLib.PeHeaderStruct* e, uint position)
    {
        EraseTableEntry((byte*) e + 144, position, 8);
    }

    /// <summary>
    /// Reads the NT headers at the offset, then NumberOfRvaAndSizes data directories, then
    /// NumberOfSections section headers from where the optional header ends.
    /// </summary>
    internal static unsafe PeLib.error_code ReadPeHeader(PeLib.PeHeaderStruct* e, std.ManagedBuffer* filename, uint offset)
    {
        byte[] file = ReadFile(filename);

        if (file == null)
        {
            return PeLib.error_code.ERROR_OPENING_FILE;
        }
        if ((ulong) offset + 120 > (ulong) file.Length)
        {
            return PeLib.error_code.ERROR_INVALID_FILE;
        }
        var header = (PeLib.PeHeader32*) e;

        fixed (byte* data = file)
        {
            var ibBuffer = new PeLib.InputBuffer { Data = data, Position = offset };

            ReadNtHeaders(e, &ibBuffer, (PeLib.PELIB_IMAGE_NT_HEADERS*) ((byte*) e + 20));
            header->_Offset = offset;
            ulong sections = (ulong) offset + 24 + header->_SizeOfOptionalHeader;

            if ((ulong) offset + 120 + 8UL * header->_NumberOfRvaAndSizes > (ulong) file.Length
                || sections + 40UL * header->_NumberOfSections > (ulong) file.Length)
            {
                return PeLib.error_code.ERROR_INVALID_FILE;
            }
            uint size = 8 * header->_NumberOfRvaAndSizes;
            Buffer.MemoryCopy(data + offset + 120, ResizeTable((byte*) e + 144, header->_NumberOfRvaAndSizes, 8), size, size);
            size = 40u * header->_NumberOfSections;
            Buffer.MemoryCopy(data + sections, ResizeTable((byte*) e + 4, header->_NumberOfSections, 40), size, size);
        }
        return PeLib.error_code.NO_ERROR;
    }

    internal static unsafe void DestroyPeHeader(PeLib.PeHeaderStruct* e)
    {
        if (e != null)
        {
            FreeTable((byte*) e + 4);
            FreeTable((byte*) e + 144);
            delete(e);
        }
    }

    internal static unsafe void ConstructExportDirectory(PeLib.PELIB_IMAGE_EXP_DIRECTORY* p0)
    {
        Zero(p0, 84);
        CreateString((std.ManagedBuffer*) ((byte*) p0 + 40));
    }

    /// <summary>
    /// Sets target to the NUL-terminated string at offset in the file; false where the file holds
    /// none there.
    /// </summary>
    static unsafe bool AssignFileString(std.ManagedBuffer* target, byte* data, uint length, uint offset)
    {
        uint end = offset;

        while (end < length && data[end] != 0)
        {
            end++;
        }
        if (end >= length)
        {
            return false;
        }
        AssignCString(target, (sbyte*) (data + offset));
        return true;
    }

    /// <summary>
    /// The whole file whose name the string holds, or null where it cannot be opened.
    /// </summary>
    static unsafe byte[] ReadFile(std.ManagedBuffer* filename)
    {
        try
        {
            return File.ReadAllBytes(new string(GetStringData(filename), 0, *(int*) ((byte*) filename + 20), Encoding.UTF8));
        }
        catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
        {
            return null;
        }
    }

    internal unsafe delegate PeLib.error_code FileLoader(std.ManagedBuffer* filename);

    /// <summary>
    /// Hands the file name to a native loader as a string, and throws what the loader's error code
    /// gives through PeLibExceptionFactory.
    /// </summary>
    internal static unsafe void LoadFile(string filename, FileLoader load)
    {
        std.ManagedBuffer name;
        PeLib.error_code error;

        CreateString(&name);
        try
        {
            fixed (byte* chars = Encoding.UTF8.GetBytes(filename + "\0"))
            {
                AssignCString(&name, (sbyte*) chars);
            }
            error = load(&name);
        }
        finally
        {
            DisposeString(&name);
        }
        PeLibNet.PeLibException exception = PeLibNet.PeLibExceptionFactory.GenerateException(error);
        if (exception != null)
        {
            throw exception;
        }
    }
}
