/*
 * Handles the server and screen-flow side of a game-show match. recuperarPerguntas builds an
 * encrypted query for method 34 and stores the decrypted question list. For a received challenge
 * it also loads the host's recorded answers. Two flags, one local and one remote, gate each screen
 * so both players advance together: a timer forces the remote side after three seconds, and the
 * asynchronous online mode "3" bypasses the flags. Opponent messages arrive through
 * acaoAdversario2 and are routed by action name. At the end, comunicarFinalPartida reports the
 * result, fills the points panel from the server reply and updates Usuario.totalPontos and the
 * level text.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Security;
using System.Collections.Generic;
using System.Xml.Linq;

public partial class script_gerenciadorGameShow : MonoBehaviour
{

    /// <summary>
    /// Coroutine that reports the finished match and fills "panelRelatorioPontosGanhos". The labels
    /// are reset to "..." first so they show a pending state until the server answers.
    /// </summary>
    IEnumerator comunicarFinalPartida_receberRelatorioPontos()
    {
        string url = fug.retornarUrlComunicacaoExterna();

        panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineMsgRelatorio_nivel").GetComponent<UILabel>().text = string.Empty;
        

        panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineMsgRelatorio_semanaClassificacao").GetComponent<UILabel>().text = "...";
        panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineMsgRelatorio_semanaPontos").GetComponent<UILabel>().text = "...";

        panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineMsgRelatorio_temporadaClassificacao").GetComponent<UILabel>().text = "...";
        panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineMsgRelatorio_temporadaPontos").GetComponent<UILabel>().text = "...";

        panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineResumo").GetComponent<UILabel>().enabled = false;
        panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineResumoCampeao").GetComponent<UILabel>().enabled = false;
        panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineResumoSimples").GetComponent<UILabel>().enabled = false;
        
        UILabel subTitulo = panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineSubTitulo").GetComponent<UILabel>();
        // The subtitle shows the category name, the localized season word, and Usuario.temporada
        // plus a fixed offset.
        subTitulo.text = Usuario.categoriaNome + " - " +
                            GameObject.Find("txtTemporada").GetComponent<script_text>().texto + " " + (Usuario.temporada + 2014).ToString();

        panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineMsgRelatorio_temporada").GetComponent<UILabel>().text =
            GameObject.Find("txtTemporada").GetComponent<script_text>().texto + ":";

        panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineMsgRelatorio_semana").GetComponent<UILabel>().text =
            GameObject.Find("txtSemana").GetComponent<script_text>().texto + ":";

        // -                
        string txt;

        // Single matches post method 20 with the hit count. The online and championship modes post
        // method 2 in the block further down. Modes covered by neither block post to the base
        // address without a method parameter.
        if (modo == modoJogo.partidaSimples)
        {
            panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineResumoSimples").GetComponent<UILabel>().enabled = false;
            
            string pontosPartidaSimples = "0";

            if (quantidadeAcertosPartidaSimples > 0)
            {
                // pontuacaoPartidaSimples is a comma list indexed by hits minus one. For example,
                // "10,20,40" with 2 hits gives "20". Zero hits keeps "0" and avoids index -1.
                pontosPartidaSimples = pontuacaoPartidaSimples.Split(",".ToCharArray())[quantidadeAcertosPartidaSimples - 1];
            }
            
            txt = GameObject.Find("txtVitoriaOnlineResumoSimples_ref").GetComponent<script_text>().texto;
            txt = txt.Replace("{p}", pontosPartidaSimples);

            panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineResumoSimples").GetComponent<UILabel>().enabled = true;

            panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineResumoSimples").GetComponent<UILabel>().text = txt;

             
            url = url + "db2.aspx?mtd=20" +
               "&c=" + Seguranca.Encrypt(Usuario.categoriaId.ToString()) + 
               "&s=" + Seguranca.Encrypt(Usuario.id) +
               "&qa=" + Seguranca.Encrypt(quantidadeAcertosPartidaSimples.ToString()) +
               "&g=" + Seguranca.Encrypt(partidaOnline_Guid); 

        }
        else if (modo == modoJogo.partidaDesafioOnline) {

            panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineResumoSimples").GetComponent<UILabel>().enabled = false;
            
            string pontosPartidaAmigo = "20";

            txt = GameObject.Find("txtVitoriaOnlineResumoSimples_ref").GetComponent<script_text>().texto;
            txt = txt.Replace("{p}", pontosPartidaAmigo);

            panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineResumoSimples").GetComponent<UILabel>().enabled = true;

            panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineResumoSimples").GetComponent<UILabel>().text = txt;
        
        }
        else if (modo == modoJogo.campeonatoOnline || modo == modoJogo.campeonatoComRobo)
        {
            // The "{fase}" placeholder is replaced with the localized name for phases 1 to 3. For
            // a value above 3 the champion label is shown instead and the text is not used.
            txt = GameObject.Find("txtVitoriaOnlineResumo_ref").GetComponent<script_text>().texto;

            if (Usuario.faseCampeonato == 1)
            {
                txt = txt.Replace("{fase}", GameObject.Find("txtFaseQuartas").GetComponent<script_text>().texto);
            }
            else
            if (Usuario.faseCampeonato == 2)
            {
                txt = txt.Replace("{fase}", GameObject.Find("txtFaseSemiFinal").GetComponent<script_text>().texto);
            }
            else if (Usuario.faseCampeonato == 3)
            {
                txt = txt.Replace("{fase}", GameObject.Find("txtFaseFinal").GetComponent<script_text>().texto);
            }


            if (Usuario.faseCampeonato <= 3)
            {
                panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineResumoCampeao").GetComponent<UILabel>().enabled = false;
                panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineResumo").GetComponent<UILabel>().enabled = true;

                panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineResumo").GetComponent<UILabel>().text = txt;
            }
            else {
                panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineResumoCampeao").GetComponent<UILabel>().enabled = true;
                panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineResumo").GetComponent<UILabel>().enabled = false;
            }

            // The phase is advanced here, before the request is built. The server therefore
            // receives the next phase, and calcularPontosGanhos below also reads the incremented
            // value. Passing 4 resets the phase to 1 and clears the opponents log.
            Usuario.faseCampeonato++;

            if (Usuario.faseCampeonato > 4) {
                partidaOnline_pgAdversariosLog = string.Empty; // limpar, terminou campeonato
                Usuario.faseCampeonato = 1;
            }
		}



        string pgdados = string.Empty;


        if (modo == modoJogo.campeonatoOnline || modo == modoJogo.campeonatoComRobo ||
                modo == modoJogo.partidaDesafioOnline || 
                modo == modoJogo.partidaRecebendoDesafio || modo == modoJogo.campeonatoRecebendoDesafio)
        {
            // A draw is sent as "1" when both players have the same number of hits. Otherwise it
            // is sent as "0".
            string empate = "0";

            if (partidaOnline_JogadorAdversario_acertos == partidaOnline_JogadorLocal_acertos)
            {
                empate = "1";
            }

            // Non-championship modes always send phase "1". Championship modes send the phase
            // already advanced above, or 1 after a reset.
            string faseCampeonato = "1";
            string pmi = retornarPartidaModoId();
            if( modo == modoJogo.campeonatoOnline || modo == modoJogo.campeonatoComRobo) {
                 faseCampeonato = Usuario.faseCampeonato.ToString();
            }
            url = url + "db2.aspx?mtd=2" +
            "&c=" + Seguranca.Encrypt(Usuario.categoriaId.ToString()) +
            "&s=" + Seguranca.Encrypt(Usuario.id) +
            "&e=" + Seguranca.Encrypt(adversario.usuarioId) +
            "&em=" + Seguranca.Encrypt(empate) +
            "&fc=" + Seguranca.Encrypt(faseCampeonato) +
            "&pmi=" + Seguranca.Encrypt(pmi) +
            "&g=" + Seguranca.Encrypt(partidaOnline_Guid) + 
            "&gt=" + Seguranca.Encrypt(Usuario.campoValor("guidTemp"));

            // Only receiving-challenge modes append the challenge id, so the server can match this
            // result to the stored challenge.
            if (modo == modoJogo.partidaRecebendoDesafio || modo == modoJogo.campeonatoRecebendoDesafio) {
                url = url + "&did=" + Seguranca.Encrypt(desafioId);
            }

            // info para jogada on-line, tanto para partidaDesafioOnline como p/ Partidas Recebendo desafios
            if (modo == modoJogo.partidaDesafioOnline || modo == modoJogo.partidaRecebendoDesafio || modo == modoJogo.campeonatoRecebendoDesafio)
            {
                // pgdados stays empty for championship modes. It is filled only for modes where
                // the opponent plays from a recording or plays live by challenge.
                pgdados = retornarPgDados(true); // json para o pgdados
            }


        }

		UnityEngine.Debug.Log(url);
        UnityEngine.Debug.Log(pgdados);

        // The form is always sent, even with an empty pgdados field.
        WWWForm form = new WWWForm();

        form.AddField("pgdados", pgdados);

        // CoroutineWithData runs the request and exposes its response as text once the yield below
        // completes.
        CoroutineWithData cd = new CoroutineWithData(this, fug.w(url, form));

        yield return cd.coroutine;
        

        string retornoWeb = cd.text;

        UnityEngine.Debug.Log(retornoWeb);

		// The reply is a key/value list separated by ";". ps and pt are the week and season
		// points, ptt is the all-season total, and cs and ct are the week and season rankings.
		string pontosUsuario_semana = fug.retornarValorSeparacao(retornoWeb, "ps", ";");
		string pontosUsuario_temporada = fug.retornarValorSeparacao(retornoWeb, "pt", ";");
		string pontosUsuario_todasTemporadas = fug.retornarValorSeparacao(retornoWeb, "ptt", ";");

		string classificacao_semana = fug.retornarValorSeparacao(retornoWeb, "cs", ";");
		string classificacao_temporada = fug.retornarValorSeparacao(retornoWeb, "ct", ";");



		panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineMsgRelatorio_semanaClassificacao").GetComponent<UILabel>().text = classificacao_semana;
		panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineMsgRelatorio_semanaPontos").GetComponent<UILabel>().text = pontosUsuario_semana;

		panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineMsgRelatorio_temporadaClassificacao").GetComponent<UILabel>().text  = classificacao_temporada;
		panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineMsgRelatorio_temporadaPontos").GetComponent<UILabel>().text = pontosUsuario_temporada;



		// The upgrade check must run before totalPontos is overwritten at the next step, because
		// it compares the old total with the old total plus this match's points. A lookup result
		// of 999 skips the check. nivelUpgrade is set only when the new total reaches exactly one
		// level above the current one.
		if (fug.retornarNivelPelaPontuacao(Usuario.totalPontos) != 999) { // verificar se upgrade nivel
			int pontosGanhos = this.calcularPontosGanhos();
			int nivelAtualizado = fug.retornarNivelPelaPontuacao(pontosGanhos + Usuario.totalPontos);
			int pn = fug.retornarNivelPelaPontuacao(Usuario.totalPontos) + 1;

			if (nivelAtualizado == pn) {
				nivelUpgrade = true;
			}

		}
	




		// ------------------------------
		int pontosTodasTemporadas;
		// If the server value does not parse, totalPontos keeps its previous value.
		if (int.TryParse(pontosUsuario_todasTemporadas, out pontosTodasTemporadas)) Usuario.totalPontos = pontosTodasTemporadas;
		// ------------------------------
        



        // o nivel deve ser calculado com base no total de pontos do usuario: (sem temporaidas)
        if (fug.retornarNivelPelaPontuacao(Usuario.totalPontos) == 999)
        {
			panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineMsgRelatorio_nivel").GetComponent<UILabel>().enabled = false;
        }
        else {
			// The text shows how many points remain until the next level. For example, a total of
			// 430 with the next level starting at 500 replaces "{p}" with 70 and "{n}" with the
			// next level number.
			int proximoNivel = fug.retornarNivelPelaPontuacao(Usuario.totalPontos) + 1;

            int pontuacaoDiferencaProximoNivel = fug.retornarPontuacaoPeloNivel(proximoNivel) - Usuario.totalPontos;

			txt = GameObject.Find("txtVitoriaOnlineMsgRelatorio_nivelRef").GetComponent<script_text>().texto;

			txt = txt.Replace("{p}", pontuacaoDiferencaProximoNivel.ToString());
			txt = txt.Replace("{n}", proximoNivel.ToString());

			panel.Find("panelRelatorioPontosGanhos", "lblVitoriaOnlineMsgRelatorio_nivel").GetComponent<UILabel>().text = txt;

        }

    }



    /// <summary>
    /// Maps the current mode to the numeric code sent as "pmi". The code goes to both the question
    /// request and the end-of-match report. Modes not listed return an empty string.
    /// </summary>
    private string retornarPartidaModoId()
    {
        string txt = string.Empty;
        if (modo == modoJogo.partidaSimples)
        {
            txt = "1";
        }
        else if (modo == modoJogo.campeonatoComRobo)
        {
            txt = "2";
        }
        else if (modo == modoJogo.campeonatoOnline)
        {
            txt = "3";
        }
        else if (modo == modoJogo.campeonatoEnviandoDesafio)
        {
            txt = "4";
        }
        else if (modo == modoJogo.campeonatoRecebendoDesafio)
        {
            txt = "5";
        }
        else if (modo == modoJogo.partidaDesafioOnline)
        {
            txt = "6";
        }
        else if (modo == modoJogo.partidaEnviandoDesafio)
        {
            txt = "7";
        }
        else if (modo == modoJogo.partidaRecebendoDesafio)
        {
            txt = "8";
        }
        return txt;
    }

    /// <summary>
    /// Reveals one answer icon for a player. The icon object name is built from the indices, so
    /// indiceJogador 2 and n 3 find "rpo_p2_icone3". The icon gets a punch-scale animation, and
    /// then the sprite, sounds and character reactions are chosen from the result.
    /// </summary>
    void processarRespostaPartidaComAdversario_ResultadoContinuacao(int indiceJogador, int n, bool acertou)
    {
        

        Transform iconeResultado = GameObject.Find("rpo_p" + indiceJogador.ToString() + "_icone" + n.ToString()).transform;
        iTween.PunchScale(iconeResultado.gameObject, iTween.Hash("amount", new Vector3(1, 1, 1), "time", 1));
        iconeResultado.GetComponent<UISprite>().enabled = true;

        if (acertou)
        {
            iconeResultado.GetComponent<UISprite>().spriteName = "icone_acerto";

            efeito("efeitoArcaneExplosionGreen", iconeResultado, "NGUI");
            // The applause volume follows the effects slider on every correct answer, so changes
            // to the slider take effect without a restart.
            GameObject.Find("aplausos").GetComponent<AudioSource>().volume = panel.Find("panelVolume", "sliderEfeitos").GetComponent<UISlider>().value;
            GameObject.Find("aplausos").GetComponent<AudioSource>().Play();
            GameObject.Find("acerto").GetComponent<AudioSource>().Play();

            // expressão na base do personagem
            if (partidaOnline_JogadorAdversario_OwnerId == indiceJogador)
            {
                if (player2 != null)
                {
                    player2.Find("base3").GetComponent<Animation>().CrossFade("palmas");
                    player2.GetComponent<script_olhos>().mudarImagem("feliz");
                }
            }
            else
            {
                player1.Find("base3").GetComponent<Animation>().CrossFade("palmas");
                player1.GetComponent<script_olhos>().mudarImagem("feliz");
            }

        }
        else
        {

            // For the opponent, a nonzero partidaOnline_JogadorAdversarioDemaisOpcoes replaces the
            // error icon: 1 shows a clock and 2 shows a give-up icon. Any other nonzero value
            // leaves the sprite unchanged.
            if (partidaOnline_JogadorAdversario_OwnerId == indiceJogador && partidaOnline_JogadorAdversarioDemaisOpcoes != 0)
            {
                if (partidaOnline_JogadorAdversarioDemaisOpcoes == 1)
                {
                    iconeResultado.GetComponent<UISprite>().spriteName = "relogio";
                }
                else if (partidaOnline_JogadorAdversarioDemaisOpcoes == 2)
                {
                    iconeResultado.GetComponent<UISprite>().spriteName = "iconeDesistir";
                }
            }
            else
            {
                iconeResultado.GetComponent<UISprite>().spriteName = "icone_erro";
            }


            GameObject.Find("erro").GetComponent<AudioSource>().Play();
            GameObject.Find("ooh").GetComponent<AudioSource>().Play();

            // expressão na base do personagem
            if (partidaOnline_JogadorAdversario_OwnerId == indiceJogador)
            {
                if (player2 != null)
                {
                    player2.GetComponent<script_olhos>().mudarImagem("dor");
                    player2.GetComponent<script_expressao>().triste();
                    player2.Find("base3").GetComponent<Animation>().CrossFade("derrota");
                }
            }
            else
            {
                player1.GetComponent<script_olhos>().mudarImagem("dor");
                player1.GetComponent<script_expressao>().triste();
                player1.Find("base3").GetComponent<Animation>().CrossFade("derrota");
            }

            

        }

    }



    /// <summary>
    /// Places the question text at local y 83 and tweens it to about -85.6 over one second, so each
    /// question slides in from the same start. The question, time, card and give-up labels are
    /// hidden while modoGravaocaoVideo is on.
    /// </summary>
    void apresentarTextoPergunta(string txt, bool tocarSom)
    {


        GameObject.Find("panelPergunta/pergunta").GetComponent<UILabel>().text = txt;

        fug.v3(GameObject.Find("panelPergunta/pergunta").transform, fug.v3Prop.localPosition, fug.v3TipoValor.y, 83);

        iTween.MoveTo(GameObject.Find("panelPergunta/pergunta"), iTween.Hash("y", -85.63776f, "islocal", true,  "time", 1));


        GameObject.Find("panelPergunta/pergunta").GetComponent<UILabel>().enabled = (modoGravaocaoVideo == false);


        panel.Find("panelOpcoes", "lblTempo").GetComponent<UILabel>().enabled = (modoGravaocaoVideo == false);

        
        panel.Find("panelOpcoes", "lblCarta").GetComponent<UILabel>().enabled = (modoGravaocaoVideo == false);

        
        panel.Find("panelOpcoes", "db_btnHMGSDesistirClick/Label").GetComponent<UILabel>().enabled = (modoGravaocaoVideo == false);

    }

    /// <summary>
    /// Estimates a reading time: 0.35 s for each "." or "!" and 0.05 s for every other character.
    /// For example, "Hi." gives 0.05 + 0.05 + 0.35 = 0.45 s. An empty string gives 0.
    /// </summary>
    float calcularTempoApresentacaoTextoPergunta(string txt)
    {
        float tempo = 0f;
        for (int i = 1; i <= txt.Length; i++)
        {
            string caracter = txt.Substring(i - 1, 1);
            if (caracter == "." || caracter == "!")
            {
                tempo += 0.35f;
            }
            else
            {
                tempo += 0.05f;
            }
        }

        return tempo;
    }



    /// <summary>
    /// Coroutine that requests the match questions with method 34 and stores them in
    /// perguntasPartida. For a received single-match challenge it also loads the host's recorded
    /// answers and profile.
    /// </summary>
    IEnumerator recuperarPerguntas(bool considerarPerguntasExclusivasIdioma = true, string callback = "")
    {


        // The coded id is sent next to the plain id. When Usuario.bacaninha is set, the user's
        // total points are added to it before sending.
        int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
        if (Usuario.bacaninha)
            usuarioIdCod += Usuario.totalPontos;




        string u = Usuario.id;
        string u2 = usuarioIdCod.ToString();

        // In these modes u and u2 become comma pairs of the local and opponent ids, for example
        // "15,42" and the matching coded pair.
        if ( modo == modoJogo.campeonatoOnline || modo == modoJogo.campeonatoComRobo || 
            modo == modoJogo.partidaDesafioOnline || modo == modoJogo.partidaEnviandoDesafio || modo == modoJogo.campeonatoEnviandoDesafio)
        {
			u = u + "," + adversario.usuarioId;
			u2 = u2 + "," + fug.codificarId(int.Parse(adversario.usuarioId));
        }




		// -------------

		string anoNascimento_1 = Usuario.anoNascimento;
		string territorioId_1 = Usuario.territorioId();
		string idiomaNome_1 = Usuario.idiomaUtilizado();

		string anoNascimento_2 = anoNascimento_1;
		string territorioId_2 = territorioId_1;
		string idiomaNome_2 = idiomaNome_1;

        // The second profile set copies the opponent only in these modes. campeonatoComRobo sends
        // the opponent id above but repeats the local user's birth year, territory and language
        // here.
        if (  modo == modoJogo.campeonatoOnline ||
            modo == modoJogo.partidaDesafioOnline || modo == modoJogo.partidaEnviandoDesafio || modo == modoJogo.campeonatoEnviandoDesafio)
	    {
			

            anoNascimento_2 = adversario.anoNascimento;
            territorioId_2 = adversario.territorioId;
            idiomaNome_2 = adversario.idioma; 
	    }
		



        // ------------



        string url = fug.retornarUrlComunicacaoExterna() + "db2.aspx?mtd=34" +
            "&s=" + Seguranca.Encrypt(Usuario.id) +
            "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) +
            "&u=" + Seguranca.Encrypt(u) +
            "&u2=" + Seguranca.Encrypt(u2) + 
            "&c=" + Seguranca.Encrypt(Usuario.categoriaId.ToString()) +
            "&g=" + Seguranca.Encrypt(partidaOnline_Guid) +
            "&i=" + Seguranca.Encrypt(Usuario.idiomaUtilizado()) +
            "&cpei=" + Seguranca.Encrypt(considerarPerguntasExclusivasIdioma.ToString()) +
            "&cl=" + Seguranca.Encrypt(this.downloadMidia.conexaoLimitada().ToString()) +
			"&symesi=" + Seguranca.Encrypt(SystemInfo.systemMemorySize.ToString()) +
            "&guid=" + Seguranca.Encrypt(Guid.NewGuid().ToString()) +
            "&pmi=" + Seguranca.Encrypt(this.retornarPartidaModoId()) +
            "&idi=" + Seguranca.Encrypt(Usuario.idiomaId().ToString()) +
			"&an1=" + Seguranca.Encrypt(anoNascimento_1) +
			"&ti1=" + Seguranca.Encrypt(territorioId_1) +
			"&in1=" + Seguranca.Encrypt(idiomaNome_1) +
			"&an2=" + Seguranca.Encrypt(anoNascimento_2) +
			"&ti2=" + Seguranca.Encrypt(territorioId_2) +
			"&in2=" + Seguranca.Encrypt(idiomaNome_2);






		if (modo == modoJogo.partidaSimples )
		{
			url = url + "&ps=1";
		}

        if (modo == modoJogo.partidaRecebendoDesafio || modo == modoJogo.campeonatoRecebendoDesafio)
        {
            // Receiving-challenge modes add the challenge id, both user ids and the temporary guid
            // so the server returns the data recorded for that challenge.
            url = url + "&did=" + Seguranca.Encrypt( desafioId ) +
                "&uidAn=" + Seguranca.Encrypt( adversario.usuarioId ) +
                "&uidCo=" + Seguranca.Encrypt( Usuario.id ) +
                "&gt=" + Seguranca.Encrypt( Usuario.campoValor("guidTemp") ); // Capturar respostas da partida no cliente-convidado
        }


        UnityEngine.Debug.Log(url);

        CoroutineWithData cd = new CoroutineWithData(this, fug.w(url, null));
        yield return cd.coroutine;
        string retorno = cd.text;



        MonoBehaviour.print("RETORNO mtd34:");
        MonoBehaviour.print(retorno);


        
        // Encrypted values arrive with "!" where the decrypter expects "=", so "!" is turned back
        // into "=" before Decrypt. Questions are separated by "^", and each question's fields are
        // separated later by "|".
        perguntasPartidaString = Seguranca.Decrypt(fug.valorChave(retorno, "questoes", "=", ";").Replace("!", "="));
        perguntasPartida = perguntasPartidaString.Split(new char[] { '^' });

        

        // Only a received single match loads the recorded answers. campeonatoRecebendoDesafio gets
        // the questions but not this playback data.
        if (modo == modoJogo.partidaRecebendoDesafio)
        {
            // perguntasPartida has already been split, so reusing perguntasPartidaString here does
            // not change the question array. After this line the field holds the pgdados XML.
            perguntasPartidaString = Seguranca.Decrypt(fug.valorChave(retorno, "pgdados", "=", ";").Replace("!", "="));


            string pgdados = perguntasPartidaString;

            XDocument xdoc = XDocument.Parse(pgdados);

            
            string respostas = string.Empty;
            string tempoRespostas = string.Empty;

            // Each "desafioPergunta" element adds the host's chosen alternative and response time
            // to two comma lists kept in the same order. The i-th answer therefore pairs with the
            // i-th time on the recorded-player component.
            foreach (XElement xn in xdoc.Root.Elements())
            {
                if (xn.Name == "desafioPergunta") {
                    if (respostas.Length > 0) {
                        respostas = respostas + ",";
                    }
                    respostas = respostas + xn.Element("anfitriaoAlternativa").Value;

                    if (tempoRespostas.Length > 0)
                    {
                        tempoRespostas = tempoRespostas + ",";
                    }
                    tempoRespostas = tempoRespostas + xn.Element("anfitriaoTempoResposta").Value;

                }
            }

			
            GameObject.Find("_jogadorPartidaGravada").GetComponent<script_jogadorPartidaGravada>().respostas = respostas.Split(",".ToCharArray());
            GameObject.Find("_jogadorPartidaGravada").GetComponent<script_jogadorPartidaGravada>().tempoRespostas = tempoRespostas.Split(",".ToCharArray());

			// --------------

            adversario.territorioId = xdoc.Root.Element("anfitriao").Element("territorioId").Value;
            // The character configuration is stored encrypted inside the XML and uses the same "!"
            // for "=" substitution.
            adversario.configuracaoPersonagem = Seguranca.Decrypt(xdoc.Root.Element("anfitriao").Element("configuracaoPersonagem").Value.Replace("!", "="));
			

        }

    }




    /// <summary>
    /// Builds a comma list of questaoId values, one for each question, in question order. An empty
    /// question array returns an empty string.
    /// </summary>
    string recuperarPerguntasLista()
    {
	    string txt = string.Empty;

	    for (int i = 0; i <= perguntasPartida.Length - 1; i++)
	    {
		    if (txt != string.Empty)
		    {
			    txt = txt + ",";
		    }


		    string[] vr = perguntasPartida[i].Split("|".ToCharArray());
		    txt = txt + dbMan.campoValor(vr, "questaoId");
	    }

	    return txt;
    }

    /// <summary>
    /// Picks one ordering of the four alternatives from a fixed list of 19 orderings. In
    /// video-recording mode the choice follows the question number, so question 1 uses the first
    /// ordering, question 2 the second, and so on, which makes repeated recordings consistent.
    /// </summary>
    string[] fa_retornaPosicaoAleatoriaAlternativa()
    {

        string[] posicoes = {"0,1,2,3;1,0,2,3;2,1,0,3;3,1,2,0;2,1,3,0;0,2,1,3;0,3,2,1;0,1,3,2;1,0,3,2;2,0,1,3;3,2,1,0;3,2,0,1;2,3,0,1;1,3,0,2;1,3,2,0;3,0,1,2;3,0,2,1;1,2,3,0;1,2,0,3"};

        string[] posicoes2 = posicoes[0].Split(";"[0]);

        int ordem = UnityEngine.Random.Range(0, posicoes2.Length);
        if (modoGravaocaoVideo)  // simular partida aleatoria = video
        {
            ordem = perguntaNumero - 1;
        }
		return posicoes2[ordem].Split(","[0]);
    }



	/// <summary>
	/// Marks this side as ready for the current screen. A second call before the flags are cleared
	/// returns at once. Send modes set the remote flag themselves because no live opponent reports
	/// readiness.
	/// </summary>
	public void partidaOnlineSincronizarTelaLocal()
	{

		if (this.partidaOnlineTelasSincronizadas_flagLocal == true)
		{
			return;
		}

        if (modo == modoJogo.partidaEnviandoDesafio || modo == modoJogo.campeonatoEnviandoDesafio) {
            partidaOnlineTelasSincronizadas_flagRemoto = true; 
        }

        partidaOnlineTelasSincronizadas_flagLocal = true;


        // Only modes "1" and "2" notify the opponent. The opponent's acaoAdversario2 then calls
        // partidaOnlineSincronizarTelaRemota.
        if (modoJogoOnline == "1" || modoJogoOnline == "2") {
            this.enviarAcao("comunicarFlagTelaSincronizada", string.Empty);
        }

		this.partidaOnlineTelasSincronizadas_verificacao();
	    
        // If validation did not clear the local flag, the remote side is still pending. The timer
        // then fires after 3 seconds and forces the remote flag, so a lost message cannot stall
        // the match.
        if (modoJogoOnline != "3" && partidaOnlineTelasSincronizadas_flagLocal)
        {
            InvokeRepeating("partidaOnlineSincronizarTela_TIMEOUT", 3, 3 );
	    }
	}

    private void partidaOnlineSincronizarTela_TIMEOUT()
    {
        // The repeating invoke is cancelled on its first run, so the forced remote sync happens
        // only once.
        CancelInvoke("partidaOnlineSincronizarTela_TIMEOUT");
        UnityEngine.Debug.Log("partidaOnlineSincronizarTela_TIMEOUT");

        this.partidaOnlineSincronizarTelaRemota();
    }

	public void partidaOnlineSincronizarTelaRemota()
	{
        // Returns if the remote side is already marked. Otherwise it cancels the pending timeout
        // before setting the flag, so a real notification and the timeout do not both advance the
        // screen.
        if (partidaOnlineTelasSincronizadas_flagRemoto)
        {
            return;
        }
        CancelInvoke("partidaOnlineSincronizarTela_TIMEOUT");

		partidaOnlineTelasSincronizadas_flagRemoto = true;
		this.partidaOnlineTelasSincronizadas_verificacao();
	}

    // métodos responsáveis por sincornizar a apresentação da tela para ambos os jogadores (local e remoto) da partida on-line
	private bool partidaOnlineTelasSincronizadas_validacao()
    {

        // Mode "3" always passes. It clears the local flag so the next
        // partidaOnlineSincronizarTelaLocal call is not ignored.
        if (modoJogoOnline == "3") //assincrono
        {
            partidaOnlineTelasSincronizadas_flagLocal = false; //limpar
            return true; // nao usa flags
        }


        // Both flags are cleared as soon as they pass, so every screen transition needs a new pair
        // of ready signals.
        if (partidaOnlineTelasSincronizadas_flagLocal && partidaOnlineTelasSincronizadas_flagRemoto)
        {
            // limpar flags
            partidaOnlineTelasSincronizadas_flagLocal = false;
            partidaOnlineTelasSincronizadas_flagRemoto = false;

            return true;
        }
        else {
            return false;
        }
    }

	/// <summary>
	/// Advances the flow once both sides are ready. At question number 0 it continues the opening
	/// animation, and later it shows the answer alternatives. In mode "3" it also triggers sjpg for
	/// the current question.
	/// </summary>
	private void partidaOnlineTelasSincronizadas_verificacao()
    {
        if (partidaOnlineTelasSincronizadas_validacao())
        {

            if( perguntaNumero == 0)
            {
                StartCoroutine(_animacoes.GetComponent<script_animacoesGameShow>().aberturaPartida1_5b_continuacao());
            }
            else
            {
                // abertura ja sincronizada, agora inicia a primeira pergunta
                StartCoroutine(apresentarPergunta_alternativas());
                
                if (modoJogoOnline == "3")
                {
                    sjpg.acao(perguntaNumero);
                   
                }
            }
            
        }
    }


    /// <summary>
    /// Championship points are 50 times the phase minus one. comunicarFinalPartida advances the
    /// phase before calling this, so a win from phase 1 gives 50 × (2 − 1) = 50. Single matches
    /// look up the score list by hit count, and the two challenge modes listed give 20. Other modes
    /// give 0.
    /// </summary>
    public int calcularPontosGanhos()
    {
        int pontos = 0;

        if (modo == modoJogo.campeonatoOnline || modo == modoJogo.campeonatoComRobo)
        {
            pontos = 50 * (Usuario.faseCampeonato - 1);
        }
        else if (modo == modoJogo.partidaSimples)
        {
            if (quantidadeAcertosPartidaSimples > 0) {
               pontos = int.Parse( pontuacaoPartidaSimples.Split(",".ToCharArray())[quantidadeAcertosPartidaSimples - 1] );
            }
            
        }
        else if (modo == modoJogo.partidaDesafioOnline || modo == modoJogo.partidaRecebendoDesafio)
        {
            pontos = 20;
        }

        return pontos;
    }


    UILabel lbl(string nome)
    {
        return GameObject.Find(nome).GetComponent<UILabel>();
    }


    // camada --> "NGUI" / "Default"
    public void efeito(string nomeEfeito, string posicaoObjetoReferencia, string camada)
    {
        efeito(nomeEfeito, GameObject.Find(posicaoObjetoReferencia).transform, camada);
    }

    /// <summary>
    /// Creates a copy of the item held by the named effect object's script_itemReferencia. The copy
    /// is placed at the reference transform's position and rotation, and then its layer is set to
    /// the given name.
    /// </summary>
    public void efeito(string nomeEfeito, Transform posicaoObjetoReferencia, string camada)
    {

        Transform trailUI = (Transform)Instantiate(GameObject.Find(nomeEfeito).GetComponent<script_itemReferencia>().item.transform, posicaoObjetoReferencia.position, posicaoObjetoReferencia.rotation);
        fug.aplicarLayer(trailUI, camada);
    }



    /// <summary>
    /// Routes a message from the opponent by action name. Unknown actions are ignored.
    /// </summary>
    public void acaoAdversario2(string acao, string parametro)
    {
        if (acao == "jogador1ConfigurouQuestoes")
        {
            jogador1ConfigurouQuestoes_processar(parametro);
        }
        else if (acao == "jogador2ConfigurouQuestoesEquivalentes")
        {
            StartCoroutine(iniciarPartidaConfiguracao());
        }
        else if (acao == "comunicarFlagTelaSincronizada")
        {
            this.partidaOnlineSincronizarTelaRemota();
        }
        else if (acao == "adversarioOnlineTentativa")
        {
            // The parameter has the form "result|time", for example "1|2.5". The time is parsed
            // with the invariant culture, so "." is the decimal separator on any device locale.
            int resultado = int.Parse(parametro.Split("|"[0])[0]);
            float tempoRespostaNaoNormatizadoEmSegundos =  float.Parse( parametro.Split("|"[0])[1], System.Globalization.CultureInfo.InvariantCulture );

            processarRespostaAdversarioOnline(resultado, tempoRespostaNaoNormatizadoEmSegundos); 

        }
        else if (acao == "adversarioOnlineCarta")
        {
            StartCoroutine(processarCartaPartidaAdversarioOnline(int.Parse(parametro) ));
        }
        else if (acao == "chat")
        {
            // "_" demarcar espaço
            parametro = parametro.Replace("§", string.Empty).Replace("____", "§");

            string usuarioId = parametro.Split("§"[0])[0];
            string dispositivoUniqueIdentifierPesquisa = parametro.Split("§"[0])[1];
            string texto = parametro.Split("§"[0])[2];

            receberMensagemChat(usuarioId, dispositivoUniqueIdentifierPesquisa, texto);
        }
    }


}
