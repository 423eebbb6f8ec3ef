/*
 * Prints the name of each collider entering this object's trigger.
 */
using UnityEngine;

public class Delme : MonoBehaviour
{
    private void OnTriggerEnter(Collider coll)
    {
        print(coll.name);
    }
}
