/*
 * Manages interstitial and rewarded video ads for the app. It pauses the soundtrack around a video
 * and later restores it, then fires a stored callback. Start fills a per-provider "loaded" map and
 * initializes Unity Ads once, when the connection is LAN or not flagged slow. Callers get a ready
 * provider from provedorInterstitialDisponivel or provedorVideoAdDisponivel, which read
 * comma-separated priority lists in the platform parameters, then call invocarInterstitialAdExibir
 * or apresentarVideo with a callback name. AdMob events feed InterstitialAd_Loaded and
 * InterstitialAd_Closed, which update the map, show a pending ad, run the callback and schedule a
 * reload.
 */
using UnityEngine.Advertisements;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using GoogleMobileAds.Api;

public class script_gerenciadorPropaganda : MonoBehaviour {
	
	/// <summary>
	/// Name of a method to invoke on the btnVazioClick object when the current ad flow ends; an
	/// empty string means no callback.
	/// </summary>
	public string btnRetorno;
	/// <summary>
	/// Records whether the soundtrack was playing when registrarEstadoMusica ran, so
	/// retormarEstadoMusica restarts it only in that case.
	/// </summary>
	private bool musicaTocando;
	/// <summary>
	/// Guards configurarVideoAds so that Advertisement.Initialize runs at most once per instance.
	/// </summary>
	private bool videoAdConfigurado;
	public InterstitialAd admobInterstitialAd;
	/// <summary>
	/// Set when a show was requested before the ad had loaded; InterstitialAd_Loaded then shows the
	/// ad at once and clears the flag.
	/// </summary>
	public bool abrirInterstitialAposCarga;
	
	/// <summary>
	/// Ready flag for each provider key. Any key the methods below receive, including keys read
	/// from the platform parameter lists, must be one of the four added in Start, or the indexer
	/// throws KeyNotFoundException.
	/// </summary>
	public Dictionary<string,bool> InterstitialCarrregado = new Dictionary<string,bool>();
	
	public void Start() {
		if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS) {
			
		} else if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_GRATIS) {
			
		}

		InterstitialCarrregado.Add ("admob",false);
		InterstitialCarrregado.Add ("adduplex",false);
		InterstitialCarrregado.Add ("amazon",false);
		InterstitialCarrregado.Add ("appnext",false);

		configurarVideoAds ();	
	}
	
	private void OnEnable() {
	}
	
	private void OnDisable() {
	}
	
	public void configurarVideoAds() {
		Debug.Log ("configurarVideoAds()");
		// The LAN check short-circuits, so _downloadMidia is queried only off LAN. On a slow
		// non-LAN connection, videoAdConfigurado stays false, so a later call can still
		// initialize.
		bool lan = Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
		if (lan || !GameObject.Find("_downloadMidia").GetComponent<script_downloadMidia>().conexaoLenta) {
			
			Debug.Log ("configurarVideoAds() - lan:" + lan.ToString());
			if (!videoAdConfigurado) {
				videoAdConfigurado = true;
				if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS) {
					Advertisement.Initialize("UNITY_ADS_GAME_ID_BIBLIA",false);
					
				} else if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_GRATIS) {
					Advertisement.Initialize("UNITY_ADS_GAME_ID_QUIZ",false);			
				}
			}		

		}	
	}
	
	/// <summary>
	/// Call this before a video plays. The victory and defeat tracks are stopped rather than
	/// paused, so retormarEstadoMusica never resumes them.
	/// </summary>
	public void registrarEstadoMusica() {
		musicaTocando = GameObject.Find("trilhaSonora").GetComponent<AudioSource>().isPlaying;
		if (musicaTocando) {
			GameObject.Find("trilhaSonora").GetComponent<AudioSource>().Pause();
		}
		GameObject.Find("musicaDerrota1").GetComponent<AudioSource>().Stop();	
		GameObject.Find("musicaVitoria1").GetComponent<AudioSource>().Stop();	
		GameObject.Find("musicaVitoria2").GetComponent<AudioSource>().Stop();	
	
	}
	
	public void retormarEstadoMusica() {
		Debug.Log ("retormarEstadoMusica:" + musicaTocando.ToString());
		Debug.Log ("volume trilhaSonora:" + GameObject.Find("trilhaSonora").GetComponent<AudioSource>().volume.ToString());
		if (musicaTocando) {
			GameObject.Find("trilhaSonora").GetComponent<AudioSource>().Play();
		}	
	}

	public void invocarInterstitialAdExibir(string provedor,string callBack) {
		if (provedor == string.Empty) {
			return;
		}

		// Not loaded yet: the callback is stored, the show is marked pending and a load starts.
		// InterstitialAd_Loaded then calls back here with the same provider.
		if (!InterstitialCarrregado [provedor]) {
			abrirInterstitialAposCarga = true;
			btnRetorno = callBack;
			invocarInterstitialAdCarregar (provedor);
			return;
		}
		btnRetorno = callBack;
		// The flag is cleared before showing, so the same loaded ad cannot be shown twice.
		InterstitialCarrregado [provedor] = false;

		if (provedor == "admob") {
			admobInterstitialAd.Show ();
		} else if (provedor == "amazon") {
			
		}

		//CarregarNovaInterstitial
		if (provedor != "admob") {
			// AdMob is not reloaded here because it reloads after its close event, through
			// InterstitialAd_Closed and its two-second coroutine.
			invocarInterstitialAdCarregar(provedor);
		}
	}

	public void invocarInterstitialAdCarregar(string provedor) {
		if (provedor == string.Empty) {
			return;
		}

		// A provider already marked as loaded is not reloaded, so repeated calls while an ad is
		// waiting do nothing.
		if (!InterstitialCarrregado[provedor]) {
			print ("invocarInterstitialAdCarregar:" + provedor);
			if (provedor == "amazon") {
				
			} else if (provedor == "admob") {		
				string adUnit = string.Empty;
				
				if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS) {
					adUnit = "ADMOB_INTERSTITIAL_AD_UNIT_ID_BIBLIA";
				} else if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_GRATIS) {
					adUnit = "ADMOB_INTERSTITIAL_AD_UNIT_ID_QUIZ";
				}
				
				// The previous AdMob interstitial is destroyed before a new one replaces the
				// field, and the handlers are attached to the new instance.
				if (admobInterstitialAd != null) {
					admobInterstitialAd.Destroy ();
				}
				admobInterstitialAd = new InterstitialAd(adUnit);	
				
				admobInterstitialAd.AdLoaded += admobHandleInterstitialLoaded;
				admobInterstitialAd.AdFailedToLoad += admobHandleInterstitialFailedToLoad;
				admobInterstitialAd.AdOpened += admobHandleInterstitialOpened;
				admobInterstitialAd.AdClosing += admobHandleInterstitialClosing;
				admobInterstitialAd.AdClosed += admobHandleInterstitialClosed;
				admobInterstitialAd.AdLeftApplication += admobHandleInterstitialLeftApplication;

				// Completion arrives through AdLoaded, which sets the ready flag via
				// InterstitialAd_Loaded.
				admobInterstitialAd.LoadAd( createAdmobRequest() );

			}

		}	
	}

	private AdRequest createAdmobRequest() {    
			// Male is the default; only a gender value of "0" or "female" selects Female.
			Gender gender = Gender.Male;
			if (Usuario.gender == "0" || Usuario.gender == "female" ){
				gender = Gender.Female;
			}
			
			return new AdRequest.Builder ()
				.AddKeyword ("game")
					.SetGender (gender)
				.Build ();	
	}

	public string provedorInterstitialDisponivel () {		
		string retorno = string.Empty;
		
		bool consultarPropagandas = true;
		// Subscribers and paying users get no interstitials, and neither do users whose
		// unlimited-access flag and promo-code flag are both "1". Each Element call expects its
		// child node to exist.
		if (Usuario.xdoc.Root.Element ("acessoIlimitado").Element ("assinante").Value == "1" ||
		    Usuario.xdoc.Root.Element ("acessoIlimitado").Element ("pagante").Value == "1") {
			consultarPropagandas = false;
		} else if (Usuario.xdoc.Root.Element ("acessoIlimitado").Element ("acessoIlimitado").Value == "1" &&
		           Usuario.xdoc.Root.Element ("acessoIlimitado").Element ("promoCodeRemoverInterstitial").Value == "1") {
			consultarPropagandas = false;
		}

		if (consultarPropagandas) {
			// Setting i to the length stops the loop at the first loaded provider, so list order
			// is priority. Example: with "admob,appnext" and only appnext loaded, the result is
			// "appnext"; with neither loaded, it is empty.
			string[] sequencia = Usuario.parametroPlataforma.Element ("sequenciaInterstitialAd").Value.Split (","[0]);
			for (int i = 0; i <= sequencia.Length - 1; i++) {
				string item = sequencia [i];	
				if (InterstitialCarrregado[item]) {
					retorno = item;
					i = sequencia.Length;
				}
			}	
		}
		print ("consultando provedorInterstitialDisponivel. Retorno:" + retorno);
		return retorno;
	}

	public string provedorVideoAdDisponivel () {
		string retorno = string.Empty;
		// Only "unityads" entries are checked, and only while Advertisement.isReady is true; every
		// other name is skipped, giving an empty result.
		string[] sequencia = Usuario.parametroPlataforma.Element ("sequenciaVideoAd").Value.Split (","[0]);
			for (int i = 0; i <= sequencia.Length - 1; i++) {
				string item = sequencia [i];				
				if (item == "unityads") {
					if (Advertisement.isReady ()) {
						retorno = item;
						i = sequencia.Length;		
					}			
				}
			}
		return retorno;
	}

	public void InterstitialAd_Loaded(string provedor) {
		print ("InterstitialAd_Loaded - provedor:" + provedor);
		InterstitialCarrregado[provedor] = true;
		
		// A pending show request comes first. Otherwise, users without unlimited access may see
		// the menu's ad button.
		if (abrirInterstitialAposCarga) {
			abrirInterstitialAposCarga = false;
			invocarInterstitialAdExibir(provedor,btnRetorno);
		} else if (Usuario.xdoc.Root.Element ("acessoIlimitado").Element ("acessoIlimitado").Value == "0") {
			// Energy is the label text before the slash. For "2/5" it is 2, which is at most 3, so
			// a hidden button is shown with the energy icon and the watch-an-ad text.
			int energiaAtual = int.Parse(GameObject.Find("tituloEnergia").GetComponent<UILabel>().text.Split("/"[0])[0]);

			GameObject objRef = panel.Find("panelMenuInicial2","btnAnuncioRef").GetComponent<script_itemReferencia>().item.gameObject;
			if (energiaAtual<=3 && !objRef.activeSelf) {
				objRef.SetActive (true);
				objRef.transform.Find ("iconeEnergia").GetComponent<UISprite> ().enabled = true;
				objRef.transform.Find ("iconeVideo").GetComponent<UISprite> ().enabled = false;
				objRef.transform.Find ("Label").GetComponent<UILabel> ().text = GameObject.Find("txtVejaUmAnuncio").GetComponent<script_text>().texto;
				objRef.transform.Find ("Label").GetComponent<UILabel> ().enabled = true;	
			}				
		}
	}
	
	public void InterstitialAd_Closed(string provedor) {
		if (provedor == "admob") {
			// The closed AdMob ad is destroyed here; invocarInterstitialAdCarregar builds a fresh
			// instance on reload.
			admobInterstitialAd.Destroy ();
		}
		
		print ("InterstitialAd_Closed:" + provedor);
		float delayReload = 0f;
		if (provedor == "adduplex") {
			delayReload = 0.15f;
		}

		// The callback runs at once, while the reload waits inside the coroutine.
		executarCallBack ();	
		StartCoroutine (InterstitialAd_Closed_coroutine (provedor));
	}

	public IEnumerator InterstitialAd_Closed_coroutine(string provedor) {
		// The reload waits two seconds. The ready flag was already cleared when the ad was shown,
		// so this load is not skipped.
		yield return new WaitForSeconds(2.0f);
		invocarInterstitialAdCarregar(provedor);
	}
	
	public void InterstitialAd_Failed(string provedor) {

	}

	/* AdMob (Google) */
	//Opcional
	public void admobHandleInterstitialLoaded(object sender, System.EventArgs args) {
		InterstitialAd_Loaded ("admob");
		MonoBehaviour.print("admobHandleInterstitialLoaded event received.");
	}
	
	//Opcional
	public void admobHandleInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args) {
		InterstitialAd_Failed ("admob");
		MonoBehaviour.print("HandleInterstitialFailedToLoad event received with message: " + args.Message);
	}

	//Opcional sem uso definido
	public void admobHandleInterstitialOpened(object sender, System.EventArgs args) {
		MonoBehaviour.print("HandleInterstitialOpened event received");
	}
	
	//Opcional sem uso definido		
	private void admobHandleInterstitialClosing(object sender, System.EventArgs args) {
		MonoBehaviour.print("HandleInterstitialClosing event received");
	}
	
	//Obrigatório
	public void admobHandleInterstitialClosed(object sender, System.EventArgs args) {
		MonoBehaviour.print("HandleInterstitialClosed event received");
		InterstitialAd_Closed ("admob");
	}

	//Opcional sem uso definido		
	public void admobHandleInterstitialLeftApplication(object sender, System.EventArgs args) {
		MonoBehaviour.print("HandleInterstitialLeftApplication event received");
	}
	
	/* Fim AdMob (Google) */


	/* Inicio do APPNEXT */
	public void appnextPopupClosed() {
		// An appnext popup close takes the same path as an AdMob close: the callback runs, then a
		// reload follows two seconds later.
		InterstitialAd_Closed ("appnext");
	}
	/* Fim do APPNEXT */
	
	public void videoAdCancelado() {
		// Closes the wait and background panels and fades the soundtrack back to its stored
		// original volume over two seconds, ignoring time scale; no energy is granted.
		panel.fechar ("panelAguarde",1);
		panel.fechar ("panelBgPadrao",4);
		iTween.AudioTo(GameObject.Find("trilhaSonora"), iTween.Hash("volume",GameObject.Find("trilhaSonora").GetComponent<script_volumeOriginal>().volume,"ignoretimescale",true,"time",2));			
	}
	
	public void videoAdRetorno() {
		// Does the same cleanup as videoAdCancelado, after removing the back-key entry and
		// refilling energy.
		script_tecla.removerVolta ();
		GameObject.Find ("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow> ().reloadEnergy (true);
		
		panel.fechar ("panelAguarde",1);
		panel.fechar ("panelBgPadrao",4);
		iTween.AudioTo(GameObject.Find("trilhaSonora"), iTween.Hash("volume",GameObject.Find("trilhaSonora").GetComponent<script_volumeOriginal>().volume,"ignoretimescale",true,"time",2));	
	}
	
	void vungle_onAdViewedEvent (double watched, double length) {
		// A view counts as complete at 95 percent of the length. For a length of 30, watched must
		// be at least 28.5 to refill energy and run the callback; music resumes in every case.
		if (watched >= (length * .95f)) {
			GameObject.Find ("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow> ().reloadEnergy (true);
			executarCallBack();
		}
		retormarEstadoMusica();
		Debug.Log("onAdViewedEvent. watched: " + watched + ", length: " + length );
	}
	
	public void apresentarVideo(string callBack) {
		btnRetorno = callBack;
		Resources.UnloadUnusedAssets();
		
		string provedor = provedorVideoAdDisponivel ();
		registrarEstadoMusica();
		if (provedor == "unityads"){
			string zone = string.Empty;
			zone = "rewardedVideoZone";
			
			// pause = true pauses the game during the video. Music resumes for every result, but
			// only a "Finished" result refills energy and runs the stored callback.
			Advertisement.Show(zone, new ShowOptions { pause = true, resultCallback = result =>
				{
					Debug.Log(result.ToString());
					retormarEstadoMusica();
					if (result.ToString() == "Finished") {
						GameObject.Find ("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow> ().reloadEnergy (true);	
						executarCallBack();					
					}
				}});			
		}
	}
	
	private void executarCallBack() {
		print ("executarCallBack:" + btnRetorno);
		// SendMessage invokes the method named by btnRetorno on the btnVazioClick object. The name
		// is then cleared, so each request fires its callback at most once.
		if (btnRetorno != string.Empty) {
			GameObject.Find("btnVazioClick").SendMessage(btnRetorno);
		}
		btnRetorno = string.Empty;	
	}
}
