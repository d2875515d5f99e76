/*
 * Manages global packet filters for local IP addresses. Each address gets one TxInterface, created
 * on first use and kept in the interfaces table. Later calls reuse that TxInterface's native
 * handle for add and remove calls. CloseController unbinds and deletes every cached handle, and
 * Dispose(true) reaches it. Methods return 0 on success and -1 on failure.
 */
using System;
using System.Net;
using System.Collections;
using Microsoft.Win32;
using System.Runtime.InteropServices;

namespace FilterControl
{
	public class FilterController: IDisposable
	{
		protected bool disposed = false ;
		public static int GF_FRAGMENTS = 2 ;
		public static int GF_STRONGHOST = 8 ;
		public static int GF_FRAGCACHE = 9 ;
		public Hashtable interfaces;
		public int FilterCount = 0 ;

		public FilterController()
		{
			interfaces = new Hashtable();
            FilterCount = 0;
            disposed = false;
		}

		public unsafe int AddGlobalFilter(IPAddress ip,int globalFilter)
		{
			TxInterface txi = null;
			// A TxInterface whose Create returns nonzero is not cached, so the next call for the
			// same address tries again.
			if(!interfaces.Contains(ip))
			{
				txi = new TxInterface();
				int ret = txi.Create(ip);
				if (ret!=0)
				{
					return(-1);
				}
				interfaces.Add(ip,txi);
			}else
			{
				txi=(TxInterface)interfaces[ip];
			}
			// The handle is read by dereferencing hInterface as an int pointer, and globalFilter
			// is cast to _GlobalFilter. Any nonzero native result becomes -1.
			uint retval = Module1.PfAddGlobalFilterToInterface(*(int*)txi.hInterface,(_GlobalFilter)globalFilter);
			if(retval !=0)
			{
				IntPtr errMsg = Marshal.StringToHGlobalAnsi(retval.ToString());
				return(-1);

			}
			return(0);

		}

		public int GetFilterCount()
		{
			unsafe
			{
				int count = this.FilterCount;
				// A count of zero is reported as -1, so callers cannot tell it apart from an
				// error.
				if(count == 0)
				{
					return(-1);
				}else
				{
					return(count);
				}
			}
			


		}

		public int RevomeGlobalFilter(IPAddress ip,int globalFilter)
		{
			unsafe
			{
				if(interfaces.Contains(ip))
				{
					TxInterface txi = (TxInterface)interfaces[ip];
					uint retval = Module1.PfRemoveGlobalFilterFromInterface(*(int*)txi.hInterface,(_GlobalFilter)globalFilter);
					int result = -1;
					if(retval ==0)
					{
						// ~(-1) is 0, so a zero native result turns result into the success value
						// 0.
						result=~result;

					}
					return(result);

				}
				return (-1);
					
			
			}
		}

		public void CloseController()
		{
			unsafe
			{
				IDictionaryEnumerator en = interfaces.GetEnumerator();
				// The first MoveNext guards the do-while, so an empty table makes no native calls.
				// Entries stay in the table afterwards.
				if(en.MoveNext())
				{
					do
					{
						
						TxInterface txi = (TxInterface)en.Value;
						Module1.PfUnBindInterface(*(int*)txi.hInterface);
						Module1.PfDeleteInterface(*(int*)txi.hInterface);
					}while(en.MoveNext());
				}
			}
			
		}

		private void ReleaseController()
		{
			this.disposed = true;
			this.CloseController();
			System.GC.SuppressFinalize(this);
		}

		#region IDisposable Members
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			// With disposing false, nothing is released.
			if (disposing)
			{
				this.disposed = true;
				this.CloseController();
				System.GC.SuppressFinalize(this);
			}
		}

		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		#endregion
	}
}
