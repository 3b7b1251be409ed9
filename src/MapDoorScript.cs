using UnityEngine;

public class MapDoorScript : MonoBehaviour {

    //Each door contains what number door it is when sent to manager
    public int doorNumber;
    public int doorTier;

    void OnTriggerEnter2D(Collider2D col) {

        if (col.gameObject.tag == "Player")
        {
            // Static selection is read by MapManager to know which door the player is trying to
            // open.
            MapManager.currentDoorSelectedForOpening = doorNumber;
            MapManager.currentDoorObjectSelectedForOpening = gameObject;
            MapManager.currentDoorTierSelectedForOpening = doorTier;

            MapManager.instance.SetWorldOpenElementToDoor(gameObject, false);

            AudioManager.instance.ShowWorldUiSound();

            QuickMenuScript.instance.ShowIngameCollectibles(doorTier);
        }
    }

    /// <summary>
    /// Runs only for the player leaving, as the enter does, so an exiting enemy or projectile leaves
    /// the prompt up.
    /// </summary>
    void OnTriggerExit2D(Collider2D col)
    {
        if (col.gameObject.tag != "Player")
        {
            return;
        }
        MapManager.instance.DisableWorldOpenElement();
        AudioManager.instance.HideWorldUiSound();
        QuickMenuScript.instance.HideIngameCollectibles();

        GameManager.instance.HideIngameInfo("NoKey");
    }
}
