using System.Collections.Generic;
using UnityEngine;

public class scrRoomSpawning : MonoBehaviour
{
    public GameObject roomCapPrefab;
    public GameObject roomCapActive;

    private int currentFloor = 2;

    //Loading rooms
    public List<GameObject> roomSetups = new List<GameObject>();
    /// <summary>
    /// Five rooms in a chain. Index 0 is the back room where the cap sits.
    /// </summary>
    public GameObject[] activeRooms = new GameObject[5];


    // Start is called before the first frame update
    void Start()
    {
        // roomSetups[0] is used only for this start room. Later rooms draw from index 1 up, so at
        // least two entries are needed.
        GameObject room = Instantiate(roomSetups[0], Vector3.zero, Quaternion.Euler(-90, 0, 0));
        activeRooms[0] = room;

        //Here is the cap at the very back of the hallway
        roomCapActive = Instantiate(roomCapPrefab, activeRooms[0].transform.position, activeRooms[0].transform.rotation);


        // Each room snaps to the "NextSpawnLoc" child of the room before it.
        for (int i = 1; i < activeRooms.Length; i++)
        {
            GameObject nextRoomSpawn = activeRooms[i - 1];

            Vector3 nextRoomSpawnLoc = nextRoomSpawn.transform.Find("NextSpawnLoc").position;
            Quaternion nextRoomSpawnRot = nextRoomSpawn.transform.Find("NextSpawnLoc").rotation;

            //pick a random to spawn first
            activeRooms[i] = Instantiate(roomSetups[Random.Range(1, roomSetups.Count)], nextRoomSpawnLoc, nextRoomSpawnRot);

            // Every room prefab needs a scrRoomEnterTrigger child, or this throws.
            activeRooms[i].GetComponentInChildren<scrRoomEnterTrigger>().scrController = GetComponent<scrRoomSpawning>();
        }
    }

    //Spawning rooming something is touching it (without uneccesary cap being looked at)
    public void spawnNextRoom()
    {
        //Here is some code to get the floor being touched
        RaycastHit hit;
        // Advances only when the floor under this object is activeRooms[2], the middle room. This
        // object needs a parent and grandparent; the grandparent is reparented under that room, so
        // it moves with the rooms during the shift.
        Physics.Raycast(transform.position, transform.TransformDirection(Vector3.down), out hit);

        //Disperse the prefab, in favor of already spawned in gameobject
        //Here we are checking if it is the second floor that is infront of the player
        if (hit.transform.gameObject == activeRooms[2])
        {
            currentFloor++;

            //Get rid of the room immediately behind in memory.
            Destroy(activeRooms[0]);

            //Make the hallway piece a child of the room so that only one can be active at a time
            transform.parent.parent = activeRooms[2].transform;

            //Shift the others down
            for(int i = 1; i < activeRooms.Length; i++)
            {
                // After this pass the last slot still duplicates index 3 until a new room is
                // stored in it.
                activeRooms[i - 1] = activeRooms[i];

                if (i == 1)
                {
                    // The chain is rebased to the origin, so world coordinates never grow as the
                    // hallway advances.
                    activeRooms[0].transform.position = Vector3.zero;
                }
                else
                {
                    // The loop must run in ascending order, because each room reads the
                    // NextSpawnLoc of a room already moved this pass.
                    activeRooms[i - 1].transform.position = activeRooms[i - 2].transform.Find("NextSpawnLoc").position;
                    activeRooms[i - 1].transform.rotation = activeRooms[i - 2].transform.Find("NextSpawnLoc").rotation;
                       
                }
            }

            //Spawn the rooms
            Vector3 nextRoomSpawnLoc = activeRooms[activeRooms.Length - 2].transform.Find("NextSpawnLoc").position;
            // The new room attaches after index 3.
            Quaternion nextRoomSpawnRot = activeRooms[activeRooms.Length - 2].transform.Find("NextSpawnLoc").rotation;

            GameObject spawnAfterOpen = Instantiate(roomSetups[Random.Range(1, roomSetups.Count)], nextRoomSpawnLoc, nextRoomSpawnRot);

            spawnAfterOpen.GetComponentInChildren<scrRoomEnterTrigger>().scrController = GetComponent<scrRoomSpawning>();

            activeRooms[activeRooms.Length - 1] = spawnAfterOpen;

            //Move the Corridor cap
            roomCapActive.transform.position = activeRooms[0].transform.position;
            // The cap follows index 0 to keep closing the back end.
            roomCapActive.transform.rotation = activeRooms[0].transform.rotation;

            // Detaching keeps the world position, so later room moves no longer carry the
            // grandparent.
            transform.parent.parent = null;
        }
    }
}
