using UnityEngine;

/// <summary>
/// A playlist on the music AudioSource beside it that moves on to the next clip when one ends
/// </summary>
public class BgMusicRotation : BgMusicPicker {
    #region ENGINE
    protected virtual void Update () {
        if ( _playing && !GetComponent<AudioSource>().isPlaying )
            PlayNext();
    }
    #endregion

    #region GENERAL FUNCTIONS
    public void PlayRandom() {
        Play();
    }
    #endregion
}
