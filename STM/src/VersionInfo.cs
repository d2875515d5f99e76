/*
 * Reads the major, minor and build numbers of the assembly containing this class when it is
 * constructed. Two objects are equal when all three numbers match.
 */
using System;

namespace STM
{
	[Serializable]
	class VersionInfo : Events.IVersionInfo, IDisposable
	{
		private int	               m_iBuild      = 0;
		private int	               m_iMajor      = 0;
		private int	               m_iMinor      = 0;

		public VersionInfo()
		{
			Get();
		}

		public override bool Equals(object a_pCompareVersion)
		{
			if(a_pCompareVersion == null)
			{
				return false;
			}
			// Because the type must match exactly, a subclass instance never equals a VersionInfo,
			// even when the numbers are the same.
			if(a_pCompareVersion.GetType() != typeof(VersionInfo))
			{
				return false;
			}
			VersionInfo pCompareVersion = (VersionInfo)a_pCompareVersion;

			if((pCompareVersion.Build == Build)&&
			   (pCompareVersion.Major == Major)&&
			   (pCompareVersion.Minor == Minor))
			{
				return true;
			}
			return false;
		}

		public override int GetHashCode()
		{
			int iHash;
			// Computes (Build*10+Major)*10+Minor. For example, build 3, major 1 and minor 2 gives
			// (30+1)*10+2 = 312. Different versions can share a hash, but equal ones always do.
			iHash = Build*10;
			iHash = (Major+iHash)*10;
			iHash = Minor+iHash;
			return iHash;
		}

		public void Get()
		{
			m_iBuild = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Build;
			m_iMajor = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major;
			m_iMinor = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor;
		}

		public virtual int Build
		{
			get { return m_iBuild; }
		}

		public virtual int Minor
		{
			get { return m_iMinor; }
		}

		public virtual int Major
		{
			get { return m_iMajor; }
		}

		/// <summary>
		/// Holds nothing to release, so Dispose only suppresses finalization.
		/// </summary>
		protected virtual void Dispose(bool a_bDisposing)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
