/*
 * Keeps named integer scores in a serializable array of key/value entries and can forward them to
 * leaderboards through GooglePlayManager. Every read or write first finds an entry's index by a
 * linear key search, and a write for an unknown key grows the array by one slot. Game modes map to
 * score keys, and score keys map to leaderboard ids, where an empty id means nothing is uploaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]
public class Scores {
    [SerializeField]
    scoreData[] _scoreData;
	
	static Dictionary<string, int> rh;
	
	public Scores() {
		_scoreData = new scoreData[] { };
	}
	
	/// <summary>
	/// Replaces all entries with an empty array; nothing is sent to any leaderboard.
	/// </summary>
	public void WipeData() {
		_scoreData = new scoreData[] { };
	}
	
	/// <summary>
	/// Overwrites the value and appends a new entry for an unknown key. Uploads only when upload is
	/// true and the key maps to a leaderboard id.
	/// </summary>
	public void UpdateScore(string key, int value, bool upload = true) {
		int index = CheckKeyExists(key);
		
		// A missing key gets a new last slot, which the next two lines then fill.
		if (index < 0) {
			index = _scoreData.Length;
			Array.Resize(ref _scoreData, _scoreData.Length + 1);
		}
		
        _scoreData[index].key = key;
        _scoreData[index].value = value;
		
		if(GetGoogleID(key) != string.Empty && upload)
			GooglePlayManager.UploadScore(GetGoogleID(key), value);
	}
	
	/// <summary>
	/// Adds value, or subtracts it when AscendingScore is false, and uploads the resulting total;
	/// for example a stored 10 with value 3 and AscendingScore false becomes 7, and 7 is uploaded.
	/// </summary>
	public void IncrementScore(string key, int value, bool AscendingScore = true, bool upload = true) {
		int index = CheckKeyExists(key);
		
		if (index < 0) {
			index = _scoreData.Length;
			Array.Resize(ref _scoreData, _scoreData.Length + 1);
		}
		
		_scoreData[index].key = key;
		
		if(AscendingScore)
        	_scoreData[index].value += value;
		else
			_scoreData[index].value -= value;
		
		if(GetGoogleID(key) != string.Empty && upload)
				GooglePlayManager.UploadScore(GetGoogleID(key), _scoreData[index].value);
	}
	
	public bool CheckScoreExists(string key) {
		int index = CheckKeyExists(key);
		 
		if (index < 0)
			return false;
		else
			return true;
	}
	
	public int GetScore(string key) {
		int index = CheckKeyExists(key);
		 
		if (index >= 0)
			return _scoreData[index].value;
		else
			return 0;
	}
	
    /// <summary>
    /// Returns the index of the last matching entry, or -1 when none matches; the loop never stops
    /// early, so with duplicate keys the later one wins.
    /// </summary>
    int CheckKeyExists(string key) {
        int result = -1;

        for (int i = 0; i < _scoreData.Length; i++) {
			if(_scoreData[i].key == key)
				result = i;
        }
		
		return result;
	}
	
	/// <summary>
	/// Modes not listed return an empty key.
	/// </summary>
	public string GetScoreID(ModeType modeType) {
		switch(modeType) {
			case ModeType.StarMode:
				return "CoinBest";
			case ModeType.EnduranceRaceMode:
				return "enduranceScore";
			case ModeType.FlagMode:
				return "FlagBest";
			case ModeType.FreeRoam:
				return "HighScore";
			case ModeType.InfectionMode:
				return "InfectionZombieWins";
		}
		
		return string.Empty;
	}
	
	public string GetGoogleID(string key) {
		switch(key) {
			case "CoinBest":
				return "LEADERBOARD_ID_COIN_BEST";
			case "CoinWins":
				return "LEADERBOARD_ID_COIN_WINS";
			case "FlagBest":
				return "LEADERBOARD_ID_FLAG_BEST";
			case "FlagWins":
				return "LEADERBOARD_ID_FLAG_WINS";
			case "InfectionZombieWins":
				return "LEADERBOARD_ID_INFECTION_ZOMBIE_WINS";
			case "InfectionZombieTags":
				// Tag counts are stored locally but never uploaded, because an empty id skips the
				// upload in UpdateScore and IncrementScore.
				return string.Empty;
			case "InfectionSurvivorWins":
				return "LEADERBOARD_ID_INFECTION_SURVIVOR_WINS";
			case "bowlingScore":
				return "LEADERBOARD_ID_BOWLING_SCORE";
			case "pinballScore":
				return "LEADERBOARD_ID_PINBALL_SCORE";
			case "enduranceScore":
				return "LEADERBOARD_ID_ENDURANCE_SCORE";
			case "TankShooterScore":
				return "LEADERBOARD_ID_TANK_SHOOTER_SCORE";
		}
		
		return string.Empty;
	}
}
