/*
 * Wraps the native LZO library to compress and restore byte arrays. The constructor initializes
 * the library and allocates work memory, which every Compress and Decompress call on the instance
 * passes to the native routines. Compress produces a self-describing block: an 8-byte header with
 * the original length and the compressed length, followed by the compressed bytes. Decompress
 * reads that header, checks it, and rebuilds an array of exactly the original length. Dispose
 * drops the managed arrays and marks the instance disposed.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Whiteboard
{
    /// <summary>
    /// Datenkompression und Dekompression
    /// </summary>
    public class LZO : IDisposable
    {
        private bool disposed;
        /// <summary>
        /// Scratch memory for the native routines, created in the constructor and shared by every
        /// call on this instance, so one instance should not compress or decompress on two threads
        /// at once.
        /// </summary>
        private byte[] workMemory;
        private byte[] compressBuffer = new byte[66585];
        private byte[] decompressBuffer = new byte[65535];
        private int compressedDataLength;
        private int decompressedDataLength;

        /// <summary>
        /// initialisiert den Kompressor und setzt den genutzten Speicher
        /// </summary>
        public LZO()
        {
            // The native init routine returns 0 on success; any other value stops construction
            // with an exception, so no instance exists over an uninitialized library.
            if (__lzo_init3() != 0)
                throw new Exception("Initialization of LZO-Compressor failed !");
            workMemory = new byte[65536];
        }

        /// <summary>
        /// Freigabe der Ressourcen des Kompressors
        /// </summary>
        ~LZO()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }

        /// <summary>
        /// Freigabe des (un)verwalteten Speichers
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            //  Weitere Sicherheitsbedingung dass nicht zweimal aufgerufen wird !
            if (!disposed)
            {
                // The disposed flag turns every later call, including the finalizer's, into a
                // no-op; releasing here only means dropping the array references.
                if (workMemory != null)
                {
                    workMemory = null;
                }

                //Dispose Managed Variables...
                if (compressBuffer != null)
                {
                    compressBuffer = null;
                }
                if (decompressBuffer != null)
                {
                    decompressBuffer = null;
                }
                //Inform framework method called...
                disposed = true;

                //  Belegte Ressourcen freigeben ...
                if (disposing)
                {
                    // Only the explicit Dispose path suppresses finalization; when the finalizer
                    // calls in, the object is already being collected.
                    GC.SuppressFinalize(this);
                }

            }
        }
        #region IDisposable Members

        /// <summary>
        /// Freigabe aller im Objekt gehaltenen Ressourcen und des Speichers: 
        /// Dekompressions- und Kompressionspuffer sowie das im Konstruktor
        /// angelegte KompressionsMemory.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        #endregion

        #region Public Members

        // Returns the version string of the LZO library
        /// <summary>
        /// Versions String der genutzten LZO-Library
        /// </summary>
        public string Version
        {
            // Reads the library's static native string through the pointer import and copies it
            // with PtrToStringAnsi, so the runtime takes no ownership of that native memory.
            get{ return Marshal.PtrToStringAnsi(lzo_version_string_ptr());}
        }

        // Returns the version date of the LZO library
        /// <summary>
        /// Versionsdatum der genutzten LZO-Library
        /// </summary>
        public string VersionDate
        {
            get{return Marshal.PtrToStringAnsi(lzo_version_date_ptr());}
        }

        // You can retrieve data to the compression and decompression buffer
        /// <summary>
        /// Liefert die komprimierten Daten zurück
        /// </summary>
        public byte[] CompressedData
        {
            get{return compressBuffer;}
        }

        // Compression and decompression buffer length pass information
        /// <summary>
        /// Liefert die Länge der Komprimierungsdaten
        /// </summary>
        public int CompressedDataLength
        {
            get{return compressedDataLength;}
        }

        // you can retrieve data to the compression and decompression buffer
        /// <summary>
        ///  Liefert die dekomprimierten Daten zurück
        /// </summary>
        public byte[] DecompressedData
        {
            get{return decompressBuffer;}
        }

        // Compression and decompression buffer length pass information
        /// <summary>
        /// Liefert die Länge der dekomprimierten Daten
        /// </summary>
        public int DecompressedDataLength
        {
            get{return decompressedDataLength;}
        }

        // Compress specified data with SRC size
        /// <summary>
        /// Komprimiert die übergebenen Daten
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public byte[] Compress(byte[] src)
        {
            // Incompressible data can come out larger than it went in, so the capacity is the
            // input length plus the LZO1X worst-case growth of len/64 + 16 + 3, plus 4 spare
            // bytes; a 1000-byte input gets 1000 + 15 + 19 + 4 = 1038 bytes.
            byte[] daten = new byte[src.Length + ((src.Length/64) + 16 + 3) + 4];

            int daten_len = 0;

            // The native call writes the actual compressed size into daten_len, which decides how
            // many bytes of daten are kept.
            lzo1x_1_compress(src, src.Length, daten, ref daten_len, workMemory);

            // Result layout: bytes 0-3 hold the original length, bytes 4-7 the compressed length,
            // both in the machine's byte order from BitConverter, then the compressed bytes; 1000
            // bytes compressing to 300 give a 308-byte array.
            byte[] daten2 = new byte[daten_len + 4 + 4];

            byte[] src_lenB = BitConverter.GetBytes(src.Length);
            byte[] daten_lenB = BitConverter.GetBytes(daten_len);

            System.Array.Copy(src_lenB, 0, daten2, 0, 4);
            System.Array.Copy(daten_lenB, 0, daten2, 4, 4);
            System.Array.Copy(daten, 0, daten2, 8, daten_len);
            return daten2;
        }

        /// <summary>
        /// Liefert die übergebenen Daten dekomprimiert zurück
        /// </summary>
        /// <param name="src"></param>
        /// <returns></returns>
        public byte[] Decompress(byte[] src)
        {
            if (src == null)
                throw new ArgumentNullException("src");
            // Both header ints must be present before ToInt32 reads offsets 0 and 4.
            if (src.Length < 8)
                throw new ArgumentException("Compressed data header is incomplete.", "src");

            int src_len = BitConverter.ToInt32(src, 0);
            int daten_len = BitConverter.ToInt32(src, 4);

            // The compressed length may not exceed the bytes after the header, so the copy below
            // stays inside src, and any extra trailing bytes are ignored; negative lengths are
            // rejected before they reach the array allocations.
            if (src_len < 0 || daten_len < 0 || daten_len > src.Length - 8)
                throw new ArgumentException("Compressed data header contains invalid lengths.", "src");

            byte[] src2 = new byte[src_len];
            byte[] daten = new byte[daten_len];
            System.Array.Copy(src, 8, daten, 0, daten_len);

            // src_len2 goes in as the capacity of src2 and comes back as the number of bytes
            // written; a nonzero return or a length different from the header's original length
            // rejects the input.
            int src_len2 = src_len;

            if (lzo1x_decompress_safe(daten, daten.Length, src2, ref src_len2, workMemory) != 0 || src_len2 != src_len)
                throw new ArgumentException("Decompression of LZO data failed !", "src");

            return (src2);
        }

        #endregion 

        /// <summary>
        /// DllImports für die LZO-Komprimierung
        /// </summary>
        [DllImport("lzo.dll", EntryPoint = "__lzo_init3")]
		extern static int __lzo_init3();

		[DllImport("lzo.dll", EntryPoint = "lzo_version_string")]
		extern static string lzo_version_string();
		[DllImport("lzo.dll", EntryPoint = "lzo_version_date")]
		extern static string lzo_version_date();
		[DllImport("lzo.dll", EntryPoint = "lzo_version_string")]
		extern static IntPtr lzo_version_string_ptr();
		[DllImport("lzo.dll", EntryPoint = "lzo_version_date")]
		extern static IntPtr lzo_version_date_ptr();
		[DllImport("lzo.dll", EntryPoint = "lzo1x_1_compress")]
		extern static int lzo1x_1_compress(byte[] src, int src_len, byte[] dst, ref int dst_len, byte[] wrkmem);
		[DllImport("lzo.dll", EntryPoint = "lzo1x_decompress")]
		extern static int lzo1x_decompress(byte[] src, int src_len, byte[] dst, ref int dst_len, byte[] wrkmem);
		[DllImport("lzo.dll", EntryPoint = "lzo1x_decompress_safe")]
		extern static int lzo1x_decompress_safe(byte[] src, int src_len, byte[] dst, ref int dst_len, byte[] wrkmem);
    }
}
