/*
 * Drives the person-conversation panel, message deletion, the friend-list sync with the server,
 * and opening and closing the question-bank web view. State is passed through scene objects found
 * by name, mostly script_text components whose texto holds values such as the conversation
 * partner's user id and code. Server calls build a URL from fug.retornarUrlComunicacaoExterna()
 * with Seguranca.Encrypt-ed query values, wrap the coroutine from fug.w in CoroutineWithData, wait
 * on it, then read cd.text. Replies are split with fug.retornarValorSeparacao using a key and ";".
 * Deletion runs in order: Excluir opens a confirmation, and Sim gathers the selected items and
 * starts the server coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml.Linq;

public partial class script_btnClick  : MonoBehaviour {

	/// <summary>
	/// Sends one message and fills in the already displayed item `instancia` from the reply. When
	/// the stored partner user id is 0, the recipient is identified by origin id, social network id
	/// and the shown name (mtd=53). Otherwise both coded user ids and the recipient's guid or code
	/// are sent (mtd=52).
	/// </summary>
	IEnumerator btnPanelPessoaConversaEnviarClick_coroutine(Transform instancia, string mensagem) {
		string url = fug.retornarUrlComunicacaoExterna();
		int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
		// int.Parse throws if this field does not hold an integer, so it must always be set before
		// a send.
		int pessoaConversaParamUsuarioId = int.Parse(GameObject.Find("pessoaConversaParamUsuarioId").GetComponent<script_text>().texto);

		if(pessoaConversaParamUsuarioId == 0){
			string usuarioOrigemId = GameObject.Find("pessoaConversaParamUsuarioOrigemId").GetComponent<script_text>().texto;
			string redeSocialId = GameObject.Find("pessoaConversaParamRedeSocialId").GetComponent<script_text>().texto;
			url += "db2.aspx?mtd=53&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&uoid=" + Seguranca.Encrypt(usuarioOrigemId) + "&rsid=" + Seguranca.Encrypt(redeSocialId) + "&n=" + Seguranca.Encrypt(GameObject.Find("lblUsuarioConversaNome").GetComponent<UILabel>().text) + "&m=" + Seguranca.Encrypt(mensagem) + "&gr=" + Seguranca.Encrypt(Usuario.campoValor("guidTemp"));
			}else{
			int usuarioIdCod_outraPonta = fug.codificarId(pessoaConversaParamUsuarioId);
			string guidOuCodigo_destinatario = GameObject.Find("pessoaConversaParamCodigo").GetComponent<script_text>().texto;
			url += "db2.aspx?mtd=52&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&s3=" + Seguranca.Encrypt(pessoaConversaParamUsuarioId.ToString()) + "&s4=" + Seguranca.Encrypt(usuarioIdCod_outraPonta.ToString()) + "&gr=" + Seguranca.Encrypt(Usuario.campoValor("guidTemp")) + "&gd=" + Seguranca.Encrypt(guidOuCodigo_destinatario) + "&m=" + Seguranca.Encrypt(mensagem);
		}

		// Execution resumes here only after the wrapped coroutine finishes, so cd.text is read
		// after the reply is in.
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url, null));
		yield return cd.coroutine;
		string retornoWeb = cd.text;

		if(pessoaConversaParamUsuarioId == 0){
			string usuarioId_destinatario = fug.retornarValorSeparacao(retornoWeb, "usuarioId_destinatario", ";");
			string codigo_destinatario = fug.retornarValorSeparacao(retornoWeb, "codigo_destinatario", ";");
			string mensagemid = fug.retornarValorSeparacao(retornoWeb, "mensagemId", ";");
			string codigo_mensagem = fug.retornarValorSeparacao(retornoWeb, "codigo_mensagem", ";");

			instancia.Find("itemConversaEnviadaClick").GetComponent<Collider>().enabled = true;
			// Takes the second space-separated token of the current-culture date string as the
			// time, then keeps hours and minutes. For example, a token of 09:05:33 becomes 09:05.
			// This relies on the culture placing the time right after the first space.
			string hora = System.DateTime.Now.ToString().Split(' ')[1];
			string[] horaSplit = hora.Split(':');
			hora = horaSplit[0] + ":" + horaSplit[1];
			instancia.Find("lblDataHoraEnviada").GetComponent<UILabel>().text = hora;
			instancia.Find("id").GetComponent<script_text>().texto = mensagemid;
			instancia.Find("codigo").GetComponent<script_text>().texto = codigo_mensagem;
			
			// Stores the server-assigned recipient id and code in the panel parameters. A later
			// send then sees a non-zero partner id and takes the mtd=52 branch.
			GameObject.Find("pessoaConversaParamUsuarioId").GetComponent<script_text>().texto = usuarioId_destinatario;
			GameObject.Find("id").GetComponent<script_text>().texto = mensagemid;
			GameObject.Find("pessoaConversaParamCodigo").GetComponent<script_text>().texto = codigo_destinatario;
			GameObject.Find("pessoaConversaParamPrsp").GetComponent<script_text>().texto = "0";
			// The item referenced by script_itemReferencia gets the same code, user id and prsp
			// "0", so that list entry matches the conversation parameters.
			Transform pessoaConversaParamPrspRef = GameObject.Find("pessoaConversaParamPrspRef").GetComponent<script_itemReferencia>().item;
			pessoaConversaParamPrspRef.Find("codigo").GetComponent<script_text>().texto = codigo_destinatario;
			pessoaConversaParamPrspRef.Find("usuarioId").GetComponent<script_text>().texto = usuarioId_destinatario;
			pessoaConversaParamPrspRef.Find("prsp").GetComponent<script_text>().texto = "0";
		}
		else{
			string id = fug.retornarValorSeparacao(retornoWeb, "id", ";");
			string codigo = fug.retornarValorSeparacao(retornoWeb, "codigo", ";");

			instancia.Find("itemConversaEnviadaClick").GetComponent<Collider>().enabled = true;
			string hora = System.DateTime.Now.ToString().Split(' ')[1];
			string[] horaSplit = hora.Split(':');
			hora = horaSplit[0] + ":" + horaSplit[1];
			instancia.Find("lblDataHoraEnviada").GetComponent<UILabel>().text = hora;
			instancia.Find("id").GetComponent<script_text>().texto = id;
			instancia.Find("codigo").GetComponent<script_text>().texto = codigo;

			string pessoaConversaPanelRetornoRef = GameObject.Find("pessoaConversaPanelRetornoRef").GetComponent<script_text>().texto;

			if(pessoaConversaPanelRetornoRef == string.Empty || pessoaConversaPanelRetornoRef == "panelPerfil" || pessoaConversaPanelRetornoRef == "panelOnlineDerrota"){
				//enviar pela conexao do game se estiver em partida, pois o tcp com o game abre a comunicacao mais rapido
				string parametro = id + "____" + codigo + "____" + Seguranca.Encrypt(mensagem).Replace("=", "!").Replace("____", " ");
				// The parameter is id____codigo____message. '=' in the encrypted text becomes '!',
				// and any "____" becomes a space, so the separator stays unique. A new Guid gives
				// each send its own "chat_" action name.
				GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().enviarAcao("chat_" + Guid.NewGuid().ToString(), parametro);
			}
		}
	}

	/// <summary>
	/// Does nothing while the selection count is "0". Otherwise it registers the confirmation's Não
	/// button with script_tecla.adicionarVolta before opening the panel.
	/// </summary>
	void btnPanelPessoaConversaExcluirClick() {
		if(GameObject.Find("quantidadeConversasSelecionadas").GetComponent<script_text>().texto == "0"){
			return;
		}
		
		script_tecla.adicionarVolta(panel.Find("panelPessoaConversaConfirmarExclusao", "btnConversaExcluirNaoClick"));
		panel.abrir("panelPessoaConversaConfirmarExclusao", 4);
	}

	/// <summary>
	/// Pops the entry pushed by btnPanelPessoaConversaExcluirClick with removerVolta, so opening
	/// and closing must stay paired.
	/// </summary>
	void btnConversaExcluirNaoClick(){
		script_tecla.removerVolta();
		panel.fechar("panelPessoaConversaConfirmarExclusao", 4);
	}

	void btnConversaExcluirSimClick(){
		// Reuses the Não handler so the confirmation closes and its removerVolta runs before the
		// items are processed.
		btnConversaExcluirNaoClick();

		Transform table = GameObject.Find("panelPessoaConversaScrollView/table").transform;
		int quantidade = table.childCount;

		System.Text.StringBuilder mensagens = new System.Text.StringBuilder();
		// Walks the children from last to first. An item counts as selected when the borda sprite
		// under either its received or sent click area is enabled.
		for(int i = quantidade - 1; i >= 0; i--){
			bool borda_recebida = table.GetChild(i).Find("itemConversaRecebidaClick/borda").GetComponent<UISprite>().enabled;
			bool borda_enviada = table.GetChild(i).Find("itemConversaEnviadaClick/borda").GetComponent<UISprite>().enabled;

			if(borda_recebida || borda_enviada){
				// Only a selected last child sets pessoaConversaParamAtualizarAposExclusao to "1".
				if(i == quantidade - 1){
					GameObject.Find("pessoaConversaParamAtualizarAposExclusao").GetComponent<script_text>().texto = "1";
				}

				Transform item = table.GetChild(i);

				// Builds entries of id,codigo,flag separated by ";", where the flag is 0 for
				// received and 1 for sent. For example, a selected sent item 12/abc after a
				// received item 9/xyz gives "12,abc,1;9,xyz,0", because the walk runs from last to
				// first.
				if(mensagens.ToString().Length > 0){
					mensagens.Append(";");
				}

				mensagens.Append(item.Find("id").GetComponent<script_text>().texto);
				mensagens.Append(",");
				mensagens.Append(item.Find("codigo").GetComponent<script_text>().texto);
				mensagens.Append(",");

				if(borda_recebida){
					mensagens.Append("0");
					GameObject.Destroy(table.GetChild(i).gameObject);
				}
				else if(borda_enviada){
					mensagens.Append("1");
					GameObject.Destroy(table.GetChild(i).gameObject);
				}
			}
		}

		// After removal it repositions the table, resets the count, swaps the select and deselect
		// buttons, then disables Excluir and tints it pink.
		table.GetComponent<UITable>().repositionNow = true;
		GameObject.Find("quantidadeConversasSelecionadas").GetComponent<script_text>().texto = "0";
		fug.ativarDesativarBotao(GameObject.Find("btnPanelPessoaConversaSelecionarTudoClick"), true, true);
		fug.ativarDesativarBotao(GameObject.Find("btnPanelPessoaConversaDeselecionarTudoClick"), false, false);

		GameObject.Find("btnPanelPessoaConversaExcluirClick").GetComponent<Collider>().enabled = false;
		GameObject.Find("btnPanelPessoaConversaExcluirClick/Background").GetComponent<UISprite>().color = new Color(1.0f, 0.75f, 0.75f);

		// The server call is skipped when no bordered item was found, even if the counter had been
		// non-zero.
		if(mensagens.ToString().Length > 0){
			StartCoroutine(btnConversaExcluirSimClick_coroutine(mensagens.ToString()));
		}
	}
	
	/// <summary>
	/// Sends the selection string with mtd=54. The reply text is not read.
	/// </summary>
	IEnumerator btnConversaExcluirSimClick_coroutine(string selecaoMensagens) {
		int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
		string url = fug.retornarUrlComunicacaoExterna();
		url += "db2.aspx?mtd=54&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&m=" + Seguranca.Encrypt(selecaoMensagens);
		
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url, null));
		yield return cd.coroutine;
	}

	public void atualizarListaAmigosServidor(){
		StartCoroutine(atualizarListaAmigosServidor_coroutine());
	}

	/// <summary>
	/// Without cached friend data it starts script_Facebook2.recuperarAmigos, passing
	/// "atualizarListaAmigosServidor" among its arguments, and exits without contacting the server.
	/// </summary>
	public IEnumerator atualizarListaAmigosServidor_coroutine(){
		if(Usuario.facebookDadosAmigos.Length == 0){
			print("atualizarListaAmigosServidor_coroutine - Usuario.facebookDadosAmigos.Length:" + Usuario.facebookDadosAmigos.Length.ToString());
			StartCoroutine(GameObject.Find("_Facebook").GetComponent<script_Facebook2>().recuperarAmigos("btnVazioClick", "atualizarListaAmigosServidor", string.Empty, false));
			yield break;
		}
		else{
			print("atualizarListaAmigosServidor_coroutine - Usuario.facebookDadosAmigos.Length:" + Usuario.facebookDadosAmigos.Length.ToString());
		}

		int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));

		string url = fug.retornarUrlComunicacaoExterna();
		url += "db2.aspx?mtd=43&s=" + Seguranca.Encrypt(Usuario.id) + 
			"&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) +
			"&t=" + Seguranca.Encrypt(Usuario.xdoc.Root.Element("usuario").Element("chaveAleatoria").Value) + 
			"&rs=" + Seguranca.Encrypt(Usuario.redeSocialId);

		/*
		 * Comando 43 - atualizar a lista de amigos
		 * enviar esse comando pra atualizar a lista de amigos no banco
		 */

		WWWForm form = new WWWForm();
		// The raw friend data, with newlines removed, goes encrypted in the POST field "la" rather
		// than in the URL.
		form.AddField("la", Seguranca.Encrypt(Usuario.facebookDadosAmigos.Replace("\n", string.Empty)));

		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url, form));
		yield return cd.coroutine;

		string retornoWeb = cd.text;
		
		// The "retorno" value has '!' turned back into '=' before Seguranca.Decrypt. This mirrors
		// the '=' to '!' swap used when sending.
		Usuario.facebookDadosAmigosProspectados = Seguranca.Decrypt(fug.retornarValorSeparacao(retornoWeb, "retorno", ";").Replace("!", "="));
		Debug.Log("facebookDadosAmigosProspectados:" + Usuario.facebookDadosAmigosProspectados);
		
		bool cargaProc01TrouxeAmigos = false;

		// If the local document already holds any amigo element with a non-zero usuarioId, no
		// friends are built from the raw data below.
		foreach(XElement childNode in Usuario.xdoc.Root.Elements()){
			if(childNode.Name == "amigo" && childNode.Element("usuarioId").Value != "0"){
				cargaProc01TrouxeAmigos = true;
				break;
			}
		}

		if(!cargaProc01TrouxeAmigos){
			string xmlFacebookDadosAmigos = Usuario.facebookDadosAmigos;
			// FB retorna esses caracteres sem o ser necessidade
			xmlFacebookDadosAmigos = xmlFacebookDadosAmigos.Replace("\r", string.Empty).Replace("\n", string.Empty).Replace("  ", string.Empty).Replace("\" ", "\"").Replace(" \"", "\"");

			// The JSON is parsed by string splitting. Each "name":" marker starts a piece, and
			// piece 0 is the prefix, so the loop starts at 1. For example, the piece
			// Ana","id":"123"},{ yields nome "Ana" after Regex.Unescape and facebookId "123", cut
			// at the next quote.
			if(xmlFacebookDadosAmigos.StartsWith("{\"data\":[{\"name\":")){
				string[] listaSplit = xmlFacebookDadosAmigos.Replace("\"name\":\"", "|").Split('|');
				
				for(int i = 1; i <= listaSplit.Length - 1; i++){
					string[] nomeComFbId = listaSplit[i].Replace("\",\"id\":\"", "|").Split('|');
					string nome = System.Text.RegularExpressions.Regex.Unescape(nomeComFbId[0]);
					string facebookId = nomeComFbId[1].Replace("\"", "|").Split('|')[0];
					
					// Each friend gets fixed defaults: usuarioId "0", usuarioOrigemId "1",
					// imagemEstiloId "2", and empty date, code and guid.
					XElement xeAmigo = new XElement("amigo");
					xeAmigo.Add(new XElement("usuarioId"));
					xeAmigo.Element("usuarioId").Value = "0";
					xeAmigo.Add(new XElement("usuarioOrigemId"));
					xeAmigo.Element("usuarioOrigemId").Value = "1"; //facebook 
					xeAmigo.Add(new XElement("dataUltimoConvite"));
					xeAmigo.Element("dataUltimoConvite").Value = string.Empty;
					xeAmigo.Add(new XElement("codigo"));
					xeAmigo.Element("codigo").Value = string.Empty;
					xeAmigo.Add(new XElement("imagemEstiloId"));
					xeAmigo.Element("imagemEstiloId").Value = "2";
					xeAmigo.Add(new XElement("personagemGuid"));
					xeAmigo.Element("personagemGuid").Value = string.Empty;
					xeAmigo.Add(new XElement("prsp"));
					
					// prsp is "1" when the Facebook id occurs as a substring anywhere in the
					// decrypted prospect string.
					if(Usuario.facebookDadosAmigosProspectados.IndexOf(facebookId) >= 0){
						xeAmigo.Element("prsp").Value = "1";
					}
					else{
						xeAmigo.Element("prsp").Value = "0";
					}
					
					xeAmigo.Add(new XElement("redeSocialId"));
					xeAmigo.Element("redeSocialId").Value = facebookId;
					xeAmigo.Add(new XElement("nome"));
					xeAmigo.Element("nome").Value = nome;
					
					Usuario.xdoc.Root.Add(xeAmigo);
				}
				
				// Saves the document once, after every friend is appended. This happens only when
				// the data matched the expected prefix.
				Usuario.atualizarLocal();
			}
		}
	}

	/// <summary>
	/// Set after the first subscription to the web view events, so later clicks do not add
	/// duplicate handlers.
	/// </summary>
	bool webViewColabEventos;

	/// <summary>
	/// Encrypted values have '=' escaped as %3D and the category name is URL-escaped. Music fades
	/// to 0 over 2 seconds, the scenario camera is turned off after 1 second, and after 3 seconds
	/// the wait panel gives way to the return panel.
	/// </summary>
	void db_btnBancoQuestoesClick(){
		int idCod = fug.codificarId(int.Parse(Usuario.id));
		string plataforma = fug.plataforma();
		string parametros = "?s=" + Seguranca.Encrypt(Usuario.id).Replace("=", "%3D") + "&s2=" + Seguranca.Encrypt(idCod.ToString()).Replace("=", "%3D") + "&plataforma=" + plataforma + "&i=" + Usuario.idiomaId() + "&guid=" + Usuario.campoValor("guidTemp") + "&cid=" + Usuario.categoriaId.ToString() + "&c=" + WWW.EscapeURL(Usuario.categoriaNome);
		string urluniWebViewColab = "https://colab.example/colab/Default.aspx" + parametros;
		print(urluniWebViewColab);

		iTween.AudioTo(GameObject.Find("trilhaSonora").gameObject, iTween.Hash("volume", 0, "ignoretimescale", true, "time", 2));
		StartCoroutine(db_btnBancoQuestoesClick_desativarCamera());
		
		panel.fechar("panelMenuInicial2",4);
		panel.abrir("panelAguarde", 1);
		panel.abrir("panelBgPadrao", 4);

		GameObject.FindGameObjectWithTag("UniWebViewColab").GetComponent<UniWebView>().zoomEnable = true;
		GameObject.FindGameObjectWithTag("UniWebViewColab").GetComponent<UniWebView>().url = urluniWebViewColab;
		GameObject.FindGameObjectWithTag("UniWebViewColab").GetComponent<UniWebView>().Load();
		if(!webViewColabEventos){
		webViewColabEventos = true;
		// Returning false keeps the web view from closing itself. It is hidden and the menu is
		// restored through fecharUniWebViewColab instead.
		GameObject.FindGameObjectWithTag("UniWebViewColab").GetComponent<UniWebView>().OnWebViewShouldClose += delegate(UniWebView webView) {
			GameObject.FindGameObjectWithTag("UniWebViewColab").GetComponent<UniWebView>().Hide();
			fecharUniWebViewColab();
			return false;
		};
		
		// A message whose path is "sair" closes the web view the same way.
		GameObject.FindGameObjectWithTag("UniWebViewColab").GetComponent<UniWebView>().OnReceivedMessage += delegate(UniWebView webView, UniWebViewMessage message) {
			if(message.path == "sair"){
				fecharUniWebViewColab();
			}
		};
		}

		StartCoroutine(db_btnBancoQuestoesClick_coroutine());
	}

	/// <summary>
	/// Undoes what db_btnBancoQuestoesClick set up. It reactivates the camera, reopens the menu,
	/// closes the overlay panels, and fades the music back to script_volumeOriginal's volume. It
	/// then unloads unused assets and forces a collection.
	/// </summary>
	void fecharUniWebViewColab(){
		GameObject.FindGameObjectWithTag("UniWebViewColab").GetComponent<UniWebView>().Hide();

		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().camera1_cenario.gameObject.SetActive(true);
		panel.abrir("panelMenuInicial2", 1);
		panel.fechar("panelAguarde", 0);
		panel.fechar("panelBancoQuestoesRetornar", 1);
		panel.fechar("panelBgPadrao", 4);
		
		iTween.AudioTo(GameObject.Find("trilhaSonora").gameObject, iTween.Hash("volume", GameObject.Find("trilhaSonora").GetComponent<script_volumeOriginal>().volume, "ignoretimescale", true, "time", 2));
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	IEnumerator db_btnBancoQuestoesClick_coroutine() {
		yield return new WaitForSeconds(3);
		panel.fechar("panelAguarde", 0);
		panel.abrir("panelBancoQuestoesRetornar", 0);
	}

	/// <summary>
	/// Performs the same restoration as fecharUniWebViewColab, except that it does not hide the
	/// UniWebView or close panelBancoQuestoesRetornar.
	/// </summary>
	public void retornoUnityWebPlayer(string p){
		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().camera1_cenario.gameObject.SetActive(true);
		panel.abrir("panelMenuInicial2", 1);
		panel.fechar("panelAguarde", 1);
		panel.fechar("panelBgPadrao", 4);

		iTween.AudioTo(GameObject.Find("trilhaSonora").gameObject, iTween.Hash("volume", GameObject.Find("trilhaSonora").GetComponent<script_volumeOriginal>().volume, "ignoretimescale", true, "time", 2));
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	/// <summary>
	/// Restores only the camera and music and runs the cleanup, leaving the panels as they are.
	/// </summary>
	public void retornoUnityWebPlayerCupom(string p){
		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().camera1_cenario.gameObject.SetActive(true);
		iTween.AudioTo(GameObject.Find("trilhaSonora").gameObject, iTween.Hash("volume", GameObject.Find("trilhaSonora").GetComponent<script_volumeOriginal>().volume, "ignoretimescale", true, "time", 2));
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	/// <summary>
	/// Like retornoUnityWebPlayer, but it also calls reloadEnergy(false) on the game manager.
	/// </summary>
	public void retornoUnityWebPlayerWebAd(string p){
		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().camera1_cenario.gameObject.SetActive(true);
		panel.abrir("panelMenuInicial2", 1);
		panel.fechar("panelAguarde", 1);
		panel.fechar("panelBgPadrao", 4);
		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().reloadEnergy(false);
		iTween.AudioTo(GameObject.Find("trilhaSonora").gameObject, iTween.Hash("volume", GameObject.Find("trilhaSonora").GetComponent<script_volumeOriginal>().volume, "ignoretimescale", true, "time", 2));
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	/// <summary>
	/// The 1-second delay lets the web view start loading before the scenario camera is switched
	/// off.
	/// </summary>
	IEnumerator db_btnBancoQuestoesClick_desativarCamera() {
		yield return new WaitForSeconds(1);
		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().camera1_cenario.gameObject.SetActive(false);
	}

	void btnMensagemPopupSairClick(){
		bool foiAcaoDeMensagemPopup = false;
		
		// Closes the popup only when it exists, its UIPanel is enabled, and its alpha is exactly
		// 1.
		if(GameObject.Find("panelMensagemPopup") && GameObject.Find("panelMensagemPopup").GetComponent<UIPanel>().enabled && GameObject.Find("panelMensagemPopup").GetComponent<UIPanel>().alpha == 1){
			foiAcaoDeMensagemPopup = true;
		}
		
		if(foiAcaoDeMensagemPopup){
			panel.fechar("panelMensagemPopup", 1);
		}
	}

	/// <summary>
	/// Opens the profile of the current opponent held by the game manager's adversario.
	/// </summary>
	void db_btnFinalPartida_04_PerfilClick(){
		informacoesJogadorOnline adversario = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().adversario;
		StartCoroutine(abrirPerfilPessoaClick_coroutine(true, adversario.usuarioId, adversario.nome, adversario.imagemEstiloId, adversario.usuarioOrigemId, adversario.redeSocialId, null, string.Empty));
	}
	
	/// <summary>
	/// Swaps the popup for the conversation panel. The opponent's image is taken from the texture
	/// already shown on the end-of-match report panel.
	/// </summary>
	void btnMensagemPopupClick(){
		informacoesJogadorOnline adversario = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().adversario;
		panel.fechar("panelMensagemPopup", 1);
		panel.abrir("panelPessoaConversa", 1);
		StartCoroutine(abrirPanelConversa(string.Empty, panel.Find("panelRelatorioPontosGanhos", "db_btnFinalPartida_04_PerfilClick/Texture").GetComponent<UITexture>().mainTexture, adversario.nome, Usuario.id, adversario.usuarioId, adversario.codigo, "0", adversario.imagemEstiloId, adversario.usuarioOrigemId, adversario.redeSocialId, null));
	}
}
