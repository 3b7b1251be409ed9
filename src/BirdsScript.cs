/*
 * Coordinates the birds that are children of this object. ScareBirdsFromTree sends every bird
 * sitting on the entered tree to a new one. RequestNewBirdPos picks that tree from the map's trees
 * and records it on the bird.
 */
using System.Collections.Generic;
using UnityEngine;

public class BirdsScript : MonoBehaviour
{
    public static BirdsScript instance;
    private void Awake()
    {
        instance = this;
    }

    public void ScareBirdsFromTree(GameObject entryTree)
    {
        foreach(Transform bird in gameObject.transform)
        {
            // Each matching bird plays its own escape sound, so several birds give several layered
            // sounds.
            if(bird.GetComponent<BirdScript>().currentTree == entryTree)
            {
                bird.GetComponent<BirdScript>().ResetBirdTarget();
                AudioManager.instance.BirdEscape();
            }
        }
    }

    public Vector2 RequestNewBirdPos(GameObject birdObject, GameObject currentTree)
    {
        Vector2 newTargetPos = new Vector2(0, 0);

        List<GameObject> closeTrees = new List<GameObject>();
        int closeTreesCounter = 0;

        // First pass: collects up to four trees within 8 units, skipping the bird's current tree.
        // Trees are taken in hierarchy order, not nearest first.
        foreach (Transform tree in MapManager.instance.currentAllTreesHolder.transform)
        {
            if(Vector2.Distance(birdObject.transform.position,tree.position) < 8f)
            {
                if (tree.gameObject != currentTree)
                {
                    closeTreesCounter++;
                    closeTrees.Add(tree.gameObject);
                }
                if(closeTreesCounter > 3)
                {
                    break;
                }
            }
        }

        // The fallback widens to 15 units, has no cap and does not skip the current tree. If it
        // also finds none, currentTree is left unchanged and (0, 0) is returned.
        if(closeTreesCounter == 0)
        {
            foreach (Transform tree in MapManager.instance.currentAllTreesHolder.transform)
            {
                if (Vector2.Distance(birdObject.transform.position, tree.position) < 15f)
                {
                    closeTreesCounter++;
                    closeTrees.Add(tree.gameObject);
                }
            }
        }

        if (closeTreesCounter > 0)
        {
            GameObject randomTree = closeTrees[Random.Range(0, closeTrees.Count)];
            birdObject.GetComponent<BirdScript>().currentTree = randomTree;
            newTargetPos = randomTree.GetComponent<TreeScript>().treeTop.transform.position;
        }

        return newTargetPos;
    }
}
