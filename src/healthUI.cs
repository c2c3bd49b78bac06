/*
 * Each frame, shows `PlayerHealth.Health` divided by 5 and colours it by its ratio to the value
 * seen at `Start`. It also drives the player animator's "Health" float and shows "+N HP" when
 * health rises. `uidebuff` replaces the text with "NO DATA".
 */
using TMPro;
using UnityEngine;

public class HealthUI : MonoBehaviour
{

    [SerializeField] private TextMeshProUGUI healthText;
    [SerializeField] private TextMeshProUGUI healthMetText; 
    [SerializeField] private TextMeshProUGUI lowhealthText;
    private int prevHealth = 0;
    public static bool uidebuff = false;
    [SerializeField] Animator m_animator;
    public Animator m_animPlayer;
    [SerializeField] bool lowHealth; 

    public Color[] states;
    float maxVal;
    // Start is called before the first frame update
    void Start()
    {
        healthText = GetComponent<TextMeshProUGUI>();
        // Integer division, so a starting health of 500 gives `maxVal` 100.
        maxVal = PlayerHealth.Health / 5;
        prevHealth = PlayerHealth.Health;
    }

    // Update is called once per frame
    void Update()
    {
        if(uidebuff){
            healthText.text = "NO DATA";
        }
        else{
        healthText.text = (PlayerHealth.Health/5).ToString();
        

        // `Health / 5` is an integer and is then divided by the float `maxVal`. For example,
        // health 240 with `maxVal` 100 gives 0.48, which selects `states[1]`.
        if(PlayerHealth.Health / 5 / maxVal >= 0.6f){
                healthText.color = states[0];
        }else if (PlayerHealth.Health / 5 /maxVal >= 0.3f && PlayerHealth.Health / 5 /maxVal < 0.6f){
                healthText.color = states[1];
        }else{
                healthText.color = states[2];
        }
        }

        // Uses the same ratio with bands at 0.7 and 0.3, mapped to 0, 0.5 and 1.
        float healthState = PlayerHealth.Health / 5 / maxVal;

        if(healthState >= .7){
            m_animPlayer.SetFloat("Health",0);
        }else if (healthState < 0.7 && healthState >=0.3f){
            m_animPlayer.SetFloat("Health", 0.5f);
        }else{
            m_animPlayer.SetFloat("Health", 1);
        }

        lowhealthText.text = (PlayerHealth.Health/5).ToString();
        HealthMeter();
        // Updated after `HealthMeter`, so that method compares against the previous frame's
        // health.
        prevHealth = PlayerHealth.Health;
    }

    void HealthMeter(){
        // A rise from 400 to 450 shows "+10 HP". Nothing is shown while `lowHealth` is set.
        if(prevHealth < PlayerHealth.Health && PlayerHealth.Health >= 0 && !lowHealth){
            healthMetText.text = "+"+((PlayerHealth.Health - prevHealth) / 5) + " HP";
            m_animator.SetTrigger("Heal");
            m_animPlayer.SetTrigger("Kill");
        }     
    }
}
