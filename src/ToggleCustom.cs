/*
 * An on/off button that swaps its sprite, label text and colour to match its state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ToggleCustom : MonoBehaviour
{
	public Text lbToggle;
	public Image btnSprite;
	public Sprite OnSprite;
  public Sprite OffSprite;

  public Action<bool> onToggleChange;
	/// <summary>
	/// Starts on; call SetToggleStatus to match a saved value.
	/// </summary>
	private bool isOn = true;
	
	public void OnChangeStatus()
	{
		isOn = !isOn;
		if(isOn)
		{
      
			btnSprite.sprite = OnSprite;
			lbToggle.color = new Color(0.16f,0.54f,0.54f);
			lbToggle.text ="On";
		}else
		{
        
        btnSprite.sprite = OffSprite;
        lbToggle.color = Color.white;
        lbToggle.text = "Off";
		}
    // Invoked without a null check, so onToggleChange must be assigned before the first click.
    onToggleChange(isOn);
	}

  /// <summary>
  /// Updates the state and visuals without calling onToggleChange, so syncing from stored settings
  /// fires no change handler.
  /// </summary>
  public void SetToggleStatus(bool isOnStatus)
  {
    isOn = isOnStatus;
    if (isOnStatus)
    {
      btnSprite.sprite = OnSprite;
      lbToggle.color = new Color(0.16f, 0.54f, 0.54f);
      lbToggle.text = "On";
    }
    else
    {
      lbToggle.text = "Off";
      lbToggle.color = Color.white;
      btnSprite.sprite = OffSprite;
    }

  }
}
