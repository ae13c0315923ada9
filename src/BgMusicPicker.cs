using UnityEngine;

/// <summary>
/// A playlist on the music AudioSource beside it: plays the clip asked for
/// </summary>
public class BgMusicPicker : MonoBehaviour {
    #region FIELDS
    public AudioClip[] Clips;
    protected int _current = -1;
    protected bool _playing;
    #endregion

    #region GENERAL FUNCTIONS
    /// <summary>
    /// -1 plays a random clip.
    /// </summary>
    public void Play(int index = -1) {
        _current = index == -1 ? Random.Range(0, Clips.Length) : index;
        _playing = true;

        AudioSource source = GetComponent<AudioSource>();
        source.clip = Clips[_current];
        source.Play();
    }

    public void PlayNext() {
        Play((_current + 1) % Clips.Length);
    }

    public void Stop() {
        _playing = false;
        GetComponent<AudioSource>().Stop();
    }
    #endregion
}
