/*
 * Each frame keeps only the night object at index gameMode-1 active, since gameMode is the
 * one-based night set by ControlCam.StartGame. NightStartClip plays once when that object switches
 * on.
 */
using UnityEngine;

public class Night : MonoBehaviour {
    private ControlCam cc;
    public GameObject[] night;
    public ControlCam controlCam;
    public void Awake()
    {
        cc = FindObjectOfType<ControlCam>();
    }
    // Update is called once per frame
    void Update () {
        for (int i = 0; i < night.Length; i++)
        {
            if (i == controlCam.gameMode-1) {
                if (!night[i].activeSelf)
                {
                    night[i].SetActive(true);
                    cc.GetComponent<AudioSource>().PlayOneShot(cc.NightStartClip, 1f);
                }
            }
            else
                night[i].SetActive(false);
        }
    }
}
