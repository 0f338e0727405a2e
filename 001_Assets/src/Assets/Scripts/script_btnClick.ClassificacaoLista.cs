/*
 * Loads and draws the ranking lists, and runs the Facebook profile-selection steps, the
 * team-invite toggle and the category buttons. recuperarClassificacaoCoroutine asks the server for
 * one page of ranking rows. It clones a template row for each entry and keeps the paging counters
 * up to date on the _gerenciadorGameShow component. It then fills the summary panel for the
 * current user or team. The Facebook flow runs in this order: load the login scene, take the
 * returned user data, fetch friends, then ask the server whether a birth date is on file. If no
 * birth date is on file, it shows a form that collects the birth date and, when needed, an email
 * before moving on to category selection.
 */
using Glow11;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public partial class script_btnClick : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Draws one page of the ranking. modo "1" selects the week view and any other value selects
    /// the season view. modo2 "u" selects the individual list and any other value selects the team
    /// list. pontuacaoMenorQue 0 means a first page, which resets the paging counters; any other
    /// value is a score cutoff sent to the server. navegarParaFrente decides whether the page count
    /// is added to the running total or subtracted from it.
    /// </summary>
    System.Collections.IEnumerator recuperarClassificacaoCoroutine(string modo, string modo2, int pontuacaoMenorQue, bool navegarParaFrente)
    {
        // The waiting sprite stays visible until the last line of this coroutine turns it off.
        GameObject.Find("classificacaoAguarde").GetComponent<UISprite>().enabled = true;

        string semanaTempoarada;
        if (modo == "1")
        {
            semanaTempoarada = "Semana";
        }
        else
        {
            semanaTempoarada = "Temporada";
        }

        string s;
        string panelAtual;

        // In individual mode the request is keyed by the user id. In any other mode it is keyed by
        // equipeId from the Usuario.equipe XML.
        if (modo2 == "u")
        {
            s = Usuario.id;
            panelAtual = "clipClassificacaoIndividual" + semanaTempoarada;
        }
        else
        {
            s = Usuario.equipe.Element("equipeId").Value;
            panelAtual = "clipClassificacaoEquipe" + semanaTempoarada;
        }

        // The previous page's rows are removed before new ones are added, so each call replaces
        // the list instead of adding to it.
        fug.eliminarChildren(GameObject.Find(panelAtual).transform);

        // Every query value is passed through Seguranca.Encrypt. pmq carries the score cutoff used
        // for paging, and t carries the season chosen on the game-show manager.
        string url = "db2.aspx?mtd=3&c=" + Seguranca.Encrypt(Usuario.categoriaId.ToString()) + "&m=" + Seguranca.Encrypt(modo.ToString()) + "&m2=" + Seguranca.Encrypt(modo2.ToString()) + "&t=" + Seguranca.Encrypt(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().temporadaClassificacaoView) + "&pmq=" + Seguranca.Encrypt(pontuacaoMenorQue.ToString()) + "&s=" + Seguranca.Encrypt(s);


        CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
        // The coroutine pauses here until the request ends, so cd.text is read only after the
        // response has arrived.
        yield return cd.coroutine;
        string retornoWeb = cd.text;

        print(retornoWeb);

        // The response has '|'-separated parts. Part 0 is the row list, split on ';', with each
        // row in the comma key/value form that retornarValorSeparacao reads. Part 1 is the summary
        // for the user or team, and part 2 is the total row count. A trailing ';' leaves an empty
        // entry. That entry is skipped when drawing but still counts in dadosLista.Length.
        string[] dadosLista = retornoWeb.Split("|"[0])[0].Split(";"[0]);
        string dadosIndividuoOuEquipe = retornoWeb.Split("|"[0])[1];

        // This local copy is taken before the counters change. It becomes the rank offset added to
        // each row's position below.
        int classificacaoQuantidadeRegistrosRecuperados = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoQuantidadeRegistrosRecuperados;

        // On a first page the local offset is set to 0 so ranks start at 1. The manager stores the
        // server's total and the size of this page, and the previous-page button is disabled. Part
        // 2 is parsed only here, so later pages need not include it.
        if (pontuacaoMenorQue == 0)
        {
            int classificacaoQuantidadeRegistros = int.Parse(retornoWeb.Split("|"[0])[2]);

            classificacaoQuantidadeRegistrosRecuperados = 0;
            GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoQuantidadeRegistros = classificacaoQuantidadeRegistros;
            GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoQuantidadeRegistrosRecuperados = dadosLista.Length;
            

            fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacao_PaginaAnteriorClick"), false, true);
        }
        else if (navegarParaFrente)
        {
            // Going forward adds the page size to the manager's total but leaves the local offset
            // at its old value. For example, with 50 already loaded and 50 new rows, the manager
            // holds 100 and the rows are numbered 51 to 100.
            GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoQuantidadeRegistrosRecuperados = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoQuantidadeRegistrosRecuperados + dadosLista.Length;
        }
        else
        {
            // Going back changes only the local offset, not the manager's counter. For example, a
            // local value of 100 and a 50-row page give an offset of 50, so the rows are numbered
            // 51 to 100.
            classificacaoQuantidadeRegistrosRecuperados = classificacaoQuantidadeRegistrosRecuperados - dadosLista.Length;
        }


        // Next-page is disabled when the manager's loaded count equals the total, or when the
        // total is 50 or fewer. Otherwise it is enabled.
        if (GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoQuantidadeRegistrosRecuperados == GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoQuantidadeRegistros ||
            GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoQuantidadeRegistros <= 50)
        {
            fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacao_ProximaPaginaClick"), false, true);
        }
        else
        {
            fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacao_ProximaPaginaClick"), true, true);
        }

        // Removing the period word gives the shared template container. For example,
        // clipClassificacaoIndividualSemana becomes clipClassificacaoIndividualRef.
        string panelRef = panelAtual.Replace("Semana", "").Replace("Temporada", "") + "Ref";

        // Each row is 90 units tall. The starting offset comes from the children under the panel
        // at this point, and it drops by 90 for each row placed, so rows stack downward.
        float alturaBotao = 90 * GameObject.Find(panelAtual).transform.childCount;

        Transform instanciaRef = GameObject.Find(panelRef + "/instanciaRef").transform;

        // Both templates have their colliders turned off so they cannot be clicked. Each clone
        // turns its own collider back on below.
        panel.Find("panelClassificacao", "clipClassificacaoEquipeRef/instanciaRef").GetComponent<BoxCollider>().enabled = false;
        panel.Find("panelClassificacao", "clipClassificacaoIndividualRef/instanciaRef").GetComponent<BoxCollider>().enabled = false;

        for (int i = 0; i <= dadosLista.Length - 1; i++)
        {
            if (dadosLista[i].Length > 0)
            {
                // The clone is created at the template's world position, then reparented. Only its
                // local y is shifted by the running offset.
                Transform instancia = (Transform)UnityEngine.Object.Instantiate(instanciaRef, instanciaRef.position, instanciaRef.rotation);

                instancia.parent = GameObject.Find(panelAtual).transform;
                instancia.GetComponent<UIDragScrollView>().scrollView = GameObject.Find(panelAtual).GetComponent<UIScrollView>();
                instancia.localScale = instanciaRef.localScale;
                Vector3 v3c = instancia.localPosition;
                v3c.y = v3c.y + alturaBotao;
                instancia.localPosition = v3c;
                instancia.GetComponent<Collider>().enabled = true;

                alturaBotao = alturaBotao - 90;
                
                string dadosPerfil = dadosLista[i];

                string nome = fug.retornarValorSeparacao(dadosPerfil, "nome", ",");

                string pontos = fug.retornarValorSeparacao(dadosPerfil, "pontos", ",");

                // The rank is the panel's child count, which already includes this clone once it
                // is parented, plus the offset. For the first row of a first page this gives 1 + 0
                // = 1. The placeholders come from the template text, which each clone copies.
                instancia.Find("lblNome").GetComponent<UILabel>().text = instancia.Find("lblNome").GetComponent<UILabel>().text.Replace("{p}", (GameObject.Find(panelAtual).transform.childCount + classificacaoQuantidadeRegistrosRecuperados).ToString());
                instancia.Find("lblNome").GetComponent<UILabel>().text = instancia.Find("lblNome").GetComponent<UILabel>().text.Replace("{nome}", nome);
                instancia.Find("lblPontos").GetComponent<UILabel>().text = pontos;


                // Individual rows carry profile data and a level. Team rows only fill in the
                // leader label.
                if (modo2 == "u")
                {
                    string usuarioId = fug.retornarValorSeparacao(dadosPerfil, "usuarioId", ",");
                    string usuarioOrigemId = fug.retornarValorSeparacao(dadosPerfil, "usuarioOrigemId", ",");
                    string imagemEstiloId = fug.retornarValorSeparacao(dadosPerfil, "imagemEstiloId", ",");
                    string personagemGuid = fug.retornarValorSeparacao(dadosPerfil, "personagemGuid", ",");
                    string imagemPersonalizada = fug.retornarValorSeparacao(dadosPerfil, "imagemPersonalizada", ",");
                    string userName = fug.retornarValorSeparacao(dadosPerfil, "userName", ",");
                    string usuarioRedeSocialId = fug.retornarValorSeparacao(dadosPerfil, "redeSocialId", ",");
                    string nomeEquipe = fug.retornarValorSeparacao(dadosPerfil, "nomeEquipe", ",");
                    string pontosTodasTemporadas = fug.retornarValorSeparacao(dadosPerfil, "pontosTodasTemporadas", ",");

                    // The level suffix uses the txtRefNivel text wrapped in colour markup, with
                    // {nivel} replaced by the level worked out from all-season points. int.Parse
                    // throws if that field is not a number.
                    string txtNivel = " " + "[CDDEFB](" + GameObject.Find("txtRefNivel").GetComponent<script_text>().texto + ")" + "[-]";
                    txtNivel = txtNivel.Replace("{nivel}", fug.retornarNivelPelaPontuacao(int.Parse(pontosTodasTemporadas)).ToString());

                    instancia.Find("lblNome").GetComponent<UILabel>().text = instancia.Find("lblNome").GetComponent<UILabel>().text.Replace("{n}", txtNivel);

                    // The profile values are copied onto hidden script_text children of the row,
                    // so later code that reads the row can get the user without asking the server
                    // again.
                    instancia.Find("usuarioId").GetComponent<script_text>().texto = usuarioId;
                    instancia.Find("redeSocialId").GetComponent<script_text>().texto = usuarioRedeSocialId;
                    instancia.Find("imagemEstiloId").GetComponent<script_text>().texto = imagemEstiloId;
                    instancia.Find("nome").GetComponent<script_text>().texto = nome;
                    string masculino = fug.retornarValorSeparacao(dadosPerfil, "masculino", ",");
                    instancia.Find("masculino").GetComponent<script_text>().texto = masculino;

                    // All individual rows are given this same name.
                    instancia.name = "btnItemPessoaClassificacaoClick";

                    // An empty team name hides the team label. If no lblTxtEquipe object is in the
                    // scene, the label keeps its template placeholders.
                    if (nomeEquipe == string.Empty)
                    {
                        instancia.Find("lblEquipe").GetComponent<UILabel>().enabled = false;
                    }
                    else if (GameObject.Find("lblTxtEquipe"))
                    {
                        instancia.Find("lblEquipe").GetComponent<UILabel>().text = instancia.Find("lblEquipe").GetComponent<UILabel>().text.Replace("{equipe}", GameObject.Find("lblTxtEquipe").GetComponent<UILabel>().text + ":");
                        instancia.Find("lblEquipe").GetComponent<UILabel>().text = instancia.Find("lblEquipe").GetComponent<UILabel>().text.Replace("{nomeEquipe}", nomeEquipe);
                    }

                    // Each avatar loads in its own coroutine, so rows show up before their images
                    // are ready.
                    StartCoroutine(carregarImagemPerfil(instancia.Find("icone"), usuarioId, masculino, usuarioOrigemId, userName, usuarioRedeSocialId, personagemGuid, imagemEstiloId, imagemPersonalizada));
                }
                else
                {
                    // Team rows show the leader's name, using the localized txtLider text for the
                    // {lider} placeholder.
                    string nomeLider = fug.retornarValorSeparacao(dadosPerfil, "nomeLider", ",");



                    instancia.Find("lblLider").GetComponent<UILabel>().text = instancia.Find("lblLider").GetComponent<UILabel>().text.Replace("{lider}", GameObject.Find("txtLider").GetComponent<script_text>().texto);
                    instancia.Find("lblLider").GetComponent<UILabel>().text = instancia.Find("lblLider").GetComponent<UILabel>().text.Replace("{nomeLider}", nomeLider);
                }

            }
        }



        // The points and position of the current user or team come from the second response part.
        string _pontos = fug.retornarValorSeparacao(dadosIndividuoOuEquipe, "pontos", ",");
        string _classificacao = fug.retornarValorSeparacao(dadosIndividuoOuEquipe, "classificacao", ",");


        if (modo2 == "u")
        {
            string panelClassificacaoIndividual = "panelClassificacaoIndividual" + semanaTempoarada;

            // Points are compared as text. Exactly "0" shows the no-points label for the active
            // period and hides the name, team and points labels.
            if (_pontos == "0")
            {
                if (panelClassificacaoIndividual.Contains("Semana"))
                    GameObject.Find(panelClassificacaoIndividual + "/lblSemPontosSemanaIndividual").GetComponent<UILabel>().enabled = true;
                else
                    GameObject.Find(panelClassificacaoIndividual + "/lblSemPontosTemporadaIndividual").GetComponent<UILabel>().enabled = true;

                GameObject.Find(panelClassificacaoIndividual + "/lblNome").GetComponent<UILabel>().enabled = false;
                GameObject.Find(panelClassificacaoIndividual + "/lblEquipe").GetComponent<UILabel>().enabled = false;
                GameObject.Find(panelClassificacaoIndividual + "/lblPontos").GetComponent<UILabel>().enabled = false;
            }
            else
            {
                if (panelClassificacaoIndividual.Contains("Semana"))
                    GameObject.Find(panelClassificacaoIndividual + "/lblSemPontosSemanaIndividual").GetComponent<UILabel>().enabled = false;
                else
                    GameObject.Find(panelClassificacaoIndividual + "/lblSemPontosTemporadaIndividual").GetComponent<UILabel>().enabled = false;

                GameObject.Find(panelClassificacaoIndividual + "/lblNome").GetComponent<UILabel>().enabled = true;
                GameObject.Find(panelClassificacaoIndividual + "/lblEquipe").GetComponent<UILabel>().enabled = true;
                GameObject.Find(panelClassificacaoIndividual + "/lblPontos").GetComponent<UILabel>().enabled = true;

                string _pontosUsuarioTodasTemporadas = fug.retornarValorSeparacao(dadosIndividuoOuEquipe, "pontosUsuarioTodasTemporadas", ",");

                string _txtNivel = " " + "[CDDEFB](" + GameObject.Find("txtRefNivel").GetComponent<script_text>().texto + ")" + "[-]";
                // The user's own level is worked out the same way as for each row, but from
                // pontosUsuarioTodasTemporadas in the summary part.
                _txtNivel = _txtNivel.Replace("{nivel}", fug.retornarNivelPelaPontuacao(int.Parse(_pontosUsuarioTodasTemporadas)).ToString());

                // The text is rebuilt from the template's lblNome, not from the panel's current
                // text. The placeholders are therefore still present every time this runs, and the
                // replacements keep working on later loads.
                GameObject.Find(panelClassificacaoIndividual + "/lblNome").GetComponent<UILabel>().text = GameObject.Find("clipClassificacaoIndividualRef/instanciaRef/lblNome").GetComponent<UILabel>().text.Replace("{p}", _classificacao);
                GameObject.Find(panelClassificacaoIndividual + "/lblNome").GetComponent<UILabel>().text = GameObject.Find(panelClassificacaoIndividual + "/lblNome").GetComponent<UILabel>().text.Replace("{nome}", Usuario.nome());
                GameObject.Find(panelClassificacaoIndividual + "/lblNome").GetComponent<UILabel>().text = GameObject.Find(panelClassificacaoIndividual + "/lblNome").GetComponent<UILabel>().text.Replace("{n}", _txtNivel);

                GameObject.Find(panelClassificacaoIndividual + "/lblPontos").GetComponent<UILabel>().text = _pontos;

                // An equipeNome value of "0" is treated as having no team, so the team label is
                // hidden.
                if (Usuario.equipe.Element("equipeNome").Value == "0")
                {
                    GameObject.Find(panelClassificacaoIndividual + "/lblEquipe").GetComponent<UILabel>().enabled = false;
                }
                else
                {
                    GameObject.Find(panelClassificacaoIndividual + "/lblEquipe").GetComponent<UILabel>().enabled = true;
                    // The team label is also rebuilt from the template before its placeholders are
                    // replaced, for the same reason as lblNome.
                    GameObject.Find(panelClassificacaoIndividual + "/lblEquipe").GetComponent<UILabel>().text = GameObject.Find("clipClassificacaoIndividualRef/instanciaRef/lblEquipe").GetComponent<UILabel>().text;
                    GameObject.Find(panelClassificacaoIndividual + "/lblEquipe").GetComponent<UILabel>().text = GameObject.Find(panelClassificacaoIndividual + "/lblEquipe").GetComponent<UILabel>().text.Replace("{equipe}", GameObject.Find("lblTxtEquipe").GetComponent<UILabel>().text + ":");
                    GameObject.Find(panelClassificacaoIndividual + "/lblEquipe").GetComponent<UILabel>().text = GameObject.Find(panelClassificacaoIndividual + "/lblEquipe").GetComponent<UILabel>().text.Replace("{nomeEquipe}", Usuario.equipe.Element("equipeNome").Value);
                }
            }
        }
        else
        {
            // In team mode, a user whose equipeNome is "0" gets the whole team summary panel
            // turned off instead of an empty one.
            if (Usuario.equipe.Element("equipeNome").Value == "0")
            {
                GameObject.Find("panelClassificacaoEquipe" + semanaTempoarada).GetComponent<UIPanel>().enabled = false;
            }
            else
            {
                GameObject.Find("panelClassificacaoEquipe" + semanaTempoarada).GetComponent<UIPanel>().enabled = true;

                string panelClassificacaoEquipe = "panelClassificacaoEquipe" + semanaTempoarada;

                // The team summary follows the same no-points rule as the individual one, with
                // lblLider in place of lblEquipe.
                if (_pontos == "0")
                {
                    if (panelClassificacaoEquipe.Contains("Semana"))
                        GameObject.Find(panelClassificacaoEquipe + "/lblSemPontosSemanaEquipe").GetComponent<UILabel>().enabled = true;
                    else
                        GameObject.Find(panelClassificacaoEquipe + "/lblSemPontosTemporadaEquipe").GetComponent<UILabel>().enabled = true;

                    GameObject.Find(panelClassificacaoEquipe + "/lblNome").GetComponent<UILabel>().enabled = false;
                    GameObject.Find(panelClassificacaoEquipe + "/lblLider").GetComponent<UILabel>().enabled = false;
                    GameObject.Find(panelClassificacaoEquipe + "/lblPontos").GetComponent<UILabel>().enabled = false;
                }
                else
                {
                    if (panelClassificacaoEquipe.Contains("Semana"))
                        GameObject.Find(panelClassificacaoEquipe + "/lblSemPontosSemanaEquipe").GetComponent<UILabel>().enabled = false;
                    else
                        GameObject.Find(panelClassificacaoEquipe + "/lblSemPontosTemporadaEquipe").GetComponent<UILabel>().enabled = false;

                    GameObject.Find(panelClassificacaoEquipe + "/lblNome").GetComponent<UILabel>().enabled = true;
                    GameObject.Find(panelClassificacaoEquipe + "/lblLider").GetComponent<UILabel>().enabled = true;
                    GameObject.Find(panelClassificacaoEquipe + "/lblPontos").GetComponent<UILabel>().enabled = true;

                    GameObject.Find(panelClassificacaoEquipe + "/lblNome").GetComponent<UILabel>().text = GameObject.Find("clipClassificacaoEquipeRef/instanciaRef/lblNome").GetComponent<UILabel>().text.Replace("{p}", _classificacao);
                    GameObject.Find(panelClassificacaoEquipe + "/lblNome").GetComponent<UILabel>().text = GameObject.Find(panelClassificacaoEquipe + "/lblNome").GetComponent<UILabel>().text.Replace("{nome}", Usuario.equipe.Element("equipeNome").Value);

                    GameObject.Find(panelClassificacaoEquipe + "/lblLider").GetComponent<UILabel>().text = GameObject.Find("clipClassificacaoEquipeRef/instanciaRef/lblLider").GetComponent<UILabel>().text.Replace("{lider}", GameObject.Find("txtLider").GetComponent<script_text>().texto);
                    // The leader name comes from the local team XML, not from the server response.
                    GameObject.Find(panelClassificacaoEquipe + "/lblLider").GetComponent<UILabel>().text = GameObject.Find(panelClassificacaoEquipe + "/lblLider").GetComponent<UILabel>().text.Replace("{nomeLider}", Usuario.equipe.Element("equipe_usuario_lider_nome").Value);

                    GameObject.Find(panelClassificacaoEquipe + "/lblPontos").GetComponent<UILabel>().text = _pontos;
                }
            }
        }

        // The scrollbars are refreshed after all rows are added, so the scroll range matches the
        // new content.
        GameObject.Find(panelAtual).GetComponent<UIScrollView> ().UpdateScrollbars ( true );

        GameObject.Find("classificacaoAguarde").GetComponent<UISprite>().enabled = false;
    }

    /// <summary>
    /// After a two-second wait, the player component's configuration is applied again.
    /// </summary>
    private System.Collections.IEnumerator iosFixPlayer()
    {
        yield return new WaitForSeconds(2.0f);
        Debug.Log("FIX!");
        GameObject.Find("player").GetComponent<script_customPlayer>().configuracaoAplicar();
    }

    /// <summary>
    /// Sets imagemEstiloId to "2" before leaving. It swaps the profile panel for the waiting panel,
    /// then starts the scene load after a delay.
    /// </summary>
    void btnPerfilSelecaoFacebookClick()
    {
        Usuario.imagemEstiloId = "2";
        panel.fechar("panelPerfilSelecao", 1);
        panel.abrir("panelAguarde", 1);

        StartCoroutine(btnPerfilSelecaoFacebookClick_modoBaixaMemoria());
    }

    IEnumerator btnPerfilSelecaoFacebookClick_modoBaixaMemoria()
    {
        // The half-second wait lets the panel changes play out before the scene load replaces the
        // current scene.
        yield return new WaitForSeconds(0.5f);

        Application.LoadLevel("loginFacebook");
    }

    /// <summary>
    /// Restores the profile-selection panel. An error box is shown only when script_Facebook2 has
    /// stored a non-empty message.
    /// </summary>
    public void btnPerfilSelecaoFacebookClick_erro()
    {
        panel.abrir("panelPerfilSelecao", 1);
        panel.fechar("panelAguarde", 1);

        if (GameObject.Find("_Facebook").GetComponent<script_Facebook2>().ultimaMensagemErro != string.Empty)
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("_Facebook").GetComponent<script_Facebook2>().ultimaMensagemErro, "erro", 1.5f, "erro");
        }
    }

    /// <summary>
    /// Empty user data sends the user back to profile selection. Otherwise the data is parsed and
    /// friends are requested. Both the success and the failure callback names point to the same
    /// method, so the flow goes on either way.
    /// </summary>
    void btnPerfilSelecaoFacebookClick_Callback()
    {
        string dadosUsuario = GameObject.Find("_Facebook").GetComponent<script_Facebook2>().dadosUsuario;

        if (dadosUsuario != string.Empty)
        {
            print("btnPerfilSelecaoFacebookClick_Callback");
            Usuario.receberTratarDadosFb(GameObject.Find("_Facebook").GetComponent<script_Facebook2>().dadosUsuario);
            StartCoroutine(GameObject.Find("_Facebook").GetComponent<script_Facebook2>().recuperarAmigos("btnVazioClick", "btnPerfilSelecaoFacebookClick_ListaAmigosCallback", "btnPerfilSelecaoFacebookClick_ListaAmigosCallback", false));
        }
        else
        {
            panel.fechar("panelAguarde", 1);
            panel.abrir("panelPerfilSelecao", 1);
        }
    }

    public void btnPerfilSelecaoFacebookClick_ListaAmigosCallback()
    {
        print("btnPerfilSelecaoFacebookClick_ListaAmigosCallback()");
        StartCoroutine ( btnPerfilSelecaoFacebookClick_ListaAmigosCallback_coroutine() );
    }

    /// <summary>
    /// Asks the server, with mtd=70 and keyed by redeSocialId, whether a birth date is on file.
    /// This response is read with ';' as the separator, unlike the ranking rows.
    /// </summary>
    IEnumerator btnPerfilSelecaoFacebookClick_ListaAmigosCallback_coroutine()
    {
        string url = fug.retornarUrlComunicacaoExterna();

        url += "db2.aspx?mtd=70&rs=" + Seguranca.Encrypt(Usuario.redeSocialId);

        CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
        yield return cd.coroutine;

        string retornoWeb = cd.text;


        string possuiDataNascimento = fug.retornarValorSeparacao(retornoWeb, "possuiDataNascimento", ";");

        panel.fechar("panelAguarde", 1);

        // "0" opens the form for the missing data. Any other value goes straight to category
        // selection and clears the back-key stack.
        if (possuiDataNascimento == "0")
        {
            panel.abrir("panelPerfilLoginFacebookNovo", 4);

            // The localized month names are split on commas and copied into the picker's labels
            // one by one. The picker must have at least as many labels as there are names.
            // ResetWidgets then redraws the picker with the new text.
            string[] meses = GameObject.Find("txtMeses").GetComponent<script_text>().texto.Split(',');

            for (int i = 0; i <= meses.Length - 1; i++)
            {
                panel.Find("panelPerfilLoginFacebookNovo", "dataPicker/seletorMesMaxQuiz").GetComponent<IPTextPicker>().labelsText[i] = meses[i];
            }

            panel.Find("panelPerfilLoginFacebookNovo", "dataPicker/seletorMesMaxQuiz").GetComponent<IPTextPicker>().ResetWidgets();

            // An address shaped like noemail_…@facebook.com is treated as a placeholder, so the
            // email field is shown for the user to enter a real one.
            if (Usuario.email.StartsWith("noemail_") && Usuario.email.EndsWith("@facebook.com"))
            {
                panel.Find("panelPerfilLoginFacebookNovo", "txtEmail_itemRef").GetComponent<script_itemReferencia>().item.gameObject.SetActive(true);
            }
            else
            {
                panel.Find("panelPerfilLoginFacebookNovo", "txtEmail_itemRef").GetComponent<script_itemReferencia>().item.gameObject.SetActive(false);
            }

            // Registers the back button with the key handler so the back key closes this form.
            script_tecla.adicionarVolta(GameObject.Find("btnPanelLoginFacebookNovoVoltarClick").transform);
        }
        else
        {
            StartCoroutine(abrirPanelCategoria(false));
            script_tecla.reset();
        }
    }


    /// <summary>
    /// Checks the email only when the field is visible. On an invalid address it shows the error,
    /// waits the same 1.5 seconds passed to msgbox, focuses txtLoginEmail and stops without saving
    /// anything.
    /// </summary>
    IEnumerator btnPanelLoginFacebookNovoContinuarClick()
    {
        if (panel.Find ( "panelPerfilLoginFacebookNovo" , "txtEmail_itemRef" ).GetComponent<script_itemReferencia>().item.gameObject.activeSelf)
        {
            string email = panel.Find("panelPerfilLoginFacebookNovo", "txtEmail_itemRef").GetComponent<script_itemReferencia>().item.GetComponent<UIInput>().value;

            if (!fug.validarEmail(email))
            {
                panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgEmailInvalido").GetComponent<script_text>().texto, "emailInvalido", 1.5f, "erro");
                
                script_tecla.removerVolta();

                yield return new WaitForSeconds(1.5f);

                GameObject.Find("txtLoginEmail").GetComponent<UIInput>().isSelected = true;

                yield break;
            }
            else
            {
                Usuario.email = email;
            }

        }

        // The date is built as year + month + day with zero-padded month and day. The month is the
        // picker index plus one. For example, year 2001, index 2 and day 7 give "20010307".
        string dia = GameObject.Find("seletorDiaMaxQuiz").GetComponent<IPNumberPicker>().CurrentValue.ToString("00");
        string mes = (GameObject.Find("seletorMesMaxQuiz").GetComponent<IPTextPicker>().SelectedIndex + 1).ToString("00");
        string ano = GameObject.Find("seletorAnoMaxQuiz").GetComponent<IPNumberPicker>().CurrentValue.ToString();

        // An invalid date stops here, so neither the date nor the email already taken is saved
        // locally.
        if (!fug.dataValida(ano, mes, dia))
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgDataInvalida").GetComponent<script_text>().texto, "erro", 1.5f, "erro");
            yield break;
        }

        Usuario.birthday = ano + mes + dia;

        // Saves the updated Usuario locally before moving on to category selection.
        Usuario.atualizarLocal();

        panel.fechar("panelPerfilLoginFacebookNovo", 1);
        StartCoroutine(abrirPanelCategoria(false));
        script_tecla.reset();
    }


    void btnPanelLoginFacebookNovoVoltarClick()
    {
        panel.fechar("panelPerfilLoginFacebookNovo", 1);
        panel.abrir("panelPerfilSelecao", 4);
        script_tecla.removerVolta();
    }

    /// <summary>
    /// The checks run in this order: no category (categoriaId 0) opens category selection first,
    /// then a missing social id opens profile selection, and only then is the default background
    /// closed. The back-key stack is cleared first in every case.
    /// </summary>
    public void selecionarPerfilOuSelecionarCategoria()
    {
        panel.fechar("panelLoginAguarde", 1);
        
        script_tecla.reset();

        if (Usuario.categoriaId == 0)
        {
            StartCoroutine(abrirPanelCategoria(false));
        }
        else if (Usuario.redeSocialId == string.Empty)
        {
            panel.abrir("panelPerfilSelecao", 1);
        }
        else
        {
            panel.fechar("panelBgPadrao", 4);
        }
    }

    void db_btnEquipeParticiparOuCriar_CodigoConviteClick()
    {
        panel.fechar("panelEquipeParticiparOuCriar", 3);
        panel.abrir("panelEquipeCodigo", 1);
    }

    void db_btnEquipeCodigo_VoltarClick()
    {
        panel.abrir("panelEquipeBoasVindas", 1);
        panel.fechar("panelEquipeCodigo", 1);
        script_tecla.removerVolta();
    }

    /// <summary>
    /// Saves the toggle state as "1" or "0" in the team XML, then sends it to the server with
    /// mtd=19, the user id, the team id and the coded id. int.Parse throws if Usuario.id is not a
    /// number. The response is read but not used.
    /// </summary>
    IEnumerator db_btnPermitirEquipeConviteCascataClick()
    {
        GameObject.Find("db_btnPermitirEquipeConviteCascataClick").GetComponent<UIToggle>().value = GameObject.Find("db_btnPermitirEquipeConviteCascataClick").GetComponent<UIToggle>().value;

        Debug.Log(GameObject.Find("db_btnPermitirEquipeConviteCascataClick").GetComponent<UIToggle>().value);

        if (GameObject.Find("db_btnPermitirEquipeConviteCascataClick").GetComponent<UIToggle>().value)
        {
            Usuario.equipe.Element("conviteCascata").Value = "1";
        }
        else
        {
            Usuario.equipe.Element("conviteCascata").Value = "0";
        }

        string url = fug.retornarUrlComunicacaoExterna();

        int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));

        url += "db2.aspx?mtd=19&s=" + Seguranca.Encrypt(Usuario.id) + "&e=" + Seguranca.Encrypt(Usuario.equipe.Element("conviteCascata").Value) + "&eid=" + Seguranca.Encrypt(Usuario.equipe.Element("equipeId").Value) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString());

        CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
        yield return cd.coroutine;

        string retornoWeb = cd.text;
    }

    /// <summary>
    /// Each category button starts btnInicioCategoria with its own fixed category id.
    /// </summary>
    void btnInicioCategoriaCienciaClick()
    {
        StartCoroutine(btnInicioCategoria(4));
    }
    public void btnInicioCategoriaCinemaClick()
    {
        StartCoroutine(btnInicioCategoria(6));
    }

    void btnInicioCategoriaEsporteClick()
    {
        StartCoroutine(btnInicioCategoria(3));
    }

    void btnInicioCategoriaGamesClick()
    {
        StartCoroutine(btnInicioCategoria(7));
    }

    /// <summary>
    /// When the Gospel icon is enabled, the button opens a sub-panel and registers its back button.
    /// Otherwise it starts category 1 directly.
    /// </summary>
    void btnInicioCategoriaGospelClick()
    {
        if (GameObject.Find("btnInicioCategoriaGospelClick/iconeGospel").GetComponent<UISprite>().enabled)
        {
            panel.fechar("panelInicioCategoria", 1);
            panel.abrir("panelInicioCategoriaGospel", 1);
            script_tecla.adicionarVolta(GameObject.Find("btnInicioCategoriaGospelVoltarlClick").transform);
        }
        else
        {
            StartCoroutine(btnInicioCategoria(1));
        }
    }
}
