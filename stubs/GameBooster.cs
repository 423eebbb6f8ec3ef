// Stand-in for the GameBooster analytics and interstitial ad kit (not the kit itself): each event
// and each ad is only printed.
using UnityEngine;

namespace GameBooster
{
    public class GBNFlurry
    {
        static GBNFlurry instance;
        public static GBNFlurry Instance { get { return instance ?? (instance = new GBNFlurry()); } }

        public void pSetEventStr(string eventName) { Debug.Log("analytics: " + eventName); }

        public void pSetEventKeyVal(string key, string value) { Debug.Log("analytics: " + key + "= " + value); }
    }

    public class GBNHZshow
    {
        static GBNHZshow instance;
        public static GBNHZshow Instance { get { return instance ?? (instance = new GBNHZshow()); } }

        public void Show() { Debug.Log("interstitial ad shown"); }

        public void ShowNow() { Debug.Log("interstitial ad shown"); }
    }
}
