/*
 * Static record of the current stage run: stage, type, character, costume and pet, plus results
 * such as rating, stars, gold and play time.
 */
using System.Collections.Generic;

public static class PlayerInfo
{
	public static int stageNumber;
	/// <summary>
	/// Holds the stage's rating before this run; GAME_DATA's result checks compare the new rating
	/// against it.
	/// </summary>
	public static int lastRatingInThisStage;
	public static int lastPlayGrade;
	public static int clearGold;
	public static int lastStageGotStarNum;
	public static int lastStagePlaySec;
	public static string lastStagePlayMinSec;
	public static bool isUsePlaySec;
	public static string stageType;
	public static string charCode;
	public static string costumeCode;
	public static string petCode;
	public static string lastDamageReason;
	public static Dictionary<string,string> gameOption;
	public static Dictionary<string,string> playOption;

	public static void ResetAllDatas() {
		stageNumber = lastRatingInThisStage = lastPlayGrade = clearGold = lastStageGotStarNum = lastStagePlaySec = 0;
		lastStagePlayMinSec = stageType = charCode = costumeCode = petCode = lastDamageReason = null;
		isUsePlaySec = false;
		gameOption = playOption = null;
	}
}
