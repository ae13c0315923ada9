// The start: does the engine's part. It plays the camp scene, puts two characters at the well, runs its
// camp action and prints what the scripts computed.
using System;
using UnityEngine;

CampScene scene = new CampScene();
scene.Root.SetActive(true);
Engine.PlayFrame();

scene.Well.Slots[0].AssignedCharacter = scene.Characters[0];
scene.Well.Slots[1].AssignedCharacter = scene.Characters[1];
scene.Well.StartCoroutine(scene.Well.GoToAndExecuteAction(2));
for ( int i = 0; i < 150; ++i )
    Engine.PlayFrame();

Console.WriteLine("Music playing: " + scene.Sound.MusicAudioSource.clip.name);
Console.WriteLine("Camera at x = " + scene.Camera.transform.position.x);
Console.WriteLine("Water supplies: " + scene.Water.Value);
Console.WriteLine("Log:\n" + string.Join("\n", TPSingleton<EffectsLog>.Get().Entries));
Console.WriteLine("HUD: " + scene.Hud.InfoLbl.text + " at " + (Vector2)scene.Hud.transform.localPosition);
