/*
 * A singleton that adds a GlobalData component on start and lazily loads the GameKey prefab from
 * Resources to hand out its key strings.
 */
using UnityEngine;
using Evvezo.Utils;

public class GlobalKey : SingletonMono<GlobalKey>
{	
	
  public GameKey gamekey;

  private void Start()
  {
    gameObject.AddComponent<GlobalData>();
  }

  /// <summary>
  /// Both getters share the cached gamekey, so the prefab loads only once.
  /// </summary>
  public string GetGlobalKey()
  {
    if (gamekey == null)
    {
      GameObject go = Resources.Load("GameKey") as GameObject;
      if (go != null)
      {
        gamekey = go.GetComponent<GameKey>();
      }
    }

    return gamekey.key;
  }
   public string GetMidiKey()
  {
    if (gamekey == null)
    {
      GameObject go = Resources.Load("GameKey") as GameObject;
      if (go != null)
      {
        gamekey = go.GetComponent<GameKey>();
      }
    }

    return gamekey.midiKey;
  }
}
