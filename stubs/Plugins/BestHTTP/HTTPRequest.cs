// Replacement for BestHTTP (HTTPRequest): a real request over HttpClient on a background task;
// the callback is delivered on the main thread (Engine.Post).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    /// <summary>
    /// Only Post is defined in this stub; BestHTTP's HTTPMethods also has Get, Put, Delete and
    /// other verbs.
    /// </summary>
    public enum HTTPMethods
    {
        Post
    }

    /// <summary>
    /// This stub never ends a request as Aborted or ConnectionTimedOut, and it lacks the Initial
    /// and Queued states that BestHTTP has.
    /// </summary>
    public enum HTTPRequestStates
    {
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut
    }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public sealed class HTTPRequest
    {
        static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

        readonly Uri uri;
        readonly HTTPMethods method;
        readonly OnRequestFinishedDelegate callback;
        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        static readonly TimeSpan timeout = TimeSpan.FromSeconds(60);   // BestHTTP's default Timeout
        static int inFlight;

        static HTTPRequest()
        {
            // While a request is out, frames keep pace with real time (as on a device), so it can answer
            Engine.Ticked += deltaTime =>
            {
                if (Volatile.Read(ref inFlight) > 0)
                {
                    // Unlike BestHTTP, this stub blocks the ticking thread for each frame's length
                    // in real time while any request is out.
                    Thread.Sleep((int)(deltaTime * 1000));
                }
            };
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            this.uri = uri;
            method = methodType;
            this.callback = callback;
        }

        public byte[] RawData { get; set; }

        public HTTPRequestStates State { get; private set; }

        public Exception Exception { get; private set; }

        public void SetHeader(string name, string value)
        {
            headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public HTTPRequest Send()
        {
            State = HTTPRequestStates.Processing;
            if (!Engine.InternetReachable)
            {
                Finish(HTTPRequestStates.Error, null, new Exception("No internet connection"));
                return this;
            }
            Interlocked.Increment(ref inFlight);
            Task.Run(Run).ContinueWith(t => Interlocked.Decrement(ref inFlight));
            return this;
        }

        async Task Run()
        {
            HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method.ToString().ToUpperInvariant()), uri);
            if (RawData != null)
            {
                message.Content = new ByteArrayContent(RawData);
            }
            foreach (KeyValuePair<string, string> header in headers)
            {
                if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                {
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }
            try
            {
                Task<HttpResponseMessage> send = client.SendAsync(message);
                if (await Task.WhenAny(send, Task.Delay(timeout)) != send)
                {
                    Finish(HTTPRequestStates.TimedOut, null, null);
                    return;
                }
                HttpResponseMessage answer = await send;
                byte[] data = await answer.Content.ReadAsByteArrayAsync();
                Finish(HTTPRequestStates.Finished, new HTTPResponse((int)answer.StatusCode, answer.ReasonPhrase, data), null);
            }
            catch (Exception e)
            {
                Finish(HTTPRequestStates.Error, null, e);
            }
        }

        void Finish(HTTPRequestStates state, HTTPResponse response, Exception exception)
        {
            Engine.Post(() =>
            {
                State = state;
                Exception = exception;
                if (callback != null)
                {
                    callback(this, response);
                }
            });
        }
    }
}
