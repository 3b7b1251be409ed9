/*
 * Keeps a pool of grenade objects as children of grenadeHolder and exposes the last-awakened
 * manager as a static instance. Callers can count the active grenades or reuse the first inactive
 * one, which is reset through its GrenadeScript.
 */
using UnityEngine;

public class GrenadeManager : MonoBehaviour
{
    public static GrenadeManager instance;
    public GameObject grenadeHolder;
    public static int pulledThePin;
    public static int weaponSlotActiveBeforeNading;

    private void Awake()
    {
        instance = this;
    }

    public int GetAmountOfActiveGrenades()
    {
        int amountActive = 0;
        foreach (Transform t in grenadeHolder.transform)
        {
            if (t.gameObject.activeInHierarchy)
            {
                amountActive++;
            }
        }
        return amountActive;
    }

    public void SpawnGrenade()
    {
        // Only one grenade is spawned per call, and nothing happens if every child is already
        // active.
        foreach (Transform t in grenadeHolder.transform)
        {
            if (!t.gameObject.activeInHierarchy)
            {
                t.gameObject.SetActive(true);
                t.gameObject.GetComponent<GrenadeScript>().ResetGrenade();
                break;
            }
        }
    }
}
