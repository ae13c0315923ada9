/*
 * A slot holds at most one character and keeps that character's Slot field pointing back at it, so
 * putting a character somewhere empties the slot it left. If the slot has an owning camp entity,
 * that entity is told of each character assigned.
 */
using UnityEngine;

/// <summary>
/// A place where a character can be put
/// </summary>
public class CampEntitySlot : MonoBehaviour {
    #region IN SCENE REF
    public GameObject Arrow;
    #endregion

    #region FIELDS
    public CampEntity OwnerEntity;
    protected CharacterEntity _assignedCharacter;
    #endregion

    #region ACCESSORS
    /// <summary>
    /// A character put here leaves its previous slot.
    /// </summary>
    public CharacterEntity AssignedCharacter {
        get { return _assignedCharacter; }
        set {
            // Clearing a slot with null does not reset the former occupant's Slot. The same is
            // true when another character replaces it, so that occupant still refers to this slot.
            if ( value != null && value.Slot != null && value.Slot != this )
                value.Slot.AssignedCharacter = null;

            _assignedCharacter = value;

            if ( value != null ) {
                value.Slot = this;
                // The room's default slots have no owner, so assignments to them notify nobody.
                if ( OwnerEntity != null )
                    OwnerEntity.OnCharacterAssigned(value);
            }
        }
    }
    #endregion

    #region GENERAL FUNCTIONS
    public void Enable(bool enable) {
        gameObject.SetActive(enable);
    }

    public void DisplayArrow(bool display) {
        Arrow.SetActive(display);
    }
    #endregion
}
