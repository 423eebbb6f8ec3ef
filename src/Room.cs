/*
 * Marks a room as zapped or not and shows or hides all of its lighting objects to match.
 */
using UnityEngine;

public class Room : MonoBehaviour
{
    public bool isZapped;
    public int ident;
    public GameObject[] lightings;
    public void Zapped(bool isZap)
    {
        isZapped = isZap;
        foreach (var item in lightings)
        {
            item.SetActive(isZap);
        }
    }
}
