/*
 * Plays an audio clip once at a world position through a temporary object that deletes itself
 * afterwards.
 */
using System;
using UnityEngine;

public static class Utility
{
    public static void playclip(this GameObject g,AudioClip c, Vector3 pos, float pitch=1,float spatialblend = 0.5f)
    {
        if(!c)
        {
            return;
        }
        GameObject go = new GameObject("One Shoot");
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = c;
        source.pitch = pitch;
        source.minDistance = 1f;
        source.maxDistance = 200f;
        go.transform.position = pos;
        source.spatialBlend = spatialblend;
        source.Play();
        // Pitch scales playback speed, so a 2-second clip at pitch 2 finishes and is destroyed
        // after 1 second.
        UnityEngine.Object.Destroy(go, c.length / pitch);
    }
}
