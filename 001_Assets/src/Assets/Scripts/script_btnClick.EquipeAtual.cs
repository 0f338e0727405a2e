/*
 * Button handlers for the quiz game show's pause and quit dialogs, the intro-skip button, the
 * online results screens and the team screens are declared as methods and coroutines of this
 * MonoBehaviour. Most handlers open or close named panels through `panel`, push or pop the target
 * that the back key activates through `script_tecla`, and hand game flow to
 * `script_gerenciadorGameShow`. The team screens read and update the `Usuario.equipe` XML element,
 * send encrypted query strings to the server through `fug.w`, and fill scroll lists from the
 * pipe-separated member records that come back. Profile pictures for each listed member load in
 * separate coroutines after the list is built.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Net.Mail;
using System;
using System.Xml.Linq;


public partial class script_btnClick : MonoBehaviour
{
    //hmgs carta
    #region carta
    IEnumerator db_btnHMGS_Carta_SimClick()
    {
        // Closing the card prompt also replaces its back-key target with the quit button of the
        // options panel, so the back key leads to quitting while the result shows.
        panel.fechar("panelMsgCarta", 0);
        script_tecla.removerVolta();
        script_tecla.adicionarVolta(panel.Find("panelOpcoes", "db_btnHMGSDesistirClick").transform);

        panel.abrir("panelMsgCartaResultado", 0);
        // The result panel stays up for one second after the card is processed, then the card icon
        // changes to its torn sprite to show it has been used.
        GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().processarCarta();
        yield return new WaitForSeconds(1.0f);
        panel.fechar("panelMsgCartaResultado", 0);
        GameObject.Find("db_btnHMGSCartaClick/icone").GetComponent<UISprite>().spriteName = "iconeCartaRasgada";
        yield return new WaitForSeconds(0.35f);

        // Both panels scale back to full size with ignoretimescale set, so the animation still
        // runs if the game's time scale is paused.
        iTween.ScaleTo(GameObject.Find("panelAlternativas"), iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", .35f, "ignoretimescale", true));
        iTween.ScaleTo(GameObject.Find("panelOpcoes"), iTween.Hash("scale", new Vector3(1f, 1f, 1f), "time", .35f, "ignoretimescale", true));

    }
    #endregion

    #region desistir
    /// <summary>
    /// The quit dialog opens only while a match is running; outside a match the coroutine ends at
    /// once and nothing opens.
    /// </summary>
    public IEnumerator db_btnHMGSDesistirClick()
    {
        if (!GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().partidaEmAndamento)
        {
            yield break;
        }
        
        panel.abrir("panelMsgDesistir", 0);
        // The dialog's "no" button becomes the back-key target, so pressing back while the dialog
        // is open acts as declining.
        script_tecla.adicionarVolta(panel.Find("panelMsgDesistir", "db_btnHMGS_Desistir_NaoClick").transform);
        yield return new WaitForSeconds(0.35f);
        
        
    }
    /// <summary>
    /// Declining undoes what the quit handler did: it pops the dialog's back-key target, restores
    /// the quit button as the target, and reopens the answer panel.
    /// </summary>
    void db_btnHMGS_Desistir_NaoClick()
    {
        script_tecla.removerVolta();
        script_tecla.adicionarVolta(panel.Find("panelOpcoes", "db_btnHMGSDesistirClick").transform);

        panel.fechar("panelMsgDesistir", 0);

        panel.abrir("panelAlternativas", 0);
    }
    IEnumerator db_btnHMGS_Desistir_SimClick()
    {
        panel.fechar("panelMsgDesistir", 0);

        // In both championship modes the loss is reported before the game ends, and the
        // half-second wait leaves time for that report to start before finalizarJogo runs.
        if(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().modo == modoJogo.campeonatoOnline ||
           GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().modo == modoJogo.campeonatoComRobo)
        {
            
			GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().comunicarDerrotaCampeonato(2);
            yield return new WaitForSeconds(0.5f);
        }

		StartCoroutine(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().finalizarJogo());
    }
    #endregion

    #region interromper animacao
    /// <summary>
    /// Skipping the intro tears down the opening sequence in order: cover the scene with the
    /// transition panel, stop cameras, animations, music and tweens, then close the transition and
    /// let the animation script finish the presentation.
    /// </summary>
    IEnumerator db_btnHMGSInterromperAnimacaoClick()
    {
        script_tecla.removerVolta();

        // Disabling the button's collider keeps a second click from starting the teardown again.
        GameObject.Find("db_btnHMGSInterromperAnimacaoClick").GetComponent<Collider>().enabled = false;

        // WaitForSeconds counts scaled time, so multiplying by Time.timeScale makes the pause
        // roughly one real second at any nonzero time scale.
        panel.abrir("panelTransicao", 4, 2f, false); yield return new WaitForSeconds(1f * Time.timeScale);

        GameObject.Find("Main Camera3").GetComponent<Camera>().enabled = false;
        GameObject.Find("panelInterromperAnimacao").GetComponent<UIPanel>().enabled = false;

        panel.fechar("panelPartidaOnlineInfo", 0);
        
        Debug.ClearDeveloperConsole();
        
        GameObject.Find("_animacoes").GetComponent<Animation>().Stop();

        GameObject.Find("aplausos").GetComponent<AudioSource>().Stop();
        GameObject.Find("musicaAbertura1").GetComponent<AudioSource>().Stop();
        GameObject.Find("musicaAbertura2").GetComponent<AudioSource>().Stop();
        GameObject.Find("musicaAbertura3").GetComponent<AudioSource>().Stop();
        GameObject.Find("musicaAbertura4").GetComponent<AudioSource>().Stop();
        GameObject.Find("musicaAbertura5").GetComponent<AudioSource>().Stop();
        
        GameObject.Find("_animacoes/containerApresentador/apresentador/base3").GetComponent<Animation>().Stop();


        // Each iTween.Stop call has its own try block, so an error is only logged and the rest of
        // the teardown still runs.
        try
        {
            iTween.Stop(GameObject.Find("_animacoes/containerApresentador/apresentador"));
        }
        catch(Exception e)
        {
            Debug.LogError(e.Message); 
        }
        try
        {
            iTween.Stop();
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }

 
        // The look-at scripts on both scene cameras are switched off so they stop turning the
        // cameras once the intro has been cut short.
        GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().camera1_cenario.GetComponent<script_olharPara>().enabled = false;
        GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().camera2_cenario.GetComponent<script_olharPara>().enabled = false;


        panel.fechar("panelTransicao", 4, 2f);

        GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().camera1_cenario.GetComponent<BlurEffect>().enabled = false;

        // abortarIntroducao is set before terminarApresentacao is called, so the animation script
        // can tell the presentation was skipped rather than finished normally.
        GameObject.Find("_animacoes").GetComponent<script_animacoesGameShow>().abortarIntroducao = true;
        GameObject.Find("_animacoes").GetComponent<script_animacoesGameShow>().terminarApresentacao();
    }
    #endregion

    #region Menu

    #region background musical menu e volume
    void btnPauseVolumeClick()
    {
        // The volume panel opens with mode 2 and closes with mode 4 in the handler below, which
        // also pops the back-key target.
        panel.abrir("panelVolume", 2);
    }
    void btnVolumeFecharClick()
    {
        panel.fechar("panelVolume", 4); script_tecla.removerVolta();
    }
    #endregion

    #endregion

    #region Partida Online

    void db_btnHMGS_NewLevelOkClick()
    {
        // The back key is retargeted to the exit button of the points report before that report's
        // coroutine starts, so it is ready when the report appears.
        panel.fechar("panelOnlineNewLevel", 1);script_tecla.removerVolta();
        script_tecla.adicionarVolta(panel.Find("panelRelatorioPontosGanhos", "db_btnHMGS_FinalPartidaSimples_SairClick").transform);
        StartCoroutine(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().apresentarResultadoPartida_pontosGanhos());
    }

    void db_btnDesafioEnviadoSairClick()
    {
        panel.fechar("panelDesafioEnviado", 3); 
        StartCoroutine(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().finalizarJogo());
    }
    void db_btnDerrotaSairClick()
    {
        panel.fechar("panelOnlineDerrota", 3);
        StartCoroutine(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().finalizarJogo());
    }

    void db_btnVitoriaCurtirClick()
    {
        // The share dialog gets its title from the hidden text holder and its description from the
        // labels of the victory report already on screen.
        string nome = GameObject.Find("txtDesafioBiblicoInternacional").GetComponent<script_text>().texto;
		string picture = "http://www.quizsite.example/hmapp/conquistas/champion.jpg";
		string link = "http://quizsite.example/ref.aspx";

		string tituloPontos = GameObject.Find("lblVitoriaOnlineMsgRelatorio_tituloPontos").GetComponent<UILabel>().text;
		string semana = GameObject.Find("lblVitoriaOnlineMsgRelatorio_semana").GetComponent<UILabel>().text;
		string temporada = GameObject.Find("lblVitoriaOnlineMsgRelatorio_temporada").GetComponent<UILabel>().text;
		string semanaPontos = GameObject.Find("lblVitoriaOnlineMsgRelatorio_semanaPontos").GetComponent<UILabel>().text;
		string temporadaPontos = GameObject.Find("lblVitoriaOnlineMsgRelatorio_temporadaPontos").GetComponent<UILabel>().text;

		// Example: tituloPontos "Pts", semana "W5", semanaPontos "120", temporada "S1",
		// temporadaPontos "900" give the description "Pts/W5 120. Pts/S1 900".
		string posicaoCampeonato = tituloPontos + "/" + semana + " " + semanaPontos + ". " + tituloPontos + "/" + temporada + " " + temporadaPontos;


		Dictionary<string, object> facebookData = new Dictionary<string, object>() 
		{
			{ "link", link },
			{ "name" , nome}, 
			{ "picture" , picture}, 
			{ "caption" , string.Empty }, 
			{ "description" , posicaoCampeonato }
			,
		};

		FacebookAndroid.showFacebookShareDialog(facebookData);
    }


	#endregion

	#region Equipe
	void db_btnEquipeAtual_ConvidarClick()
	{
        // Without a valid Facebook session the handler starts a login, passing its own name to it;
        // the invite dialog only opens in the branch where a session already exists.
        if(!GameObject.Find("_Facebook").GetComponent<script_Facebook2>().sessaoValida())
        {
            GameObject.Find("_Facebook").GetComponent<script_Facebook2>().login("db_btnEquipeAtual_ConvidarClick", "db_btnEquipeAtual_ConvidarClick", string.Empty, false);
        }
        else
        {
        	Dictionary<string, string> data = new Dictionary<string, string>();
			// The invite request's title and message come from localizable text holders in the
			// scene, not from fixed strings.
			data.Add("title", GameObject.Find("txtMsgConviteEquipeTitulo").GetComponent<script_text>().texto);
			data.Add("message", GameObject.Find("txtMsgConviteEquipe").GetComponent<script_text>().texto);
			FacebookAndroid.showDialog("apprequests", data);
        }
	}

	void db_btnEquipeClick()
	{
		// The team flow runs through the continuation so that other code, such as a successful
		// join by code, can enter it without going through the button handler.
		db_btnEquipeClick_continuacao();
	}

	void db_btnEquipeClick_continuacao()
	{


			// Jazz music starts and the background panel replaces the main menu before either team
			// screen is chosen.
			StartCoroutine(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().musicaJazz());

			panel.fechar("panelMenuInicial2", 4);
		   panel.abrir("panelBgPadrao", 4);




		//se o usuario nao tem equipe ainda
		if (Usuario.equipe.Element("equipeId").Value == "0")
		{
			// An equipeId of "0" means the user has no team, so the welcome panel opens instead of
			// the team panel, each with its own back-key target.
			panel.abrir("panelEquipeBoasVindas", 1);
			script_tecla.adicionarVolta(GameObject.Find("btnEquipeBoasVindas_VoltarClick").transform);
		}
		else
		{
			StartCoroutine(abrirPanelEquipe(false));
			script_tecla.adicionarVolta(GameObject.Find("db_btnEquipeAtual_VoltarClick").transform);
		}
	}

	

	/// <summary>
	/// Going back from the join-or-create panel pops its back-key target and returns to the welcome
	/// panel.
	/// </summary>
	void db_btnEquipeParticiparOuCriar_VoltarClick()
	{
		script_tecla.removerVolta();
		panel.fechar("panelEquipeParticipar", 1);
		panel.abrir("panelEquipeBoasVindas", 1);
	}


	/// <summary>
	/// imediato picks the panel's opening mode: 0 when true, 1 when false. For a leader it also
	/// opens the invite tab at once.
	/// </summary>
	IEnumerator abrirPanelEquipe(bool imediato)
	{
		
		if(imediato)
        {
            panel.abrir("panelEquipeAtual", 0);
        }
        else
        {
            panel.abrir("panelEquipeAtual", 1);
        }
		

        //primeiro passo - prencher o nome da equipe, líder e desabilitar os clips de referência
        GameObject.Find("lblNomeEquipeAtual").GetComponent<UILabel>().text = Usuario.equipe.Element("equipeNome").Value;
        // The template rows used for cloning member entries are hidden by disabling their panels,
        // so only the clones appear in the lists.
        GameObject.Find("lblNomeLiderAtual").GetComponent<UILabel>().text = Usuario.equipe.Element("equipe_usuario_lider_nome").Value;

        GameObject.Find("clipEquipe_IntegrantesRef").GetComponent<UIPanel>().enabled = false;
        GameObject.Find("clipEquipe_visaoLider_IntegrantesRef").GetComponent<UIPanel>().enabled = false;
        
        
        db_btnEquipeAtual_PanelMembrosClick();

        // The back button starts at x = 180; for a non-leader whose team blocks cascade invites it
        // moves to x = 0, where the hidden tabs were.
        fug.v3(GameObject.Find("db_btnEquipeAtual_VoltarClick").transform, fug.v3Prop.localPosition, fug.v3TipoValor.x, 180);
        

		


		//se for o lider
		if(Usuario.equipe.Element("equipe_usuarioId_lider").Value == Usuario.id)
		{
			fug.ativarDesativarBotao(GameObject.Find("db_btnPermitirEquipeConviteCascataClick"), true, true);
			// Only the leader can change the cascade-invite toggle; its checked state mirrors
			// conviteCascata being "1".
			GameObject.Find("db_btnPermitirEquipeConviteCascataClick").GetComponent<UIToggle>().value = Usuario.equipe.Element("conviteCascata").Value == "1";
            if (imediato)
            {
                db_btnEquipeAtual_PanelConvidarClick();
            }
 		}
		else //se NÃO for o líder
		{
			fug.ativarDesativarBotao(GameObject.Find("db_btnPermitirEquipeConviteCascataClick"), false, false);
			// When a non-leader's team has cascade invites off, the invite table and both tab
			// buttons are hidden, leaving only the member list.
			if (Usuario.equipe.Element("conviteCascata").Value == "0") //se não aceitar convite via cascata, ocultar aba de convite
			{
                fug.ativarDesativarPanel(GameObject.Find("tblEquipeAtualConvideSeusAmigos"), false, false);
                fug.ativarDesativarBotao(GameObject.Find("db_btnEquipeAtual_PanelConvidarClick"), false, false);
                fug.ativarDesativarBotao(GameObject.Find("db_btnEquipeAtual_PanelMembrosClick"), false, false);
				fug.v3(GameObject.Find("db_btnEquipeAtual_VoltarClick").transform, fug.v3Prop.localPosition, fug.v3TipoValor.x, 0);
			}
		}

		//código de convite
        equipeAtual_CodigoAtivarDesativar(false, Usuario.equipe.Element("codigoConviteEquipeAtivado").Value == "1");


        
        //recuperar os integrantes da equipe (comunica com o servidor)
        if (GameObject.Find("lblEquipeIntegrantesAguarde").GetComponent<UILabel>().enabled)
        {
            // The member fetch runs only while the waiting label is enabled; it is disabled after
            // the list is filled, so reopening the panel later skips the request.
            int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
            string url = fug.retornarUrlComunicacaoExterna();
            url +=  "db2.aspx?mtd=36&s=" + Seguranca.Encrypt(Usuario.id) + "&c=" + Seguranca.Encrypt(Usuario.categoriaId.ToString()) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&eqid=" + Seguranca.Encrypt(Usuario.equipe.Element("equipeId").Value);
            CoroutineWithData cd = new CoroutineWithData(this, fug.w(url, null));
            yield return cd.coroutine;
            string retornoWeb = cd.text;

            listarMembrosPanelEquipe(retornoWeb);

            panel.Find("panelEquipeAtual", "lblEquipeIntegrantesAguarde").GetComponent<UILabel>().enabled = false;
        }
	}

    /// <summary>
    /// Rebuilds a scroll list from the member records: it deletes the current rows, clones itemRef
    /// for each member, fills labels and hidden text holders, and starts the avatar load.
    /// </summary>
    void configurarClipMembrosEquipe(GameObject clipPanel, string dados, string btnAcao, bool incluirProprioUsuario, GameObject itemRef)
    {
        // Key names are normalised to "userName" before parsing, so records that use either
        // spelling are read the same way.
        dados = dados.Replace("username", "userName");
        
        // Members are separated by '|'; inside a record, each field is read with fug.valorChave
        // using ':' and ',' as separators.
        string[] membros = dados.Split('|');
        //excluir toda a lista atual
        fug.eliminarChildren(clipPanel.transform.Find("Table").transform);
        for (int i = 0; i <= membros.Length - 1; i++)
        {
            bool exibirMembro = true;
            string membroAtual = membros[i];
            string usuarioId = fug.valorChave(membroAtual, "usuarioId", ":", ",");
            // With incluirProprioUsuario false the current user is left out, as in the
            // leader-transfer list where the leader can't promote themselves.
            if (!incluirProprioUsuario && usuarioId == Usuario.id)
            {
                exibirMembro = false;
            }
            if (exibirMembro)
            {
                Transform novoMembro = (Transform)Instantiate(itemRef.transform);
                novoMembro.position = itemRef.transform.position;
                string usuarioOrigemId = fug.valorChave(membroAtual, "usuarioOrigemId", ":", ",");
                string userName = fug.valorChave(membroAtual, "userName", ":", ",");
                string usuarioRedeSocialId = fug.valorChave(membroAtual, "usuarioRedeSocialId", ":", ",");
                string usuarioNome = fug.valorChave(membroAtual, "usuarioNome", ":", ",");
                novoMembro.Find("lblNome").GetComponent<UILabel>().text = usuarioNome;
                novoMembro.Find("usuarioId").GetComponent<script_text>().texto = usuarioId;
                novoMembro.Find("redeSocialId").GetComponent<script_text>().texto = usuarioRedeSocialId;

                //recuperar avatar do usuário
                string masculino = fug.valorChave(membroAtual, "masculino", ":", ",");
                
                //imagemEstiloId
                //1 - avatar
                //2 - facebook
                //3 - personalizada
                string imagemEstiloId = fug.valorChave(membroAtual, "imagemEstiloId", ":", ",");
                string personagemGuid = fug.valorChave(membroAtual, "personagemGuid", ":", ",");
                string imagemPersonalizada = fug.valorChave(membroAtual, "imagemPersonalizada", ":", ",");
                novoMembro.Find("personagemGuid").GetComponent<script_text>().texto = personagemGuid;
                novoMembro.Find("imagemEstiloId").GetComponent<script_text>().texto = imagemEstiloId;
                novoMembro.Find("usuarioOrigemId").GetComponent<script_text>().texto = usuarioOrigemId;
                StartCoroutine(carregarImagemPerfil(novoMembro.Find("iconeAbrirPerfilClick").transform, usuarioId, masculino, usuarioOrigemId, userName, usuarioRedeSocialId, personagemGuid, imagemEstiloId, imagemPersonalizada));

                if (btnAcao != string.Empty)
                {
                    // On the leader's own row the remove button is disabled; on every other row
                    // the action button stores that row's usuarioId for its click handler to read.
                    if (btnAcao == "db_btnEquipeIntegranteExcluirClick" && usuarioId == Usuario.id)
                    {
                        fug.ativarDesativarBotao(novoMembro.Find(btnAcao).gameObject, false, false);
                    }
                    else
                    {
                        novoMembro.Find(btnAcao).GetComponent<script_text>().texto = usuarioId;
                    }
                }

                novoMembro.parent = clipPanel.transform.Find("Table");
                // Clones are parented to the Table and then given scale 1.5.
                novoMembro.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }

        }


        // The table is flagged to reposition and the scroll view refreshed, then forcarScroll
        // moves the scrollbar toward the top over a few frames.
        clipPanel.transform.Find("Table").GetComponent<UITable>().repositionNow = true;
        clipPanel.GetComponent<UIScrollView>().UpdateScrollbars();
        clipPanel.GetComponent<UIScrollView>().UpdatePosition();
        StartCoroutine(forcarScroll(clipPanel, 1f, 0f));

    }

    /// <summary>
    /// Sets the vertical scrollbar to 0.5, 0.4, 0.3, 0.2 and 0.1 with about 0.01 s between steps (i
    /// runs from 5 down to 1), then to 0. The scroll view position is refreshed after each step.
    /// </summary>
    IEnumerator forcarScroll(GameObject sv, float de, float para){
        UIScrollBar sb = sv.GetComponent<UIScrollView>().verticalScrollBar as UIScrollBar;
        float i = 5;
        while (i >= 1f)
        {
            sb.GetComponent<UIScrollBar>().value = i / 10f;
            sb.ForceUpdate();
            sv.GetComponent<UIScrollView>().UpdatePosition();
            yield return new WaitForSeconds(.01f);
            i--;
        }
        sb.value = 0;
        print(sb.value);
        sb.ForceUpdate();
        sv.GetComponent<UIScrollView>().UpdatePosition();
    }

	void listarMembrosPanelEquipe(string retornoWeb)
	{
		// The "membros" value is cut from the server reply; the title shows its record count, so
		// "a|b|c" gives the title text followed by " (3):".
		string membros = fug.retornarValorSeparacao(retornoWeb, "membros", ";");

        panel.Find("panelEquipeAtual", "lblTituloMembrosEquipe").GetComponent<UILabel>().text = GameObject.Find("txtMembros").GetComponent<script_text>().texto + " (" + membros.Split('|').Length.ToString() + "):";

		// A leader gets two lists: the team list with remove buttons, including themselves, and
		// the leader-transfer list with promote buttons, without themselves.
		if(Usuario.equipe.Element("equipe_usuarioId_lider").Value == Usuario.id) //sou lider, acresidicona os botões de ação a cada linha
		{
			configurarClipMembrosEquipe(panel.Find("panelEquipeAtual", "clipEquipe_Integrantes").gameObject, membros, "db_btnEquipeIntegranteExcluirClick", true, panel.Find("panelEquipeAtual", "clipEquipe_visaoLider_IntegrantesRef/instanciaRef").gameObject);
            configurarClipMembrosEquipe(panel.Find("panelEquipeTrocaLider", "clipEquipe_trocaLider_Integrantes").gameObject, membros, "db_btnEquipeIntegrantePromoverClick", false, panel.Find("panelEquipeTrocaLider", "clipEquipe_trocaLider_IntegrantesRef/instanciaRef").gameObject);
		}
		else
		{
			configurarClipMembrosEquipe(panel.Find("panelEquipeAtual", "clipEquipe_Integrantes").gameObject, membros, string.Empty, true, panel.Find("panelEquipeAtual", "clipEquipe_IntegrantesRef/instanciaRef").gameObject);
		}
	}

	#region CODIGO DE CONVITE
	void db_btnEquipeAtual_CodigoConviteAjudaClick()
	{
		panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgAjudaCodigoConvite").GetComponent<script_text>().texto, string.Empty, string.Empty);
	}


	void db_btnEquipeAtual_CodigoAtivarClick()
	{
		equipeAtual_CodigoAtivarDesativar(true, true);

	}
	void db_btnEquipeAtual_CodigoDesativarClick()
	{
		// Deactivation clears the flag first and then refreshes the UI and tells the server,
		// through the same path as activation.
		Usuario.equipe.Element("codigoConviteEquipeAtivado").Value = "0";
		equipeAtual_CodigoAtivarDesativar(true, false);
	}

	/// <summary>
	/// ativar sets the stored flag, and the UI then follows that flag: "-" with the activate button
	/// shown, or the code with the deactivate button shown.
	/// </summary>
	void equipeAtual_CodigoAtivarDesativar(bool atualizarServidor, bool ativar)
	{
		if (ativar)
		{
			Usuario.equipe.Element("codigoConviteEquipeAtivado").Value = "1";
		}
		else
		{
			Usuario.equipe.Element("codigoConviteEquipeAtivado").Value = "0";
		}

		//Código visible?
		if (Usuario.equipe.Element("codigoConviteEquipeAtivado").Value == "0")
		{
			panel.Find("panelEquipeAtual", "lblCodigoConvite").GetComponent<UILabel>().text = "-";
			fug.ativarDesativarBotao(panel.Find("panelEquipeAtual", "db_btnEquipeAtual_CodigoAtivarClick").gameObject, true, "Label");
			fug.ativarDesativarBotao(panel.Find("panelEquipeAtual", "db_btnEquipeAtual_CodigoDesativarClick").gameObject, false, "Label");

		}
		else
		{
			// The invite code is the user id, "H", the team id, "M" and the category id; for
			// example user 57, team 12 and category 3 give "57H12M3".
			panel.Find("panelEquipeAtual", "lblCodigoConvite").GetComponent<UILabel>().text = Usuario.id + "H" + Usuario.equipe.Element("equipeId").Value + "M" + Usuario.categoriaId.ToString();
			fug.ativarDesativarBotao(panel.Find("panelEquipeAtual", "db_btnEquipeAtual_CodigoAtivarClick").gameObject, false, "Label");
			fug.ativarDesativarBotao(panel.Find("panelEquipeAtual", "db_btnEquipeAtual_CodigoDesativarClick").gameObject, true, "Label");
		}

		if (atualizarServidor)
		{
			string url = fug.retornarUrlComunicacaoExterna();
			int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
			// The server call sends the new flag with the team id and the user ids. The coroutine
			// is created but never yielded on, so the method returns at once.
			url += "db2.aspx?mtd=16&s=" + Seguranca.Encrypt(Usuario.id) + "&e=" + Seguranca.Encrypt(Usuario.equipe.Element("codigoConviteEquipeAtivado").Value) + "&eid=" + Seguranca.Encrypt(Usuario.equipe.Element("equipeId").Value) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&c=" + Seguranca.Encrypt(Usuario.categoriaId.ToString());
			CoroutineWithData cd = new CoroutineWithData(this, fug.w(url, null));
		}
	}
    #endregion
    #region ASCII Utilities
	/// <summary>
	/// Replaces the listed lowercase accented letters with their plain letters; uppercase accented
	/// letters and all other characters pass through unchanged.
	/// </summary>
	private string removerAcentos(string texto)//ASCII Utilities
	{
		return texto.Replace("á", "a").Replace("à", "a").Replace("â", "a").Replace("ã", "a").Replace("ä", "a")
			.Replace("é", "e").Replace("è", "e").Replace("ê", "e").Replace("ë", "e").Replace("ẽ", "e")
			.Replace("í", "i").Replace("ì", "i").Replace("ï", "i").Replace("î", "i").Replace("ĩ", "i")
			.Replace("ó", "o").Replace("ò", "o").Replace("ô", "o").Replace("õ", "o").Replace("ö", "o")
			.Replace("ú", "u").Replace("ù", "u").Replace("û", "u").Replace("ũ", "u").Replace("ü", "u")
			.Replace("ñ", "n")
			.Replace("ç", "c");
	}
    #endregion

	IEnumerator db_btnEquipeCodigo_ParticiparClick()
	{
		// codigoErro is "1" for a code that passes, "0" for an invalid code and "2" for a full
		// team, as the branches below show.
		string codigoErro = "1"; //1 - ok // 0 codigo invalido // 2 equipe lotada
		string codigo = GameObject.Find("txtCodigoEquipe/Label").GetComponent<UILabel>().text;
		codigo = codigo.ToUpper();
		string retornoWeb = string.Empty;
		// Each divider in fug.divisoresCodigoConvite becomes '|'; if H and M are among them, the
		// code "57H12M3" becomes "57|12|3".
		for (int i = 0; i <= fug.divisoresCodigoConvite.Length - 1; i++)
		{
			codigo = codigo.Replace(fug.divisoresCodigoConvite[i], "|");
		}

		// A code is accepted locally only if it has at least three parts, at least five
		// characters, and a third part equal to the user's category; "57|12|3" passes for category
		// 3.
		if (codigo.Split('|').Length < 3 || codigo.Length < 5) //código válido?
		{
			codigoErro = "0";
		}
		else
        {
            string[] codPartes = codigo.Split('|');
			if (codPartes[2] != Usuario.categoriaId.ToString())
			{
				codigoErro = "0";
			}
		}


		if (codigoErro == "1")
		{
            codigo = codigo.ToUpper();
            codigo = codigo.Replace("L", "1").Replace("I", "1").Replace("O", "0");
            
			int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
			string url = fug.retornarUrlComunicacaoExterna();
			url += "db2.aspx?mtd=17&s=" + Seguranca.Encrypt(Usuario.id) + "&c=" + Seguranca.Encrypt(codigo) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString());
			CoroutineWithData cd = new CoroutineWithData(this, fug.w(url, null));
			yield return cd.coroutine;
			retornoWeb = cd.text;

			Debug.Log(retornoWeb);
			Debug.Log(retornoWeb.Length);
			// The server's codigoErro replaces the local one; any value other than "0" or "2"
			// falls through to the success branch.
			codigoErro = fug.retornarValorSeparacao(retornoWeb, "codigoErro", ";");
		}


		if (codigoErro == "0")
		{
			panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtCodigoInvalido").GetComponent<script_text>().texto, "erro", string.Empty);
		}
		else if (codigoErro == "2")
		{
			panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgEquipeLotada").GetComponent<script_text>().texto, string.Empty, string.Empty);
		}
		else
		{
			//preparar a nova equipe do usuário
			string[] codPartes = codigo.Replace("H", "|").Replace("M", "|").Split('|');
			XElement novaEquipe = Usuario.equipe;
			novaEquipe.Element("categoriaId").Value = Usuario.categoriaId.ToString();
			novaEquipe.Element("equipeId").Value = codPartes[1];
			novaEquipe.Element("equipeNome").Value = fug.retornarValorSeparacao(retornoWeb, "equipeNome", ";");
			novaEquipe.Element("equipe_usuarioId_lider").Value = fug.retornarValorSeparacao(retornoWeb, "equipe_usuarioId_lider", ";");
			novaEquipe.Element("equipe_usuario_lider_nome").Value = fug.retornarValorSeparacao(retornoWeb, "equipe_usuario_lider_nome", ";");
			novaEquipe.Element("conviteCascata").Value = fug.retornarValorSeparacao(retornoWeb, "equipeConviteCascata", ";");
            novaEquipe.Element("codigoConviteEquipeAtivado").Value = "1";
            // The team data is saved locally before the code panel closes and the team screen
            // opens through the continuation, which now sees a non-zero equipeId.
            Usuario.atualizarLocal();

			panel.fechar("panelEquipeCodigo", 1);
			db_btnEquipeClick_continuacao();
		}
	}
	#endregion
    
	#region carregar imagem de perfil
    /// <summary>
    /// Shows the default image for the given gender, then, for a non-empty URL, hides the texture
    /// while it downloads and shows it again with the downloaded picture.
    /// </summary>
    IEnumerator carregarImagemPerfil(Transform obj, string urlImagem, string masculino)
    {
		fug.configurarImagemPadrao(obj, masculino);

		if (urlImagem != string.Empty)
		{
			obj.GetComponent<UITexture>().enabled = false;
			WWW www = new WWW(urlImagem);
			yield return www;
			obj.GetComponent<UITexture>().mainTexture = www.texture;
			www.Dispose();
            obj.GetComponent<UITexture>().enabled = true;
		}
    }
	
    /// <summary>
    /// Chooses the picture source from imagemEstiloId: "1" loads the avatar image by
    /// personagemGuid, "3" loads the custom image, and "2" loads the social profile picture by its
    /// id.
    /// </summary>
    IEnumerator carregarImagemPerfil(Transform obj, string usuarioId, string masculino, string usuarioOrigemId, string userName, string usuarioRedeSocialId, string personagemGuid, string imagemEstiloId, string imagemPersonalizada)
    {
		fug.configurarImagemPadrao(obj, masculino);
        
        // With avatar style and no personagemGuid there is nothing to load, so the default image
        // set above stays in place.
        if(imagemEstiloId == "1" && personagemGuid == string.Empty)
        {
            yield break;
        }

		obj.GetComponent<UITexture>().enabled = false;
        Texture2D img = null;
        string urlImagem = string.Empty;
        if (imagemEstiloId == "1") //imagem pelo avatar
        {
            string codigoPasta = string.Empty;
            CoroutineWithData cd = new CoroutineWithData(this, fug.w("pimgs/" + codigoPasta + personagemGuid + ".jpg", null)); yield return cd.coroutine;
             
            try
            {
                // A texture is taken only when the request reports no error; otherwise img stays
                // null.
                if (string.IsNullOrEmpty(cd.www.error))
                {
                    img = cd.www.texture;
                }
            }
            catch { }
        }
        else if (imagemEstiloId == "3") //imagem personalizada por cima do avatar
        {
            string codigoPasta = string.Empty;
            CoroutineWithData cd = new CoroutineWithData(this, fug.w("pimgs/" + codigoPasta + imagemPersonalizada + ".jpg", null)); yield return cd.coroutine;

            try
            {
                if (string.IsNullOrEmpty(cd.www.error))
                {
                    img = cd.www.texture;
                }
            }
            catch { }
        }
        else if (imagemEstiloId == "2") //imagem do facebook
        {
            // The Graph picture endpoint is called with the member's social network id and asks
            // for the square version.
            urlImagem = "http://graph.facebook.com/" + usuarioRedeSocialId + "/picture?type=square";
            WWW www = new WWW(urlImagem);
            yield return www;
            try
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    img = www.texture;
                }
            }
            catch { }
            www.Dispose();
        }
        // The texture is shown again and given img, which is still null if the download failed or
        // the style matched none of the cases.
        try
        {
            obj.GetComponent<UITexture>().enabled = true;
            obj.GetComponent<UITexture>().mainTexture = img;
           
        }
        catch { }
	}

	#endregion
}
