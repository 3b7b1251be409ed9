/*
 * Keeps a pool of floating damage-number objects under textHolder and shows one at each hit
 * position. Awake grows the pool by cloning the holder's children and caches each one's TextMesh.
 * InsertDamageTextToHitLocation takes the first inactive entry, styles it, moves it and turns it
 * on. A one-second coroutine then turns it off so it can be reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DamageTexts : MonoBehaviour
{

    public List<TextMesh> damageTextsList = new List<TextMesh>();
    public GameObject textHolder;
    public static DamageTexts instance;
    private int clonedCount = 0;
	public Color normalHitColor;
	public Color criticalHitColor;
	public Color selfDamageColor;
	public Color selfHealColor;

    void Awake()
    {
        instance = this;

		foreach (Transform child in textHolder.transform)
        {
            clonedCount++;
            Instantiate(child.gameObject, textHolder.transform);

            // The check runs after Instantiate, so at most 51 clones are added.
            if (clonedCount > 50)
            {
                break;
            }

        }

        foreach (Transform child in textHolder.transform)
        {
			// Each pooled child needs a first child carrying a TextMesh and a Renderer.
			damageTextsList.Add(child.GetChild(0).GetComponent<TextMesh>());
            child.GetChild(0).GetComponent<Renderer>().sortingLayerName = "TouchFeedback";
        }
    }
	
    public void InsertDamageTextToHitLocation(Vector2 location, int damage, bool criticalHit, bool playerHit, bool heal = false)
    {
		foreach (TextMesh tm in damageTextsList)
        {
			// An inactive parent marks a free slot; if every slot is busy, no text is shown.
			if (tm.transform.parent.gameObject.activeInHierarchy == false)
            {
				if (criticalHit == true)
				{
					tm.fontSize = 40;
					tm.color = criticalHitColor;
				}
                else
				{
					tm.fontSize = 20;
					tm.color = normalHitColor;
				}

				Vector2 textPosition = new Vector2(location.x, location.y + 0.5f);
				// A player hit overrides the critical styling, and heal only changes the colour in
				// this branch.
				if (playerHit == true)
				{
					tm.fontSize = 50;
					tm.color = selfDamageColor;
					if (heal == true)
					{
						tm.color = selfHealColor;
					}
					textPosition = new Vector2(location.x, location.y + 1f);
				}

				tm.text = "" + damage;
				tm.transform.parent.gameObject.SetActive(true);
				tm.transform.parent.position = textPosition;
                StartCoroutine(DisableAfter(tm.transform.parent.gameObject));

                break;
            }
        }
    }

    IEnumerator DisableAfter(GameObject objectToDisable)
    {
        yield return new WaitForSeconds(1f);
		objectToDisable.SetActive(false);
    }

}
