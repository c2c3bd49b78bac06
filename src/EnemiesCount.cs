/*
 * Watches the static enemy count `encount`. `doorscl` stays true while enemies remain. When the
 * count falls from nonzero to zero, typewriter text and the "open" sound play once. The Typewriter
 * is found once after the level is generated.
 */
using UnityEngine;

public class EnemiesCount : MonoBehaviour
{
    public static bool doorscl = false;
    public static int encount;
    bool oneshot;

    bool find;

    bool cleaned;

    int prevcount;

    Typewriter Typer;
    // Start is called before the first frame update
    void Start()
    {
        doorscl = false;
        find = false;
        encount = 0;
    }

    // Update is called once per frame
    void Update()
    {
        
        if(LevelBuilder.Generated && !find){
            Typer = FindObjectOfType<Typewriter>();
            find = true;
        }
        // `&&` binds tighter than `||`, so this reads (timer active and not `infHp` and generated)
        // or (timer inactive and generated).
        if(Timer.timeractive && !PlayerHealth.infHp && LevelBuilder.Generated || !Timer.timeractive && LevelBuilder.Generated){
            // `cleaned` is set in `type()` after `Update` has already checked it. The text is
            // therefore cleared on a later frame.
            if(cleaned){
                Typer.CleanTextOnly();
                cleaned = false;
            }
        }
        
        
        type();
    }

    void type(){
        if(encount != 0){
            // A previous count of zero means enemies have just appeared after a clear, so the old
            // text is wiped.
            if(prevcount == 0){
                Typer.Clean();
            }
            doorscl = true;
            oneshot = false;
            prevcount = encount;
        }
      
        else
        {
            doorscl = false;
            // This fires only on the frame the count drops to zero. Resetting `prevcount` to 0
            // lets the next wave wipe the text again.
            if(!oneshot && encount < prevcount && encount == 0){
               
                Typer.Type();
                SoundManager.PlaySound("open", 1f, true);
                oneshot = true;
                prevcount = 0;
                cleaned = true;
            
            }

        }
    }
}
