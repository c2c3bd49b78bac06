using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Builds the floor at Start: the start room, a number of rooms, then the end room, each joined to a
// free doorway of a placed room without overlapping one, and puts the player at the start.
public class LevelBuilder : MonoBehaviour
{
    [SerializeField] private GameObject startRoomPrefab;
    [SerializeField] private GameObject[] roomPrefabs;
    [SerializeField] private GameObject endRoomPrefab;
    [SerializeField] private int minRooms;
    [SerializeField] private int maxRooms;

    public static bool Generated;
    public static bool RoomsBuff;
    public static bool RoomsDebuff;

    private const int triesPerRoom = 20;
    private StartRoom startRoom;
    private List<Room> placedRooms = new List<Room>();
    private List<Doorway> freeDoorways = new List<Doorway>();

    void Start()
    {
        Generated = false;
        StartCoroutine(Generate());
    }

    IEnumerator Generate()
    {
        // The rooms come a frame after the scene's objects, so the end room's finalroom.Start does
        // not clear the first floor's perk screen request (Timer.Start) before the pause menu reads
        // it. The player is found first: that screen hides it.
        GameObject player = GameObject.FindWithTag("Player");
        yield return null;
        // A floor that can't be finished is cleared and built again on the next frame.
        while (!Build())
        {
            Clear();
            yield return null;
        }
        player.transform.position = startRoom.playerStart.position;
        Generated = true;
    }

    private bool Build()
    {
        startRoom = Instantiate(startRoomPrefab, transform).GetComponent<StartRoom>();
        placedRooms.Add(startRoom);
        freeDoorways.AddRange(startRoom.doorways);

        int count = Random.Range(minRooms, maxRooms + 1);
        if (RoomsBuff && Random.Range(0, 2) == 0)
        {
            count -= 2;
        }
        if (RoomsDebuff && Random.Range(0, 2) == 0)
        {
            count += 2;
        }

        for (int i = 0; i < count; i++)
        {
            if (!PlaceRoom(roomPrefabs))
            {
                return false;
            }
        }
        return PlaceRoom(new GameObject[] { endRoomPrefab });
    }

    private bool PlaceRoom(GameObject[] prefabs)
    {
        for (int t = 0; t < triesPerRoom && freeDoorways.Count > 0; t++)
        {
            Room room = Instantiate(prefabs[Random.Range(0, prefabs.Length)], transform).GetComponent<Room>();
            Doorway own = room.doorways[Random.Range(0, room.doorways.Length)];
            Doorway free = freeDoorways[Random.Range(0, freeDoorways.Count)];

            // Turn the room about Y so its doorway faces the free one, then move the two together.
            float turn = free.transform.eulerAngles.y + 180f - own.transform.eulerAngles.y;
            room.transform.rotation = Quaternion.AngleAxis(turn, Vector3.up) * room.transform.rotation;
            room.transform.position += free.transform.position - own.transform.position;

            if (!Overlaps(room))
            {
                freeDoorways.Remove(free);
                foreach (Doorway d in room.doorways)
                {
                    if (d != own)
                    {
                        freeDoorways.Add(d);
                    }
                }
                placedRooms.Add(room);
                return true;
            }
            Destroy(room.gameObject);
        }
        return false;
    }

    private bool Overlaps(Room room)
    {
        // Shrunk a little so that rooms meeting wall to wall at a doorway do not count.
        Bounds b = room.RoomBounds;
        b = new Bounds(b.center, b.size - Vector3.one * 0.2f);
        foreach (Room placed in placedRooms)
        {
            if (b.Intersects(placed.RoomBounds))
            {
                return true;
            }
        }
        return false;
    }

    private void Clear()
    {
        foreach (Room room in placedRooms)
        {
            Destroy(room.gameObject);
        }
        placedRooms.Clear();
        freeDoorways.Clear();
    }
}
