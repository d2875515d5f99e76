namespace AudioTester
{
    /// <summary>
    /// A first-in first-out queue of audio bytes in unmanaged memory, shared by the recorder, the
    /// reader, the player and the file writer (see the WaveSampleQueue_* functions of Module1).
    /// It grows as data is pushed; guard is a spin lock taken by every operation.
    /// </summary>
    internal unsafe struct WaveSampleQueue
    {
        public sbyte* data;
        public int capacity;
        public int start;
        public int length;
        public int guard;
    }
}
