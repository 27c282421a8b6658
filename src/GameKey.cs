/*
 * Holds the key strings on a prefab that GlobalKey loads from Resources.
 */
using UnityEngine;

public class GameKey: MonoBehaviour
{
	public string key = string.Empty;
	public string midiKey = "YOUR_MIDI_KEY";

	void Start ()
	{
	}

	void Update ()
	{
	}
}
