/*
 * Static helpers that build IPv4 sockets from a dotted address string and a port. Every UDP socket
 * comes from GetUdpSocket, so all of them share address reuse and a receive timeout. The multicast
 * helpers build on it: sending sets loopback and a time-to-live of 2, while receiving binds the
 * port before joining the group. The TCP receive helper connects out to the given endpoint.
 */
using System.Net;
using System.Net.Sockets;

namespace SYNEVEL.FileUtility
{
	internal class Networking
	{
		public static IPEndPoint ParseEndPoint(string a_IP, int a_Port)
		{
			return new IPEndPoint(IPAddress.Parse(a_IP), a_Port);
		}
		
		public static Socket GetUdpSocket(int a_Port)
		{
			Socket soc = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
			soc.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 1);
			// A Receive that waits longer than 500 milliseconds throws a SocketException instead
			// of blocking.
			soc.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReceiveTimeout, 500);
			// Port 0 leaves the socket unbound, so the system picks a local port on the first
			// send.
			if (a_Port != 0)
				soc.Bind(new IPEndPoint(IPAddress.Any, a_Port));
				
			return soc;
		}
		
		public static Socket GetUdpSocket()
		{
			return GetUdpSocket(0);
		}
		
		public static Socket InitUnicastSendingViaTcp(string a_IP, int a_Port)
		{
			return null;
		}

		/// <summary>
		/// Only one client
		/// </summary>
		public static Socket InitUnicastReceivingViaTcp(string a_IP, int a_Port)
		{
			Socket soc = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
			soc.Connect(new IPEndPoint(IPAddress.Parse(a_IP), a_Port));
			return soc;
		}
		
		public static Socket InitMulticastSending(string a_IP)
		{
			Socket soc = GetUdpSocket(0);
			IPAddress ipadr = IPAddress.Parse(a_IP);
			soc.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastLoopback, 1);
			soc.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 2);

			return soc;
		}
		
		public static Socket InitMulticastReceiving(string a_IP, int a_Port)
		{
			Socket soc = GetUdpSocket(a_Port);
			IPAddress ipadr = IPAddress.Parse(a_IP);
			// The group is joined only after GetUdpSocket has bound the socket to a_Port.
			soc.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.AddMembership, new MulticastOption(ipadr));
			
			return soc;
		}
	}
}
