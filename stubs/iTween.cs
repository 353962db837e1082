// Stand-in for iTween, the tweening library: ValueTo sends a value, moved linearly in scaled time,
// to the target's onupdate method each frame, and ends on "to" after "time" seconds.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
    float from, to, duration, elapsed;
    string onupdate;

    public static Hashtable Hash(params object[] args) {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    // A later tween on the same target replaces the one before.
    public static void ValueTo(GameObject target, Hashtable args) {
        var tween = target.GetComponent<iTween>() ?? target.AddComponent<iTween>();
        tween.from = (float)args["from"];
        tween.to = (float)args["to"];
        tween.duration = (float)args["time"];
        tween.onupdate = (string)args["onupdate"];
        tween.elapsed = 0;
        tween.enabled = true;
    }

    void Update() {
        elapsed = Math.Min(elapsed + Time.deltaTime, duration);
        gameObject.SendMessage(onupdate, from + (to - from) * elapsed / duration);
        if (elapsed == duration) enabled = false;
    }
}
