/*
 * Connects the game to Google Play Games through Unity's Social API. It handles sign-in, score and
 * achievement reporting, diamond step syncing and a small end-screen leaderboard. Start activates
 * the platform and signs in automatically unless the saved AutoLogin flag is 0.
 * ProcessAuthentication then pushes queued diamond steps and swaps the logged-in and log-in
 * panels. Score and progress reports are skipped while the local user is signed out, and their
 * success callbacks do nothing. Diamonds are stored as steps of 50 in PlayerPrefs counters and
 * pushed to an incremental achievement; LoadDiamonds later compares the account total with this
 * installation's count to credit diamonds bought elsewhere.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SocialManager : MonoBehaviour
{
	//HANDLES ALL SOCIAL THINGS
	public static SocialManager instance;

	public GameObject restorePurchasesButton;

	public GameObject endScreenAndroidLeaderboard;
	public GameObject endScreenAppleLeaderboard;
	public GameObject endScreenLeaderboardLoggedIn;
	public GameObject endScreenLeaderboardLogIn;
	public GameObject endScreenHiscoresLoadingObject;
	public Text endScreenLeaderboardUsernameText1;
	public Text endScreenLeaderboardUsernameText2;
	public Text endScreenLeaderboardUsernameText3;
	public Text endScreenLeaderboardScoreText1;
	public Text endScreenLeaderboardScoreText2;
	public Text endScreenLeaderboardScoreText3;
	public Text endScreenLeaderboardMyPositionText;
	public Text endScreenLeaderboardMyScoreText;

	/// <summary>
	/// Read only by AddHiscoreToLeaderboardApple; the Google Play path passes its board IDs as
	/// literals instead.
	/// </summary>
	private string appleHiscoreLeaderboardId = "silohiscore";
	private string appleKillsLeaderboardId = "siloelims";
	private string appleLevelLeaderboardId = "silolevel";

	/// <summary>
	/// Settings for the top-scores request in DisplayLeaderboard; five rows are requested, though
	/// only the first three have text slots on the end screen.
	/// </summary>
	LeaderboardStart leaderboardStart = LeaderboardStart.TopScores;
	int scoresToDisplay = 5;
	LeaderboardCollection leaderboardType = LeaderboardCollection.Public;
	LeaderboardTimeSpan leaderboardTimeSpan = LeaderboardTimeSpan.AllTime;

	void Awake () 
	{
		instance = this;

		restorePurchasesButton.SetActive (false);

		// The Android panel is the one shown; the Apple panel starts hidden and no code in this
		// class turns it on.
		endScreenAndroidLeaderboard.SetActive (true);
		endScreenAppleLeaderboard.SetActive (false);
    }   

	public void HandleAchievements (string type, int scoreAmount)
	{
		// Thresholds are tested independently, so one call completes every tier at or below the
		// score: 12 completes tiers 1 to 4. Types other than Hiscore and Kills do nothing.
		if (type == "Hiscore") 
		{
			if (scoreAmount >= 2) 
			{
				CompleteAchievement ("HISCORE_ACHIEVEMENT_ID_1");
			}
			if (scoreAmount >= 4) 
			{
				CompleteAchievement ("HISCORE_ACHIEVEMENT_ID_2");
			}
            if (scoreAmount >= 6)
            {
				CompleteAchievement ("HISCORE_ACHIEVEMENT_ID_3");
			}
			if (scoreAmount >= 10) 
			{
				CompleteAchievement ("HISCORE_ACHIEVEMENT_ID_4");
			}
			if (scoreAmount >= 15) 
			{
				CompleteAchievement ("HISCORE_ACHIEVEMENT_ID_5");
			}
			if (scoreAmount >= 20) 
			{
				CompleteAchievement ("HISCORE_ACHIEVEMENT_ID_6");
			}
		}
		if (type == "Kills") 
		{
			// The same amount is added to all six incremental kill achievements in one pass.
			AddToAchievement ("KILLS_ACHIEVEMENT_ID_1", scoreAmount, false);
			AddToAchievement ("KILLS_ACHIEVEMENT_ID_2", scoreAmount, false);
			AddToAchievement ("KILLS_ACHIEVEMENT_ID_3", scoreAmount, false);
			AddToAchievement ("KILLS_ACHIEVEMENT_ID_4", scoreAmount, false);
			AddToAchievement ("KILLS_ACHIEVEMENT_ID_5", scoreAmount, false);
			AddToAchievement ("KILLS_ACHIEVEMENT_ID_6", scoreAmount, false);
		}
	}

	public void HandleLeaderboards (string type, int scoreAmount)
	{
		if (type == "Kills") 
		{
			// The kills board gets the stored total read from PlayerPrefs under
			// DataManager.KillsSFS, not scoreAmount. Any type other than these three submits
			// nothing.
			AddHiscoreToLeaderboard (PlayerPrefs.GetInt (DataManager.KillsSFS), "KILLS_LEADERBOARD_ID");
		}
		if (type == "Hiscore") 
		{
			AddHiscoreToLeaderboard (scoreAmount, "HISCORE_LEADERBOARD_ID");
		}
		if (type == "Level") 
		{
			AddHiscoreToLeaderboard (scoreAmount, "LEVEL_LEADERBOARD_ID");
		}
	}

	public void AddHiscoreToLeaderboardApple (int score, string type) 
	{
		// The type string picks one of the three Apple-side IDs; an unknown type or a signed-out
		// user sends nothing.
		if (Social.localUser.authenticated) 
		{
			if (type == "Hiscore")
            {
                Social.ReportScore(score, appleHiscoreLeaderboardId, success =>
                {
                });
			}
			if (type == "Kills")
			{
				Social.ReportScore (score, appleKillsLeaderboardId, success =>
				{
				});
			}
			if (type == "Level")
			{
				Social.ReportScore (score, appleLevelLeaderboardId, success =>
				{
				});
			}
		}
	}

	public void AddHiscoreToLeaderboard (int scoreToSubmit, string leaderboardId)//AUTHENTICATED
	{
		// Widened to long, the type Social.ReportScore takes; the empty callback means a failed
		// report goes unnoticed.
		long scoreConverted = scoreToSubmit;
		if (Social.localUser.authenticated)
        {
            Social.ReportScore(scoreConverted, leaderboardId, success =>
            {
            });
		}
	}

	/// <summary>
	/// No authentication check here. A failed diamonds increment puts its steps back in the upload
	/// queue, and only a successful increment of the diamonds achievement triggers LoadDiamonds.
	/// </summary>
	public void AddToAchievement (string achievementId, int amount, bool diamonds) 
	{
		PlayGamesPlatform.Instance.IncrementAchievement (achievementId, amount, success =>
		{
			if (!success && diamonds)
			{
				// Failed steps go back into the pending counter, which SaveDiamonds sends in full
				// on its next signed-in call.
				PlayerPrefs.SetInt ("DiaConvToPush", PlayerPrefs.GetInt ("DiaConvToPush") + amount);
			}
			if (success && achievementId == "DIAMONDS_ACHIEVEMENT_ID") 
			{
				LoadDiamonds ();
			}
		});
	}

	public void CompleteAchievement (string achievementId) //AUTHENTICATED
	{
		if (Social.localUser.authenticated)
        {
            // A progress value of 100 reports the achievement as fully completed.
            Social.ReportProgress(achievementId, 100.0f, success =>
            {
            });
		}
	}

	void Start () 
	{
		// Activate makes Play Games the provider behind the Social calls, so it runs before Init
		// tries to authenticate.
		PlayGamesPlatform.Activate ();
		PlayGamesPlatform.DebugLogEnabled = true;

		// The first launch defaults to automatic sign-in. A failed sign-in stores 0, after which
		// sign-in waits for an explicit Init call, such as from ToAchievement or ToLeaderboard.
		if (!PlayerPrefs.HasKey ("AutoLogin"))
			PlayerPrefs.SetInt ("AutoLogin", 1);

		if (PlayerPrefs.GetInt ("AutoLogin") == 1)
			Init ();
	}

	public void Init ()
	{
		Social.localUser.Authenticate (ProcessAuthentication);
	}

	public void ProcessAuthentication (bool success) 
	{
		if (success) 
		{
			PlayerPrefs.SetInt ("AutoLogin", 1);
            // Zero diamonds adds nothing (0 / 50 = 0), but the call still pushes any steps queued
            // in DiaConvToPush now that the user is signed in.
            instance.SaveDiamonds (0);

			endScreenLeaderboardLoggedIn.SetActive (true);
			endScreenLeaderboardLogIn.SetActive (false);
		} 
		else 
		{
			PlayerPrefs.SetInt ("AutoLogin", 0);

			endScreenLeaderboardLoggedIn.SetActive (false);
			endScreenLeaderboardLogIn.SetActive (true);
		}
	}

	public void ToAchievement () 
	{
		// Doubles as the sign-in button: a signed-out user gets Init instead of the UI and has to
		// tap again after signing in.
		if (!Social.localUser.authenticated)
			Init ();
		else
			Social.ShowAchievementsUI ();
	}

	internal void DoLoadLeaderboard () 
	{
		// Does nothing when signed out, leaving the end-screen panels as ProcessAuthentication
		// last set them.
		if (Social.localUser.authenticated)
			DisplayLeaderboard ();
	}

	public void ToLeaderboard () 
	{
		if (!Social.localUser.authenticated)
			Init ();
		else
			Social.ShowLeaderboardUI ();
	}

	public void SaveDiamonds (int amountOfDiamonds)
	{
		// Integer division turns diamonds into achievement steps: 120 gives 2 and 49 gives 0, so
		// any remainder under 50 is dropped.
		int convertedDiamonds = amountOfDiamonds / 50;

		// DiaConvToPush holds steps not yet sent. DiaBoThisIns is the running total bought on this
		// installation, which LoadDiamonds subtracts from the account total.
		PlayerPrefs.SetInt ("DiaConvToPush", PlayerPrefs.GetInt ("DiaConvToPush") + convertedDiamonds);
		PlayerPrefs.SetInt ("DiaBoThisIns", PlayerPrefs.GetInt ("DiaBoThisIns") + convertedDiamonds);

		if (Social.localUser.authenticated) 
		{
			// The whole pending count is sent, including steps left over from earlier failed
			// pushes.
			AddToAchievement ("DIAMONDS_ACHIEVEMENT_ID", PlayerPrefs.GetInt ("DiaConvToPush"), true);

			// Cleared right after the increment call starts; a failed increment queues them again.
			PlayerPrefs.SetInt ("DiaConvToPush", 0);
		}
	}

	public void LoadDiamonds () 
	{
		// Runs at most once per installation: DiaRestore is set to 1 before the read, so later
		// successful increments credit nothing more.
		if (Social.localUser.authenticated && PlayerPrefs.GetInt ("DiaRestore") == 0) 
		{
			PlayerPrefs.SetInt ("DiaRestore", 1);

			int achievementStepsOnAccount = PlayGamesPlatform.Instance.GetAchievement ("DIAMONDS_ACHIEVEMENT_ID").CurrentSteps;
			int stepsBoughtOnThisInstallation = PlayerPrefs.GetInt ("DiaBoThisIns");

			// Example: the account holds 7 steps and this installation bought 3, so 4 steps came
			// from elsewhere and 4 * 50 = 200 currency is added.
			int stepsBoughtElsewhere = achievementStepsOnAccount - stepsBoughtOnThisInstallation;
			GameManager.instance.ModifySpecialCurrency (stepsBoughtElsewhere * 50);
		}
	}

	void DisplayLeaderboard ()
	{
		endScreenHiscoresLoadingObject.SetActive (true);

		// Two independent requests start here, the top scores and the player's own row, and either
		// callback may hide the loading object first.
		PlayGamesPlatform.Instance.LoadScores ("HISCORE_LEADERBOARD_ID",
		leaderboardStart,
		scoresToDisplay,
		leaderboardType,
		leaderboardTimeSpan,
		(LeaderboardScoreData data) =>
		{
			List<string> userids = new List<string> ();
			Dictionary<string, IScore> scoresById = new Dictionary<string, IScore>();
			// User IDs are gathered so all profile names can be fetched in a single LoadUsers
			// call.
			for (int i = 0; i < data.Scores.Length; i++) 
			{
				IScore score = data.Scores [i];
				userids.Add(score.userID);
				scoresById[score.userID] = score;
			}

			Dictionary<string, string> userNames = new Dictionary<string, string>();
			// Names load in a second call; a score without a matching profile shows no name.
			Social.LoadUsers(userids.ToArray(), (IUserProfile[] users) => 
			{
				for (int j = 0; j < users.Length; j++)
				{
					userNames[users[j].id] = users[j].userName;
				}
				for (int i = 0; i < data.Scores.Length; i++) 
				{
					IScore score = data.Scores [i];
					string playerName;
					userNames.TryGetValue (score.userID, out playerName);

					// Only the first three scores have text slots; rows four and five are loaded
					// but not shown.
					if (i == 0) 
					{
						endScreenLeaderboardScoreText1.text = score.value.ToString ();
						endScreenLeaderboardUsernameText1.text = playerName;
					}
					if (i == 1) 
					{
						endScreenLeaderboardScoreText2.text = score.value.ToString ();
						endScreenLeaderboardUsernameText2.text = playerName;
					}
					if (i == 2) 
					{
						endScreenLeaderboardScoreText3.text = score.value.ToString ();
						endScreenLeaderboardUsernameText3.text = playerName;
					}

					endScreenHiscoresLoadingObject.SetActive (false);
				}
			});
		});

		// A player-centred request for one row returns the signed-in player's own entry in
		// PlayerScore.
		PlayGamesPlatform.Instance.LoadScores ("HISCORE_LEADERBOARD_ID",
			LeaderboardStart.PlayerCentered,
			1,
			LeaderboardCollection.Public,
			LeaderboardTimeSpan.AllTime,
			(LeaderboardScoreData data) =>
			{
				// A player who has never submitted a score has none to show.
				if (data.PlayerScore == null)
				{
					endScreenHiscoresLoadingObject.SetActive (false);
					return;
				}
				// Concatenating an empty string turns the long score value into text.
				endScreenLeaderboardMyScoreText.text = data.PlayerScore.value + string.Empty;

				int tempRank = data.PlayerScore.rank;

				// Ranks under 1000 show exactly, so 42 gives "42.". Larger ranks show a bucket:
				// 1500 gives ">1k" and 250000 gives ">100k".
				if (tempRank < 1000)
					endScreenLeaderboardMyPositionText.text = tempRank + ".";
				else if (tempRank >= 1000 && tempRank < 10000)
					endScreenLeaderboardMyPositionText.text = ">1k";
				else if (tempRank >= 10000 && tempRank < 100000)
					endScreenLeaderboardMyPositionText.text = ">10k";
				else if (tempRank >= 100000 && tempRank < 1000000)
					endScreenLeaderboardMyPositionText.text = ">100k";
				else
					endScreenLeaderboardMyPositionText.text = ">1M";

				endScreenHiscoresLoadingObject.SetActive (false);
			});
	}
}
