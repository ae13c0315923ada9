/*
 * This is the base behaviour for camp entities and characters. It caches its transform in Awake
 * and gives subclasses overridable engine hooks. It keeps a registry of child components by type:
 * a caller registers a type once and later runs an action over each component found. Hovering
 * plays the sound manager's hover sound, and the flag callback shows or hides the object.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the scene's entities (camp entities, characters)
/// </summary>
public class Entity : MonoBehaviour {
    #region IN SCENE REF
    public SpriteRenderer OptionalRefSpriteRenderer;
    #endregion

    #region FIELDS
    protected Transform _transform;
    public Dictionary<string, RegisteredSubComponents> AllMySubComponents = new Dictionary<string, RegisteredSubComponents>();

    /// <summary>
    /// The sub-components of one type; __IterationIndex is the one DoToAllSubComponents is at.
    /// </summary>
    public class RegisteredSubComponents {
        public Component[] SubComponents;
        public int __IterationIndex;
    }
    #endregion

    #region DEBUG
    [System.Serializable] public class ExtendedDebug {
        public bool Logs;
    }
    [SerializeField] protected ExtendedDebug _extendedDebug = new ExtendedDebug();
    #endregion

    #region ACCESSORS
    public string _Name { get { return name; } }
    #endregion

    #region ENGINE
    /// <summary>
    /// A subclass that overrides Awake must call base.Awake, as CharacterEntity does, or _transform
    /// stays null.
    /// </summary>
    protected virtual void Awake () {
        _transform = transform;
    }
    protected virtual void Start () {
    }
    protected virtual void Update () {
        DebugInputs();
    }
    protected virtual void FixedUpdate () {
    }
    protected virtual void LateUpdate () {
    }
    protected virtual void OnEnable () {
    }
    protected virtual void OnDisable () {
    }
    #endregion

    #region SUB COMPONENTS
    public void RegisterSubComponents<T>() where T : Component {
        // The key is the lowercased type name, so same-named types from different namespaces share
        // one entry. The array is a snapshot that includes this object's own components and
        // inactive children. Components added later are missed until the type is registered again,
        // which replaces the entry.
        AllMySubComponents[typeof(T).Name.ToLower()] = new RegisteredSubComponents { SubComponents = GetComponentsInChildren<T>(true) };
    }

    public bool AreSubComponentsRegistered<T>() where T : Component {
        return AllMySubComponents.ContainsKey(typeof(T).Name.ToLower());
    }

    public void DoToAllSubComponents<T>(System.Action<T> action) where T : Component {
        // A type that was never registered makes the dictionary indexer throw
        // KeyNotFoundException.
        RegisteredSubComponents registered = AllMySubComponents[typeof(T).Name.ToLower()];

        // The index is stored on the registration, so the action can read how far iteration has
        // got. A nested call for the same type restarts it.
        for ( registered.__IterationIndex = 0; registered.__IterationIndex < registered.SubComponents.Length; ++registered.__IterationIndex )
            action((T)registered.SubComponents[registered.__IterationIndex]);
    }
    #endregion

    #region EVENTS
    public virtual void OnHover(bool isOver) {
        if ( isOver )
            SoundManager.Get().PlayEntityHoverSound();
    }

    /// <summary>
    /// Passing false deactivates the whole object, and the engine then sends OnDisable to its
    /// behaviours.
    /// </summary>
    public virtual void OnEntityFlagValueChanged(bool flagVal) {
        gameObject.SetActive(flagVal);
    }
    #endregion

    #region DEBUG
    protected virtual void DebugInputs() {
    }
    #endregion
}
