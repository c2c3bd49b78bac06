/*
 * Drives a health slider and colours its fill by the fraction of the maximum. `SetMaxHealth` must
 * run before `SetHealth` because `maxVal` is the divisor.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{

    public Slider slider;
    public Color[] states;
    float maxVal;

    public Image sliderImage;

    public void SetMaxHealth(int health){
        slider.maxValue = health;
        slider.value = health;
        maxVal = health;
    }
    public void SetHealth(int health){
        
        // While `HealthUI.uidebuff` is set, the bar reads empty and keeps its last colour.
        if(HealthUI.uidebuff){
            slider.value = 0;
        }
        else{
            slider.value = health;
            // `maxVal` is a float, so this is float division. With a maximum of 100 and health of
            // 45, the ratio is 0.45, which picks `states[1]`.
            if(health/maxVal >= 0.6f){
                sliderImage.color = states[0];
            }else if(health/maxVal >=0.3f && health/maxVal  < 0.6f){
                sliderImage.color = states[1];
            }
            else{
                sliderImage.color = states[2];
            }
        }
    }
    
}
