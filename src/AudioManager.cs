using System;
using System.Collections.Generic;
using Framework;
using UnityEngine;

/// <summary>
/// Plays the game's sounds by name. GM holds it among its serialized managers and registers it at
/// Awake.
/// </summary>
[Serializable]
public class AudioManager : IManager
{
    [SerializeField] private List<AudioClip> clips = new List<AudioClip>();

    public void PlaySound(string p_name)
    {
        AudioClip clip = this.clips.Find(oneClip => oneClip.name == p_name);
        if (clip == null)
        {
            Debug.LogWarning($"[AudioManager] - No sound {p_name}");
            return;
        }
        AudioSource.PlayClipAtPoint(clip, Vector3.zero);
    }

    public void Dispose()
    {
    }
}
