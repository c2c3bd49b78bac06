/*
 * Runs a timed slow-motion effect on the global time scale. Other code sets the static SlowMotion
 * flag. Update then drops timeScale to 0.15 and starts Disable, which waits 0.01 × mult scaled
 * seconds and raises slowmoend, after which the next Update restores normal speed. Physics steps
 * scale with timeScale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SlowMo : MonoBehaviour
{
    public static bool SlowMotion;
    private float maxAmount = 5f;
    private bool slowmoend;
    private float currentAmount;
    public static float mult;
    // Start is called before the first frame update
    void Start()
    {
        Time.timeScale = 1f;
        SlowMotion = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (SlowMotion)
        {
            if (Time.timeScale == 1f)
            {
                StartCoroutine(Disable());
                Time.timeScale = 0.15f;
            }
            else
            {
                if (slowmoend)
                {
                    Time.timeScale = 1f;
                    SlowMotion = false;
                    mult = 1f;
                }
            }
            // Keeps the physics step at 0.02 s of scaled time, so physics stays smooth while
            // slowed.
            Time.fixedDeltaTime = 0.02f * Time.timeScale;
        }
        if (Time.timeScale == 0.15f)
        {
            currentAmount += Time.deltaTime;
        }
        // A fallback timer restores speed after more than 5 s of scaled time spent at 0.15.
        if (currentAmount > maxAmount)
        {
            currentAmount = 0;
            Time.timeScale = 1f;
        }
        // Cleared every frame, so Disable's signal lasts only until the next Update.
        slowmoend = false;
    }

    private IEnumerator Disable()
    {
        yield return new WaitForSeconds(0.01f*mult);
        slowmoend = true;
    }
}
