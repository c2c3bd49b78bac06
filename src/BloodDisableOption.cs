/*
 * Turns off the decal printer when the saved BLOOD setting is not 1; a missing setting counts as
 * 1.
 */
using LlockhamIndustries.Decals;
using UnityEngine;

public class BloodDisableOption : MonoBehaviour
{
    [SerializeField] private ParticleCollisionPrinter printer;

    void Start()
    {
        printer.enabled = PlayerPrefs.GetInt("BLOOD", 1) == 1;
    }
}
