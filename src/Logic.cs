using UnityEngine;

/// <summary>
/// The game's logic: init state, game over and the camp room
/// </summary>
public class Logic : TPSingleton<Logic> {
    #region IN SCENE REF
    public CampRoom CampRoom;
    #endregion

    #region FIELDS
    public bool GameIsOver;
    public Vector2 UIRootSize = new Vector2(1920, 1080);
    #endregion

    #region ACCESSORS
    public bool _IsInited { get; protected set; }
    #endregion

    #region ENGINE
    protected override void Start () {
        base.Start();
        _IsInited = true;
    }
    #endregion

    #region GENERAL FUNCTIONS
    /// <summary>
    /// Viewport (0..1) to NGUI's UI space, centred, of the UI root's size.
    /// </summary>
    public Vector2 ViewportToNGUISpace(Vector2 viewport) {
        return new Vector2((viewport.x - 0.5f) * UIRootSize.x, (viewport.y - 0.5f) * UIRootSize.y);
    }
    #endregion
}
