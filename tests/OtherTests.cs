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
		Ray topLeft = source.ScreenPointToRay( new Vector3( 256, 576, 0 ) );
		Ray bottomRight = source.ScreenPointToRay( new Vector3( 768, 192, 0 ) );
		viewport.topLeft.position = topLeft.origin + topLeft.direction * 10;
		viewport.bottomRight.position = bottomRight.origin + bottomRight.direction * 10;
		Play.Run( host, "wait 0.1" );
		Assert.Equal( new[] { 0.25f, 0.25f, 0.5f, 0.5f }, new[] { cam.rect.x, cam.rect.y, cam.rect.width, cam.rect.height }, new Tolerance() );
		Assert.Equal( 1f, cam.orthographicSize, 3 );
	}

	class Tolerance : System.Collections.Generic.IEqualityComparer<float>
	{
		public bool Equals( float a, float b ) { return System.Math.Abs( a - b ) < 1e-3f; }
		public int GetHashCode( float f ) { return 0; }
	}

	[Fact]
	public void PendingScoreCountsUpAtLeastAThirdOfAPointAFrame()
	{
		GameStats.Reset();
		GameStats.AddScore( 0, 10 );
		GameStats.AddScore( 1, 0.2f );
		GameStats.Update( 0.1f );
		Assert.Equal( ( 1f, 9f ), ( GameStats.m_fPlayerScore[0], GameStats.m_fAddedScore[0] ) );
		// A step past what is pending is taken back.
		Assert.Equal( ( 0.2f, 0f ), ( GameStats.m_fPlayerScore[1], GameStats.m_fAddedScore[1] ), new PairTolerance() );
		GameStats.SetWinner( 0, false );
		Assert.Equal( 10, GameStats.m_iWinnerScore );
	}

	class PairTolerance : System.Collections.Generic.IEqualityComparer<(float, float)>
	{
		public bool Equals( (float, float) a, (float, float) b ) { return System.Math.Abs( a.Item1 - b.Item1 ) < 1e-5f && System.Math.Abs( a.Item2 - b.Item2 ) < 1e-5f; }
		public int GetHashCode( (float, float) f ) { return 0; }
	}
}
