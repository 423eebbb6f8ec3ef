/*
 * Opens or closes a set of doors together by firing each Animator's open or close trigger and
 * recording isOpened.
 */
using UnityEngine;

public class DoorController : MonoBehaviour {

	public Animator[] doors;
	public bool isOpened = true;
	public void MoveDoors(bool toClose)
	{
		print(name + " " + toClose);
		isOpened = !toClose;
		for (int i = 0; i < doors.Length; i++)
        {
			if(isOpened)
				doors[i].SetTrigger("open");
			else
				doors[i].SetTrigger("close");
        }
	}
}
