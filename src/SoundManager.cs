/// <summary>
/// Handles sound in the game (e.g UI sounds, music)
/// </summary>
public class SoundManager : TPSingleton<SoundManager> {
    #region IN SCENE REF
    /// <summary>
    /// The music source currently in use; SetMusic replaces it from MusicAudioSources, and the
    /// volume, play, stop and next calls act only on it.
    /// </summary>
    public UnityEngine.AudioSource MusicAudioSource;
    /// <summary>
    /// Music sources indexed by SetMusic's id; Awake makes each ignore the listener volume, so
    /// SfxVolume doesn't scale music.
    /// </summary>
    public UnityEngine.AudioSource[] MusicAudioSources;
    #endregion
    #region SFX
    /// <summary>
    /// Every sound reference below is optional: its Play method returns without sound when the
    /// reference is left unassigned.
    /// </summary>
    [UnityEngine.SerializeField] protected UIPlaySound _characterDragSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _characterDropSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _characterDropFailSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _characterDeadSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _entityHoverSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _eatFoodSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _popupSwipeSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _gaugeTickSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _dleGiveItemSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _dleFloatingTextSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _dleLevelUpSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _dleNewRoomSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _fightSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _fightHitSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _fightSignSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _skillcheckSuccessSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _skillcheckFailSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _skillcheckClickSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _skillcheckSwipeSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _camSwipeInSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _camSwipeOutSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _craftedEntityAppearSfx;
    [UnityEngine.SerializeField] protected UIPlaySound _getDrunkSfx;
    #endregion
    #region SETTINGS
    private float _sfxVolume = 1;
    private float _musicVolume = 1;
    /// <summary>
    /// Multiplier on the music volume, kept in 0..1 by its property; it can be set directly or
    /// faded over time by FadeMusicAttenuation.
    /// </summary>
    private float _musicAttenuation = 1;
    /// <summary>
    /// Fade length in seconds used when FadeMusicAttenuation is called with its default duration.
    /// </summary>
    public float MusicAttenuationDuration = 2;
    /// <summary>
    /// Fade state: a start time of -1 means no fade is running; source and target are the
    /// attenuation values the fade interpolates between.
    /// </summary>
    private float _fadeAttenuationDuration = 0, _fadeAttenuationStartTime = -1, _fadeAttenuationSource, _fadeAttenuationTarget;
    #endregion

    #region DEBUG
    [System.Serializable] public class SoundManagerDebug {
    }
    public SoundManagerDebug CustomDebug;
    #endregion

    #region ACCESSORS
    public float SfxVolume {
        get { return _sfxVolume; }
        set {
            // Setting AudioListener.volume changes the global listener volume, which every source
            // follows unless it ignores the listener volume.
            _sfxVolume = UnityEngine.Mathf.Clamp01(value);
            UnityEngine.PlayerPrefs.SetFloat("SFXVolume", _sfxVolume); // Saving value
            UnityEngine.AudioListener.volume = _sfxVolume;
        }
    }
    public float MusicVolume {
        get { return _musicVolume; }
        set { 
            // Saved like SfxVolume, but applied only to the current music source, multiplied by
            // the attenuation.
            _musicVolume = UnityEngine.Mathf.Clamp01(value);
            UnityEngine.PlayerPrefs.SetFloat("MusicVolume", _musicVolume); // Saving value
            UpdateMusicAudioSourceVolume();
        }
    }
    public float MusicAttenuation {
        get { return _musicAttenuation; }
        set {
            // Not saved to PlayerPrefs, unlike the two volumes.
            _musicAttenuation = UnityEngine.Mathf.Clamp01(value);
            UpdateMusicAudioSourceVolume();
        }
    }
    #endregion

    #region ENGINE
    protected override void Awake () {
        base.Awake();
        // Resets the no-fade marker so Update doesn't interpolate before any fade is requested.
        _fadeAttenuationStartTime = -1;

        // Deactivating listener volume for music sources
        for(int i=0 ; i<MusicAudioSources.Length ; i++ ) {
            if ( MusicAudioSources[i] != null )
                MusicAudioSources[i].ignoreListenerVolume = true;
        }

        // Retrieving saved volume values
        MusicVolume = UnityEngine.PlayerPrefs.GetFloat("MusicVolume", 0.7f);
        // When nothing has been saved, the defaults are 0.7 for music and 0.5 for effects; going
        // through the properties clamps, saves and applies them.
        SfxVolume = UnityEngine.PlayerPrefs.GetFloat("SFXVolume", 0.5f);

        // Title ?
        if ( TPSingleton<SaveManager>.Get(true) && TPSingleton<SaveManager>.Get()._IsLoadedGame == false ) {
            // A SaveManager is present and the game isn't loaded from a save: source index 2
            // becomes the music and entry 0 is requested; otherwise the current source plays.
            SetMusic(2);
            PlayMusic(0);
        }
        // Or not ?
        else {
            PlayMusic();
        }
    }
    protected override void Start () {
        base.Start();
    }
    protected override void Update () {
        base.Update();
        // Advances a running attenuation fade once per frame.
        UpdateFadeMusicAttenuation();
    }
    protected override void LateUpdate () {
        base.LateUpdate();
    }
    protected override void OnEnable () {
        base.OnEnable();
    }
    protected override void OnDisable () {
        base.OnDisable();
    }
    #endregion

    #region GENERAL FUNCTIONS
    /// <summary>
    /// The fade starts from the current attenuation, and a duration of -1 means
    /// MusicAttenuationDuration. A passed duration of 0, or a target equal to the current value,
    /// applies the target at once without fading.
    /// </summary>
    public void FadeMusicAttenuation(float targetAttenuation, float duration = -1) {
        _fadeAttenuationSource = MusicAttenuation;
        _fadeAttenuationTarget = targetAttenuation;
        _fadeAttenuationDuration = duration == -1 ? MusicAttenuationDuration : duration;

        // Same value or 0 duration? Abort.
        if ( _fadeAttenuationTarget == _fadeAttenuationSource || duration == 0 ) {
            EndFadeMusicAttenuation();
            return;
        }

        // Let's go!
        _fadeAttenuationStartTime = UnityEngine.Time.time;

    }

    public void EndFadeMusicAttenuation() {
        // Stops the fade and jumps to the target; calling it mid-fade cuts the fade short.
        _fadeAttenuationStartTime = -1;
        MusicAttenuation = _fadeAttenuationTarget;
    }

    /// <summary>
    /// Example: fading from 1 to 0.2 over 2 s, after 0.5 s the Lerp factor is 0.25 and the
    /// attenuation is 0.8; from 2 s on the target is set exactly and the fade stops.
    /// </summary>
    private void UpdateFadeMusicAttenuation() {
        // Not fading? Abort
        if ( _fadeAttenuationStartTime == -1 )
            return;

        // Fade finished?
        if ( UnityEngine.Time.time >= _fadeAttenuationStartTime + _fadeAttenuationDuration ) {
            EndFadeMusicAttenuation();
            return;
        }

        // Fading...
        MusicAttenuation = UnityEngine.Mathf.Lerp(_fadeAttenuationSource, _fadeAttenuationTarget, (UnityEngine.Time.time - _fadeAttenuationStartTime) / _fadeAttenuationDuration);

    }

    /// <summary>
    /// Invalid ids and unassigned entries leave the current music untouched. Otherwise the old
    /// source is stopped before the switch, and the new one gets its volume before it plays.
    /// </summary>
    public void SetMusic(int id) {

        // Incorrect id? Abort

        if ( id < 0 || id >= MusicAudioSources.Length )
            return;

        UnityEngine.AudioSource music = MusicAudioSources[id];

        // Source non-assigned? Abort
        if ( music == null )
            return;

        StopMusic();
        MusicAudioSource = music;
        UpdateMusicAudioSourceVolume();
        PlayMusic();
    }

    public void StopMusic() {
        if ( MusicAudioSource != null ) {
            // Playlist components come first: BgMusicRotation, then BgMusicPicker; only a plain
            // AudioSource is stopped directly.
            BgMusicRotation rot = MusicAudioSource.GetComponent<BgMusicRotation>();
            BgMusicPicker picker = MusicAudioSource.GetComponent<BgMusicPicker>();

            // Playlist?
            if ( rot != null )
                rot.Stop();
            else if ( picker != null )
                picker.Stop();
            // Not a playlist
            else
                MusicAudioSource.Stop();
        }
    }

    /// <summary>
    /// index is forwarded only to a BgMusicPicker; a BgMusicRotation plays a random track and a
    /// plain source ignores the index.
    /// </summary>
    public void PlayMusic(int index = -1) {
        if ( MusicAudioSource != null ) {
            BgMusicRotation rot = MusicAudioSource.GetComponent<BgMusicRotation>();
            BgMusicPicker picker = MusicAudioSource.GetComponent<BgMusicPicker>();

            // Playlist?
            if ( rot != null )
                rot.PlayRandom();
            else if ( picker != null ) {
                picker.Play(index);
            }
            // Not a playlist
            else
                MusicAudioSource.Play();
        }
    }

    /// <summary>
    /// Only playlist sources can advance; a plain AudioSource, or no source at all, is left as it
    /// is.
    /// </summary>
    public void NextMusic() {
        if ( MusicAudioSource != null ) {
            BgMusicRotation rot = MusicAudioSource.GetComponent<BgMusicRotation>();

            // Playlist?
            if ( rot != null ) {
                rot.PlayNext();
                return;
            }

            BgMusicPicker picker = MusicAudioSource.GetComponent<BgMusicPicker>();

            // Playlist?
            if ( picker != null ) {
                picker.PlayNext();
                return;
            }
        }
    }

    private void UpdateMusicAudioSourceVolume() {
        // Example: MusicVolume 0.7 with attenuation 0.5 gives the source a volume of 0.35.
        if ( MusicAudioSource != null )
            MusicAudioSource.volume = _musicVolume * MusicAttenuation;
    }
    #endregion

    #region SFX
    public void PlayDragSound() {
        if ( _characterDragSfx == null )
            return;
    
        _characterDragSfx.Play();
    }

    public void PlayDropSound() {
        if ( _characterDropSfx == null )
            return;
    
        _characterDropSfx.Play();
    }

    public void PlayDropFailSound() {
        if ( _characterDropFailSfx == null )
            return;
    
        _characterDropFailSfx.Play();
    }

    public void PlayCharacterDeadSound() {
        if ( _characterDeadSfx == null )
            return;
    
        _characterDeadSfx.Play();
    }

    public void PlayEntityHoverSound() {
        if ( _entityHoverSfx == null )
            return;
    
        _entityHoverSfx.Play();
    }

    public void PlayEatFoodSound() {
        if ( _eatFoodSfx == null )
            return;
    
        _eatFoodSfx.Play();
    }

    public void PlayPopupSwipeSound() {
        if ( _popupSwipeSfx == null )
            return;
    
        _popupSwipeSfx.Play();
    }

    public void PlayDLEGiveItemSound() {
        if ( _dleGiveItemSfx == null )
            return;
    
        _dleGiveItemSfx.Play();
    }

    public void PlayDLEFloatingTextSound() {
        if ( _dleFloatingTextSfx == null )
            return;
    
        _dleFloatingTextSfx.Play();
    }

    public void PlayDLELevelUpSound() {
        if ( _dleLevelUpSfx == null )
            return;
    
        _dleLevelUpSfx.Play();
    }

    public void PlayDLENewRoomSound() {
        if ( _dleNewRoomSfx == null )
            return;
    
        _dleNewRoomSfx.Play();
    }

    public void PlayFightSound() {
        if ( _fightSfx == null )
            return;
    
        _fightSfx.Play();
    }

    public void PlayFightHitSound() {
        if ( _fightHitSfx == null )
            return;
    
        _fightHitSfx.Play();
    }

    public void PlayFightSignSound() {
        if ( _fightSignSfx == null )
            return;
    
        _fightSignSfx.Play();
    }

    public void PlaySkillcheckSuccessSound() {
        if ( _skillcheckSuccessSfx == null )
            return;
    
        _skillcheckSuccessSfx.Play();
    }

    public void PlaySkillcheckFailSound() {
        if ( _skillcheckFailSfx == null )
            return;
    
        _skillcheckFailSfx.Play();
    }

    public void PlaySkillcheckClickSound() {
        if ( _skillcheckClickSfx == null )
            return;
    
        _skillcheckClickSfx.Play();
    }

    public void PlaySkillcheckSwipeSound() {
        if ( _skillcheckSwipeSfx == null )
            return;
    
        _skillcheckSwipeSfx.Play();
    }

    public void PlayCamSwipeInSound() {
        if ( _camSwipeInSfx == null )
            return;
    
        _camSwipeInSfx.Play();
    }

    public void PlayCamSwipeOutSound() {
        if ( _camSwipeOutSfx == null )
            return;
    
        _camSwipeOutSfx.Play();
    }

    /// <summary>
    /// Called by CampEntity when a fade-in starts.
    /// </summary>
    public void PlayCraftedEntityAppearSfxSound() {
        if ( _craftedEntityAppearSfx == null )
            return;
    
        _craftedEntityAppearSfx.Play();
    }

    public void PlayGaugeTickSound() {
        if ( _gaugeTickSfx == null )
            return;
    
        _gaugeTickSfx.Play();
    }

    public void PlayGetDrunkSound() {
        if ( _getDrunkSfx == null )
            return;
    
        _getDrunkSfx.Play();
    }
    #endregion

    #region DEBUG
    protected override void DebugInputs () {
        base.DebugInputs();
    }
    #endregion
}
