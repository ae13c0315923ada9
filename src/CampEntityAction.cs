using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The action a camp entity runs with its assigned characters
/// </summary>
public abstract class CampEntityAction : MonoBehaviour {
    public string Name;
    public int NbUses = 1;

    public abstract IEnumerator Execute(List<CharacterEntity> characters);

    /// <summary>
    /// The (min, max) results of the action with these characters.
    /// </summary>
    public abstract Vector2 GetEstimatedResults(List<CharacterEntity> characters, int listElemIndex);

    public abstract float GetActionPower(List<CharacterEntity> characters);
}
