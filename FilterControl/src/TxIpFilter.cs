/*
 * Plain rule record: direction, source and destination addresses with masks, ports and protocol.
 * The static constants supply the values these fields expect.
 */
using System.Net;
using System.Windows.Forms;


namespace FilterControl
{
	public class TxIpFilter
	{
		public static int IN_DIRECTION = 0;
		public static  int OUT_DIRECTION  = 1 ;
		public  static int ANY_TCPUDP_PORTS = 0 ;
		/// <summary>
		/// 255 is the wildcard for ICMP types and codes, while 0 is the wildcard for ports and
		/// protocol.
		/// </summary>
		public  static  int ANY_ICMP_TYPES = 255 ;
		public static int ANY_ICMP_CODES = 255 ;
		public static  int ANY_PROTOCOL = 0 ;
		/// <summary>
		/// These are the standard IP protocol numbers: TCP 6, UDP 17, ICMP 1.
		/// </summary>
		public  static int TCP_PROTOCOL = 6 ;
		public static  int UDP_PROTOCOL = 17 ;
		public static int ICMP_PROTOCOL = 1 ;
		public int direction ;
		public IPAddress ipSource ;
		public IPAddress ipDestination ;
		public IPAddress maskSource ;
		public IPAddress maskDestination ;
		public int sourcePort ;
		public int destinationPort ;
		public int protocol ;
		public TxIpFilter ()
        {
        }
	}
}
