// Stand-in for the C runtime heap behind operator new and delete (outside code, not part of this
// library). The native structures keep their pointers in 4 bytes, so every block must lie below
// 2 GB: each block is its own anonymous mapping from libc's mmap with MAP_32BIT, and comes back
// zero-filled. Linux x86-64 only.
using System;
using System.Runtime.InteropServices;

internal static class CRuntimeHeap
{
    const int PROT_READ = 1, PROT_WRITE = 2, MAP_PRIVATE = 2, MAP_ANONYMOUS = 0x20, MAP_32BIT = 0x40;
    /// <summary>
    /// Each block starts with its mapping's length; the caller gets the bytes after it.
    /// </summary>
    const int HeaderSize = 16;

    [DllImport("libc", EntryPoint = "mmap", SetLastError = true)]
    static extern IntPtr mmap(IntPtr address, UIntPtr length, int protection, int flags, int fd, IntPtr offset);

    [DllImport("libc", EntryPoint = "munmap", SetLastError = true)]
    static extern int munmap(IntPtr address, UIntPtr length);

    public static unsafe void* Allocate(uint size)
    {
        ulong length = (ulong)size + HeaderSize;
        IntPtr block = mmap(IntPtr.Zero, (UIntPtr)length, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, IntPtr.Zero);
        if (block == new IntPtr(-1))
            throw new OutOfMemoryException();
        if ((ulong)block.ToInt64() + length > 0x80000000UL)
        {
            munmap(block, (UIntPtr)length);
            throw new OutOfMemoryException();
        }
        *(ulong*)block = length;
        return (byte*)block + HeaderSize;
    }

    public static unsafe void Free(void* pointer)
    {
        if (pointer == null)
            return;
        byte* block = (byte*)pointer - HeaderSize;
        munmap((IntPtr)block, (UIntPtr)(*(ulong*)block));
    }
}
