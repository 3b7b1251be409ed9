/*
 * Flies a pooled grenade along its local up axis until it has covered its range or touches a
 * collider whose tag contains "Envi" or equals "Enemy". It then explodes once, asks GameManager to
 * fire with 10 and itself, and deactivates after half a second. ResetGrenade must run before each
 * reuse.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GrenadeScript : MonoBehaviour
{
    float movedRange;
    public float range = 5f;
    float scale = 1.5f;
    public float speed = 8f;
    bool hit;

    public GameObject grenadeGraphics;
    public ParticleSystem hitParticles;
    public GameObject playerGraphicsHolder;
    public SpriteRenderer greandeSr;
    public SpriteRenderer greandeShadowSr;
    public TrailRenderer grenadeTrail;

    public void ResetGrenade()
    {
        grenadeTrail.sortingLayerName = "AmmoTrail";
        gameObject.transform.position = playerGraphicsHolder.transform.position;
        gameObject.transform.rotation = Quaternion.Euler(0, 0, playerGraphicsHolder.transform.eulerAngles.z);
        // These values replace the field defaults on every reuse. At a speed of 5 and a range of
        // 4, the grenade flies about 0.8 seconds before exploding.
        range = 4f;
        movedRange = 0;
        scale = 1f;
        speed = 5f;
        hit = false;

        greandeSr.enabled = true;
        greandeShadowSr.enabled = true;

        AudioManager.instance.GrenadeThrowSound();
    }

    void Update()
    {
        if (movedRange < range) // Moving state
        {
            if (!hit)
            {
                float step = speed * Time.deltaTime;
                movedRange += step;
                gameObject.transform.Translate(Vector2.up * step);
            }
        }
        else // Explode on distance reached
        {
            // This runs every frame once the range is reached, but the hit flag turns every call
            // after the first into a no-op.
            Explode();
        }
    }

    public void Explode()
    {
        if (!hit)
        {
            hit = true;
            AudioManager.instance.GrenadeSound();
            hitParticles.Play();

            greandeSr.enabled = false;
            greandeShadowSr.enabled = false;

            GameManager.instance.GrenadeFire(10, gameObject);
            // Coroutines can only start on an active object, so the delayed deactivation is
            // skipped if the grenade is already inactive.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(Deactivate());
            }
        }
    }

    IEnumerator Deactivate()
    {
        yield return new WaitForSeconds(0.5f);
        gameObject.SetActive(false);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.tag.Contains("Envi"))
        {
            Explode();
        }
        if (col.gameObject.tag == "Enemy")
        {
            Explode();
        }
    }
}
