/*
 * Spins a display gun 60 degrees per second about the vertical axis and, when the player touches
 * it, selects the weapon and hides the display.
 */
using UnityEngine;

public class Tutorial : MonoBehaviour
{
    [SerializeField]
    WeaponSwitch gunPool;
    [SerializeField]
    GameObject gun;
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            gunPool.SelectWeapon();
            gun.SetActive(false);
        }
    }
    private void Update()
    {
        moveGun();
    }

    private void moveGun()
    {
        gun.transform.RotateAround(gun.transform.position, Vector3.up, 60 * Time.deltaTime);
    }
}
