// Stand-in for the C runtime (malloc, free, new, delete, memset, strlen, strchr, exit, pow, sqrt,
// atan2, _time64). The program keeps addresses in 4-byte int slots, so every block comes from one
// region mapped below 2 GB, handed out first-fit from a free list; free gives the block back.
using System;
using System.Runtime.InteropServices;

internal static unsafe partial class Module1
{
    [DllImport("libc", SetLastError = true)]
    private static extern IntPtr mmap(IntPtr addr, UIntPtr length, int prot, int flags, int fd, IntPtr offset);

    private const long HeapBase = 0x10000000;
    private const int LowHeapSize = 256 << 20;
    // A block is an 8-byte header (its size, header included, and the next free block) and its bytes.
    private static byte* heapStart;
    private static int freeList;

    private static void HeapInit()
    {
        // PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS
        IntPtr region = mmap((IntPtr)HeapBase, (UIntPtr)(uint)LowHeapSize, 3, 0x22, -1, IntPtr.Zero);
        if ((long)region == -1 || (long)region + LowHeapSize > int.MaxValue)
        {
            throw new OutOfMemoryException("the low heap could not be mapped below 2 GB");
        }
        heapStart = (byte*)region;
        freeList = (int)region;
        *(int*)region = LowHeapSize;
        *(int*)((byte*)region + 4) = 0;
    }

    internal static void* malloc(uint size)
    {
        if (heapStart == null)
        {
            HeapInit();
        }
        if (size > LowHeapSize)
        {
            return null;
        }
        int need = (int)((size + 15u) & ~7u);
        int prev = 0;
        for (int block = freeList; block != 0; prev = block, block = *(int*)(block + 4))
        {
            int blockSize = *(int*)block;
            if (blockSize < need)
            {
                continue;
            }
            int next = *(int*)(block + 4);
            if (blockSize - need >= 16)
            {
                // Split: the rest stays free in the block's place.
                int rest = block + need;
                *(int*)rest = blockSize - need;
                *(int*)(rest + 4) = next;
                next = rest;
                *(int*)block = need;
            }
            if (prev == 0) freeList = next; else *(int*)(prev + 4) = next;
            return (void*)(block + 8);
        }
        return null;
    }

    internal static void free(void* p)
    {
        if (p == null)
        {
            return;
        }
        int block = (int)p - 8;
        // The free list is kept in address order so that neighbours join again.
        int prev = 0;
        int next = freeList;
        while (next != 0 && next < block)
        {
            prev = next;
            next = *(int*)(next + 4);
        }
        *(int*)(block + 4) = next;
        if (next != 0 && block + *(int*)block == next)
        {
            *(int*)block += *(int*)next;
            *(int*)(block + 4) = *(int*)(next + 4);
        }
        if (prev == 0)
        {
            freeList = block;
        }
        else
        {
            *(int*)(prev + 4) = block;
            if (prev + *(int*)prev == block)
            {
                *(int*)prev += *(int*)block;
                *(int*)(prev + 4) = *(int*)(block + 4);
            }
        }
    }

    /// <summary>The usable size of a block from malloc.</summary>
    internal static uint _msize(void* p)
    {
        return (uint)(*(int*)((byte*)p - 8) - 8);
    }

    internal static void* @new(uint size)
    {
        return malloc(size);
    }

    internal static void delete(void* p)
    {
        free(p);
    }

    internal static void* memset(void* dest, int c, uint count)
    {
        for (uint i = 0; i < count; i++)
        {
            ((byte*)dest)[i] = (byte)c;
        }
        return dest;
    }

    internal static uint strlen(sbyte* s)
    {
        uint length = 0;
        while (s[length] != 0)
        {
            length++;
        }
        return length;
    }

    /// <summary>strchr: the first c in s, the terminating zero included, or null.</summary>
    internal static sbyte* strchr(sbyte* s, int c)
    {
        for (; ; s++)
        {
            if (*s == (sbyte)c)
            {
                return s;
            }
            if (*s == 0)
            {
                return null;
            }
        }
    }

    internal static void exit(int status)
    {
        Console.Out.Flush();
        Environment.Exit(status);
    }

    internal static double pow(double x, double y) => Math.Pow(x, y);

    internal static double sqrt(double x) => Math.Sqrt(x);

    internal static double atan2(double y, double x) => Math.Atan2(y, x);

    /// <summary>Seconds since 1970; written to timer as well when it is not null.</summary>
    internal static long _time64(nint timer)
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        if (timer != 0)
        {
            *(long*)timer = now;
        }
        return now;
    }
}
