// Prime31 Facebook plug-in stand-in (not the plug-in, no network): a sign-in service with one
// account whose name the host sets; login opens a session, logout closes it, and dialogs are
// reported instead of shown.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Prime31
{
    public enum HTTPVerb { GET, POST }
}

public static class FacebookAndroid
{
    /// <summary>The signed-in account's name; null gives an answer without a name.</summary>
    public static string AccountName;
    static bool _session;

    public static void init(string appId) { }
    public static bool isSessionValid() { return _session; }

    public static void loginWithRequestedPermissions(string[] permissions)
    {
        _session = true;
        Host.Report("Facebook login (" + string.Join(", ", permissions) + ")");
    }

    public static void logout()
    {
        _session = false;
        Host.Report("Facebook logout");
    }

    public static string getAccessToken() { return _session ? "token-" + AccountName : string.Empty; }

    public static void showDialog(string dialogType, Dictionary<string, string> parameters)
    {
        Host.Report("Facebook dialog " + dialogType + " " + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)));
    }
}

public static class FacebookManager
{
#pragma warning disable CS0067 // the stand-in makes no custom requests, so it never raises this
    public static event Action<object> customRequestReceivedEvent;
#pragma warning restore CS0067
}

public class Facebook
{
    public static readonly Facebook instance = new Facebook();

    /// <summary>Answers "me" with the signed-in account; an error without a session.</summary>
    public void graphRequest(string graphPath, Prime31.HTTPVerb verb, Action<string, object> completionHandler)
    {
        if (!FacebookAndroid.isSessionValid()) { completionHandler("no session", null); return; }
        if (graphPath != "me") { completionHandler("unknown path " + graphPath, null); return; }
        Hashtable me = new Hashtable();
        if (FacebookAndroid.AccountName != null) me["name"] = FacebookAndroid.AccountName;
        completionHandler(null, me);
    }
}

public static class ResultLogger
{
    public static void logObject(object result)
    {
        Hashtable table = result as Hashtable;
        Debug.Log(table == null ? "" + result : string.Join(", ", table.Keys.Cast<object>().Select(k => k + "=" + table[k])));
    }
}
