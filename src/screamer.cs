/*
 * Runs the lose sequence on the last camera. On start it hides the game screen, shows ActiveHead
 * and sets the GameManager state to Lose. Each frame it shakes the head; every 200 frames it shows
 * cc.Lose with GBNHZshow once and keeps time paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameBooster;

public class screamer : MonoBehaviour
{
    public GameObject BearHead;
    public GameObject HareHead;
    public GameObject ChickenHead;
    public GameObject FoxyHead;
    public GameObject ActiveHead;
    private int a, b;
    private ControlCam cc;
    public GameManager gm;

    void Awake()
    {
    }

    private void Start()
    {
        cc = FindObjectOfType<ControlCam>();
        cc.GameScreen.SetActive(false);

        a = 1; b = -1;
        ActiveHead.SetActive(true);
        gm.ChangeState("Lose");
    }

    public IEnumerator Show()
    {
        yield return new WaitForSeconds(2);
    }

    private void Update()
    {
        // a flips every 5 frames and b every 10, so a*b changes sign and the head moves up or down
        // by 0.01 each frame.
        if (Time.frameCount % 5 == 1) a = -a;
        if (Time.frameCount % 10 == 1) b = -b;

        ActiveHead.transform.Translate(0.0001f * a * b, 0.0001f * a * b, 0);
        ActiveHead.transform.Translate(0, 0.01f * a * b, 0, Space.Self);
        ActiveHead.transform.Translate(0, 0, 0, Space.Self);
        if (Time.frameCount % 200 == 1)
        {
            if (!cc.Lose.activeInHierarchy)
            {
                cc.Lose.SetActive(true);
                GBNHZshow.Instance.Show();
                Debug.Log("screamer");
            }
            Time.timeScale = 0;
        }
    }
}
