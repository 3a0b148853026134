using System;
using System.Collections;
using UnityEngine.Networking;

/// <summary>
/// Sends web requests on the app's coroutines.
/// </summary>
public class HttpSystem
{
    /// <summary>
    /// Hands the request to done once it has succeeded; a failed request is logged and done is
    /// never called.
    /// </summary>
    public static void Get(BaseApp app, UnityWebRequest request, Action<UnityWebRequest> done)
    {
        app.StartCoroutine(SendRequest(request, done));
    }

    private static IEnumerator SendRequest(UnityWebRequest request, Action<UnityWebRequest> done)
    {
        yield return request.SendWebRequest();
        if (request.result == UnityWebRequest.Result.Success)
        {
            done(request);
        }
        else
        {
            AppLog.Log(request.url + " : " + request.error);
        }
    }
}
