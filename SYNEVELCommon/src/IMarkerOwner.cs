using System;

namespace SYNEVELCommon
{
	/// <summary>
	/// マーカーのオーナー
	/// </summary>
	public interface IMarkerOwner
	{
		int OnMarkerClosed();
	}
}
