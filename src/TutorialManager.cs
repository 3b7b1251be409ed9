/*
 * Runs the first-play tutorial as a chain of named phases whose order comes from the
 * tutorialPhaseStrings list. StartTutorial resets the dummies and the player's position, then
 * advances from "Start". From then on NextTutorialPhase moves to the next list entry and applies
 * that phase's UI, audio and object changes. Gameplay code reports player actions through the
 * small methods at the end, each of which advances only when the current phase matches. A target
 * dummy advances the phase when its health reaches zero. The "Finish" phase hands over to a
 * coroutine that saves completion, restores the normal HUD and starts the real game.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour 
{
	public static TutorialManager instance;

	/// <summary>
	/// Name of the active phase; the event methods compare against it, so it must match list
	/// entries exactly.
	/// </summary>
	public static string currentTutorialPhaseString;

	/// <summary>
	/// Phase names in play order; the names the branches in NextTutorialPhase test for must be
	/// spelled the same here.
	/// </summary>
	public List <string> tutorialPhaseStrings;

	public Text tutorialMessageText;

	public static bool tutorialIsOn;
	public static bool justFinishedTutorial;

	/// <summary>
	/// Switched on at the Shoot and Dash phases; no line in this class sets either back to false.
	/// </summary>
	public static bool tutorialTurningEnabled;
	public static bool tutorialDashingEnabled;

	public GameObject ingameCanvasAimStick;
	public GameObject ingameCanvasMoveStick;
	public GameObject roundProgressHolder;
	public GameObject ingameCanvasPlayerInfo;
	public GameObject ingameCanvasWeapons;
	public GameObject tutorialMasterHolder;
	public GameObject spawnPointHolder;

	public GameObject moveTarget1holder;
	public GameObject moveTarget2holder;
	public GameObject moveTarget3holder;

	public Animator moveTarget1animator;
	public Animator moveTarget2animator;
	public Animator moveTarget3animator;

	public GameObject welcomeScreen;
	public GameObject welcomeScreenPlayObject;

	public GameObject tutorialCar;
	public GameObject tutorialWorldStuffHolder;

	public GameObject movementStickFlash;
	public GameObject shootingStickFlash;

	public Animator tutorialShadowAnimator;
	public Animation tutorialMessageAnim;

	public static int globalTutorialLootNumber;

	//SWIPE GUIDE STUFF//

	public GameObject swipeGuideHolder;

	public Animator swipeAlphaAnimator;
	public Animator doubleTapAlphaAnimator;

	public GameObject targetDummy1holder;
	public GameObject targetDummy2holder;
	public GameObject targetDummy3holder;

	public Animator targetDummy1animator;
	public Animator targetDummy2animator;
	public Animator targetDummy3animator;

	public Animation targetDummy1spinAnim;
	public Animation targetDummy2spinAnim;
	public Animation targetDummy3spinAnim;

	public GameObject targetDummy1healthBar;
	public GameObject targetDummy2healthBar;
	public GameObject targetDummy3healthBar;

	public SpriteRenderer targetDummy1healthBarSr;
	public SpriteRenderer targetDummy2healthBarSr;
	public SpriteRenderer targetDummy3healthBarSr;

	/// <summary>
	/// Starts at 10 in StartTutorial and drops by 3 per hit.
	/// </summary>
	int targetDummy1health;
	int targetDummy2health;
	int targetDummy3health;

	void Awake () 
	{
		instance = this;
	}

	public void StartTutorial () 
	{ 
		tutorialIsOn = true;
		tutorialWorldStuffHolder.SetActive (true);

		currentTutorialPhaseString = "Start";
		// Runs before the sticks are hidden below, so if the first phase showed a stick, that
		// stick would be hidden again.
		NextTutorialPhase ();

		//MAKE SURE WE'RE READY!
		ingameCanvasAimStick.SetActive (false);
		ingameCanvasMoveStick.SetActive (false);

		//turn on!
		tutorialMasterHolder.SetActive (true);

		ingameCanvasWeapons.SetActive (false);

		//PLAYER
		GameManager.instance.playerHolder.transform.position = spawnPointHolder.transform.position;
		// The player starts at the tutorial spawn point, turned 90 degrees about the Z axis.
		GameManager.instance.playerHolder.transform.rotation = Quaternion.Euler (0.0f, 0.0f, 90.0f);

		//TARGET DUMMY
		targetDummy1health = 10;
		targetDummy2health = 10;
		targetDummy3health = 10;

		targetDummy1healthBarSr.color = GameManager.instance.greenHealthColor;
		targetDummy2healthBarSr.color = GameManager.instance.greenHealthColor;
		targetDummy3healthBarSr.color = GameManager.instance.greenHealthColor;

		//Make sure no quickmenu during tutorial
		QuickMenuScript.globalAllowQuickMenu = false;
	}

	public void NextTutorialPhase () 
	{
		// IndexOf returns -1 for a name not in the list, which lands on entry 0. On the list's
		// last entry the index runs past the end and the indexer throws.
		currentTutorialPhaseString = tutorialPhaseStrings[tutorialPhaseStrings.IndexOf (currentTutorialPhaseString) + 1];

		//available for throughout control, when the text changes!
		tutorialMessageAnim.Stop ();
		// Stopping first restarts the message animation from the beginning, even if it is still
		// playing.
		tutorialMessageAnim.Play ();

		// Branches are tested independently against the new name. A phase with no branch, such as
		// "Start" or "Ready", only restarts the message animation.
		if (currentTutorialPhaseString == "Language") 
		{
			tutorialMessageText.text = string.Empty;

			GameManager.instance.menuHolder.SetActive (false);
			GameManager.instance.levelHolder.SetActive (false);
			GameManager.instance.currencyHolder.SetActive (false);
			welcomeScreen.SetActive (true);
		}

		if (currentTutorialPhaseString == "Play") 
		{
			welcomeScreenPlayObject.SetActive (true);

			roundProgressHolder.SetActive (false);
		}

		if (currentTutorialPhaseString == "Movement") 
		{
			//the car driving away
			AudioManager.instance.PlanesAndParachutes ();

			AudioManager.instance.NextTutorialPhaseSound ();

			welcomeScreen.SetActive (false);

			// StartGame runs here for the tutorial round and again in FinishTutorialAfterDelay for
			// the real game.
			GameManager.instance.StartGame ();

			GameManager.instance.ingameHolder.SetActive (true);
			tutorialMessageText.text = "Use the left stick to move!";
			ingameCanvasMoveStick.SetActive (true);
			movementStickFlash.SetActive (true);

			GameManager.instance.dashBoostIcon.SetActive (false);
		}

		if (currentTutorialPhaseString == "Target1") 
		{
			movementStickFlash.SetActive (false);

			AudioManager.instance.NextTutorialPhaseSound ();
			tutorialMessageText.text = "Move to the first target!";

			//turn on holder
			moveTarget1holder.SetActive (true);
		}

		// Each move target is retired by setting its animator State to 1 once the next phase
		// begins: target 1 here, target 2 at Aim, target 3 when the tutorial finishes.
		if (currentTutorialPhaseString == "Target2") 
		{
			AudioManager.instance.NextTutorialPhaseSound ();
			tutorialMessageText.text = "Move to the second target!";
			moveTarget2holder.SetActive (true);

			//END TARGET 1
			moveTarget1animator.SetInteger ("State", 1);
		}

		if (currentTutorialPhaseString == "Aim") 
		{
			shootingStickFlash.SetActive (true);

			AudioManager.instance.NextTutorialPhaseSound ();
			tutorialMessageText.text = "Aim with the right stick!";
			
			ingameCanvasAimStick.SetActive (true);

			//TARGET DUMMY!
			targetDummy1holder.SetActive (true);

			//END TARGET 2
			moveTarget2animator.SetInteger ("State", 1);
        }

		if (currentTutorialPhaseString == "Shoot") 
		{
			// Turning is unlocked only when the player reaches the shooting step.
			tutorialTurningEnabled = true;

			shootingStickFlash.SetActive (false);

			tutorialMessageText.text = "Release to shoot!";
			AudioManager.instance.NextTutorialPhaseSound ();
		}

		if (currentTutorialPhaseString == "Dummy1") 
		{
			tutorialMessageText.text = "Shoot the dummy!";
			AudioManager.instance.NextTutorialPhaseSound ();
		}

		if (currentTutorialPhaseString == "Dummy2") 
		{
			tutorialMessageText.text = "Another one!";
			targetDummy2holder.SetActive (true);
			AudioManager.instance.NextTutorialPhaseSound ();
		}

		if (currentTutorialPhaseString == "Dummy3") 
		{
			tutorialMessageText.text = "One more!";
			targetDummy3holder.SetActive (true);
			AudioManager.instance.NextTutorialPhaseSound ();
		}

		if (currentTutorialPhaseString == "Loot") 
		{
			tutorialMessageText.text = "Grab the loot!";
			AudioManager.instance.NextTutorialPhaseSound ();
        }

		if (currentTutorialPhaseString == "Heal") 
		{
			//Allow quickmenu for this phase
			QuickMenuScript.globalAllowQuickMenu = true;

			tutorialMessageText.text = "Swipe right to use the medkit!";
			AudioManager.instance.NextTutorialPhaseSound ();

			// State 1 shows the swipe guide. Dash sets it back to 0 and shows the double-tap
			// guide, which Finish clears.
			swipeAlphaAnimator.SetInteger ("State", 1);
		}

		if (currentTutorialPhaseString == "Dash") 
		{
			GameManager.instance.dashBoostIcon.SetActive (true);

			tutorialDashingEnabled = true;

			tutorialMessageText.text = "Double tap to dash into the action!";
			AudioManager.instance.NextTutorialPhaseSound ();

			swipeAlphaAnimator.SetInteger ("State", 0);
			doubleTapAlphaAnimator.SetInteger ("State", 1);
        }

		if (currentTutorialPhaseString == "Finish") 
		{
			doubleTapAlphaAnimator.SetInteger ("State", 0);
			tutorialMessageText.text = "Good luck!";
			// Finishing waits in a coroutine so the shadow animation has half a second to play
			// before the real game starts.
			StartCoroutine (FinishTutorialAfterDelay ());
        }
	}

	IEnumerator FinishTutorialAfterDelay ()
	{
		tutorialShadowAnimator.SetInteger ("State", 1);

		yield return new WaitForSeconds (0.5f);
		tutorialMessageText.text = string.Empty;

		// Kept in PlayerPrefs so completion persists across launches.
		PlayerPrefs.SetInt ("TutorialCompleted", 1);

		roundProgressHolder.SetActive (true);

		moveTarget3animator.SetInteger ("State", 1);

		// The flags change before StartGame runs, so anything it reads already sees the tutorial
		// as over and just finished.
		tutorialIsOn = false;
		justFinishedTutorial = true;

		GameManager.instance.StartGame ();
		tutorialCar.SetActive (false);

		// Tutorial world objects stay visible for one more second before the delayed coroutine
		// hides them.
		StartCoroutine (DisableTutorialCrapDelayed ());

		// Weapon slot 1 is selected, and the weapon bar hidden since StartTutorial comes back.
		WeaponManager.instance.ChooseWeapon1 ();
		ingameCanvasWeapons.SetActive (true);
		WeaponManager.instance.ingameWeaponSlot1animator.SetInteger ("State", 1);

		tutorialMasterHolder.SetActive (false);
	}

	IEnumerator DisableTutorialCrapDelayed () 
	{
		yield return new WaitForSeconds (1.0f);
		tutorialWorldStuffHolder.SetActive (false);
    }

	public void HandleTargetDummyHit(int dummyNumber)
	{
		// Each hit takes 3 from 10 health: 10, 7, 4, 1, then the fourth hit reaches -2, which is
		// clamped to 0. A dummy already at 0 ignores further hits, so its death advances the phase
		// only once.
		if (dummyNumber == 1 && targetDummy1health > 0) 
		{
			AudioManager.instance.TargetDummyHit ();

			targetDummy1spinAnim.Stop ();
			targetDummy1spinAnim.Play ();

			targetDummy1health -= 3;

			if (targetDummy1health <= 0) 
			{
				targetDummy1health = 0;

				targetDummy1animator.SetInteger ("State", 1);

				NextTutorialPhase ();

				GameManager.instance.HandleKillFeed (0);

				AudioManager.instance.EnemyDieSound ();
			}

			// Bar width is health / 10, so 7 health gives 0.7 of full width.
			targetDummy1healthBar.transform.localScale = new Vector2 (((float)targetDummy1health / 10.0f), 1.0f);

			// Colour bands by health fraction: 10 is green, 7 yellow, 4 orange, and 1 or 0 red.
			if ((targetDummy1health / 10.0f) >= 0.75f)
				targetDummy1healthBarSr.color = GameManager.instance.greenHealthColor;
			else if ((targetDummy1health / 10.0f) >= 0.50f)
				targetDummy1healthBarSr.color = GameManager.instance.yellowHealthColor;
			else if ((targetDummy1health / 10.0f) >= 0.25f)
				targetDummy1healthBarSr.color = GameManager.instance.orangeHealthColor;
			else
				targetDummy1healthBarSr.color = GameManager.instance.redHealthColor;
		}

		if (dummyNumber == 2 && targetDummy2health > 0) 
		{
			AudioManager.instance.TargetDummyHit ();

			targetDummy2spinAnim.Stop ();
			targetDummy2spinAnim.Play ();

			targetDummy2health -= 3;

			if (targetDummy2health <= 0) 
			{
				targetDummy2health = 0;

				targetDummy2animator.SetInteger ("State", 1);

				NextTutorialPhase ();

				GameManager.instance.HandleKillFeed (0);

				AudioManager.instance.EnemyDieSound ();
			}

			targetDummy2healthBar.transform.localScale = new Vector2 (((float)targetDummy2health / 10.0f), 1.0f);

			if ((targetDummy2health / 10.0f) >= 0.75f)
				targetDummy2healthBarSr.color = GameManager.instance.greenHealthColor;
			else if ((targetDummy2health / 10.0f) >= 0.50f)
				targetDummy2healthBarSr.color = GameManager.instance.yellowHealthColor;
			else if ((targetDummy2health / 10.0f) >= 0.25f)
				targetDummy2healthBarSr.color = GameManager.instance.orangeHealthColor;
			else
				targetDummy2healthBarSr.color = GameManager.instance.redHealthColor;
		}

		if (dummyNumber == 3 && targetDummy3health > 0) 
		{
			AudioManager.instance.TargetDummyHit ();

			targetDummy3spinAnim.Stop ();
			targetDummy3spinAnim.Play ();

			targetDummy3health -= 3;

			if (targetDummy3health <= 0) 
			{
				targetDummy3health = 0;

				targetDummy3animator.SetInteger ("State", 1);

				NextTutorialPhase ();

				GameManager.instance.HandleKillFeed (0);

				// Only the third dummy drops loot, at its holder's position, which gives the Loot
				// phase something for Looted to report.
				LootManager.instance.SpawnLootForEnemy (new Vector2 (targetDummy3holder.transform.position.x, targetDummy3holder.transform.position.y), "Dummy", "Dummy", 0);

				AudioManager.instance.EnemyDieSound ();
			}

			targetDummy3healthBar.transform.localScale = new Vector2 (((float)targetDummy3health / 10.0f), 1.0f);

			if ((targetDummy3health / 10.0f) >= 0.75f)
				targetDummy3healthBarSr.color = GameManager.instance.greenHealthColor;
			else if ((targetDummy3health / 10.0f) >= 0.50f)
				targetDummy3healthBarSr.color = GameManager.instance.yellowHealthColor;
			else if ((targetDummy3health / 10.0f) >= 0.25f)
				targetDummy3healthBarSr.color = GameManager.instance.orangeHealthColor;
			else
				targetDummy3healthBarSr.color = GameManager.instance.redHealthColor;
		}
	}

	//Methods called from other places in the game
	public void SelectedLanguage ()
	{
		// Each hook below advances only from its own phase, so repeated or early calls do nothing.
		if (currentTutorialPhaseString == "Language") 
		{
			NextTutorialPhase ();
		}
	}

	public void PressPlayOnWelcomeScreen ()
	{
		if (currentTutorialPhaseString == "Play")
		{
			NextTutorialPhase ();
		}
	}

	public void UsedMoveStick ()
	{
		if (currentTutorialPhaseString == "Movement")
		{
			NextTutorialPhase ();
		}
	}

	public void UsedAimStick ()
	{
		if (currentTutorialPhaseString == "Aim")
		{
			NextTutorialPhase ();
		}
	}

	public void Shot ()
	{
		if (currentTutorialPhaseString == "Shoot")
		{
			NextTutorialPhase ();
		}
	}

	public void Looted ()
	{
		if (currentTutorialPhaseString == "Loot")
		{
			NextTutorialPhase ();
		}
	}

	public void Healed ()
	{
		if (currentTutorialPhaseString == "Heal")
		{
			NextTutorialPhase ();
		}
	}

	public void SteppedOnMoveTarget (int moveTargetNum)
	{
		if (moveTargetNum == 1 && currentTutorialPhaseString == "Target1")
		{
			NextTutorialPhase ();
		}

		if (moveTargetNum == 2 && currentTutorialPhaseString == "Target2")
		{
			NextTutorialPhase ();
		}

		// Move target 3 is checked against "Ready", so stepping on it advances only from that
		// phase.
		if (moveTargetNum == 3 && currentTutorialPhaseString == "Ready")
		{
			NextTutorialPhase ();
		}
	}

	public void Dashed ()
	{
		if (currentTutorialPhaseString == "Dash")
		{
			NextTutorialPhase ();
		}
	}
}
