/*
 * Holds one map's holder references; MapManager reads its player spawn and crate-position holders.
 */
using UnityEngine;

public class MapScript : MonoBehaviour
{
    public GameObject enemySpawnPointsHolder;
    public GameObject playerSpawnPointHolder;
    public GameObject exitPointsHolder;
    public GameObject crateSpawnPositionsHolder;
}
