/*
 * Checks the sound manager. It covers clamped volumes read back by a new scene, attenuation fades,
 * the start music chosen from the save manager's loaded flag, play, stop and next commands over
 * the music sources, and hover sounds.
 */
using UnityEngine;
using Xunit;

public class SoundTests : SceneTest {
    [Fact]
    public void VolumesAreClampedSavedAndReadBackByTheNextAwake () {
        Start();
        // 1.5 is clamped to 1, and the listener volume stays at 1.
        _scene.Sound.SfxVolume = 1.5f;
        _scene.Sound.MusicVolume = 0.4f;
        Assert.Equal(1, AudioListener.volume);

        // Disposing and building a new scene checks that the values set above are read back on the
        // next Awake.
        Dispose();
        _scene = new CampScene();
        Start();
        Assert.Equal(1, _scene.Sound.SfxVolume);
        Assert.Equal(0.4f, _scene.Sound.MusicVolume);
        Assert.True(_scene.Sound.MusicAudioSources[0].ignoreListenerVolume);
        _scene.Sound.MusicAttenuation = 0.5f;
        // Music sources ignore the listener volume and play at music volume times attenuation: 0.4
        // × 0.5 = 0.2.
        Assert.Equal(0.2f, _scene.Sound.MusicAudioSource.volume);
    }

    [Fact]
    public void TheAttenuationFadesOverFramesToItsTarget () {
        Start();
        // Fading to 0.2 over one second: at 0.5 seconds the attenuation is between 0.3 and 0.9,
        // and after 1.1 seconds it is exactly 0.2.
        _scene.Sound.FadeMusicAttenuation(0.2f, 1);
        Play(0.5f);
        Assert.InRange(_scene.Sound.MusicAttenuation, 0.3f, 0.9f);
        Play(0.6f);
        Assert.Equal(0.2f, _scene.Sound.MusicAttenuation);
        Assert.Equal(_scene.Sound.MusicVolume * 0.2f, _scene.Sound.MusicAudioSource.volume);

        // A zero duration sets the value at once; the one-argument fade is still in progress after
        // a second, and EndFadeMusicAttenuation jumps it to its target of 0.
        _scene.Sound.FadeMusicAttenuation(1, 0);
        Assert.Equal(1, _scene.Sound.MusicAttenuation);
        _scene.Sound.FadeMusicAttenuation(0);
        Play(1);
        Assert.InRange(_scene.Sound.MusicAttenuation, 0.3f, 0.7f);
        _scene.Sound.EndFadeMusicAttenuation();
        Assert.Equal(0, _scene.Sound.MusicAttenuation);
    }

    [Theory]
    [InlineData(false, "Title")]
    [InlineData(true, "Camp")]
    [InlineData(null, "Camp")]
    public void AwakePlaysTheTitleMusicUnlessAGameIsLoaded (bool? loaded, string clip) {
        // A null flag destroys the save manager, which plays the same clip as a loaded game.
        if ( loaded == null )
            Object.Destroy(_scene.SaveManager);
        else
            _scene.SaveManager._IsLoadedGame = loaded.Value;
        Start();
        Assert.Equal(clip, _scene.Sound.MusicAudioSource.clip.name);
        Assert.True(_scene.Sound.MusicAudioSource.isPlaying);
    }

    [Fact]
    public void MusicCommandsWorkOnAPlainSourceARotationAndAPicker () {
        _scene.SaveManager._IsLoadedGame = true;
        Start();
        AudioSource[] sources = _scene.Sound.MusicAudioSources;
        _scene.Sound.StopMusic();
        Assert.False(sources[0].isPlaying);
        _scene.Sound.PlayMusic();
        Assert.True(sources[0].isPlaying);

        // Source 1 rotates clips: NextMusic changes the clip, and after 61 seconds the first clip
        // is back and playing.
        _scene.Sound.SetMusic(1);
        Assert.False(sources[0].isPlaying);
        string first = sources[1].clip.name;
        _scene.Sound.NextMusic();
        Assert.NotEqual(first, sources[1].clip.name);
        Play(61);
        Assert.Equal(first, sources[1].clip.name);
        Assert.True(sources[1].isPlaying);

        _scene.Sound.SetMusic(2);
        Assert.False(sources[1].isPlaying);
        // On source 2, index 1 plays Credits and NextMusic moves to Title.
        _scene.Sound.PlayMusic(1);
        Assert.Equal("Credits", sources[2].clip.name);
        _scene.Sound.NextMusic();
        Assert.Equal("Title", sources[2].clip.name);
        _scene.Sound.StopMusic();
        Assert.False(sources[2].isPlaying);

        _scene.Sound.SetMusic(3);
        sources[0] = null;
        // Selecting index 3, nulling entry 0 and selecting 0 leaves source 2 as the current
        // source.
        _scene.Sound.SetMusic(0);
        Assert.Same(sources[2], _scene.Sound.MusicAudioSource);
    }

    [Fact]
    public void HoveringAnEntityPlaysItsSoundAndAnEmptySlotDoesNothing () {
        Start();
        _scene.Well.OnHover(false);
        // Unhovering yields no playable HoverSfx, while hovering plays it; the drag sound call
        // only has to run without throwing.
        Assert.Null(Sfx("HoverSfx"));
        _scene.Well.OnHover(true);
        Assert.True(Sfx("HoverSfx").isPlaying);
        _scene.Sound.PlayDragSound();
    }
}
