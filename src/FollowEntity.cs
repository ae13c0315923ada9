using UnityEngine;

/// <summary>
/// Keeps a HUD element at its camp entity
/// </summary>
public class FollowEntity : MonoBehaviour {
    public CampEntity Target;

    protected virtual void LateUpdate () {
        if ( Target != null )
            transform.localPosition = Target.GetHudInfoPosition();
    }
}
