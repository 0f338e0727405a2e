/*
 * Prepares a match before it starts: it finds a championship opponent or a machine opponent, loads
 * the opponent's profile picture into every panel that shows it, resets per-match state and
 * charges energy. There are two entry paths. procurarParticipantesCampeonato_jogarContraMaquina
 * fetches questions and recorded-match data from the server.
 * procurarParticipantesCampeonato_Encontrado reacts to a found opponent. For mode "3" it goes to
 * iniciarPartidaConfiguracao, which resets counters and labels and then starts gastarEnergia,
 * which starts iniciarPartidaApresentacao_continuacao after its server reply. The methods share
 * state through fields such as modoJogoOnline, modo, adversario, the owner ids and the
 * partidaOnline_* strings. Every server call is built as an encrypted query string and run through
 * fug.w inside CoroutineWithData.
 */
using System;
using UnityEngine;
using System.Collections;

public partial class script_gerenciadorGameShow : MonoBehaviour
{
	#region procurarParticipantesCampeonato

	#region procurarParticipantesCampeonato_jogarContraMaquina

	/// <summary>
	/// Coroutine that starts a championship match against the machine. It disables the CPU button,
	/// swaps the searching title for a waiting text and stops any online search. It then asks the
	/// server for the match data. The reply is applied only if the searching panel is still visible
	/// when it arrives, so mode and questions stay unchanged if that panel was closed meanwhile.
	/// </summary>
	public IEnumerator procurarParticipantesCampeonato_jogarContraMaquina()
	{

		// Disables the CPU button so it can't start a second request while this one runs.
		fug.ativarDesativarBotao(panel.Find("panelProcurandoParticipantesCampeonato", "btnCPU_ref").GetComponent<script_itemReferencia>().item.gameObject, false, false);
		fug.v3(panel.Find("panelProcurandoParticipantesCampeonato", "db_btnHMGS_ProcurandoParticipantes_CancelarClick"), fug.v3Prop.localPosition, fug.v3TipoValor.x, 0);
		
		panel.Find("panelProcurandoParticipantesCampeonato", "tituloProcurandoParticipantes").GetComponent<UILabel>().enabled = false;
		panel.Find("panelProcurandoParticipantesCampeonato", "tituloEstabelecendoConexao").GetComponent<UILabel>().enabled = true;
		// The waiting text comes from the script_text on the txtAguarde object, not from a
		// literal.
		panel.Find("panelProcurandoParticipantesCampeonato", "tituloEstabelecendoConexao").GetComponent<UILabel>().text = GameObject.Find("txtAguarde").GetComponent<script_text>().texto;

		// Ends the online opponent search and disconnects before the machine match is requested.
		procurandoAdversario = false;
		desconectarJogador();

		print(Usuario.birthday);

		string anoNascimento = Usuario.anoNascimento;
		string territorioId = Usuario.territorioId();
		string idiomaNome = Usuario.idiomaUtilizado();

		string url = fug.retornarUrlComunicacaoExterna();
		// usuarioIdCod is a coded form of the numeric user id, sent as s2 beside the plain id;
		// int.Parse throws if Usuario.id is not a number.
		int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
		// Each query value is encrypted on its own, and a new Guid is generated for g on every
		// call.
		url += "db2.aspx?mtd=79&c=" + Seguranca.Encrypt(Usuario.categoriaId.ToString()) + "&s=" + Seguranca.Encrypt(Usuario.id.ToString()) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&g=" + Seguranca.Encrypt(Guid.NewGuid().ToString());
		url += "&i=" + Seguranca.Encrypt(Usuario.idiomaUtilizado()) + "&t=" + Seguranca.Encrypt(Usuario.territorioId()) + "&ua=&fc=" + Seguranca.Encrypt(Usuario.faseCampeonato.ToString());
		url += "&cl=" + Seguranca.Encrypt(downloadMidia.conexaoLimitada().ToString()) + "&idi=" + Seguranca.Encrypt(Usuario.idiomaId().ToString());
		url += "&an1=" + Seguranca.Encrypt(anoNascimento) + "&ti1=" + Seguranca.Encrypt(territorioId) + "&in1=" + Seguranca.Encrypt(idiomaNome);

		// CoroutineWithData runs the request; its body can be read from text only after the yield
		// below.
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
		yield return cd.coroutine;
		string retornoWeb = cd.text;

		if(panel.visivel("panelProcurandoParticipantesCampeonato"))
		{
			panel.fechar("panelProcurandoParticipantesCampeonato", 1);
			modoJogoOnline = "3";
			modo = modoJogo.campeonatoComRobo;
			// Values in the reply come as key=value; pairs with '!' standing for '=', which is
			// restored before Seguranca.Decrypt. The decrypted list is then split on '^', one
			// entry per question.
			perguntasPartidaString = Seguranca.Decrypt(fug.valorChave(retornoWeb, "questoes", "=", ";").Replace("!", "="));
			perguntasPartida = perguntasPartidaString.Split('^');
			// pgdados is decoded the same way and handed to the script_jogadorPartidaGravada on
			// the _jogadorPartidaGravada object through configurar.
			string pgdados = perguntasPartidaString = Seguranca.Decrypt(fug.valorChave(retornoWeb, "pgdados", "=", ";").Replace("!", "="));
			GameObject.Find("_jogadorPartidaGravada").GetComponent<script_jogadorPartidaGravada>().configurar(pgdados);

		}
	}

	#endregion

	#region procurarParticipantesCampeonato_exibirFase

	/// <summary>
	/// Shows only the title for the current championship phase: titulo_oitavas for 1,
	/// titulo_quartas for 2, titulo_semifinal for 3, titulo_final for 4. All four are disabled
	/// first, so any other value leaves none shown.
	/// </summary>
	private void procurarParticipantesCampeonato_exibirFase()
	{
		GameObject.Find("titulo_oitavas").GetComponent<UILabel>().enabled = false;
		GameObject.Find("titulo_quartas").GetComponent<UILabel>().enabled = false;
		GameObject.Find("titulo_semifinal").GetComponent<UILabel>().enabled = false;
		GameObject.Find("titulo_final").GetComponent<UILabel>().enabled = false;

		if(Usuario.faseCampeonato == 1)
		{
			GameObject.Find("titulo_oitavas").GetComponent<UILabel>().enabled = true;
		}
		else if(Usuario.faseCampeonato == 2)
		{
			GameObject.Find("titulo_quartas").GetComponent<UILabel>().enabled = true;
		}
		else if(Usuario.faseCampeonato == 3)
		{
			GameObject.Find("titulo_semifinal").GetComponent<UILabel>().enabled = true;
		}
		else if(Usuario.faseCampeonato == 4)
		{
			GameObject.Find("titulo_final").GetComponent<UILabel>().enabled = true;
		}
	}

	#endregion

	#region procurarParticipantesCampeonato_Encontrado

	/// <summary>
	/// Runs when an opponent is found. In modes "1" and "2" the local player takes whichever number
	/// the opponent lacks, e.g. opponent 1 gives local 2. Only player 1 fetches and sends the
	/// questions, so the question set is chosen once per match. Mode "3" goes straight to match
	/// configuration.
	/// </summary>
	public void procurarParticipantesCampeonato_Encontrado()
	{
		if(modoJogoOnline == "1" || modoJogoOnline == "2")                                                       
		{
			jogadorConectado = true;
			partidaOnline_JogadorLocal_OwnerId = adversario.jogadorNumero == 1 ? 2 : 1;
		
			if(partidaOnline_JogadorLocal_OwnerId == 1)
			{
				StartCoroutine(procurarParticipantesCampeonato_negociarQuestoes());
			}
		}
		else if(modoJogoOnline == "3")
		{
			StartCoroutine(iniciarPartidaConfiguracao());
		}
	}

	#endregion

	#region procurarParticipantesCampeonato_negociarQuestoes

	/// <summary>
	/// Waits for recuperarPerguntas(true) to finish so the list is complete, then sends it as
	/// jogador1ConfigurouQuestoes with every '=' turned into ':'.
	/// </summary>
	private IEnumerator procurarParticipantesCampeonato_negociarQuestoes()
	{
		yield return StartCoroutine(recuperarPerguntas(true));
		enviarAcao("jogador1ConfigurouQuestoes", recuperarPerguntasLista().Replace("=", ":"));
	}

	#endregion

	#region procurarParticipantesCampeonato_Encontrado_ConfigurarImagemPerfil

	/// <summary>
	/// Puts the opponent's picture into ten UITexture slots. Each slot first gets its own new
	/// Unlit/Texture material, so setting mainTexture later changes only that slot. Style "1" uses
	/// RenderTextureProfilePictureP2. Style "2" downloads the social network picture for
	/// usuarioRedeSocialId. Style "3" downloads the custom image named by imagemPersonalizada from
	/// the server's pimgs folder.
	/// </summary>
	private IEnumerator procurarParticipantesCampeonato_Encontrado_ConfigurarImagemPerfil(string usuarioId, string usuarioOrigemId, string userName, string usuarioRedeSocialId, string personagemGuid, string imagemPersonalizada, string imagemEstiloId)
	{
		panel.Find("panelPartidaOnlineInfo", "iconePartidaInfo_Adversario").GetComponent<UITexture>().material = new Material(Shader.Find("Unlit/Texture"));
		panel.Find("panelApresentacaoParticipantes1", "iconeAp1_Adversario").GetComponent<UITexture>().material = new Material(Shader.Find("Unlit/Texture"));
		panel.Find("panelAcaoAdversarioOnline", "iconeAdversario1").GetComponent<UITexture>().material = new Material(Shader.Find("Unlit/Texture"));
		panel.Find("panelAcaoAdversarioOnline2", "iconeAdversario2").GetComponent<UITexture>().material = new Material(Shader.Find("Unlit/Texture"));
		panel.Find("panelResultadoPartidaOnline", "iconeRpo_Adversario").GetComponent<UITexture>().material = new Material(Shader.Find("Unlit/Texture"));
		panel.Find("panelRelatorioPontosGanhos", "db_btnFinalPartida_04_PerfilClick/Texture").GetComponent<UITexture>().material = new Material(Shader.Find("Unlit/Texture"));
		panel.Find("panelOnlineDerrota", "db_btnFinalPartida_04_PerfilClick/Texture").GetComponent<UITexture>().material = new Material(Shader.Find("Unlit/Texture"));
		panel.Find("panelPessoaConversa", "iconeUsuarioConversa").GetComponent<UITexture>().material = new Material(Shader.Find("Unlit/Texture"));
		panel.Find("panelMensagemPopup", "iconeUsuarioConversa").GetComponent<UITexture>().material = new Material(Shader.Find("Unlit/Texture"));

		// The profile icon's mainTexture is cleared before its new material is set, so no earlier
		// opponent's image stays on it.
		panel.Find("panelPerfilOnline", "secao_inicioRef").GetComponent<script_itemReferencia>().item.Find("iconeDonoPerfil").GetComponent<UITexture>().mainTexture = null;
		panel.Find("panelPerfilOnline", "secao_inicioRef").GetComponent<script_itemReferencia>().item.Find("iconeDonoPerfil").GetComponent<UITexture>().material = new Material(Shader.Find("Unlit/Texture"));

		Texture2D img = null;
		string urlImagem = string.Empty;
		
		if(imagemEstiloId == "1")
		{
			panel.Find("panelPartidaOnlineInfo", "iconePartidaInfo_Adversario").GetComponent<UITexture>().material.mainTexture = RenderTextureProfilePictureP2;
			panel.Find("panelApresentacaoParticipantes1", "iconeAp1_Adversario").GetComponent<UITexture>().material.mainTexture = RenderTextureProfilePictureP2;
			panel.Find("panelAcaoAdversarioOnline", "iconeAdversario1").GetComponent<UITexture>().material.mainTexture = RenderTextureProfilePictureP2;
			panel.Find("panelAcaoAdversarioOnline2", "iconeAdversario2").GetComponent<UITexture>().material.mainTexture = RenderTextureProfilePictureP2;
			panel.Find("panelResultadoPartidaOnline", "iconeRpo_Adversario").GetComponent<UITexture>().material.mainTexture = RenderTextureProfilePictureP2;
			panel.Find("panelRelatorioPontosGanhos", "db_btnFinalPartida_04_PerfilClick/Texture").GetComponent<UITexture>().material.mainTexture = RenderTextureProfilePictureP2;
			panel.Find("panelOnlineDerrota", "db_btnFinalPartida_04_PerfilClick/Texture").GetComponent<UITexture>().material.mainTexture = RenderTextureProfilePictureP2;
			panel.Find("panelPessoaConversa", "iconeUsuarioConversa").GetComponent<UITexture>().material.mainTexture = RenderTextureProfilePictureP2;
			panel.Find("panelMensagemPopup", "iconeUsuarioConversa").GetComponent<UITexture>().material.mainTexture = RenderTextureProfilePictureP2;
			panel.Find("panelPerfilOnline", "secao_inicioRef").GetComponent<script_itemReferencia>().item.Find("iconeDonoPerfil").GetComponent<UITexture>().material.mainTexture = RenderTextureProfilePictureP2;
		}
		else
		{
			
			if(imagemEstiloId == "2")
			{
				urlImagem = "http://graph.facebook.com/" + usuarioRedeSocialId + "/picture?type=large";
				// The yield waits until the download finishes; the texture is read before Dispose
				// releases the request.
				WWW www = new WWW(urlImagem);
				yield return www;
				img = www.texture;
				www.Dispose();
			}
			else if(imagemEstiloId == "3")
			{
				string codigoPasta = string.Empty;
				
				// Builds the image address from the server base, the pimgs folder, the image name
				// and .jpg, and fetches it the same way as the other server calls.
				urlImagem = fug.retornarUrlComunicacaoExterna() + "pimgs/" + codigoPasta + imagemPersonalizada + ".jpg";
				CoroutineWithData cd = new CoroutineWithData(this, fug.w(urlImagem));
				yield return cd.coroutine;
				img = cd.www.texture;
			}

			print(usuarioOrigemId);
			print (urlImagem);

			// The downloaded image is made square once, and that one texture is then assigned to
			// all ten slots.
			img = fug.retornarImagemQuadrada(img);
			panel.Find("panelPartidaOnlineInfo", "iconePartidaInfo_Adversario").GetComponent<UITexture>().material.mainTexture = img;
			panel.Find("panelApresentacaoParticipantes1", "iconeAp1_Adversario").GetComponent<UITexture>().material.mainTexture = img;
			panel.Find("panelAcaoAdversarioOnline", "iconeAdversario1").GetComponent<UITexture>().material.mainTexture = img;
			panel.Find("panelAcaoAdversarioOnline2", "iconeAdversario2").GetComponent<UITexture>().material.mainTexture = img;
			panel.Find("panelResultadoPartidaOnline", "iconeRpo_Adversario").GetComponent<UITexture>().material.mainTexture = img;
			panel.Find("panelRelatorioPontosGanhos", "db_btnFinalPartida_04_PerfilClick/Texture").GetComponent<UITexture>().material.mainTexture = img;
			panel.Find("panelOnlineDerrota", "db_btnFinalPartida_04_PerfilClick/Texture").GetComponent<UITexture>().material.mainTexture = img;
			panel.Find("panelPessoaConversa", "iconeUsuarioConversa").GetComponent<UITexture>().material.mainTexture = img;
			panel.Find("panelMensagemPopup", "iconeUsuarioConversa").GetComponent<UITexture>().material.mainTexture = img;
			panel.Find("panelPerfilOnline", "secao_inicioRef").GetComponent<script_itemReferencia>().item.Find("iconeDonoPerfil").GetComponent<UITexture>().material.mainTexture = img;
		}
		
	}

	#endregion

	#region procurarParticipantesCampeonato_Cancelar

	/// <summary>
	/// Cancels the championship search. It removes the back-key entry, closes the searching panel,
	/// opens the play menu, stops the search and disconnects. It then builds a request that sends
	/// the plain and coded user id.
	/// </summary>
	public void procurarParticipantesCampeonato_Cancelar()
	{
		script_tecla.removerVolta();
		panel.fechar("panelProcurandoParticipantesCampeonato", 1);
		panel.abrir("panelMenuInicialJogar", 2);

		procurandoAdversario = false;
		desconectarJogador();

		string url = fug.retornarUrlComunicacaoExterna();
		int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
		url += "db2.aspx?mtd=33&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString());
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
	}
	#endregion

	#endregion

	#region iniciarPartidaConfiguracao

	/// <summary>
	/// Plain void entry point that starts iniciarPartidaConfiguracao as a coroutine.
	/// </summary>
	public void iniciarPartidaConfiguracao_void()
	{
		StartCoroutine(iniciarPartidaConfiguracao());
	}

	/// <summary>
	/// Resets hit counters, assigns player numbers, fills the info and result labels and starts the
	/// picture load. It then clears the answer strings, logs the match and starts gastarEnergia.
	/// </summary>
	public IEnumerator iniciarPartidaConfiguracao() {

		partidaOnline_JogadorLocal_acertos = 0;
		partidaOnline_JogadorAdversario_acertos = 0;
		partidaOnline_JogadorAdversarioDemaisOpcoes = 0;
		
		if(modoJogoOnline == "1" || modoJogoOnline == "2") {
			// In modes "1" and "2" the opponent keeps the number already stored in adversario.
			partidaOnline_JogadorAdversario_OwnerId = adversario.jogadorNumero;
		} else if(modoJogoOnline == "3") {
			// In mode "3" a received challenge always makes the opponent player 1 and the local
			// player 2. Otherwise Random.Range(1, 3) on ints returns 1 or 2, which picks the order
			// at random.
			if(modo == modoJogo.partidaRecebendoDesafio || modo == modoJogo.campeonatoRecebendoDesafio)
			{
				partidaOnline_JogadorAdversario_OwnerId = 1;
				partidaOnline_JogadorLocal_OwnerId = 2;
			}
			else
			{
				int iniciandoLocal = UnityEngine.Random.Range(1, 3);
				
				if(iniciandoLocal == 1) {
					partidaOnline_JogadorAdversario_OwnerId = 1;
					partidaOnline_JogadorLocal_OwnerId = 2;
				} else {
					partidaOnline_JogadorAdversario_OwnerId = 2;
					partidaOnline_JogadorLocal_OwnerId = 1;
				}
			}
			// pgId restarts at 0, and the questions come from sjpg.perguntas.
			pgId = 0;
			partidaOnline_pgPerguntas = sjpg.perguntas;
		}

		string txtNivel = GameObject.Find("txtRefNivel").GetComponent<script_text>().texto;

		// Hides the three time icons and three time labels for each player on the result panel
		// until answers fill them.
		panel.Find("panelResultadoPartidaOnline", "rpo_p1_tempoIcone1").GetComponent<UISprite>().enabled = false;
		panel.Find("panelResultadoPartidaOnline", "rpo_p1_tempoIcone2").GetComponent<UISprite>().enabled = false;
		panel.Find("panelResultadoPartidaOnline", "rpo_p1_tempoIcone3").GetComponent<UISprite>().enabled = false;
		panel.Find("panelResultadoPartidaOnline", "rpo_p2_tempoIcone1").GetComponent<UISprite>().enabled = false;
		panel.Find("panelResultadoPartidaOnline", "rpo_p2_tempoIcone2").GetComponent<UISprite>().enabled = false;
		panel.Find("panelResultadoPartidaOnline", "rpo_p2_tempoIcone3").GetComponent<UISprite>().enabled = false;

		panel.Find("panelResultadoPartidaOnline", "rpo_p1_tempo1").GetComponent<UILabel>().enabled = false;
		panel.Find("panelResultadoPartidaOnline", "rpo_p1_tempo2").GetComponent<UILabel>().enabled = false;
		panel.Find("panelResultadoPartidaOnline", "rpo_p1_tempo3").GetComponent<UILabel>().enabled = false;
		panel.Find("panelResultadoPartidaOnline", "rpo_p2_tempo1").GetComponent<UILabel>().enabled = false;
		panel.Find("panelResultadoPartidaOnline", "rpo_p2_tempo2").GetComponent<UILabel>().enabled = false;
		panel.Find("panelResultadoPartidaOnline", "rpo_p2_tempo3").GetComponent<UILabel>().enabled = false;

		panel.Find("panelPartidaOnlineInfo", "lblPartidaInfo_NomeLocal").GetComponent<UILabel>().text = Usuario.nome();
		panel.Find("panelPartidaOnlineInfo", "lblPartidaInfo_NomeAdversaio").GetComponent<UILabel>().text = adversario.nome;
		// The {nivel} placeholder in the txtRefNivel template is filled from the level computed
		// from Usuario.totalPontos for the local player, and from adversario.nivel for the
		// opponent.
		panel.Find("panelPartidaOnlineInfo", "lblPartidaInfo_NivelLocal").GetComponent<UILabel>().text = txtNivel.Replace("{nivel}" , fug.retornarNivelPelaPontuacao(Usuario.totalPontos).ToString());
		panel.Find("panelPartidaOnlineInfo", "lblPartidaInfo_NivelAdversario").GetComponent<UILabel>().text = txtNivel.Replace("{nivel}" , adversario.nivel.ToString());
		// The placeholders are replaced in the label's current text, so they are filled only while
		// {nivel} and {nome} are still present in it.
		panel.Find("panelAcaoAdversarioOnline", "tituloRefAguardando").GetComponent<UILabel>().text = panel.Find("panelAcaoAdversarioOnline", "tituloRefAguardando").GetComponent<UILabel>().text.Replace("{nivel}" , adversario.nivel.ToString()).Replace("{nome}" , adversario.nome);

		panel.Find("panelResultadoPartidaOnline", "lblRpo_NomeLocal").GetComponent<UILabel>().text = Usuario.nome();
		// These result labels copy text from the info panel labels just set above, so those
		// assignments must run first.
		panel.Find("panelResultadoPartidaOnline", "lblRpo_NivelLocal").GetComponent<UILabel>().text = panel.Find("panelPartidaOnlineInfo", "lblPartidaInfo_NivelLocal").GetComponent<UILabel>().text;
		panel.Find("panelResultadoPartidaOnline", "lblRpo_NomeAdversario").GetComponent<UILabel>().text = panel.Find("panelPartidaOnlineInfo", "lblPartidaInfo_NomeAdversaio").GetComponent<UILabel>().text;
		panel.Find("panelResultadoPartidaOnline", "lblRpo_NivelAdversario").GetComponent<UILabel>().text = panel.Find("panelPartidaOnlineInfo", "lblPartidaInfo_NivelAdversario").GetComponent<UILabel>().text;

		// The picture loads only when the opponent has a user id and this side is not sending a
		// challenge. It runs as a separate coroutine that is not awaited.
		if(adversario.usuarioId != string.Empty)
		{
			if (modo != modoJogo.partidaEnviandoDesafio)
				StartCoroutine(procurarParticipantesCampeonato_Encontrado_ConfigurarImagemPerfil(adversario.usuarioId, adversario.usuarioOrigemId, adversario.userName, adversario.redeSocialId, adversario.personagemGuid, adversario.imagemPersonalizada, adversario.imagemEstiloId));

		}

		// Clears the per-match answer, answer-time and card strings, so the new match starts with
		// no carried-over data.
		partidaOnline_pgRespostas = String.Empty;
		partidaOnline_pgTempoRespostas = String.Empty;
		partidaOnline_pgRespostas_adversario = string.Empty;
		partidaOnline_pgTempoRespostas_adversario = string.Empty;
		partidaOnline_pgCartaValor = string.Empty;
		partidaOnline_pgCartaUtilizadaNaPergunta = string.Empty;
		partidaOnline_pgCartaUtilizadaNaPerguntaTempo = string.Empty;

		adicionarPartidaGravadaLog(pgId.ToString(), adversario.usuarioId);

		// Mode "3" continues at once; the other modes wait 0.25 seconds first.
		if(modoJogoOnline == "3") {
		}
		else {
			yield return new WaitForSeconds(0.25f);
		}

		// The searching panel is closed here only for campeonatoOnline.
		if(modo == modoJogo.campeonatoOnline)
		{
			panel.fechar("panelProcurandoParticipantesCampeonato", 1);
		}

		StartCoroutine(gastarEnergia());
		
	}

	#endregion

	#region gastarEnergia



	/// <summary>
	/// Charges the energy for a match. It moves the user menu and shows the ad button for users
	/// without unlimited access. It then reads the current energy and reports the match start to
	/// the server. On a non-empty reply it stores the match guid, takes one energy locally and
	/// starts the presentation.
	/// </summary>
	public IEnumerator gastarEnergia() {
		
		GameObject.Find("menuUsuario").transform.position = GameObject.Find("menuUsuarioTopoDireitaPos").transform.position;
		if(Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitado").Value == "0")
		{
			panel.Find("panelMenuInicial2", "btnAnuncioRef").GetComponent<script_itemReferencia>().item.gameObject.SetActive(true);
		}

		int quantidadeEnergias = 0;
		if(GameObject.Find("tituloEnergia"))
		{
			// The count is the part before '/' in the energy label, e.g. "3/4" gives 3; it stays 0
			// if the label object is missing.
			quantidadeEnergias = Int32.Parse(GameObject.Find("tituloEnergia").GetComponent<UILabel>().text.Split('/')[0]);
		}
		string pmi = retornarPartidaModoId();

		string url = fug.retornarUrlComunicacaoExterna();

		int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
		// While Usuario.bacaninha is set, totalPontos is added to the coded id; the flag is
		// cleared only after a non-empty reply.
		if(Usuario.bacaninha)
		{
			usuarioIdCod += Usuario.totalPontos;
		}

		url += "db2.aspx?mtd=10&s=" + Seguranca.Encrypt(Usuario.id) + "&qel=" + Seguranca.Encrypt(quantidadeEnergias.ToString()) + "&c=" + Seguranca.Encrypt(Usuario.categoriaId.ToString()) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&pt=" + Seguranca.Encrypt(Usuario.totalPontos.ToString()) + "&pmi=" + Seguranca.Encrypt(pmi) + "&g=" + Seguranca.Encrypt(Usuario.campoValor("guidTemp"));
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
		yield return cd.coroutine;
		string retornoWeb = cd.text;

		// For a simple match, the coroutine stops without a presentation unless
		// panelAguardeQuestoes exists, is enabled and has alpha above 0.
		if(modo == modoJogo.partidaSimples)
		{
			bool panelAguardeQuestoesVisivel = false;
			if(GameObject.Find("panelAguardeQuestoes") && GameObject.Find("panelAguardeQuestoes").GetComponent<UIPanel>().enabled && GameObject.Find("panelAguardeQuestoes").GetComponent<UIPanel>().alpha > 0)
			{
				panelAguardeQuestoesVisivel = true;
			}
			if(!panelAguardeQuestoesVisivel)
			{
				yield break;
			}
		}
		
		// An empty reply ends here, with no guid, no energy change and no presentation.
		if(retornoWeb == string.Empty)
		{
			yield break;
		}

		print("retorno mtd10");

		// The match guid is read from the reply's guid entry, with ';' as the separator.
		partidaOnline_Guid = fug.retornarValorSeparacao(retornoWeb, "guid", ";");
		Debug.Log("partidaOnline_Guid:" + partidaOnline_Guid);

		Usuario.bacaninha = false;
		if(Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitado").Value == "0")
		{
			// Only users whose acessoIlimitado value is "0" lose an energy. The label is rewritten
			// over 4, e.g. 3 becomes "2/4", and saved to PlayerPrefs.
			quantidadeEnergias -= 1;
			if(GameObject.Find("tituloEnergia"))
			{
				GameObject.Find("tituloEnergia").GetComponent<UILabel>().text = quantidadeEnergias.ToString() + "/" + 4;
				
				PlayerPrefs.SetString("tituloEnergia", GameObject.Find("tituloEnergia").GetComponent<UILabel>().text);

				// If the refill time label is disabled, it is given "05:59" and that value is also
				// saved.
				if(GameObject.Find("tituloTempoEnergia").GetComponent<UILabel>().enabled == false)
				{
					GameObject.Find("tituloTempoEnergia").GetComponent<UILabel>().text = "05:59";
					PlayerPrefs.SetString("tituloTempoEnergia", GameObject.Find("tituloTempoEnergia").GetComponent<UILabel>().text);
				}
			}
		}

		// The presentation starts only after energy has been handled.
		StartCoroutine(iniciarPartidaApresentacao_continuacao());
	}

	#endregion

	#region iniciarPartidaApresentacao
	
	/// <summary>
	/// Entry point for a simple match: it starts gastarEnergia and hides the play menu at once,
	/// without waiting for the server reply.
	/// </summary>
	public void iniciarPartidaApresentacaoPartidaSimples()
	{
		StartCoroutine(gastarEnergia());

		if(GameObject.Find("panelMenuInicialJogar"))
		{
			fug.ativarDesativarPanel(GameObject.Find("panelMenuInicialJogar"), false, true);
		}
		
	}
	#endregion
	

}
