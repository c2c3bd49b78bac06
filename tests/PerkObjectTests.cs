/*
 * Places trigger ForceFields along z in a combat scene and checks, over simulated seconds, how the
 * shield, player health and enemy hp change as objects enter and leave them. ShieldBuff,
 * FieldDebuff and FieldBuff decide whether fields stay active; PlayerExplosion is checked
 * separately with its own static.
 */
using UnityEngine;
using Xunit;

public class PerkObjectTests
{
    /// <summary>
    /// Each field is a trigger collider. damage acts on the player (negative together with
    /// healField), and EnemyDamage acts on enemies inside a playerField.
    /// </summary>
    static GameObject Field(float z, int damage, int enemyDamage = 0, bool playerField = false, bool heal = false)
    {
        var field = new GameObject("Field");
        field.transform.position = new Vector3(0, 0, z);
        field.AddComponent<BoxCollider>().isTrigger = true;
        field.AddComponent<ForceField>().Set("damage", damage).Set("EnemyDamage", enemyDamage).Set("playerField", playerField).Set("healField", heal);
        return field;
    }

    [Fact]
    public void TheShieldTakesTheFieldsHitsHealsAndBreaks()
    {
        var player = Combat.Scene();
        Shield.ShieldBuff = ForceField.FieldDebuff = true;
        var sprites = new[] { new Sprite(), new Sprite(), new Sprite() };
        var look = new GameObject("ShieldSprite").AddComponent<SpriteRenderer>();
        var shield = new GameObject("Shield");
        shield.AddComponent<Shield>().Set("ShieldDamage", sprites).Set("spriteRenderer", look);
        Field(5, 20);
        EngineHost.Step();
        // The shield starts at 30.
        Assert.Equal(30, Shield.ShieldHP);
        player.transform.position = new Vector3(0, 0, 5);
        // Half a second inside the field lowers it to 20 and shows the second sprite; after 1.5
        // seconds outside, it is back at 30 with the first sprite.
        EngineHost.Seconds(0.5f);
        Assert.Equal(20, Shield.ShieldHP);
        Assert.Same(sprites[1], look.sprite);
        player.transform.position = Vector3.zero;
        EngineHost.Seconds(1.5f);
        Assert.Equal(30, Shield.ShieldHP);
        Assert.Same(sprites[0], look.sprite);
        Shield.ShieldHP = 10;
        EngineHost.Seconds(2.5f);
        Assert.Equal(30, Shield.ShieldHP);
        player.transform.position = new Vector3(0, 0, 5);
        // Left in the field for five seconds, the shield is destroyed, ShieldActive clears and
        // health ends at 980.
        EngineHost.Seconds(5);
        Assert.True(shield == null);
        Assert.False(Shield.ShieldActive);
        Assert.Equal(980, PlayerHealth.Health);
    }

    [Fact]
    public void ThePlayerExplodesEveryFiveSecondsWithThePerk()
    {
        EngineHost.Reset();
        PlayerExplosion.playerExplode = false;
        var idle = new GameObject("Idle").AddComponent<PlayerExplosion>();
        EngineHost.Step();
        PlayerExplosion.playerExplode = true;
        var body = new GameObject("Body").AddComponent<PlayerExplosion>().Set("collisionExplosion", EngineHost.Prefab("Boom"));
        // The instance made while the perk was off deactivates itself. The live one spawns nothing
        // before five seconds, one explosion child by 5.1 seconds and a second by 10.1.
        EngineHost.Seconds(4.9f);
        Assert.False(idle.gameObject.activeSelf);
        Assert.Equal(0, body.transform.childCount);
        EngineHost.Seconds(0.2f);
        Assert.Equal(1, body.transform.childCount);
        EngineHost.Seconds(5);
        Assert.Equal(2, body.transform.childCount);
    }

    [Fact]
    public void FieldsNeedTheirPerksThenHealThePlayerOrHurtEnemiesInside()
    {
        var player = Combat.Scene();
        var hurt = Field(0, 10);
        var aura = Field(3, 0, 4, playerField: true);
        EngineHost.Step();
        // Without the perks, both fields switch themselves off.
        Assert.False(hurt.activeSelf || aura.activeSelf);
        ForceField.FieldDebuff = ForceField.FieldBuff = Shield.ShieldActive = true;
        Shield.ShieldHP = 30;
        Field(0, -10, heal: true);
        aura = Field(3, 0, 4, playerField: true);
        var enemy = Combat.Enemy(20, 3);
        // After 1.5 seconds the heal field has raised health to 1020 with the shield untouched,
        // and the aura has taken the enemy from 20 to 12.
        EngineHost.Seconds(1.5f);
        Assert.Equal(1020, PlayerHealth.Health);
        Assert.Equal(30, Shield.ShieldHP);
        Assert.Equal(12, enemy.hp);
        Combat.Enemy(1, 3).TakeDamage(5, false);
        EngineHost.Seconds(1);
        // The first enemy keeps losing hp, from 12 to 8, while another enemy is damaged; moved out
        // to z=10, it loses no more.
        Assert.Equal(8, enemy.hp);
        enemy.transform.position = new Vector3(0, 1, 10);
        EngineHost.Seconds(2);
        Assert.Equal(8, enemy.hp);
        player.transform.position = new Vector3(0, 0, -10);
        EngineHost.Frames(3);
        player.transform.position = Vector3.zero;
        int health = PlayerHealth.Health;
        // Stepping out for three frames and back in re-enters the heal field, and 2.5 seconds then
        // add 30 health.
        EngineHost.Seconds(2.5f);
        Assert.Equal(health + 30, PlayerHealth.Health);
    }

    [Fact]
    public void TheAuraHurtsEachEnemyOnlyWhileItIsInside()
    {
        Combat.Scene();
        ForceField.FieldBuff = true;
        Field(3, 0, 4, playerField: true);
        var stays = Combat.Enemy(40, 3);
        var leaves = Combat.Enemy(40, 3);
        EngineHost.Seconds(0.5f);
        leaves.transform.position = new Vector3(0, 1, 20);
        EngineHost.Seconds(2);
        // stays loses 12 over 2.5 seconds; leaves, which exited after half a second, loses only 4.
        Assert.Equal(28, stays.hp);
        Assert.Equal(36, leaves.hp);
        leaves.transform.position = new Vector3(0, 1, 3);
        EngineHost.Frames(3);
        leaves.transform.position = new Vector3(0, 1, 20);
        Combat.Enemy(40, 3);
        EngineHost.Seconds(2);
        // A three-frame visit costs leaves another 4, from 36 to 32, even though it is outside
        // again for the rest of the time.
        Assert.Equal(32, leaves.hp);
    }
}
