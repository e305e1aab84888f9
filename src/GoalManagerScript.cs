/*
 * Holds the game's goal tables and tracks the player's progress through them in PlayerPrefs. Build
 * fills parallel lists in Awake: standard job names and unlock texts indexed by the saved "unlock"
 * count, plus sixteen extra jobs, each a list of goal texts with matching numeric limits.
 * Extra-goal progress lives in keys of the form "unlockExtraCount{job}-{goal}". ExtraGoalIncrement
 * adds to them, ExtraGoalReset clears some of them, and ExtraJobCheckUnlock reads them and sets
 * "unlockExtra{job}" once every limit is met. NextJobName, ExtraJobName and NextGoalText turn this
 * state into display strings, optionally broken into short lines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoalManagerScript : MonoBehaviour {

	/// <summary>
	/// Extra job indices for ExtraGoalIncrementCount; the number in each name is the job.
	/// </summary>
	public static class ExtraGoals {
		public const int SCORE_0 = 0;
		public const int BONK_1 = 1;
		public const int DEMOTE_2 = 2;
		public const int MISS_3 = 3;
		public const int MULLIGAN_4 = 4;
		public const int SCORE_5 = 5;
		public const int ZONE_6 = 6;
		public const int ZONE_8 = 8;
		public const int DEMOTE_9 = 9;
		public const int MISS_10 = 10;
		public const int ZONE_11 = 11;
		public const int ZONE_12 = 12;
		public const int DEMOTE_13 = 13;
		public const int ZONE_14 = 14;
		public const int ZONE_15 = 15;
	}

	/// <summary>
	/// Goal indices within an extra job; the number in each name is the goal.
	/// </summary>
	public static class ExtraValues {
		public const int SP_0 = 0;
		public const int SP_1 = 1;
		public const int SP_2 = 2;
	}

	/// <summary>
	/// NextJobName shows the entry whose index equals the saved "unlock" count, so each
	/// GoalComplete call moves one step along this list.
	/// </summary>
	public List<string> goalName = new List<string>();
	/// <summary>
	/// Parallel to goalName: entry i is the requirement NextGoalText shows while "unlock" equals i.
	/// The first three entries are empty, so for them only "TO UNLOCK THE NEXT JOB!" remains after
	/// trimming.
	/// </summary>
	public List<string> goalText = new List<string>();

	public List<string> goalExtraName = new List<string>();
	/// <summary>
	/// The outer index is the extra job and the inner index is the goal. Each inner list stays the
	/// same length as its list in goalExtraLimit because Build adds a text and its limit together.
	/// </summary>
	public List<List<string>> goalExtraText = new List<List<string>>();
	/// <summary>
	/// A goal counts as met when its saved counter is at or above this limit. NextGoalText,
	/// ExtraGoalReset and ExtraJobCheckUnlock all compare against it.
	/// </summary>
	public List<List<int>> goalExtraLimit = new List<List<int>>();

	/// <summary>
	/// An in-memory table of 20 jobs by 5 goals. Only ExtraGoalIncrementCount changes it, it is
	/// never written to PlayerPrefs, and it starts again at zero whenever Build runs.
	/// </summary>
	public List<List<int>> goalExtraCount = new List<List<int>>();
	
	/// <summary>
	/// Running Build in Awake fills the lists before any Start method runs, so other scripts can
	/// read them from their own Start.
	/// </summary>
	void Awake() {
		Build();
	}
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Each call replaces every list with a new one, so repeated calls rebuild the same tables and
	/// reset goalExtraCount to zeros.
	/// </summary>
	public void Build() {

		goalName = new List<string>();

		goalName.Add("BEACH BUNGLE");
		goalName.Add("THE DAILY BUNGLE");
		goalName.Add("MOCHA BUNGLE LATTE");
		goalName.Add("EMPIRE STATE BUNGLE");
		goalName.Add("SHRIMP FRIED BUNGLE");
		goalName.Add("BUNGLE IN THE JUNGLE");
		goalName.Add("EXHIBIT B.");
		goalName.Add("BUNGLE BROS. CIRCUS");
		goalName.Add("FOREST FOR THE BUNGLES");
		goalName.Add("BUNGLE BAIT");
		goalName.Add("BUNGLE SEASON");
		goalName.Add("FAREWELL TO BUNGLES");
		goalName.Add("BUNGLED AT BIRTH");
		goalName.Add("DROP THE BUNGLE");

		goalText = new List<string>();

		goalText.Add(string.Empty);
		goalText.Add(string.Empty);
		goalText.Add(string.Empty);
		goalText.Add(@"SCORE 10 POINTS");
		goalText.Add(@"GET 2 POWERUPS");
		goalText.Add(@"SCORE 20 POINTS");
		goalText.Add(@"GET ZONE ITEM IN ZONE MODE");
		goalText.Add(@"SCORE 40 POINTS");
		goalText.Add(@"SCORE 60 POINTS");
		goalText.Add(@"GET 5 POWERUPS");
		goalText.Add(@"BONK 2 WALKERS");
		goalText.Add(@"SCORE 80 POINTS");
		goalText.Add(@"SCORE 20 HITS IN ONE ZONE");
		goalText.Add(@"SCORE 100 POINTS");


		//extra jobs
		goalExtraName = new List<string>();

		goalExtraName.Add("ASTROBUNGLE");
		goalExtraName.Add("BUNGLECHLORIC ACID");
		goalExtraName.Add("DEEP SEA BUNGLE");
		goalExtraName.Add("BUNGLE ROCK");
		goalExtraName.Add("BUNGLE OF THE VALKYRIES");
		goalExtraName.Add("DJ BUNGLE");
		goalExtraName.Add("BOARDWALK BUNGLE");
		goalExtraName.Add("BUNGLECADABRA");
		goalExtraName.Add("BUNGLEWURST");
		goalExtraName.Add("BAGS O' BUNGLE");
		goalExtraName.Add("PROFESSOR BUNGLE");
		goalExtraName.Add("BUNGLE BRUNCH");
		goalExtraName.Add("FROSTY THE BUNGLEMAN");
		goalExtraName.Add("BUNGLE BARRAGE");
		goalExtraName.Add("BONFIRE OF THE BUNGLES");
		goalExtraName.Add("SHOVEL DA BUNGLE");

		//set text list
		goalExtraText = new List<List<string>>();
		// Creates sixteen inner lists, one per entry of goalExtraName; the index-based Adds below
		// need them to exist first.
		for (int i = 0; i < 16; i++) {
			goalExtraText.Add(new List<string>());
		}

		//set limit list
		goalExtraLimit = new List<List<int>>();
		for (int i = 0; i < 16; i++) {
			goalExtraLimit.Add(new List<int>());
		}


		// Each text is followed by its limit so that index c lines up in both lists. Job 7 gets a
		// single goal; every other job gets three.
		goalExtraText[0].Add(@"SURVIVE FLIP TWICE IN A GAME");
		goalExtraLimit[0].Add(2);
		goalExtraText[0].Add(@"GET SLOW SPEED TWICE IN A GAME");
		goalExtraLimit[0].Add(2);
		goalExtraText[0].Add(@"GET 100 POINTS DURING SLOW MOTION");
		goalExtraLimit[0].Add(100);
		goalExtraText[1].Add(@"GET BAR GROW 20 TIMES TOTAL");
		goalExtraLimit[1].Add(20);
		goalExtraText[1].Add(@"GET BAR GROW TWICE IN A GAME");
		goalExtraLimit[1].Add(2);
		goalExtraText[1].Add(@"BONK 20 WALKERS TOTAL");
		goalExtraLimit[1].Add(20);
		goalExtraText[2].Add(@"GET SLOW SPEED 20 TIMES TOTAL");
		goalExtraLimit[2].Add(20);
		goalExtraText[2].Add(@"LET 5 WALKERS PASS UNHARMED TOTAL");
		goalExtraLimit[2].Add(5);
		goalExtraText[2].Add(@"GET INTO ZONE IN SIX SIGMA MODE");
		goalExtraLimit[2].Add(1);
		goalExtraText[3].Add(@"GET FORESIGHT 20 TIMES TOTAL");
		goalExtraLimit[3].Add(20);
		goalExtraText[3].Add(@"BONK A WALKER DURING ZONE MODE");
		goalExtraLimit[3].Add(1);
		goalExtraText[3].Add(@"BONK A WALKER DURING FREE MISS");
		goalExtraLimit[3].Add(1);
		goalExtraText[4].Add(@"SURVIVE QUAKE TWICE IN A GAME");
		goalExtraLimit[4].Add(2);
		goalExtraText[4].Add(@"IGNORE 20 POWERUPS TOTAL");
		goalExtraLimit[4].Add(20);
		goalExtraText[4].Add(@"GET FREE MISS IN PRO MODE");
		goalExtraLimit[4].Add(1);
		goalExtraText[5].Add(@"GET ZONE POWERUP 20 TIMES TOTAL");
		goalExtraLimit[5].Add(20);
		goalExtraText[5].Add(@"GET SLOW MOTION TWICE IN A GAME");
		goalExtraLimit[5].Add(2);
		goalExtraText[5].Add(@"GAIN 1000 POINTS TOTAL");
		goalExtraLimit[5].Add(1000);
		goalExtraText[6].Add(@"GET 10 FORESIGHT DURING ZONE");
		goalExtraLimit[6].Add(10);
		goalExtraText[6].Add(@"GET 200 POINTS DURING ZONE MODE");
		goalExtraLimit[6].Add(200);
		goalExtraText[6].Add(@"GET INTO MEGA ZONE 5 TIMES");
		goalExtraLimit[6].Add(5);
		goalExtraText[7].Add(@"POST TO FACEBOOK OR TWITTER AT GAME OVER");
		goalExtraLimit[7].Add(1);
		goalExtraText[8].Add(@"GET FORESIGHT TWICE IN A GAME");
		goalExtraLimit[8].Add(2);
		goalExtraText[8].Add(@"BONK WALKER DURING SLOW MOTION");
		goalExtraLimit[8].Add(1);
		goalExtraText[8].Add(@"GAIN 2000 POINTS TOTAL");
		goalExtraLimit[8].Add(2000);
		goalExtraText[9].Add(@"GET BAR GROW 50 TIMES TOTAL");
		goalExtraLimit[9].Add(50);
		goalExtraText[9].Add(@"BONK 5 WALKERS IN A GAME");
		goalExtraLimit[9].Add(5);
		goalExtraText[9].Add(@"LET 15 WALKERS PASS UNHARMED TOTAL");
		goalExtraLimit[9].Add(15);
		goalExtraText[10].Add(@"BONK 50 WALKERS TOTAL");
		goalExtraLimit[10].Add(50);
		goalExtraText[10].Add(@"GET 10 SLOW SPEED DURING ZONE");
		goalExtraLimit[10].Add(10);
		goalExtraText[10].Add(@"GET 10 BAR GROW DURING ZONE");
		goalExtraLimit[10].Add(10);
		goalExtraText[11].Add(@"GET SLOW SPEED 50 TIMES TOTAL");
		goalExtraLimit[11].Add(50);
		goalExtraText[11].Add(@"GET MEGA ZONE IN PRO MODE");
		goalExtraLimit[11].Add(1);
		goalExtraText[11].Add(@"GET ZONE POWERUP 50 TIMES TOTAL");
		goalExtraLimit[11].Add(50);
		goalExtraText[12].Add(@"GET SLOW SPEED 10 TIMES TOTAL");
		goalExtraLimit[12].Add(10);
		goalExtraText[12].Add(@"BONK 10 WALKERS TOTAL");
		goalExtraLimit[12].Add(10);
		goalExtraText[12].Add(@"GAIN 500 POINTS TOTAL");
		goalExtraLimit[12].Add(500);
		goalExtraText[13].Add(@"SCORE 50 POINTS");
		goalExtraLimit[13].Add(50);
		goalExtraText[13].Add(@"BONK 2 WALKERS IN A GAME");
		goalExtraLimit[13].Add(2);
		goalExtraText[13].Add(@"LET 5 WALKERS PASS UNHARMED TOTAL");
		goalExtraLimit[13].Add(5);
		goalExtraText[14].Add(@"GET INTO ZONE MODE 3 TIMES");
		goalExtraLimit[14].Add(3);
		goalExtraText[14].Add(@"GET BAR GROW 10 TIMES TOTAL");
		goalExtraLimit[14].Add(10);
		goalExtraText[14].Add(@"GET FREE MISS 5 TIMES TOTAL");
		goalExtraLimit[14].Add(5);
		goalExtraText[15].Add(@"GET FORESIGHT 10 TIMES TOTAL");
		goalExtraLimit[15].Add(10);
		goalExtraText[15].Add(@"GET IN MEGA ZONE");
		goalExtraLimit[15].Add(1);
		goalExtraText[15].Add(@"GET ZONE POWERUP 10 TIMES TOTAL");
		goalExtraLimit[15].Add(10);

		goalExtraCount = new List<List<int>>();
		// Sized 20 by 5 rather than by the job tables, so ExtraGoalIncrementCount accepts job
		// indices up to 19 and goal indices up to 4.
		for (int i = 0; i < 20; i++) {
			goalExtraCount.Add(new List<int>());
			for (int c = 0; c < 5; c++) {
				goalExtraCount[i].Add(0);
			}
		}
	}

	/// <summary>
	/// Returns the job name at index "unlock", or an empty string once "unlock" reaches the number
	/// of names. With lineBreak, a newline follows every second word and a space follows each other
	/// word, and nothing is trimmed. For example, "BUNGLE IN THE JUNGLE" becomes "BUNGLE IN\nTHE
	/// JUNGLE\n" and "MOCHA BUNGLE LATTE" becomes "MOCHA BUNGLE\nLATTE ".
	/// </summary>
	public string NextJobName(bool lineBreak = true) {
		string jobNameTemp = string.Empty;
		string jobNameFormat = string.Empty;

		if (PlayerPrefs.GetInt("unlock") < goalName.Count) {
			jobNameTemp = goalName[PlayerPrefs.GetInt("unlock")];

			if (lineBreak) {
				string[] jobNameWords = jobNameTemp.Split(char.Parse(" "));
				int textCount = 0;
				jobNameFormat = string.Empty;
				
				foreach (string s in jobNameWords) {
					jobNameFormat += s;
					textCount++;
					
					if (textCount == 2) {
						jobNameFormat +=  "\n";
						textCount = 0;
					} else {
						jobNameFormat += " ";
					}
				}
			} else {
				jobNameFormat = jobNameTemp;
			}
		}

		return jobNameFormat;
	}

	/// <summary>
	/// Uses the same formatting as NextJobName for an extra job picked by index. An index at or
	/// past the list length gives an empty string, while a negative index makes the list indexer
	/// throw.
	/// </summary>
	public string ExtraJobName(int job, bool lineBreak = true) {
		string jobNameTemp = string.Empty;
		string jobNameFormat = string.Empty;
		
		if (job < goalExtraName.Count) {
			jobNameTemp = goalExtraName[job];

			if (lineBreak) {
				string[] jobNameWords = jobNameTemp.Split(char.Parse(" "));
				int textCount = 0;
				jobNameFormat = string.Empty;
				
				foreach (string s in jobNameWords) {
					jobNameFormat += s;
					textCount++;
					
					if (textCount == 2) {
						jobNameFormat +=  "\n";
						textCount = 0;
					} else {
						jobNameFormat += " ";
					}
				}
			} else {
				jobNameFormat = jobNameTemp;
			}
		}
		
		return jobNameFormat;
	}

	/// <summary>
	/// Until the standard jobs run out, shows the current requirement followed by " TO UNLOCK THE
	/// NEXT JOB!". After that, with showExtra it shows the first extra goal, in job-then-goal
	/// order, whose counter is under its limit, or "ALL JOBS UNLOCKED!" if none is left. Without
	/// showExtra it shows "ALL STANDARD JOBS UNLOCKED!".
	/// </summary>
	public string NextGoalText(bool lineBreak = true, bool showExtra = true) {
		string goalTextTemp = "ALL STANDARD JOBS UNLOCKED!";
		string goalTextFormat = "";

		if (PlayerPrefs.GetInt("unlock") < goalText.Count) {
			goalTextTemp = goalText[PlayerPrefs.GetInt("unlock")] + " TO UNLOCK THE NEXT JOB!";
		} else {
			//the below code is repsonsible for getting the next unfinished text
			if (showExtra) {
				bool extraTextFound = false;
				
				// The break only leaves the goal loop; the flag makes the remaining jobs skip
				// their inner loops, so the first match wins.
				for (int i = 0; i < goalExtraText.Count; i++) {
					if (!extraTextFound) {
						for (int c = 0; c < goalExtraText[i].Count; c++) {
							if (PlayerPrefs.GetInt("unlockExtraCount" + i + "-" + c) < goalExtraLimit[i][c]) {
								goalTextTemp = goalExtraText[i][c];
								
								// These nine goals are the per-game ones that ExtraGoalReset
								// clears, so a running tally would mislead; they get no
								// "(n/limit)" suffix.
								if (i != 0 || c != 0) {
									if (i != 0 || c != 1) {
										if (i != 1 || c != 1) {
											if (i != 4 || c != 0) { 
												if ((i != 5 || c != 1) && (i != 8 || c != 0) && (i != 9 || c != 1) && (i != 13 || c != 0) && (i != 13 || c != 1)) {
													// Appends the saved count and the limit, as in "BONK
													// 20 WALKERS TOTAL (7/20)". Only goals under their
													// limit reach this point, so the count shown is
													// always below the limit.
													goalTextTemp += " (" + PlayerPrefs.GetInt("unlockExtraCount" + i + "-" + c) + "/" + goalExtraLimit[i][c] + ")";
												}
											}
										}
									}
								}
								
								extraTextFound = true;
								break;
							}
						}
					}
				}
				
				if (!extraTextFound) {
					goalTextTemp = "ALL JOBS UNLOCKED!";
				}
			}
		}


		// Breaks the line after every fourth word. "SCORE 10 POINTS TO UNLOCK THE NEXT JOB!" has
		// eight words and comes out as two lines of four. An empty standard goal text produces an
		// empty first word that still counts toward the four.
		if (lineBreak) {
			string[] goalTextWords = goalTextTemp.Split(char.Parse(" "));
			int textCount = 0;
			goalTextFormat = string.Empty;
			
			foreach (string s in goalTextWords) {
				goalTextFormat += s;
				textCount++;
				
				if (textCount == 4) {
					goalTextFormat += "\n";
					textCount = 0;
				} else {
					goalTextFormat += " ";
				}
			}
		} else {
			goalTextFormat = goalTextTemp;
		}

		// Removes the separator left after the last word, along with the leading space left by an
		// empty standard goal text.
		goalTextFormat = goalTextFormat.Trim(new char[] {' ', '\n'});
		
		return goalTextFormat;
	}

	/// <summary>
	/// Advances the standard job by one with no upper cap. Past the list length, NextJobName
	/// returns an empty string and NextGoalText moves on to the extra goals.
	/// </summary>
	public void GoalComplete() {
		PlayerPrefs.SetInt("unlock", PlayerPrefs.GetInt("unlock") + 1);
	}

	/// <summary>
	/// Counts the extra jobs, across indices 0 to 19, whose flag is exactly 1; ExtraJobCheckUnlock
	/// is what sets that flag.
	/// </summary>
	public int ExtraGoalCount() {
		int unlockExtraJobCount = 0;
		
		for (int i = 0; i < 20; i++) {
			if (PlayerPrefs.GetInt("unlockExtra" + i) == 1)
				unlockExtraJobCount++;
		}
		
		return unlockExtraJobCount;
	}


	/// <summary>
	/// Clears the nine per-game counters, but only those still under their limit. A goal reached
	/// within a single game therefore keeps its count and stays met after the reset.
	/// </summary>
	public void ExtraGoalReset() {

		if (PlayerPrefs.GetInt("unlockExtraCount0-0") < goalExtraLimit[0][0]) {
			PlayerPrefs.SetInt("unlockExtraCount0-0", 0);
		}
		if (PlayerPrefs.GetInt("unlockExtraCount0-1") < goalExtraLimit[0][1]) {
			PlayerPrefs.SetInt("unlockExtraCount0-1", 0);
		}
		if (PlayerPrefs.GetInt("unlockExtraCount1-1") < goalExtraLimit[1][1]) {
			PlayerPrefs.SetInt("unlockExtraCount1-1", 0);
		}

		if (PlayerPrefs.GetInt("unlockExtraCount4-0") < goalExtraLimit[4][0]) {
			PlayerPrefs.SetInt("unlockExtraCount4-0", 0);
		}

		if (PlayerPrefs.GetInt("unlockExtraCount5-1") < goalExtraLimit[5][1]) {
			PlayerPrefs.SetInt("unlockExtraCount5-1", 0);
		}

		if (PlayerPrefs.GetInt("unlockExtraCount8-0") < goalExtraLimit[8][0]) {
			PlayerPrefs.SetInt("unlockExtraCount8-0", 0);
		}
		if (PlayerPrefs.GetInt("unlockExtraCount9-1") < goalExtraLimit[9][1]) {
			PlayerPrefs.SetInt("unlockExtraCount9-1", 0);
		}

		if (PlayerPrefs.GetInt("unlockExtraCount13-0") < goalExtraLimit[13][0]) {
			PlayerPrefs.SetInt("unlockExtraCount13-0", 0);
		}
		if (PlayerPrefs.GetInt("unlockExtraCount13-1") < goalExtraLimit[13][1]) {
			PlayerPrefs.SetInt("unlockExtraCount13-1", 0);
		}
	}

	/// <summary>
	/// Adds only to the in-memory goalExtraCount. Job must be under 20 and goal under 5, or the
	/// list indexer throws; the ExtraGoals and ExtraValues constants name valid indices.
	/// </summary>
	public void ExtraGoalIncrementCount(int job, int goal, int amount) {
		goalExtraCount[job][goal] += amount;
	}

	/// <summary>
	/// Adds to the saved counter and silently ignores a job or goal past the table bounds. There is
	/// no clamping, so a counter can pass its limit: for example, 19 plus 3 stores 22 against a
	/// limit of 20.
	/// </summary>
	public void ExtraGoalIncrement(int job, int goal, int amount) {
		if (job < goalExtraLimit.Count) {
			if (goal < goalExtraLimit[job].Count) {
				PlayerPrefs.SetInt("unlockExtraCount" + job + "-" + goal, PlayerPrefs.GetInt("unlockExtraCount" + job + "-" + goal) + amount);
			}
		}
	}

	/// <summary>
	/// Every goal of the job must be at or over its limit. The result is true only on the call that
	/// first sets "unlockExtra{job}" to 1; later calls return false even though the job stays
	/// complete. Unlike ExtraGoalIncrement, an out-of-range job throws.
	/// </summary>
	public bool ExtraJobCheckUnlock(int job) {
		bool canUnlock = true;

		for (int i = 0; i < goalExtraLimit[job].Count; i++) {
			if (PlayerPrefs.GetInt("unlockExtraCount" + job + "-" + i) < goalExtraLimit[job][i]) {
				canUnlock = false;
			}
		}

		bool unlockNew = false;
		if (canUnlock) {

			if (PlayerPrefs.GetInt("unlockExtra" + job) == 0) {
				unlockNew = true;
				PlayerPrefs.SetInt("unlockExtra" + job, 1);
			}

		} 

		return unlockNew;
	}



}
