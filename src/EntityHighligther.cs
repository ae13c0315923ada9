using System.Collections;
using UnityEngine;

/// <summary>
/// The blur around a focused entity; the camera's effect reads BlurAmount and FocusedEntity
/// </summary>
public class EntityHighligther : TPSingleton<EntityHighligther> {
    #region FIELDS
    public float BlurAmount;
    public Entity FocusedEntity;
    #endregion

    #region GENERAL FUNCTIONS
    /// <summary>
    /// Blurs up to 1 around the focused entity, or down to 0 when there is none.
    /// </summary>
    public IEnumerator AnimatedBlur(Entity focused = null, float duration = 0.5f) {
        float start = BlurAmount, target = focused == null ? 0 : 1, startTime = Time.time;
        if ( focused != null )
            FocusedEntity = focused;

        while ( Time.time < startTime + duration ) {
            BlurAmount = Mathf.Lerp(start, target, (Time.time - startTime) / duration);
            yield return null;
        }

        BlurAmount = target;
        FocusedEntity = focused;
    }
    #endregion
}
