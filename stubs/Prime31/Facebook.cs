// Stand-in for Prime31's Facebook plug-in for Android (FacebookAndroid, FacebookManager, P31Error).
// Facebook is a sign-in service: this stand-in never signs in. A login answers at once through
// loginFailedEvent, there is never an access token (""), and every dialog answers through
// dialogFailedEvent. Each call is logged. P31Error is in namespace Prime31, the rest global, as the
// game's files name them.
using System;
using System.Collections.Generic;
using UnityEngine;
using Prime31;

namespace Prime31
{
	public class P31Error
	{
		public string message;

		public P31Error(string message) { this.message = message; }
		public override string ToString() { return message; }
	}
}

public static class FacebookManager
{
	public static event Action sessionOpenedEvent;
	public static event Action<P31Error> loginFailedEvent;
	public static event Action<object> graphRequestCompletedEvent;
	public static event Action<string> dialogCompletedWithUrlEvent;
	public static event Action<P31Error> dialogFailedEvent;

	internal static void falharLogin(string mensagem) { disparar(loginFailedEvent, new P31Error(mensagem)); }
	internal static void falharDialogo(string mensagem) { disparar(dialogFailedEvent, new P31Error(mensagem)); }

	// Each handler on its own: a handler whose objects are gone fails (logged, as Unity logs it)
	// without stopping the others
	static void disparar(Action<P31Error> evento, P31Error erro)
	{
		if (evento == null) return;
		foreach (Action<P31Error> h in evento.GetInvocationList())
		{
			try { h(erro); }
			catch (Exception e) { Debug.LogException(e); }
		}
	}
}

public static class FacebookAndroid
{
	public static void init(bool printDebugLogs) { Debug.Log("[Facebook] init"); }

	public static void logout() { Debug.Log("[Facebook] logout"); }

	public static void loginWithReadPermissions(string[] permissions)
	{
		Debug.Log("[Facebook] loginWithReadPermissions " + string.Join(",", permissions));
		FacebookManager.falharLogin("Facebook login is not available on this device");
	}

	public static string getAccessToken() { return ""; }

	public static void showFacebookShareDialog(Dictionary<string, object> parameters)
	{
		Debug.Log("[Facebook] showFacebookShareDialog");
		FacebookManager.falharDialogo("Facebook is not signed in");
	}

	public static void showDialog(string dialogType, Dictionary<string, string> options)
	{
		Debug.Log("[Facebook] showDialog " + dialogType);
		FacebookManager.falharDialogo("Facebook is not signed in");
	}
}
