/*
 * Each singleton type keeps one static instance, set in Awake, so the last instance awakened wins.
 * Get returns it and logs an error when there is none, unless canBeNull is set. A destroyed
 * instance compares equal to null and counts as none. Subclasses that override Awake must call
 * base.Awake.
 */
using UnityEngine;

/// <summary>
/// Base of the scene's singletons: the one instance registers itself in Awake
/// </summary>
public class TPSingleton<T> : MonoBehaviour where T : TPSingleton<T> {
    private static T _instance;

    #region ACCESSORS
    public static T Get(bool canBeNull = false) {
        if ( _instance == null && !canBeNull )
            TPDebug.LogError(string.Format("No {0} in the scene!", typeof(T).Name));

        return _instance;
    }
    #endregion

    #region ENGINE
    protected virtual void Awake () {
        _instance = (T)this;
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

    #region DEBUG
    protected virtual void DebugInputs () {
    }
    #endregion
}
