/*
 * Drives the friend-request list on the profile screen and the profile-photo screens. The list
 * coroutine clears the table, asks the server for requests, builds one row per request from a
 * template item, and stores each field in hidden text components on the row. Row buttons read
 * those fields back, remove the row, lower the notification counters and send the matching request
 * to the server without waiting for a reply. The photo handlers switch Usuario.imagemEstiloId
 * between "1", "2" and "3", keep a Texture2D copy of the character render texture across scene
 * loads, and report the chosen style to the server.
 */
using UnityEngine; 
using System.Collections; 
using System.Collections.Generic; 
using System.Xml.Linq; 
using System.Linq; 
using System;

public partial class script_btnClick : MonoBehaviour
{
    /// <summary>
    /// Coroutine that opens the request panel, hides the profile badge, and shows "Aguarde..."
    /// until the server reply arrives, then fills the list or shows the empty message.
    /// </summary>
    IEnumerator btnpanelPerfil_Menu_01b_btnpanelPerfilPedidosAmizadeClick()
	{
		panel.fechar("panelPerfil");
		panel.abrir("panelPerfilPedidoAmizade");
		panel.Find("panelPerfil","btnpanelPerfil_Menu_01b_btnpanelPerfilPedidosAmizadeClick/bgNotificacao").GetComponent<UISprite>().enabled = false;
		panel.Find("panelPerfil","btnpanelPerfil_Menu_01b_btnpanelPerfilPedidosAmizadeClick/lblNotificacao").GetComponent<UILabel>().enabled = false;
		
		// Mensagem "Aguarde..."
		panel.Find("panelPerfilPedidoAmizade","lblAguarde").GetComponent<UILabel>().enabled = true;
		
		// Mensagem "Nenhum pedido de amizade pendente"
		panel.Find("panelPerfilPedidoAmizade","lblNenhumPedidoAmizadePendente").GetComponent<UILabel>().enabled = false;
		
		// Rows from an earlier opening are removed first, so opening the panel again does not
		// duplicate entries.
		fug.eliminarChildren(panel.Find("panelPerfilPedidoAmizade","Table"));
		
		// Usuario.id must parse as an int, or int.Parse throws before any request is sent; the
		// same holds in every handler below that builds a server URL.
		int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
		string url = fug.retornarUrlComunicacaoExterna();
		url = url + "db2.aspx?mtd=73&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&g=" + Usuario.campoValor("guidTemp");
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
		// Waits for the server reply; cd.text then holds the whole response body.
		yield return cd.coroutine;
		string retornoWeb = cd.text;
		
		panel.Find("panelPerfilPedidoAmizade","lblAguarde").GetComponent<UILabel>().enabled = false;
		
		print(retornoWeb);
		print(retornoWeb.Length);
		// An empty body is the only case treated as "no pending requests"; any other text goes
		// down the parsing branch.
		if (retornoWeb == string.Empty)
		{
			panel.Find("panelPerfilPedidoAmizade","lblNenhumPedidoAmizadePendente").GetComponent<UILabel>().enabled = true;
		}
		else
		{
			Transform clipScrollView = panel.Find("panelPerfilPedidoAmizade","clipScrollView");
			// Rows are cloned from the template Transform held by the itemRef component and not
			// from a prefab asset.
			Transform instanciaRef = panel.Find("panelPerfilPedidoAmizade","itemRef").GetComponent<script_itemReferencia>().item;
			// Requests are separated by ';'. Within one item, each field is looked up by name
			// through fug.retornarValorSeparacao with ',' as the separator.
			string[] itens = retornoWeb.Split( ";"[0] ); 
			for (int i=0; i<=itens.Length-1; i++)
			{
				Transform instancia = (Transform)Instantiate(instanciaRef, instanciaRef.position, instanciaRef.rotation);
				instancia.gameObject.SetActive(true);
				// Assigning parent keeps the world scale, so the next line puts back the
				// template's local scale, which the row would otherwise lose under Table.
				instancia.parent = clipScrollView.Find("Table");
				instancia.localScale = instanciaRef.localScale;
				
				string dados = itens[i];
				string pedidoEnviado = fug.retornarValorSeparacao(dados,"pedidoEnviado",",");
				string usuarioId = fug.retornarValorSeparacao(dados,"usuarioId",",");
				string nome = fug.retornarValorSeparacao(dados,"nome",",");
				string usuarioOrigemId = fug.retornarValorSeparacao(dados,"usuarioOrigemId",",");
				string imagemEstiloId = fug.retornarValorSeparacao(dados,"imagemEstiloId",",");
				string imagemPersonalizada = fug.retornarValorSeparacao(dados,"imagemPersonalizada",",");
				string redeSocialId = fug.retornarValorSeparacao(dados,"redeSocialId",",");
				string personagemGuid = fug.retornarValorSeparacao(dados,"personagemGuid",",");
				string codigo = fug.retornarValorSeparacao(dados,"codigo",",");
				string masculino = fug.retornarValorSeparacao(dados,"masculino",",");
				
				// The ids are kept in hidden script_text fields on the row, because the button
				// handlers later read them from this.transform.parent and nowhere else.
				instancia.Find("usuarioId").GetComponent<script_text>().texto = usuarioId;
				instancia.Find("usuarioOrigemId").GetComponent<script_text>().texto = usuarioOrigemId;
				instancia.Find("imagemEstiloId").GetComponent<script_text>().texto = imagemEstiloId;
				instancia.Find("redeSocialId").GetComponent<script_text>().texto = redeSocialId;
				instancia.Find("personagemGuid").GetComponent<script_text>().texto = personagemGuid;
				instancia.Find("codigo").GetComponent<script_text>().texto = codigo;
				instancia.Find("imagemPersonalizada").GetComponent<script_text>().texto = imagemPersonalizada;
				instancia.Find("lblNome").GetComponent<UILabel>().text = nome;
				
				// Where pedidoEnviado is "1", the row shows the awaiting text and disables accept
				// and reject, leaving only cancel. Any other value, including empty, shows the
				// received text and disables cancel.
				if (pedidoEnviado == "1")
				{
					// The title comes from a text object found in the scene, so
					// txtAguardandoAprovacao must exist when this runs, or GameObject.Find returns
					// null and the call throws.
					instancia.Find("lblTitulo").GetComponent<UILabel>().text = GameObject.Find("txtAguardandoAprovacao").GetComponent<script_text>().texto; //"Aguardando aprovação...";
					instancia.Find("btnPedidoAmizadeAceitarClick").gameObject.ativarDesativarBotao(false);
					instancia.Find("btnPedidoAmizadeRecusarClick").gameObject.ativarDesativarBotao(false);
				}
				else
				{
					instancia.Find("lblTitulo").GetComponent<UILabel>().text = GameObject.Find("txtSolicitacaoRecebida").GetComponent<script_text>().texto; //"Solicitação recebida";
					instancia.Find("btnPedidoAmizadeCancelarClick").gameObject.ativarDesativarBotao(false);
				}
				
				// Carregar imagem
				StartCoroutine(carregarImagemPerfil(instancia.Find("imagem"),string.Empty,masculino,usuarioOrigemId,
					string.Empty,redeSocialId,personagemGuid,imagemEstiloId,imagemPersonalizada));
			}
			
			// After all rows are added, the table is told to lay itself out again and the scroll
			// view is refreshed before the forced scroll resets the position.
			panel.Find("panelPerfilPedidoAmizade","Table").GetComponent<UITable>().repositionNow = true;
			clipScrollView.GetComponent<UIScrollView>().UpdateScrollbars();
			clipScrollView.GetComponent<UIScrollView>().UpdatePosition();
			
			// Ajustar scroll para a posição inicial
			StartCoroutine(forcarScroll(clipScrollView.gameObject,1f,.0f));
		}
	}
    
    
    /// <summary>
    /// Reopens the profile, refreshes its received messages, closes this panel and pops the
    /// back-key entry.
    /// </summary>
    void db_btnPedidoAmizade_VoltarClick()
    {
    	panel.abrir("panelPerfil");
    	btnpanelPerfilMensagensRecebidasClick();
		panel.fechar("panelPerfilPedidoAmizade");
		script_tecla.removerVolta();
    }
    
    
    /// <summary>
    /// Runs on a row button: aceitar is "1" for accept or "0" for reject and is passed on unchanged
    /// to the shared step and to the server.
    /// </summary>
    void aceitarRecusarPedidoAmizade(string aceitar)
    {
    	// A child count of 1 means this row is the last one left in the table, so the empty
    	// message is shown before it goes.
    	if (this.transform.parent.parent.childCount == 1)
		{
			panel.Find("panelPerfilPedidoAmizade","lblNenhumPedidoAmizadePendente").GetComponent<UILabel>().enabled = true;
		}
    	
    	// Unity's Destroy takes effect at the end of the frame, so the reads below still find the
    	// row's children.
    	Destroy(this.transform.parent.gameObject);
		panel.Find("panelPerfilPedidoAmizade","Table").GetComponent<UITable>().repositionNow = true;
		
		string amigoUsuarioId = this.transform.parent.Find("usuarioId").GetComponent<script_text>().texto;
		string amigoCodigo = this.transform.parent.Find("codigo").GetComponent<script_text>().texto;
		string nome = this.transform.parent.Find("lblNome").GetComponent<UILabel>().text;
		string imagemEstiloId = this.transform.parent.Find("imagemEstiloId").GetComponent<script_text>().texto;
		string usuarioOrigemId = this.transform.parent.Find("usuarioOrigemId").GetComponent<script_text>().texto;
		string redeSocialId = this.transform.parent.Find("redeSocialId").GetComponent<script_text>().texto;
		string personagemGuid = this.transform.parent.Find("personagemGuid").GetComponent<script_text>().texto;
		string imagemPersonalizada = this.transform.parent.Find("imagemPersonalizada").GetComponent<script_text>().texto;
		
		aceitarRecusarPedidoAmizade_processoComum
		(
			aceitar,
			nome,
			amigoUsuarioId,
			amigoCodigo,
			imagemEstiloId,
			usuarioOrigemId,
			redeSocialId, 
			personagemGuid,
			imagemPersonalizada
		);
    }
    
    
    /// <summary>
    /// Shared step for accept and reject. Only accept adds the friend to the local XML; both lower
    /// the two badges and send the answer to the server.
    /// </summary>
    void aceitarRecusarPedidoAmizade_processoComum
    (
    	string aceitar,
		string nome,
		string amigoUsuarioId,
		string amigoCodigo,
		string imagemEstiloId,
		string usuarioOrigemId,
		string redeSocialId, 
		string personagemGuid,
		string imagemPersonalizada
	)
    {
    	if (aceitar == "1")
		{
			// The new amigo element holds the row's fields, plus empty prsp, userName and
			// dataUltimoConvite elements, and goes under the root of Usuario.xdoc before
			// Usuario.atualizarLocal is called.
			XElement amigo = new XElement("amigo");

			XElement elUsuarioId = new XElement("usuarioId");
			elUsuarioId.Value = amigoUsuarioId;
			amigo.Add(elUsuarioId);

			XElement elCodigo = new XElement("codigo");
			elCodigo.Value = amigoCodigo;
			amigo.Add(elCodigo);

			XElement elImagemEstiloId = new XElement("imagemEstiloId");
			elImagemEstiloId.Value = imagemEstiloId;
			amigo.Add(elImagemEstiloId);

			XElement elUsuarioOrigemId = new XElement("usuarioOrigemId");
			elUsuarioOrigemId.Value = usuarioOrigemId;
			amigo.Add(elUsuarioOrigemId);

			XElement elRedeSocialId = new XElement("redeSocialId");
			elRedeSocialId.Value = redeSocialId;
			amigo.Add(elRedeSocialId);

			XElement elPersonagemGuid = new XElement("personagemGuid");
			elPersonagemGuid.Value = personagemGuid;
			amigo.Add(elPersonagemGuid);

			XElement elImagemPersonalizada = new XElement("imagemPersonalizada");
			elImagemPersonalizada.Value = imagemPersonalizada;
			amigo.Add(elImagemPersonalizada);

			XElement elNome = new XElement("nome");
			elNome.Value = nome;
			amigo.Add(elNome);
			
			XElement elPrsp = new XElement("prsp");
			amigo.Add(elPrsp);

			XElement elUserName = new XElement("userName");
			amigo.Add(elUserName);

			XElement elDataUltimoConvite = new XElement("dataUltimoConvite");
			amigo.Add(elDataUltimoConvite);

			Usuario.xdoc.Root.Add(amigo);
			Usuario.atualizarLocal();
		}
		
		// Badge text containing "+" or empty text is left alone. A numeric badge is lowered by
		// one: "3" becomes "2", while "1" gives 0, which hides both the badge sprite and its
		// label.
		string textoNotificacao = panel.Find("panelMenuInicial2","db_btnPerfilClick/lblNotificacao").GetComponent<UILabel>().text;
		if (!textoNotificacao.Contains("+") && textoNotificacao != string.Empty)
		{
			int novoValorNotificacao = int.Parse(textoNotificacao) - 1;
			if (novoValorNotificacao > 0)
			{
				panel.Find("panelMenuInicial2","db_btnPerfilClick/lblNotificacao").GetComponent<UILabel>().text = novoValorNotificacao.ToString();
			}
			else
			{
				panel.Find("panelMenuInicial2","db_btnPerfilClick/bgNotificacao").GetComponent<UISprite>().enabled = false;
				panel.Find("panelMenuInicial2","db_btnPerfilClick/lblNotificacao").GetComponent<UILabel>().enabled = false;
			}
		}
		
		// The same decrement rule applies to the badge on the profile's friend-request button.
		textoNotificacao =  panel.Find("panelPerfil","btnpanelPerfil_Menu_01b_btnpanelPerfilPedidosAmizadeClick/lblNotificacao").GetComponent<UILabel>().text;
		if (!textoNotificacao.Contains("+") && textoNotificacao != string.Empty)
		{
			int novoValorNotificacao = int.Parse(textoNotificacao) - 1;
			if (novoValorNotificacao > 0)
			{
				panel.Find("panelPerfil","btnpanelPerfil_Menu_01b_btnpanelPerfilPedidosAmizadeClick/lblNotificacao").GetComponent<UILabel>().text = novoValorNotificacao.ToString();
			}
			else
			{
				panel.Find("panelPerfil","btnpanelPerfil_Menu_01b_btnpanelPerfilPedidosAmizadeClick/bgNotificacao").GetComponent<UISprite>().enabled = false;
				panel.Find("panelPerfil","btnpanelPerfil_Menu_01b_btnpanelPerfilPedidosAmizadeClick/lblNotificacao").GetComponent<UILabel>().enabled = false;
			}
		}
		
		int usuarioIdCod = fug.codificarId(int.Parse( Usuario.id ));
		string url = fug.retornarUrlComunicacaoExterna();
		// The request carries the encrypted user id, the encoded id, the temporary guid, the
		// friend id, the answer and the friend code. Nothing waits on cd, so the UI does not
		// depend on the server reply.
		url = url + "db2.aspx?mtd=74&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&g=" + Usuario.campoValor("guidTemp") + "&s3=" + Seguranca.Encrypt(amigoUsuarioId) + "&a=" + Seguranca.Encrypt(aceitar) + "&c=" + Seguranca.Encrypt(amigoCodigo);
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
    }
    
    
    void btnPedidoAmizadeAceitarClick()
    {
    	aceitarRecusarPedidoAmizade("1");
    }
    
    void btnPedidoAmizadeRecusarClick()
    {
    	aceitarRecusarPedidoAmizade("0");
    }
     
    /// <summary>
    /// Withdraws a request this user sent. Row removal and the empty-message check work as in
    /// aceitarRecusarPedidoAmizade, but no badge changes and no local XML change happen here.
    /// </summary>
    void btnPedidoAmizadeCancelarClick()
    {
    	// Mensagem "Nenhum pedido de amizade pendente"
    	if (this.transform.parent.parent.childCount == 1)
		{
			panel.Find("panelPerfilPedidoAmizade","lblNenhumPedidoAmizadePendente").GetComponent<UILabel>().enabled = true;
		}
    	
    	Destroy(this.transform.parent.gameObject);
		panel.Find("panelPerfilPedidoAmizade","Table").GetComponent<UITable>().repositionNow = true;
		
		// Read after Destroy; this works because the destroy is deferred to the end of the frame.
		string amigoUsuarioId = this.transform.parent.Find("usuarioId").GetComponent<script_text>().texto;
		
		int usuarioIdCod = fug.codificarId(int.Parse( Usuario.id ));
		string url = fug.retornarUrlComunicacaoExterna();
		url = url + "db2.aspx?mtd=75&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&g=" + Usuario.campoValor("guidTemp") + "&s3=" + Seguranca.Encrypt(amigoUsuarioId);
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
    }
    
    
    /// <summary>
    /// Opens the requester's profile from the row's stored fields, and passes the texture already
    /// loaded into the row image, so the picture is not fetched again.
    /// </summary>
    void btnPedidoAmizadeVerPerfilClick()
    {
    	print(this.transform.parent);
    	print(this.transform.parent.Find("lblNome"));
    	print(this.transform.parent.Find("lblNome").GetComponent<UILabel>());
    	string nome = this.transform.parent.Find("lblNome").GetComponent<UILabel>().text;
		string usuarioId = this.transform.parent.Find("usuarioId").GetComponent<script_text>().texto;
		string redeSocialId = this.transform.parent.Find("redeSocialId").GetComponent<script_text>().texto;
		string imagemEstiloId = this.transform.parent.Find("imagemEstiloId").GetComponent<script_text>().texto;
		string usuarioOrigemId = this.transform.parent.Find("usuarioOrigemId").GetComponent<script_text>().texto;
		Texture imagem = this.transform.parent.Find("imagem").GetComponent<UITexture>().material.mainTexture;
		StartCoroutine(abrirPerfilPessoaClick_coroutine(false,usuarioId,nome,imagemEstiloId,usuarioOrigemId,
			redeSocialId,imagem,string.Empty));
    }
	
	// COMPARTILHAMENTO
	void db_btnConvidarClick()
	{
		// The three names passed are the dialog's callbacks in this class; the ok and error
		// handlers below are empty, so neither outcome changes anything here.
		GameObject.Find("_Facebook").GetComponent<script_Facebook2>().requestDialog("db_btnConvidarClick","db_btnConvidarOk","db_btnConvidarErro",string.Empty,"Max Quiz");
	}
	
	void db_btnConvidarOk()
	{
	}
	
	void db_btnConvidarErro()
	{
	}
    
    
	void btnPanelLoginEmailNovoAjudaClick()
	{
		// The message box shows the text of a label found by name in the scene.
		panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("lblInformacoesQuizRelevante").GetComponent<UILabel>().text);
	}
	                          
	
	/// <summary>
	/// Saves the new e-mail login form to PlayerPrefs, because the photo scene is loaded next and
	/// these panel values are lost with the scene.
	/// </summary>
	void iconePerfilLoginEmailNovoClick()
	{
		// Salvar informações antes de mudar de scene
		PlayerPrefs.SetString("LoginEmail_EMAIL",panel.Find("panelPerfilLoginEmailNovo","cabecalho/lblTitulo").GetComponent<UILabel>().text);
		PlayerPrefs.SetString("LoginEmail_NOME",panel.Find("panelPerfilLoginEmailNovo","txtLoginNovoNome").GetComponent<UIInput>().value);
		PlayerPrefs.SetString("LoginEmail_SOBRENOME",panel.Find("panelPerfilLoginEmailNovo","txtLoginNovoSobreNome").GetComponent<UIInput>().value);
		// The year and day are stored as picker values, but the month is stored as the text
		// picker's selected index.
		PlayerPrefs.SetInt("LoginEmail_ANO",panel.Find("panelPerfilLoginEmailNovo","seletorAnoMaxQuiz").GetComponent<IPNumberPicker>().CurrentValue);
		PlayerPrefs.SetInt("LoginEmail_MES",panel.Find("panelPerfilLoginEmailNovo","seletorMesMaxQuiz").GetComponent<IPTextPicker>().SelectedIndex);
		PlayerPrefs.SetInt("LoginEmail_DIA",panel.Find("panelPerfilLoginEmailNovo","seletorDiaMaxQuiz").GetComponent<IPNumberPicker>().CurrentValue);
		// LoginEmail_MASCULINO is written only when one of the two toggles is on; when neither is
		// on, any earlier saved value stays.
		if (panel.Find("panelPerfilLoginEmailNovo","checkPanelLoginNovoMasculinoClick").GetComponent<UIToggle>().value)
		{
			PlayerPrefs.SetString("LoginEmail_MASCULINO","1");
		}
		else if (panel.Find("panelPerfilLoginEmailNovo","checkPanelLoginNovoFemininoClick").GetComponent<UIToggle>().value)
		{
			PlayerPrefs.SetString("LoginEmail_MASCULINO","0");
		}
		
		StartCoroutine(abrirScenePerfilFoto_coroutine("panelPerfilLoginEmailNovo"));
	}

    void abrirPanelPerfilFoto()
	{
		panel.abrir("panelPerfilFoto");
		
		if (Usuario.imagemEstiloId == "1")
		{
			// Style "1" shows the character's render texture as the icon.
			panel.Find("panelPerfilFoto","icone").GetComponent<UITexture>().mainTexture = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().RenderTextureProfilePictureP1;
		}
		
		// Desativar botão do Facebook caso o jogador esteja logado com outra rede social
		if (Usuario.usuarioOrigemId != "1")
		{
			if (GameObject.Find("btnPanelPerfilFoto_04_Facebook_Click"))
				Destroy(GameObject.Find("btnPanelPerfilFoto_04_Facebook_Click"));
		}
	}
	
	void btnPanelPerfilFotoVoltarClick()
	{
		// Inside the perfilFoto scene, going back means reloading the main scene. Otherwise the
		// photo panel is closed in place.
		if (Application.loadedLevelName == "perfilFoto")
		{
			StartCoroutine(btnPanelPerfilFotoVoltarClick_coroutine());
		}
		else
		{		
			// The back entry is removed before botaoVoltaAtual is read, so the returned button
			// belongs to the panel to return to, and its parent's name picks that panel.
			script_tecla.removerVolta();
			panel.fechar("panelPerfilFoto",1);
			Transform panelVoltarFoto = script_tecla.botaoVoltaAtual();
			string panelVoltarFotoNome = panelVoltarFoto.parent.name;
			panel.abrir(panelVoltarFotoNome,1);
			if (panelVoltarFotoNome == "panelPerfil")
			{
				GameObject.Find("menuUsuario").SendMessage("apresentarUsuarioContexto");
				
				// Reports the image style to the server without reconfiguring the profile icon.
				StartCoroutine(atualizarImagemEstiloServidor_coroutine(false));
				
				// Atualizar mensagens para atualizar a imagem nas msgs
				btnpanelPerfilMensagensRecebidasClick();
			}
			
		}
	}
	
	IEnumerator btnPanelPerfilFotoVoltarClick_coroutine()
	{
		// panelRetorno is copied into PlayerPrefs so the value is still there after the scene
		// load.
		PlayerPrefs.SetString("panelRetorno",GameObject.Find("_gerenciadorPerfilFoto").GetComponent<script_gerenciadorPerfilFoto>().panelRetorno);
		panel.fechar("panelPerfilFoto");
		panel.abrir("panelAguarde");
		
		yield return new WaitForSeconds(.5f);
		
		// The pixel copy made before entering the photo scene is released here, before the main
		// scene loads.
		if (Usuario.imagemCopia != null)
		{
			Destroy(Usuario.imagemCopia);
		}
		
		Application.LoadLevel("desafioBiblico_mobile");
	}

	/// <summary>
	/// Copies the current character image, fades the music, hides the menu icon, records the panel
	/// to return to, then loads the photo scene after half a second.
	/// </summary>
	IEnumerator abrirScenePerfilFoto_coroutine(string panelRetornoPerfilFoto)
	{
		// Criar cópia da imagem
		RenderTexture rt = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().RenderTextureProfilePictureP1;
		// ReadPixels reads from the active render target, so the render texture must be made
		// active first.
		RenderTexture.active = rt;
		
		// The copy is created once at the render texture's size and reused on later calls, until
		// the return coroutine destroys it.
		if (Usuario.imagemCopia == null)
			Usuario.imagemCopia = new Texture2D(rt.width, rt.height);
		
		Usuario.imagemCopia.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
		Usuario.imagemCopia.Apply();
		
		panel.Find("panelMenuInicial2","db_btnPerfilClick/icone_profile_usuario").GetComponent<UITexture>().enabled = false;
		
		iTween.AudioTo(GameObject.Find("musicaJazz").gameObject,iTween.Hash("volume",0,"ignoretimescale",true,"time",.5));
		
		
		PlayerPrefs.SetString("panelRetorno",panelRetornoPerfilFoto);
		panel.fechar(panelRetornoPerfilFoto,1);
		panel.abrir("panelAguarde",1);
		yield return new WaitForSeconds(.5f);
		
		Application.LoadLevel("perfilFoto");
	}
	
	/// <summary>
	/// With no user id it stops at once. With configurarIconePerfil set, it also starts the menu
	/// icon refresh before sending.
	/// </summary>
	public IEnumerator atualizarImagemEstiloServidor_coroutine(bool configurarIconePerfil)
	{
		if (Usuario.id == string.Empty)
		{
			yield break;
		}
			
		WWWForm form = new WWWForm();
		
		// Mudar o ícone do usuário caso a imagem tenha sido mudada
		if (configurarIconePerfil)
		{
			StartCoroutine(GameObject.Find("menuUsuario").GetComponent<script_menuUsuario>().configurarIconePerfil());
		}
		
		// Only style "3" uploads image data: the bytes in Usuario.imagemBytes go in the form field
		// "binario" and are sent with the form request.
		if (Usuario.imagemEstiloId == "3")
		{
			script_comunicacaoExterna.invocarSalvarFotoPerfil();
			
			// Converter imagem em bytes e enviar para o Web Service
			Texture2D img = Usuario.imagem as Texture2D;
			
			form.AddBinaryData("binario", Usuario.imagemBytes);
		}
		
		int usuarioIdCod = fug.codificarId( int.Parse(Usuario.id) );
		
		string url = fug.retornarUrlComunicacaoExterna();
		// The guid value is encrypted here, unlike the other requests in this class. The random
		// rnd part makes every URL unique.
		url = url + "db2.aspx?mtd=81&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&g=" + Seguranca.Encrypt(Usuario.campoValor("guidTemp")) + "&i=" + Seguranca.Encrypt(Usuario.imagemEstiloId) + "&rnd=" + Guid.NewGuid().ToString();
		CoroutineWithData cd;
		// Salvar no servidor
		if (Usuario.imagemEstiloId == "3")
		{
			cd = new CoroutineWithData(this, fug.w(url, form));
			yield return cd.coroutine;
		}
		else
		{
			// Atualizar imagemStatus
			cd = new CoroutineWithData(this, fug.w(url));
			yield return cd.coroutine;
		}
		
		string retornoWeb = cd.text;
	}
	
	/// <summary>
	/// Selecting the character image sets style "1" at once, before any server call.
	/// </summary>
	void btnPanelPerfilFoto_01_Personagem_Click()
	{
		Usuario.imagemEstiloId = "1";
		Usuario.atualizarLocal();
		// In the main scene the render texture is available. In the photo scene the manager is
		// missing, so the saved pixel copy is shown instead.
		if (GameObject.Find("_gerenciadorGameShow"))
		{
			panel.Find("panelPerfilFoto","icone").GetComponent<UITexture>().mainTexture = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().RenderTextureProfilePictureP1;
			if (panel.Find("panelPerfilFoto","lblSubTituloFoto"))
			{
				panel.Find("panelPerfilFoto","lblSubTituloFoto").GetComponent<UILabel>().enabled = true;
			}
		}
		else
		{
			GameObject.Find("icone").GetComponent<UITexture>().mainTexture = Usuario.imagemCopia;
		}
	}
	
	void btnPanelPerfilFoto_02_Fotografar_Click()
	{
		// Hides the icon and shows the waiting sprite, and the external capture task is started.
		// The per-user PlayerPrefs flag is set to 0 only when a user id is known.
		panel.Find("panelPerfilFoto","icone").GetComponent<UITexture>().enabled = false;
		panel.Find("panelPerfilFoto","iconeAguarde").GetComponent<UISprite>().enabled = true;
		script_comunicacaoExterna.invocarCameraCaptureTask();
		if (Usuario.id != string.Empty)
			PlayerPrefs.SetInt("fotoPerfilEnviadaServidor_"+Usuario.id,0);
	}
	
	void btnPanelPerfilFoto_03_EscolherFoto_Click()
	{
		panel.Find("panelPerfilFoto","icone").GetComponent<UITexture>().enabled = false;
		panel.Find("panelPerfilFoto","iconeAguarde").GetComponent<UISprite>().enabled = true;
		script_comunicacaoExterna.invocarPhotoChooserTask();
		if (Usuario.id != string.Empty)
			PlayerPrefs.SetInt("fotoPerfilEnviadaServidor_"+Usuario.id,0);
	}

	/// <summary>
	/// Downloads the large profile picture for Usuario.redeSocialId from the Facebook Graph API.
	/// </summary>
	IEnumerator btnPanelPerfilFoto_04_Facebook_Click()
	{
		panel.Find("panelPerfilFoto","icone").GetComponent<UITexture>().enabled = false;
		panel.Find("panelPerfilFoto","iconeAguarde").GetComponent<UISprite>().enabled = true;
		
		string urlImagem = "http://graph.facebook.com/" + Usuario.redeSocialId + "/picture?type=large";
		WWW www = new WWW(urlImagem);
		yield return www;
		// When the download fails, the icon is restored and the style is left unchanged.
		if (www.error != null)
		{
			panel.Find("panelPerfilFoto","icone").GetComponent<UITexture>().enabled = true;
			panel.Find("panelPerfilFoto","iconeAguarde").GetComponent<UISprite>().enabled = false;
			yield break;
		}
		// The style becomes "2" only after a successful download. The old Usuario.imagem is passed
		// to fug.destroyImage before the squared picture replaces it.
		Usuario.imagemEstiloId = "2";
		Usuario.atualizarLocal();
		
		Texture2D img = www.texture;
		fug.destroyImage(Usuario.imagem);
		img = fug.retornarImagemQuadrada(img);
		Usuario.imagem = img;
		panel.Find("panelPerfilFoto","icone").GetComponent<UITexture>().mainTexture = img;
		panel.Find("panelPerfilFoto","icone").GetComponent<UITexture>().enabled = true;
		panel.Find("panelPerfilFoto","iconeAguarde").GetComponent<UISprite>().enabled = false;
	}
	
	void btnpanelPerfil_Menu_00_Click()
	{
		// Opens the photo scene, with the profile panel as the place to return to.
		StartCoroutine(abrirScenePerfilFoto_coroutine("panelPerfil"));
	}
	
	void checkPanelLoginNovoMasculinoClick()
	{
		// Sets the default male icon and replaces player1's configuration with the default male
		// one, then applies it to the character.
		panel.Find("panelPerfilLoginEmailNovo","iconePerfilLoginEmailNovoClick").GetComponent<UITexture>().mainTexture = Usuario.imagemPerfilPadraoMasculino;
		GameObject.Find("containerPlayer1/player1").GetComponent<script_customPlayer>().configuracao = GameObject.Find("containerPlayer1/player1").GetComponent<script_customPlayer>().configuracaoPadraoMasculina();
		GameObject.Find("containerPlayer1/player1").GetComponent<script_customPlayer>().configuracaoAplicar();
	}
	
	void checkPanelLoginNovoFemininoClick()
	{
		// Sets the default female icon and applies the default female configuration to player1.
		panel.Find("panelPerfilLoginEmailNovo","iconePerfilLoginEmailNovoClick").GetComponent<UITexture>().mainTexture = Usuario.imagemPerfilPadraoFeminino;
		GameObject.Find("containerPlayer1/player1").GetComponent<script_customPlayer>().configuracao = GameObject.Find("containerPlayer1/player1").GetComponent<script_customPlayer>().configuracaoPadraoFeminina();
		GameObject.Find("containerPlayer1/player1").GetComponent<script_customPlayer>().configuracaoAplicar();
	}
	
	void db_btnDesafiosClick()
	{
		// Closes the start menu panel, opens the background panel with argument 4, then starts the
		// challenges coroutine.
		panel.fechar("panelMenuInicialJogar");
		panel.abrir("panelBgPadrao",4);
		StartCoroutine(db_btnDesafiosClick_coroutine());
	}
}
