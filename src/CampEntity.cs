/*
 * Controls one camp object whose slots hold assigned characters, and runs its camp action for
 * them. Awake links each slot back to this entity, fetches the CampEntityAction component and
 * binds a HUD info panel found by this GameObject's name. For the fade-in, OnDisable (before Logic
 * has finished init) saves and zeroes each sprite's alpha. Appear then starts a HOTween on
 * FadeInPercentage01 and rescales the saved alphas every frame until OnFadeInFinished.
 * GoToAndExecuteAction runs the camera scroll with a blur focus, then the action with the assigned
 * characters, then a final blur call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Manages one camp entity
/// </summary>
public class CampEntity : Entity {
    /// <summary>
    /// Scene path of the HUD object whose children are per-entity info panels; Awake looks for the
    /// child with exactly this GameObject's name.
    /// </summary>
    private const string __HUD_CAMP_ENTITIES_TRANSFORM = "CampEntitiesInfo/CampEntities";

    #region IN SCENE REF
    /// <summary>
    /// Null entries are allowed and every loop over this list skips them; Awake sets each non-null
    /// slot's OwnerEntity to this entity.
    /// </summary>
    public List<CampEntitySlot> Slots;
    #endregion

    #region FIELDS
    /// <summary>
    /// Added in NGUI space to the projected sprite top in GetHudInfoPosition; the default raises
    /// the panel by 10.
    /// </summary>
    [SerializeField] protected Vector2 _hudInfoDisplayOffset = new Vector2(0,10);

    protected Holoville.HOTween.Tweener _fadeInTweener;
    /// <summary>
    /// One saved alpha per registered SpriteRenderer, written by PrepareForFadeIn and read by
    /// SetAlphaToCurrentPercentage at the same iteration index; allocated in Awake only when
    /// FadeInOnEnable is set.
    /// </summary>
    protected float[] _alphaBckup;
    /// <summary>
    /// Cleared by StartFadeIn and set by OnFadeInFinished; the Appear loop runs until it becomes
    /// true.
    /// </summary>
    protected bool _fadeInFinished;
    public bool FadeInOnEnable;
    protected AutoRefreshingHud_CampEntity _hudInfo;
    #endregion

    #region DEBUG
    [System.Serializable] public class CampEntityDebug {
    }
    #endregion

    #region ACCESSORS
    public CampEntityAction _Action { get; protected set; }
    public bool NeedToRemoveCampAction { get; set; }
    public bool WaitingToAppear { get; set; }
    public float FadeInPercentage01 { get; set; }
    #endregion

    #region ENGINE
    protected override void Awake () {
        base.Awake();

        // Backup
        if ( FadeInOnEnable && !AreSubComponentsRegistered<SpriteRenderer>() ) {
            RegisterSubComponents<SpriteRenderer>();
            _alphaBckup = new float[AllMySubComponents["spriterenderer"].SubComponents.Length];
        }

        WaitingToAppear = false;

        _Action = GetComponent<CampEntityAction>();
        #region DEBUG
        if ( _Action == null && _extendedDebug.Logs )
            TPDebug.LogError("CampEntityAction not found! It can't work that way...", this);
        #endregion

        for ( int i = 0; i < Slots.Count; ++i ) {
            if ( Slots[i] == null )
                continue;

            Slots[i].OwnerEntity = this;
        }

        GameObject hudInfoSlots = GameObject.Find(__HUD_CAMP_ENTITIES_TRANSFORM);
        if ( hudInfoSlots != null ) {
            // When the HUD root is absent, no warning is logged and _hudInfo stays null, which
            // every HUD method below checks before use.
            Transform hudEntityInfo = hudInfoSlots.transform.FindChild(name);
            if ( hudEntityInfo != null ) {
                _hudInfo = hudEntityInfo.gameObject.GetComponent<AutoRefreshingHud_CampEntity>();
                _hudInfo.Target = this;
                // Both the refresh component and its FollowEntity are given this entity as their
                // target.
                _hudInfo.GetComponent<FollowEntity>().Target = this;
            }
            else {
                TPDebug.LogWarning(string.Format("CampEntity {0} couldn't find its hud_info", name));
            }
        }
    }
    
    protected override void Start () {
        base.Start();
    }
    
    protected override void Update () {
        base.Update();
    }

    protected override void FixedUpdate () {
        base.FixedUpdate();
    }

    protected override void LateUpdate () {
        base.LateUpdate();
    }

    protected override void OnEnable () {
        base.OnEnable();
    }

    protected override void OnDisable () {
        base.OnDisable();

        // Runs only while Logic exists and hasn't finished initialising: each renderer's alpha is
        // saved and zeroed, so the entity stays invisible until a later Appear call.
        if ( FadeInOnEnable && TPSingleton<Logic>.Get(true) != null && !TPSingleton<Logic>.Get()._IsInited ) {
            DoToAllSubComponents<SpriteRenderer>(PrepareForFadeIn);
        }
    }

    /// <summary>
    /// Coroutine: with true it starts the tween and rescales all renderer alphas from
    /// FadeInPercentage01 each frame until OnFadeInFinished ends the loop; with false it does
    /// nothing.
    /// </summary>
    public IEnumerator Appear(bool appear) {

        if ( appear ) {
            StartFadeIn();

            while( !_fadeInFinished ) {

                DoToAllSubComponents<SpriteRenderer>(SetAlphaToCurrentPercentage);

                yield return null;
            }
        }
    }
    #endregion

    
    #region FADE IN
    protected void StartFadeIn() {
        WaitingToAppear = false;

        // Position and values init
        FadeInPercentage01 = 0f;
        _fadeInFinished = false;


        // A fade that is still running is completed before a new tweener replaces the reference.
        if ( _fadeInTweener != null )
            _fadeInTweener.Complete();


        // The value tweens to 1.5 over 1 second, so it passes 1 at about 0.67 s. The alphas stop at
        // their stored values and OnFadeInFinished then sets it back to 1.
        _fadeInTweener = HOTween.To(
            this,
            1,
            new TweenParms()
            .Id(_Name + " FadeIn")
            .Prop("FadeInPercentage01", 1.5f)
            .AutoKill(true)
            .OnComplete(OnFadeInFinished));
        
            SoundManager.Get().PlayCraftedEntityAppearSfxSound();
    }

    public void PrepareForFadeIn(SpriteRenderer r) {

        // Don't touch
        if ( r.tag == "DontFade" )
            return;

        // Saves the original alpha at this renderer's position in the registered list; renderers
        // tagged DontFade keep their alpha and get no saved value.
        _alphaBckup[AllMySubComponents["spriterenderer"].__IterationIndex] = r.color.a;
        r.color = new Color(r.color.r,r.color.g,r.color.b,0);
    }

    protected void SetAlphaToCurrentPercentage(SpriteRenderer r) {

        // Don't touch
        if ( r.tag == "DontFade" )
            return;

        // Example: saved alpha 0.8 with FadeInPercentage01 at 0.5 gives 0.4; once the tween passes
        // 1, the clamp holds the alpha at 0.8.
        r.color = new Color(r.color.r,r.color.g,r.color.b,_alphaBckup[AllMySubComponents["spriterenderer"].__IterationIndex] * Mathf.Clamp01(FadeInPercentage01));
    }
    #endregion
    #region CAMP ACTION

    /// <summary>
    /// Waits only for the camera scroll to this entity's x, then for the action, then for the final
    /// blur call. Stops at once, logging an error if logs are enabled, when there is no action
    /// component.
    /// </summary>
    public IEnumerator GoToAndExecuteAction (float duration) {

        // Action assigned?
        if ( _Action == null ) {

            #region DEBUG
            if ( _extendedDebug.Logs )
                TPDebug.LogError("No action for this CampEntity. Aborting...", this);
            #endregion

            yield break;
        }

        #region DEBUG
        if ( _extendedDebug.Logs )
            TPDebug.Log("Waiting for camera travelling.", this);
        #endregion
        
        // Not yielded: the focus runs alongside the scroll and uses the same duration.
        StartCoroutine(AnimatedEntityfocus(duration, 0.5f));
        yield return StartCoroutine(TPSingleton<ParallaxScrollingCam>.Get().AutoScrollTo(_transform.position.x, duration));
        
        #region DEBUG
        if ( _extendedDebug.Logs )
            TPDebug.Log("Executing action", this);
        #endregion


        // Execute action
        yield return StartCoroutine(ExecuteAction());

        // Defocus
        yield return StartCoroutine(TPSingleton<EntityHighligther>.Get().AnimatedBlur());
    }



    /// <summary>
    /// The transition is clamped to at most half the total so the middle wait can't go negative.
    /// Example: total 2 and transition 0.5 give 0.5 s blur, 1 s wait, 0.5 s focus on this entity;
    /// total 0.6 clamps the transition to 0.3 and the wait to 0.
    /// </summary>
    public IEnumerator AnimatedEntityfocus (float totalDuration, float blurTransitionDuration) {

        // Saturation & blur
        blurTransitionDuration = Mathf.Clamp(blurTransitionDuration, 0, 0.5f * totalDuration);

        yield return StartCoroutine(TPSingleton<EntityHighligther>.Get().AnimatedBlur(null, blurTransitionDuration));

        yield return new WaitForSeconds(totalDuration - 2 * blurTransitionDuration);

        yield return StartCoroutine(TPSingleton<EntityHighligther>.Get().AnimatedBlur(this, blurTransitionDuration));

    }
    #endregion

    #region HUD INFO
    // Display HUD info
    public void DisplayHudInfo(bool display = true) {

        if ( _hudInfo == null )
            return;

        // The panel is hidden first and shown again only when asked and a slot holds a character,
        // so an empty camp never shows it.
        _hudInfo.gameObject.SetActive(false);

        if ( display && _HasAssignedCharacters ) {
            _hudInfo.gameObject.SetActive(true);
        }
    }

    // Force slots activation (used when dragging a character)
    public void ForceHUDSlotsActivation(bool active) {
        if ( _hudInfo != null )
            _hudInfo.ForceHUDSlotsActivation(active);
    }
    public void ForceHUDSlotsDraggedCharInfoRefresh() {
        if ( _hudInfo != null )
            _hudInfo.ForceHUDSlotsDraggedCharInfoRefresh();
    }
    #endregion

    #region ACCESSORS
    public Vector2 GetHudInfoPosition() {
        // Raises the sprite position by its height times (1 - pivot y): a height of 4 with pivot y
        // 0.5 adds 2. The main camera then projects the point to viewport coordinates.
        Vector2 vec = Camera.main.WorldToViewportPoint(OptionalRefSpriteRenderer.transform.position + new Vector3(0, OptionalRefSpriteRenderer.bounds.size.y * (1.0f - TPHelpers.GetSpritePivot(OptionalRefSpriteRenderer.sprite).y), 0));

        return (TPSingleton<Logic>.Get().ViewportToNGUISpace(vec) + _hudInfoDisplayOffset);
    }

    public List<CharacterEntity> _AssignedCharacters {
        get {
            // Builds a new list on every read, in slot order, with only the characters of non-null
            // slots; it is empty when none are assigned.
            List<CharacterEntity> list = new List<CharacterEntity>();

            for ( int i = 0; i < Slots.Count; ++i ) {
                if ( Slots[i] != null && Slots[i].AssignedCharacter != null )
                    list.Add(Slots[i].AssignedCharacter);
            }

            return list;
        }
    }

    public bool _HasAssignedCharacters {
        get {
            for ( int i = 0; i < Slots.Count; ++i ) {
                if ( Slots[i] != null && Slots[i].AssignedCharacter != null )
                    return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Virtual so subclasses can decide; here it is true as soon as any non-null slot has a
    /// character.
    /// </summary>
    public virtual bool _NeedsToExecuteAction {
        get {
            for ( int i = 0; i < Slots.Count; ++i ) {
                if ( Slots[i] == null )
                    continue;

                if ( Slots[i].AssignedCharacter != null )
                    return true;
            }

            return false;
        }
    }
    #endregion
    #region GENERAL_FUNCTIONS
    public void EnableSlots(bool enable) {
        for ( int i = 0; i < Slots.Count; ++i ) {
            if ( Slots[i] == null )
                continue;

            Slots[i].Enable(enable);
            // Disabling a slot hands its character to the camp room's
            // PlaceCharacterInFirstDefaultSlotAvailable.
            if ( !enable && Slots[i].AssignedCharacter != null )
                TPSingleton<Logic>.Get().CampRoom.PlaceCharacterInFirstDefaultSlotAvailable(Slots[i].AssignedCharacter);
        }
    }



    public void EnableSlotsArrows(bool enable) {
        for ( int i = 0; i < Slots.Count; ++i ) {
            if ( Slots[i] == null )
                continue;

            Slots[i].DisplayArrow(enable);
        }
    }

    public virtual IEnumerator ExecuteAction() {
        yield return StartCoroutine(_Action.Execute(_AssignedCharacters));
    }

    /// <summary>
    /// Defaults to this entity's own action. It destroys that component, disables every slot
    /// (handing back their characters) and clears NeedToRemoveCampAction.
    /// </summary>
    public void RemoveCampAction(CampEntityAction action = null) {

        if ( action == null ) {
            action = _Action;
        }

        #region DEBUG
        if ( _extendedDebug.Logs )
            TPDebug.Log(string.Format("Removing CampAction \"{0}\" (type {1})", action.Name, action.GetType()), this);
        #endregion
        Destroy(action);
        EnableSlots(false);

        NeedToRemoveCampAction = false;
    }

    public virtual Vector2 GetActionEstimatedResults(int listElemIndex = 0, List<CharacterEntity> overrideTargets = null) {

        if ( _Action == null )
            return TPHelpers.__VECTOR2_ERROR;

        // overrideTargets lets a caller estimate for another set of characters; otherwise the
        // assigned ones are used.
        return _Action.GetEstimatedResults(overrideTargets == null ? _AssignedCharacters : overrideTargets, listElemIndex);
    }

    public virtual float GetActionPower() {

        // With no action, the result is int.MaxValue converted to float.
        if ( _Action == null )
            return int.MaxValue;

        return _Action.GetActionPower(_AssignedCharacters);
    }

    /// <summary>
    /// The localization key is built from the GameObject name.
    /// </summary>
    public virtual string _ActionName { get { return Localization.Get("CampEntity_Action_Name_"+name); } }
    public int _ActionNbUses { get { return _Action.NbUses; } }

    public float _AverageOpinion { get { return CharacterEntity.GetTotalRelationshipScore( _AssignedCharacters ); } }

    public override void OnHover(bool isOver) {
        base.OnHover(isOver);
        // Hovering hides the info panel; leaving shows it again if characters are assigned.
        DisplayHudInfo(!isOver);
    }
    #endregion

    #region EVENTS
    /// <summary>
    /// The flag is ignored until Logic has finished init; after that, a true value marks the entity
    /// as waiting to appear, and StartFadeIn clears it.
    /// </summary>
    public override void OnEntityFlagValueChanged(bool flagVal) {
        base.OnEntityFlagValueChanged(flagVal);

        // Don't do anything during init
        if ( !TPSingleton<Logic>.Get()._IsInited )
            return;

        if ( flagVal ) {
            WaitingToAppear = true;
        }
    }

    public void OnFadeInFinished () {
        // Forcing 1 makes every faded renderer land exactly on its saved alpha. Clearing
        // FadeInOnEnable afterwards stops a later OnDisable from zeroing the alphas again.
        FadeInPercentage01 = 1;
        DoToAllSubComponents<SpriteRenderer>(SetAlphaToCurrentPercentage);

        _fadeInFinished = true;
        FadeInOnEnable = false;
    }

    public virtual void OnCharacterAssigned(CharacterEntity character) {
        // DisplayHudInfo still requires at least one assigned character before it shows the panel.
        DisplayHudInfo(true);
    }
    #endregion

    #region DEBUG
    protected override void DebugInputs() {
        base.DebugInputs();
    }
    #endregion
}
