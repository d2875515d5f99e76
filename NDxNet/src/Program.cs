/*
 * Defines two callback delegate types: one receives a byte buffer, a length and a DirectSound
 * WaveFormat, and the other takes no arguments.
 */
using Microsoft.DirectX.DirectSound;

namespace NDxNet
{
    public delegate void CdRipcallback(byte[] aData, uint datalen, WaveFormat wf );
    public delegate void StreamimgDone();
}
