namespace STM
{
	using System;

	using STM.Objects;
	using STM.Enums;

	internal class SYNEVELWebcam
	{
		public SYNEVELWebcam()
		{
		}

		/// <summary>
		/// Process message from SYNEVEL.
		/// </summary>
		/// <param name="a_ClassRoom"></param>
		/// <param name="a_StateList"></param>
		/// <returns></returns>
		public bool ProcessCommand(IClassRoom a_ClassRoom, IStateList a_StateList)
		{
			// Make sure there cannot be two instances of this module
			if (Utils.DuplicateInstance == true)
			{
				// A duplicate instance takes no part in processing.
				return false;
			}
			
			int i;
			int j;
			int jCount;
			IStateList pStateList;
			IStateList pSubStateList;

			int iCount = a_StateList.Count;
			for (i = 0; i < iCount; i++)
			{
				pSubStateList = a_StateList.GetStateListInterface(i);

				// Each top-level entry names a webcam and holds its properties as children.
				String reservedString = pSubStateList.Type as String;
				jCount = pSubStateList.Count;
				for (j = 0; j < jCount; j++)
				{
					pStateList = pSubStateList.GetStateListInterface(j);
				
					// Only SetCreate operations may change the port.
					bool modifyPort = (pStateList.Operation == StateOperation.SetCreate);
					Utils.Camelot.Webcam.SetWebcamProperty(reservedString, pStateList.Type, pStateList.Value, modifyPort);
				}
			}

			// Always reports false, also after properties were applied.
			return false;
		}
	}
}
