/*
 * Wraps a natively allocated 32-bit PE header and exposes its fields, section table and data
 * directory to managed code through unsafe pointer reads and calls into Module1. The constructor
 * allocates and zeroes the buffer, Read fills it from a file, and every other member works on that
 * single peHeader pointer until Dispose frees it. Field setters, data-directory edits and section
 * removal report what changed through three events. The address conversions combine ImageBase, the
 * start of code and each section's VirtualAddress and PointerToRawData to move between file
 * offsets, RVAs and VAs.
 */
using System;

namespace PeLibNet.PeHeader
{
    public partial class PeHeader32 : ISectionDataProvider, IDataDirectoryDataProvider, IDisposable
    {
        /// <summary>
        /// Byte offset, inside the native header, of the section table record whose start and end
        /// values CalcNumberOfSections reads.
        /// </summary>
        const int SectionTableOffset = 4;
        /// <summary>
        /// Byte offset, inside the native header, of the data directory table record used by
        /// CalcNumberOfRvaAndSizes, Size and Directory.
        /// </summary>
        const int DataDirectoryTableOffset = 144;
        /// <summary>
        /// Offset within a table record of its start value; a start of 0 means the table is empty.
        /// </summary>
        const int TableFirstOffset = 4;
        /// <summary>
        /// Offset within a table record of its end value; end minus start, divided by the entry
        /// size, gives the entry count.
        /// </summary>
        const int TableLastOffset = 8;
        const int SectionHeaderSize = 40;
        const int DataDirectorySize = 8;

        /// <summary>
        /// Allocated by the constructor and set to null by Dispose; every member dereferences it, so
        /// using the object after Dispose reads through a null pointer.
        /// </summary>
        unsafe PeLib.PeHeader32 *peHeader = null;

        /// <summary>
        /// Raised by every header field setter below, with the field that was written; not raised
        /// by Read.
        /// </summary>
        public event PeHeaderChangedHandler OnPeHeaderChanged;
        /// <summary>
        /// Raised by AddDataDirectory, RemoveDataDirectory and the two SetImageDataDirectory
        /// methods.
        /// </summary>
        public event DataDirectoryChangedHandler OnDataDirectoryChanged;
        /// <summary>
        /// Raised only by RemoveSection; the per-section setters and EnlargeLastSection change
        /// sections without raising it.
        /// </summary>
        public event SectionChangedHandler OnSectionChanged;

        /// <summary>
        /// Raw pointer to the buffer this object owns; it stays valid only until Dispose.
        /// </summary>
        public unsafe PeLib.PeHeader32 *NativeHeader
        {
            get { return peHeader; }
        }

        /// <summary>
        /// Each read builds a new wrapper around this object, so wrappers hold no state of their
        /// own and always see the current buffer.
        /// </summary>
        public SectionDirectory Sections
        {
            get { return new SectionDirectory(this); }
        }

        public DataDirectory DataDirectory
        {
            get { return new DataDirectory(this); }
        }

        /// <summary>
        /// Removes a section from the PE header.
        /// </summary>
        /// <param name="position">The position of the section.</param>
        public unsafe void RemoveSection(int position) 
        {
            // The event is raised after the native removal, so handlers already see the shortened
            // table; it reports the Name field as the changed field.
            Module1.RemoveSection((PeLib.PeHeaderStruct*)peHeader, (uint)position);
            SectionChangedHandler sh = OnSectionChanged;
            if (sh != null)
                sh(new SectionChangedArguments(position, SectionFields.Name, 
                           SectionChange.Removed));
        }

        /// <summary>
        /// Returns the size of the loaded image.
        /// </summary>
        public unsafe int CalcSizeOfImage
        {
            // The native result is cast to int, so a value above int.MaxValue comes back negative.
            get { return (int)Module1.CalcSizeOfImage((PeLib.PeHeaderStruct*)peHeader); }
        }

        /// <summary>
        /// Calculates the space after the header and all sections.
        /// </summary>
        public unsafe int CalcSpaceAfterHeader
        {
            get { return (int)Module1.CalcSpaceAfterHeader((PeLib.PeHeaderStruct*)peHeader); }
        }

        /// <summary>
        /// Returns the start of the code. 
        /// </summary>
        public unsafe int CalcStartOfCode
        {
            get { return (int)Module1.CalcStartOfCode((PeLib.PeHeaderStruct*)peHeader); }
        }

        public unsafe int CalcOffset
        {
            get { return (int)Module1.CalcOffset((PeLib.PeHeaderStruct*)peHeader); }
        }

        public unsafe int CalcRva
        {
            get { return (int)Module1.CalcRva((PeLib.PeHeaderStruct*)peHeader); }
        }

        public unsafe int CalcNumberOfSections
        {
            get
            {
                // The count comes from the span of the section table, not from the
                // NumberOfSections field, so the two can differ. Example: start 0x1000 and end
                // 0x10A0 give 0xA0 = 160 bytes, and 160 / 40 = 4 sections.
                std.SectionTableStruct* sections = (std.SectionTableStruct*)((byte*)peHeader + SectionTableOffset);
                uint first = *(uint*)((byte*)sections + TableFirstOffset);

                if (first == 0)
                    return 0;

                // The quotient is narrowed to ushort before widening back to int, so the result
                // lies in 0 to 65535.
                return (ushort)((*(int*)((byte*)sections + TableLastOffset) - (int)first) / SectionHeaderSize);
            }
        }

        /// <summary>
        /// Enlarges the last section.
        /// </summary>
        /// <param name="size">The size to add.</param>
        public unsafe void EnlargeLastSection(int size) 
        {
            // The size is passed as uint, so a negative argument becomes a large unsigned value;
            // no event is raised.
            Module1.EnlargeLastSection((PeLib.PeHeaderStruct*)peHeader, (uint)size);
        }

        /// <summary>
        /// Returns the number of the section according to the specified offset.
        /// </summary>
        /// <param name="offset">The offset.</param>
        /// <returns>The number of the section containing the offset or -1 if the
        /// offset is not within any section.
        /// </returns>
        public unsafe int GetSectionWithOffset(int offset) 
        {
            ushort rc = Module1.GetSectionWithOffset((PeLib.PeHeaderStruct*)peHeader, (uint)offset);
            // Module1 returns ushort.MaxValue when no section matches; it is mapped to -1 here, so
            // callers never see 65535 as a section number.
            if ( rc == ushort.MaxValue )
                return -1;
            return rc;
        }

        /// <summary>
        /// Returns the number of the section according to the specified relative
        /// memory address.
        /// </summary>
        /// <param name="rva">The relative memory address of the data.</param>
        /// <returns>The number of the section containing the offset or -1 if the
        /// offset is not within any section.
        /// </returns>
        public unsafe int GetSectionWithRva(int rva) 
        {
            ushort rc = Module1.GetSectionWithRva((PeLib.PeHeaderStruct*)peHeader, (uint)rva);
            if ( rc == ushort.MaxValue )
                return -1;
            return rc;
        }

        /// <summary>
        /// Checks for the PE header validity.
        /// </summary>
        public unsafe ValidCode IsValid()
        {
            // The native validation result is converted to the managed ValidCode through
            // ToValidCode.
            return Module1.ToValidCode(Module1.ValidatePeHeader((PeLib.PeHeaderStruct*)peHeader));
        }

        /// <summary>
        /// Translates the specified offset to the relative memory address.
        /// </summary>
        /// <param name="offset">The offset to be translated.</param>
        /// <returns>If the offset lies before the start of the code it is
        /// returned. 
        /// -1 if the offset is not within any section.
        /// The translated relative memory address.
        /// </returns>
        public unsafe int OffsetToRva(int offset)
        {
            PeLib.PeHeaderStruct* header = (PeLib.PeHeaderStruct*)peHeader;

            // The comparison is unsigned, so a negative offset counts as very large and goes to
            // the section lookup instead of being returned unchanged.
            if ( (uint)offset < Module1.CalcStartOfCode(header) )
                return offset;

            ushort sectionNumber = Module1.GetSectionWithOffset(header, 
                (uint)offset);

            if ( sectionNumber == ushort.MaxValue )
                return -1;  /* Not within any known section. */

            // The offset keeps its distance from the section's raw start. Example: section with
            // VirtualAddress 0x2000 and PointerToRawData 0x400, offset 0x450 gives 0x2000 + 0x50 =
            // 0x2050.
            return (int)(Module1.GetVirtualAddress(header, sectionNumber) +
                ((uint)offset - 
                Module1.GetPointerToRawData(header, sectionNumber)));
        }

        /// <summary>
        /// Translates the specified offset to the virtual address.
        /// </summary>
        /// <param name="offset">The offset to be translated.</param>
        /// <returns>The translated virtual address.</returns>
        public unsafe int OffsetToVa(int offset) 
        {
            return (int)Module1.OffsetToVa((PeLib.PeHeaderStruct*)peHeader, (uint)offset);
        }

        /// <summary>
        /// Translates the specified relative memory address to the offset.
        /// </summary>
        /// <param name="rva">The rva to be translated.</param>
        /// <returns>The translated offset.</returns>
        /// <remarks>
        /// This is the opposite of the OffsetToRva method.
        /// </remarks>
        public unsafe int RvaToOffset(int rva) 
        {
            return (int)Module1.RvaToOffset((PeLib.PeHeaderStruct*)peHeader, (uint)rva);
        }

        /// <summary>
        /// Transforms the relative memory address to the virtual address.
        /// </summary>
        /// <param name="rva">The relative memory address to be transformed.</param>
        /// <returns>The corresponding virtual address.</returns>
        public unsafe int RvaToVa(int rva)
        {
            // ImageBase is reread as a signed int and added to the RVA with no range check.
            // Example: ImageBase 0x400000 and RVA 0x1000 give 0x401000.
            return *(int *)&peHeader->_ImageBase + rva;
        }

        public unsafe int Size
        {
            get
            {
                PeLib.PeHeader32* header = peHeader;

                // The data directory entry count is worked out from the table span in the same way
                // as CalcNumberOfRvaAndSizes.
                std.DataDirectoryTableStruct* directories = (std.DataDirectoryTableStruct*)((byte*)header + DataDirectoryTableOffset);
                uint first = *(uint*)((byte*)directories + TableFirstOffset);

                int directoryCount = (first != 0) ?
                    (*(int*)((byte*)directories + TableLastOffset) - (int)first) / DataDirectorySize
                    : 0;

                // Sections here come from the NumberOfSections field, not the table span. Example:
                // 4 sections and 16 directories give (4 + 3) * 40 + 16 * 8 = 280 + 128 = 408.
                return (header->_NumberOfSections + 3)*SectionHeaderSize 
                                + directoryCount*DataDirectorySize;
            }
        }

        /// <summary>
        /// Translates the specified virtual address to the offset.
        /// </summary>
        /// <param name="va">The virtual address to be translated.</param>
        /// <returns>The translated offset.</returns>
        /// <remarks>
        /// This is the opposite of the OffsetToVa method.
        /// </remarks>
        public unsafe int VaToOffset(int va) 
        {
            PeLib.PeHeader32 *header = peHeader;
            // The subtraction below is unsigned, so a VA below ImageBase wraps to a large RVA
            // before RvaToOffset sees it. Example: ImageBase 0x400000 and VA 0x401200 pass RVA
            // 0x1200.
            uint vaAsInteger = header->_ImageBase;
            return (int)Module1.RvaToOffset((PeLib.PeHeaderStruct*)header, (uint)va - vaAsInteger);

        }

        /// <summary>
        /// Transforms the virtual address to the relative memory address.
        /// </summary>
        /// <param name="va">The virtual address.</param>
        /// <returns>The rva. Returns -1 if the virtual address points to
        /// some data not in sections (the section information is probably wrong).</returns>
        public unsafe int VaToRva(int va)
        {
            PeLib.PeHeader32* header = peHeader;

            uint rva;
            // Unsigned distance from ImageBase. Example: ImageBase 0x400000 and VA 0x401234 give
            // 0x1234.
            uint dist = (uint)va - header->_ImageBase;
            
            // Distances before the start of code are header data and are returned unchanged, with
            // no section lookup.
            if(dist < Module1.CalcStartOfCode((PeLib.PeHeaderStruct*)header))
                rva = dist;
            else 
            {
                if(Module1.GetSectionWithRva((PeLib.PeHeaderStruct*)header, dist) == ushort.MaxValue)
                    rva = uint.MaxValue;
                else
                    rva = dist;
            }

            return (int)rva;
        }

        /// <summary>
        /// PeHeaderSection reaches this and the accessors below through ISectionDataProvider;
        /// sectionNumber is cast to ushort, so -1 becomes 65535, and uint results above
        /// int.MaxValue come back negative.
        /// </summary>
        public virtual unsafe int GetVirtualSize(int sectionNumber) 
        {
            return (int)Module1.GetVirtualSize((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber);
        }

        public virtual unsafe int GetVirtualAddress(int sectionNumber) 
        {
            return (int)Module1.GetVirtualAddress((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber);
        }

        public virtual unsafe int GetSizeOfRawData(int sectionNumber) 
        {
            return (int)Module1.GetSizeOfRawData((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber);
        }

        public virtual unsafe int GetPointerToRawData(int sectionNumber) 
        {
            return (int)Module1.GetPointerToRawData((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber);
        }

        public virtual unsafe int GetPointerToRelocations(int sectionNumber) 
        {
            return (int)Module1.GetPointerToRelocations((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber);
        }

        public virtual unsafe int GetPointerToLinenumbers(int sectionNumber) 
        {
            return (int)Module1.GetPointerToLinenumbers((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber);
        }

        public virtual unsafe int GetNumberOfRelocations(int sectionNumber) 
        {
            return (int)Module1.GetNumberOfRelocations((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber);
        }

        public virtual unsafe int GetNumberOfLinenumbers(int sectionNumber) 
        {
            return (int)Module1.GetNumberOfLinenumbers((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber);
        }

        public virtual unsafe int GetCharacteristics(int sectionNumber) 
        {
            return (int)Module1.GetCharacteristics((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber);
        }

        /// <summary>
        /// The section setters write through Module1 and raise no event, unlike the header field
        /// setters.
        /// </summary>
        public virtual unsafe void SetVirtualSize(int sectionNumber, int value) 
        {
            Module1.SetVirtualSize((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber, (uint)value);
        }

        public virtual unsafe void SetVirtualAddress(int sectionNumber, int value) 
        {
            Module1.SetVirtualAddress((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber, (uint)value);
        }

        public virtual unsafe void SetSizeOfRawData(int sectionNumber, int value) 
        {
            Module1.SetSizeOfRawData((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber, (uint)value);
        }

        public virtual unsafe void SetPointerToRawData(int sectionNumber, int value) 
        {
            Module1.SetPointerToRawData((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber, (uint)value);
        }

        public virtual unsafe void SetPointerToRelocations(int sectionNumber, int value) 
        {
            Module1.SetPointerToRelocations((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber, (uint)value);
        }

        public virtual unsafe void SetPointerToLinenumbers(int sectionNumber, int value) 
        {
            Module1.SetPointerToLinenumbers((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber, (uint)value);
        }

        public virtual unsafe void SetNumberOfRelocations(int sectionNumber, int value) 
        {
            Module1.SetNumberOfRelocations((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber, (uint)value);
        }

        public virtual unsafe void SetNumberOfLinenumbers(int sectionNumber, int value) 
        {
            Module1.SetNumberOfLinenumbers((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber, (uint)value);
        }

        public virtual unsafe void SetCharacteristics(int sectionNumber, int value) 
        {
            Module1.SetCharacteristics((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber, (uint)value);
        }

        public unsafe int NtSignature
        {
            // Each setter below writes the native field first and then raises OnPeHeaderChanged;
            // copying the handler to a local keeps it from turning null between the check and the
            // call.
            get { return (int)peHeader->_Signature; }
            set { 
                peHeader->_Signature = (uint)value; 
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.NtSignature));
            }
        }

        public unsafe int Machine
        {
            get { return peHeader->_Machine; }
            set { 
                // The value is narrowed to ushort, so only its low 16 bits are stored.
                peHeader->_Machine = (ushort)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.Machine));
            }
        }

        public unsafe int NumberOfSections
        {
            get { return (int)peHeader->_NumberOfSections; }
            set { 
                // Writing this field changes neither the section table nor CalcNumberOfSections,
                // but it does change the result of Size.
                peHeader->_NumberOfSections = (ushort)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.NumberOfSections));
            }
        }

        public unsafe int TimeDateStamp
        {
            get { return (int)peHeader->_TimeDateStamp; }
            set { 
                peHeader->_TimeDateStamp = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.TimeDateStamp));
            }
        }

        public unsafe int PointerToSymbolTable
        {
            get { return (int)peHeader->_PointerToSymbolTable; }
            set { 
                peHeader->_PointerToSymbolTable = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.PointerToSymbolTable));
            }
        }

        public unsafe int NumberOfSymbols
        {
            get { return (int)peHeader->_NumberOfSymbols; }
            set { 
                peHeader->_NumberOfSymbols = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.NumberOfSymbols));
            }
        }

        public unsafe int SizeOfOptionalHeader
        {
            get { return (int)peHeader->_SizeOfOptionalHeader; }
            set { 
                peHeader->_SizeOfOptionalHeader = (ushort)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.SizeOfOptionalHeader));
            }
        }

        public unsafe int Characteristics
        {
            get { return (int)peHeader->_Characteristics; }
            set { 
                peHeader->_Characteristics = (ushort)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.Characteristics));
            }
        }

        public unsafe int Magic
        {
            get { return (int)peHeader->_Magic; }
            set { 
                peHeader->_Magic = (ushort)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.Magic));
            }
        }

        public unsafe int MajorLinkerVersion
        {
            get { return (int)peHeader->_MajorLinkerVersion; }
            set { 
                // The value is narrowed to a byte, so 300 is stored as 44 (300 - 256).
                peHeader->_MajorLinkerVersion = (byte)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.MajorLinkerVersion));
            }
        }

        public unsafe int MinorLinkerVersion
        {
            get { return (int)peHeader->_MinorLinkerVersion; }
            set { 
                peHeader->_MinorLinkerVersion = (byte)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.MinorLinkerVersion));
            }
        }

        public unsafe int SizeOfCode
        {
            get { return (int)peHeader->_SizeOfCode; }
            set { 
                peHeader->_SizeOfCode = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.SizeOfCode));
            }
        }

        public unsafe int SizeOfInitializedData
        {
            get { return (int)peHeader->_SizeOfInitializedData; }
            set { 
                peHeader->_SizeOfInitializedData = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.SizeOfInitializedData));
            }
        }

        public unsafe int SizeOfUninitializedData
        {
            get { return (int)peHeader->_SizeOfUninitializedData; }
            set { 
                peHeader->_SizeOfUninitializedData = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.SizeOfUninitializedData));
            }
        }

        public unsafe int AddressOfEntryPoint
        {
            get { return (int)peHeader->_AddressOfEntryPoint; }
            set { 
                peHeader->_AddressOfEntryPoint = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.AddressOfEntryPoint));
            }
        }

        public unsafe int BaseOfCode
        {
            get { return (int)peHeader->_BaseOfCode; }
            set { 
                peHeader->_BaseOfCode = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.BaseOfCode));
            }
        }

        public unsafe int BaseOfData
        {
            // Unlike the other fields, BaseOfData is read and written through Module1 rather than
            // a direct struct member.
            get { return (int)Module1.GetBaseOfData(peHeader); }
            set 
            { 
                Module1.SetBaseOfData(peHeader, (uint)value);
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.BaseOfData));
            }
        }

        public unsafe int ImageBase
        {
            get { return (int)peHeader->_ImageBase; }
            set { 
                // ImageBase feeds RvaToVa, VaToOffset and VaToRva, so changing it shifts every VA
                // these methods produce or accept.
                peHeader->_ImageBase = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.ImageBase));
            }
        }

        public unsafe int SectionAlignment
        {
            get { return (int)peHeader->_SectionAlignment; }
            set { 
                peHeader->_SectionAlignment = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.SectionAlignment));
            }
        }

        public unsafe int FileAlignment
        {
            get { return (int)peHeader->_FileAlignment; }
            set { 
                peHeader->_FileAlignment = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.FileAlignment));
            }
        }

        public unsafe int MajorOperatingSystemVersion
        {
            get { return (int)peHeader->_MajorOperatingSystemVersion; }
            set { 
                peHeader->_MajorOperatingSystemVersion = (ushort)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(
                          PeHeaderFields.MajorOperatingSystemVersion));
            }
        }

        public unsafe int MinorOperatingSystemVersion
        {
            get { return (int)peHeader->_MinorOperatingSystemVersion; }
            set { 
                peHeader->_MinorOperatingSystemVersion = (ushort)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(
                          PeHeaderFields.MinorOperatingSystemVersion));
            }
        }

        public unsafe int MajorImageVersion
        {
            get { return (int)peHeader->_MajorImageVersion; }
            set { 
                peHeader->_MajorImageVersion = (ushort)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                    h(new PeHeaderChangedArguments(PeHeaderFields.MajorImageVersion));
            }
        }

        public unsafe int MinorImageVersion
        {
            get { return (int)peHeader->_MinorImageVersion; }
            set { 
                peHeader->_MinorImageVersion = (ushort)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                h(new PeHeaderChangedArguments(PeHeaderFields.MinorImageVersion));
            }
        }

        public unsafe int MajorSubsystemVersion
        {
            get { return (int)peHeader->_MajorSubsystemVersion; }
            set { 
                peHeader->_MajorSubsystemVersion = (ushort)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                h(new PeHeaderChangedArguments(PeHeaderFields.MajorSubsystemVersion));
            }
        }

        public unsafe int MinorSubsystemVersion
        {
            get { return (int)peHeader->_MinorSubsystemVersion; }
            set { 
                peHeader->_MinorSubsystemVersion = (ushort)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                h(new PeHeaderChangedArguments(PeHeaderFields.MinorSubsystemVersion));
            }
        }

        public unsafe int Win32VersionValue
        {
            get { return (int)peHeader->_Win32VersionValue; }
            set { 
                peHeader->_Win32VersionValue = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                h(new PeHeaderChangedArguments(PeHeaderFields.Win32VersionValue));
            }
        }

        public unsafe int SizeOfImage
        {
            get { return (int)peHeader->_SizeOfImage; }
            set { 
                peHeader->_SizeOfImage = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                h(new PeHeaderChangedArguments(PeHeaderFields.SizeOfImage));
            }
        }

        public unsafe int SizeOfHeaders
        {
            get { return (int)peHeader->_SizeOfHeaders; }
            set { 
                peHeader->_SizeOfHeaders = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                h(new PeHeaderChangedArguments(PeHeaderFields.SizeOfHeaders));
            }
        }

        public unsafe int CheckSum
        {
            get { return (int)peHeader->_CheckSum; }
            set { 
                peHeader->_CheckSum = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                h(new PeHeaderChangedArguments(PeHeaderFields.CheckSum));
            }
        }

        public unsafe int Subsystem
        {
            get { return (int)peHeader->_Subsystem; }
            set { 
                peHeader->_Subsystem = (ushort)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                h(new PeHeaderChangedArguments(PeHeaderFields.Subsystem));
            }
        }

        public unsafe int DllCharacteristics
        {
            get { return (int)peHeader->_DllCharacteristics; }
            set { 
                peHeader->_DllCharacteristics = (ushort)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                h(new PeHeaderChangedArguments(PeHeaderFields.DllCharacteristics));
            }
        }

        public unsafe int SizeOfStackReserve
        {
            get { return (int)peHeader->_SizeOfStackReserve; }
            set { 
                peHeader->_SizeOfStackReserve = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                h(new PeHeaderChangedArguments(PeHeaderFields.SizeOfStackReserve));
            }
        }

        public unsafe int SizeOfStackCommit
        {
            get { return (int)peHeader->_SizeOfStackCommit; }
            set { 
                peHeader->_SizeOfStackCommit = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                h(new PeHeaderChangedArguments(PeHeaderFields.SizeOfStackCommit));
            }
        }

        public unsafe int SizeOfHeapReserve
        {
            get { return (int)peHeader->_SizeOfHeapReserve; }
            set { 
                peHeader->_SizeOfHeapReserve = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                h(new PeHeaderChangedArguments(PeHeaderFields.SizeOfHeapReserve));
            }
        }

        public unsafe int SizeOfHeapCommit
        {
            get { return (int)peHeader->_SizeOfHeapCommit; }
            set { 
                peHeader->_SizeOfHeapCommit = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                h(new PeHeaderChangedArguments(PeHeaderFields.SizeOfHeapCommit));
            }
        }

        public unsafe int LoaderFlags
        {
            get { return (int)peHeader->_LoaderFlags; }
            set { 
                peHeader->_LoaderFlags = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                h(new PeHeaderChangedArguments(PeHeaderFields.LoaderFlags));
            }
        }

        public unsafe int NumberOfRvaAndSizes
        {
            // The stored field is independent of CalcNumberOfRvaAndSizes, which counts the entries
            // actually present in the table.
            get { return (int)peHeader->_NumberOfRvaAndSizes; }
            set { 
                peHeader->_NumberOfRvaAndSizes = (uint)value;
                PeHeaderChangedHandler h = OnPeHeaderChanged;
                if (h != null)
                h(new PeHeaderChangedArguments(PeHeaderFields.NumberOfRvaAndSizes));
            }
        }

        public unsafe int CalcNumberOfRvaAndSizes
        {
            get
            {
                // Same start/end scheme as the section table, with 8-byte entries. Example: a span
                // of 128 bytes gives 128 / 8 = 16 entries.
                std.DataDirectoryTableStruct* directories = (std.DataDirectoryTableStruct*)((byte*)peHeader + DataDirectoryTableOffset);
                uint first = *(uint*)((byte*)directories + TableFirstOffset);

                if (first == 0)
                    return 0;

                return (*(int*)((byte*)directories + TableLastOffset) - (int)first)/
                    DataDirectorySize;
            }
        }

        public unsafe void AddDataDirectory(int position) 
        {
            // The event is raised after the native insert and always names the Rva field, with
            // change kind Added.
            Module1.AddDataDirectory((PeLib.PeHeaderStruct*)peHeader, (uint)position);
            DataDirectoryChangedHandler ddc = OnDataDirectoryChanged;
            if (ddc != null)
                ddc(new DataDirectoryChangedArguments(position, 
                       DataDirectoryFields.Rva, DataDirectoryChange.Added));
        }

        public unsafe void RemoveDataDirectory(int position) 
        {
            Module1.RemoveDataDirectory((PeLib.PeHeaderStruct*)peHeader, (uint)position);
            DataDirectoryChangedHandler ddc = OnDataDirectoryChanged;
            if (ddc != null)
                ddc(new DataDirectoryChangedArguments(position, 
                       DataDirectoryFields.Rva, DataDirectoryChange.Removed));
        }

        public unsafe PeHeader32()
        {
            // The 164-byte buffer has to cover the data directory table record at byte 144 and its
            // end value read at byte 152.
            peHeader = (PeLib.PeHeader32*)Module1.@new(164u);
            // A zeroed header has empty tables.
            Module1.Zero(peHeader, 164u);
        }

        /// <summary>
        /// Reads the PE header, its data directories and its section table from the file.
        /// </summary>
        /// <param name="filename">The file.</param>
        /// <param name="offset">The file offset of the PE header.</param>
        public unsafe void Read(string filename, int offset)
        {
            // LoadFile is handed a callback that reads the header into the existing buffer at the
            // given offset; earlier contents are overwritten and no change event is raised.
            Module1.LoadFile(filename, name => Module1.ReadPeHeader((PeLib.PeHeaderStruct*)peHeader, name, (uint)offset));
        }

        /// <summary>
        /// The export table's entry in the data directory, 0 when there is none.
        /// </summary>
        public int IddExportRva
        {
            // Entry 0 is read only after checking that the table holds at least one entry, so an
            // empty directory gives 0 instead of an indexed read.
            get { return CalcNumberOfRvaAndSizes > 0 ? GetImageDataDirectoryRva(0) : 0; }
        }

        public int IddExportSize
        {
            // Same guard as IddExportRva, for entry 0's size.
            get { return CalcNumberOfRvaAndSizes > 0 ? GetImageDataDirectorySize(0) : 0; }
        }

        public virtual unsafe string GetSectionName(int sectionNumber)
        {
            byte* name = Module1.Section((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber)->Name;
            int length = 0;
            // The name field holds up to 8 bytes; reading stops at the first zero byte or after 8
            // bytes. Example: "text" followed by zeros yields 4 bytes, and a full 8-byte name with
            // no zero yields all 8.
            while (length < 8 && name[length] != 0)
                length++;
            return System.Text.Encoding.UTF8.GetString(name, length);
        }

        /// <summary>
        /// Names longer than the field's 8 bytes are cut to 8; shorter ones are padded with zeros.
        /// </summary>
        public virtual unsafe void SetSectionName(int sectionNumber, string name)
        {
            byte* field = Module1.Section((PeLib.PeHeaderStruct*)peHeader, (ushort)sectionNumber)->Name;
            // The cut counts UTF-8 bytes, not characters, so a name with multibyte characters
            // keeps fewer than 8 characters; a null name makes GetBytes throw.
            byte[] bytes = System.Text.Encoding.UTF8.GetBytes(name);
            for (int i = 0; i < 8; i++)
                field[i] = i < bytes.Length ? bytes[i] : (byte)0;
        }

        /// <summary>
        /// Locates entry number in the data directory table at DataDirectoryTableOffset; the four
        /// directory accessors below all go through it.
        /// </summary>
        unsafe PeLib.PELIB_IMAGE_DATA_DIRECTORY* Directory(int number)
        {
            return Module1.DataDirectoryAt((std.DataDirectoryTableStruct*)((byte*)peHeader + DataDirectoryTableOffset), (uint)number);
        }

        public unsafe int GetImageDataDirectoryRva(int number)
        {
            return (int)Directory(number)->VirtualAddress;
        }

        public unsafe void SetImageDataDirectoryRva(int number, int value)
        {
            // The value is written before the event, so handlers read the new RVA; the Size setter
            // below follows the same order.
            Directory(number)->VirtualAddress = (uint)value;
            DataDirectoryChangedHandler ddc = OnDataDirectoryChanged;
            if (ddc != null)
                ddc(new DataDirectoryChangedArguments(number, 
                       DataDirectoryFields.Rva, DataDirectoryChange.ValueChanged));
        }

        public unsafe int GetImageDataDirectorySize(int number)
        {
            return (int)Directory(number)->Size;
        }

        public unsafe void SetImageDataDirectorySize(int number, int value)
        {
            Directory(number)->Size = (uint)value;
            DataDirectoryChangedHandler ddc = OnDataDirectoryChanged;
            if (ddc != null)
                ddc(new DataDirectoryChangedArguments(number, 
                       DataDirectoryFields.Size, DataDirectoryChange.ValueChanged));
        }

        #region IDisposable Members

        public void Dispose()
        {
            // Frees the native buffer; suppressing finalization is the standard dispose pattern.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual unsafe void Dispose(bool disposing)
        {
            // With disposing false nothing is freed, so only an explicit Dispose releases the
            // native header.
            if (disposing)
            {
                Module1.DestroyPeHeader((PeLib.PeHeaderStruct*)peHeader);
                // Clearing the pointer keeps a dangling address out of reach of later calls.
                peHeader = null;
            }
        }

        #endregion
    }
}
