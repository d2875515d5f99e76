using System;
using System.Runtime.InteropServices;

namespace AudioTester
{
    /// <summary>
    /// The Speex speech codec (libspeex), used to let the user hear his voice as it sounds after a
    /// trip through the codec. Narrowband up to 8 kHz, wideband up to 16 kHz, ultra-wideband above;
    /// a block holds whole frames (20 ms each), a partial frame at the end is left as it is.
    /// </summary>
    internal unsafe struct CSpeexCodec
    {
        private const int SPEEX_GET_FRAME_SIZE = 3;

        /// <summary>
        /// speex_bits.h SpeexBits.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct SpeexBits
        {
            public IntPtr chars;
            public int nbBits;
            public int charPtr;
            public int bitPtr;
            public int owner;
            public int overflow;
            public int buf_size;
            public int reserved1;
            public IntPtr reserved2;
        }

        [DllImport("libspeex.dll")]
        private static extern IntPtr speex_lib_get_mode(int mode);
        [DllImport("libspeex.dll")]
        private static extern IntPtr speex_encoder_init(IntPtr mode);
        [DllImport("libspeex.dll")]
        private static extern void speex_encoder_destroy(IntPtr state);
        [DllImport("libspeex.dll")]
        private static extern int speex_encoder_ctl(IntPtr state, int request, int* value);
        [DllImport("libspeex.dll")]
        private static extern int speex_encode_int(IntPtr state, short* input, SpeexBits* bits);
        [DllImport("libspeex.dll")]
        private static extern IntPtr speex_decoder_init(IntPtr mode);
        [DllImport("libspeex.dll")]
        private static extern void speex_decoder_destroy(IntPtr state);
        [DllImport("libspeex.dll")]
        private static extern int speex_decode_int(IntPtr state, SpeexBits* bits, short* output);
        [DllImport("libspeex.dll")]
        private static extern void speex_bits_init(SpeexBits* bits);
        [DllImport("libspeex.dll")]
        private static extern void speex_bits_destroy(SpeexBits* bits);
        [DllImport("libspeex.dll")]
        private static extern void speex_bits_reset(SpeexBits* bits);
        [DllImport("libspeex.dll")]
        private static extern int speex_bits_write(SpeexBits* bits, sbyte* bytes, int max_len);
        [DllImport("libspeex.dll")]
        private static extern void speex_bits_read_from(SpeexBits* bits, sbyte* bytes, int len);

        private IntPtr _encoder;
        private IntPtr _decoder;
        private SpeexBits _encoderBits;
        private SpeexBits _decoderBits;
        private int _frameBytes;

        public static CSpeexCodec* Create(int sampleRate)
        {
            IntPtr mode = speex_lib_get_mode(sampleRate <= 8000 ? 0 : sampleRate <= 16000 ? 1 : 2);
            CSpeexCodec* codec = (CSpeexCodec*)Module1.operator_new((uint)sizeof(CSpeexCodec));
            *codec = default(CSpeexCodec);
            codec->_encoder = speex_encoder_init(mode);
            codec->_decoder = speex_decoder_init(mode);
            speex_bits_init(&codec->_encoderBits);
            speex_bits_init(&codec->_decoderBits);
            int frameSize;
            speex_encoder_ctl(codec->_encoder, SPEEX_GET_FRAME_SIZE, &frameSize);
            codec->_frameBytes = frameSize * 2;
            return codec;
        }

        public static void Destroy(CSpeexCodec* codec)
        {
            speex_encoder_destroy(codec->_encoder);
            speex_decoder_destroy(codec->_decoder);
            speex_bits_destroy(&codec->_encoderBits);
            speex_bits_destroy(&codec->_decoderBits);
            Module1.delete(codec, (uint)sizeof(CSpeexCodec));
        }

        /// <summary>
        /// Encodes the whole frames of 16-bit PCM in pInData into pOutData; cbOutConsumed gets the
        /// encoded bytes, bIsSilence is 1 when the encoder had nothing to send.
        /// </summary>
        public void Encode(sbyte* pInData, uint cbInSize, sbyte* pOutData, uint cbOutSize, uint* cbOutConsumed, int* bIsSilence)
        {
            fixed (SpeexBits* bits = &_encoderBits)
            {
                int frames = (int)cbInSize / _frameBytes;
                int sent = 0;
                speex_bits_reset(bits);
                for (int i = 0; i < frames; ++i)
                {
                    sent += speex_encode_int(_encoder, (short*)(pInData + i * _frameBytes), bits);
                }
                *cbOutConsumed = (uint)speex_bits_write(bits, pOutData, (int)cbOutSize);
                *bIsSilence = frames > 0 && sent == 0 ? 1 : 0;
            }
        }

        /// <summary>
        /// Decodes frames from pInData until pOutData's whole frames are filled with 16-bit PCM;
        /// cbOutConsumed gets the decoded bytes.
        /// </summary>
        public void Decode(sbyte* pInData, uint cbInSize, sbyte* pOutData, uint cbOutSize, uint* cbOutConsumed, int* bIsSilence)
        {
            fixed (SpeexBits* bits = &_decoderBits)
            {
                int frames = (int)cbOutSize / _frameBytes;
                int decoded = 0;
                speex_bits_read_from(bits, pInData, (int)cbInSize);
                while (decoded < frames && speex_decode_int(_decoder, bits, (short*)(pOutData + decoded * _frameBytes)) == 0)
                {
                    ++decoded;
                }
                *cbOutConsumed = (uint)(decoded * _frameBytes);
                *bIsSilence = 0;
            }
        }
    }
}
