/*
 * Looks up localized strings from the .resources files in one directory through a file-based
 * ResourceManager. Init must succeed first: it creates the manager and records the directory.
 * Culture then sets the lookup culture and the thread's UI culture, and GetString reads strings in
 * that culture, returning the caller's default when lookup fails. GetAvailableCultures lists
 * cultures from the satellite file names.
 */
namespace StudentLocalization
{
public class Localization
{
	#region Private_Fields
	/// <summary>
	/// Stays null until Init succeeds, and is set back to null when Init gets null or empty
	/// arguments.
	/// </summary>
	private System.Resources.ResourceManager	rm;
	private string							m_curCulture = "en";
	/// <summary>
	/// Set only when Init succeeds, so a later failed Init leaves the old directory here.
	/// </summary>
	private string							m_ResourceDir;
	#endregion

	#region Public_Methods

	// read all the implemented cultures....
	public System.Collections.Generic.List<System.Globalization.CultureInfo> GetAvailableCultures()
	{
		// nothing available 
		if ( m_ResourceDir == null || rm == null )
			return null;
		
		// this will receive all the resource satellite assemblies...
		System.Collections.Generic.List<System.Globalization.CultureInfo> cult_list = new System.Collections.Generic.List<System.Globalization.CultureInfo>();
		System.Globalization.CultureInfo curC = null;
		
		try
		{
			// resource DIR 
			System.IO.DirectoryInfo dirI = new System.IO.DirectoryInfo ( m_ResourceDir );
			// go thru all files named [basename][culture name].resources...
			foreach( System.IO.FileInfo file in dirI.GetFiles( rm.BaseName + "*.resources" ))
			{
				// With base "Strings", "Strings.fr-FR.resources" loses ".resources", then
				// "Strings", then the dot, leaving "fr-FR"; the neutral "Strings.resources" leaves
				// an empty name and is skipped.
				string name = file.Name;

				// get just the culture name out of the file name....
				name = name.Replace(file.Extension, "");
				name = name.Replace( rm.BaseName, "" );
				name = name.Replace( ".", "" );

				// not this special not used name...
				if ( name.Length == 0 || name == "en-test" ) continue;

				try
				{
					// Unknown culture names throw an ArgumentException subtype and are skipped
					// instead of ending the scan.
					curC = new System.Globalization.CultureInfo ( name );
				}
				catch( System.ArgumentException )
				{
					// not available...
					continue;
				}

				// add this culture to the list
				cult_list.Add(curC);
			}
		}
		catch ( System.Exception ex )
		{
			// Any other failure, such as a missing directory, returns null rather than a partial
			// list.
			System.Diagnostics.Trace.WriteLine ( "Localization.GetAvailableCultures: Exception occured " + ex.ToString());
			return null;
		}

		return cult_list;
	}

	// culture name
	public string Culture
	{
		get 
		{ 
			return m_curCulture; 
		}
		set 
		{
			if ( rm == null )
			{
				System.Diagnostics.Trace.WriteLine ( "Localization.Culture: Resource Manager not Initialized" );
				return;
			}
			System.Diagnostics.Trace.WriteLine ( "Localization.Culture: Changing culture to " + value );

			// Stored even if the name is invalid; GetString then fails to build the culture and
			// returns its defaults.
			m_curCulture = value;

			try
			{
				// change to current
				System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo( m_curCulture );
			}
			catch ( System.ArgumentException )
			{
			}

			System.Diagnostics.Trace.WriteLine ( "Localization.Culture: UI Culture " + System.Threading.Thread.CurrentThread.CurrentUICulture.ToString() );
		}
	}

	#endregion 

	#region Public_Function
	public Localization()
	{}
	
	public bool Init( string a_strBaseName, string a_strResourceDir )
	{
		System.Diagnostics.Trace.WriteLine ( "Localization.Init: Base=" + a_strBaseName + " ResourceDir=" + a_strResourceDir );
		
		// release old resources...
		if ( rm != null ) { rm.ReleaseAllResources(); }

		if ( a_strBaseName == null || a_strResourceDir == null || a_strBaseName == "" || a_strResourceDir == "" )
		{
			rm = null;
			return false;
		}
		
		try
		{
			// A null ResourceSet type makes the manager use the default ResourceSet to read the
			// files.
			rm = System.Resources.ResourceManager.CreateFileBasedResourceManager(a_strBaseName

			,a_strResourceDir, null);

			m_ResourceDir = a_strResourceDir;
			return true;
		}
		catch( System.Exception ex )
		{
			System.Diagnostics.Trace.WriteLine ( "Localization.Init: exception occured " + ex.ToString() );
			return false;
		}
	}

	public string GetString( string a_LocalName, string a_DefaultString )
	{
		if ( rm == null )
		{	
			System.Diagnostics.Trace.WriteLine ( "Localization.GetString: Resource Manager not Initialized" );
			return a_DefaultString;
		}

		try
		{
			// Lookup falls back through parent cultures to the neutral file; a missing or empty
			// result yields the default.
			string result = rm.GetString( a_LocalName, new System.Globalization.CultureInfo( m_curCulture ) );
			if ( result == null || result == "" )
			{
				return a_DefaultString;
			}
			return result;
		}
		catch ( System.Exception ex )
		{
			System.Diagnostics.Trace.WriteLine ( "Localization.GetString: Exception occured " + ex.ToString() );
			return a_DefaultString;
		}
	
	}
	#endregion
}
}
