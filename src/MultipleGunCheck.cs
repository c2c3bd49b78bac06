/*
 * On start, unless the object is marked as fists, enables one gun model and hides the others. The
 * choice depends on the weapon buffs.
 */
using UnityEngine;

public class MultipleGunCheck : MonoBehaviour
{
    [SerializeField]
    private GameObject[] typeOfGun;

    [SerializeField] private bool Fists = false;
    void Start()
    {
        if (!Fists)
        {
            // FourGunBuff is checked first, so it wins over DoubleGunBuff. It uses index 2, the
            // double buff uses index 1, and no buff uses index 0, so the array needs enough
            // entries for the case that applies.
            if (WeaponSwitch.FourGunBuff)
            {
                foreach (GameObject go in typeOfGun)
                {
                    go.SetActive(false);
                }
                typeOfGun[2].SetActive(true);
            }
            else if (WeaponSwitch.DoubleGunBuff)
            {
                foreach (GameObject go in typeOfGun)
                {
                    go.SetActive(false);
                }
                typeOfGun[1].SetActive(true);
            }
            else
            {
                foreach (GameObject go in typeOfGun)
                {
                    go.SetActive(false);
                }
                typeOfGun[0].SetActive(true);
            }
        }
    }
}
