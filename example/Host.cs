/*
 * Drives the game without a player by turning text commands into Unity input and frames. The
 * constructor resets the Engine, registers both scenes, starts the Menu and runs one frame. Run
 * splits a line into a verb and up to two arguments, finds the target among the scene's objects,
 * feeds clicks, drags or keys through the Engine, and runs frames so the scripts react before the
 * next command. Show gives a text snapshot of what is on screen, the checked boxes and the balls
 * on each peg.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Does Unity's part and nothing more: registers the two scenes, loads the Menu, and turns each
/// command (../shared/DESIGN.md) into input and frames.
/// </summary>
public class Host
{
	public Host( string sPrefsFile, bool bLetThemPlay )
	{
		Engine.Reset();
		Engine.SetScreen( 1024, 768 );
		Engine.SetPlayerPrefsFile( sPrefsFile );
		Engine.RegisterScene( "Menu", Scenes.Menu );
		Engine.RegisterScene( "Level", () => Scenes.Level( bLetThemPlay ) );
		Engine.Start( "Menu" );
		// Start runs inside Frame, so this frame lets the Menu's components start before the first
		// command arrives.
		Engine.Frame();
	}

	/// <summary>Runs one command; returns what it prints (empty for most).</summary>
	public string Run( string sLine )
	{
		// The split gives at most three parts, so the third part keeps any spaces: "click
		// SelectMainProfile true" gives click, SelectMainProfile and true.
		string[] w = sLine.Trim().Split( ' ', 3, StringSplitOptions.RemoveEmptyEntries );
		if( w.Length == 0 || w[0].StartsWith( "#" ) ) return "";
		CultureInfo inv = CultureInfo.InvariantCulture;
		switch( w[0] )
		{
			case "click":
				if( w.Length < 2 ) break;
				// A button whose Message is null matches an empty third part, so "click LoadLevel"
				// finds the Menu's LoadLevel button.
				string sMessage = w.Length > 2 ? w[2] : "";
				// Engine.Objects also holds inactive objects, so buttons on hidden panels are
				// found; the first match in object order wins.
				GameObject goButton = Engine.Objects.Find( go =>
				{
					UIButtonMessage_seldatix b = go.GetComponent<UIButtonMessage_seldatix>();
					return b != null && b.functionName == w[1] && ( b.Message ?? "" ) == sMessage;
				} );
				if( goButton == null ) return "error: no button " + w[1] + " " + sMessage;
				Engine.Click( goButton );
				Engine.Frame();
				return "";
			case "type":
				GameObject goInput = Engine.Objects.Find( go => go.name == "InputName" );
				if( goInput == null ) return "error: no name field here";
				// The name is taken from the trimmed raw line after "type ", so inner spaces
				// survive; a bare "type" clears the field.
				goInput.GetComponent<UILabel>().text = sLine.Trim().Length > 5 ? sLine.Trim().Substring( 5 ) : "";
				Engine.Frame();
				return "";
			case "peg":
				GameObject goBuild = GameObject.Find( "BuildLevel" );
				if( goBuild == null || w.Length < 3 || !int.TryParse( w[1], out int x ) || !int.TryParse( w[2], out int z ) ) break;
				Cylinder peg = Array.Find( goBuild.GetComponent<BuildLevel>().m_Cylinder, c => c != null && c.x == x && c.z == z );
				if( peg == null ) return "error: no peg " + x + " " + z;
				BoxCollider box = peg.GetComponent<BoxCollider>();
				// Aims at the top centre of the peg's box. With the Level's peg collider (centre y
				// 2, height 4), that is 4 units above the peg's position.
				Vector3 v3Top = peg.transform.position + box.center + Vector3.up * ( box.size.y * 0.5f );
				Click( Camera.main.WorldToScreenPoint( v3Top ) );
				return "";
			case "tap":
				// The screen centre, which is 512, 384 at the 1024 by 768 screen set in the
				// constructor.
				Click( new Vector3( Screen.width / 2, Screen.height / 2, 0 ) );
				return "";
			case "drag":
				if( w.Length < 3 || !float.TryParse( w[1], NumberStyles.Float, inv, out float dx ) || !float.TryParse( w[2], NumberStyles.Float, inv, out float dy ) ) break;
				Drag( dx, dy );
				return "";
			case "key":
				if( w.Length < 2 || !Enum.TryParse( w[1], out KeyCode key ) ) break;
				Engine.PressKey( key );
				Engine.Frame();
				return "";
			case "wait":
				if( w.Length < 2 || !float.TryParse( w[1], NumberStyles.Float, inv, out float fSeconds ) ) break;
				Wait( fSeconds );
				return "";
			case "show":
				return Show();
		}
		// An unknown verb, or a known one whose arguments are missing or unreadable (each of those
		// breaks out of the switch), ends here.
		return "error: can't read '" + sLine.Trim() + "'";
	}

	public void Wait( float fSeconds )
	{
		// Always runs at least one frame. The 1e-4 slack absorbs float drift in the summed
		// deltaTime, so "wait 1" at 60 frames a second stops after 60 frames, not 61.
		float fStart = Time.time;
		do
		{
			Engine.Frame();
		}
		while( Time.time - fStart < fSeconds - 1e-4f );
	}

	// Fire1 down for one frame at that point, up the next.
	void Click( Vector3 v3Screen )
	{
		Engine.MoveMouse( v3Screen );
		Engine.SetButton( "Fire1", true );
		Engine.Frame();
		Engine.SetButton( "Fire1", false );
		Engine.Frame();
	}

	// Moves at most 40 pixels a frame, so each frame's axis stays within what MouseOrbit takes.
	void Drag( float dx, float dy )
	{
		Engine.SetButton( "Fire1", true );
		Engine.Frame();
		// For example, dx 100 and dy -30 give ceil(100 / 40) = 3 steps of 33.3 and -10. A zero
		// drag still takes one step that does not move.
		int iSteps = Math.Max( 1, (int)Math.Ceiling( Math.Max( Math.Abs( dx ), Math.Abs( dy ) ) / 40f ) );
		for( int i = 0; i < iSteps; i++ )
		{
			// Each step is relative to the current mouse position, so the whole drag adds up to
			// dx, dy from wherever the mouse was.
			Engine.MoveMouse( Input.mousePosition + new Vector3( dx / iSteps, dy / iSteps, 0 ) );
			Engine.Frame();
		}
		Engine.SetButton( "Fire1", false );
		Engine.Frame();
	}

	static bool Shown( GameObject go )
	{
		// An object counts as shown only if it and every ancestor are active.
		for( Transform t = go.transform; t != null; t = t.parent )
		{
			if( !t.gameObject.active ) return false;
		}
		return true;
	}

	/// <summary>What a player sees: shown panels, shown labels, checked boxes, the balls on each peg.</summary>
	public string Show()
	{
		List<GameObject> shown = Engine.Objects.FindAll( Shown );
		StringBuilder sb = new StringBuilder();
		sb.AppendLine( "panels: " + string.Join( ", ", shown.FindAll( go => go.name.StartsWith( "Panel" ) ).ConvertAll( go => go.name ) ) );
		foreach( GameObject go in shown )
		{
			UILabel label = go.GetComponent<UILabel>();
			if( label != null && !string.IsNullOrEmpty( label.text ) ) sb.AppendLine( go.name + ": " + label.text.TrimEnd( '\n' ).Replace( "\n", " | " ) );
		}
		// Every checked box, shown or not: the menu's settings live on panels that NGUI's own
		// tweens opened in the scene.
		List<string> checks = new List<string>();
		foreach( GameObject go in Engine.Objects )
		{
			UICheckbox box = go.GetComponent<UICheckbox>();
			// A box under a profile row is reported by the profile's name rather than by its
			// object name.
			GUIProfileRow row = go.transform.parent == null ? null : go.transform.parent.GetComponent<GUIProfileRow>();
			if( box != null && box.isChecked ) checks.Add( row == null ? go.name : row.m_ProfilenameLabel.text );
		}
		sb.AppendLine( "checked: " + string.Join( ", ", checks ) );
		GameObject goBuild = GameObject.Find( "BuildLevel" );
		if( goBuild != null )
		{
			foreach( Cylinder c in goBuild.GetComponent<BuildLevel>().m_Cylinder )
			{
				// Lists each ball's PlayerID plus one, in the order of the peg's m_Balls.
				sb.AppendLine( "peg " + c.x + " " + c.z + ": " + string.Join( " ", c.m_Balls.ConvertAll( b => b.GetComponent<Ball>().PlayerID + 1 ) ) );
			}
		}
		// Drops the final line break that AppendLine left.
		return sb.ToString().TrimEnd();
	}
}
