/*
 * Static HTTP helper for the game server. It holds the server URL, the CSRF token and one banner
 * error message. PostData and GetData are iterator coroutines built on Unity's WWW: they build the
 * request URL, throw when the transfer reports an error, and yield the response text as their
 * final value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace VALROVIA.GameServer.Api
{
public class GameServer
{

    private static string csrf ;
    private static string serverURL ;

    private static string errorMsg = string.Empty;
    /// <summary>
    /// For slug G and file a\b, the request path ends in /api/user_game_data/G/a_b. A null
    /// serverURL is concatenated as an empty string.
    /// </summary>
    private static string postURL { get { return serverURL + "/api/user_game_data"; } }

    static System.Text.Encoding encoding = new System.Text.UTF8Encoding();


    public static void SetCSRF(string _csrf)
    {
        csrf = _csrf;
    }

    public static void SetServerURL(string _serverURL){
    	serverURL = _serverURL;
	}

	public static string GetServerURL ()
	{
		return serverURL;
	}

    public static IEnumerator PostData(string game_slug, string file, string data)
    {
        byte[] _json = encoding.GetBytes(data);

        Dictionary<string, string> postHeader = new Dictionary<string, string>();
        postHeader.Add("Content-Type", "text/json");
        postHeader.Add("Content-Length", _json.Length.ToString());

        string url = postURL + "/" + game_slug + "/" + file.Replace("\\","_");

        WWW www = new WWW(url, _json, postHeader);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            throw new Exception(www.error);
        }

        Debug.Log("TEXT:" + www.text);

        // The last yielded value is the response string, which the calling wrapper reads as its
        // result.
        yield return (www.text);
    }

    public static IEnumerator GetData(string game_slug, string file)
    {
        string url = postURL + "/" + game_slug + "/" + file.Replace("\\","_");
        WWW www = new WWW(url);

        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            throw new Exception(www.error);
        }

        Debug.Log("TEXT:" + www.text);

        yield return (www.text);
    }

    public static void SetError(string _message)
    {
        // The message is sticky: once one is set, later non-empty messages are ignored until an
        // empty or null message clears it. For example, set "A", then "B" is ignored, "" clears,
        // and "B" is stored.
        if(string.IsNullOrEmpty(errorMsg) || string.IsNullOrEmpty(_message))
        {
            Debug.Log("Setting GUI Error: " + _message);
            errorMsg = _message;
        }
    }

    public static string GetError()
    {
        return errorMsg;
    }

}


} // VALROVIA.GameServer.Api
