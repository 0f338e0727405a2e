/*
 * Wraps the Prime31 Facebook Android plugin for a Unity scene. It logs in with the email read
 * permission, can fetch the user's profile, lists friends and shows app-request dialogs. Results
 * go back by name: each public entry point stores a GameObject name and method names, and on
 * completion it calls GameObject.Find(name).SendMessage(method). Plugin events are handled by
 * delegates kept in static fields, and every call removes the previous handler before adding a new
 * one, so only one handler per event stays subscribed. isLoggedIn is set only by the
 * session-opened handler, and a one-second poll started by login turns it into the success path.
 */
using UnityEngine;
using System.Collections;
using Prime31;
using System.Collections.Generic;

public class script_Facebook2 : MonoBehaviour {
	/// <summary>
	/// Name of the GameObject that receives callbacks. login and requestDialog set it, and the
	/// handlers read it when a result arrives.
	/// </summary>
	private string botaoOrigem;
	/// <summary>
	/// Method names sent to botaoOrigem on success and on failure. An empty failure name means the
	/// caller wants no failure notice.
	/// </summary>
	private string funcaoCallBack;
	private string funcaoCallBackErro;

	public string tokenNavegador = string.Empty;
	/// <summary>
	/// Processed body of the /me Graph response, stored for the success callback to read.
	/// </summary>
	public string dadosUsuario = string.Empty;
	/// <summary>
	/// Message of the last login or dialog failure. It is set before the error callback runs, so
	/// the receiver can read it.
	/// </summary>
	public string ultimaMensagemErro;
	/// <summary>
	/// URL returned by the last apprequests dialog, whether it reports success or error.
	/// </summary>
	public string ultimoRetornoRequest;
	public bool isLoggedIn;
	/// <summary>
	/// Set once a friends request returns, whether or not it failed.
	/// </summary>
	public bool amigosRecuperados;
	
	/// <summary>
	/// When true, a successful login fetches /me before the success callback is sent; otherwise the
	/// callback is sent at once.
	/// </summary>
	public bool _recuperarDadosUsuarioAposLogin;

	private string[] permissoes = new string[] {"email"};
	/// <summary>
	/// Kept static so the next call can unsubscribe the exact delegate added before. Because they
	/// are static, every instance of this component shares them.
	/// </summary>
	private static System.Action sessaoAberta;
	private static System.Action<P31Error> loginFalhou, dialogoFalhou;
	private static System.Action<object> graphRequestConcluido;
	private static System.Action<string> dialogoConcluido;

	// Use this for initialization
	void Start () {
		FacebookAndroid.init(true);
	}

	public void logout() {
		FacebookAndroid.logout();
	}
	
	public void login(string btnOrigem, string fnCallBack, string fnCallBackErro, bool recuperarDadosUsuarioAposLogin) {
		Debug.Log("login - btnOrigem:" + btnOrigem + " - fnCallBack:" + fnCallBack);

		botaoOrigem = btnOrigem;
		funcaoCallBack = fnCallBack;
		funcaoCallBackErro = fnCallBackErro;
		_recuperarDadosUsuarioAposLogin = recuperarDadosUsuarioAposLogin;

		// Polls the session every second, starting after four seconds. The poll is cancelled on
		// success or by the login-failure handler.
		InvokeRepeating("login_VerificadorSessaoValida", 4.0f, 1.0f);

		// The new delegate is assigned to the static field in the same expression that subscribes
		// it, so the next call can remove it. Removing a null delegate does nothing.
		FacebookManager.sessionOpenedEvent -= sessaoAberta;
		FacebookManager.sessionOpenedEvent += sessaoAberta = delegate {
			isLoggedIn = true;
			print("FacebookManager.sessionOpenedEvent");
			print("sessaoValida:" + sessaoValida());
		};
		
		FacebookManager.loginFailedEvent -= loginFalhou;
		FacebookManager.loginFailedEvent += loginFalhou = delegate( P31Error error ) {
			print(error.message);
			CancelInvoke("login_VerificadorSessaoValida");
			if(funcaoCallBackErro != string.Empty) {
				ultimaMensagemErro = error.message;
				GameObject.Find(botaoOrigem).SendMessage(funcaoCallBackErro);
			}
		};

		// Handlers are subscribed before the login request, so events raised by it reach them.
		FacebookAndroid.loginWithReadPermissions(permissoes);
	}

	/// <summary>
	/// Runs on the repeating timer. Once the session is open it stops itself, so the continuation
	/// runs once.
	/// </summary>
	private void login_VerificadorSessaoValida() {
		if(sessaoValida()) {
			CancelInvoke("login_VerificadorSessaoValida");
			facebookManagerSessionOpenedEvent_continuacao();
		}
	}

	/// <summary>
	/// Success path after login: either start the profile fetch, which sends the callback when it
	/// ends, or send the callback now.
	/// </summary>
	public void facebookManagerSessionOpenedEvent_continuacao() {
		print("facebookManagerSessionOpenedEvent_continuacao");
		
		if(_recuperarDadosUsuarioAposLogin) {
			print("_recuperarDadosUsuarioAposLogin");
			StartCoroutine(recuperarDadosUsuario());
		} else {
			print("funcaoCallBack:" + funcaoCallBack);
			GameObject.Find(botaoOrigem).SendMessage(funcaoCallBack);
		}
	}

	void btnInicioLoginFBClick_OnLoginComplete()
	{
		Debug.Log("btnInicioLoginFBClick_OnLoginComplete - botaoOrigem:" + botaoOrigem + " - funcaoCallBack:" + funcaoCallBack);
	}
	
	public string accessToken() {
		return FacebookAndroid.getAccessToken();
	}

	/// <summary>
	/// Sends the success callback even when the token is empty, in which case dadosUsuario keeps
	/// its previous value.
	/// </summary>
	private IEnumerator recuperarDadosUsuario() {
		string token = accessToken();
		if(token != string.Empty) {
			// The logged URL hides the token.
			Debug.Log("https://graph.facebook.com/me?access_token=***");
			WWW www = new WWW("https://graph.facebook.com/me?access_token=" + token);
			yield return www;

			dadosUsuario = fug.processarWebReq(www);
			Debug.Log("recuperarDadosUsuario() - botaoOrigem:" + botaoOrigem + " - funcaoCallBack:" + funcaoCallBack + " - dadosUsuario:" + dadosUsuario);
		}

		GameObject.Find(botaoOrigem).SendMessage(funcaoCallBack);
	}

	public bool sessaoValida() {
		return isLoggedIn;
	}

	/// <summary>
	/// Coroutine, so the caller must run it with StartCoroutine. An empty token sends the error
	/// callback immediately. With no session it only starts login with the same callbacks, and
	/// friends are not fetched, so the caller has to call again.
	/// </summary>
	public IEnumerator recuperarAmigos(string btnOrigem, string fnCallBack, string fnCallBackErro, bool amigosComAplicativo) {
		string token = accessToken();
		if(token == string.Empty) {
			GameObject.Find(btnOrigem).SendMessage(fnCallBackErro);
		} else {
			funcaoCallBack = fnCallBack;
			funcaoCallBackErro = fnCallBackErro;
			
			print("recuperarAmigos - btnOrigem:" + btnOrigem + " - funcaoCallBack:" + funcaoCallBack);
			
			if(sessaoValida() == false) {
				login(btnOrigem, fnCallBack, fnCallBackErro, false);
				
			} else {
				string url = "https://graph.facebook.com/me/friends?access_token=" + token;
				// Adds the installed field to each friend entry in the request.
				if(amigosComAplicativo)
					url += "&fields=installed";
				
				print(url.Replace(token, "***"));
				print("btnOrigem:" + btnOrigem);
				print("funcaoCallBackErro:" + funcaoCallBackErro);
				
				WWW www = new WWW(url);
				yield return www;
				amigosRecuperados = true;
				
				print("retorno graph.facebook.com");
				// On a network error nothing is stored, and the error callback is sent only if its
				// name is longer than four characters.
				if(www.error != null) {
					print("www.error:" + www.error);
					if(funcaoCallBackErro.Length > 4)
						GameObject.Find(btnOrigem).SendMessage(funcaoCallBackErro);
					yield break;
				}
				
				string response = www.text;
				print("response:" + www.text);

				// The raw response goes into one of two static Usuario fields, and the callback
				// reads it from there.
				if(amigosComAplicativo)
					Usuario.facebookDadosAmigosComAplicativo = response;
				else
					Usuario.facebookDadosAmigos = response;


				print("1");
				GameObject.Find(btnOrigem).SendMessage(funcaoCallBack);
				print("1000");
			}
		}
	}

	/// <summary>
	/// Without a session this only starts login with the same callbacks and returns without showing
	/// the dialog.
	/// </summary>
	public void requestDialog(string btnOrigem, string fnCallBack, string fnCallBackErro, string redeSocialId, string mensagem) {
		if(sessaoValida() == false) {
			login(btnOrigem, fnCallBack, fnCallBackErro, false);
			return;
		}

		botaoOrigem = btnOrigem;
		funcaoCallBack = fnCallBack;
		funcaoCallBackErro = fnCallBackErro;

		FacebookManager.graphRequestCompletedEvent -= graphRequestConcluido;
		FacebookManager.graphRequestCompletedEvent += graphRequestConcluido = delegate( object obj ) {
			print("graphRequestCompletedEvent");
			print(obj);
		};
		
		FacebookManager.dialogCompletedWithUrlEvent -= dialogoConcluido;
		FacebookManager.dialogCompletedWithUrlEvent += dialogoConcluido = delegate(string url) {
			ultimoRetornoRequest = url;
			// The dialog reports its outcome only through the URL. Any URL containing "error", in
			// any case, counts as a failure.
			if(url.ToLower().Contains("error")) {
				if(fnCallBackErro != string.Empty) {
					GameObject.Find(botaoOrigem).SendMessage(funcaoCallBackErro);
				}
			} else
				GameObject.Find(botaoOrigem).SendMessage(funcaoCallBack);
		};

		FacebookManager.dialogFailedEvent -= dialogoFalhou;
		FacebookManager.dialogFailedEvent += dialogoFalhou = delegate( P31Error obj ) {
			ultimaMensagemErro = obj.message;
			if(fnCallBackErro != string.Empty) {
				GameObject.Find(botaoOrigem).SendMessage(funcaoCallBackErro);
			}
		};
		// Dialog parameters: a fixed title, the recipient id and the message text.
		Dictionary<string,string> parmList = new Dictionary<string, string>(){{"title", "Max quiz"},{"to", redeSocialId},{"message", mensagem}};
		FacebookAndroid.showDialog( "apprequests", parmList);
	}
}
