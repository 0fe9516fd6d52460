/*
 * One row in a profile list: it shows a name, holds a checkbox and a delete button, and passes its
 * select and delete actions to the GUIFunk taken from GameData.
 */
using UnityEngine;

public class GUIProfileRow : MonoBehaviour 
{
	public UICheckbox               m_Checkbox;
	public UILabel                  m_ProfilenameLabel;
	public UIButtonMessage_seldatix     m_ButtonMessage_Select;
	public UIButtonMessage_seldatix     m_ButtonMessage_Del;
	public UITable                  m_UItable;
	public GameObject               m_goDelButton; 
	
	public GameData                 m_GameData;
	public GUIFunk                  m_GUIfunctions;
	
	public bool                     m_bSecondProfile = false;
	
	public void	Start()
	{
	}
	
	
	/// <summary>
	/// Must run before the buttons are used. It stores GameData and its GUIFunk, and gives both
	/// buttons the profile name as Message, with functionName set to this row's SelectProfile or
	/// DelProfile.
	/// </summary>
	public void AddProfileRow( string sProfileName, GameData GD, bool Second )
	{
		m_bSecondProfile = Second;
		m_GameData = GD;
		m_GUIfunctions = GD.m_GUIFunctions;
		m_ProfilenameLabel.text = sProfileName;
		m_ButtonMessage_Select.Message = sProfileName;
		m_ButtonMessage_Select.functionName = "SelectProfile";
		
		m_ButtonMessage_Del.functionName = "DelProfile";
		m_ButtonMessage_Del.Message = sProfileName;
	}
	public void Check( bool bStatus )
	{
		m_Checkbox.isChecked = bStatus;
	}
	
	public void DisableDelButton()
	{
		m_goDelButton.SetActiveRecursively( false ); 
	}
	
	public void DelProfile( string sProfileName )
	{
		// Relies on m_GUIfunctions set by AddProfileRow.
		m_GUIfunctions.DelProfileRow( this, sProfileName );
	}
	
	public void SelectProfile( string sProfileName )
	{
		if( m_GameData == null )
		{
			// Rows built without AddProfileRow have no GameData yet, so it is found here by name.
			m_GameData = GameObject.Find( "GameData" ).GetComponent< GameData >();
		}
		m_GUIfunctions = m_GameData.m_GUIFunctions;
		m_GUIfunctions.SelectPlayerProfile( sProfileName, this );
		
		// For a second-player row, the view returns to the play panel with the label refreshed
		// after the selection.
		if( m_bSecondProfile )
		{
			m_GUIfunctions.PanelDeactivate();
			m_GUIfunctions.SetHumanPlayer();
			m_GUIfunctions.m_goPlayPanel.SetActiveRecursively( true );
		}
	}
}
