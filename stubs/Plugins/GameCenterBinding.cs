// Stand-in for the Game Center plug-in, a sign-in and leaderboard service that can't be had here:
// it is available, sign-in succeeds, reported scores are kept per leaderboard id, and showing the
// leaderboard prints them.
using System;
using System.Collections.Generic;

public enum GameCenterLeaderboardTimeScope
{
	AllTime = 2
}

public static class GameCenterBinding
{
	static bool s_bAuthenticated;
	static SortedDictionary<string, List<long>> s_Scores = new SortedDictionary<string, List<long>>();

	public static bool isGameCenterAvailable() { return true; }
	public static void authenticateLocalPlayer() { s_bAuthenticated = true; }
	public static bool isPlayerAuthenticated() { return s_bAuthenticated; }

	public static void reportScore( long score, string leaderboardId )
	{
		if( !s_Scores.ContainsKey( leaderboardId ) ) s_Scores[leaderboardId] = new List<long>();
		s_Scores[leaderboardId].Add( score );
	}

	public static void showLeaderboardWithTimeScope( GameCenterLeaderboardTimeScope timeScope )
	{
		Console.WriteLine( "Game Center leaderboards (" + timeScope + "):" );
		foreach( KeyValuePair<string, List<long>> board in s_Scores )
		{
			List<long> scores = new List<long>( board.Value );
			scores.Sort( ( a, b ) => b.CompareTo( a ) );
			Console.WriteLine( "  " + board.Key + ": " + string.Join( ", ", scores ) );
		}
	}
}
