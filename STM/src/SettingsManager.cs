namespace STM
{
	/// <summary>
	/// Settings of the state manager: the name it logs under.
	/// </summary>
	internal class SettingsManager
	{
		public static string ModuleName
		{
			get { return "STM"; }
		}
	}
}
