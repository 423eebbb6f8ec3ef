using UnityEngine;
using UnityEngine.UI;

public class CamCount : MonoBehaviour {
	private Text text;
	public GameObject playButton;
	// Use this for initialization
	void Start () {
		text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		text.text = ControlCam.Instance.CountFreeCam+"/"+ControlCam.Instance.CountCam;
		// The play button shows only when every camera is free; this is re-checked every frame.
		if(ControlCam.Instance.CountFreeCam == ControlCam.Instance.CountCam){
			playButton.SetActive(true);
		}
		else
		{
			playButton.SetActive(false);
		}
	}
}
