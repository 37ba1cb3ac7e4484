/*
 * Plays its serialized FMOD event once, at this object's position when is3D is set or flat
 * otherwise, and stops it by id.
 */
using UnityEngine;
using Undying.Sound;

public class PlayFMOD : MonoBehaviour
{
    [SerializeField]
    string eventId;
    [SerializeField]
    bool is3D;

    public void Play()
    {
        if (is3D)
            SoundPlayer.PlayOneShot(eventId, transform.position);
        else
            SoundPlayer.PlayOneShot2D(eventId);
    }

    public void Stop()
    {
        SoundPlayer.StopInstance(eventId);
    }
}
