/*
 * An AdNetwork subclass whose only member with a body, log, writes its message to the Unity
 * console through Debug.Log.
 */
using UnityEngine;
using CAS;
using Analytics;

class CAAdColony : AdNetwork
{
    public CAAdColony () {}
    
    public override void initialize (string gameObjectName, string uniqueDeviceID) {
       
    }
    
    public void log (string msg) {
        Debug.Log (msg);
    }
    
    private void interstitialReady (string value) {
       
    }

    private void interstitialOnLoadFail (string value) {
        
    }
}
