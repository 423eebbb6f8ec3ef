// Stand-in for the ad kit's reward button (not the kit itself): it only prints that loading ended.
using UnityEngine;

public class GBNHZbtnReward : MonoBehaviour
{
    public void EndLoading() { print(name + ": loading ended"); }
}
