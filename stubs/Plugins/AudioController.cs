// Stand-in for the AudioController sound asset: it plays sounds by id and keeps track of what is
// playing. Play starts a sound that goes on until Stop; PlayMusic plays a short one. The scene
// may name a sound to play at start, as the asset's settings do.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public string _playOnStart = string.Empty;
    private static readonly List<string> s_playing = new List<string>();

    public static IList<string> Playing { get { return s_playing.AsReadOnly(); } }
    public static string LastPlayed { get; private set; }

    private void Start()
    {
        if (_playOnStart != string.Empty)
        {
            Play(_playOnStart);
        }
    }

    public static void Play(string audioID)
    {
        LastPlayed = audioID;
        if (!s_playing.Contains(audioID))
        {
            s_playing.Add(audioID);
        }
    }

    public static void PlayMusic(string audioID) { LastPlayed = audioID; }

    public static void Stop(string audioID) { s_playing.Remove(audioID); }
}
