/*
 * When executed, this camp action adds a random amount of water per assigned character to the
 * camp's supplies and counts down its uses. On the last use it flags its CampEntity to remove it.
 * Its estimate is the per-character minimum and maximum, each multiplied by the number of
 * characters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each assigned character brings back some water to the camp
/// </summary>
public class CampEntityAction_CollectWater : CampEntityAction {
    public int MinWaterPerCharacter = 1;
    public int MaxWaterPerCharacter = 3;

    public override IEnumerator Execute(List<CharacterEntity> characters) {
        int water = 0;
        for ( int i = 0; i < characters.Count; ++i )
            water += Random.Range(MinWaterPerCharacter, MaxWaterPerCharacter + 1);

        WaterSupplies.Get().Value += water;

        // Out of uses: the owner removes this action
        if ( --NbUses <= 0 )
            GetComponent<CampEntity>().NeedToRemoveCampAction = true;

        // All the work happens on the first MoveNext, so a coroutine running this finishes within
        // the same step.
        yield break;
    }

    public override Vector2 GetEstimatedResults(List<CharacterEntity> characters, int listElemIndex) {
        return new Vector2(MinWaterPerCharacter * characters.Count, MaxWaterPerCharacter * characters.Count);
    }

    public override float GetActionPower(List<CharacterEntity> characters) {
        return characters.Count;
    }
}
