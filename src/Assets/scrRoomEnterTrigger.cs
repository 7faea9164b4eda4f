/*
 * Asks the assigned spawner to advance the hallway when anything enters this trigger.
 */
using UnityEngine;

public class scrRoomEnterTrigger : MonoBehaviour
{
    public scrRoomSpawning scrController;

    private void OnTriggerEnter(Collider other)
    {
        if (scrController)
            scrController.spawnNextRoom();
    }
}
