/*
 * Option defaults: volume 1, vibration off, language index 0.
 */
using Evvezo.Utils;
using ObserverPattern;
using UnityEngine;


public class OptionConfig
{
  public float volumeValue;
  public bool vibrateOn;
  public int languageIndex;

  public OptionConfig()
  {
    volumeValue = 1;
    vibrateOn = false;
    languageIndex =0;
  }
}
