/*
 * A static access point that shows or hides a camera object; Instance is whichever component ran
 * Awake last.
 */
using UnityEngine;

public class MainCameraUICtrl : MonoBehaviour
{
	public GameObject cameraObj;
	private static MainCameraUICtrl instance;
	
	public static MainCameraUICtrl  Instance{
		get{
			return instance;
		}
	}
	
	void Awake()
	{
		instance = this;
	}

	public void Show()
	{
		cameraObj.SetActive(true);
	}
	
	public void Hide()
	{
		cameraObj.SetActive(false);
	}


}
