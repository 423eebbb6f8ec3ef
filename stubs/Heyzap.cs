// Stand-in for the Heyzap rewarded video kit (not the kit itself): Fetch loads an ad at once, and
// Show plays the loaded ad to its end, telling the listener "show" and then "hide".
using UnityEngine;

namespace Heyzap
{
    public class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        static AdDisplayListener listener;
        static bool loaded;

        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        public static void Fetch() { loaded = true; }

        public static bool IsAvailable() { return loaded; }

        public static void Show()
        {
            if (!loaded) return;
            loaded = false;
            Debug.Log("rewarded video plays to its end");
            listener?.Invoke("show", "default");
            listener?.Invoke("hide", "default");
        }
    }
}
