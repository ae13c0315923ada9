/*
 * A character keeps its opinion of other characters and the slot it stands in. A static list,
 * filled in Awake, counts the characters still alive. GetTotalRelationshipScore adds up the listed
 * characters' opinions of one another.
 */
using System.Collections.Generic;

/// <summary>
/// One character of the camp
/// </summary>
public class CharacterEntity : Entity {
    private static List<CharacterEntity> __characters = new List<CharacterEntity>();

    #region FIELDS
    public Dictionary<CharacterEntity, float> Opinions = new Dictionary<CharacterEntity, float>();
    public CampEntitySlot Slot;
    #endregion

    #region ACCESSORS
    public static int __NbCharactersAlive {
        get {
            // A destroyed character compares equal to null through the engine's Object equality,
            // so it is pruned each time the count is read.
            __characters.RemoveAll(c => c == null);
            return __characters.Count;
        }
    }
    #endregion

    #region ENGINE
    protected override void Awake () {
        base.Awake();
        __characters.Add(this);
    }
    #endregion

    #region GENERAL FUNCTIONS
    /// <summary>
    /// Sum of each listed character's opinion of each other listed one.
    /// </summary>
    public static float GetTotalRelationshipScore(List<CharacterEntity> characters) {
        float score = 0;
        foreach ( CharacterEntity character in characters ) {
            foreach ( CharacterEntity other in characters ) {
                float opinion;
                // Opinions of oneself are skipped, and a missing entry adds nothing. For example,
                // Ann thinking 3 of Bob and Bob thinking -1 of Ann gives 2.
                if ( other != character && character.Opinions.TryGetValue(other, out opinion) )
                    score += opinion;
            }
        }
        return score;
    }
    #endregion
}
