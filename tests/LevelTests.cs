/*
 * Tests play whole games: Play.Level starts a level with a game mode, an opponent and a
 * difficulty, and Play.Moves and Play.Run send pegs as "x z", waits, taps, keys, drags and clicks
 * to the host. Assertions read the static GameStats, the Game and board components, the labels and
 * Engine.Errors after the test's own moves. Pegs are given as x then z, and a ball's position is
 * (x, height, z), so GetBallAtPos(new Vector3(0, 0, z)) is the bottom ball on peg (0, z). Scores
 * and profiles are checked in Play.Data.
 */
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
		// The fifth move on peg (1, 1) finds it full and places nothing: each player has placed
		// two balls, so both counts drop from 32 to 30 and it is player 1's turn again.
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
		// Alice plays the bottom of each peg with x 0 and Bob those with x 1; her fourth ball
		// completes the bottom line along z, and the game ends with her as the winner.
		Play.Moves( host, "0 0", "1 0", "0 1", "1 1", "0 2", "1 2", "0 3" );
		Assert.True( Play.Game.m_bGameOver );
		Assert.Equal( 0, GameStats.m_iWinner );
		Assert.All( Enumerable.Range( 0, 4 ), z => Assert.True( Play.Game.GetBallAtPos( new Vector3( 0, 0, z ) ).m_bMarked ) );
		// Both players of a human game are stored once each, under the human difficulty whatever
		// difficulty the level was started with.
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
		// The 64th ball fills the 16 pegs of four, which ends a FullBoard game.
		Play.Moves( host, "3 3" );
		Assert.True( Play.Game.m_bGameOver );
		Assert.Empty( Engine.Errors );
		int[] rows = GameStats.m_iPlayerRows;
		// The player with more rows wins; when the rows are equal, this expects player 1.
		Assert.Equal( rows[0] > rows[1] ? 0 : 1, GameStats.m_iWinner );
		Play.Run( host, "tap" );
		Assert.StartsWith( "Winner: " + ( GameStats.m_iWinner == 0 ? "Alice" : "Bob" ), Play.Find<UILabel>( "LabelGameOver" ).text );
	}

	[Fact]
	public void FullBoardCountsANewRowBesideAnOppositeOne()
	{
		Host host = Play.Level( "FullBoard", "HUMAN", "Easy" );
		// Alice's row along x at z 0 and her diagonal come first; her last ball, in the middle of
		// the row along x at z 3, makes a third.
		Play.Moves( host, "0 0", "0 1", "1 0", "0 2", "2 0", "1 2", "3 0", "2 1", "1 1", "3 1", "2 2", "3 2", "3 3", "0 1", "0 3", "0 2", "2 3", "1 2", "1 3" );
		Assert.Equal( new[] { 3, 0 }, GameStats.m_iPlayerRows );
	}

	[Fact]
	public void HundredStonesRemovesEachBallOfARowOnce()
	{
		Host host = Play.Level( "100Stones", "HUMAN", "Easy" );
		// 100Stones starts each player with 50 balls instead of 32.
		Assert.Equal( new[] { 50, 50 }, GameStats.m_iPlayerBallCount );
		// Alice's bottom balls on pegs (0, 0) to (0, 3) make the row; taking them away leaves
		// Bob's two balls on (0, 0) and empties (0, 3).
		Play.Moves( host, "0 0", "0 0", "0 1", "0 0", "0 2", "1 1", "0 3" );
		Assert.Equal( new[] { 1, 1 }, Play.Peg( 0, 0 ) );
		Assert.Empty( Play.Peg( 0, 3 ) );
		Assert.Equal( 1, GameStats.m_iPlayerRows[0] );
		foreach( Cylinder c in Play.Board.m_Cylinder )
		{
			// After the removal every ball's height equals its index on its peg, so the balls
			// above a removed ball have dropped down.
			for( int i = 0; i < c.m_Balls.Count; i++ ) Assert.Equal( i, c.m_Balls[i].GetComponent<Ball>().m_v3Pos.y );
		}
	}

	/// <summary>
	/// Total balls on the board, summed over all pegs.
	/// </summary>
	static int Balls() { return Play.Board.m_Cylinder.Sum( c => c.m_Balls.Count ); }

	/// <summary>
	/// The wait of 3 seconds after each move leaves room for the CPU's answer; six calls give the
	/// 12 balls asserted below.
	/// </summary>
	static void PlayFirstFreePeg( Host host )
	{
		Cylinder c = Play.Board.m_Cylinder.First( p => p.m_Balls.Count < 4 );
		Play.Run( host, "peg " + c.x + " " + c.z, "wait 3" );
	}

	[Fact]
	public void TheBoardIsSixteenPegsOnAGridAndBuildingAgainMovesThem()
	{
		Play.Level( "Classic", "CPU", "Hard" );
		BuildLevel board = Play.Board;
		for( int i = 0; i < 16; i++ )
		{
			Cylinder c = board.m_Cylinder[i];
			// Peg i sits at x i/4 and z i%4 and its centre at -6 + 4 per step, for example peg 6
			// at (1, 2) is at (-2, 2, 2).
			Assert.Equal( ( i / 4, i % 4 ), ( c.x, c.z ) );
			Assert.Equal( new Vector3( -6 + 4 * c.x, 2, -6 + 4 * c.z ), c.transform.position );
		}
		board.m_fDistance = 2;
		board.CreateBoard();
		// With a spacing of 2 the same peg goes to -3 + 2 × 1 = -1 and -3 + 2 × 2 = 1; rebuilding
		// leaves 16 pegs in the scene, not 32.
		Assert.Equal( new Vector3( -1, 2, 1 ), board.m_Cylinder[6].transform.position );
		Assert.Equal( 16, Engine.Objects.Count( go => go.GetComponent<Cylinder>() != null ) );
	}

	[Fact]
	public void HardCpuAnswersEachMoveAndBlocksThreeInARow()
	{
		Host host = Play.Level( "Classic", "CPU", "Hard" );
		Assert.Equal( "Alice's Turn", Play.Find<UILabel>( "LabelTurn" ).text );
		// Alice's move turns the label to the CPU at once; after each wait the CPU has answered,
		// which gives four balls after two moves.
		Play.Run( host, "peg 1 1", "wait 0.1" );
		Assert.Equal( "CPU's Turn", Play.Find<UILabel>( "LabelTurn" ).text );
		Play.Run( host, "wait 3", "peg 1 2", "wait 3" );
		Assert.Equal( 4, Balls() );
		// Alice's third ball on x 1 would leave only peg (1, 0) free on that line, and the CPU
		// answers with its own ball there.
		Play.Run( host, "peg 1 3", "wait 3" );
		Assert.Equal( new[] { 1 }, Play.Peg( 1, 0 ) );
		Assert.Equal( "Alice's Turn", Play.Find<UILabel>( "LabelTurn" ).text );
	}

	[Theory]
	[InlineData( "Easy" )]
	[InlineData( "Medium" )]
	public void EasierCpusPlayALegalBall( string sDifficulty )
	{
		Host host = Play.Level( "FullBoard", "CPU", sDifficulty );
		for( int i = 0; i < 6; i++ ) PlayFirstFreePeg( host );
		Assert.Equal( 12, Balls() );
		Assert.Empty( Engine.Errors );
	}

	[Fact]
	public void ACpuGameStoresOnlyThePlayersScoreAndReportsItToGameCenter()
	{
		Host host = Play.Level( "Classic", "CPU", "Hard" );
		// At most 40 rounds; in a CPU game only Alice's score is stored, under the difficulty the
		// level was started with.
		for( int i = 0; i < 40 && !Play.Game.m_bGameOver; i++ ) PlayFirstFreePeg( host );
		Assert.True( Play.Game.m_bGameOver );
		PlayerScore score = Assert.Single( Play.Data.m_PlayerScores );
		Assert.Equal( ( "Alice", Game.Difficultiy.hard ), ( score.m_sName, score.m_Difficultiy ) );
		Play.Run( host, "tap", "click BackToMenu" );
		string sPrinted = Play.Printed( host, "click ShowGameCenter" );
		Assert.Contains( "2_0: ", sPrinted );
		// The text after the "2_0: " marker, up to the end of that line, must hold the stored
		// score.
		Assert.Contains( score.m_iScore.ToString(), sPrinted.Split( "2_0: " )[1].Split( '\n' )[0] );
	}

	[Fact]
	public void TheHudShowsBothPlayersAndTheScoreCountsUp()
	{
		Host host = Play.Level( "Classic", "HUMAN", "Easy" );
		Play.Run( host, "peg 2 2" );
		// The shown score goes on rising after the move, and after 5 more seconds none of the
		// added score is left to count up.
		float fFirst = GameStats.m_fPlayerScore[0];
		Play.Run( host, "wait 1" );
		Assert.True( GameStats.m_fPlayerScore[0] > fFirst );
		Play.Run( host, "wait 5" );
		Assert.Equal( 0, GameStats.m_fAddedScore[0] );
		// The two labels are laid out differently: Alice's right label puts values first and shows
		// 31 stones after one ball, Bob's left label puts names first and still shows 32.
		Assert.Equal( "Alice\n" + Mathf.Round( GameStats.m_fPlayerScore[0] ) + " :Score\n0 :Rows\n31 :Stones", Play.Find<UILabel>( "LabelRight" ).text );
		Assert.Equal( "Bob\nScore: 0\nRows: 0\nStones:32", Play.Find<UILabel>( "LabelLeft" ).text );
		Assert.Equal( "Bob's Turn", Play.Find<UILabel>( "LabelTurn" ).text );
	}

	[Fact]
	public void PauseWithEscapeAndWithTheButtons()
	{
		Host host = Play.Level( "Classic", "CPU", "Hard" );
		// Escape pauses, so the CPU does not answer during the wait; a second Escape resumes and
		// the CPU's ball follows.
		Play.Run( host, "peg 1 1", "key Escape", "wait 3" );
		Assert.Equal( 1, Balls() );
		Play.Run( host, "key Escape", "wait 3" );
		Assert.Equal( 2, Balls() );
		// While PauseGame is true a peg click places nothing; after PauseGame false the same click
		// places a ball.
		Play.Run( host, "click PauseGame true", "peg 2 2", "wait 0.1" );
		Assert.Equal( 2, Balls() );
		Play.Run( host, "click PauseGame false", "peg 2 2", "wait 0.1" );
		Assert.Equal( 3, Balls() );
	}

	[Fact]
	public void GameOverTapShowsTheWinnerThenPlayAgainAndBackToMenu()
	{
		Host host = Play.Level( "Classic", "HUMAN", "Easy" );
		Play.Moves( host, "0 0", "1 0", "0 1", "1 1", "0 2", "1 2", "0 3" );
		// The game-over panel is not shown before a tap, while the glow material's specular red
		// already changes within 0.2 seconds and stays between 0.25 and 0.85.
		Assert.DoesNotContain( "PanelGameOver", host.Show() );
		Material glow = Play.Game.m_MatToAnimate;
		float fGlow = glow.GetColor( "_SpecColor" ).r;
		Play.Run( host, "wait 0.2" );
		Assert.NotEqual( fGlow, glow.GetColor( "_SpecColor" ).r );
		Assert.InRange( glow.GetColor( "_SpecColor" ).r, 0.25f, 0.85f );
		Play.Run( host, "tap" );
		string sShown = host.Show();
		Assert.StartsWith( "panels: PanelGameOver", sShown );
		Assert.Contains( "LabelGameOver: Winner: Alice | Score: " + GameStats.m_iWinnerScore + " | Rows: 1", sShown );
		Assert.Contains( "DifficultyHuman", sShown );
		Assert.DoesNotContain( "DifficultyEasy", sShown );
		// Play again clears the board and restores 32 balls each; going back to the menu brings a
		// new GameData that still holds both stored scores.
		Play.Run( host, "click PlayAgain", "wait 0.5" );
		Assert.False( Play.Game.m_bGameOver );
		Assert.Equal( 0, Balls() );
		Assert.Equal( new[] { 32, 32 }, GameStats.m_iPlayerBallCount );
		GameData data = Play.Data;
		Play.Run( host, "click BackToMenu" );
		Assert.NotSame( data, Play.Data );
		Assert.Equal( 2, Play.Data.m_PlayerScores.Count );
		Assert.Contains( "PanelMain", host.Show() );
	}

	[Fact]
	public void ADragTurnsTheCameraWithThePitchHeldAndPlacesNoBall()
	{
		Host host = Play.Level( "Classic", "HUMAN", "Easy" );
		Transform cam = Camera.main.transform;
		Vector3 v3Before = cam.position;
		// Pitch starts at 80 degrees; a sideways drag moves the camera but keeps it, and large
		// drags are held between 20 and 80.
		Assert.Equal( 80f, cam.eulerAngles.x, 2 );
		Play.Run( host, "drag 400 0" );
		Assert.NotEqual( v3Before, cam.position );
		Assert.Equal( 80f, cam.eulerAngles.x, 2 );
		Play.Run( host, "drag 0 8000" );
		Assert.Equal( 20f, cam.eulerAngles.x, 2 );
		Play.Run( host, "drag 0 -20000" );
		Assert.Equal( 80f, cam.eulerAngles.x, 2 );
		// No drag places a ball, and the drag flag is clear afterwards, so the next peg click
		// places one.
		Assert.Equal( 0, Balls() );
		Assert.False( Camera.main.GetComponent<MouseOrbit>().m_bDrag );
		Play.Run( host, "peg 3 3" );
		Assert.Equal( 1, Balls() );
	}

	[Fact]
	public void TheMenuCameraTurnsByItself()
	{
		Host host = Play.Start();
		Vector3 v3Before = Camera.main.transform.position;
		Play.Run( host, "wait 1" );
		Assert.NotEqual( v3Before, Camera.main.transform.position );
		// The menu camera keeps a pitch of 30 degrees while it moves.
		Assert.Equal( 30f, Camera.main.transform.eulerAngles.x, 2 );
	}

	[Fact]
	public void SelfPlayPlaysBothSidesUntilTheStonesRunOut()
	{
		Host host = new Host( null, true );
		Play.Run( host, "type Alice", "click CreateAndSelect", "click SelectGameMode 100Stones", "click LoadLevel" );
		// At most 60 waits of 5 seconds; the game ends either with both players out of stones or
		// with all 64 cells filled.
		for( int i = 0; i < 60 && !Play.Game.m_bGameOver; i++ ) Play.Run( host, "wait 5" );
		Assert.True( Play.Game.m_bGameOver );
		Assert.True( GameStats.m_iPlayerBallCount.Sum() == 0 || Balls() == 64 );
		Assert.Empty( Engine.Errors );
		Assert.Equal( "Alice", Assert.Single( Play.Data.m_PlayerScores ).m_sName );
	}

	[Fact]
	public void BoardStatusAndBestPegPicks()
	{
		Host host = Play.Level( "FullBoard", "HUMAN", "Hard" );
		Play.Moves( host, "0 0", "0 0", "0 0", "0 0", "3 3" );
		// Each cell gives 0 for a ball of player 0, 1 for player 1 and 0.5 when empty; peg (0, 0)
		// fills the first four values and peg (3, 3) the last four, with Alice's ball at the
		// bottom.
		float[] status = Play.Game.GetGameBoardStatus();
		Assert.Equal( new[] { 0f, 1f, 0f, 1f, 0.5f }, status.Take( 5 ) );
		Assert.Equal( new[] { 0f, 0.5f, 0.5f, 0.5f }, status.Skip( 60 ) );
		float[] places = new float[16];
		// Peg 0 is full after the moves above, so its rating of 9 is passed over and pegs 5 and 7
		// tie at 3.
		places[0] = 9;
		places[5] = 3;
		places[7] = 3;
		// The full peg is passed over; of two equal ratings the first stays.
		Assert.Equal( 5, Play.Game.GetHighestIndex( places ) );
		Assert.Equal( 5, Play.Game.GetProbablyhighest( places ) );
		Assert.Equal( 0, Play.Game.GetHighestIndex( new float[16] ) );
	}

	[Fact]
	public void ASettlingBallPlaysAWoodClip()
	{
		Host host = Play.Level( "Classic", "HUMAN", "Easy" );
		Play.Run( host, "peg 2 1", "wait 0.1" );
		// Within 0.1 seconds the settled ball on peg (2, 1) plays one of the data's wood clips,
		// and the board's dropped flag is set.
		AudioSource sound = Play.Game.GetBallAtPos( new Vector3( 2, 0, 1 ) ).GetComponent<AudioSource>();
		Assert.True( sound.isPlaying );
		Assert.Contains( sound.clip, Play.Data.m_HitWoodClips );
		Assert.True( Play.Board.m_bBallsDropped );
	}
}
