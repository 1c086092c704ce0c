using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Cooldowns between ads, by key.
/// </summary>
public class AdsTimeManager
{
    private Dictionary<string, float> timers = new Dictionary<string, float>();

    public void SetTimer(string key)
    {
        timers[key] = Time.time;
    }

    // True when key has no timer or at least cd seconds have passed since it was set.
    public bool CdOver(string key, float cd)
    {
        float setAt;
        return !timers.TryGetValue(key, out setAt) || Time.time - setAt >= cd;
    }
}
