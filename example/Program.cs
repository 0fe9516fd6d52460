using System;

/// <summary>
/// The console host. Settings: --prefs FILE (where PlayerPrefs are kept, default playerprefs.txt)
/// and --self-play (the Level's Game plays both sides, m_bLetThemPlay). Commands come one a line
/// on standard input until it ends.
/// </summary>
public static class Program
{
	public static int Main( string[] args )
	{
		string sPrefs = "playerprefs.txt";
		bool bSelfPlay = false;
		for( int i = 0; i < args.Length; i++ )
		{
			if( args[i] == "--prefs" && i + 1 < args.Length ) sPrefs = args[++i];
			else if( args[i] == "--self-play" ) bSelfPlay = true;
			else
			{
				Console.Error.WriteLine( "usage: dotnet run --project example -- [--prefs FILE] [--self-play]" );
				return 2;
			}
		}
		Host host = new Host( sPrefs, bSelfPlay );
		string sLine;
		while( ( sLine = Console.ReadLine() ) != null )
		{
			string sOut = host.Run( sLine );
			if( sOut.Length > 0 ) Console.WriteLine( sOut );
		}
		return 0;
	}
}
