/*
 * Pools mines as the children of mineHolder: SpawnMine plays the drop sound, then activates the
 * first inactive child and calls its ResetMine. If every child is already active, only the sound
 * plays. The active-mine count and DisableMines work over the same children, so the pool size is
 * the number of children placed under the holder.
 */
using UnityEngine;

public class MineManager : MonoBehaviour
{
    public static MineManager instance;

    public GameObject mineHolder;

    void Awake()
    {
        instance = this;
    }

    public int GetAmountOfActiveMines()
    {
        int amount = 0;

        foreach (Transform entry in mineHolder.transform)
        {
            if (entry.gameObject.activeInHierarchy)
            {
                amount++;
            }
        }

        return amount;
    }

    public void DisableMines()
    {
        foreach (Transform entry in mineHolder.transform)
        {
            entry.gameObject.SetActive(false);
        }
    }

    public void SpawnMine()
    {
        AudioManager.instance.MineDropSound();
        foreach (Transform entry in mineHolder.transform)
        {
            if (!entry.gameObject.activeInHierarchy)
            {
                entry.gameObject.SetActive(true);
                entry.gameObject.GetComponent<MineScript>().ResetMine();
                break;
            }
        }
    }

}
