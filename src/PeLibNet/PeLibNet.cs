/*
 * Managed wrappers over a native PE library: MzHeader owns a pointer to a native DOS header, which
 * it allocates in its constructor and frees in Dispose. Every property, validation call and repair
 * call forwards to a Module1 function on that pointer, so the pointer must stay live between
 * construction and Dispose. Each setter and MakeValid writes to native memory first and then
 * raises OnValueChanged with the field that changed. ReservedWords, DataDirectory and
 * DataDirectoryEntry copy no data; each index access goes back through delegates or a provider
 * interface to the owner. Native result codes become managed values through ToValidCode, and
 * native error codes become exceptions through PeLibExceptionFactory.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// Maps the native three-state result onto the managed enum. Any native value other than VALID
    /// or INVALID becomes Indeterminable, so new native codes never escape as raw values.
    /// </summary>
    internal static PeLibNet.ValidCode ToValidCode(PeLib.valid_code code)
    {
        if (code != PeLib.valid_code.VALID)
        {
            return code == PeLib.valid_code.INVALID ? PeLibNet.ValidCode.Invalid : PeLibNet.ValidCode.Indeterminable;
        }
        return PeLibNet.ValidCode.Valid;
    }
}
namespace PeLibNet
{
    /// <summary>
    /// Base type for this library's exceptions; it carries no message or data, so callers tell
    /// failures apart only by subtype.
    /// </summary>
    public class PeLibException : Exception
    {
        public PeLibException()
        {
        }
    }
    /// <summary>
    /// Raised for the native ERROR_OPENING_FILE code; see PeLibExceptionFactory.
    /// </summary>
    public class FileOpenException : PeLibNet.PeLibException
    {
        public FileOpenException()
        {
        }
    }
    /// <summary>
    /// Turns a native error code into a managed exception object for the caller to throw.
    /// </summary>
    public class PeLibExceptionFactory
    {
        /// <summary>
        /// Only ERROR_OPENING_FILE yields an exception; every other code, including any success
        /// value, returns null. Callers must therefore check for null before they throw.
        /// </summary>
        public static PeLibNet.PeLibException GenerateException(PeLib.error_code error)
        {
            if (error == PeLib.error_code.ERROR_OPENING_FILE)
            {
                return new PeLibNet.FileOpenException();
            }
            return null;
        }
    }
}
namespace PeLibNet.MzHeader
{
    /// <summary>
    /// Event payload naming the MzHeader field that was written. Its value is fixed at construction
    /// and cannot be changed afterwards.
    /// </summary>
    public class MzHeaderValueChangedArguments
    {
        private PeLibNet.MzHeader.MzHeaderFields field_;
        /// <summary>
        /// Stores the field as given; MakeValid() passes MzHeaderFields.All here to mean that more
        /// than one field may have changed.
        /// </summary>
        public MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields @field)
        {
            field_ = @field;
        }
        public PeLibNet.MzHeader.MzHeaderFields Field
        {
            get
            {
                return field_;
            }
        }
    }
    /// <summary>
    /// Indexer view over one of the reserved word arrays in the DOS header. It holds no values
    /// itself; each read or write calls the delegates supplied by MzHeader.
    /// </summary>
    public class ReservedWords
    {
        private PeLibNet.MzHeader.GetReservedWordDelegate getFunction_;
        private PeLibNet.MzHeader.SetReservedWordDelegate setFunction_;
        /// <summary>
        /// The delegates are bound to one MzHeader instance, so the view works only while that
        /// header has not been disposed.
        /// </summary>
        public ReservedWords(PeLibNet.MzHeader.GetReservedWordDelegate getFunction, PeLibNet.MzHeader.SetReservedWordDelegate setFunction)
        {
            getFunction_ = getFunction;
            setFunction_ = setFunction;
        }
        /// <summary>
        /// No bounds check happens here; the index is passed unchanged to the get or set delegate,
        /// and MzHeader casts it to uint before the native call.
        /// </summary>
        public short this[int wordNumber]
        {
            get
            {
                return getFunction_(wordNumber);
            }
            set
            {
                setFunction_(wordNumber, value);
            }
        }
    }
    /// <summary>
    /// Owns one native DOS header block. The same pointer is used for the object's whole lifetime
    /// and is cleared only by Dispose(true).
    /// </summary>
    public class MzHeader : IDisposable
    {
        /// <summary>
        /// Native header pointer. It is null if allocation returned null and after Dispose; all
        /// property and method calls pass it to Module1 without checking it.
        /// </summary>
        private unsafe PeLib.MzHeader* mzHeader;
        /// <summary>
        /// Backing multicast delegate for OnValueChanged. It is replaced, not changed in place, by
        /// the add and remove accessors.
        /// </summary>
        private PeLibNet.MzHeader.MzHeaderValueChangedHandler valueChangedHandler;
        /// <summary>
        /// Converts the managed field enum to the native field enum for per-field validation.
        /// MzHeaderFields.All has no native counterpart and throws. SsValue breaks out of the
        /// switch and reaches the final return, so it maps to e_ss, as does any value that no case
        /// lists.
        /// </summary>
        private PeLib.MzHeader.MzField ToPeLibField(PeLibNet.MzHeader.MzHeaderFields @field)
        {
            switch (@field)
            {
                case PeLibNet.MzHeader.MzHeaderFields.All:
                {
                    throw new Exception();
                }
                case PeLibNet.MzHeader.MzHeaderFields.Magic:
                {
                    return PeLib.MzHeader.MzField.e_magic;
                }
                case PeLibNet.MzHeader.MzHeaderFields.BytesOnLastPage:
                {
                    return PeLib.MzHeader.MzField.e_cblp;
                }
                case PeLibNet.MzHeader.MzHeaderFields.PagesInFile:
                {
                    return PeLib.MzHeader.MzField.e_cp;
                }
                case PeLibNet.MzHeader.MzHeaderFields.Relocations:
                {
                    return PeLib.MzHeader.MzField.e_crlc;
                }
                case PeLibNet.MzHeader.MzHeaderFields.SizeOfHeader:
                {
                    return PeLib.MzHeader.MzField.e_cparhdr;
                }
                case PeLibNet.MzHeader.MzHeaderFields.MinExtraParagraphs:
                {
                    return PeLib.MzHeader.MzField.e_minalloc;
                }
                case PeLibNet.MzHeader.MzHeaderFields.MaxExtraParagraphs:
                {
                    return PeLib.MzHeader.MzField.e_maxalloc;
                }
                case PeLibNet.MzHeader.MzHeaderFields.SsValue:
                {
                    break;
                }
                case PeLibNet.MzHeader.MzHeaderFields.SpValue:
                {
                    return PeLib.MzHeader.MzField.e_sp;
                }
                case PeLibNet.MzHeader.MzHeaderFields.Checksum:
                {
                    return PeLib.MzHeader.MzField.e_csum;
                }
                case PeLibNet.MzHeader.MzHeaderFields.IpValue:
                {
                    return PeLib.MzHeader.MzField.e_ip;
                }
                case PeLibNet.MzHeader.MzHeaderFields.CsValue:
                {
                    return PeLib.MzHeader.MzField.e_cs;
                }
                case PeLibNet.MzHeader.MzHeaderFields.AddrOfRelocationTable:
                {
                    return PeLib.MzHeader.MzField.e_lfarlc;
                }
                case PeLibNet.MzHeader.MzHeaderFields.OverlayNumber:
                {
                    return PeLib.MzHeader.MzField.e_ovno;
                }
                case PeLibNet.MzHeader.MzHeaderFields.OemIdentifier:
                {
                    return PeLib.MzHeader.MzField.e_oemid;
                }
                case PeLibNet.MzHeader.MzHeaderFields.OemInformation:
                {
                    return PeLib.MzHeader.MzField.e_oeminfo;
                }
                case PeLibNet.MzHeader.MzHeaderFields.AddressOfPeHeader:
                {
                    return PeLib.MzHeader.MzField.e_lfanew;
                }
                case PeLibNet.MzHeader.MzHeaderFields.ReservedWords1:
                {
                    return PeLib.MzHeader.MzField.e_res;
                }
                case PeLibNet.MzHeader.MzHeaderFields.ReservedWords2:
                {
                    return PeLib.MzHeader.MzField.e_res2;
                }
            }
            return PeLib.MzHeader.MzField.e_ss;
        }
        /// <summary>
        /// Custom accessors guard the handler field with a lock: MethodImplOptions.Synchronized
        /// locks the instance, so concurrent subscribe and unsubscribe calls cannot lose each
        /// other's updates.
        /// </summary>
        public event PeLibNet.MzHeader.MzHeaderValueChangedHandler OnValueChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                // Delegate.Combine builds a new delegate, so a handler list that a raiser has
                // already copied is never changed under it.
                valueChangedHandler = (PeLibNet.MzHeader.MzHeaderValueChangedHandler)Delegate.Combine(valueChangedHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                valueChangedHandler = (PeLibNet.MzHeader.MzHeaderValueChangedHandler)Delegate.Remove(valueChangedHandler, value);
            }
        }
        /// <summary>
        /// Raise helper for OnValueChanged. It copies the field to a local before the null check,
        /// so an unsubscribe on another thread between the check and the call cannot cause a null
        /// invoke. The setters below repeat the same pattern inline.
        /// </summary>
        [SpecialName]
        protected void raise_OnValueChanged(PeLibNet.MzHeader.MzHeaderValueChangedArguments value0)
        {
            PeLibNet.MzHeader.MzHeaderValueChangedHandler handler = valueChangedHandler;
            if (handler != null)
            {
                handler.Invoke(value0);
            }
        }
        /// <summary>
        /// Allocates 64 bytes of native memory through Module1.@new and hands the block to
        /// Module1.GetDosHeader. If allocation returns null, the object is built with a null
        /// mzHeader and no exception is thrown.
        /// </summary>
        public unsafe MzHeader()
        {
            PeLib.MzHeader* header = (PeLib.MzHeader*)Module1.@new(64u);
            // Set only after GetDosHeader returns. If that call throws, the finally block sees
            // false and frees the block, so a failed constructor does not leak it.
            bool constructed = false;
            PeLib.MzHeader* result;
            try
            {
                if (header != null)
                {
                    Module1.GetDosHeader((PeLib.PELIB_IMAGE_DOS_HEADER*)header);
                    result = header;
                }
                else
                {
                    result = null;
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    Module1.delete(header);
                }
            }
            // The pointer is stored only after the try block succeeds, so an exception leaves
            // mzHeader at its default null, never at the freed block.
            mzHeader = result;
        }
        /// <summary>
        /// Reads the DOS header from the start of the file.
        /// </summary>
        public unsafe void Read(string filename)
        {
            // Module1.LoadFile receives the path and a callback; the callback passes the value it
            // is given, together with this instance's native pointer, to LoadMzHeaderFromString.
            // Read does not raise OnValueChanged, so subscribers are not told when a load replaces
            // the field values.
            Module1.LoadFile(filename, name => Module1.LoadMzHeaderFromString(mzHeader, name));
        }
        /// <summary>
        /// Frees the native block but leaves mzHeader pointing at it; Dispose(bool) frees and also
        /// clears the pointer.
        /// </summary>
        private unsafe void DeleteNativeHeader()
        {
            Module1.delete(mzHeader);
        }
        /// <summary>
        /// Per-field check. The answer comes from the native validator and is converted by
        /// ToValidCode, so the result is always Valid, Invalid or Indeterminable.
        /// </summary>
        public unsafe PeLibNet.ValidCode IsValid(PeLibNet.MzHeader.MzHeaderFields @field)
        {
            // ToPeLibField runs before the native call, so IsValid(MzHeaderFields.All) throws
            // instead of validating. Use the parameterless overload to check the whole header.
            return Module1.ToValidCode(Module1.ValidateMzField(mzHeader, ToPeLibField(@field)));
        }
        /// <summary>
        /// Whole-header check. The native result passes through ToValidCode just like the per-field
        /// overload.
        /// </summary>
        public unsafe PeLibNet.ValidCode IsValid()
        {
            return Module1.ToValidCode(Module1.ValidateMzHeader(mzHeader));
        }
        /// <summary>
        /// Magic is the only field that can be repaired one at a time here; any other field,
        /// including All, throws a plain Exception before native memory is touched.
        /// </summary>
        public unsafe void MakeValid(PeLibNet.MzHeader.MzHeaderFields @field)
        {
            if (@field == PeLibNet.MzHeader.MzHeaderFields.Magic)
            {
                // The native repair runs before the event is raised, so handlers that reread
                // MagicNumber see the new value.
                Module1.MakeMzFieldValid(mzHeader, PeLib.MzHeader.MzField.e_magic);
                PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
                PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.Magic);
                handler = valueChangedHandler;
                if (handler != null)
                {
                    handler.Invoke(args);
                }
            }
            else
            {
                throw new Exception();
            }
        }
        /// <summary>
        /// MakeMzHeaderValid may rewrite any field that is invalid. A single event reports All rather
        /// than one event per field, so subscribers should reread every property.
        /// </summary>
        public unsafe void MakeValid()
        {
            Module1.MakeMzHeaderValid(mzHeader);
            PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
            PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.All);
            handler = valueChangedHandler;
            if (handler != null)
            {
                handler.Invoke(args);
            }
        }
        /// <summary>
        /// Count of fields reported by the native header, cast from the native unsigned type to
        /// int.
        /// </summary>
        public unsafe int Size
        {
            get
            {
                return (int)Module1.GetMzFieldCount(mzHeader);
            }
        }
        /// <summary>
        /// Every 16-bit property below reinterprets bits between short and ushort. For example, a
        /// native value of 0xFFFF reads as -1, and setting -1 writes 0xFFFF back, so values above
        /// 32767 appear negative in managed code.
        /// </summary>
        public unsafe short MagicNumber
        {
            get
            {
                return (short)Module1.GetMzSignature(mzHeader);
            }
            set
            {
                // Write first, then notify: handlers always see the stored value. The event fires
                // on every set, even when the new value equals the old one.
                Module1.SetMzSignature(mzHeader, (ushort)value);
                PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
                PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.Magic);
                handler = valueChangedHandler;
                if (handler != null)
                {
                    handler.Invoke(args);
                }
            }
        }
        public unsafe short BytesOnLastPage
        {
            get
            {
                return (short)Module1.GetMzLastPageBytes(mzHeader);
            }
            set
            {
                // Same read-back rule as MagicNumber: 40000 stored natively reads back as -25536,
                // and writing -25536 stores 40000.
                Module1.SetMzLastPageBytes(mzHeader, (ushort)value);
                PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
                PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.BytesOnLastPage);
                handler = valueChangedHandler;
                if (handler != null)
                {
                    handler.Invoke(args);
                }
            }
        }
        public unsafe short PagesInFile
        {
            get
            {
                return (short)Module1.GetMzPageCount(mzHeader);
            }
            set
            {
                // The native write happens before the event is raised, as in every other setter in
                // this class.
                Module1.SetMzPageCount(mzHeader, (ushort)value);
                PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
                PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.PagesInFile);
                handler = valueChangedHandler;
                if (handler != null)
                {
                    handler.Invoke(args);
                }
            }
        }
        public unsafe short Relocations
        {
            get
            {
                return (short)Module1.GetMzRelocCount(mzHeader);
            }
            set
            {
                // Relocations is a count in the header; this setter writes only the count and
                // changes no relocation entries.
                Module1.SetMzRelocCount(mzHeader, (ushort)value);
                PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
                PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.Relocations);
                handler = valueChangedHandler;
                if (handler != null)
                {
                    handler.Invoke(args);
                }
            }
        }
        public unsafe short SizeOfHeader
        {
            get
            {
                return (short)Module1.GetMzHeaderParagraphs(mzHeader);
            }
            set
            {
                // The getter calls the native paragraph-count accessor, so the value is in the
                // units the native code uses, not necessarily in bytes.
                Module1.SetMzHeaderParagraphs(mzHeader, (ushort)value);
                PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
                PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.SizeOfHeader);
                handler = valueChangedHandler;
                if (handler != null)
                {
                    handler.Invoke(args);
                }
            }
        }
        public unsafe short MinExtraParagraphs
        {
            get
            {
                return (short)Module1.GetMzMinAlloc(mzHeader);
            }
            set
            {
                // Writes the minimum allocation field; nothing here checks it against
                // MaxExtraParagraphs.
                Module1.SetMzMinAlloc(mzHeader, (ushort)value);
                PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
                PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.MinExtraParagraphs);
                handler = valueChangedHandler;
                if (handler != null)
                {
                    handler.Invoke(args);
                }
            }
        }
        public unsafe short MaxExtraParagraphs
        {
            get
            {
                return (short)Module1.GetMzMaxAlloc(mzHeader);
            }
            set
            {
                // Writes the maximum allocation field; nothing here checks it against
                // MinExtraParagraphs.
                Module1.SetMzMaxAlloc(mzHeader, (ushort)value);
                PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
                PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.MaxExtraParagraphs);
                handler = valueChangedHandler;
                if (handler != null)
                {
                    handler.Invoke(args);
                }
            }
        }
        public unsafe short SsValue
        {
            get
            {
                return (short)Module1.GetMzInitialSs(mzHeader);
            }
            set
            {
                // Raises SsValue. IsValid(SsValue) reaches the native e_ss field through
                // ToPeLibField's fall-through path.
                Module1.SetMzInitialSs(mzHeader, (ushort)value);
                PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
                PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.SsValue);
                handler = valueChangedHandler;
                if (handler != null)
                {
                    handler.Invoke(args);
                }
            }
        }
        public unsafe short SpValue
        {
            get
            {
                return (short)Module1.GetMzInitialSp(mzHeader);
            }
            set
            {
                // Writes the initial SP value and then notifies with SpValue.
                Module1.SetMzInitialSp(mzHeader, (ushort)value);
                PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
                PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.SpValue);
                handler = valueChangedHandler;
                if (handler != null)
                {
                    handler.Invoke(args);
                }
            }
        }
        public unsafe short Checksum
        {
            get
            {
                return (short)Module1.GetMzChecksum(mzHeader);
            }
            set
            {
                // Stores the given value as-is; nothing here recomputes or checks a checksum.
                Module1.SetMzChecksum(mzHeader, (ushort)value);
                PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
                PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.Checksum);
                handler = valueChangedHandler;
                if (handler != null)
                {
                    handler.Invoke(args);
                }
            }
        }
        public unsafe short IpValue
        {
            get
            {
                return (short)Module1.GetMzInitialIp(mzHeader);
            }
            set
            {
                // Writes the initial IP value and then notifies with IpValue.
                Module1.SetMzInitialIp(mzHeader, (ushort)value);
                PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
                PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.IpValue);
                handler = valueChangedHandler;
                if (handler != null)
                {
                    handler.Invoke(args);
                }
            }
        }
        public unsafe short CsValue
        {
            get
            {
                return (short)Module1.GetMzInitialCs(mzHeader);
            }
            set
            {
                // Writes the initial CS value and then notifies with CsValue.
                Module1.SetMzInitialCs(mzHeader, (ushort)value);
                PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
                PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.CsValue);
                handler = valueChangedHandler;
                if (handler != null)
                {
                    handler.Invoke(args);
                }
            }
        }
        public unsafe short AddrOfRelocationTable
        {
            get
            {
                return (short)Module1.GetMzRelocTableOffset(mzHeader);
            }
            set
            {
                // Writes only the offset field; no relocation data is moved or checked.
                Module1.SetMzRelocTableOffset(mzHeader, (ushort)value);
                PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
                PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.AddrOfRelocationTable);
                handler = valueChangedHandler;
                if (handler != null)
                {
                    handler.Invoke(args);
                }
            }
        }
        public unsafe short OverlayNumber
        {
            get
            {
                return (short)Module1.GetMzOverlayNumber(mzHeader);
            }
            set
            {
                // Writes the overlay number and then notifies with OverlayNumber.
                Module1.SetMzOverlayNumber(mzHeader, (ushort)value);
                PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
                PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.OverlayNumber);
                handler = valueChangedHandler;
                if (handler != null)
                {
                    handler.Invoke(args);
                }
            }
        }
        public unsafe short OemIdentifier
        {
            get
            {
                return (short)Module1.GetMzOemId(mzHeader);
            }
            set
            {
                // Writes the OEM identifier and then notifies with OemIdentifier.
                Module1.SetMzOemId(mzHeader, (ushort)value);
                PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
                PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.OemIdentifier);
                handler = valueChangedHandler;
                if (handler != null)
                {
                    handler.Invoke(args);
                }
            }
        }
        public unsafe short OemInformation
        {
            get
            {
                return (short)Module1.GetMzOemInfo(mzHeader);
            }
            set
            {
                // Writes the OEM information field and then notifies with OemInformation.
                Module1.SetMzOemInfo(mzHeader, (ushort)value);
                PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
                PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.OemInformation);
                handler = valueChangedHandler;
                if (handler != null)
                {
                    handler.Invoke(args);
                }
            }
        }
        /// <summary>
        /// The only 32-bit field: it uses an int/uint cast instead of short/ushort, so offsets of
        /// 0x80000000 and above read as negative ints.
        /// </summary>
        public unsafe int AddressOfPeHeader
        {
            get
            {
                return (int)Module1.GetMzNewHeaderOffset(mzHeader);
            }
            set
            {
                // Only the stored offset changes; no PE header data is moved to the new position.
                Module1.SetMzNewHeaderOffset(mzHeader, (uint)value);
                PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
                PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.AddressOfPeHeader);
                handler = valueChangedHandler;
                if (handler != null)
                {
                    handler.Invoke(args);
                }
            }
        }
        /// <summary>
        /// Each get builds a new ReservedWords view whose delegates are bound to this instance, so
        /// views are cheap and stay current. A view keeps this MzHeader reachable but does not keep
        /// its native memory alive after Dispose.
        /// </summary>
        public PeLibNet.MzHeader.ReservedWords ReservedWords1
        {
            get
            {
                return new PeLibNet.MzHeader.ReservedWords(new PeLibNet.MzHeader.GetReservedWordDelegate(get_ReservedWords1), new PeLibNet.MzHeader.SetReservedWordDelegate(set_ReservedWords1));
            }
        }
        /// <summary>
        /// Target of the ReservedWords1 get delegate. A negative index becomes a large uint; for
        /// example, -1 becomes 4294967295 before reaching the native accessor, and no range check
        /// happens on this side.
        /// </summary>
        public unsafe short get_ReservedWords1(int x)
        {
            return (short)Module1.GetMzReservedWord(mzHeader, (uint)x);
        }
        /// <summary>
        /// Target of the set delegate. The event reports the whole ReservedWords1 array, not the
        /// index that changed.
        /// </summary>
        public unsafe void set_ReservedWords1(int x, short value)
        {
            Module1.SetMzReservedWord(mzHeader, (uint)x, (ushort)value);
            PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
            PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.ReservedWords1);
            handler = valueChangedHandler;
            if (handler != null)
            {
                handler.Invoke(args);
            }
        }
        /// <summary>
        /// Same construction as ReservedWords1, but bound to the second reserved-word accessors.
        /// </summary>
        public PeLibNet.MzHeader.ReservedWords ReservedWords2
        {
            get
            {
                return new PeLibNet.MzHeader.ReservedWords(new PeLibNet.MzHeader.GetReservedWordDelegate(get_ReservedWords2), new PeLibNet.MzHeader.SetReservedWordDelegate(set_ReservedWords2));
            }
        }
        /// <summary>
        /// Reads from the second reserved-word array with the same int-to-uint index cast as
        /// get_ReservedWords1.
        /// </summary>
        public unsafe short get_ReservedWords2(int x)
        {
            return (short)Module1.GetMzReservedWord2(mzHeader, (uint)x);
        }
        /// <summary>
        /// Event carries ReservedWords2 without the index, so handlers must reread the entries they
        /// care about.
        /// </summary>
        public unsafe void set_ReservedWords2(int x, short value)
        {
            Module1.SetMzReservedWord2(mzHeader, (uint)x, (ushort)value);
            PeLibNet.MzHeader.MzHeaderValueChangedHandler handler;
            PeLibNet.MzHeader.MzHeaderValueChangedArguments args = new PeLibNet.MzHeader.MzHeaderValueChangedArguments(PeLibNet.MzHeader.MzHeaderFields.ReservedWords2);
            handler = valueChangedHandler;
            if (handler != null)
            {
                handler.Invoke(args);
            }
        }
        /// <summary>
        /// Native memory is freed only when disposing is true; a call with false does nothing.
        /// </summary>
        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                Module1.delete(mzHeader);
                // Clearing the pointer after delete means a second Dispose passes null instead of
                // the address already freed.
                mzHeader = null;
            }
        }
        /// <summary>
        /// Frees the native header now and asks the runtime to skip finalization for this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
namespace PeLibNet.PeHeader
{
    /// <summary>
    /// Event payload naming the PE header field that was written; it is fixed at construction.
    /// </summary>
    public class PeHeaderChangedArguments
    {
        private PeLibNet.PeHeader.PeHeaderFields field_;
        public PeHeaderChangedArguments(PeLibNet.PeHeader.PeHeaderFields @field)
        {
            field_ = @field;
        }
        public PeLibNet.PeHeader.PeHeaderFields Field
        {
            get
            {
                return field_;
            }
        }
    }
    /// <summary>
    /// Event payload for a section edit: the section's index, the field that changed and the kind
    /// of change, all fixed at construction.
    /// </summary>
    public class SectionChangedArguments
    {
        private int section_;
        private PeLibNet.PeHeader.SectionFields field_;
        private PeLibNet.PeHeader.SectionChange change_;
        public SectionChangedArguments(int section, PeLibNet.PeHeader.SectionFields @field, PeLibNet.PeHeader.SectionChange change)
        {
            section_ = section;
            field_ = @field;
            change_ = change;
        }
        public int Section
        {
            get
            {
                return section_;
            }
        }
        public PeLibNet.PeHeader.SectionFields Field
        {
            get
            {
                return field_;
            }
        }
        public PeLibNet.PeHeader.SectionChange Change
        {
            get
            {
                return change_;
            }
        }
    }
    /// <summary>
    /// Event payload for a data directory edit: the entry's index, the field and the kind of
    /// change, fixed at construction.
    /// </summary>
    public class DataDirectoryChangedArguments
    {
        private int dataDirectory_;
        private PeLibNet.PeHeader.DataDirectoryFields field_;
        private PeLibNet.PeHeader.DataDirectoryChange change_;
        public DataDirectoryChangedArguments(int dataDirectory, PeLibNet.PeHeader.DataDirectoryFields @field, PeLibNet.PeHeader.DataDirectoryChange change)
        {
            dataDirectory_ = dataDirectory;
            field_ = @field;
            change_ = change;
        }
        public int DataDirectory
        {
            get
            {
                return dataDirectory_;
            }
        }
        public PeLibNet.PeHeader.DataDirectoryFields Field
        {
            get
            {
                return field_;
            }
        }
        public PeLibNet.PeHeader.DataDirectoryChange Change
        {
            get
            {
                return change_;
            }
        }
    }
    /// <summary>
    /// Live view of one data directory entry. It stores only the provider and the entry's index, so
    /// every Rva or Size access reads or writes the provider directly and never returns a cached
    /// value.
    /// </summary>
    public class DataDirectoryEntry
    {
        private PeLibNet.PeHeader.IDataDirectoryDataProvider header_;
        private int ddNumber_;
        /// <summary>
        /// The index is not checked here; an out-of-range number reaches the provider unchanged on
        /// the first access.
        /// </summary>
        public DataDirectoryEntry(PeLibNet.PeHeader.IDataDirectoryDataProvider header, int ddNumber)
        {
            header_ = header;
            ddNumber_ = ddNumber;
        }
        public int Rva
        {
            get
            {
                // Each read goes to the provider, so a value changed through another entry object
                // for the same index shows up here at once.
                return header_.GetImageDataDirectoryRva(ddNumber_);
            }
            set
            {
                // Writes go to the provider, which decides any validation and notification.
                header_.SetImageDataDirectoryRva(ddNumber_, value);
            }
        }
        public int Size
        {
            get
            {
                // Size is read fresh from the provider on each access, paired with the same stored
                // index as Rva.
                return header_.GetImageDataDirectorySize(ddNumber_);
            }
            set
            {
                // Size and Rva are separate provider calls, so setting both does two writes with
                // no combined update.
                header_.SetImageDataDirectorySize(ddNumber_, value);
            }
        }
    }
    /// <summary>
    /// Indexer over a provider's data directory entries; it holds no list of entries and so has no
    /// count of its own.
    /// </summary>
    public class DataDirectory
    {
        private PeLibNet.PeHeader.IDataDirectoryDataProvider header_;
        public DataDirectory(PeLibNet.PeHeader.IDataDirectoryDataProvider header)
        {
            header_ = header;
        }
        /// <summary>
        /// Each access returns a new DataDirectoryEntry, so two reads of the same index give
        /// distinct objects that share the same provider and the same index.
        /// </summary>
        public PeLibNet.PeHeader.DataDirectoryEntry this[int ddNumber]
        {
            get
            {
                return new PeLibNet.PeHeader.DataDirectoryEntry(header_, ddNumber);
            }
        }
    }
}
