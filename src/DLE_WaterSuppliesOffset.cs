/// <summary>
/// Dynamic log entry of a change of the water supplies
/// </summary>
public class DLE_WaterSuppliesOffset {
    public CharacterEntity Character;
    public int Offset;

    /// <summary>
    /// A null character means the whole camp.
    /// </summary>
    public DLE_WaterSuppliesOffset(CharacterEntity character, int offset) {
        Character = character;
        Offset = offset;
    }
}
