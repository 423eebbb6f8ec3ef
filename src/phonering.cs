/*
 * Plays the AudioSource clip on start. Once elapsed scaled time reaches the clip length, it spawns
 * the rewardedVideo prefab, passes it this object and rewardType, and destroys itself.
 */
using UnityEngine;

public class phonering : MonoBehaviour
{
    private AudioSource snd;
    private float timer = 0;
    public GameObject rewardedVideo;
    private int rewardType;
    // Use this for initialization
    void Start()
    {
        snd = GetComponent<AudioSource>();
        snd.Play();
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >= snd.clip.length)
        {
            GameObject obj = Instantiate(rewardedVideo);
            obj.GetComponent<GBNHZshowReward>().btn = gameObject;
            obj.GetComponent<GBNHZshowReward>().rewardType = rewardType;
            Destroy(gameObject);
        }
    }
}
