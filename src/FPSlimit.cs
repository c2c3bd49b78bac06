/*
 * Turns vsync off and holds the target frame rate at 60 on menus, or at `target` elsewhere.
 * `Update` reapplies it whenever the value differs.
 */
using UnityEngine;

public class FPSlimit : MonoBehaviour
{   [SerializeField] bool menu;
    public int target = 60;
   void Awake(){
        // Unity ignores `targetFrameRate` while `vSyncCount` is nonzero.
        QualitySettings.vSyncCount = 0;
        if(menu){
            Application.targetFrameRate = 60;
        }else{
            Application.targetFrameRate = target;
        }
        
   }

    void Update(){
        if(menu){
            if(Application.targetFrameRate != 60){
            Application.targetFrameRate = 60;
        }
        }else{
            if(Application.targetFrameRate != target){
            Application.targetFrameRate = target;
        }
        }
        
    }
}
