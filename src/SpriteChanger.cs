/*
 * Keeps the camera-selection buttons in step with ControlCam.ActiveCam. SwitchCam lets the player
 * mark cameras as usable up to CountCam, and SetActive highlights the camera being viewed. StartC
 * and SetC reset the sprites when a night starts or the panel is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteChanger : MonoBehaviour {
    public Image[] buttonImage;
    public Sprite activeSprite;
    public Sprite inActiveSprite;
    public Sprite offSprite;
    
    public int CurrentActive;
    public GameObject ActiveCam;
    int countclick;
    public int n;
    bool adsView;

    public void StartC()
    {
        // Greys this instance's own button n when its camera is disabled for the night.
        if (ControlCam.Instance.ActiveCam[n] == 2)
        {
            buttonImage[n].color = Color.gray;
        }else
        buttonImage[n].sprite = offSprite;
    }

    public void SetC()
    {
        for (int i = 0; i < buttonImage.Length; i++)
        {
            if (ControlCam.Instance.ActiveCam[i]!=0) 
            {
                
                buttonImage[i].sprite = offSprite;
            }
        }
    }
    private void OnEnable()
    {
        SetC();
        adsView = false;
    }

    public void SetActive(int number)
    {
        if (ControlCam.Instance.ActiveCam[number] == 0)
        {
            
            // The previous selection goes back to the inactive sprite only if it is still usable.
            if (ControlCam.Instance.ActiveCam[CurrentActive] == 0)
            {
                buttonImage[CurrentActive].sprite = inActiveSprite;
            }

            buttonImage[number].sprite = activeSprite;
            CurrentActive = number;

        }
    }

    public void SwitchCam(int number)
    {
		// The guard checks this instance's index n, while the change applies to number.
		if (ControlCam.Instance.ActiveCam[n] != 2)
		{


	        // The parity of countclick switches between select and deselect. It advances only when
	        // a change is made, so after a refused selection the next click tries to select again.
	        if (countclick % 2 == 0)
	        {
	            if (ControlCam.Instance.CountFreeCam < ControlCam.Instance.CountCam)
	            {
	                buttonImage[number].sprite = activeSprite;
	                ControlCam.Instance.CountFreeCam++;
	                ControlCam.Instance.ActiveCam[number] = 0;
	                ActiveCam.SetActive(true);
	    
	                countclick++;


	            }
	            else
	            {
	                
	            }
	        }
	        else if (ControlCam.Instance.CountFreeCam > 0)
	        {
	            buttonImage[number].sprite = offSprite;
	            ControlCam.Instance.CountFreeCam--;
	            ControlCam.Instance.ActiveCam[number] = 1;
	            ActiveCam.SetActive(false);

	            countclick++;
	        }
		}
    }
}
