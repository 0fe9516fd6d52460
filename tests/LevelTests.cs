using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	// 62 moves of a two-player game leaving only the tops of pegs (0, 0) and (3, 3) free, with every
	// line through them holding both colours: no free cell rates above 0 for either side.
	static readonly string[] NoRatedCellLeft = { "1 3", "1 2", "1 1", "0 2", "0 3", "0 3", "3 1", "1 0", "0 3", "2 0", "0 3", "3 2", "2 1", "1 0", "0 0", "2 3", "0 1", "2 3", "2 0", "2 3", "3 2", "0 2", "3 2", "0 0", "2 1", "1 2", "1 3", "1 1", "1 0", "3 3", "3 3", "3 2", "3 1", "2 3", "2 1", "1 3", "2 0", "3 0", "2 2", "1 3", "0 2", "3 1", "1 1", "2 2", "0 0", "2 0", "1 0", "3 0", "3 0", "2 2", "1 2", "3 1", "1 1", "2 2", "3 0", "0 2", "2 1", "3 3", "0 1", "0 1", "0 1", "1 2" };

	[Fact]
	public void AMovePutsABallOnTopAndScoresItsPlace()
	{
		Host host = Play.Level( "FullBoard", "HUMAN", "Hard" );
		Play.Moves( host, "1 1" );
		// Time bonus (under 100) plus the place's rating against the best: 8 of 14 gives 571.
		float fScore = GameStats.m_fPlayerScore[0] + GameStats.m_fAddedScore[0];
		Assert.InRange( fScore, 600f, 671f );
		Play.Moves( host, "1 1", "1 1", "1 1", "1 1" );
		Assert.Equal( new[] { 0, 1, 0, 1 }, Play.Peg( 1, 1 ) );
		Assert.Equal( new[] { 30, 30 }, GameStats.m_iPlayerBallCount );
		Assert.True( Play.Game.m_bPlayer1 );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void ClassicEndsOnTheFirstLineAndStoresEachScoreOnce()
	{
		Host host = Play.Level( "Classic", "HUMAN", "Easy" );
		Play.Moves( host, "0 0", "1 0", "0 1", "1 1", "0 2", "1 2", "0 3" );
		Assert.True( Play.Game.m_bGameOver );
		Assert.Equal( 0, GameStats.m_iWinner );
		Assert.All( Enumerable.Range( 0, 4 ), z => Assert.True( Play.Game.GetBallAtPos( new Vector3( 0, 0, z ) ).m_bMarked ) );
		Assert.Equal( new[] { "Alice", "Bob" }, Play.Data.m_PlayerScores.Select( s => s.m_sName ).OrderBy( s => s ) );
		Assert.All( Play.Data.m_PlayerScores, s => Assert.Equal( Game.Difficultiy.human, s.m_Difficultiy ) );
		Assert.Equal( GameStats.m_iWinnerScore, Play.Data.m_PlayerScores.Single( s => s.m_sName == "Alice" ).m_iScore );
	}

	[Fact]
	public void FullBoardEndsWhenFullAndTheScreenNamesTheWinnerByRows()
	{
		Host host = Play.Level( "FullBoard", "HUMAN", "Hard" );
		Play.Moves( host, NoRatedCellLeft );
		Assert.False( Play.Game.m_bGameOver );
		// No free cell rates above 0: the move still scores and places its ball.
		Play.Moves( host, "0 0" );
		Assert.Equal( 4, Play.Peg( 0, 0 ).Count );
		Play.Moves( host, "3 3" );
		Assert.True( Play.Game.m_bGameOver );
		Assert.Empty( Engine.Errors );
		int[] rows = GameStats.m_iPlayerRows;
		Assert.Equal( rows[0] > rows[1] ? 0 : 1, GameStats.m_iWinner );
		Play.Run( host, "tap" );
		Assert.StartsWith( "Winner: " + ( GameStats.m_iWinner == 0 ? "Alice" : "Bob" ), Play.Find<UILabel>( "LabelGameOver" ).text );
	}

	[Fact]
	public void HundredStonesRemovesEachBallOfARowOnce()
	{
		Host host = Play.Level( "100Stones", "HUMAN", "Easy" );
		Assert.Equal( new[] { 50, 50 }, GameStats.m_iPlayerBallCount );
		Play.Moves( host, "0 0", "0 0", "0 1", "0 0", "0 2", "1 1", "0 3" );
		Assert.Equal( new[] { 1, 1 }, Play.Peg( 0, 0 ) );
		Assert.Empty( Play.Peg( 0, 3 ) );
		Assert.Equal( 1, GameStats.m_iPlayerRows[0] );
		foreach( Cylinder c in Play.Board.m_Cylinder )
		{
			for( int i = 0; i < c.m_Balls.Count; i++ ) Assert.Equal( i, c.m_Balls[i].GetComponent<Ball>().m_v3Pos.y );
		}
	}
}
