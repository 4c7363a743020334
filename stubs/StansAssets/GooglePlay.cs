// Stand-in for Stan's Android Native Google Play games services (connection, player, achievements, leaderboards)
// and AndroidNative's message box. A sign-in stand-in: connecting signs in a local player, and the
// achievements and scores reported are kept here (in this process) so they can be listed.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState {
	STATE_UNCONFIGURED,
	STATE_DISCONNECTED,
	STATE_CONNECTING,
	STATE_CONNECTED
}

public class GooglePlayResult {
	public bool isSuccess;
	public string message;

	public GooglePlayResult(bool isSuccess, string message) {
		this.isSuccess = isSuccess;
		this.message = message;
	}

	public bool isFailure { get { return !isSuccess; } }
}

public class GooglePlayConnection : Singletone<GooglePlayConnection> {
	public const string PLAYER_CONNECTED = "player_connected";
	public const string PLAYER_DISCONNECTED = "player_disconnected";

	private GPConnectionState _state = GPConnectionState.STATE_UNCONFIGURED;

	// The state of the live connection; UNCONFIGURED while none has been made.
	public static GPConnectionState state {
		get { return live == null ? GPConnectionState.STATE_UNCONFIGURED : live._state; }
	}

	// True when connected; when disconnected it starts a connect and answers false.
	public static bool CheckState() {
		switch (state) {
			case GPConnectionState.STATE_CONNECTED:
				return true;
			case GPConnectionState.STATE_DISCONNECTED:
				instance.connect();
				return false;
		}
		return false;
	}

	// clientsToUse is the plug-in's bit mask of services (GAMES, APPSTATE...); the stand-in serves them all.
	public void start(int clientsToUse) {
		if (_state == GPConnectionState.STATE_UNCONFIGURED) _state = GPConnectionState.STATE_DISCONNECTED;
		connect();
	}

	// Sign-in succeeds on the next frame for the local player.
	public void connect() {
		if (_state == GPConnectionState.STATE_CONNECTED || _state == GPConnectionState.STATE_CONNECTING) return;
		_state = GPConnectionState.STATE_CONNECTING;
		StartCoroutine(FinishConnect());
	}

	private System.Collections.IEnumerator FinishConnect() {
		yield return null;
		if (_state != GPConnectionState.STATE_CONNECTING) yield break;
		_state = GPConnectionState.STATE_CONNECTED;
		Debug.Log("Google Play: signed in as " + GooglePlayManager.LOCAL_PLAYER_NAME);
		dispatch(PLAYER_CONNECTED);
	}

	public void disconnect() {
		if (_state == GPConnectionState.STATE_UNCONFIGURED || _state == GPConnectionState.STATE_DISCONNECTED) return;
		_state = GPConnectionState.STATE_DISCONNECTED;
		Debug.Log("Google Play: signed out");
		dispatchNextFrame(PLAYER_DISCONNECTED);
	}
}

public class GooglePlayerTemplate {
	public string playerId;
	public string name;

	public GooglePlayerTemplate(string playerId, string name) {
		this.playerId = playerId;
		this.name = name;
	}
}

public enum GPAchievementState {
	STATE_UNLOCKED,
	STATE_REVEALED,
	STATE_HIDDEN
}

public class GPAchievement {
	public string id;
	public GPAchievementState state = GPAchievementState.STATE_REVEALED;
	public int currentSteps;

	public GPAchievement(string id) {
		this.id = id;
	}
}

public enum GPCollectionType {
	COLLECTION_PUBLIC,
	COLLECTION_SOCIAL
}

public enum GPBoardTimeSpan {
	TIME_SPAN_DAILY,
	TIME_SPAN_WEEKLY,
	TIME_SPAN_ALL_TIME
}

public class GPScore {
	public long score;
	public string playerId;
	public DateTime date;

	public GPScore(long score, string playerId, DateTime date) {
		this.score = score;
		this.playerId = playerId;
		this.date = date;
	}

	public override string ToString() {
		return score.ToString();
	}
}

public class GP_LeaderBoard {
	public string id;
	// The game's boards hold race times in milliseconds, so the lowest score is the best.
	public bool lowerIsBetter = true;
	public List<GPScore> scores = new List<GPScore>();

	public GP_LeaderBoard(string id) {
		this.id = id;
	}

	// The best score within the time span, or null when none was submitted. This player is the only
	// one on the board, so the public and social collections hold the same scores.
	public GPScore GetScore(GPCollectionType collection, GPBoardTimeSpan timeSpan) {
		DateTime since = DateTime.MinValue;
		if (timeSpan == GPBoardTimeSpan.TIME_SPAN_DAILY) since = DateTime.Now.Date;
		if (timeSpan == GPBoardTimeSpan.TIME_SPAN_WEEKLY) since = DateTime.Now.AddDays(-7);
		GPScore best = null;
		foreach (GPScore s in scores) {
			if (s.date < since) continue;
			if (best == null || (lowerIsBetter ? s.score < best.score : s.score > best.score)) best = s;
		}
		return best;
	}
}

public class GooglePlayManager : Singletone<GooglePlayManager> {
	public const string LOCAL_PLAYER_NAME = "Local Player";
	public const string LOCAL_PLAYER_ID = "local_player";

	public GooglePlayerTemplate player;
	// What was reported, in order: the host lists these.
	public List<GPAchievement> achievements = new List<GPAchievement>();
	public List<GP_LeaderBoard> leaderBoards = new List<GP_LeaderBoard>();

	private static bool connected {
		get { return GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED; }
	}

	public void loadPlayer() {
		if (connected) player = new GooglePlayerTemplate(LOCAL_PLAYER_ID, LOCAL_PLAYER_NAME);
		dispatchNextFrame("player_loaded", Result("player loaded"));
	}

	public void reportAchievement(string achievementName) {
		if (connected) {
			GPAchievement a = GetAchievement(achievementName);
			if (a == null) {
				a = new GPAchievement(achievementName);
				achievements.Add(a);
			}
			a.state = GPAchievementState.STATE_UNLOCKED;
			Debug.Log("Google Play: achievement " + achievementName + " unlocked");
		} else {
			Debug.Log("Google Play: not signed in, achievement " + achievementName + " not reported");
		}
		dispatchNextFrame("achievement_updated", Result("achievement " + achievementName));
	}

	public void incrementAchievement(string achievementName, int numsteps) {
		if (connected) {
			GPAchievement a = GetAchievement(achievementName);
			if (a == null) {
				a = new GPAchievement(achievementName);
				achievements.Add(a);
			}
			a.currentSteps += numsteps;
			Debug.Log("Google Play: achievement " + achievementName + " at " + a.currentSteps + " steps");
		} else {
			Debug.Log("Google Play: not signed in, achievement " + achievementName + " not incremented");
		}
		dispatchNextFrame("achievement_updated", Result("achievement " + achievementName));
	}

	public GPAchievement GetAchievement(string achievementId) {
		return achievements.Find(a => a.id == achievementId);
	}

	public void submitScore(string leaderboardName, long score) {
		if (connected) {
			GP_LeaderBoard board = GetLeaderBoard(leaderboardName);
			if (board == null) {
				board = new GP_LeaderBoard(leaderboardName);
				leaderBoards.Add(board);
			}
			board.scores.Add(new GPScore(score, LOCAL_PLAYER_ID, DateTime.Now));
			Debug.Log("Google Play: score " + score + " submitted to " + leaderboardName);
		} else {
			Debug.Log("Google Play: not signed in, score " + score + " not submitted to " + leaderboardName);
		}
		dispatchNextFrame("score_submited", Result("score submitted to " + leaderboardName));
	}

	// A board that has no score yet is unknown, as with the plug-in before a board is loaded.
	public GP_LeaderBoard GetLeaderBoard(string leaderboardId) {
		return leaderBoards.Find(b => b.id == leaderboardId);
	}

	public void loadLeaderBoards() {
		dispatchNextFrame("leaderboards_loeaded", Result("leaderboards loaded"));
	}

	// The plug-in opens Google's leaderboard screen; the stand-in prints the board.
	public void showLeaderBoard(string leaderboardName) {
		GP_LeaderBoard board = GetLeaderBoard(leaderboardName);
		GPScore best = board == null ? null : board.GetScore(GPCollectionType.COLLECTION_PUBLIC, GPBoardTimeSpan.TIME_SPAN_ALL_TIME);
		Debug.Log("Google Play: leaderboard " + leaderboardName + ", best " + (best == null ? "none" : best.ToString()));
	}

	private static GooglePlayResult Result(string what) {
		return connected ? new GooglePlayResult(true, what) : new GooglePlayResult(false, "not signed in");
	}
}

// Android's native message box; the stand-in prints it.
public static class AndroidNative {
	public static void showMessage(string title, string message) {
		Debug.Log("Android message: " + title + ": " + message);
	}
}
