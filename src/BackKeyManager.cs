/*
 * Routes the Escape key to the enabled back keys. Update polls Escape each frame, and OnClickBack
 * forwards it to the highest-priority registered key; when none is registered, it opens the HUD
 * exit layer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Evvezo.Utils;
using Evvezo.Push;
public class BackKeyManager : SingletonMono<BackKeyManager> {

    [SerializeField]
    List<BackKey> _backKeys = new List<BackKey>();

    void Update(){
        if(Input.GetKeyDown(KeyCode.Escape)){
             OnClickBack();
        }
    }


    /// <summary>
    /// Keys already in the list are ignored, so re-enabling a key leaves a single entry.
    /// </summary>
    public void AddBackKey(BackKey key){
        if(_backKeys.Contains(key) == false){
            _backKeys.Add(key);
        }
    }

    static Comparison<BackKey> my;
    void ResortBackKeysDependOnPriority(){
        _backKeys.Sort((BackKey a , BackKey b) =>{
            if (a.priority != b.priority){
                 return a.priority - b.priority;
            }else{
                return -1;
            }
        });
    }

    public void RemoveKey(BackKey key){
        if(_backKeys.Contains(key)){
            _backKeys.Remove(key);
        }
    }

    void OnClickBack(){
        if (_backKeys.Count > 0)
        {
            BackKey key = GetHighestPriorityBackkey();
            key.OnClickBack();
        }else{
            if(HUDSceneCtrl.Instance.gameObject.activeInHierarchy){
                Debug.LogError("Show Exit Layer");
            	HUDSceneCtrl.Instance.ShowExitLayer();
			}
        }
    }

    /// <summary>
    /// Scans from the end and switches only on a strictly greater priority, so ties go to the
    /// latest-added key; for priorities 2, 5, 5 it returns the entry at index 2. Callers must check
    /// that the list is not empty.
    /// </summary>
    BackKey GetHighestPriorityBackkey()
    {
        int index = _backKeys.Count - 1;
        for (int i = _backKeys.Count - 1; i >= 0; i--)
        {
            if (_backKeys[i].priority > _backKeys[index].priority)
            {
                index = i;
            }
        }
        return _backKeys[index];
    }
}
