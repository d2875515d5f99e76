using System.Collections.Generic;

namespace ScreenTransfer
{
    public partial class RSEncoding
    {
        /// <summary>
        /// Decodes the packets of one master sequence, rebuilding lost data packets from parity,
        /// as Decode does.
        /// </summary>
        public byte[] UnsafeDecode(List<Packet> aPackets)
        {
            return Decode(aPackets);
        }
    }
}
