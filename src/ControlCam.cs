/*
 * Runs one night of a camera-surveillance game. StartGame disables random cameras, resets energy
 * and the clock, and shows the default view. Update then drains energy, rings the phone, advances
 * the clock and decides a win or a loss. Cam is the path for changing the shown camera, and it
 * works with SpriteChanger through the shared ActiveCam array. In cam, index cam.Length-2 is the
 * default view and cam.Length-1 is the view shown when energy runs out.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using GameBooster;
using UnityEngine.SceneManagement;

public class ControlCam : MonoBehaviour
{
    static   ControlCam _instance;
    public static ControlCam Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ControlCam>();           
            }
           
            return _instance;
        }
    }
    [Header("References")]
    [Header("unsorted")]
    public AudioClip cam_switch;
    public AudioClip LookInCam;
    public AudioClip WhiteNoiseClip;
    public AudioClip Ambient;
    public AudioClip ScaryBreathClip;
    public AudioClip NightStartClip;


    public GameObject[] enemy;
    public GameObject[] botspawn;
    public Vector3[] enemyPos;
   
    public GameObject[] cam;
    public CameraBehaviour ActiveCamera;

    public GameObject[] spot;
    public Image energy;
    public float deltaEnergy;
    public int activCam;
    public int gameMode;
    public GameObject nextBtn,Win,Lose;
    public int timer;
    public Text time;
    public int countlight;
    int k;
    public GameObject tag;

    public Animator SceneAnimator;

    public DoorController doorRight;
    public DoorController doorLeft;
	public Animator doorV;
    public GameObject doorR;
	public GameObject doorL;
    public GameObject CameraScreen, GameScreen,CameraSetScreen;
    public GameManager gm;
    
    [Header("Constants")]
    public float ZapTime = 15;
    /// <summary>
    /// Holds the Time.time at which each camera's interference began. The start value of -11 means
    /// the ten-second window in WhiteNoiseManagement has already passed at startup. Camera indices
    /// above 12 throw.
    /// </summary>
    private float[] _cameraNoisedStarts = new float[13] { -11, -11, -11, -11, -11, -11, -11, -11, -11, -11, -11, -11, -11 };
	
    bool closeR = true;
    bool closeL = true;
	bool closeV = true;
    public int countdoor;

    /// <summary>
    /// This is true when the spot was already lit before MonsterLightOn ran, so MonsterLightOff
    /// leaves it on; _monsterLightCam of 20 marks that no camera holds the monster spot.
    /// </summary>
    private bool _prevLightMonster;
    private int _monsterLightCam = 20;

    public GameObject PlanGameObject;
    public int CountCam;
    public int CountFreeCam;
	/// <summary>
	/// Holds the state of each camera: 0 is usable (set by SpriteChanger.SwitchCam), 1 is not
	/// selected and 2 is disabled by StartGame. Cam shows only cameras whose state is 0.
	/// </summary>
	public int[] ActiveCam;

    /// <summary>
    /// Both arrays are indexed by the zero-based night: the first gives how many cameras may be
    /// selected, the second how many are disabled at random.
    /// </summary>
    public int[] CountActiveCam;
    public int[] CountDisableCam;

    public GameObject WhiteNoise;
    public Text batteryText;
    public int batteryAmount;
    public Text energyText;
    private void Start()
    {
        batteryAmount = PlayerPrefs.GetInt("battary");


        for (int i = 0; i < enemy.Length; i++)
        {
            enemyPos[i] = enemy[i].transform.position;
        }
        timer = 0;
        Time.timeScale = 0;
       
        nextBtn.SetActive(true);   
        activCam = cam.Length - 2;
		
		 ActiveCam=new int[cam.Length];
        // The last two entries keep the array's default of 0, so the default view and the loss
        // view always pass Cam's usability check.
        for ( int i = 0; i < ActiveCam.Length-2; i++)
        {
			
			ActiveCam[i]=1;
        }
        // The saved value is zero-based, and StartGame turns it into the one-based night number.
        gameMode = PlayerPrefs.GetInt("gamemode");
        StartGame();

        

    }
    /// <summary>
    /// Switches to the first usable camera and highlights its button. When no other camera is
    /// usable, this is the default view, since that entry stays 0.
    /// </summary>
    public void OnFirstAllow()
    {
        for (int i = 0; i < ActiveCam.Length; i++)
        {
            if (ActiveCam[i] == 0)
            {
                Cam(i);
                plan.SetActive(i);
                break;
            }
        }
    }

    public void Reward()
    {
        // Runs at most once. The reward flag also stops the phone ringing in Update.
        if (!reward)
        {
            Instantiate(Obj);
            reward = true;
        }
    }
	IEnumerator offcam()
	{
		yield return new WaitForSeconds(5);
		Cam(cam.Length - 2);
				CameraScreen.SetActive(false);
				GameScreen.SetActive(true);
	} 

    public void SetZeroTime()
    {
        timer = 0;
    }
    public GameObject Obj;
    public GameObject RewardText;

    public IEnumerator offtext()
    {
        yield return new WaitForSeconds(2);
        RewardText.SetActive(false);
    }

    public void flashlight()
    {
        if (countlight == 0)
        {
            countlight = 1;
        }
        else
        {
            countlight = 0;
        }
    }

    void Update()
    {
        batteryText.text = batteryAmount + "/5";
        energyText.text = ((int)(energy.fillAmount * 100)).ToString() + "%" ;

        if (Time.timeScale > 0)
        {
            
				timerDelay+=Time.deltaTime;
			  // When energy is used up, the screamer shows BearHead, a loss event is recorded and
			  // the game pauses with only the last view active.
			  if (energy.fillAmount <= 0)
            {
                cam[cam.Length - 1].GetComponent<screamer>().ActiveHead = cam[cam.Length - 1].GetComponent<screamer>().BearHead;


                GBNFlurry.Instance.pSetEventKeyVal("Lose Level ", gameMode + " night");
                Time.timeScale = 0;
				
				 cam[cam.Length - 1].SetActive(true);

				for (int i = 0; i < cam.Length; i++)
                        {
                            if (i == cam.Length - 1)
                            {
                                cam[i].SetActive(true);
                            }
                            else
                            {
                                cam[i].SetActive(false);
                            }
                        }
			
            }
            // On night 10 there is no energy drain, phone or camera timeout; the night instead
            // ends in a loss once timer passes 200.
            if (gameMode != 10)
            {
				
				// Only real cameras, below cam.Length-2, time out. After 10 seconds Cam returns to
				// the default view, and Cam also zeroes camtimer.
				if(activCam<cam.Length - 2)
				{
				camtimer+=Time.deltaTime;
					if(camtimer>=10)
					{
						Cam(cam.Length - 2);
				CameraScreen.SetActive(false);
				GameScreen.SetActive(true);
					}
				}
				// phonetimer starts at 0, so the phone rings on the first running frame. After
				// that it rings every 10 to 19 seconds, because integer Random.Range excludes its
				// upper bound.
				phonetimer-=Time.deltaTime;
				if(phonetimer<0)
				{
					if(!reward) 
					SceneAnimator.Play ("phoneRing");
					else
						SceneAnimator.Stop();
					phonetimer=Random.Range(10,20);
				}
				// Energy is drained in two-second steps. Example: deltaEnergy 0.01, night 4, light
				// on and two doors closed gives 0.04 + 0.02*sqrt(13) ≈ 0.112 per step.
				if(timerDelay>=2f)
				{
                energy.fillAmount -= deltaEnergy * countlight * gameMode;
                energy.fillAmount -= deltaEnergy * countdoor * Mathf.Sqrt(gameMode * 3.25f);
					timerDelay=0;
                
				
				}
                // timer counts fixed steps, so 10000 steps reads as 8:00 on the clock below. Night
                // 7 ends with the Win screen.
                if (timer > 10000)
                {
                    GBNFlurry.Instance.pSetEventStr("Win Level " + gameMode);
                    if (gameMode == 7)
                    {
                        Win.SetActive(true);
                        Time.timeScale = 0;
                    }
                    else
                    {
                        GBNHZshow.Instance.ShowNow();
                        // Saves the current one-based night, which is also the zero-based index of
                        // the next night. StartGame then increments again, so night 3 saves 3 and
                        // continues as night 4.
                        PlayerPrefs.SetInt("gamemode", gameMode);
                        StartGame();
                        // This must come after StartGame, which sets timeScale to 1, so the next
                        // night stays paused while CameraSetScreen is shown.
                        Time.timeScale = 0;
                        timer = 0;

                        CameraSetScreen.SetActive(true);
                        gm.NextLvl();
                        // enemy, enemyPos and botspawn are parallel arrays. Each enemy goes back
                        // to its stored position with the new night's speed, is hidden, and its
                        // spawner is enabled.
                        for (int i = 0; i < enemy.Length; i++)
                        {
                            enemy[i].GetComponent<botcontroller>().replay();
                            enemy[i].transform.position = enemyPos[i];
                            enemy[i].GetComponent<botcontroller>().botspeed = gameMode;
                            enemy[i].SetActive(false);
                            botspawn[i].SetActive(true);
                        }
                    }
                }
            }
            else
            {
                if (timer > 200)
                {
                    if(!Lose.activeInHierarchy)
                    {
                        Lose.SetActive(true);
                        Debug.Log("ControlCam 200");
                    }
                    Time.timeScale = 0;
                }
            }

			// The clock counts 1250 steps per hour and turns the remainder into minutes by
			// multiplying by 0.048 (1250*0.048 = 60). Example: timer 3000 gives hour 2, remainder
			// 500 and minutes 24, shown as 2:24.
			int minutes = (int)((timer - ((int)(timer*0.0008f)*1250))*0.048);
			
			if (minutes>= 10)
			{
					time.text = ((int)(timer*0.0008f)).ToString () + ":" + minutes.ToString ();
			}
			else
			{
				time.text = ((int)(timer*0.0008f)).ToString () + ":0" + minutes.ToString ();
			}
        }



    }



    void FixedUpdate()
    {
        if (Time.timeScale > 0)
            timer++;

    }
	float phonetimer,camtimer,clickoncamer,timerDelay;
   
	private int camCounter;
	private int showAds;
	
	public void StartGame()
    {
		// showAds is a saved counter. Its parity decides whether the 30th camera switch of a night
		// shows an ad.
		showAds=PlayerPrefs.GetInt("ShowAds",0);
		
		
		camCounter=0;
        Time.timeScale = 0;
        foreach (var item in spot)
        {
            item.SetActive(false);
        }

		 // This reads gameMode before the increment below, so both count arrays are indexed from
		 // 0.
		 CountCam = CountActiveCam[gameMode];
        int count = 0;
        int i = 0;
        // Walks indices 0 to cam.Length-3, wrapping around, and marks each visited camera as
        // disabled with a 40% chance (RandomRange 0..99 below 40). It stops once the required
        // number of marks has been counted.
        while (count < CountDisableCam[gameMode])
        {
            if (Random.RandomRange(0, 100) < 40)
            {
                ActiveCam[i] = 2;
                count++;
            }
            i++;
            if (i == ActiveCam.Length - 2)
            {
                i = 0;
            }
            
        }

        // From here on, gameMode is the one-based night used by Night, the drain formulas and the
        // enemy speed.
        gameMode = gameMode + 1; 
        GBNFlurry.Instance.pSetEventStr("Start Level " + gameMode);

        for (int i1 = 0; i1 < enemy.Length; i1++)
        {
            enemy[i1].GetComponent<botcontroller>().agent.speed = gameMode ;
        }

        SpriteChanger[] sc = FindObjectsOfType<SpriteChanger>();

        for (int i2 = 0; i2 < sc.Length; i2++)
        {
            sc[i2].StartC();
        }
        countdoor = 0;
        timer = 0;
        Time.timeScale = 1;
        for (int i1 = 0; i1 < cam.Length; i1++)
        {
            if (i1 == cam.Length - 2)
            {
                cam[i1].SetActive(true);
            }
            else
            {
                cam[i1].SetActive(false);
            }
        }
        GetComponent<AudioSource>().PlayOneShot(cam_switch);
        activCam = cam.Length - 2;
        energy.fillAmount = 1;
		
		
    }

    /// <summary>
    /// Shows static while fewer than 10 seconds have passed since the camera's interference began;
    /// otherwise it plays Ambient.
    /// </summary>
    public void WhiteNoiseManagement(int currentCam)
    {
        if (Time.time - 10f < _cameraNoisedStarts[currentCam])
        {
            WhiteNoise.SetActive(true);
            GetComponent<AudioSource>().clip = WhiteNoiseClip;
            GetComponent<AudioSource>().Play();
        }
        else
        {
            WhiteNoise.SetActive(false);
            GetComponent<AudioSource>().clip = Ambient;
            GetComponent<AudioSource>().Play();
        }
    }

    private IEnumerator ShowYourCamlookAds()
    {
        yield return new WaitForSeconds(15);
    }

    public void StartADS()
    {
        GBNHZshow.Instance.ShowNow();
    }
	public SpriteChanger plan;
    public GameObject phoneCanvas;
    public GameObject phoneObj;
	bool reward=false;

    /// <summary>
    /// Every call counts toward camCounter and zeroes camtimer, even when the switch is refused.
    /// Cameras that aren't usable show only static.
    /// </summary>
    public void Cam(int camer)
    {
		camCounter++;
		// On the 30th call of a night, an ad is shown only when showAds is even, so this
		// alternates across nights.
		if (camCounter == 30)
        {
			Debug.Log(PlayerPrefs.GetInt("ShowAds"));
            if (showAds%2==0)
            {
                GBNHZshow.Instance.ShowNow();
            }
			showAds++;
            PlayerPrefs.SetInt("ShowAds", showAds);
            
        }
        camtimer = 0;

        if (ActiveCam[camer]==0)
        {
			
          
          if (energy.fillAmount > 0 && gameMode != 10)
            {
              
                for (int i = 0; i < cam.Length; i++)
                {
                    if (i == camer)
                    {
                        
                        StopCoroutine("ShowYourCamlookAds");
                        cam[i].SetActive(true);

                        if (ActiveCamera != null)
                        {
                            ActiveCamera.DeactivateOnCameraBots();
                        }

                        ActiveCamera = cam[i].GetComponent<CameraBehaviour>();

                        if (ActiveCamera != null)
                        {
                            ActiveCamera.Looks += 1;
                            ActiveCamera.StarBreathTimer();

                            ActiveCamera.StartNotYourCamAdsTimer();
                            

                            // mask runs from 0 to 19, so 3 looks gives a 1 in 20 chance of
                            // interference and 5 looks gives 3 in 20. Fewer than 3 looks never
                            // trigger it.
                            int mask = UnityEngine.Random.Range(0, 20);

                            //установить начальное значение помех если камера смотрится несколько раз
                            if (mask <= (ActiveCamera.Looks - 3))
                            {
                                ActiveCamera.Looks = 0;
                                _cameraNoisedStarts[i] = Time.time;
                            }

                        } 
						 else   if (i == 8) 
                        StartCoroutine("ShowYourCamlookAds");

                        //управлять помехами камеры
                        WhiteNoiseManagement(i);

						
                    }
                    else
                    {
                        // This runs before cam[i] is turned off, so the camera shown before can
                        // still be found active and lose its monster spot.
                        MonsterLightOff();
                        cam[i].SetActive(false);
                    }
                }


                GetComponent<AudioSource>().PlayOneShot(cam_switch);
                activCam = camer;
                // The switching cost grows with the night: night 2 costs deltaEnergy/2.
                energy.fillAmount -= Mathf.Sqrt(gameMode / 2f) * deltaEnergy / 2;
            }
        }
        else
        {
            WhiteNoise.SetActive(true);
            GetComponent<AudioSource>().clip = WhiteNoiseClip;
            GetComponent<AudioSource>().Play();
        }

    }

    public void MonsterLightOff()
    {
        // k ends as the first active camera, or cam.Length-1 if none is active. spot is indexed in
        // the same way as cam.
        for (int i = 0; i < cam.Length; i++)
        {
            k = i;
            if (cam[i].activeSelf)
            {
                break;
            }
        }
        if (_monsterLightCam == k)
        {
            // Turns the spot off only if MonsterLightOn lit it; a spot the player had lit stays
            // on.
            if (!_prevLightMonster)
            {
                spot[k].SetActive(false);
                _prevLightMonster = false;
                _monsterLightCam = 20;
            }

        }
    }

    public void MonsterLightOn()
    {
        for (int i = 0; i < cam.Length; i++)
        {
            k = i;
            if (cam[i].activeSelf)
            {
                break;
            }
        }
        _monsterLightCam = k;
        if (!spot[k].activeSelf)
        {
            spot[k].SetActive(true);
            _prevLightMonster = false;
        }
        else
        {
            _prevLightMonster = true;
        }

    }

    public void Light()
    {
        for (int i = 0; i < cam.Length; i++)
        {
            k = i;
            if (cam[i].activeSelf)
            {
                break;
            }
        }
        if (spot[k].activeSelf)
        {
            spot[k].SetActive(false);
        }
        else
        {
            spot[k].SetActive(true);
        }
    }

    public GameObject rEnergy;
    /// <summary>
    /// Each battery adds 0.02 energy. The remaining count is saved under the same key that Start
    /// reads.
    /// </summary>
    public void InsertBattary()
    {
        if (batteryAmount > 0)
        {
            rEnergy.SetActive(true);
            batteryAmount--;
            energy.fillAmount += 0.02f;
            PlayerPrefs.SetInt("battary", batteryAmount);
        }
    }
}
