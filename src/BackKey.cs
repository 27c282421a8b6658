/*
 * Lets a button be pressed by the hardware back key: while enabled, the component is registered
 * with the back-key manager, which calls OnClickBack on the highest-priority key.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class BackKey : MonoBehaviour {
    public Button target;
    /// <summary>
    /// When several keys are enabled at once, the higher value wins.
    /// </summary>
    public int priority;
    private void OnEnable(){
        if(BackKeyManager.Instance == null){
            Debug.Log("Backey: ERROR please instantiate the BackKeyManager");
            return;
        }
        BackKeyManager.Instance.AddBackKey(this);
    }
    private void OnDisable()
    {
        if (BackKeyManager.Instance == null)
        {
            Debug.Log("Backey: ERROR please instantiate the BackKeyManager");
            return;
        }
        BackKeyManager.Instance.RemoveKey(this);
    }

    public void OnClickBack(){
        if (target != null)
        {
            target.onClick.Invoke();
        }
    }
}
