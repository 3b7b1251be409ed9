/*
 * Sets off a car alarm when a collider whose tag contains "Ammo" enters its trigger. The alarm
 * animation and a random alarm sound play. Further hits are ignored, not queued, for 3 seconds
 * until Wait clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CarScript : MonoBehaviour
{
    private bool alarmOn;
    public Animation alarm;

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (!alarmOn)
        {
            if (col.gameObject.tag.Contains("Ammo"))
            {
                alarmOn = true;
                alarm.Play();
                AudioManager.instance.PlayCarAlarm();
                StartCoroutine(Wait());
            }
        }
    }

    IEnumerator Wait()
    {
        yield return new WaitForSeconds(3);
        alarmOn = false;
    }
}
