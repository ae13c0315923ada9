/*
 * Every frame, Update rewrites the info label from the target camp entity's estimated min and max
 * results, action name, uses left and average opinion. Without a Target nothing is written.
 * ForceHUDSlotsDraggedCharInfoRefresh runs the same refresh on demand, and ForceHUDSlotsActivation
 * shows or hides every HUD slot object.
 */
using UnityEngine;

/// <summary>
/// The HUD info of a camp entity, refreshed every frame from its target
/// </summary>
public class AutoRefreshingHud_CampEntity : MonoBehaviour {
    #region IN SCENE REF
    public UILabel InfoLbl;
    public GameObject[] HUDSlots;
    #endregion

    #region FIELDS
    public CampEntity Target;
    #endregion

    #region ENGINE
    protected virtual void Update () {
        Refresh();
    }
    #endregion

    #region GENERAL FUNCTIONS
    public void ForceHUDSlotsActivation(bool active) {
        foreach ( GameObject slot in HUDSlots )
            slot.SetActive(active);
    }

    public void ForceHUDSlotsDraggedCharInfoRefresh() {
        Refresh();
    }

    protected void Refresh() {
        if ( Target == null )
            return;

        Vector2 results = Target.GetActionEstimatedResults();
        InfoLbl.text = string.Format("{0}: {1} to {2}, {3} uses left, opinion {4}", Target._ActionName, results.x, results.y, Target._ActionNbUses, Target._AverageOpinion);
    }
    #endregion
}
