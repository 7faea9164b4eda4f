/*
 * Spawns one randomly chosen room prefab at the child marker RoomSpawnLoc and parents it to this
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

public class scrNewOffRoom : MonoBehaviour
{
    public List<GameObject> possibleRooms = new List<GameObject>();
    private GameObject thisRoom;

    // Start is called before the first frame update
    void Start()
    {
        //This room

        Vector3 nextRoomSpawnLoc = transform.Find("RoomSpawnLoc").position;
        Quaternion nextRoomSpawnRot = transform.Find("RoomSpawnLoc").rotation;

        // Integer Random.Range excludes the upper bound, so any list index can be picked.
        thisRoom = Instantiate(possibleRooms[Random.Range(0, possibleRooms.Count)], nextRoomSpawnLoc, nextRoomSpawnRot);

        thisRoom.transform.parent = transform;
    }
}
