/*
 * This coroutine slides the camera's x in a straight line from its current value to the target
 * over duration seconds of Time.time, keeping y and z. At the end it snaps exactly to the target.
 * A zero duration skips the loop and jumps at once.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The main camera's scrolling along the camp
/// </summary>
public class ParallaxScrollingCam : TPSingleton<ParallaxScrollingCam> {
    #region GENERAL FUNCTIONS
    public IEnumerator AutoScrollTo(float x, float duration) {
        Vector3 start = transform.position;
        float startTime = Time.time;

        while ( Time.time < startTime + duration ) {
            transform.position = new Vector3(Mathf.Lerp(start.x, x, (Time.time - startTime) / duration), start.y, start.z);
            yield return null;
        }

        transform.position = new Vector3(x, start.y, start.z);
    }
    #endregion
}
