/*
 * Runs the EscapeHandling delegate when the Escape key is pressed, or logs a message when none is
 * set. The most recently enabled handler becomes instance.
 */
using UnityEngine;

public class EscapeHandler : MonoBehaviour
{ 
    public static EscapeHandler instance;
    public OnEscapeHandling EscapeHandling;

	private void OnEnable()
	{
        instance = this;
	}

	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (EscapeHandling != null)
			{
				EscapeHandling();
            }
			else
			{
				Debug.Log("pause game");
			}
		}
	}

    public delegate void OnEscapeHandling();
}
