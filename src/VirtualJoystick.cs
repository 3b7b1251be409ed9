/*
 * Turns touches on an on-screen stick into input values stored in GameManager statics. OnDrag maps
 * the pointer position inside backgroundImage to a vector clamped to length 1 and moves the knob
 * image with it. Update copies that vector into movement speed for a movement stick, or into aim
 * for a shooting stick once it passes a 0.2 dead zone. Pointer down and up start and stop firing,
 * aiming, animations, footsteps and tutorial hooks. Horizontal and Vertical fall back to the Unity
 * Input axes whenever the stick component is zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class VirtualJoystick : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler {

	public Image backgroundImage;
	public Image joystickImage;
	private Vector3 inputVector;

	public bool movementStick = false;
	public bool shootingStick = false;

	public virtual void OnDrag(PointerEventData ped)
	{
		Vector2 pos;
		if(RectTransformUtility.ScreenPointToLocalPointInRectangle(backgroundImage.rectTransform, ped.position, ped.pressEventCamera, out pos))
		{

			// Dividing by the rectangle size and doubling turns the local point into a fraction:
			// on a 200-wide background, local x 50 gives 0.25, then 0.5.
			pos.x = (pos.x / backgroundImage.rectTransform.sizeDelta.x);
			pos.y = (pos.y / backgroundImage.rectTransform.sizeDelta.y);

			inputVector = new Vector3(pos.x * 2, pos.y * 2, 0);

			// A corner press such as (1, 1) has magnitude 1.414 and is rescaled to about (0.707,
			// 0.707).
			if (inputVector.magnitude > 1.0f){
				inputVector = inputVector.normalized;
			}

            // The knob travels at most a third of the background size, so a 200-wide background
            // lets it move about 66.7 units.
            joystickImage.rectTransform.anchoredPosition = new Vector3(inputVector.x * (backgroundImage.rectTransform.sizeDelta.x / 3), inputVector.y * (backgroundImage.rectTransform.sizeDelta.y / 3));
        }
    }

	void Update () {

        // ableToExitTree is set true by a press on the movement stick, so movement is written only
        // after such a press.
        if (movementStick && GameManager.ableToExitTree) {

            GameManager.movementSpeedX = Horizontal();
            GameManager.movementSpeedY = Vertical();
        }

        if (shootingStick) {
            // The dead zone keeps the last aim once the stick returns near the centre, including
            // after release zeroes the vector.
            if (Mathf.Abs(Horizontal()) > 0.2f || Mathf.Abs(Vertical()) > 0.2f) {
                GameManager.aimX = Horizontal();
                GameManager.aimY = Vertical();
            }
        }
	}

    public virtual void OnPointerDown(PointerEventData ped) {

        // OnDrag runs first so inputVector already holds the press point when Dash reads it below.
        OnDrag(ped);

        if (shootingStick) {
            
            // Each press guarantees the fire cooldown is at least 0.05.
            if (GameManager.playerFireRateCooldown < 0.05f) {
                GameManager.playerFireRateCooldown = 0.05f;
            }

            GameManager.aiming = true;

            // When the weapon id is -10, a press arms a grenade if grenadeAmount is above zero;
            // otherwise it plays an error sound.
            if (WeaponManager.currentWeaponInHand == -10) {
                if (GameManager.grenadeAmount > 0) {
                    AudioManager.instance.GrenadePinSound();
                    WeaponManager.instance.grenadeHands.GetComponent<Animator>().SetInteger("State", 1);
                }
                else {
                    AudioManager.instance.ErrorSound2();
                }
            }

            if (TutorialManager.tutorialIsOn) {
                TutorialManager.instance.UsedAimStick();
            }

            if (WeaponManager.playerMinigunIsActive) {
                AudioManager.instance.PlayPlayerMinigun();
            }
        }

        if (movementStick) {
            GameManager.instance.feetAnimator.SetInteger("State", 1);
            GameManager.instance.playerRunAnimator.SetInteger("State", 1);
            AudioManager.instance.Footsteps(true);

            GameManager.ableToExitTree = true;

            if (TutorialManager.tutorialIsOn) {
                TutorialManager.instance.UsedMoveStick();
            }

            // A single press from zero brings the timer to 0.35, below 0.45, so a dash needs at
            // least 0.10 still left in the timer from an earlier press.
            if (GameManager.instance.dashing == false ) {
                GameManager.instance.doubleTapTimer = GameManager.instance.doubleTapTimer + 0.35f;
                if (GameManager.instance.doubleTapTimer >= 0.45f) {
                    GameManager.instance.Dash(new Vector2(inputVector.x, inputVector.y), "Joystick");
                }
            }
        }
    }

    public virtual void OnPointerUp(PointerEventData ped) {
        
        if (shootingStick) {

            // Semi-automatic weapons fire a single shot on release.
            if (WeaponManager.currentWeaponFireRateType == WeaponManager.WeaponFireRate.SemiAutomatic) {
                GameManager.instance.PlayerFire();
            }

            GameManager.aiming = false;

            if (TutorialManager.tutorialIsOn) {
                TutorialManager.instance.Shot();
            }

            if (WeaponManager.playerMinigunIsActive) {
                AudioManager.instance.StopPlayerMinigun();
            }

            
        }

        if (movementStick) {
            GameManager.instance.feetAnimator.SetInteger("State", 0);
            GameManager.instance.playerRunAnimator.SetInteger("State", 0);
            AudioManager.instance.Footsteps(false);
        }

        // With the vector cleared, Horizontal and Vertical fall back to the Input axes.
        inputVector = Vector3.zero;
        joystickImage.rectTransform.anchoredPosition = Vector3.zero;
    }

	public float Horizontal() {
		// The fallback is chosen per axis, so a stick held exactly on one axis reads the keyboard
		// or gamepad for the other.
		if (inputVector.x != 0) {
			return inputVector.x;
		}
		else {
			return Input.GetAxis("Horizontal");
		}
	}

	public float Vertical() {
		if (inputVector.y != 0) {
			return inputVector.y;
		} else {
			return Input.GetAxis("Vertical");
		}
	}

    /// <summary>
    /// Clears the stick the same way a release does, but without firing, animations or sounds.
    /// </summary>
    public void ResetStick() {
        inputVector = Vector3.zero;
        joystickImage.rectTransform.anchoredPosition = Vector3.zero;
    }
}
