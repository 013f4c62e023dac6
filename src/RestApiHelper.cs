using System.Collections;

/// <summary>
/// Holds the callback type of every REST call.
/// </summary>
public class RestApiHelper
{
    /// <summary>
    /// output is the parsed reply (null when the request or the parsing failed), text the raw body,
    /// responseCode the body's "responseCode".
    /// </summary>
    public delegate void CallBack(IDictionary output, string text, string error, int responseCode, IDictionary inCustomData);
}
