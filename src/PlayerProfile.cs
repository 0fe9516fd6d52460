/*
 * Serializable per-player settings: name, game mode, opponent kind and CPU difficulty, defaulting
 * to normal.
 */
using UnityEngine;

[System.Serializable]
public class PlayerProfile
{
	public string m_sName;
	public Game.GameMode m_iGameMode;
	public Game.Opponent m_iOpponent;
    public Game.Difficultiy m_iDifficulti = Game.Difficultiy.normal;
}
