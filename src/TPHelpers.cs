using UnityEngine;

public static class TPHelpers {
    public static readonly Vector2 __VECTOR2_ERROR = new Vector2(float.MinValue, float.MinValue);

    /// <summary>
    /// The sprite's pivot as a 0..1 fraction of its size.
    /// </summary>
    public static Vector2 GetSpritePivot(Sprite sprite) {
        return new Vector2(sprite.pivot.x / sprite.size.x, sprite.pivot.y / sprite.size.y);
    }
}
