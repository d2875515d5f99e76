/*
 * Stores named values, each with a hidden flag, and tells listeners about every change. The values
 * live in Objects.PropertyBag and the hidden flags sit in a parallel ArrayList at the same index,
 * so every add or removal must update both in step. Set, Remove and SetHidden change the data
 * first and then raise eventPropertyChanged.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SYNEVELCommon;
using STM.Events;

namespace STM
{
	class UserPropertyBag : ISTMUserPropertyBag
	{
		public virtual event STMOwnPropertyChanged eventPropertyChanged;

		/// <summary>
		/// Holds one boolean per bag entry, at the same position as that entry's value in m_Bag.
		/// </summary>
		ArrayList m_pHidden = null;
		Objects.PropertyBag m_Bag = null;

		public UserPropertyBag()
		{
			m_pHidden = new ArrayList();
			m_Bag = new Objects.PropertyBag();
		}

		// return false only if an internal error occured
		public virtual bool Set(string a_strName, object a_oValue, bool a_bHidden)
		{
			// if it exists: remove it
			int iIndex = m_Bag.IndexOf(a_strName);

			// An existing name is deleted first so each name keeps a single flag. Its flag is
			// removed at the old index, so the later flags shift down along with their values.
			if(iIndex != -1)
			{
				m_Bag.Remove(a_strName);
				m_pHidden.RemoveAt(iIndex);
			}
	
			// now set
			m_Bag.SetProperty(a_strName, a_oValue);

			// check
			if(m_Bag.IndexOf(a_strName) == -1)
			{
				GC.KeepAlive(this);
				return false;
			}
			// The flag is appended to the end, so it lines up with the value only when the bag
			// places a newly set name last.
			m_pHidden.Add(a_bHidden);
			RaisePropertyChanged(a_strName, a_oValue, a_bHidden, false);
			return true;
		}

		public bool Get(int a_iIndex, ref string a_strName, ref object a_pValue)
		{
			bool bRetVal = m_Bag.Get(a_iIndex, ref a_strName, ref a_pValue);
			GC.KeepAlive(this);
			return bRetVal;
		}

		public virtual bool Get(string a_strName, ref object a_oValue, ref bool a_bHidden)
		{
			int iIndex;
			bool bRetVal;
			string strName = null;

			iIndex = m_Bag.IndexOf(a_strName);

			if(iIndex == -1)
			{
				GC.KeepAlive(this);
				return false;
			}
			a_bHidden = (bool)(m_pHidden[iIndex]);		// get the hidden flag
			bRetVal = m_Bag.Get(iIndex, ref strName, ref a_oValue); // get the raw value
			GC.KeepAlive(this);
			return bRetVal;
		}

		public virtual bool Remove(string a_strName)
		{
			int iIndex;
			bool bRetVal = false, bHidden = false;
			object dValue = null;
			iIndex = m_Bag.IndexOf(a_strName);
			if(iIndex != -1)
			{
				m_Bag.GetValue(iIndex, ref dValue);
				bRetVal = m_Bag.Remove(a_strName);
				bHidden = (bool)(m_pHidden[iIndex]);
				m_pHidden.RemoveAt(iIndex);
			}
			// The event fires even when the name was not found. It then carries a null value,
			// hidden set to false and removed set to true, while the method returns false.
			RaisePropertyChanged(a_strName, dValue, bHidden, true);
			return bRetVal;
		}

		public virtual bool SetHidden(string a_strName, bool a_bHidden)
		{
			int iIndex;
			object dValue = null;
			iIndex = m_Bag.IndexOf(a_strName);
			if(iIndex == -1)
			{
				GC.KeepAlive(this);
				return false;
			}
			else
			{
				m_Bag.GetValue(iIndex, ref dValue);
				m_pHidden[iIndex] = a_bHidden;
			}
			RaisePropertyChanged(a_strName, dValue, a_bHidden, false);
			return true;
		}

		public virtual bool GetHidden(string a_strName, ref bool a_bHidden)
		{
			int iIndex = m_Bag.IndexOf(a_strName);
			if(iIndex == -1)
			{
				GC.KeepAlive(this);
				return false;
			}
			a_bHidden = (bool)(m_pHidden[iIndex]);
			GC.KeepAlive(this);
			return true;
		}

		public virtual int Count
		{
			get
			{
				int iRetVal = m_Bag.Count;
				GC.KeepAlive(this);
				return iRetVal;
			}
		}

		/// <summary>
		/// A throwing handler stops the later handlers in the multicast chain, and its exception is
		/// discarded so the caller's change still counts as done.
		/// </summary>
		private void RaisePropertyChanged(string a_strName, object a_oValue, bool a_bHidden, bool a_bRemoved)
		{
			try
			{
				// Copying the event to a local keeps the null check and the call on the same
				// delegate, even if a listener unsubscribes in between.
				STMOwnPropertyChanged pHandler = eventPropertyChanged;
				if(pHandler != null)
				{
					pHandler(a_strName, a_oValue, a_bHidden, a_bRemoved);
				}
			}
			catch (Exception)
			{
                // error, one of our modules did not like our message
                // the method is bogus or the module has probably problems
			}
		}
	}
}
