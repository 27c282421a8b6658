using System;
using System.Text;
using BestHTTP;
using FullSerializer;
using UnityEngine;

public class HttpRequestApi : MonoBehaviour
{
    /// <summary>
    /// Serializes data with the shared FullSerializer instance and posts it as a UTF-8 JSON body.
    /// OnReceiveSuccessedProcess runs only when the request finishes with a success status; every
    /// other outcome is only logged, so callers get no callback on failure.
    /// </summary>
    public static void SendMicroChallenge<T>(string url, DataMicroservice<T> data, Action<HTTPResponse> OnReceiveSuccessedProcess)
    {
        fsData fsData;
        FileUtilities.JSONSerializer.TrySerialize<DataMicroservice<T>>(data, out fsData);
        string json = fsData.ToString();

        // BestHTTP calls this once, when the request reaches a final state.
        var request = new HTTPRequest(new Uri(url), HTTPMethods.Post, delegate(HTTPRequest req, HTTPResponse resp)
        {
            switch (req.State)
            {
                    // The request finished without any problem.
                case HTTPRequestStates.Finished:
                    // A finished request can still carry an error status code, so it is checked
                    // before the success handler runs.
                    if (resp.IsSuccess)
                    {
                        // Everything went fine!
                        OnReceiveSuccessedProcess(resp);
                    }
                    else // Something went wrong
                    {
                        Debug.LogWarning(string.Format("Request Finished Successfully, but the server sent an error. Status Code: {0}-{1} Message: {2}",
                            resp.StatusCode,
                            resp.Message,
                            resp.DataAsText));
                    }
                    break;

                // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
                case HTTPRequestStates.Error:
                    Debug.LogWarning("Request Finished with Error! " + (req.Exception != null ?
                                         (req.Exception.Message + "\n" + req.Exception.StackTrace) : "No Exception"));
                    break;

                // The request aborted, initiated by the user.
                case HTTPRequestStates.Aborted:
                    Debug.LogWarning("Request Aborted!");
                    break;

                // Connecting to the server is timed out.
                case HTTPRequestStates.ConnectionTimedOut:
                    Debug.LogError("Connection Timed Out!");
                    break;

                // The request didn't finished in the given time.
                case HTTPRequestStates.TimedOut:
                    Debug.LogError("Processing the request Timed Out!");
                    break;
            }
        });

        request.SetHeader("Content-Type", "application/json; charset=UTF-8");
        request.RawData = Encoding.UTF8.GetBytes(json);
        request.Send();
    }

    #region CLASS RESPONSE

    /// <summary>
    /// Puts the payload under a single "data" field in the posted JSON.
    /// </summary>
    public class DataMicroservice<T>
    {
        public T data;
    }

    public class DataResponseFromMicro<T>
    {
        public int resultCode;
        public float serverTime;
        public T dataReturn;
    }
    #endregion
}
