// Stand-in for the Facebook sign-in (Facebook.Unity FB/IResult/IGraphResult, FacebookManager,
// CallbackFromFacebook): logs in the local player on the next frame and answers "user_id" from the
// device id and "name" from the machine's user name.
using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

namespace Facebook.Unity
{
    public static class FB
    {
        /// <summary>
        /// Unlike the Facebook SDK, where IsLoggedIn comes from the SDK's own login state, this
        /// stub only sets it when FacebookManager.FBLogin's posted callback runs, and clears it on
        /// each Engine reset.
        /// </summary>
        public static bool IsLoggedIn { get; internal set; }

        static FB()
        {
            Engine.Resetting += () => IsLoggedIn = false;
        }
    }

    public interface IResult
    {
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    // The answer the stand-in gives to a login or a graph request.
    internal class GraphResult : IGraphResult
    {
        public IDictionary<string, object> ResultDictionary { get; set; }
    }
}

public class CallbackFromFacebook
{
    public IResult result;
}

public class FacebookManager : MonoBehaviour
{
    private static FacebookManager current;

    public static FacebookManager instance
    {
        get
        {
            if (current == null)
            {
                current = (FacebookManager)FindObjectOfType(typeof(FacebookManager));
                if (current == null)
                {
                    GameObject holder = new GameObject();
                    holder.name = "[@FacebookManager]";
                    current = holder.AddComponent<FacebookManager>();
                }
            }
            return current;
        }
    }

    public void Init()
    {
    }

    public void FBLogin(Action<CallbackFromFacebook> callback)
    {
        Engine.Post(() =>
        {
            FB.IsLoggedIn = true;
            CallbackFromFacebook answer = new CallbackFromFacebook();
            answer.result = new GraphResult
            {
                ResultDictionary = new Dictionary<string, object> { { "user_id", SystemInfo.deviceUniqueIdentifier } }
            };
            callback(answer);
        });
    }

    public void InitInformationFacebook(Action<IGraphResult> callback)
    {
        Engine.Post(() => callback(new GraphResult
        {
            ResultDictionary = new Dictionary<string, object>
            {
                { "id", SystemInfo.deviceUniqueIdentifier },
                { "name", Environment.UserName }
            }
        }));
    }
}
