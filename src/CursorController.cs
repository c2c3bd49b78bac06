using UnityEngine;
using UnityEngine.UI;

public class CursorController : MonoBehaviour
{
    public static CursorController mainCurs;
    
    //cursor settings
    public Texture2D def;
    public Texture2D click; 

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Set every frame, with the hotspot at the texture's top-left corner, so the click texture
        // shows only while the left button is held.
        if(Input.GetKey(KeyCode.Mouse0)){
            Cursor.SetCursor(click, Vector2.zero, CursorMode.Auto);
        }else{
            Cursor.SetCursor(def, Vector2.zero, CursorMode.Auto);
        }

       

    }
}
