/*
 * Handles the online side of the game-show manager: incoming chat messages, messages from an
 * embedded web view, opponent matchmaking, question sync, music crossfades, ranking lookups, match
 * logs and energy recharge. Matchmaking works through JavaScript calls into a web view tagged
 * UniWebViewNode. nodeProcurarAdversario loads the server page, and the page's load-complete
 * handler calls nodeConectarCliente, which sends an encrypted profile. nodeAdversarioEncontrado
 * decodes the opponent's profile and hands off to the match flow. Profile and server values are
 * encrypted, and '=' is swapped for '!' so they survive the key=value;key=value format read by
 * valorChave.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Linq;

public partial class script_gerenciadorGameShow : MonoBehaviour
{
	
	/// <summary>
	/// Drops the message while htPanelAberto holds two or fewer entries. Otherwise it shows the
	/// message as a popup or adds it as a new bubble in the open conversation.
	/// </summary>
	public void receberMensagemChat(string id, string codigo, string mensagem)
	{
		if(panel.htPanelAberto.Count <= 2) //2 painel esquerda e bg
		{
			return ;
		}
		
		var panelPessoaConversa = false; 
		// The conversation counts as open only when the panel exists, its UIPanel is enabled and
		// alpha is exactly 1. A panel that is mid-fade, at alpha 0.5 for example, gets the popup
		// instead.
		if(GameObject.Find("panelPessoaConversa") && GameObject.Find("panelPessoaConversa").GetComponent<UIPanel>().enabled && GameObject.Find("panelPessoaConversa").GetComponent<UIPanel>().alpha == 1f)
		{
			panelPessoaConversa = true;
		}

		if(!panelPessoaConversa)
		{
			// In the popup path the text goes into lblMensagem and the "drop" sound plays.
			panel.abrir("panelMensagemPopup", 1);
			panel.Find("panelMensagemPopup","lblMensagem").GetComponent<UILabel>().text = mensagem;
			GameObject.Find("drop").GetComponent<AudioSource>().Play();
		}
		else
		{
			//Instanciar
			Transform itemConversaRef = GameObject.Find("panelPessoaConversa/itemConversaRef").GetComponent<script_itemReferencia>().item;
			Transform table = GameObject.Find("panelPessoaConversaScrollView/table").transform;
			
			// Clones the template item and parents it under the scroll view's table. It copies the
			// table's scale so the clone sizes like its siblings, then activates the clone
			// explicitly.
			Transform itemConversaRecebida = (Transform)Instantiate(itemConversaRef);
			itemConversaRecebida.parent = table;
			itemConversaRecebida.localScale = table.localScale;
			itemConversaRecebida.localPosition = new Vector3(0,0,0);
			itemConversaRecebida.gameObject.SetActive(true);
			
			// The sender id and codigo are kept on the item's script_text components, so the
			// bubble carries who sent it.
			itemConversaRecebida.Find("id").GetComponent<script_text>().texto = id;
			itemConversaRecebida.Find("codigo").GetComponent<script_text>().texto = codigo;
			
			// Switches the item to its received look: the sent-side collider and sprite are turned
			// off, and the received sprite, its bg and the arrow are turned on.
			itemConversaRecebida.Find("itemConversaEnviadaClick").GetComponent<Collider>().enabled = false;
			itemConversaRecebida.Find("itemConversaEnviadaClick").GetComponent<UISprite>().enabled = false;
			itemConversaRecebida.Find("itemConversaRecebidaClick").GetComponent<UISprite>().enabled = true;
			itemConversaRecebida.Find("itemConversaRecebidaClick/bg").GetComponent<UISprite>().enabled = true;
			itemConversaRecebida.Find("setaRecebida").GetComponent<UISprite>().enabled = true;
			
			itemConversaRecebida.Find("lblMensagemRecebida").GetComponent<UILabel>().text = mensagem;
			// Takes the second space-separated token of the current-culture date/time string,
			// which is the time part in formats that write the date first.
			itemConversaRecebida.Find("lblDataHoraRecebida").GetComponent<UILabel>().text = DateTime.Now.ToString().Split(" "[0])[1];
			// The label is resized around a Left pivot and then re-pivoted to BottomLeft. Its
			// height is the message height plus 40, so a 60-pixel message gives 100.
			itemConversaRecebida.Find("lblDataHoraRecebida").GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
			itemConversaRecebida.Find("lblDataHoraRecebida").GetComponent<UILabel>().SetDimensions(419, (int)itemConversaRecebida.Find("lblMensagemRecebida").GetComponent<UILabel>().localSize.y + 40);
			itemConversaRecebida.Find("lblDataHoraRecebida").GetComponent<UILabel>().pivot = UIWidget.Pivot.BottomLeft;
			
			// The bubble, its bg and its border are sized to width 419 and the message height plus
			// 50. That is 10 more than the timestamp label, so a 60-pixel message gives 110.
			itemConversaRecebida.Find("itemConversaRecebidaClick").GetComponent<UISprite>().SetDimensions(419, (int)itemConversaRecebida.Find("lblMensagemRecebida").GetComponent<UILabel>().localSize.y + 50);
			itemConversaRecebida.Find("itemConversaRecebidaClick/bg").GetComponent<UISprite>().SetDimensions(419, (int)itemConversaRecebida.Find("lblMensagemRecebida").GetComponent<UILabel>().localSize.y + 50);
			itemConversaRecebida.Find("itemConversaRecebidaClick/borda").GetComponent<UISprite>().SetDimensions(419, (int)itemConversaRecebida.Find("lblMensagemRecebida").GetComponent<UILabel>().localSize.y + 50);

			GameObject.Find("lblUsuarioConversaCarregando").GetComponent<UILabel>().enabled = false;
			
			// Flags the table for re-layout and refreshes the scroll view. reposicionarScrollView
			// then receives the new item to reposition the view.
			GameObject.Find("panelPessoaConversaScrollView/table").GetComponent<UITable>().repositionNow = true;
			GameObject.Find("panelPessoaConversaScrollView").GetComponent<UIScrollView>().UpdateScrollbars();
			GameObject.Find("panelPessoaConversaScrollView").GetComponent<UIScrollView>().UpdatePosition();
			StartCoroutine(fug.reposicionarScrollView(GameObject.Find("panelPessoaConversaScrollView"), itemConversaRecebida));
		}
	}
	
	void UniWebViewOnReceivedMessage(UniWebView webView, UniWebViewMessage message) 
	{
		string urlVariaveis = string.Empty;
    	foreach(var item in message.args)
		{
			// The separator goes in only before the second and later pairs.
			if(urlVariaveis != string.Empty)
			{
				urlVariaveis += "&";
			}
			urlVariaveis += item.Key + "=" + item.Value;
		}
		  
		if(urlVariaveis == string.Empty)
		{
			urlVariaveis = "uniwebview://" + message.path;
		}
		else
		{
			urlVariaveis = "uniwebview://" + message.path + "?" + urlVariaveis;
		}
		
		script_comunicacaoExterna.OnReceivedMessage(urlVariaveis);
	}
	
	/// <summary>
	/// Sends the chosen questions to method 35 of db2.aspx, with every parameter passed through
	/// Encrypt, and waits for the reply through CoroutineWithData.
	/// </summary>
	public IEnumerator configurarQuestoesEquivalentes(string questoes)
	{
		int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
		// A fresh GUID is made for each request.
		string guid = System.Guid.NewGuid().ToString();
	
		string url = fug.retornarUrlComunicacaoExterna();
		url = url + "db2.aspx?mtd=35&s=" + Seguranca.Encrypt(Usuario.id.ToString()) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&c=" + Seguranca.Encrypt(Usuario.categoriaId.ToString()) + "&i=" + Seguranca.Encrypt(Usuario.idiomaUtilizado()) + "&cl=" + Seguranca.Encrypt(downloadMidia.conexaoLimitada().ToString())
		      + "&q=" + Seguranca.Encrypt(questoes)  + "&symesi=" + Seguranca.Encrypt(SystemInfo.systemMemorySize.ToString()) + "&guid=" + Seguranca.Encrypt(guid);
		
		Debug.Log(url);
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
		yield return cd.coroutine;
		
		string retorno = cd.text;
		// The reply's "questoes" value has '!' put back to '=' before Decrypt, reversing the
		// substitution used when sending. The plain text is then split on '^' into
		// perguntasPartida.
		perguntasPartidaString = Seguranca.Decrypt(fug.valorChave(retorno, "questoes", "=", ";").Replace("!", "="));
		perguntasPartida = perguntasPartidaString.Split("^"[0]);
		
		// The questions are stored before the opponent is notified and before match configuration
		// starts, so both steps read the new set.
		enviarAcao("jogador2ConfigurouQuestoesEquivalentes", string.Empty);
		
		StartCoroutine(iniciarPartidaConfiguracao());
	}
	
	/// <summary>
	/// Holds the current load-complete handler so it can be unsubscribed before a new one is
	/// attached. Without that, repeated searches would stack handlers.
	/// </summary>
	private UniWebView.LoadCompleteDelegate nodeCarregamentoConcluido;
	
	/// <summary>
	/// Does nothing once procurandoAdversario is false. Otherwise it points the node web view at
	/// the server, loads it and swaps in a fresh completion handler.
	/// </summary>
	public void nodeProcurarAdversario(string enderecoServidor)
	{
		if(!procurandoAdversario)
		{
			print("a conexao no servidor node foi abortada");
			return ;
		}

		GameObject.FindGameObjectWithTag("UniWebViewNode").GetComponent<UniWebView>().url = enderecoServidor;
		GameObject.FindGameObjectWithTag("UniWebViewNode").GetComponent<UniWebView>().Load();
		GameObject.FindGameObjectWithTag("UniWebViewNode").GetComponent<UniWebView>().OnLoadComplete -= nodeCarregamentoConcluido;
		// The handler ignores success and errorMessage and calls nodeConectarCliente after each
		// completed load.
		nodeCarregamentoConcluido = (UniWebView webView, bool success, string errorMessage) => {
		  	nodeConectarCliente(enderecoServidor);
		};
		GameObject.FindGameObjectWithTag("UniWebViewNode").GetComponent<UniWebView>().OnLoadComplete += nodeCarregamentoConcluido;
	}
	
	public void nodeConectarCliente(string enderecoServidor)
	{
		// Calls within one second of the last accepted call are ignored; ultimaConexao of 0 means
		// no call yet. With the last call at 10.2, a call at 10.9 is skipped and one at 11.3 goes
		// through. The timestamp is set before the abort check, so an aborted call also starts the
		// window.
		if(ultimaConexao > 0 && Time.time - ultimaConexao < 1)
		{
			return ;
		}
		ultimaConexao = Time.time;
		
		if(!procurandoAdversario)
		{
			print("a conexao no servidor node foi abortada");
			return ;
		}

		string partidaChave = string.Empty;
		// Championship matches use category and phase as the key, so category 3 phase 2 gives
		// "3_2". Other modes use chavePartidaDesafio.
		if(modo == modoJogo.campeonatoOnline)
		{
			partidaChave = Usuario.categoriaId.ToString() + "_" + Usuario.faseCampeonato.ToString();
		}
		else
		{
			partidaChave = Usuario.chavePartidaDesafio;
		}
		
		// Builds the semicolon-separated profile. The encrypted name and configuration get '!' in
		// place of '=' so the inner text cannot break the outer key=value parsing. userName is
		// sent empty.
		string informacoesUsuario = string.Empty;
		informacoesUsuario += "configuracaoPersonagem=" + Seguranca.Encrypt(Usuario.personagemConfiguracao).Replace("=", "!");
		informacoesUsuario += ";usuarioOrigemId=" + Usuario.usuarioOrigemId;
		informacoesUsuario += ";personagemGuid=" + Usuario.campoValor("personagemGuid");
		informacoesUsuario += ";imagemPersonalizada=" + Usuario.campoValor("imagemPersonalizada");
		informacoesUsuario += ";imagemEstiloId=" + Usuario.imagemEstiloId;
		informacoesUsuario += ";nivel=" + fug.retornarNivelPelaPontuacao(Usuario.totalPontos);
		informacoesUsuario += ";usuarioId=" + Usuario.id;
		informacoesUsuario += ";nome=" + Seguranca.Encrypt(Usuario.nome()).Replace("=", "!");
		informacoesUsuario += ";userName=";
		informacoesUsuario += ";redeSocialId=" + Usuario.redeSocialId;
		informacoesUsuario += ";interagirComDesconhecidos=" + Usuario.campoValor("interagirComDesconhecidos");
		informacoesUsuario += ";codigo=" + Usuario.campoValor("codigo");
		informacoesUsuario += ";anoNascimento=" + Usuario.anoNascimento;
		informacoesUsuario += ";territorioId=" + Usuario.territorioId();
		informacoesUsuario += ";idioma=" + Usuario.idiomaUtilizado();
		
		Debug.Log(informacoesUsuario);
		
		// The whole profile is encrypted again with the same '=' to '!' swap, so
		// nodeAdversarioEncontrado must undo two layers for those fields.
		informacoesUsuario = Seguranca.Encrypt(informacoesUsuario).Replace("=", "!");
		
		string sisOperacional = "UNITY_ANDROID";
		
		// Every argument goes through escaparJavaScript because each one is placed inside a
		// single-quoted JavaScript literal.
		GameObject.FindGameObjectWithTag("UniWebViewNode").GetComponent<UniWebView>().EvaluatingJavaScript("nodeConectarCliente('" + sisOperacional + "','" + escaparJavaScript(enderecoServidor) + "','" + escaparJavaScript(partidaChave) + "','" + escaparJavaScript(informacoesUsuario) + "')");
	}
	
	/// <summary>
	/// Reverses nodeConectarCliente's encoding: '!' back to '=', decrypt, then read each key. The
	/// name and configuration need their own second decode. Each field is filled before
	/// procurarParticipantesCampeonato_Encontrado runs.
	/// </summary>
	public void nodeAdversarioEncontrado(int jogadorNumero, string informacoesUsuario)
	{
		informacoesUsuario = informacoesUsuario.Replace("!", "=");
		informacoesUsuario = Seguranca.Decrypt(informacoesUsuario);
		adversario.configuracaoPersonagem = fug.descodificarConfiguracaoPersonagem(fug.valorChave(informacoesUsuario, "configuracaoPersonagem", "=", ";"));
		Debug.Log(adversario.configuracaoPersonagem);
		
		adversario.nivel = fug.valorChave(informacoesUsuario, "nivel", "=", ";");
		adversario.usuarioOrigemId = fug.valorChave(informacoesUsuario, "usuarioOrigemId", "=", ";");
		adversario.personagemGuid = fug.valorChave(informacoesUsuario, "personagemGuid", "=", ";");
		adversario.imagemPersonalizada = fug.valorChave(informacoesUsuario, "imagemPersonalizada", "=", ";");
		adversario.imagemEstiloId = fug.valorChave(informacoesUsuario, "imagemEstiloId", "=", ";");
		adversario.usuarioId = fug.valorChave(informacoesUsuario, "usuarioId", "=", ";");
		adversario.nome = Seguranca.Decrypt(fug.valorChave(informacoesUsuario, "nome", "=", ";").Replace("!", "="));
		adversario.userName = fug.valorChave(informacoesUsuario, "userName", "=", ";");
		adversario.redeSocialId = fug.valorChave(informacoesUsuario, "redeSocialId", "=", ";");
		adversario.idioma = fug.valorChave(informacoesUsuario, "idioma", "=", ";");
		adversario.jogadorNumero = jogadorNumero;
		
		
		// In challenge mode the opponent's interaction setting is forced to "1", whatever they
		// sent.
		if(modo == modoJogo.partidaDesafioOnline) //Se for partida desafio obrigatoriamente poderá interagir
		{
			adversario.interagirComDesconhecidos = "1";
		}
		else
		{
			adversario.interagirComDesconhecidos = fug.valorChave(informacoesUsuario, "interagirComDesconhecidos", "=", ";");
		}
		adversario.codigo = fug.valorChave(informacoesUsuario, "codigo", "=", ";");
		adversario.anoNascimento = fug.valorChave(informacoesUsuario, "anoNascimento", "=", ";");
		adversario.territorioId = fug.valorChave(informacoesUsuario, "territorioId", "=", ";");
		
		procurarParticipantesCampeonato_Encontrado();
	}
	
	/// <summary>
	/// When modoJogoOnline is "2", forwards the action and its parameter to enviarAcaoNode in the
	/// node web view.
	/// </summary>
	public void enviarAcao(string acao, string parametro)
	{
		if(modoJogoOnline == "1") //p2p
		{
			
		}
		else if(modoJogoOnline == "2") //node
		{
			GameObject.FindGameObjectWithTag("UniWebViewNode").GetComponent<UniWebView>().EvaluatingJavaScript("enviarAcaoNode('" + escaparJavaScript(acao) + "','" + escaparJavaScript(parametro) + "')");
		}
	}
	
	/// <summary>
	/// Backslashes are escaped before quotes. In the other order, the backslash added in front of a
	/// quote would be doubled and the quote would end the literal. So it's becomes it\'s, and a\b
	/// becomes a\\b. Null is returned as is, which becomes empty text once concatenated.
	/// </summary>
	private static string escaparJavaScript(string valor)
	{
		if(valor == null)
		{
			return valor;
		}
		return valor.Replace("\\", "\\\\").Replace("'", "\\'");
	}
	
	/// <summary>
	/// Starts the question setup without waiting; the IENUMERATOR variant below lets a caller yield
	/// until it finishes.
	/// </summary>
	public void jogador1ConfigurouQuestoes_processar(string questoes)
	{
		StartCoroutine(configurarQuestoesEquivalentes(questoes));
	}
	
	public IEnumerator jogador1ConfigurouQuestoes_processarIENUMERATOR(string questoes)
	{
		yield return(StartCoroutine(configurarQuestoesEquivalentes(questoes)));
	}
	
	public void ativarDesativarLogoFlareSpot(bool ativar)
	{
		// Low-performance hardware can only switch the lights off. A request to turn them off is
		// always honored.
		if(ativar && Usuario.hardwareBaixaPerformance())
		{
			ativar = false;
		}
		
		GameObject[] objs = GameObject.FindGameObjectsWithTag("logoSpotFlare");
		foreach(var obj in objs)
		{
			obj.GetComponent<Light>().enabled = ativar;
		}
	}
	
	//MUSICA
	public IEnumerator musicaJazz()
	{
		// Fades the main soundtrack to 0 over 2 seconds, ignoring time scale. After 1 second,
		// partway through the fade, jazz starts at the soundtrack's stored original volume.
		iTween.AudioTo(GameObject.Find("trilhaSonora").gameObject, iTween.Hash("volume", 0, "ignoretimescale", true, "time", 2));
		yield return new WaitForSeconds(1);
		
		GameObject.Find("musicaJazz").GetComponent<AudioSource>().volume = GameObject.Find("trilhaSonora").GetComponent<script_volumeOriginal>().volume;
		if(!GameObject.Find("musicaJazz").GetComponent<AudioSource>().isPlaying)
		{
			GameObject.Find("musicaJazz").GetComponent<AudioSource>().Play();
		}
	}
	
	public void musicaAbertura()
	{
		// The reverse crossfade: the soundtrack goes back to its original volume while jazz fades
		// out. Jazz is stopped after 2 seconds to match the fade time.
		iTween.AudioTo(GameObject.Find("trilhaSonora").gameObject, iTween.Hash("volume", GameObject.Find("trilhaSonora").GetComponent<script_volumeOriginal>().volume, "ignoretimescale", true, "time", 2));
		iTween.AudioTo(GameObject.Find("musicaJazz").gameObject, iTween.Hash("volume", 0, "ignoretimescale", true, "time", 2));
		StartCoroutine(musicaJazzStop(2f)); 
		
		if(!GameObject.Find("trilhaSonora").GetComponent<AudioSource>().isPlaying)
		{
			GameObject.Find("trilhaSonora").GetComponent<AudioSource>().Play();
		}
	}
	
	private IEnumerator musicaJazzStop(float tempo)
	{
		yield return new WaitForSeconds(tempo);
		GameObject.Find("musicaJazz").GetComponent<AudioSource>().Stop();
	}
	
	/// <summary>
	/// classificacaoView 1 means week and any other value means season. Together with the
	/// individual toggle, this picks one of four ranking clip names.
	/// </summary>
	public string recuperarPanelClassificacao()
	{
		string panelClassificacao = string.Empty;
		
		bool isIndividual = GameObject.Find("db_btnClassificacao_checkIndividualClick").GetComponent<UIToggle>().value;
		
		//1-Semana ou 2-Temporada
		if(classificacaoView == 1)
		{
			if(isIndividual)
			{
				panelClassificacao = "clipClassificacaoIndividualSemana";
			}
			else
			{
				panelClassificacao = "clipClassificacaoEquipeSemana";
			}
		}
		else if(isIndividual)
		{
			panelClassificacao = "clipClassificacaoIndividualTemporada";
		}
		else
		{
			panelClassificacao = "clipClassificacaoEquipeTemporada";
		}
		
		return panelClassificacao;
	}
	
	/// <summary>
	/// Returns the lowest lblPontos value among the clip's rows; rows of 120, 80 and 95 give 80.
	/// Since 0 means "not set yet", a row with 0 points is replaced by the next row's value.
	/// </summary>
	public int recuperarUltimaPontuacaoClassificacao()
	{
		int pontuacao = 0;
		
		bool isIndividual = GameObject.Find("db_btnClassificacao_checkIndividualClick").GetComponent<UIToggle>().value;
		string panelClassificacao = recuperarPanelClassificacao();
		
		for(int j = 0; j <= GameObject.Find(panelClassificacao).transform.childCount - 1; j++)
		{
			int pontuacaoNova = int.Parse(GameObject.Find(panelClassificacao).transform.GetChild(j).Find("lblPontos").GetComponent<UILabel>().text);
			if(pontuacao > pontuacaoNova || pontuacao == 0)
			{
				pontuacao = pontuacaoNova;
			}
		}
		
		return pontuacao;
	}
	
	
	/// <summary>
	/// Appends to two comma-separated lists that grow together, so the match id and the opponent id
	/// at the same position belong together.
	/// </summary>
	private void adicionarPartidaGravadaLog(string partidaId, string usuarioId_adversario)
	{
		if(partidaOnline_pgLog.Length > 0)
		{
			partidaOnline_pgLog += ",";
		}
		partidaOnline_pgLog += partidaId;
	
		if(partidaOnline_pgAdversariosLog.Length > 0)
		{
			partidaOnline_pgAdversariosLog += ",";
		}
		partidaOnline_pgAdversariosLog += usuarioId_adversario;
	}
	
	/// <summary>
	/// Resets the opponent log so it holds only the current opponent's id.
	/// </summary>
	public void adversariosLogResetUltimo()
	{
		partidaOnline_pgAdversariosLog = adversario.usuarioId;
	}
	
	public void reloadEnergy(bool recargaTotal)
	{
		Debug.Log("**** reloadEnergy() ****");
		Usuario.recarregouEnergia = true;
		
		// Reads the current count from the "n/4" label and acts only at 3 or below. A full
		// recharge sets 4; otherwise one is added, so "2/4" becomes "3/4".
		int maisUmaEnergiaCont = int.Parse(GameObject.Find("tituloEnergia").GetComponent<UILabel>().text.Split("/"[0])[0]);
		if(maisUmaEnergiaCont <= 3)
		{
			if(recargaTotal)
			{
				maisUmaEnergiaCont = 4;
			}
			else
			{
				maisUmaEnergiaCont = maisUmaEnergiaCont + 1;
			}
			
			// At 4 the ad button and the recharge timer are hidden.
			if(maisUmaEnergiaCont == 4)
			{
				panel.Find("panelMenuInicial2", "btnAnuncioRef").GetComponent<script_itemReferencia>().item.gameObject.SetActive(false);
				GameObject.Find("tituloTempoEnergia").GetComponent<UILabel>().enabled = false;
			}
			
			// The new value is saved to PlayerPrefs first and then read back into the label, so
			// the display matches what is stored.
			PlayerPrefs.SetString("tituloEnergia", maisUmaEnergiaCont.ToString() + "/4");
			GameObject.Find("tituloEnergia").GetComponent<UILabel>().text = PlayerPrefs.GetString("tituloEnergia");
			efeito("efeitoArcaneExplosionGreen", GameObject.Find("tituloEnergia").transform, "NGUI");
			iTween.PunchScale(GameObject.Find("tituloEnergia"), iTween.Hash("amount", new Vector3(1f, 1f, 1f), "time", 1));
			iTween.PunchScale(GameObject.Find("tituloTempoEnergia"), iTween.Hash("amount", new Vector3(1f, 1f, 1f), "time", 1));
			
			GameObject.Find("energyReload").GetComponent<AudioSource>().Play();
			
			// The recharge popup plays only when panelBgPadrao is enabled and fully visible.
			if(GameObject.Find("panelBgPadrao") && GameObject.Find("panelBgPadrao").GetComponent<UIPanel>().enabled && GameObject.Find("panelBgPadrao").GetComponent<UIPanel>().alpha == 1f)
			{
				StartCoroutine(reloadEnergy_coroutine());
			}
			
			
			
			string url = fug.retornarUrlComunicacaoExterna();
			int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
			string strRecargaTotal = "0";
			if(recargaTotal)
			{
				strRecargaTotal = "1";
			}
			
			// Reports the recharge to method 25 of db2.aspx. It sends the user id, the encoded id,
			// the stored chaveAleatoria, guidTemp and a "1"/"0" full-recharge flag, each
			// encrypted.
			url = url + "db2.aspx?mtd=25&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&t=" + Seguranca.Encrypt(Usuario.xdoc.Root.Element("usuario").Element("chaveAleatoria").Value) + "&g=" + Seguranca.Encrypt(Usuario.campoValor("guidTemp")) + "&rt=" + Seguranca.Encrypt(strRecargaTotal);

			CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
			
		}
	}
	
	/// <summary>
	/// Shows the energy panel at full alpha and scale, punches it, then closes it after 1.5
	/// seconds.
	/// </summary>
	private IEnumerator reloadEnergy_coroutine()
	{
		panel.retornarPanel("panelMaisUmaEnergia").gameObject.SetActive(true);
		panel.retornarPanel("panelMaisUmaEnergia").GetComponent<UIPanel>().enabled = true;
		panel.retornarPanel("panelMaisUmaEnergia").GetComponent<UIPanel>().alpha = 1;
		panel.retornarPanel("panelMaisUmaEnergia").transform.localScale = new Vector3(1, 1, 1);
		iTween.PunchScale(GameObject.Find("panelMaisUmaEnergia"), iTween.Hash("amount", new Vector3(1f, 1f, 1f), "time", 1));
		
		yield return new WaitForSeconds(1.5f);
		panel.fechar("panelMaisUmaEnergia", 1);
	}
}
