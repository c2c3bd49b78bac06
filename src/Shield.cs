/*
 * Shows and restores a three-hit shield. Start gives it 30 HP when ShieldBuff is set and otherwise
 * deactivates it. Other code lowers the static ShieldHP, and HitCheck reacts only when the value
 * changes: at exactly 20 or 10 it swaps the sprite and starts a heal of 10 per second. At 0 or
 * below the shield is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Shield : MonoBehaviour
{
    [SerializeField]
    private Sprite[] ShieldDamage;
    [SerializeField]
    private SpriteRenderer spriteRenderer;
    public static bool ShieldActive;
    public static bool ShieldBuff;
    public static int ShieldHP;
    private int prevHP;

    // Start is called before the first frame update
    void Start()
    {
        if (ShieldBuff)
        {
            ShieldHP = 30;
            ShieldActive = true;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        HitCheck();
    }

    private void HitCheck()
    {
        // prevHP starts at 0, so the first frame at 30 counts as a change but matches no branch.
        if (prevHP != ShieldHP)
        {
            // Only exact values match; a loss of 5, such as 30 to 25, changes no sprite and starts
            // no heal.
            if (ShieldHP == 20)
            {
                spriteRenderer.sprite = ShieldDamage[1];
                // Stops a running heal before starting a new one, so two heals never stack. From
                // 10, the first heal step reaches 20, which restarts as HealShield(false), and the
                // shield is back at 30 after 2 s.
                StopAllCoroutines();
                StartCoroutine(HealShield(false));
            }
            if (ShieldHP == 10)
            {
                spriteRenderer.sprite = ShieldDamage[2];
                StopAllCoroutines();
                StartCoroutine(HealShield(true));
            }
            if (ShieldHP <= 0)
            {
                Destroy(gameObject);
                ShieldActive = false;
            }
        }
        prevHP = ShieldHP;
    }

    private IEnumerator HealShield(bool state)
    {
        if (!state)
        {
            yield return new WaitForSeconds(1f);
            ShieldHP += 10;
            spriteRenderer.sprite = ShieldDamage[0];
        }
        else
        {
            yield return new WaitForSeconds(1f);
            ShieldHP += 10;
            spriteRenderer.sprite = ShieldDamage[1];
            yield return new WaitForSeconds(1f);
            ShieldHP += 10;
            spriteRenderer.sprite = ShieldDamage[0];
        }
    }
}
