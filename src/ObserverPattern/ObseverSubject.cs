/*
 * Keeps a list of observers and passes one message object to each of them, in the order they were
 * attached.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ObserverPattern
{
public class ObseverSubject 
{
    List<IObserver> observers = new List<IObserver>();

    public void Attach (IObserver observer) 
    {
        // The Contains check makes a repeat Attach do nothing, so each observer is notified only
        // once per call.
        if(!observers.Contains(observer))
        {
            observers.Add (observer);
        }
    }

    public void Detach (IObserver observer) 
    {
        if(observers.Contains(observer))
        {
            observers.Remove (observer);
        }
        
    }

    public void ObserverNotify(object message ){
        foreach (IObserver observer in observers) {
            observer.ObserverUpdate (message);
        }
    }
}
}
