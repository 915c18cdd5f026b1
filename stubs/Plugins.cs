// Stand-ins for the plug-ins the game's scripts call: the object pool's GameObject extensions
// (outside code, a small working replacement), MasterAudio (a sound device: plays nothing) and
// AdMediation (an ad service: shows nothing, and a rewarded ad counts as watched).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
    static readonly Dictionary<GameObject, Stack<GameObject>> recycled = new Dictionary<GameObject, Stack<GameObject>>();
    static readonly Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

    /// <summary>Reuses a recycled copy of the prefab, or instantiates one, and activates it.</summary>
    public static GameObject Spawn(this GameObject prefab)
    {
        GameObject obj = null;
        if (recycled.TryGetValue(prefab, out var stack))
            while (stack.Count > 0 && obj == null) obj = stack.Pop();
        if (obj == null)
        {
            obj = UnityEngine.Object.Instantiate(prefab);
            prefabOf[obj] = prefab;
        }
        obj.SetActive(true);
        return obj;
    }

    /// <summary>Deactivates a spawned copy and keeps it for the next Spawn of its prefab.</summary>
    public static void Recycle(this GameObject obj)
    {
        if (!prefabOf.TryGetValue(obj, out var prefab)) { UnityEngine.Object.Destroy(obj); return; }
        obj.SetActive(false);
        if (!recycled.TryGetValue(prefab, out var stack)) recycled[prefab] = stack = new Stack<GameObject>();
        stack.Push(obj);
    }

    internal static void Clear()
    {
        recycled.Clear();
        prefabOf.Clear();
    }
}

public static class AdMediation
{
    public static void ShowInterstitial() { }

    public static void ShowReward(Action<bool> onFinished) { onFinished(true); }
}

namespace DarkTonic.MasterAudio
{
    public static class MasterAudio
    {
        /// <summary>The name of the last sound asked for.</summary>
        public static string LastSound { get; private set; }

        public static void PlaySound(string soundName, float volume = 1f, float? pitch = null, float delay = 0f,
            string variationName = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
        {
            LastSound = soundName;
        }
    }
}
