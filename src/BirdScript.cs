/*
 * Moves one bird between trees. It asks BirdsScript for a tree, lerps toward that tree's top with
 * its collider off, and lands when near the target point, which re-enables the collider and
 * tightens the follow.
 */
using UnityEngine;

public class BirdScript : MonoBehaviour
{
    bool flying;
    public GameObject targetTree;
    public GameObject currentTree;
    public GameObject currentTreeTop;
    Vector2 targetPos;
    public Animator birdAnimator;
    public CircleCollider2D birdCol;

    float followSpeed;
    // Start is called before the first frame update
    void Start()
    {
        ResetBirdTarget();
    }

    public void ResetBirdTarget()
    {
        // RequestNewBirdPos also replaces currentTree with the chosen tree, so this call must come
        // before the next line reads the tree top.
        targetPos = BirdsScript.instance.RequestNewBirdPos(gameObject, currentTree);
        currentTreeTop = currentTree.GetComponent<TreeScript>().treeTop;
        birdAnimator.SetInteger("State", 1);
        birdCol.enabled = false;
        flying = true;
        followSpeed = 1.5f;

        // Rotates about z by the angle of the vector from the target to the bird, minus 90
        // degrees.
        Vector2 targetDirection = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y) - targetPos;
        float angle = Mathf.Atan2(targetDirection.y, targetDirection.x) * Mathf.Rad2Deg;
        gameObject.transform.rotation = Quaternion.Euler(0, 0, angle - 90);
    }

    // Update is called once per frame
    void Update()
    {
        // Lerping by speed × frame time closes a fixed share of the gap each frame, about 2.5% at
        // speed 1.5 and 60 fps.
        gameObject.transform.position = Vector3.Lerp(gameObject.transform.position,currentTreeTop.transform.position, followSpeed * Time.deltaTime);

        if(flying && Vector2.Distance(gameObject.transform.position,targetPos) < 0.75)
        {
            flying = false;
            birdAnimator.SetInteger("State", 0);
            birdCol.enabled = true;
            followSpeed = 3.5f;
        }
    }
}
