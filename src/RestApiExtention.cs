using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// REST client: collects the parameters, sends them as a query (get) or a form (post) from a
/// coroutine on the given MonoBehaviour and hands the parsed reply to the callback.
/// </summary>
public class RestApiExtention
{
    private readonly string baseUrl;
    private readonly RestApiHelper.CallBack callback;
    private readonly Dictionary<string, string> parameters = new Dictionary<string, string>();

    public RestApiExtention(string baseUrl, RestApiHelper.CallBack callback)
    {
        this.baseUrl = baseUrl;
        this.callback = callback;
    }

    /// <summary>
    /// A key given again replaces the earlier value.
    /// </summary>
    public void param(string key, object value)
    {
        parameters[key] = Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    public void get(MonoBehaviour host)
    {
        string query = string.Join("&", parameters.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        host.StartCoroutine(Send(UnityWebRequest.Get(baseUrl + query)));
    }

    public void post(MonoBehaviour host)
    {
        host.StartCoroutine(Send(UnityWebRequest.Post(baseUrl, parameters)));
    }

    private IEnumerator Send(UnityWebRequest request)
    {
        yield return request.SendWebRequest();
        string text = request.downloadHandler.text;
        IDictionary output = request.error == null ? MiniJSON.Json.Deserialize(text) as IDictionary : null;
        int responseCode = output != null && output.Contains("responseCode") ? Convert.ToInt32(output["responseCode"]) : 0;
        callback(output, text, request.error, responseCode, null);
    }
}
