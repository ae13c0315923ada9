// Stand-in for the NGUI library, not the library: a label's text, a sound played through the engine
// stand-in's AudioSource, and the localization read from the game's Resources/Localization.csv.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class UILabel : MonoBehaviour {
    public string text;
}

public class UIPlaySound : MonoBehaviour {
    public AudioClip audioClip;
    public float volume = 1;

    public void Play () {
        AudioSource source = GetComponent<AudioSource>();
        if ( source == null )
            source = gameObject.AddComponent<AudioSource>();
        source.clip = audioClip;
        source.volume = volume;
        source.Play();
    }
}

/// <summary>
/// Lines of KEY,English; an unknown key gives the key.
/// </summary>
public static class Localization {
    private static Dictionary<string, string> _dictionary;

    public static string Get (string key) {
        if ( _dictionary == null ) {
            _dictionary = new Dictionary<string, string>();
            foreach ( string line in File.ReadAllLines(Path.Combine(System.AppContext.BaseDirectory, "Resources", "Localization.csv")) ) {
                int comma = line.IndexOf(',');
                if ( comma > 0 )
                    _dictionary[line.Substring(0, comma)] = line.Substring(comma + 1);
            }
        }
        return _dictionary.TryGetValue(key, out string value) ? value : key;
    }

    public static string Format (string key, params object[] args) { return string.Format(Get(key), args); }
}
