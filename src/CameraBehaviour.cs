/*
 * Toggles the four on-camera bot objects by BotModel and plays a delayed breath sound through the
 * ControlCam found in Awake. ActivateOnCameraBot and BotIsActive map each model to one field,
 * DeactivateOnCameraBots hides all four, and the timer methods start coroutines on this component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CameraBehaviour : MonoBehaviour
{
    public GameObject HareBot;
    public GameObject FoxyBot;
    public GameObject BearBot;
    public GameObject ChikenBot;

    /// <summary>
    /// Found once in Awake by scene search; ScaryBreath reads its AudioSource and clip, so it must
    /// exist before a breath timer ends.
    /// </summary>
    private ControlCam cc;

    public int Looks;

    public void StarBreathTimer()
    {
        StartCoroutine(ScaryBreath());
    }

    public void StartNotYourCamAdsTimer()
    {
        StartCoroutine(NotYourCamLookAds());
    }

    IEnumerator NotYourCamLookAds()
    {
        yield return new WaitForSeconds(10);
    }

    /// <summary>
    /// Waits 5 seconds of scaled time, then plays the clip once on the AudioSource attached to the
    /// ControlCam object, so it overlaps any sound already playing there.
    /// </summary>
    IEnumerator ScaryBreath()
    {
        yield return new WaitForSeconds(5);
        cc.GetComponent<AudioSource>().PlayOneShot(cc.ScaryBreathClip);
    }

    #region Bots
    public void ActivateOnCameraBot(BotModel model)
    {
        switch (model)
        {
            case BotModel.Bear:
                BearBot.SetActive(true);
                break;
            case BotModel.Chicken:
                ChikenBot.SetActive(true);
                break;
            case BotModel.Foxy:
                FoxyBot.SetActive(true);
                break;
            case BotModel.Hare:
                HareBot.SetActive(true);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Uses activeSelf, the object's own flag, so a bot reports active even while a parent is
    /// inactive; models outside the four cases return false.
    /// </summary>
    public bool BotIsActive(BotModel model)
    {
        switch (model)
        {
            case BotModel.Bear:
                if (BearBot.activeSelf)
                    return true;
                else return false;
            case BotModel.Chicken:
                if (ChikenBot.activeSelf)
                    return true;
                else return false;
            case BotModel.Foxy:
                if (FoxyBot.activeSelf)
                    return true;
                else return false;
            case BotModel.Hare:
                if (HareBot.activeSelf)
                    return true;
                else return false;
            default:
                return false;
        }
    }

    public void DeactivateOnCameraBots()
    {
        HareBot.SetActive(false);
        FoxyBot.SetActive(false);
        BearBot.SetActive(false);
        ChikenBot.SetActive(false);
    }
    #endregion

    public void Awake()
    {
        cc = FindObjectOfType<ControlCam>();
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
