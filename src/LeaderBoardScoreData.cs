/*
 * Holds one leaderboard entry as strings and parses the score or rank when asked.
 */
using UnityEngine;
using System;

public class LeaderBoardScoreData  {

	public string leaderBoardId;
	public string rank;
	public string leaderBoardScore;

	public LeaderBoardScoreData() {

	}

	public float GetFloatScore() {
		// A null string yields 0; non-numeric text throws FormatException.
		return Convert.ToSingle(leaderBoardScore);
	}
	
	public int GetIntScore() {
		return Convert.ToInt32(leaderBoardScore);
	}


	public int GetRank() {
		return Convert.ToInt32(rank);
	}


}
