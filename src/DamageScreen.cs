/*
 * Holds a full-screen overlay tinted with its starting colour and fades its alpha toward zero each
 * frame. While the alpha is positive it fires the damage animations once per fade and sets a fixed
 * glitch intensity. Because the alpha `a` is public and static, setting it above zero starts a new
 * fade.
 */
using UnityEngine;
using UnityEngine.UI;
using Kino;
 public class DamageScreen : MonoBehaviour
{
    public Image overlayImage;
    public Animator m_animator;
    public Animator m_animPlayer;
    [SerializeField] private DigitalGlitch dig_glitch;
    float r, g, b;
    [Range(0.0f,1.0f)]float damage_glitch;
    public static float a;
    bool onetime;
    // Start is called before the first frame update
    void Start()
    {
        a = overlayImage.color.a;
        r = overlayImage.color.r;
        g = overlayImage.color.g;
        b = overlayImage.color.b;
        onetime = true;
        
        
    }

    // Update is called once per frame
    void Update()
    {   
        AdjustColor();
        LowHealth();
        
        if(a > 0){
            
            // The fade depends on frame rate: from 0.5 the alpha reaches zero after 50 frames.
            a -= 0.01f;
            // `onetime` lets the triggers fire once per fade. It is only re-armed after the alpha
            // reaches zero.
            if(onetime){
                m_animator.SetTrigger("Damage");
                m_animPlayer.SetTrigger("Damage");
                dig_glitch._intensity = 0.025f;
                onetime = false;
            }

        }else if (a<=0){
            onetime = true;
            // When no fade is running, the glitch falls back to the low-health value that
            // `LowHealth` builds up.
            dig_glitch._intensity = damage_glitch;
        }

        
    }

    void AdjustColor(){
        Color myColor = new Color(r, g, b, a);
        overlayImage.color = myColor;
    }

    void LowHealth(){

        if(PlayerHealth.Health < 100 && PlayerHealth.Health > 0){
            // While health is between 0 and 100 (both excluded), the glitch grows by 0.0001 per
            // frame with no cap. Otherwise it resets to zero.
            damage_glitch += 0.0001f;
        }else{damage_glitch = 0;}
            
    }
}
