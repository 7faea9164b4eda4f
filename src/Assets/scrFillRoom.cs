using System.Collections.Generic;
using UnityEngine;

public class scrFillRoom : MonoBehaviour
{
    //I recomend having this attatched to the off room prefabs
    public List<GameObject> possibleItems = new List<GameObject>(); //Make sure to fill this with rand spawn item prefabs in the prefab list/starting
    private GameObject thisItem;

    /// <summary>
    /// The item spawns 4 units below this room along its own up axis.
    /// </summary>
    private void Start()
    {
        //random holo item spawn
        Vector3 itemSpawnLoc = transform.position - (transform.up * 4);
        Quaternion itemSpawnRot = transform.rotation;

        // Integer Random.Range excludes its maximum, so every entry can be picked. An empty list
        // throws.
        thisItem = Instantiate(possibleItems[Random.Range(0, possibleItems.Count)], itemSpawnLoc, itemSpawnRot);

        // Parented so the item moves and is destroyed with this room.
        thisItem.transform.parent = transform;
    }
}
