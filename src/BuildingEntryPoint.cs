/*
 * Holds a reference to the building an entry point belongs to and has no behaviour of its own.
 */
using UnityEngine;

public class BuildingEntryPoint : MonoBehaviour
{
    public GameObject buildingOfThisPoint;
}
