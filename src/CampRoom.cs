/*
 * This puts a character into the first default slot, in list order, whose object is active and
 * which is empty. Assigning it there empties the character's previous slot. If no slot qualifies,
 * it only logs a warning and the character stays where it was.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The camp's room, where idle characters stand
/// </summary>
public class CampRoom : MonoBehaviour {
    #region IN SCENE REF
    public List<CampEntitySlot> DefaultSlots;
    #endregion

    #region GENERAL FUNCTIONS
    public void PlaceCharacterInFirstDefaultSlotAvailable(CharacterEntity character) {
        foreach ( CampEntitySlot slot in DefaultSlots ) {
            if ( slot.gameObject.activeSelf && slot.AssignedCharacter == null ) {
                slot.AssignedCharacter = character;
                return;
            }
        }

        TPDebug.LogWarning(string.Format("No default slot available for {0}", character.name), this);
    }
    #endregion
}
