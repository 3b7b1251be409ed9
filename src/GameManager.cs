using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
    public static bool ableToExitTree;
    public void ActivateSmallGuide(string type) { }
    public static bool aiming;
    public static float aimX;
    public static float aimY;
    public GameObject bodyPiecesListContentHolder;
    public static bool bossHasSpawned;
    public static int bossStartingHealth;
    public List<string> bossTypeIdentifiers;
    public Animation cameraShakes;
    public GameObject characterSelectionMenu;
    public bool chestIsReady;
    public void CloseEndScreen() { }
    public void ConsumeItem(string type, int amount) { }
    public GameObject currencyHolder;
    public static int currencyThisGame;
    public static int currentBossHealth;
    public static float currentIapScrollRectX;
    public static float currentItemScrollRectX;
    public static string currentItemSelectedForPurchaseScreen;
    public static int currentPlayerHealth;
    public static float currentProgressScrollRectX;
    public static float currentRangeBonusFromTree;
    public static int currentRound;
    public static int currentSelectetWeaponInList;
    public void Dash(Vector2 direction, string source) { }
    public GameObject dashBoostIcon;
    public bool dashing;
    public void DeactivateSmallGuide(string type) { }
    public float doubleTapTimer;
    public void EndGameForNow() { }
    public GameObject endScreen;
    public void EnemyFire(GameObject barrel, GameObject shooter, bool arg3, bool arg4, float range, float bulletSpeed, int damage, int enemyType, int enemyTypeNumber, bool boss) { }
    public List<string> enemyTypeIdentifiers;
    public Animator feetAnimator;
    public void FixImageSize(Image image, float x, float y) { }
    public static bool gameOn;
    public Color greenHealthColor;
    public static int grenadeAmount;
    public void GrenadeFire(int amount, GameObject source) { }
    public static int grenadeLevelRequirement;
    public void HandleIapBoostIcons() { }
    public void HandleKillCounter() { }
    public void HandleKillFeed(int weaponIndex) { }
    public void HandleNewBalls() { }
    public void HandlePlayerCounter(int amount) { }
    public void HandleSpecificBoostIcon(string id) { }
    public GameObject headPiecesListContentHolder;
    public void HideIngameInfo(string id) { }
    public static bool iapScrollRectAdjustInProgress;
    public GameObject iapSelectionMenu;
    public ScrollRect iapSelectionScrollRect;
    public static bool inAtree;
    public GameObject ingameHolder;
    public void InsertDamageDirection(Vector3 sourcePosition) { }
    public static GameManager instance;
    public static float invincibilityDuration;
    public static bool itemScrollRectAdjustInProgress;
    public GameObject itemSelectionMenu;
    public ScrollRect itemSelectionScrollRect;
    public static int killsThisGame;
    public GameObject legPiecesListContentHolder;
    public GameObject levelHolder;
    public static int maxPlayerHealth;
    public static int medkitsAmount;
    public GameObject menuHolder;
    public static int mineAmount;
    public void MineFire(int amount, GameObject source) { }
    public static int mineLevelRequirement;
    public void ModifyCurrency(int amount) { }
    public void ModifyCurrencyThisGame(int amount, string source) { }
    public void ModifyExperienceThisGame(int amount, string source) { }
    public void ModifySpecialCurrency(int amount) { }
    public void ModifySpecialCurrencyThisGame(int amount, string source) { }
    public static float movementSpeedX;
    public static float movementSpeedY;
    public static int newGearPiecesGlobal;
    public static int newItemsGlobal;
    public static int newModifiersGlobal;
    public void NewRound() { }
    public static int newWeaponsGlobal;
    public Color notSelectedButtonColor;
    public void OpenChestScreen() { }
    public void OpenPurchaseScreen(string reason) { }
    public Color orangeHealthColor;
    public void PauseGame(string reason) { }
    public void PlayerFire() { }
    public static float playerFireRateCooldown;
    public GameObject playerHolder;
    public static int playerLevel;
    public Animator playerRunAnimator;
    public static bool progressScrollRectAdjustInProgress;
    public ScrollRect progressSelectionScrollRect;
    public GameObject purchaseScreen;
    public SpriteRenderer rangeRadiusCircleSr;
    public Color redHealthColor;
    public bool RequestAdAvailability() { return default; }
    public Vector2 RequestRandomSpawnPoint() { return default; }
    public void ResetInvincibilityTimeAfterHit() { }
    public void SaveChestTimer() { }
    public Color selectedButtonColor;
    public void ShowAdForDiamonds() { }
    public void ShowAdForKey() { }
    public void ShowIngameInfo(string id, int key) { }
    public void ShowMidGameAlert(string text) { }
    public static int specialCurrencyAmount;
    public void StartGame() { }
    public static int totalAmountOfEnemiesThisRound;
    public void UpdateBossHealthBarColor() { }
    public void UpdateConsumableItemAmountsToStoreArsenal() { }
    public void UpdatePlayerHealthBar() { }
    public void UpdatePlayerHealthText() { }
    public static int wantedEnemyAmount;
    public static float wantedIapScrollRectX;
    public static float wantedItemScrollRectX;
    public static float wantedProgressScrollRectX;
    public GameObject weaponSelectionMenu;
    public void WriteSaveString(bool reset, string mark, int index, string key, GameObject holder) { }
    public Color yellowHealthColor;
}
