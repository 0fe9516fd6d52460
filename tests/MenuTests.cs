using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MenuStartMakesOneGameDataAndAsksForAProfile()
	{
		Host host = Play.Start();
		Assert.Single( Engine.Objects.Where( go => go.GetComponent<GameData>() != null ) );
		Assert.Null( GameObject.Find( "LoadMenuStuff" ) );
		Assert.Equal( -1, Play.Data.m_iSelectedProfile );
		Assert.StartsWith( "panels: PanelCreateProfile", host.Show() );
		Assert.True( GameCenterBinding.isPlayerAuthenticated() );
	}
}
