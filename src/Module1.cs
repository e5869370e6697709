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
    /// Fixed-address statics stay pinned at one address for the life of their domain, so native
    /// code can keep a raw pointer to them without the garbage collector moving the value. This is
    /// one of four progress-state slots; they are separate fields, so code that moves a state along
    /// must write each slot itself.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State PreviousState;

    /// <summary>
    /// This-call entry points take the native object as the first argument, so p0 must be a live
    /// facet pointer, never null or already released. SetLastError asks the marshaller to save the
    /// thread's last error after the call, to be read through Marshal.GetLastWin32Error before any
    /// other interop call overwrites it.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void ReleaseFacet(std.locale.facet* p0);

    /// <summary>
    /// Pinned for the same reason as PreviousState. Writing it from several threads needs outside
    /// locking, because nothing here makes the field atomic.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State CurrentState;

    /// <summary>
    /// Returns a facet pointer derived from p0 and the unsigned offset p1. The result belongs to
    /// the same locale object, so it must not outlive p0's owner.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.locale.facet* OffsetFacet(std.locale.facet* p0, uint p1);

    /// <summary>
    /// Pinned state slot. LastState and FinalState are distinct fields, so reading one tells
    /// nothing about the other.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State LastState;

    /// <summary>
    /// The one-byte marshal matches a native C++ bool. The default four-byte Win32 BOOL would read
    /// three extra bytes and could turn false into true.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    [return: MarshalAs(UnmanagedType.U1)]
    public static extern unsafe bool IsStreamGood(std.ios_base* p0);

    /// <summary>
    /// Pinned like the other state slots, so native code may hold its address across calls.
    /// </summary>
    [FixedAddressValueType]
    internal static b.Progress.State FinalState;

    /// <summary>
    /// p0 is the string object to construct in place. The caller owns its storage and must pair
    /// this with DisposeString exactly once.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.ManagedBuffer* CreateString(std.ManagedBuffer* p0);

    /// <summary>
    /// Pinned flag that native code may poll by address. Without a volatile or interlocked access,
    /// a reader on another thread is not guaranteed to see an update promptly.
    /// </summary>
    [FixedAddressValueType]
    internal static bool IsCancelled;

    /// <summary>
    /// Copies p1 into the existing string p0 and returns p0. Both must already be constructed, and
    /// assigning p0 to itself goes through the same call.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.ManagedBuffer* AssignString(std.ManagedBuffer* p0, std.ManagedBuffer* p1);

    /// <summary>
    /// Pinned counter. Plain increments on it are not atomic; InterlockedExchange below is the only
    /// atomic access declared here.
    /// </summary>
    [FixedAddressValueType]
    internal static int PendingCount;

    /// <summary>
    /// Pinned counter, separate from PendingCount, so resetting one leaves the other untouched.
    /// </summary>
    [FixedAddressValueType]
    internal static int RetryCount;

    /// <summary>
    /// p1 must point to a null-terminated byte string. A null pointer or a missing terminator makes
    /// the native side read past the buffer.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.ManagedBuffer* AssignCString(std.ManagedBuffer* p0, sbyte* p1);

    /// <summary>
    /// Start of the per-domain exit-callback list. Together with the end pointer and the size, it
    /// must be updated as one unit, or a walk of the list can read stale slots.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitbegin_app_domain;

    /// <summary>
    /// Ends the lifetime of a string built by CreateString or AssignString. Calling it twice on one
    /// object, or once on an unconstructed object, corrupts the native heap.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void DisposeString(std.ManagedBuffer* p0);

    /// <summary>
    /// Pinned handler slot, so native code can store into it by address.
    /// </summary>
    [FixedAddressValueType]
    internal static b.NativeValueSlot ActiveHandler;

    /// <summary>
    /// The returned pointer points into p0's own storage. It becomes invalid once p0 is assigned,
    /// appended to or disposed.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe sbyte* GetStringData(std.ManagedBuffer* p0);

    /// <summary>
    /// End marker of the exit-callback list. The list holds (end minus begin) entries; for example,
    /// 3 stored callbacks put end three pointer-slots past begin.
    /// </summary>
    [FixedAddressValueType]
    internal static unsafe delegate*<void>* __onexitend_app_domain;

    /// <summary>
    /// Ends a block built by InitBlock. p0 must not be used afterwards.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void DisposeBlock(std.ck* p0);

    /// <summary>
    /// Capacity of the exit-callback list in entries. Appending past it needs the list to grow
    /// first, or writes go beyond the allocation.
    /// </summary>
    [FixedAddressValueType]
    internal static uint __exit_list_size_app_domain;

    /// <summary>
    /// Returns p0 after combining it with p1, as an assignment-style call. Both pointers must be
    /// live.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.ValueCopier* CombineCx(std.ValueCopier* p0, std.ValueCopier* p1);

    /// <summary>
    /// Appends one byte to p0 and returns p0, so calls can be chained. Any pointer taken earlier
    /// from GetStringData may become invalid here.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.ManagedBuffer* AppendChar(std.ManagedBuffer* p0, sbyte p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.ArrayCursor* CombineDr(std.ArrayCursor* p0, std.ArrayCursor* p1);

    /// <summary>
    /// Fills p0 from p1 using the signed length p2. Zero copies nothing, and a negative value has
    /// no defined meaning on this signature.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.bj* FillBuffer(std.bj* p0, sbyte* p1, int p2);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.bj* ResizeBuffer(std.bj* p0, int p1, int p2);

    /// <summary>
    /// Constructs a block over p1 using three signed ints, and returns p0. Each block built here
    /// must be released by exactly one of DisposeBlock or FreeBlock.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.ck* InitBlock(std.ck* p0, sbyte* p1, int p2, int p3, int p4);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void FreeBlock(std.ck* p0);

    /// <summary>
    /// Native allocation of p0 bytes. Memory from here must go back through delete, never through
    /// ReleaseRawBuffer or the managed heap.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* @new(uint p0);

    /// <summary>
    /// Size of the native exception object. The exception helpers below use it to reserve storage
    /// before copying an exception.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern int __CxxQueryExceptionSize();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int __CxxDetectRethrow(void* p0);

    /// <summary>
    /// No DllImport attribute, so these bodies are native code in the same image, called directly
    /// without marshalling. Pointer arguments must therefore already match the native layout
    /// exactly.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe uint ReadBlockSize(std.ck* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetPeHeader32Field(PeLib.PeHeader32* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetPeHeader32Field(PeLib.PeHeader32* p0, uint p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void WriteExportName(PeLib.ExportDirectory* p0, std.ManagedBuffer* p1, uint p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetExportNameCount(PeLib.ExportDirectory* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void ClearExportDirectory(PeLib.ExportDirectory* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe int FindExportIndex(PeLib.ExportDirectory* p0, std.ManagedBuffer* p1);

    /// <summary>
    /// Signed return, unlike most getters here; the callers are expected to branch on its value. p4
    /// is the header the table is built against and must belong to the same image as p0.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe int BuildExportTable(PeLib.ExportDirectory* p0, std.ManagedBuffer* p1, uint p2, uint p3, PeLib.PeHeader* p4);

    /// <summary>
    /// Copies p2 entries from p1. p1 must hold at least p2 entries.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void CopyExportEntries(PeLib.ExportDirectory* p0, std.cs* p1, uint p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetExportOrdinalBase(PeLib.ExportDirectory* p0, uint p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetExportFunctionCount(PeLib.ExportDirectory* p0);

    /// <summary>
    /// p2 and p3 bound the names read into p1. A count of zero leaves p1 unchanged as far as this
    /// signature shows.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe int ReadExportNames(PeLib.ExportDirectory* p0, std.ManagedBuffer* p1, uint p2, uint p3);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void ReleaseExportName(PeLib.ExportDirectory* p0, std.ManagedBuffer* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe std.ManagedBuffer* GetExportNameAt(PeLib.ExportDirectory* p0, std.ManagedBuffer* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetExportOrdinalCount(PeLib.ExportDirectory* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetExportAddressCount(PeLib.ExportDirectory* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetExportNamePointerCount(PeLib.ExportDirectory* p0);

    /// <summary>
    /// The export directory is reached through both 16-bit and 32-bit accessors, for example the
    /// ordinal base and the characteristics. Writing through the 16-bit setter affects only the low
    /// 16 bits as this signature presents them, so a value such as 0x10001 cannot pass through it.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetExportOrdinalBase16(PeLib.ExportDirectory* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetExportMajorVersion(PeLib.ExportDirectory* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetExportTimeStamp(PeLib.ExportDirectory* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetExportNameRva(PeLib.ExportDirectory* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetExportAddressRva(PeLib.ExportDirectory* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetExportOrdinalRva(PeLib.ExportDirectory* p0);

    /// <summary>
    /// The minor version comes back as a 32-bit value while the major version comes back as 16
    /// bits, so mixing the two in arithmetic needs an explicit widening.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetExportMinorVersion(PeLib.ExportDirectory* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetExportFlags(PeLib.ExportDirectory* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetExportMajorVersion(PeLib.ExportDirectory* p0, uint p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetExportMinorVersion(PeLib.ExportDirectory* p0, uint p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetExportTimeStamp(PeLib.ExportDirectory* p0, uint p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetExportOrdinalBase16(PeLib.ExportDirectory* p0, ushort p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetExportCharacteristics16(PeLib.ExportDirectory* p0, ushort p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetExportNameRva(PeLib.ExportDirectory* p0, uint p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetExportAddressRva(PeLib.ExportDirectory* p0, uint p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetExportOrdinalRva(PeLib.ExportDirectory* p0, uint p1);

    /// <summary>
    /// The function, name-pointer and ordinal counts are set separately. Changing one leaves the
    /// others as they were, so the counts must be kept consistent with the tables by whoever calls
    /// these.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetExportFunctionCount(PeLib.ExportDirectory* p0, uint p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetExportNamePointerCount(PeLib.ExportDirectory* p0, uint p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetExportOrdinalCount(PeLib.ExportDirectory* p0, uint p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe PeLib.InputBuffer* ReadInputString(PeLib.InputBuffer* p0, std.cs* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void ReadInputBytes(PeLib.InputBuffer* p0, sbyte* p1, uint p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SkipInputString(PeLib.InputBuffer* p0, std.cs* p1);

    /// <summary>
    /// Loads the DOS header from p1. p2 and p3 delimit the part of the buffer to read, and p1 must
    /// cover that whole range. The returned error code must be checked before any getter is
    /// trusted.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe PeLib.error_code LoadMzHeader(PeLib.MzHeader* p0, byte* p1, uint p2, uint p3);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe PeLib.error_code LoadMzHeaderFromString(PeLib.MzHeader* p0, std.ManagedBuffer* p1);

    /// <summary>
    /// Checks one named field. ValidateMzHeader checks the header as a whole, so a pass here says
    /// nothing about the other fields.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe PeLib.valid_code ValidateMzField(PeLib.MzHeader* p0, PeLib.MzHeader.MzField p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe PeLib.valid_code ValidateMzHeader(PeLib.MzHeader* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzField(PeLib.MzHeader* p0, PeLib.MzHeader.MzField p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void ResetMzHeader(PeLib.MzHeader* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void WriteMzString(PeLib.MzHeader* p0, std.cs* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetMzFieldCount(PeLib.MzHeader* p0);

    /// <summary>
    /// Writes the header into p1 under the unsigned parameter p2 and reports failure through the
    /// error code rather than by throwing.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe PeLib.error_code ExportMzHeaderData(PeLib.MzHeader* p0, std.ManagedBuffer* p1, uint p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetMzSignature(PeLib.MzHeader* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetMzLastPageBytes(PeLib.MzHeader* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetMzPageCount(PeLib.MzHeader* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetMzRelocCount(PeLib.MzHeader* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetMzHeaderParagraphs(PeLib.MzHeader* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetMzMinAlloc(PeLib.MzHeader* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetMzMaxAlloc(PeLib.MzHeader* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetMzInitialSs(PeLib.MzHeader* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetMzInitialSp(PeLib.MzHeader* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetMzChecksum(PeLib.MzHeader* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetMzInitialIp(PeLib.MzHeader* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetMzInitialCs(PeLib.MzHeader* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetMzRelocTableOffset(PeLib.MzHeader* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetMzOverlayNumber(PeLib.MzHeader* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetMzReserved(PeLib.MzHeader* p0);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetMzOemId(PeLib.MzHeader* p0);

    /// <summary>
    /// The new-header offset is the only 32-bit DOS field here; every other DOS getter returns 16
    /// bits.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe uint GetMzNewHeaderOffset(PeLib.MzHeader* p0);

    /// <summary>
    /// p1 is an index into the header. An index past the field count is not checked on this side of
    /// the boundary.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetMzWordAt(PeLib.MzHeader* p0, uint p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe ushort GetMzByteAt(PeLib.MzHeader* p0, uint p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzLastPageBytes(PeLib.MzHeader* p0, ushort p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzPageCount(PeLib.MzHeader* p0, ushort p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzRelocCount(PeLib.MzHeader* p0, ushort p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzHeaderParagraphs(PeLib.MzHeader* p0, ushort p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzMinAlloc(PeLib.MzHeader* p0, ushort p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzMaxAlloc(PeLib.MzHeader* p0, ushort p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzInitialSs(PeLib.MzHeader* p0, ushort p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzInitialSp(PeLib.MzHeader* p0, ushort p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzChecksum(PeLib.MzHeader* p0, ushort p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzInitialIp(PeLib.MzHeader* p0, ushort p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzInitialCs(PeLib.MzHeader* p0, ushort p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzRelocTableOffset(PeLib.MzHeader* p0, ushort p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzOverlayNumber(PeLib.MzHeader* p0, ushort p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzReserved(PeLib.MzHeader* p0, ushort p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzOemId(PeLib.MzHeader* p0, ushort p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzOemInfo(PeLib.MzHeader* p0, ushort p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzNewHeaderOffset(PeLib.MzHeader* p0, uint p1);

    /// <summary>
    /// SetMzFieldAt and SetMzWordAt both take an index and a 16-bit value. Writing by index
    /// bypasses the named setters, so both routes must agree on field order.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzFieldAt(PeLib.MzHeader* p0, uint p1, ushort p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void SetMzWordAt(PeLib.MzHeader* p0, uint p1, ushort p2);

    /// <summary>
    /// A pure function of its two arguments, with no object pointer.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern uint CombineFlags(uint p0, uint p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe PeLib.OutputBuffer* WriteOutputString(PeLib.OutputBuffer* p0, std.cs* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void WriteOutputBytes(PeLib.OutputBuffer* p0, sbyte* p1, uint p2);

    /// <summary>
    /// Returns a pointer into the header object p0, valid only while p0 lives.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe PeLib.PELIB_IMAGE_DOS_HEADER* GetDosHeader(PeLib.PELIB_IMAGE_DOS_HEADER* p0);

    /// <summary>
    /// Reads a section from p1 into p0, with p2 as an extra argument. The matching WriteSection
    /// writes to an output buffer, so a read followed by a write only round-trips if
    /// ValidateSection passes in between.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void ReadSection(PeLib.PeHeaderStruct* p0, PeLib.InputBuffer* p1, PeLib.br* p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void WriteSection(PeLib.PeHeaderStruct* p0, PeLib.OutputBuffer* p1);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe PeLib.valid_code ValidateSection(PeLib.PeHeaderStruct* p0);

    /// <summary>
    /// Raises a native C++ exception with p0 as the object and p1 describing its type. Control does
    /// not return normally to the caller.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void _CxxThrowException(void* p0, _s__ThrowInfo* p1);

    /// <summary>
    /// The second argument must be the value returned by __CxxRegisterExceptionObject for that same
    /// object, so each register call is paired with one unregister call.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void __CxxUnregisterExceptionObject(void* p0, int p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void delete(void* p0);

    /// <summary>
    /// Exception filter helper. Its int result decides whether a handler catches the exception, so
    /// it must stay free of side effects that depend on that choice.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int __CxxExceptionFilter(void* p0, void* p1, int p2, void* p3);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void ReleaseRawBuffer(void* p0);

    /// <summary>
    /// Like the C routine of the same name, the copy is not null-terminated when the source is p2
    /// bytes or longer. Callers must write the terminator themselves.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe sbyte* strncpy(sbyte* p0, sbyte* p1, uint p2);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int __CxxRegisterExceptionObject(void* p0, void* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void _invalid_parameter(char* p0, char* p1, char* p2, uint p3, uint p4);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void ReleaseLocaleImp(std.locale._Locimp* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void CopyLocaleImp(std.locale._Locimp* p0, std.locale._Locimp* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.exception* AssignException(std.exception* p0, std.exception* p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.exception* CopyException(std.exception* p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void DisposeException(std.exception* p0);

    /// <summary>
    /// Returns nonzero and copies nothing when the count p3 exceeds the destination size p1. The
    /// regions may overlap.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int memmove_s(void* p0, uint p1, void* p2, uint p3);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.ThisCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe std.ManagedBuffer* AppendCString(std.ManagedBuffer* p0, sbyte* p1);

    /// <summary>
    /// Like the C routine, this returns the byte count, or (uint)-1 when a character cannot be
    /// converted. The output is not terminated when the limit p2 is reached.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe uint wcstombs(sbyte* p0, char* p1, uint p2);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe void* AllocateRawBuffer(uint p0);

    /// <summary>
    /// Atomic compare-and-swap. *p0 becomes p1 only if it still equals p2, and the previous value
    /// is returned either way, so success means the result equals p2.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void* __InlineInterlockedCompareExchangePointer(void** p0, void* p1, void* p2);

    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.Unmanaged)]
    public static extern unsafe void* _getFiberPtrId();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void _amsg_exit(int p0);

    /// <summary>
    /// Atomically stores p1 and returns the old value. Paired with Sleep, this makes a spin-wait
    /// that yields instead of burning the CPU.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern unsafe int InterlockedExchange(int* p0, int p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.StdCall, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void Sleep(uint p0);

    /// <summary>
    /// The delegates and strings here are marshalled managed objects. They stay valid only during
    /// the call, so native code must not keep them.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void LogFatalError(string p0, System.Exception p1);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void LogMessage(string p0);

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void ShutdownRuntime();

    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void ChainException(System.Exception p0, System.Exception p1);

    /// <summary>
    /// The native side keeps this handler beyond the call. The delegate must therefore stay
    /// reachable, or the garbage collector may collect it while native code still calls it.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void RegisterExitHandler(System.EventHandler p0);

    /// <summary>
    /// Runs exit processing. Callbacks registered after it runs are not guaranteed to be called.
    /// </summary>
    [DllImport("", EntryPoint = "", CallingConvention = CallingConvention.Cdecl, SetLastError = true)]
    [SuppressUnmanagedCodeSecurity]
    [MethodImpl(MethodImplOptions.Unmanaged)]
    public static extern void _cexit();
}
