/*
 * Checks level generation and the room encounter flow with hand-built scenes. The first test has
 * LevelBuilder assemble a floor from stub room prefabs, then checks the room count, that no rooms
 * overlap, how doors are joined and where the player starts. The second test walks the player
 * through a spawn room, a safe room and an exit trigger. Trigger and RoomPrefab build the fixtures
 * both tests use, and Arrange and Child come in through the static using of EnemyTests. Scene
 * scripts only run inside EngineHost frames, so each assertion follows a Frames or Seconds call.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static EnemyTests;

public class LevelTests
{
    /// <summary>
    /// Builds a cube-shaped trigger with the given edge length at a world point and adds T to the
    /// same object, so T sees colliders entering that cube; size 10 at the origin spans -5 to 5 on
    /// each axis.
    /// </summary>
    static T Trigger<T>(string name, Vector3 at, float size) where T : Component
    {
        var box = new GameObject(name).AddComponent<BoxCollider>();
        box.transform.position = at;
        box.isTrigger = true;
        box.size = Vector3.one * size;
        return box.gameObject.AddComponent<T>();
    }

    /// <summary>
    /// Makes a 10×4×10 room prefab with one doorway per yaw, each placed 5 units from the centre on
    /// the box wall. For example, yaw 90 rotates (0,0,5) to (5,0,0) and yaw 180 gives (0,0,-5).
    /// </summary>
    static GameObject RoomPrefab<T>(string name, params float[] doorYaws) where T : Room
    {
        GameObject p = EngineHost.Prefab(name);
        GameObject box = Child(p, "Box", Vector3.zero);
        box.transform.localScale = new Vector3(10, 4, 10);
        GameObject[] doors = doorYaws.Select(y => Child(p, "Door", Quaternion.Euler(0, y, 0) * new Vector3(0, 0, 5))).ToArray();
        // Turns each door by its own yaw so its forward points out of the room; two joined doors
        // then face opposite ways, which the overlap test checks with a dot product.
        for (int i = 0; i < doors.Length; i++) doors[i].transform.localRotation = Quaternion.Euler(0, doorYaws[i], 0);
        T room = p.AddComponent<T>();
        // The scaled box child supplies the room's mesh collider, and doorways are gathered in the
        // same order as the yaws.
        room.meshCollider = box.AddComponent<MeshCollider>();
        room.doorways = doors.Select(d => d.AddComponent<Doorway>()).ToArray();
        return p;
    }

    [Fact]
    public void FloorIsBuiltFromJoinedRoomsWithoutOverlapAndThePlayerStartsInTheStartRoom()
    {
        Arrange(new Vector3(0, 0, -100));
        Transform player = GameObject.FindWithTag("Player").transform;
        // A fixed seed makes the generated layout the same on every run.
        Random.InitState(1);
        GameObject start = RoomPrefab<StartRoom>("Start", 0);
        start.GetComponent<StartRoom>().playerStart = Child(start, "Spot", new Vector3(1, 0, 2)).transform;
        // minRooms and maxRooms are both 6, so the generated count is fixed and, with the start
        // and end rooms (both Room subclasses per RoomPrefab's constraint), eight Room components
        // are expected.
        new GameObject("Level").AddComponent<LevelBuilder>().Set("startRoomPrefab", start).Set("endRoomPrefab", RoomPrefab<EndRoom>("End", 180))
            .Set("roomPrefabs", new[] { RoomPrefab<Room>("Cross", 0, 90, 180, 270) }).Set("minRooms", 6).Set("maxRooms", 6);
        // Five frames give the builder time to run before its Generated flag is read.
        EngineHost.Frames(5);
        Assert.True(LevelBuilder.Generated);
        Room[] rooms = Object.FindObjectsOfType<Room>();
        Assert.Equal(8, rooms.Length);
        Assert.Single(Object.FindObjectsOfType<EndRoom>());
        StartRoom first = Assert.Single(Object.FindObjectsOfType<StartRoom>());
        Assert.True(Vector3.Distance(first.playerStart.position, player.position) < 0.01f);
        foreach (Room a in rooms)
        {
            // Shrinking each box by 0.1 keeps rooms that only touch at a shared wall from counting
            // as overlap; only rooms that really interpenetrate fail.
            Bounds inner = new Bounds(a.RoomBounds.center, a.RoomBounds.size - Vector3.one * 0.1f);
            Assert.DoesNotContain(rooms, b => b != a && inner.Intersects(b.RoomBounds));
            // Every room but the start must own a door within 0.01 of another room's door and
            // facing the opposite way (dot below -0.99), which is how a joined pair is recognised.
            Assert.True(a == first || a.doorways.Any(d => rooms.Any(b => b != a && b.doorways.Any(e =>
                Vector3.Distance(d.transform.position, e.transform.position) < 0.01f && Vector3.Dot(d.transform.forward, e.transform.forward) < -0.99f))));
        }
    }

    [Fact]
    public void EnteringARoomLocksTheDoorsUntilItsEnemyIsShotDown()
    {
        Arrange(new Vector3(0, 0, -20), scene: 3);
        // The generated flag is set by hand because no LevelBuilder exists in this test.
        LevelBuilder.Generated = true;
        Transform player = GameObject.FindWithTag("Player").transform;
        var notice = new GameObject("Notice");
        notice.AddComponent<CanvasGroup>();
        var text = notice.AddComponent<TextMeshProUGUI>();
        var shown = notice.AddComponent<Animator>();
        notice.AddComponent<Typewriter>().Set("TMpro2", text).Set("m_animator", shown).Set("secondaryText", "CLEARED").Set("delay", 0.02f);
        new GameObject("Counter").AddComponent<EnemiesCount>();

        GameObject robot = EngineHost.Prefab("Robot");
        robot.AddComponent<Rigidbody>().isKinematic = true;
        robot.AddComponent<BoxCollider>();
        robot.AddComponent<EnemyController>().Set("hp", 3f);
        // A 10-unit trigger at the origin, so moving the player to the origin puts it inside the
        // room.
        var spawn = Trigger<Spawn>("RoomTrigger", Vector3.zero, 10);
        spawn.gameObject.AddComponent<MeshRenderer>();
        GameObject point = Child(spawn.gameObject, "Point", new Vector3(3, 0, 3));
        point.AddComponent<SpawnBlock>();
        // One robot, one spawn point at (3,0,3) and no static points, so exactly one enemy is
        // expected at that spot.
        spawn.Set("Enemies", new[] { robot }).Set("spawnPoint", new[] { point }).Set("spawnPointStatic", new GameObject[0])
            .Set("Room", new GameObject("Walls")).Set("EnemHold", new GameObject("Hold")).Set("Rooms_Mat", new Material[2]);
        // The door's 2-unit trigger spans z -7 to -5, just outside the room cube.
        var door = Trigger<AudioSource>("Door", new Vector3(0, 0, -6), 2);
        door.gameObject.AddComponent<Animator>();
        var bars = new GameObject("Bars");
        door.gameObject.AddComponent<doorscript>().Set("closed", bars).Set("spawn", spawn);
        var safe = Trigger<invincibleroom>("SafeRoom", new Vector3(30, 0, 0), 4).Set("Tutorial", true);
        Trigger<finalroom>("Exit", new Vector3(60, 0, 0), 4);
        EngineHost.Frames(2);
        Assert.False(bars.activeSelf);

        // Entering the room spawns the robot, counts one enemy, raises the bars and turns off the
        // door's collider.
        player.position = Vector3.zero;
        EngineHost.Frames(3);
        Assert.Equal(125, PlayerHealth.Health);
        Assert.Equal(1, EnemiesCount.encount);
        EnemyController enemy = Object.FindObjectOfType<EnemyController>();
        Assert.Equal(new Vector3(3, 0, 3), enemy.transform.position);
        Assert.True(bars.activeSelf && !door.GetComponent<Collider>().enabled);
        // With hp 3, a 2-damage hit leaves 1, so the bars must stay; the second hit kills it.
        enemy.TakeDamage(2);
        EngineHost.Frames(2);
        Assert.True(bars.activeSelf);
        enemy.TakeDamage(2);
        EngineHost.Frames(2);
        // The kill drops the count to 0, lowers the bars, scores 1 and takes health from 125 to
        // 175.
        Assert.Equal(0, EnemiesCount.encount);
        Assert.False(bars.activeSelf);
        Assert.Equal(1, Score.scoreValue);
        Assert.Equal(175, PlayerHealth.Health);
        // Half a second lets the typewriter, with its 0.02 delay, finish writing CLEARED and set
        // the animator flag.
        EngineHost.Seconds(0.5f);
        Assert.Equal("CLEARED", text.text);
        Assert.True(shown.GetBool("Cleared"));

        // The timer is switched on first so the test can see the safe room stop it.
        Timer.timeractive = true;
        player.position = safe.transform.position;
        EngineHost.Frames(2);
        Assert.True(PlayerHealth.infHp && !Timer.timeractive);
        // Reaching the exit trigger ends infinite health, raises nextlevel and resets Health to
        // refHealth.
        player.position = new Vector3(60, 0, 0);
        EngineHost.Frames(2);
        Assert.True(!PlayerHealth.infHp && finalroom.nextlevel);
        Assert.Equal(PlayerHealth.refHealth, PlayerHealth.Health);
    }
}
