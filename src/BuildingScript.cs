/*
 * Sets the roof animator's State to 0 in EnableRoof and to 1 in DisableRoof. For a building whose
 * identifier is exactly "Castle", it also has GameManager handle the CastleExit or CastleEntry
 * boost icon.
 */
using UnityEngine;

public class BuildingScript : MonoBehaviour
{
    public Animator roofAnimator;
    public string buildingIdentifier;

    public void EnableRoof()
    {
        roofAnimator.SetInteger("State", 0);
        if(buildingIdentifier == "Castle")
        {
            GameManager.instance.HandleSpecificBoostIcon("CastleExit");
        }
    }

    public void DisableRoof()
    {
        roofAnimator.SetInteger("State", 1);
        if (buildingIdentifier == "Castle")
        {
            GameManager.instance.HandleSpecificBoostIcon("CastleEntry");
        }
    }
}
