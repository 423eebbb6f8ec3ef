// Stand-in for the LANRIDOR analytics kit (not the kit itself): each event is only printed.
using UnityEngine;

public class LANRIDORFlurry
{
    static LANRIDORFlurry instance;
    public static LANRIDORFlurry Instance { get { return instance ?? (instance = new LANRIDORFlurry()); } }

    public void pSetEventStr(string eventName) { Debug.Log("analytics: " + eventName); }
}
