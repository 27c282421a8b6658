// Stand-in for the analytics service (AnalycticService, ANALYTIC_MODULE): writes each event and its
// parameters to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum ANALYTIC_MODULE
{
    ALL
}

public class AnalycticService : MonoBehaviour
{
    private static AnalycticService instance;

    public static AnalycticService Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (AnalycticService)FindObjectOfType(typeof(AnalycticService));
                if (instance == null)
                {
                    GameObject holder = new GameObject();
                    holder.name = "[@AnalycticService]";
                    instance = holder.AddComponent<AnalycticService>();
                }
            }
            return instance;
        }
    }

    public void LogEvent(string eventName, Dictionary<string, object> param = null, ANALYTIC_MODULE module = ANALYTIC_MODULE.ALL)
    {
        string text = param == null ? string.Empty : string.Join(",", param.Select(p => p.Key + "=" + p.Value));
        Debug.Log("Analytics: " + eventName + " {" + text + "}");
    }
}
