namespace ScreenTransfer
{
    /// <summary> Provides methods to perform multiplication,
    /// division and powers in the Galois Field GF(2^w),
    /// where w is 4, 8 or 16.
    /// </summary>
    public class GFArithmetics
    {
        // *****************************Instance variables***********************************
        /// <summary> Number of elements of the field (2^w)
        /// </summary>
        public static int x_to_w;
        /// <summary>
        /// Counts InitTables calls. Tables are built on the first call only and freed when the
        /// count falls from 1, so every InitTables needs a matching FreeTables. The w of later
        /// calls is ignored.
        /// </summary>
        private static int instances = 0;

        // Primitive polynomials (octal digits) for Galois Fields GF(2^4), GF(2^8) and GF(2^16)
        private static int prim_poly_4 = 23;
        private static int prim_poly_8 = 435;
        private static int prim_poly_16 = 210013;

        //Stores the logarithm (power of x, or alpha) of each binary value in index
        public unsafe static ushort* GFlog = null;

        //Stores the x (or alpha) values in Galois Field corresp to  binary value in index
        public unsafe static ushort* GFilog = null;

        // Used for thread synchronization
        private static object lockObj = new object();
        // *****************************Methods**********************************************

        public static unsafe void InitTables(int w)
        {
            lock (lockObj)
            {
                instances++;
                if (GFlog != null || instances != 1)
                    return;

                x_to_w = 1 << w;
                int b;
                int j;
                int prim_poly;
                switch (w)
                {
                    case 4:
                        // The digits of the decimal literal are reread as base 8. The leading "0"
                        // does not change the value.
                        prim_poly = System.Convert.ToInt32("0" + prim_poly_4.ToString(), 8);
                        break;
                    case 8:
                        prim_poly = System.Convert.ToInt32("0" + prim_poly_8.ToString(), 8);
                        break;
                    case 16:
                        prim_poly = System.Convert.ToInt32("0" + prim_poly_16.ToString(), 8);
                        break;
                    default:
                        throw new System.ArgumentOutOfRangeException("Word length can be only 4, 8 or 16 bits.");
                }

                // Two bytes per ushort entry, with 2^w entries in each table. This unmanaged
                // memory is released only by FreeTables.
                GFlog = (ushort*)System.Runtime.InteropServices.Marshal.AllocHGlobal(x_to_w * 2);
                GFilog = (ushort*)System.Runtime.InteropServices.Marshal.AllocHGlobal(x_to_w * 2);

                // Walks the powers of alpha. Each step multiplies by x with a shift and reduces by
                // the polynomial when bit w is set. For w = 4 the loop runs 15 times, and GFilog
                // begins 1, 2, 4, 8. GFlog[0] is never written, so zero must be handled before any
                // lookup.
                b = 1;
                for (j = 0; j < x_to_w - 1; j++)
                {
                    GFlog[b] = (ushort)j;
                    GFilog[j] = (ushort)b;
                    b = b << 1;

                    if ((b & x_to_w) != 0)
                    {
                        b = b ^ prim_poly;
                    }
                }
            }
        }

        public static unsafe void FreeTables()
        {
            lock (lockObj)
            {
                if (instances == 1)
                {
                    System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)GFlog);
                    System.Runtime.InteropServices.Marshal.FreeHGlobal((System.IntPtr)GFilog);
                    GFlog = null;
                    GFilog = null;
                }
                instances--;
            }
        }

        /// <summary> 
        /// Multiply elements in the Galois Field GF(2^x)
        /// </summary>
        /// <param name="a">First factor
        /// </param>
        /// <param name="b">Second factor
        /// </param>
        /// <returns> The product of those two numbers                
        /// </returns>
        public static unsafe ushort Multiply(ushort a, ushort b)
        {
            // Zero has no logarithm, and any product with zero is zero.
            if ((a == 0) || (b == 0)) return 0;

            int sum_log = GFlog[a] + GFlog[b];

            // Logs are taken modulo 2^w - 1. A sum is at most 2(2^w - 2), so one subtraction
            // brings it back into range. Example for w = 8: 200 + 100 = 300, which becomes 45.
            if (sum_log >= x_to_w - 1)
            {
                sum_log = sum_log - (x_to_w - 1);
            }

            return GFilog[sum_log];
        }

        /// <summary> 
        /// Divide elements in the Galois Field GF(2^x)
        /// </summary>
        /// <param name="a">Dividend
        /// </param>
        /// <param name="b">Divisor
        /// </param>
        /// <returns> The quotient of those two numbers                
        /// </returns>
        public static unsafe ushort Divide(ushort a, ushort b)
        {
            // A zero divisor gives 0 instead of an exception.
            if ((a == 0) || (b == 0)) return 0;

            int sum_log = GFlog[a] - GFlog[b];

            // The difference lies in -(2^w - 2) .. 2^w - 2, so one addition suffices.
            if (sum_log < 0)
            {
                sum_log = sum_log + (x_to_w - 1);
            }

            return GFilog[sum_log];
        }

        /// <summary> 
        /// Raise α to a power in the Galois Field GF(2^x)
        /// </summary>
        /// <param name="a">α
        /// </param>
        /// <param name="p">power
        /// </param>
        /// <returns> α^p (a to the power of p)                
        ///</returns>
        public static ushort Pow(ushort a, ushort p)
        {
            // Uses p - 1 repeated multiplications, so the cost grows linearly with p. Pow(0, 0) is
            // 1 and Pow(0, p) is 0 for p > 0.
            switch (p)
            {
                case 0:
                    return 1;
                default:
                    ushort res = a;
                    for (int i = 1; i < p; i++)
                        res = Multiply(res, a);
                    return res;
            }
        }
    }
}
