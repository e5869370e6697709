using System;
using System.Runtime.InteropServices;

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
                    global::Module1.delete(allocated);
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
                global::Module1.delete(expdir);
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
