/*
 * Checks two calculations outside the menu. One is how a UIViewport derives its camera rect and
 * orthographic size from two corner transforms seen through a source camera. The other is how
 * GameStats moves pending score into the shown score on each update.
 */
using UnityEngine;
using Xunit;

public class OtherTests
{
	[Fact]
	public void ViewportTakesItsRectAndSizeFromItsCorners()
	{
		Host host = Play.Start();
		Camera source = new GameObject( "Source" ).AddComponent<Camera>();
		GameObject go = new GameObject( "Viewport" );
		Camera cam = go.AddComponent<Camera>();
		UIViewport viewport = go.AddComponent<UIViewport>();
		viewport.sourceCamera = source;
		viewport.fullSize = 2;
		viewport.topLeft = new GameObject( "TopLeft" ).transform;
		viewport.bottomRight = new GameObject( "BottomRight" ).transform;
		// The corners are placed 10 units out along rays through these screen points. For the
		// expected rect the screen is 1024 by 768, giving x 256/1024 = 0.25, y 192/768 = 0.25, and
		// width and height of 0.5.
		Ray topLeft = source.ScreenPointToRay( new Vector3( 256, 576, 0 ) );
		Ray bottomRight = source.ScreenPointToRay( new Vector3( 768, 192, 0 ) );
		viewport.topLeft.position = topLeft.origin + topLeft.direction * 10;
		viewport.bottomRight.position = bottomRight.origin + bottomRight.direction * 10;
		Play.Run( host, "wait 0.1" );
		Assert.Equal( new[] { 0.25f, 0.25f, 0.5f, 0.5f }, new[] { cam.rect.x, cam.rect.y, cam.rect.width, cam.rect.height }, ( a, b ) => System.Math.Abs( a - b ) < 1e-3f );
		// Half the height times a full size of 2 gives 1.
		Assert.Equal( 1f, cam.orthographicSize, 3 );
	}

	[Fact]
	public void PendingScoreCountsUpAtLeastAThirdOfAPointAFrame()
	{
		GameStats.Reset();
		GameStats.AddScore( 0, 10 );
		GameStats.AddScore( 1, 0.2f );
		// In a 0.1 frame, one of player 0's ten pending points moves over.
		GameStats.Update( 0.1f );
		Assert.Equal( ( 1f, 9f ), ( GameStats.m_fPlayerScore[0], GameStats.m_fAddedScore[0] ) );
		// A step past what is pending is taken back.
		Assert.Equal( new[] { 0.2f, 0f }, new[] { GameStats.m_fPlayerScore[1], GameStats.m_fAddedScore[1] }, ( a, b ) => System.Math.Abs( a - b ) < 1e-5f );
		GameStats.SetWinner( 0, false );
		// The winner score counts pending points too: 1 shown plus 9 pending gives 10.
		Assert.Equal( 10, GameStats.m_iWinnerScore );
	}
}
