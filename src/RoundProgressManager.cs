/*
 * Animates three round numbers as a sliding carousel whose centre shows the current round.
 * SetNewTargets advances a static phase 1→2→3→1, which gives each text a base position of -50, 0
 * or 50 and the round number that belongs there. Update then slides all three left by up to 50
 * units in proportion to how much of this round's total health is killed, eases them toward those
 * targets and enlarges whichever text is nearest the centre.
 */
using UnityEngine;
using UnityEngine.UI;

public class RoundProgressManager : MonoBehaviour {


	public static RoundProgressManager instance;

	/// <summary>
	/// Shared inputs written elsewhere; Update divides killed by total, so total must be non-zero
	/// while the tutorial is off, or the result is NaN or infinity.
	/// </summary>
	public static float totalHealthOfThisRound;
	public static float killedHealthOfThisRound;


	public Text number1text;
	public Text number2text;
	public Text number3text;

	public float originalNumber1pos;
	public float originalNumber2pos;
	public float originalNumber3pos;

	public float wantedNumber1pos;
	public float wantedNumber2pos;
	public float wantedNumber3pos;

	public float currentNumber1pos;
	public float currentNumber2pos;
	public float currentNumber3pos;

	public static int orderGlobalInt;
	public Color goldenTextColor;



	void Awake() {
		instance = this;
	}

	public void SetNewTargets() {
		// Each call moves every text one slot left and wraps the leftmost one to the right with
		// the next round's number; e.g. going from phase 1 to 2 moves text 2 from 0 to -50 and
		// text 1 from -50 to 50.
		orderGlobalInt = orderGlobalInt + 1;
		if (orderGlobalInt > 3) {
			orderGlobalInt = 1;
		}
		if (orderGlobalInt == 0) {
			wantedNumber1pos = 0;
			wantedNumber2pos = 50;
			wantedNumber3pos = 100;

			originalNumber1pos = wantedNumber1pos;
			originalNumber2pos = wantedNumber2pos;
			originalNumber3pos = wantedNumber3pos;

			number1text.text = GameManager.currentRound + "";
			number2text.text = (GameManager.currentRound + 1) + "";
			number3text.text = (GameManager.currentRound + 2) + "";
		}
		if (orderGlobalInt == 1) {
			wantedNumber1pos = -50;
			wantedNumber2pos = 0;
			wantedNumber3pos = 50;

			originalNumber1pos = wantedNumber1pos;
			originalNumber2pos = wantedNumber2pos;
			originalNumber3pos = wantedNumber3pos;

			number1text.text = (GameManager.currentRound - 1) + "";
			number2text.text = (GameManager.currentRound + 0) + "";
			number3text.text = (GameManager.currentRound + 1) + "";
		}
		if (orderGlobalInt == 2) {
			wantedNumber1pos = 50;
			wantedNumber2pos = -50;
			wantedNumber3pos = 0;

			originalNumber1pos = wantedNumber1pos;
			originalNumber2pos = wantedNumber2pos;
			originalNumber3pos = wantedNumber3pos;

			number1text.text = (GameManager.currentRound + 1) + "";
			number2text.text = (GameManager.currentRound - 1) + "";
			number3text.text = (GameManager.currentRound + 0) + "";
		}
		if (orderGlobalInt == 3) {
			wantedNumber1pos = 0;
			wantedNumber2pos = 50;
			wantedNumber3pos = -50;

			originalNumber1pos = wantedNumber1pos;
			originalNumber2pos = wantedNumber2pos;
			originalNumber3pos = wantedNumber3pos;

			number1text.text = (GameManager.currentRound + 0) + "";
			number2text.text = (GameManager.currentRound + 1) + "";
			number3text.text = (GameManager.currentRound - 1) + "";
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (!TutorialManager.tutorialIsOn) {
			float amountDone = killedHealthOfThisRound / totalHealthOfThisRound;

			// At amountDone 1 each text sits where the next phase places it, except the one that
			// wraps; e.g. phase 1 ends at -100, -50, 0, against phase 2's 50, -50, 0.
			wantedNumber1pos = originalNumber1pos - 50 * amountDone;
			wantedNumber2pos = originalNumber2pos - 50 * amountDone;
			wantedNumber3pos = originalNumber3pos - 50 * amountDone;

			// Mathf.Sin(3) is about 0.141, so each frame closes roughly 14% of the gap, per frame
			// rather than per second.
			currentNumber1pos = Mathf.Lerp (currentNumber1pos, wantedNumber1pos, Mathf.Sin (3));
			currentNumber2pos = Mathf.Lerp (currentNumber2pos, wantedNumber2pos, Mathf.Sin (3));
			currentNumber3pos = Mathf.Lerp (currentNumber3pos, wantedNumber3pos, Mathf.Sin (3));

			number1text.rectTransform.anchoredPosition = new Vector2 (currentNumber1pos, 0);
			number2text.rectTransform.anchoredPosition = new Vector2 (currentNumber2pos, 0);
			number3text.rectTransform.anchoredPosition = new Vector2 (currentNumber3pos, 0);

			// Scale falls from 1.5 at the centre by 1 per 50 units and is floored at 0.75:
			// position 0 gives 1.5, 25 gives 1.0, and anything beyond 37.5 stays at 0.75.
			float slotOffset1 = Mathf.Abs (currentNumber1pos) / 50;
			if (slotOffset1 > 1) {
				slotOffset1 = 1;
			}
			float scale1 = 1.5f - slotOffset1;
			if (scale1 < 0.75f) {
				scale1 = 0.75f;
			}
			number1text.rectTransform.localScale = new Vector2 (scale1, scale1);


			float slotOffset2 = Mathf.Abs (currentNumber2pos) / 50;
			if (slotOffset2 > 1) {
				slotOffset2 = 1;
			}
			float scale2 = 1.5f - slotOffset2;
			if (scale2 < 0.75f) {
				scale2 = 0.75f;
			}
			number2text.rectTransform.localScale = new Vector2 (scale2, scale2);



			float slotOffset3 = Mathf.Abs (currentNumber3pos) / 50;
			if (slotOffset3 > 1) {
				slotOffset3 = 1;
			}
			float scale3 = 1.5f - slotOffset3;
			if (scale3 < 0.75f) {
				scale3 = 0.75f;
			}
			number3text.rectTransform.localScale = new Vector2 (scale3, scale3);

		}
	
	}
}
