/*
 * Closes and sends on the sockets kept in the shared Socket_List, choosing entries by their port
 * number. Stop and Send each hold a Monitor lock on Socket_List for the whole walk, so neither can
 * run while the other changes the list. Both walk the list from its end towards index 0, so
 * removing an entry never moves one that has not yet been visited.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.Diagnostics;
using Pridelio.ExternalApplicationUtil;

internal sealed partial class SocketConnectionManager : IExtUtilSocketInterface
{
	public void Stop(int portNo)
	{
		//Cycling the sockets so it will close all sockets of the current tcp/udp session
		Monitor.Enter(Socket_List);
		try
		{
			try
			{
				// Walking backward keeps RemoveAt safe. With three entries, removing index 2
				// leaves indices 0 and 1 unchanged for the next passes.
				for (int i = Socket_List.Count - 1; i >= 0; i--)
				{
					SocketEntry socket_proxy = (SocketEntry)Socket_List[i];
					if (socket_proxy.portNo == portNo)
					{
						Socket socket = socket_proxy.socket;
						// Matching entries whose socket is null are skipped and stay in the list.
						if (socket != null)
						{
							try
							{
								socket.Shutdown(SocketShutdown.Both);
								socket.Close();
							}
							catch (SocketException err)
							{
								ExternalApplicationUtilLogger.WriteLog(StringResolver.GetString(-1998067747) + err.ToString());
							}
							catch (ObjectDisposedException err)
							{
								ExternalApplicationUtilLogger.WriteLog(StringResolver.GetString(-1998067888) + err.ToString());
							}
							finally
							{
								// Removal sits in finally, so an entry leaves the list even when
								// Shutdown or Close throws.
								Socket_List.RemoveAt(i);
							}
						}
					}
				}
			}
			catch (Exception err)
			{
				ExternalApplicationUtilLogger.WriteLog(StringResolver.GetString(-1998067821) + err.ToString());
				Trace.WriteLine(StringResolver.GetString(-1998067943) + err);
				// The error is rethrown after logging, and the finally below still releases the
				// lock.
				throw err;
			}
		}
		finally
		{
			Monitor.Exit(Socket_List);
		}
	}

	/// <summary>
	/// Sends data to socket
	/// </summary>
	public bool Send(byte[] bytes, int offset, int portNo)
	{
		ExternalApplicationUtilLogger.WriteLog(StringResolver.GetString(-1998067972));
		// Result becomes true once any matching entry has a non-null socket, so a port with no
		// usable entries returns false.
		bool result = false;
		ExternalApplicationUtilLogger.WriteLog(StringResolver.GetString(-1998068034));
		int i;
		Monitor.Enter(Socket_List);
		try
		{
			ExternalApplicationUtilLogger.WriteLog(StringResolver.GetString(-1998068102) + Socket_List.Count);

			for (i = Socket_List.Count - 1; i >= 0; i--)
			{
				//Sending the data on each socket with the given port No
				ExternalApplicationUtilLogger.WriteLog(StringResolver.GetString(-1998068163) + i + StringResolver.GetString(-1998065465));
				SocketEntry socket_proxy = (SocketEntry)Socket_List[i];
				if (socket_proxy != null)
				{
					if (socket_proxy.portNo == portNo)
					{
						try
						{
							// Entries with a null socket are pruned here and do not count towards
							// the result.
							if (socket_proxy.socket == null)
							{
								Socket_List.RemoveAt(i);
								continue;
							}
							result = true;
							socket_proxy.socket.Send(bytes);
							continue;
						}
						catch (SocketException err)
						{
							// A send failure closes and drops that entry, then aborts the walk, so
							// entries at lower indices get no data.
							if (socket_proxy.socket != null)
							{
								socket_proxy.socket.Close();
							}
							if (socket_proxy != null)
							{
								Socket_List.RemoveAt(i);
							}
							throw new ApplicationException(StringResolver.GetString(-1998068222), err);
						}
						catch (ObjectDisposedException err)
						{
							if (socket_proxy != null)
							{
								Socket_List.RemoveAt(i);
							}
							throw new ApplicationException(StringResolver.GetString(-1998068222), err);
						}
					}
				}
				if (socket_proxy == null)
				{
					ExternalApplicationUtilLogger.WriteLog(StringResolver.GetString(-1998067232));
				}
				else
				{
					if (socket_proxy.portNo != portNo)
					{
						ExternalApplicationUtilLogger.WriteLog(StringResolver.GetString(-1998067296) + socket_proxy.portNo +
							StringResolver.GetString(-1998067388) + portNo);
					}
				}
			}
			return result;
		}
		catch (Exception err)
		{
			ExternalApplicationUtilLogger.WriteLog(StringResolver.GetString(-1998067401) + err.ToString());
			Trace.WriteLine(StringResolver.GetString(-1998067943) + err);
			// This also catches the ApplicationException thrown above, logging it before it is
			// rethrown.
			throw err;
		}
		finally
		{
			Monitor.Exit(Socket_List);
		}
	}
}
