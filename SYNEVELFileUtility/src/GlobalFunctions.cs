/*
 * Declares kernel32 timer imports and integer helpers; And puts the bounds of two chunks in order
 * with Sort and returns their shared part as a Missing, or null when they share nothing.
 */
using System.Runtime.InteropServices;

internal class GlobalFunctions
{
    /// <summary>
    /// The pointer parameters mean these can only be called from unsafe code; each call writes the
    /// value to the long it points to.
    /// </summary>
    [DllImport("Kernel32.dll", EntryPoint = "QueryPerformanceFrequency")]
    public unsafe extern static bool QueryPerformanceFrequency(long* a_piFrequency);

    [DllImport("KERNEL32", EntryPoint = "QueryPerformanceCounter")]
    public unsafe extern static bool QueryPerformanceCounter(long* a_piPerformanceCounter);

    /// <summary>
    /// Bubble sort, ascending and in place: passes repeat until one makes no swap, and the same
    /// array is returned.
    /// </summary>
    internal static int[] Sort(int[] a)
    {
        bool swapped;
        do
        {
            swapped = false;
            for (int index = 0; index < a.Length - 1; index++)
            {
                int left = a[index];
                int right = a[index + 1];
                if (left > right)
                {
                    a[index + 1] = left;
                    a[index] = right;
                    swapped = true;
                }
            }
        } while (swapped);
        return a;
    }

    internal static SYNEVEL.FileUtility.Missing And(int a_Pos, int a_Len, int a_Pos2, int a_Len2)
    {
        int[] bounds = new int[4] { a_Pos, 0, a_Pos2, 0 };
        int end = a_Len + a_Pos;
        bounds[1] = end;
        bounds[3] = a_Pos2 + a_Len2;
        int[] sorted = Sort(bounds);
        // The first chunk lies wholly before or after the second, touching counts: (0,10) and
        // (20,5) sort to {0,10,20,25}.
        if ((sorted[0] == a_Pos && sorted[1] == end) || (sorted[2] == a_Pos && sorted[3] == end))
        {
            return null;
        }
        SYNEVEL.FileUtility.Missing missing = new SYNEVEL.FileUtility.Missing();
        // Otherwise the middle two bounds are the overlap: (0,10) and (5,10) sort to {0,5,10,15},
        // giving Pos 5, Len 5.
        int gapStart = sorted[1];
        missing.Pos = gapStart;
        missing.Len = sorted[2] - gapStart;
        return missing;
    }
}
