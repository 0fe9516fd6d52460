/*
 * Serializable saved score entry holding a name, score, difficulty and game mode, all set by the
 * constructor; ScoreComparer orders entries by m_iScore.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PlayerScore
{
public string m_sName = string.Empty;
public int m_iScore;
public Game.Difficultiy m_Difficultiy;
public Game.GameMode m_GameMode;

public PlayerScore(string Name, int Score, Game.Difficultiy Diff, Game.GameMode GM)
{
	m_sName = Name;
	m_iScore = Score;
	m_Difficultiy = Diff;
	m_GameMode = GM;
}



}
