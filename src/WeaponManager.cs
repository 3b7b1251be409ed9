using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WeaponManager : MonoBehaviour
{
    public enum WeaponFireRate { SemiAutomatic, Automatic }
    public int ActiveObjectsInList(GameObject holder) { return default; }
    public void AddAmmoToCurrentWeapon(int amount) { }
    public static float additionalSneakyFromBoosts;
    public void ChooseGrenade() { }
    public void ChooseWeapon1() { }
    public static AudioClip currentSpecialWeaponShootSound;
    public static float currentWeaponBulletSpeed;
    public static float currentWeaponCritical;
    public static int currentWeaponDamage;
    public static WeaponFireRate currentWeaponFireRateType;
    public static int currentWeaponInHand;
    public static float currentWeaponRange;
    public GameObject grenadeHands;
    public static bool grenadeSlowActivated;
    public static bool grenadeStunActivated;
    public void HandleSpecialAmount(int amount) { }
    public bool HasAccessToWeaponSlot(int slot) { return default; }
    public Animator ingameWeaponSlot1animator;
    public static WeaponManager instance;
    public bool IsRequestedWeaponUnlocked(int index) { return default; }
    public static bool mineBuffActivated;
    public static bool playerMinigunIsActive;
    public void PressedWeaponElement(int index) { }
    public static bool specialWeaponInUse;
    public void UpdateWeaponSelection() { }
    public GameObject weaponListContentHolder;
    public List<Sprite> weaponUiSprites;
}
