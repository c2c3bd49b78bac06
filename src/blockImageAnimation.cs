/*
 * Spins each assigned image around its z axis at 50 degrees per second of unscaled time, so it
 * keeps turning while the game is paused.
 */
using UnityEngine;
using UnityEngine.UI;

public class blockImageAnimation : MonoBehaviour
{
    [SerializeField] Image[] rounds;

    private void Update()
    {
        foreach (Image round in rounds)
        {
            if (round != null)
            {
                round.transform.Rotate(Vector3.forward * Time.unscaledDeltaTime * 50);
            }
        }      
    }
}
