/*
 * Ends the run when an object tagged bot enters this trigger. It hides the plan view, pauses time
 * and gives the screamer on the last cc.cam entry the head matching the bot's Model. It then
 * enables and switches to that camera and hides the bot. ActiveHead is set before that camera is
 * enabled, so screamer.Start can show it.
 */
using UnityEngine;

public class lose : MonoBehaviour
{
    private ControlCam cc;

    private void Start()
    {
        cc = FindObjectOfType<ControlCam>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "bot")
        {
            cc.PlanGameObject.SetActive(false);
            print("lose in " + cc.gameMode);
            // At timeScale 0, botcontroller.Update stops every agent. The screamer keeps shaking
            // because it is paced by frame count.
            Time.timeScale = 0;

            switch (other.gameObject.GetComponent<botcontroller>().Model)
            {
                case BotModel.Bear:
                    cc.cam[cc.cam.Length - 1].GetComponent<screamer>().ActiveHead = cc.cam[cc.cam.Length - 1].GetComponent<screamer>().BearHead;
                    break;
                case BotModel.Chicken:
                    cc.cam[cc.cam.Length - 1].GetComponent<screamer>().ActiveHead = cc.cam[cc.cam.Length - 1].GetComponent<screamer>().ChickenHead;
                    break;
                case BotModel.Foxy:
                    cc.cam[cc.cam.Length - 1].GetComponent<screamer>().ActiveHead = cc.cam[cc.cam.Length - 1].GetComponent<screamer>().FoxyHead;
                    break;
                case BotModel.Hare:
                    cc.cam[cc.cam.Length - 1].GetComponent<screamer>().ActiveHead = cc.cam[cc.cam.Length - 1].GetComponent<screamer>().HareHead;
                    break;
            }

            cc.cam[cc.cam.Length - 1].SetActive(true);
            cc.Cam(cc.cam.Length - 1);
            other.gameObject.SetActive(false);
        }
    }
}
