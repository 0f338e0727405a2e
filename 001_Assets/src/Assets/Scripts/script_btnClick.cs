/*
 * Handles button clicks for the team screens, the store and unlimited-access screens, the
 * out-of-energy screen, a new-level share dialog and the YouTube channel promotion. Most handlers
 * open and close panels by name through panel and push or pop back-key targets through
 * script_tecla. The server-bound coroutines build a db2.aspx query on
 * fug.retornarUrlComunicacaoExterna, pass each parameter through Seguranca.Encrypt, wait on
 * CoroutineWithData, and read keyed values from the text reply with fug.retornarValorSeparacao.
 * Team state lives in the Usuario.equipe XElement and access flags in Usuario.xdoc's
 * acessoIlimitado element, both as "0"/"1" strings that these handlers read and overwrite.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Xml.Linq;
using System.Collections.Generic;

public partial class script_btnClick : MonoBehaviour {
        /// <summary>
        /// Gets the friend list from the Graph API with the Android Facebook token and pulls the
        /// ids out by plain text edits, not JSON parsing: spaces are removed, each "id": becomes a
        /// pipe, and the text is split on pipes. For
        /// {"data":[{"installed":true,"id":"42"},{"id":"7"}]} the pieces after the first are
        /// "42"},{ and "7"}]}, which gives ids "42,7".
        /// </summary>
        private IEnumerator carregarEquipeAmigosFacebook_parte1() {
            string token = string.Empty;
            token = FacebookAndroid.getAccessToken();

            WWW www = new WWW ("https://graph.facebook.com/me/friends?fields=installed&access_token=" + token);
            yield return	www;
            string response = www.text;
            print(response);
            
            print(response.Replace(" ", string.Empty).Replace("\"id\":", "|"));

            string[] dataIds = response.Replace(" ", string.Empty).Replace("\"id\":", "|").Split(new string[] { "|" }, System.StringSplitOptions.None);

            string ids = string.Empty;


            // Starts at 1 because piece 0 is the text before the first id; with no ids the loop
            // never runs and ids stays empty. Splitting each piece on the quote character leaves
            // an empty string at index 0 and the id at index 1.
            for (int i=1; i<=dataIds.Length-1; i++) {
                if(ids!=string.Empty)
                {
                    ids+=",";
                }
                ids += dataIds[i].Split('\"')[1];
            }

            // Passes the comma-joined id list to part 2, which only logs it and waits one second.
            StartCoroutine(carregarEquipeAmigosFacebook_parte2(ids));
            yield return new WaitForSeconds(0.01f);

        }

        private IEnumerator carregarEquipeAmigosFacebook_parte2(string listaAmigos)
        {
            fug.Log(listaAmigos);
            yield return new WaitForSeconds(1.0f);
        
        }

	/// <summary>
	/// Returns from the join-team panel to the team welcome panel and pops the current back-key
	/// target.
	/// </summary>
	private void db_btnEquipeParticipar_VoltarClick()
	{
		panel.abrir("panelEquipeBoasVindas");
		panel.fechar("panelEquipeParticipar");
		script_tecla.removerVolta();
	}

	string retornaPanelEquipeAtual ()
	{
		return "panelEquipeAtual";
	}

	/// <summary>
	/// Leaves the current-team screen for the main menu and restarts the opening music. The
	/// leave-team flow also calls it once the local team data has been cleared.
	/// </summary>
	void db_btnEquipeAtual_VoltarClick()
	{
		string panelEquipe= retornaPanelEquipeAtual();
		panel.abrir("panelMenuInicial2");
		panel.fechar("panelBgPadrao",4);
		panel.fechar(panelEquipe);
		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().musicaAbertura();
	}

	/// <summary>
	/// Fills the Facebook share dialog from the level number shown on screen. With level "5", the
	/// picture is 5.jpg under the levels path, and every {n} in the localized detail text becomes
	/// 5.
	/// </summary>
	void db_btnHMGS_NewLevelShareClick(){
		string level = GameObject.Find("newLevelTxt").GetComponent<TextMesh>().text;
		string sharetxt = GameObject.Find("txtDesafioBiblicoInternacional").GetComponent<script_text>().texto;
		
		FacebookAndroid.showFacebookShareDialog(
			new Dictionary<string, object> {
				{ "link", "http://gameserver.example/hmapp/ref.aspx"},
				{ "name", sharetxt},
				{ "picture", "http://www.gameserver.example/hmapp/niveis/"+level+".jpg"},
				{ "caption", string.Empty},
				{ "description", GameObject.Find("txtNovoNivelAtingidoDetalhe").GetComponent<script_text>().texto.Replace("{n}",level)},
		});
	} 

	/// <summary>
	/// Leaves the team: closes the panel two levels above this button, then sends method 12 with s2
	/// set to an encrypted "0". int.Parse throws if the reply's equipeNecessitaNovoLider value is
	/// not an integer.
	/// </summary>
	private IEnumerator db_btnEquipeAtualSairClick()
	{
		panel.fechar(transform.parent.parent.name);
		string url = fug.retornarUrlComunicacaoExterna();
		url+="db2.aspx?mtd=12&s="+Seguranca.Encrypt(Usuario.id)+"&eqid="+Seguranca.Encrypt(Usuario.equipe.Element("equipeId").Value)+"&s2="+Seguranca.Encrypt("0")+"&c="+Seguranca.Encrypt(Usuario.categoriaId.ToString());
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
		yield return cd.coroutine;
		var retornoWeb = cd.text;
		print(retornoWeb);
		int equipeNecessitaNovoLider = int.Parse(fug.retornarValorSeparacao(retornoWeb,"equipeNecessitaNovoLider",";"));
		if (equipeNecessitaNovoLider == 1)
		{
			string sugestaoNovoLider = fug.retornarValorSeparacao(retornoWeb,"sugestaoNovoLider",";");
			sugestaoNovoLider = sugestaoNovoLider.Replace(":", "=").Replace("|", ";");
			// When the server asks for a new leader, opens the leader-swap panel. It disables the
			// members clip panel before toggling it through fug.ativarDesativarPanel, then
			// registers the swap panel's back button as the back-key target.
			panel.abrir("panelEquipeTrocaLider");
			GameObject.Find("clipEquipe_trocaLider_IntegrantesRef").GetComponent<UIPanel>().enabled = false;
			fug.ativarDesativarPanel(panel.Find("panelEquipeTrocaLider","clipEquipe_trocaLider_IntegrantesRef").gameObject,false,true);
			script_tecla.adicionarVolta(GameObject.Find("db_btnEquipeTrocaLider_VoltarClick").transform);
		}else
		{
			// When no new leader is needed, blanks every team field to "0" in place rather than
			// removing the element, then reuses the back handler to return to the menu.
			XElement xnEquipe = Usuario.equipe;
			xnEquipe.Element("equipeId").Value = "0";
			xnEquipe.Element("equipeNome").Value = "0";
			xnEquipe.Element("codigoConviteEquipeAtivado").Value = "0";
			xnEquipe.Element("conviteCascata").Value = "0";
			xnEquipe.Element("equipe_usuarioId_lider").Value = "0";
			xnEquipe.Element("equipe_usuario_lider_nome").Value = "0";
			db_btnEquipeAtual_VoltarClick();
		}
	}

	/// <summary>
	/// Promotes a member: uses the same method 12 as leaving, but s2 carries the text of this
	/// button's script_text in place of "0".
	/// </summary>
	private IEnumerator db_btnEquipeIntegrantePromoverClick()
	{
		panel.fechar("panelBgPadrao",4);
		panel.fechar("panelEquipeTrocaLider");
		string url = fug.retornarUrlComunicacaoExterna();
		url+="db2.aspx?mtd=12&s="+Seguranca.Encrypt(Usuario.id)+"&c="+Seguranca.Encrypt(Usuario.categoriaId.ToString())+"&eqid="+Seguranca.Encrypt(Usuario.equipe.Element("equipeId").Value)+"&s2="+Seguranca.Encrypt(transform.GetComponent<script_text>().texto);
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
		yield return cd.coroutine;
		// The reply is not read. The team element is detached from the user document, and the flow
		// returns to the main menu with the opening music.
		XElement xnEquipe = Usuario.equipe;
		xnEquipe.Remove();
		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().musicaAbertura();
		panel.abrir("panelMenuInicial2");
	}

	/// <summary>
	/// Goes back from leader swap to the current-team panel and reloads its member list before
	/// popping the back key.
	/// </summary>
	private void db_btnEquipeTrocaLider_VoltarClick()
	{
		panel.fechar("panelEquipeTrocaLider");
		panel.abrir("panelEquipeAtual");
		db_btnEquipeAtual_PanelMembrosClick();
		script_tecla.removerVolta();
	}

	private void db_btnEquipeTrocaLider_SelecionarAmigoClick()
	{
		// Asks the hosting page to run convidarNovoLiderEquipe, passing the team name shown on the
		// leader panel.
		Application.ExternalCall("convidarNovoLiderEquipe", GameObject.Find("lblNomeEquipeAtual_panelLider").GetComponent<UILabel>().text);
	}

	/// <summary>
	/// p is a comma-separated selection. "12,34" splits into two parts and shows the pick-only-one
	/// message, while "12" or an empty string splits into one part and continues.
	/// </summary>
	private IEnumerator db_btnEquipeTrocaLider_SelecionarAmigoClickCb(string p)
	{
		if(p.Split(new string[] {","}, System.StringSplitOptions.None).Length != 1)
		{
			panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgSelecioneSomenteUmAmigo").GetComponent<script_text>().texto,string.Empty,string.Empty);
		}else
		{
			panel.fechar("panelEquipeTrocaLider");
			string url = fug.retornarUrlComunicacaoExterna();
			url+="db2.aspx?mtd=12&s="+Seguranca.Encrypt(Usuario.id)+"&eqid="+Seguranca.Encrypt(Usuario.equipe.Element("equipeId").Value)+"&s2="+Seguranca.Encrypt(p);
			// The team element is removed before the request is awaited; its id has already been
			// copied into the url.
			Usuario.equipe.Remove();
			CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
			yield return cd.coroutine;
			panel.abrir("panelMenuInicial2");
		}

	}

	/// <summary>
	/// Picks a channel URL by system language and selected app; any other language or app leaves it
	/// empty. appId is "1" or "2" for the two apps, otherwise empty.
	/// </summary>
	void redirecionarParaYoutube()
	{
		string systemLanguage = Application.systemLanguage.ToString ();
		string youtubeChannelURL = string.Empty;
		if (systemLanguage == "Portuguese") {
			if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS) {
				youtubeChannelURL = "https://www.youtube.com/channel/CHANNEL_ID_BIBLE_PT";
			} else if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_GRATIS) {
				youtubeChannelURL = "https://www.youtube.com/channel/CHANNEL_ID_QUIZ_PT";
			}
		} else if (systemLanguage == "English") {
			if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS) {
				youtubeChannelURL = "https://www.youtube.com/channel/CHANNEL_ID_BIBLE_EN";
			} else if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_GRATIS) {
				youtubeChannelURL = "https://www.youtube.com/channel/CHANNEL_ID_QUIZ_EN";
			}
		} else if (systemLanguage == "Spanish") {
			if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS) {
				youtubeChannelURL = "https://www.youtube.com/channel/CHANNEL_ID_BIBLE_ES";
			} else if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_GRATIS) {
				youtubeChannelURL = "https://www.youtube.com/channel/CHANNEL_ID_QUIZ_ES";
			}
		}
		string lowPhone = "0";

		string appId = string.Empty;
		if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS) {
			appId = "1";
		} else if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_GRATIS) {
			appId = "2";
		}

		// Builds a key=value state list separated by semicolons, encrypts it, and replaces every
		// '=' in the ciphertext with '!' before it goes into the OAuth state parameter.
		string str = "usuarioId=" + Usuario.id;
		str += ";plataforma=" + fug.plataforma ();
		str += ";idioma=" + Usuario.idiomaUtilizado ();
		str += ";idiomaSistema=" + systemLanguage;
		str += ";baixaMemoria="+ lowPhone;
		str += ";appId=" + appId;
		str = Seguranca.Encrypt (str).Replace ("=", "!");

		string plugName = WWW.EscapeURL ("https://gameserver.example/youtube/oauth2callback/default.aspx");

		string yURL = "https://accounts.google.com/o/oauth2/auth?client_id=YOUR_GOOGLE_CLIENT_ID.apps.googleusercontent.com&redirect_uri=" + plugName + "&scope=email%20https://www.googleapis.com/auth/youtube&response_type=code&access_type=offline&state=" + str;


		// If the promotion is off ("0") or the user is already subscribed, it opens the server
		// page directly and the web view is skipped.
		if (Usuario.parametroPlataforma.Element ("promocaoCanalYoutube_ativada").Value == "0" || Usuario.xdoc.Root.Element ("acessoIlimitado").Element("inscritoNoCanal").Value == "1") {
			string url = fug.retornarUrlComunicacaoExterna();
			url+="http://gameserver.example/db2.aspx?mtd=94&i=" + systemLanguage + "&appId="+ appId;
			Application.OpenURL (url);
		} else {
			print (yURL);

			// Reached only when the flag is not "0" and the user is not subscribed. A flag of
			// exactly "1" shows the OAuth page in the web view; any other value opens the channel
			// in the browser.
			if (Usuario.parametroPlataforma.Element ("promocaoCanalYoutube_ativada").Value == "1") {
				// Raises the NGUI camera depth to 5 while the web view is up; both close paths set
				// it back to 2.
				GameObject.Find ("NGUI/Camera").GetComponent<Camera> ().depth = 5;

				GameObject.FindGameObjectWithTag ("UniWebViewPopup").GetComponent<UniWebView> ().zoomEnable = true;
				GameObject.FindGameObjectWithTag ("UniWebViewPopup").GetComponent<UniWebView> ().url = yURL;
				GameObject.FindGameObjectWithTag ("UniWebViewPopup").GetComponent<UniWebView> ().Load ();
				GameObject.FindGameObjectWithTag ("UniWebViewPopup").GetComponent<UniWebView> ().Show();

				panel.fechar ("panelPopupWebVoltar", 0);

				// On close, hides the popup, restores camera depth, re-enables the scene camera
				// and returns false. In UniWebView, a false return keeps the view from closing
				// itself, so this handler does the hiding.
				GameObject.FindGameObjectWithTag ("UniWebViewPopup").GetComponent<UniWebView> ().OnWebViewShouldClose += delegate(UniWebView webView) {
					GameObject.FindGameObjectWithTag ("UniWebViewPopup").GetComponent<UniWebView> ().Hide();
					GameObject.Find ("NGUI/Camera").GetComponent<Camera> ().depth = 2;
					panel.fechar ("panelPopupWebVoltar", 0);

					GameObject.FindGameObjectWithTag ("UniWebViewPopup").GetComponent<UniWebView> ().Hide();

					GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().camera1_cenario.gameObject.SetActive(true);
					return false;
				};

				// Messages from the page are forwarded by their path to btn_retornoYoutube.
				GameObject.FindGameObjectWithTag ("UniWebViewPopup").GetComponent<UniWebView> ().OnReceivedMessage += delegate(UniWebView webView, UniWebViewMessage message) {
					btn_retornoYoutube (message.path);
				};
			} else {
				Application.OpenURL (youtubeChannelURL);
			}
		}
	}

	/// <summary>
	/// Handles the web view's result path. If the background panel is not visible, it first reopens
	/// the main menu and resets the back-key stack. Only "sair" and "sucesso" close the web view;
	/// any other path changes nothing more.
	/// </summary>
	public void btn_retornoYoutube (string messagePath)
	{

		if (!panel.visivel ("panelBgPadrao")) {
			panel.abrir ("panelMenuInicial2");
			script_tecla.reset ();
		}

		bool fecharYoutube = false;
		if (messagePath == "sair") {
			fecharYoutube = true;
		} else if (messagePath == "sucesso") {
			// A successful subscription grants unlimited access and clears the revalidation flag.
			// It also swaps the pause panel's energy labels for the unlimited label, removes the
			// YouTube button if one exists, and plays the reload sound.
			fecharYoutube = true;
			Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitado").Value="1";
			Usuario.xdoc.Root.Element ("acessoIlimitado").Element ("inscritoNoCanal").Value = "1";
			Usuario.xdoc.Root.Element ("acessoIlimitado").Element ("inscritoNoCanal_precisaRevalidar").Value = "0";
			panel.Find ("panelPauseVolume", "tituloEnergia").GetComponent<UILabel> ().enabled = false;
			panel.Find ("panelPauseVolume", "tituloTempoEnergia").GetComponent<UILabel> ().enabled = false;
			panel.Find ("panelPauseVolume", "logoEnergia").GetComponent<UISprite> ().enabled = false;
			panel.Find ("panelPauseVolume", "tituloEnergiaIlimitada").GetComponent<UILabel>().enabled = true;
			if (panel.Find ("panelMenuInicialJogar", "youtube")) {
				GameObject.Destroy (panel.Find ("panelMenuInicialJogar", "youtube").gameObject);
			}
			GameObject.Find ("energyReload").GetComponent<AudioSource> ().Play ();
		}

		if (fecharYoutube) {
			GameObject.Find ("NGUI/Camera").GetComponent<Camera> ().depth = 2;
			panel.fechar ("panelPopupWebVoltar", 0);

			GameObject.FindGameObjectWithTag ("UniWebViewPopup").GetComponent<UniWebView> ().Hide();

			GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().camera1_cenario.gameObject.SetActive(true);
		}
	}

	private void btnYoutubePromoMenuJogarClick()
	{
		panel.fechar("panelMenuInicialJogar");
		redirecionarParaYoutube();
	}



	/// <summary>
	/// Store access is allowed when acessoIlimitado is "0", or when it is "1" and the user is
	/// subscribed to the channel. Otherwise subscribers get the subscription panel and everyone
	/// else gets the status panel with the expiry date.
	/// </summary>
	private void db_btnLojaMenuClick()
	{
		panel.fechar("panelMenuInicial2",4);
		bool acessoLojaPermitido=false;
		if(Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitado").Value=="0" || (Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitado").Value=="1" && Usuario.xdoc.Root.Element("acessoIlimitado").Element("inscritoNoCanal").Value=="1")){
			acessoLojaPermitido=true;				
		}
		if(acessoLojaPermitido)
		{
			panel.abrir("panelLoja");
			script_tecla.adicionarVolta(GameObject.Find("db_btnLoja_VoltarClick").transform);
			panel.abrir("panelBgPadrao",4);
			StartCoroutine(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().musicaJazz());
		}else if(Usuario.xdoc.Root.Element("acessoIlimitado").Element("assinante").Value=="1")
		{
			panel.abrir("panelAcessoIlimitadoAssinatura");
			script_tecla.adicionarVolta(GameObject.Find("db_btnAcessoIlimitadoAssinatura_VoltarClick").transform);
		}else{
			panel.abrir("panelAcessoIlimitadoStatus");
			panel.abrir("panelBgPadrao",4);				
			// The expiry value is split on '/' as year/month/day. The month field minus one
			// indexes the comma-separated localized month names, so a middle field of 3 selects
			// the third name. A zero or out-of-range month throws.
			string acessoIlimitadoDataLimite = Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitadoDataLimite").Value;
			GameObject.Find("lblAcessoIlimitadoAno").GetComponent<UILabel>().text = acessoIlimitadoDataLimite.Split('/')[0];
			GameObject.Find("lblAcessoIlimitadoMes").GetComponent<UILabel>().text = GameObject.Find("txtMeses").GetComponent<script_text>().texto.Split(',')[ int.Parse(acessoIlimitadoDataLimite.Split('/')[1]) - 1 ];
			GameObject.Find("lblAcessoIlimitadoDia").GetComponent<UILabel>().text = acessoIlimitadoDataLimite.Split('/')[2];
			script_tecla.adicionarVolta(GameObject.Find("db_btnAcessoIlimitado_VoltarClick").transform);
		}
	}

	/// <summary>
	/// Closes the store, its background and the play menu, returns to the main menu, and switches
	/// from the store's jazz back to the opening music.
	/// </summary>
	public void db_btnLoja_VoltarClick()
	{
		panel.fechar("panelBgPadrao",4);
		panel.fechar("panelLoja",4);
		panel.fechar("panelMenuInicialJogar",4);
		panel.abrir("panelMenuInicial2");
		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().musicaAbertura();
	}

	private void db_btnAcessoIlimitado_VoltarClick()
	{
		panel.fechar("panelBgPadrao",4);
		panel.fechar("panelAcessoIlimitadoStatus");
		panel.abrir("panelMenuInicial2");
	}

	private void db_btnAcessoIlimitadoAssinatura_VoltarClick()
	{
		panel.fechar("panelBgPadrao",4);
		panel.fechar("panelAcessoIlimitadoAssinatura");
		panel.abrir("panelMenuInicial2");
	}

	/// <summary>
	/// Closes the out-of-energy panel and returns to the play menu if the championship is unlocked,
	/// or to the main menu otherwise.
	/// </summary>
	public void db_EnergiaEsgotada_VoltarClick()
	{
		panel.fechar("panelEnergiaEsgotada");
		script_tecla.removerVolta();
		if(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().campeonatoLiberado)
		{
			panel.abrir("panelMenuInicialJogar");
		}else
		{
			panel.abrir("panelMenuInicial2");
		}
	}

	/// <summary>
	/// Before going to the store, it hides every UIPanel under NGUI except panels whose parent is
	/// menuUsuario or panelBgClarao. It then resets the back-key stack so the store handler starts
	/// from a clean state.
	/// </summary>
	private void db_btnEnergiaEsgotada_LojaClick()
	{
		panel.fechar("panelEnergiaEsgotada");
		Component[] componentsUIPanel;
		componentsUIPanel = GameObject.Find("NGUI").transform.GetComponentsInChildren<UIPanel>();
		foreach (UIPanel p in componentsUIPanel)
		{
			if(p.transform.parent!=null)
			{
				string panelParentName = p.transform.parent.name;
				if(panelParentName != "menuUsuario" && panelParentName != "panelBgClarao")
				{
					fug.ativarDesativarPanel(p.gameObject,false,true);
				}

			}
		}
		script_tecla.reset();
		db_btnLojaMenuClick();
	}

	/// <summary>
	/// Joins the team whose id is this button's text. It sends method 14 with the team id both
	/// plain and run through fug.codificarId, the leader id, and the user id coded the same way.
	/// int.Parse throws if either id is not an integer.
	/// </summary>
	private IEnumerator db_btnEquipeParticiparClick()
	{
		string equipeId = this.transform.GetComponent<script_text>().texto;
		panel.fechar("panelEquipeParticipar");
		panel.abrir("panelAguarde");
		string url = fug.retornarUrlComunicacaoExterna();
		url+="db2.aspx?mtd=14&s="+Seguranca.Encrypt(Usuario.id)+"&eqid="+Seguranca.Encrypt(equipeId)+"&eqid2="+Seguranca.Encrypt(fug.codificarId(int.Parse(equipeId)).ToString())+"&li="+Seguranca.Encrypt(this.transform.Find("liderId").GetComponent<script_text>().texto)+"&s2="+Seguranca.Encrypt(fug.codificarId(int.Parse(Usuario.id)).ToString())+"&c="+Seguranca.Encrypt(Usuario.categoriaId.ToString());
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
		yield return cd.coroutine;
		var retornoWeb = cd.text;
		panel.fechar("panelAguarde");
		// If the current team element has category "0", a copy of it is appended to the same
		// parent before the fields below are overwritten.
		if(Usuario.equipe.Element("categoriaId").Value=="0")
		{
			XElement novaEquipe = new XElement(Usuario.equipe);
			Usuario.equipe.Parent.Add(novaEquipe);
		}
		Usuario.equipe.Element("categoriaId").Value = Usuario.categoriaId.ToString() ;
		Usuario.equipe.Element("equipeId").Value = equipeId;
		Usuario.equipe.Element("equipeNome").Value = this.transform.parent.Find("lblNomeEquipe").GetComponent<UILabel>().text;
		Usuario.equipe.Element("equipe_usuarioId_lider").Value = this.transform.Find("liderId").GetComponent<script_text>().texto;
		Usuario.equipe.Element("equipe_usuario_lider_nome").Value = this.transform.parent.Find("nomeLider").GetComponent<script_text>().texto;
		// Stores the eqcc value from the reply as conviteCascata, marks the invite code active,
		// and saves the user data locally before updating the team labels.
		Usuario.equipe.Element("conviteCascata").Value = (fug.retornarValorSeparacao(retornoWeb,"eqcc",";"));
		Usuario.equipe.Element("codigoConviteEquipeAtivado").Value = "1";		
		Usuario.atualizarLocal();
		panel.Find("panelEquipeAtual","lblNomeEquipeAtual").GetComponent<UILabel>().text = Usuario.equipe.Element("equipeNome").Value;
		panel.Find("panelEquipeAtual","lblNomeLiderAtual").GetComponent<UILabel>().text = Usuario.equipe.Element("equipe_usuario_lider_nome").Value;
		// The member list is built from the reply only when codigoErro is "0". The team screen
		// continuation runs either way.
		if(fug.retornarValorSeparacao(retornoWeb,"codigoErro",";")=="0")
		{
			listarMembrosPanelEquipe(retornoWeb);
		}	
		db_btnEquipeClick_continuacao();
			
	}
}
