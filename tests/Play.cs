using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in and GameStats are static: tests run one at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

/// <summary>Drives the host the way a player does and reads what the game computed.</summary>
static class Play
{
	public static Host Start( params string[] lines )
	{
		Host host = new Host( null, false );
		Run( host, lines );
		return host;
	}

	public static void Run( Host host, params string[] lines )
	{
		foreach( string line in lines ) Assert.DoesNotContain( "error", host.Run( line ) );
	}

	/// <summary>Runs a command and returns what the game printed to standard output meanwhile.</summary>
	public static string Printed( Host host, string line )
	{
		StringWriter output = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut( output );
		try { Run( host, line ); }
		finally { Console.SetOut( console ); }
		return output.ToString();
	}

	public static T Find<T>( string name ) where T : Component { return GameObject.Find( name ).GetComponent<T>(); }
	public static GameData Data { get { return Find<GameData>( "GameData" ); } }
	public static GUIFunk Menu { get { return Find<GUIFunk>( "newGUI" ); } }
	public static Game Game { get { return Find<Game>( "Game" ); } }
	public static BuildLevel Board { get { return Find<BuildLevel>( "BuildLevel" ); } }

	public static readonly string[] Profile = { "type Alice", "click CreateAndSelect" };

	/// <summary>Alice's game in MODE against OPPONENT at DIFFICULTY, in the Level, board settled.</summary>
	public static Host Level( string sMode, string sOpponent, string sDifficulty )
	{
		Host host = Start( Profile );
		Run( host, "click SelectGameMode " + sMode, "click SelectOpponent " + sOpponent, "click SelectDifficulty " + sDifficulty );
		if( sOpponent == "HUMAN" ) Run( host, "click LoadLevel", "type Bob", "click CreateAndSelect" );
		Run( host, "click LoadLevel", "wait 1" );
		return host;
	}

	/// <summary>Plays the pegs in turn (a human game), waiting out the lockout after each.</summary>
	public static void Moves( Host host, params string[] pegs )
	{
		foreach( string peg in pegs ) Run( host, "peg " + peg, "wait 1.6" );
	}

	public static List<int> Peg( int x, int z )
	{
		Cylinder c = Game.GetCylinderAtPos( x, z );
		return c.m_Balls.ConvertAll( b => b.GetComponent<Ball>().PlayerID );
	}
}
