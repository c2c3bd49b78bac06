using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host: builds each scene's objects when it loads, starts at the menu as a returning player, clicks
// New Game, picks a weapon on the first perk screen, walks into the first room and shoots until it is cleared.
public static class Program
{
    static readonly string[] HeldFire = { "Pistol", "SMG", "Shotgun", "Spy Gun\n(x10 Weak Point Damage)" };

    static string cards;
    static float cardsAt;

    public static void Main()
    {
        Run(Console.WriteLine);
    }

    public static bool Run(Action<string> print)
    {
        Debug.unityLogger.logEnabled = false;
        EngineHost.Reset();
        Scenes.MenuScene menu = null;
        Scenes.FloorScene floor = null;
        int loaded = 0;
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            loaded = Time.frameCount;
            if (scene.buildIndex == 0) menu = Scenes.Menu();
            if (scene.buildIndex == 3) floor = Scenes.Floor();
        };
        PlayerPrefs.SetInt("tutorialComplete_EA", 1);
        EngineHost.LoadScene(0);
        EngineHost.Step();
        print($"menu | wins {menu.wins.text} | deaths {menu.deaths.text} | clicking New Game");
        menu.buttons["NewGame"].onClick.Invoke();

        string last = null, outcome = null;
        float seen = -1f;
        for (int frame = 1; frame <= 60 * 90 && outcome == null; frame++)
        {
            if (SceneManager.GetActiveScene().buildIndex == 3 && Time.frameCount > loaded) outcome = Play(floor, print, ref seen);
            EngineHost.Step();
            string status = Status(Time.frameCount > loaded ? floor : null, out string key);
            if (key != last || frame % 60 == 0) print(status);
            last = key;
        }
        outcome = outcome ?? "time ran out";
        print("OUTCOME: " + outcome);
        return outcome.StartsWith("room cleared");
    }

    // One frame of the player's input: what they see decides what they press.
    static string Play(Scenes.FloorScene f, Action<string> print, ref float seen)
    {
        var keys = KeybindManager.Instance.Keybinds;
        if (f.ui.perks.gameObject.activeInHierarchy)
        {
            string shown = string.Join("|", f.ui.cards.Select(Text));
            if (shown != cards) (cards, cardsAt) = (shown, Time.unscaledTime);
            Button weapon = f.ui.cards.Take(4).FirstOrDefault(c => c.gameObject.activeSelf && HeldFire.Contains(Text(c)));
            if (weapon != null && Time.unscaledTime > cardsAt + 0.25f)
            {
                print("perk screen | cards: " + string.Join(", ", f.ui.cards.Take(4).Select(Text).Select(t => t.Replace("\n", " "))) + " | picking " + Text(weapon).Split('\n')[0]);
                weapon.onClick.Invoke();
                f.ui.cards[5].onClick.Invoke();
            }
            return null;
        }
        if (PlayerHealth.Health <= 0 || f.ui.gameOver.activeSelf) return "the player died";
        if (!LevelBuilder.Generated) return null;
        var enemy = UnityEngine.Object.FindObjectOfType<EnemyController>();
        if (enemy != null && seen < 0f) seen = Time.time;
        bool walk = seen < 0f || Time.time < seen + 0.25f;
        if (walk) EngineHost.Hold(keys["UP"]); else EngineHost.Release(keys["UP"]);
        Vector3 to = enemy != null ? enemy.transform.position - f.player.camera.transform.position : Vector3.zero;
        Vector3 look = f.player.camera.transform.eulerAngles;
        float yaw = enemy != null ? Mathf.DeltaAngle(look.y, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg) : 0f;
        float pitch = enemy != null ? Mathf.DeltaAngle(look.x, Mathf.Atan2(-to.y, new Vector2(to.x, to.z).magnitude) * Mathf.Rad2Deg) : 0f;
        EngineHost.SetAxis("Mouse X", yaw * 0.1f);
        EngineHost.SetAxis("Mouse Y", -pitch * 0.1f);
        if (enemy != null && !walk && Mathf.Abs(yaw) < 2f && Mathf.Abs(pitch) < 2f) EngineHost.Hold(keys["SHOOT"]);
        else EngineHost.Release(keys["SHOOT"]);
        if (seen >= 0f && enemy == null && f.ui.cleared.text == "ROOM CLEARED" && Doors() == "open")
            return $"room cleared on floor 1 with the {WeaponSwitch.currentGun}, HP {PlayerHealth.Health}, {f.ui.timer.timerText.text}";
        return null;
    }

    static string Doors()
    {
        var doors = UnityEngine.Object.FindObjectsOfType<doorscript>();
        return doors.Length == 0 ? "-" : doors.Any(d => d.Get<GameObject>("closed").activeSelf) ? "locked" : "open";
    }

    static string Text(Button card) { return card.GetComponentInChildren<TextMeshProUGUI>(true).text; }

    // What the player sees: one line; key holds the parts whose change is worth a line of its own.
    static string Status(Scenes.FloorScene f, out string key)
    {
        int index = SceneManager.GetActiveScene().buildIndex;
        if (index != 3 || f == null) return (key = $"scene {index} ({(index == 0 ? "menu" : "loading")})") + $" | {Time.unscaledTime:0.0}s";
        Vector3 p = f.player.body.transform.position;
        string perks = string.Join(", ", f.ui.skills.rowsBuff.GetComponentsInChildren<TextMeshProUGUI>(true).Select(t => t.text.Replace("\n", " ")));
        string state = f.ui.perks.gameObject.activeInHierarchy ? "perk screen" : f.ui.gameOver.activeSelf ? "game over"
            : pausemenu.GameIsPaused ? "paused" : f.ui.cleared.text == "ROOM CLEARED" ? "ROOM CLEARED" : "playing";
        key = $"scene {index} (floor 1) | enemies left {EnemiesCount.encount} | doors {Doors()} | perks [{perks}] | {state}";
        return key.Replace(" | enemies", $" | pos ({p.x:0.0}, {p.y:0.0}, {p.z:0.0}) | HP {PlayerHealth.Health} | enemies")
            .Replace(" | perks", $" | timer {f.ui.timer.timerText.text} | perks");
    }
}
