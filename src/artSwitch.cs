/*
 * Shows one object from the list at a time, each for time seconds, then switches to another chosen
 * at random.
 */
using System.Collections;
using UnityEngine;

public class artSwitch : MonoBehaviour
{
    [SerializeField] GameObject[] arts;
    public float time;

    bool isRunning = false;
    int currentIndex;
    int prevIndex = 0;

    void Update()
    {
        if (isRunning == false)
        {
            // StartCoroutine runs Cycle up to its first yield at once, so isRunning is already
            // true when this returns and only one cycle runs at a time.
            StartCoroutine(Cycle());
        }
    }
    private IEnumerator Cycle()
    {
        isRunning = true;

        arts[currentIndex].SetActive(true);

        yield return new WaitForSeconds(time);
        arts[currentIndex].SetActive(false);

        while (currentIndex == prevIndex)
        {
            // The draw can return arts.Length. Such a value is folded to index 0 just below.
            currentIndex = Random.Range(0, arts.Length + 1);
        }

        if (currentIndex >= arts.Length)
        {
            currentIndex = 0;
        }
        prevIndex = currentIndex;

        isRunning = false;
    }
}
