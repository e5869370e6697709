// Stand-in for the C runtime heap behind operator new and delete (outside code, not part of this
// library). The native structures keep their pointers in 4 bytes, so every block must lie below
// 2 GB: each block is its own anonymous mapping from libc's mmap, asked for at a low address hint
// (MAP_32BIT as well, which only x86-64 kernels know), and comes back zero-filled. Linux.
using System;
using System.Runtime.InteropServices;

internal static class CRuntimeHeap
{
    const int PROT_READ = 1, PROT_WRITE = 2, MAP_PRIVATE = 2, MAP_ANONYMOUS = 0x20, MAP_32BIT = 0x40;
    /// <summary>
    /// Each block starts with its mapping's length; the caller gets the bytes after it.
    /// </summary>
    const int HeaderSize = 16;
    /// <summary>
    /// Hints run from Lowest up to Limit, each just past the last block handed out.
    /// </summary>
    const ulong Lowest = 0x10000000UL, Limit = 0x80000000UL, Step = 0x100000UL;
    static ulong next = Lowest;

    [DllImport("libc", EntryPoint = "mmap", SetLastError = true)]
    static extern IntPtr mmap(IntPtr address, UIntPtr length, int protection, int flags, int fd, IntPtr offset);

    [DllImport("libc", EntryPoint = "munmap", SetLastError = true)]
    static extern int munmap(IntPtr address, UIntPtr length);

    public static unsafe void* Allocate(uint size)
    {
        ulong length = (ulong)size + HeaderSize;
        for (ulong tried = 0; tried < Limit; tried += Math.Max(length, Step))
        {
            if (next + length > Limit)
                next = Lowest;
            IntPtr block = mmap((IntPtr)(long)next, (UIntPtr)length, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS | MAP_32BIT, -1, IntPtr.Zero);
            if (block == new IntPtr(-1))
                break;
            ulong start = (ulong)block.ToInt64();
            if (start + length <= Limit)
            {
                next = start + length;
                *(ulong*)block = length;
                return (byte*)block + HeaderSize;
            }
            // The hint was taken and the kernel placed the block high: try further on.
            munmap(block, (UIntPtr)length);
            next += Math.Max(length, Step);
        }
        throw new OutOfMemoryException();
    }

    public static unsafe void Free(void* pointer)
    {
        if (pointer == null)
            return;
        byte* block = (byte*)pointer - HeaderSize;
        munmap((IntPtr)block, (UIntPtr)(*(ulong*)block));
    }
}
