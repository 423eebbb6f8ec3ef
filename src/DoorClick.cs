/*
 * Drives two doors from UI buttons: each click calls MoveDoors on the chosen door, sets its button
 * sprite from the door's isOpened, and calls MoveDoors(false) on the previously clicked door if it
 * differs; afterwards it recounts closed doors into ControlCam.countdoor.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DoorClick : MonoBehaviour {
	public Image currImage;
	public Sprite OpenD;
	public Sprite CloseD;
	public Image[] buttonImage;
	private int countClick;
	public int CurrentActive;
	List<DoorController> doors;
	// Use this for initialization
	void Start () {
		// -1 means no door has been clicked yet.
		CurrentActive = -1;
		doors = new List<DoorController>();
		doors.Add(ControlCam.Instance.doorLeft);
		doors.Add(ControlCam.Instance.doorRight);
	}
	
	public void OnClick(int number){
			// Index 0 is the left door and 1 the right, matching buttonImage order.
			doors[number].MoveDoors(doors[number].isOpened);
			buttonImage[number].sprite = GetSprite(doors[number].isOpened);
			//点击第二扇门超过一次，第一扇门恢复默认状态
			if(CurrentActive > -1 && CurrentActive != number){
					doors[CurrentActive].MoveDoors(false);
					buttonImage[CurrentActive].sprite = GetSprite(doors[CurrentActive].isOpened);
			}
		CurrentActive = number;
		// Reset before recounting; for example, two closed doors give 2.
		ControlCam.Instance.countdoor = 0;
		for (int i = 0; i < doors.Count; i++) {
			if(!doors[i].isOpened){
				ControlCam.Instance.countdoor ++;
			}
		}
	}
	
	public Sprite GetSprite(bool isOpened){
		if(isOpened)
		{
			return OpenD;
		}
		else
		{
			return CloseD;
		}
	}
}
