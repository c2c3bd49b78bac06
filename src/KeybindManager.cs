/*
 * Maps action names to KeyCodes in two dictionaries. Names containing "ACT" go to `ActionBinds`;
 * all others go to `Keybinds`. Every binding is written to PlayerPrefs under its name and mirrored
 * into the pause menu's key text. `Awake` seeds the defaults on first run, marked by the "FS3"
 * flag, and then reloads the fourteen saved names. Clicking a bind button stores the name, and
 * `OnGUI` binds the next key or mouse button to it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class KeybindManager : MonoBehaviour
{
    private static KeybindManager instance;
    private string bindName;
    public Dictionary<string, KeyCode> Keybinds { get; set; }
    public Dictionary<string, KeyCode> ActionBinds { get; private set; }

    public static KeybindManager Instance
    {
        get
        {
            // Lazily finds the scene's KeybindManager on first access and caches it.
            if(instance == null)
            {
                instance = FindObjectOfType<KeybindManager>();
            }
            return instance;
        }
    }

    // Start is called before the first frame update
    void Awake()
    {
        // Both dictionaries must exist before any `BindKey` call, so they are created first.
        Keybinds = new Dictionary<string, KeyCode>();
        ActionBinds = new Dictionary<string, KeyCode>();

        // On first run `DefaultBind` writes all fourteen names to PlayerPrefs. Without that,
        // `GetString` returns an empty string and `Enum.Parse` throws.
        if (PlayerPrefs.GetInt("FS3") != 1)
        {
            DefaultBind();
            PlayerPrefs.SetInt("FS3", 1);
        }

        // Each saved string is parsed back by its `KeyCode` enum name and rebound, which also
        // writes it again to PlayerPrefs and the menu text.
        string up = PlayerPrefs.GetString("UP");
        var upkey = (KeyCode)Enum.Parse(typeof(KeyCode), up);
        BindKey("UP", upkey);

        string down = PlayerPrefs.GetString("DOWN");
        var downkey = (KeyCode)Enum.Parse(typeof(KeyCode), down);
        BindKey("DOWN", downkey);

        string left = PlayerPrefs.GetString("LEFT");
        var leftkey = (KeyCode)Enum.Parse(typeof(KeyCode), left);
        BindKey("LEFT", leftkey);

        string right = PlayerPrefs.GetString("RIGHT");
        var rightkey = (KeyCode)Enum.Parse(typeof(KeyCode), right);
        BindKey("RIGHT", rightkey);

        string slide = PlayerPrefs.GetString("SLIDE");
        var slidekey = (KeyCode)Enum.Parse(typeof(KeyCode), slide);
        BindKey("SLIDE", slidekey);

        string jump = PlayerPrefs.GetString("JUMP");
        var jumpkey = (KeyCode)Enum.Parse(typeof(KeyCode), jump);
        BindKey("JUMP", jumpkey);

        string kick = PlayerPrefs.GetString("KICK");
        var kickkey = (KeyCode)Enum.Parse(typeof(KeyCode), kick);
        BindKey("KICK", kickkey);
        
        string dash = PlayerPrefs.GetString("DASH");
        var dashkey = (KeyCode)Enum.Parse(typeof(KeyCode), dash);
        BindKey("DASH", dashkey);

        string shoot = PlayerPrefs.GetString("SHOOT");
        var shootkey = (KeyCode)Enum.Parse(typeof(KeyCode), shoot);
        BindKey("SHOOT", shootkey);

        string reload = PlayerPrefs.GetString("RELOAD");
        var reloadkey = (KeyCode)Enum.Parse(typeof(KeyCode), reload);
        BindKey("RELOAD", reloadkey);

        string scope = PlayerPrefs.GetString("SCOPE");
        var scopekey = (KeyCode)Enum.Parse(typeof(KeyCode), scope);
        BindKey("SCOPE", scopekey);

        string nextgun = PlayerPrefs.GetString("NEXTGUN");
        var nextgunkey = (KeyCode)Enum.Parse(typeof(KeyCode), nextgun);
        BindKey("NEXTGUN", nextgunkey);

        string prevgun = PlayerPrefs.GetString("PREVGUN");
        var prevgunkey = (KeyCode)Enum.Parse(typeof(KeyCode), prevgun);
        BindKey("PREVGUN", prevgunkey);
        
        string reset = PlayerPrefs.GetString("RESET");
        var resetkey = (KeyCode)Enum.Parse(typeof(KeyCode), reset);
        BindKey("RESET", resetkey);
    }

    public void DefaultBind()
    {
        BindKey("UP", KeyCode.W);
        BindKey("LEFT", KeyCode.A);
        BindKey("DOWN", KeyCode.S);
        BindKey("RIGHT", KeyCode.D);
        BindKey("KICK", KeyCode.F);
        BindKey("DASH", KeyCode.LeftShift);
        BindKey("JUMP", KeyCode.Space);
        BindKey("SLIDE", KeyCode.LeftControl);
        BindKey("RELOAD", KeyCode.R);
        BindKey("SHOOT", KeyCode.Mouse0);
        BindKey("SCOPE", KeyCode.Mouse1);
        BindKey("NEXTGUN", KeyCode.E);
        BindKey("PREVGUN", KeyCode.Q);
        BindKey("RESET", KeyCode.T);

    }
         

    public void BindKey(string key, KeyCode keyBind)
    {
        Dictionary<string, KeyCode> binds = Keybinds;
        if (key.Contains("ACT"))
        {
            binds = ActionBinds;
        }

        // A new name is simply added. For an existing name, the `else if` below handles a key that
        // is already used in the same dictionary.
        if (!binds.ContainsKey(key))
        {
            binds.Add(key, keyBind);
            pausemenu.MyInstance.UpdateKeyText(key, keyBind);
        }
        else if(binds.ContainsValue(keyBind))
        {
            string myKey = binds.FirstOrDefault(x => x.Value == keyBind).Key;
            binds[myKey] = KeyCode.None;
            pausemenu.MyInstance.UpdateKeyText(myKey, KeyCode.None);
            PlayerPrefs.SetString(myKey, KeyCode.None.ToString());
        }

        binds[key] = keyBind;
        pausemenu.MyInstance.UpdateKeyText(key, keyBind);
        // Emptying `bindName` ends the capture in `OnGUI`.
        bindName = string.Empty;

        PlayerPrefs.SetString(key, keyBind.ToString());
        // Writes PlayerPrefs to disk right away, so a binding survives a crash.
        PlayerPrefs.Save();
    }

    public void KeyBindOnClick(string bindName)
    {
        this.bindName = bindName;
    }

    private void OnGUI()
    {
        // Capture is active while `bindName` differs from `string.Empty`.
        if (bindName != string.Empty)
        {
            Event keyEvent = Event.current;

            // The name is copied because `BindKey` empties `bindName` before this method saves
            // again under it.
            string myBind = bindName;
            if(keyEvent.isKey)
            {
                BindKey(bindName, keyEvent.keyCode);
                PlayerPrefs.SetString(myBind, keyEvent.keyCode.ToString());
                PlayerPrefs.Save();
             
            }

            // GUI mouse events report buttons 0 to 2, which map to `Mouse0` to `Mouse2`.
            if (keyEvent.isMouse)
            {
                    Debug.Log(keyEvent.button);
                if(keyEvent.button == 0)
                {
                    BindKey(bindName, KeyCode.Mouse0);
                    PlayerPrefs.SetString(myBind, KeyCode.Mouse0.ToString());
                    PlayerPrefs.Save();
                }
                else if (keyEvent.button == 1)
                {
                    BindKey(bindName, KeyCode.Mouse1);
                    PlayerPrefs.SetString(myBind, KeyCode.Mouse1.ToString());
                    PlayerPrefs.Save();
                }
                else if (keyEvent.button == 2)
                {
                    BindKey(bindName, KeyCode.Mouse2);
                    PlayerPrefs.SetString(myBind, KeyCode.Mouse2.ToString());
                    PlayerPrefs.Save();
                }
            }

            // Buttons 3 to 5 are read from the `Input` held state, not from the GUI event.
            if (Input.GetKey(KeyCode.Mouse3))
            {
                BindKey(bindName, KeyCode.Mouse3);
                PlayerPrefs.SetString(myBind, KeyCode.Mouse3.ToString());
                PlayerPrefs.Save();
            }
            if (Input.GetKey(KeyCode.Mouse4))
            {
                BindKey(bindName, KeyCode.Mouse4);
                PlayerPrefs.SetString(myBind, KeyCode.Mouse4.ToString());
                PlayerPrefs.Save();
            }
            if (Input.GetKey(KeyCode.Mouse5))
            {
                BindKey(bindName, KeyCode.Mouse5);
                PlayerPrefs.SetString(myBind, KeyCode.Mouse5.ToString());
                PlayerPrefs.Save();
            }
        }
    } 
}
