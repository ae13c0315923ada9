/// <summary>
/// Saves and loads the game
/// </summary>
public class SaveManager : TPSingleton<SaveManager> {
    #region ACCESSORS
    public bool _IsLoadedGame { get; set; }
    #endregion
}
