/*
 * Prompt where Back hides the prompt and Exit quits the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitCtrl : MonoBehaviour
{
    public void OnShow()
    {

    }
    public void OnBack()
    {

        gameObject.SetActive(false);
    }
    public void OnExit()
    {
        Application.Quit();
    }
}
