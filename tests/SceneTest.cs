/*
 * Gives each test a new CampScene and helpers to start it, step frames, reach a sound source and
 * destroy the root; test parallelization is disabled so tests run one at a time.
 */
using System;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays its own camp scene, destroyed after it.
/// </summary>
public abstract class SceneTest : IDisposable {
    protected CampScene _scene = new CampScene();

    protected void Start () {
        _scene.Root.SetActive(true);
        Engine.PlayFrame();
    }

    protected static void Play (float seconds) {
        // Frames advance in 0.02 second steps, so Play(1) is about 50 frames.
        for ( float t = 0; t < seconds; t += 0.02f )
            Engine.PlayFrame();
    }

    protected static AudioSource Sfx (string name) {
        return GameObject.Find("SoundManager/" + name).GetComponent<AudioSource>();
    }

    public void Dispose () {
        UnityEngine.Object.Destroy(_scene.Root);
    }
}
