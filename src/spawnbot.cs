/*
 * Enables its bot once and then disables itself. Each time timerC passes timerCooldown, every 51
 * frames by default, it rolls a spawn value and spawns when the value exceeds cup.
 */
using UnityEngine;

public class spawnbot : MonoBehaviour
{
    public GameObject bot;
    public int type;
    private ControlCam cc;
    public int timerC;
    public int timerCooldown = 50;
    public int debugg;
    public int cup;

    private void Start()
    {
        cc = FindObjectOfType<ControlCam>();
    }

    private void Update()
    {
        timerC++;
        if (timerC > timerCooldown)
        {
            timerC = 0;
            // Range(1, 10) gives 1 to 9. For example, timer 100, gameMode 2 and a roll of 5 give
            // 1000, which spawns when cup is below 1000.
            debugg = (cc.timer * cc.gameMode * Random.Range(1, 10));
            if (debugg > cup)
            {
                CreateBot();
            }
        }
    }

    public void CreateBot()
    {
        bot.SetActive(true);
        debugg = 0;
        this.gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        timerC = 0;
        debugg = 0;
    }
}

/// <summary>
/// Chooses which head lose shows, and is what visible passes to the active camera's bot checks.
/// </summary>
[System.Serializable]
public enum BotModel
{
    Hare,
    Foxy,
    Bear,
    Chicken
}
