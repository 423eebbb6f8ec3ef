/*
 * Zaps the room shown on the current camera: it spends energy, marks the room and the bots in it
 * as zapped for ControlCam's ZapTime, and hides the camera button for 3 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZapController : MonoBehaviour
{
    #region Public fields
    public botcontroller[] bots;
    public Room[] rooms;

    public int currentCamera;

    public GameObject cameraButton;
    #endregion
    #region Public methods
    /// <summary>
    /// Cameras are numbered from 1, since LateZap reads rooms[currentCamera - 1].
    /// </summary>
    public void ChangeCamera(int to)
    {
        currentCamera = to;
    }

    public void ZapCurrentRoom()
    {        
        print("ZAAAAP");
        // Each zap costs 0.04 of the energy bar's fill, 25 zaps for a full bar.
        ControlCam.Instance.energy.fillAmount -= 0.04f;
        StartCoroutine(LateZap());
        StartCoroutine(LateCameraOn());
    }

    #endregion
    #region Private methods
    IEnumerator LateZap()
    {
        // Captured before waiting so a camera change during ZapTime still unzaps the same room.
        int zappedRoom = currentCamera;
        rooms[zappedRoom - 1].Zapped(true);

        for (int i = 0; i < bots.Length; i++)
        {
            if (bots[i].currentRoom == zappedRoom)
            {
                print(bots[i].name + " zapped");
                bots[i].Zap(true);
            }
        }

        yield return new WaitForSeconds(ControlCam.Instance.ZapTime);

        rooms[zappedRoom - 1].Zapped(false);

        for (int i = 0; i < bots.Length; i++)
        {
            if (bots[i].currentRoom == zappedRoom)
            {
                bots[i].Zap(false);
            }
        }
    }

    IEnumerator LateCameraOn()
    {
        cameraButton.SetActive(false);
        yield return new WaitForSeconds(3);
        cameraButton.SetActive(true);
    }
    #endregion
}
