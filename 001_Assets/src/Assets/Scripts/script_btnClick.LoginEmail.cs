/*
 * Handles button clicks for team membership, the play menu, end-of-match rewards, email login and
 * account creation, the preload screen and team joining, as part of a partial MonoBehaviour. Most
 * handlers switch screens through panel.abrir/panel.fechar and keep the back-key stack in step
 * with script_tecla.adicionarVolta/removerVolta. Server calls build a db2.aspx URL with
 * Seguranca-encrypted parameters and run fug.w through CoroutineWithData. Some handlers yield on
 * the result and parse ';'-separated key values with fug.retornarValorSeparacao; the others send
 * and move on. Login results are written into the static Usuario fields, saved with
 * Usuario.atualizarLocal, and then selecionarPerfilOuSelecionarCategoria is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public partial class script_btnClick:MonoBehaviour
{
    /// <summary>
    /// Swaps the team screen from the member list to the invite view and swaps the two tab buttons.
    /// The invite code joins user id, team id and category id with "H" and "M" between them, so
    /// user "12", team "5" and category 3 show as "12H5M3".
    /// </summary>
    void db_btnEquipeAtual_PanelConvidarClick()
    {
        fug.ativarDesativarPanel(GameObject.Find("tblEquipeIntegrantes"), false, true);
        fug.ativarDesativarBotao(GameObject.Find("db_btnEquipeAtual_PanelConvidarClick"), false, false);

        fug.ativarDesativarPanel(GameObject.Find("tblEquipeAtualConvideSeusAmigos"), true, true);
        fug.ativarDesativarBotao(GameObject.Find("db_btnEquipeAtual_PanelMembrosClick"), true, true);

        // A flag of "0" shows "-" and leaves only the activate button enabled. Any other value
        // shows the code and leaves only the deactivate button enabled.
        if (Usuario.equipe.Element("codigoConviteEquipeAtivado").Value == "0")
        {
            panel.Find("panelEquipeAtual", "lblCodigoConvite").GetComponent<UILabel>().text = "-";
            fug.ativarDesativarBotao(panel.Find("panelEquipeAtual", "db_btnEquipeAtual_CodigoAtivarClick").gameObject, true);
            fug.ativarDesativarBotao(panel.Find("panelEquipeAtual", "db_btnEquipeAtual_CodigoDesativarClick").gameObject, false);
        }
        else
        {
            panel.Find("panelEquipeAtual", "lblCodigoConvite").GetComponent<UILabel>().text = Usuario.id + "H" + Usuario.equipe.Element("equipeId").Value + "M" + Usuario.categoriaId.ToString();
            fug.ativarDesativarBotao(panel.Find("panelEquipeAtual", "db_btnEquipeAtual_CodigoAtivarClick").gameObject, false);
            fug.ativarDesativarBotao(panel.Find("panelEquipeAtual", "db_btnEquipeAtual_CodigoDesativarClick").gameObject, true);
        }
    }

    /// <summary>
    /// Confirms a member removal. It first reuses the "No" handler to pop the back key and close
    /// panelMsgExclusao. It then removes the member's row from both team lists and sends the
    /// removal request.
    /// </summary>
    void db_btnEquipeExcluirMembroSimClick()
    {
        db_btnEquipeExcluirMembroNaoClick();
        UnityEngine.Object.Destroy(transform.GetComponent<script_itemReferencia>().item.gameObject);
        // The table is told to reposition and the scroll view is refreshed so the remaining rows
        // close the gap left by the destroyed item.
        GameObject.Find("clipEquipe_Integrantes/Table").GetComponent<UITable>().repositionNow = true;
        GameObject.Find("clipEquipe_Integrantes").GetComponent<UIScrollView>().UpdateScrollbars();
        GameObject.Find("clipEquipe_Integrantes").GetComponent<UIScrollView>().UpdatePosition();

        // The removed member's id is the text stored on this confirmation button, and it is
        // matched against the promote buttons in the leader-transfer table.
        string idExcluido = transform.GetComponent<script_text>().texto;
        Transform db_Table = panel.Find("panelEquipeTrocaLider", "Table");
        // Only the first matching row is destroyed before the loop breaks. If no row matches, the
        // leader-transfer table is left as it is.
        for (int i = 0; i <= db_Table.childCount - 1; i++)
        {
            if (db_Table.GetChild(i).Find("db_btnEquipeIntegrantePromoverClick").
                GetComponent<script_text>().texto == idExcluido)
            {
                UnityEngine.Object.Destroy(db_Table.GetChild(i).gameObject);
                panel.Find("panelEquipeTrocaLider", "clipEquipe_trocaLider_Integrantes/Table").GetComponent<UITable>().repositionNow = true;
                panel.Find("panelEquipeTrocaLider", "clipEquipe_trocaLider_Integrantes").GetComponent<UIScrollView>().UpdateScrollbars();
                panel.Find("panelEquipeTrocaLider", "clipEquipe_trocaLider_Integrantes").GetComponent<UIScrollView>().UpdatePosition();
                break;
            }
        }
        // The request is built and started, but its result is not awaited or read here.
        string url = fug.retornarUrlComunicacaoExterna();
        url = url + "db2.aspx?mtd=37&s=" + Seguranca.Encrypt(Usuario.id) +
            "&c=" + Seguranca.Encrypt(Usuario.categoriaId.ToString()) +
            "&eqid=" + Seguranca.Encrypt(Usuario.equipe.Element("equipeId").Value) +
            "&s2=" + Seguranca.Encrypt(idExcluido);
        CoroutineWithData cd = new CoroutineWithData(this, fug.w(url, null));
    }

    /// <summary>
    /// Pops the back-key entry and closes the removal confirmation. The "Yes" handler also calls it
    /// before doing its own work.
    /// </summary>
    void db_btnEquipeExcluirMembroNaoClick()
    {
        script_tecla.removerVolta();
        panel.fechar("panelMsgExclusao", script_panel.transicao.caixaAlta_padrao);
    }

    void btnMidiaFornecedorClick()
    {
        // Opens whatever address is held in this button's script_text.
        Application.OpenURL(transform.GetComponent<script_text>().texto);
    }

    void db_btnMenuJogarVoltarClick()
    {
        panel.fechar("panelMenuInicialJogar", script_panel.transicao.normal);
        panel.abrir("panelMenuInicial2", script_panel.transicao.normal);
    }

    /// <summary>
    /// Counts clicks on the play button in PlayerPrefs and removes reward or promotion buttons that
    /// do not apply to this user. It then opens the championship menu, or starts a simple match
    /// when the championship is not released.
    /// </summary>
    void db_btnJogarClick()
    {
        // GetInt defaults to 0, so the first click ever stores 1.
        PlayerPrefs.SetInt("quantidadeClicksBtnJogar", PlayerPrefs.GetInt("quantidadeClicksBtnJogar", 0) + 1);

        // Users with unlimited access lose the video promotion, the extra-energy icon on the tweet
        // button and the free-energy button on the online defeat panel. Each lookup is checked
        // first, so objects already gone are skipped.
        if (Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitado").Value == "1")
        {
            if (panel.Find("panelMenuInicialJogar", "youtube"))
            {
                UnityEngine.Object.Destroy(panel.Find("panelMenuInicialJogar", "youtube").gameObject);
            }

            if (panel.Find("panelRelatorioPontosGanhos", "db_btnFinalPartida_02_TwitterClick/iconeMaisEnergia"))
            {
                UnityEngine.Object.Destroy(panel.Find("panelRelatorioPontosGanhos", "db_btnFinalPartida_02_TwitterClick/iconeMaisEnergia").gameObject);
            }

            if (panel.Find("panelOnlineDerrota", "db_btnFinalPartida_03_EnergiaGratisClick"))
            {
                UnityEngine.Object.Destroy(panel.Find("panelOnlineDerrota", "db_btnFinalPartida_03_EnergiaGratisClick").gameObject);
            }
        }
        else
        {
            // Platform parameters are compared as the strings "0" and "1".
            XElement parametroPlataforma = Usuario.parametroPlataforma;
            string permitirOpcoesRecarga = parametroPlataforma.Element("permitirOpcoesRecarga").Value;
            string permitirRecargaVideoAd = parametroPlataforma.Element("permitirRecargaVideoAd").Value;
            string promocaoCanalYoutube_ativada = Usuario.parametroPlataforma.Element("promocaoCanalYoutube_ativada").Value;

            // The video promotion object is kept only when the promotion is on and the selected
            // application is Max_Quiz_Biblia_Legal_GRATIS. Otherwise it is destroyed.
            if (promocaoCanalYoutube_ativada == "0" || Usuario.aplicativoSelecionado != Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS)
            {
                if (panel.Find("panelMenuInicialJogar", "youtube"))
                {
                    UnityEngine.Object.Destroy(panel.Find("panelMenuInicialJogar", "youtube").gameObject);
                }
            }

            // When recharge options are allowed, the free-energy button is removed from both
            // end-of-match panels.
            if (permitirOpcoesRecarga == "1")
            {
                if (panel.Find("panelRelatorioPontosGanhos", "db_btnFinalPartida_03_EnergiaGratisClick"))
                {
                    UnityEngine.Object.Destroy(panel.Find("panelRelatorioPontosGanhos", "db_btnFinalPartida_03_EnergiaGratisClick").gameObject);
                }

                if (panel.Find("panelOnlineDerrota", "db_btnFinalPartida_03_EnergiaGratisClick"))
                {
                    UnityEngine.Object.Destroy(panel.Find("panelOnlineDerrota", "db_btnFinalPartida_03_EnergiaGratisClick").gameObject);
                }
            }
        }

        panel.fechar("panelMenuInicial2", script_panel.transicao.caixaAlta_padrao);
        if (GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().campeonatoLiberado)
        {
            // The back key is registered before the menu opens, so pressing back runs
            // db_btnMenuJogarVoltarClick.
            script_tecla.adicionarVolta(panel.Find("panelMenuInicialJogar", "db_btnMenuJogarVoltarClick"));
            panel.abrir("panelMenuInicialJogar", script_panel.transicao.normal);
        }
        else
        {
            db_btnPartidaSimplesClick();
        }
    }

    void db_btnFinalPartida_03_EnergiaGratisClick()
    {
        
    }

    public void retornoVideoFinalPartida()
    {
        // Reads current energy from the part of the label before '/', so "3/5" gives 3. A
        // non-numeric label makes int.Parse throw.
        int energiaAtual = int.Parse(GameObject.Find("tituloEnergia").GetComponent<UILabel>().text.Split('/')[0]);
        // At exactly 3 energy the extra-energy icon on the tweet button is removed.
        if (energiaAtual == 3)
        {
            if (GameObject.Find("db_btnFinalPartida_02_TwitterClick/iconeMaisEnergia"))
            {
                UnityEngine.Object.Destroy(GameObject.Find("db_btnFinalPartida_02_TwitterClick/iconeMaisEnergia"));
            }
        }
    }

    void db_btnFinalPartida_02_TwitterClick()
    {
        // Starts the tweet posting coroutine. It passes this button's name and the name of the
        // callback handler below.
        StartCoroutine(GameObject.Find("_Twitter").GetComponent<script_Twitter>().postar("db_btnFinalPartida_02_TwitterClick", "db_btnFinalPartida_TwitterCallback", "http://www.app-host.example/tweet", true));
    }

    void db_btnFinalPartida_TwitterCallback()
    {
        // The extra-energy icon works as a one-time flag. While it exists, a tweet grants energy
        // through reloadEnergy(false) and the icon is then destroyed, so later tweets only show
        // the plain confirmation.
        if (GameObject.Find("db_btnFinalPartida_02_TwitterClick/iconeMaisEnergia"))
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgVoceGanhouEnergia").GetComponent<script_text>().texto, "energia", 2, "bump2");

            GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().reloadEnergy(false);
            UnityEngine.Object.Destroy(GameObject.Find("db_btnFinalPartida_02_TwitterClick/iconeMaisEnergia"));
        }
        else
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtTweetEnviado").GetComponent<script_text>().texto, "twitter", 2, "bump2");
        }
    }

    void db_btnEnergiaEsgotada_PartidaAmigoClick()
    {
        
        
    }

    /// <summary>
    /// Opens the email login screen with the "verifying" label hidden and the intro label shown,
    /// and sets the image style id to "1".
    /// </summary>
    void btnPerfilSelecaoEmailClick()
    {
        panel.fechar("panelPerfilSelecao", script_panel.transicao.caixaAlta_padrao);
        panel.abrir("panelPerfilLoginEmail", script_panel.transicao.caixaAlta_padrao);
        GameObject.Find("lblVerificandoDisponibilidade").GetComponent<UILabel>().enabled = false;
        GameObject.Find("lblAlgumaVezUtilizouEsteAplicativo").GetComponent<UILabel>().enabled = true;
        Usuario.imagemEstiloId = "1";
    }

    void btnPanelLoginEmailVoltarClick()
    {
        panel.fechar("panelPerfilLoginEmail", script_panel.transicao.caixaAlta_padrao);
        panel.abrir("panelPerfilSelecao", script_panel.transicao.caixaAlta_padrao);
        // Pops the back-key entry that was active on the email screen.
        script_tecla.removerVolta();
    }

    /// <summary>
    /// Checks the email, asks the server whether it is free, and opens the new-account screen when
    /// the answer is "1".
    /// </summary>
    IEnumerator btnPanelLoginEmailCriarContaClick()
    {
        string email = panel.Find("panelPerfilLoginEmail", "txtLoginEmail").GetComponent<UIInput>().value;
        if (!fug.validarEmail(email))
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgEmailInvalido").GetComponent<script_text>().texto, "emailInvalido", 1.5f, "erro");
            script_tecla.removerVolta();
            yield return new WaitForSeconds(1.5f);
            GameObject.Find("txtLoginEmail").GetComponent<UIInput>().isSelected = true;
            yield break;
        }
        // The "verifying" label is shown only while the request runs and is swapped back once the
        // response arrives.
        GameObject.Find("lblVerificandoDisponibilidade").GetComponent<UILabel>().enabled = true;
        GameObject.Find("lblAlgumaVezUtilizouEsteAplicativo").GetComponent<UILabel>().enabled = false;

        string url = fug.retornarUrlComunicacaoExterna();
        // The session key from fug.chaveSessao is sent encrypted together with the email.
        url = url + "db2.aspx?mtd=45&e=" + Seguranca.Encrypt(email) + "&cs=" + Seguranca.Encrypt(fug.chaveSessao);
        CoroutineWithData cd = new CoroutineWithData(this, fug.w(url, null));


        // Waits until the request finishes; cd.text then holds the raw ';'-separated response.
        yield return cd.coroutine;
        string retornoWeb = cd.text;
        Debug.Log(retornoWeb);
        string emailDisponivel = fug.retornarValorSeparacao(retornoWeb, "emailDisponivel", ";");
        GameObject.Find("lblVerificandoDisponibilidade").GetComponent<UILabel>().enabled = false;
        GameObject.Find("lblAlgumaVezUtilizouEsteAplicativo").GetComponent<UILabel>().enabled = true;

        // "1" means available, "0" means already registered. Anything else, including an empty or
        // failed response, shows the communication error.
        if (emailDisponivel == "1")
        {
            // formatando seletor de meses
            string[] meses = GameObject.Find("txtMeses").GetComponent<script_text>().texto.Split(',');
            // Month names come comma-separated from txtMeses and overwrite picker labels by index,
            // so the picker needs at least as many label slots as names.
            for (int i = 0; i <= meses.Length - 1; i++)
            {
                panel.Find("panelPerfilLoginEmailNovo", "container/dataPicker/seletorMesMaxQuiz").GetComponent<IPTextPicker>().labelsText[i] = meses[i];
            }
            // ResetWidgets makes the picker redraw with the replaced texts.
            panel.Find("panelPerfilLoginEmailNovo", "seletorMesMaxQuiz").GetComponent<IPTextPicker>().ResetWidgets();

            // The email is kept in the header label. btnPanelLoginEmailNovoCriarContaClick later
            // reads it back from there as the account email.
            panel.Find("panelPerfilLoginEmailNovo", "cabecalho/lblTitulo").GetComponent<UILabel>().text = email;
            panel.fechar("panelPerfilLoginEmail", script_panel.transicao.caixaAlta_padrao);
            panel.abrir("panelPerfilLoginEmailNovo", script_panel.transicao.caixaAlta_padrao);

            // Registers back for the new-account screen; btnPanelLoginEmailNovoCriarContaClick
            // pops it after a successful creation.
            script_tecla.adicionarVolta(panel.Find("panelPerfilLoginEmailNovo", "btnPanelLoginEmailNovoVoltarClick"));
            
            // verificar se algum iconePerfilClick possui textura, caso não possua, carregar iconeMasculino por
            // padrão para ser exibida inicialmente
            if (panel.Find("panelPerfilLoginEmailNovo", "iconePerfilLoginEmailNovoClick").GetComponent<UITexture>().mainTexture == null)
            {
                // Defaults the profile picture to the standard male image only when no texture has
                // been set yet.
                panel.Find("panelPerfilLoginEmailNovo", "iconePerfilLoginEmailNovoClick").GetComponent<UITexture>().mainTexture = 
                    Usuario.imagemPerfilPadraoMasculino;
            }
        }
        else
        {
            script_tecla.removerVolta();
            if (emailDisponivel == "0")
            {
                panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgEmailRegistrado").GetComponent<script_text>().texto, "emailInvalido", 1.5f, "erro");
            }
            else
            {
                panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgErroComunicacao").GetComponent<script_text>().texto, "erro", 1.5f, "erro");
            }
        }
    }

    /// <summary>
    /// Shows the password-instructions message with the email appended, then sends the reset
    /// request at most once every 15 seconds.
    /// </summary>
    IEnumerator btnPanelLoginEmailEsqueceuSenhaClick()
    {
        string email = panel.Find("panelPerfilLoginEmail", "txtLoginEmail").GetComponent<UIInput>().value;
        if (!fug.validarEmail(email))
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgEmailInvalido").GetComponent<script_text>().texto, "emailInvalido", 1.5f, "erro");
            yield break;
        }
        panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgInstrucoesSenhaEmail").
            GetComponent<script_text>().texto + "\n\n" + email, string.Empty, 3, string.Empty);

        // The throttle runs after the message, so a quick repeat click still shows the message but
        // sends nothing. With a last send at 100 s, a click at 110 s is skipped and one at 116 s
        // sends.
        if (Time.time - this.ultimoEnvioInstrucoesSenhaEmail < 15)
        {
            yield break;
        }

        // The send time is recorded before the request starts, so a request that fails still
        // counts toward the 15 seconds.
        this.ultimoEnvioInstrucoesSenhaEmail = Time.time;

        string url = "http://www.app-host.example/hmapp/";
        int t2 = fug.codificarId(email.Length);

        url = url + "db2.aspx?mtd=22" +
            "&e=" + Seguranca.Encrypt(panel.Find("panelPerfilLoginEmail", "txtLoginEmail").GetComponent<UIInput>().value) +
            "&t1=" + Seguranca.Encrypt(email.Length.ToString()) +
            "&t2=" + Seguranca.Encrypt(t2.ToString()) +
            "&i=" + Seguranca.Encrypt(Usuario.idiomaUtilizado());

        print(url);
        // Waits for the request to finish, then disposes it; the response is not read.
        WWW www = new WWW(url);
        yield return www;
        www.Dispose();
    }

    /// <summary>
    /// Public entry point that runs the login coroutine, so callers can trigger it without starting
    /// a coroutine themselves.
    /// </summary>
    public void btnPanelLoginEmailEfetuarLoginClick()
    {
        StartCoroutine(btnPanelLoginEmailEfetuarLoginClick_coroutine());
    }

    IEnumerator btnPanelLoginEmailEfetuarLoginClick_coroutine()
    {
        string email = GameObject.Find("txtLoginEmail").GetComponent<UIInput>().value;
        string senha = GameObject.Find("txtLoginSenha").GetComponent<UIInput>().value;

        // Empty or malformed emails are rejected before any request. After the message, focus goes
        // back to the email field.
        if (!fug.validarEmail(email) || email.Length == 0)
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgEmailInvalido").
                GetComponent<script_text>().texto, "emailInvalido", 1.5f, "erro");
            yield return new WaitForSeconds(1.5f);
            GameObject.Find("txtLoginEmail").GetComponent<UIInput>().isSelected = true;
            yield break;
        }

        // Passwords shorter than 6 characters are rejected locally, the same minimum that account
        // creation enforces.
        if (senha.Length < 6)
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgEmailOuSenhaInvalidos").GetComponent<script_text>().texto, "erro", 2, "erro");
            yield return new WaitForSeconds(2);
            GameObject.Find("txtLoginSenha").GetComponent<UIInput>().isSelected = true;
            yield break;
        }

        string url = fug.retornarUrlComunicacaoExterna();
        url = url + "db2.aspx?mtd=46" +
            "&e=" + Seguranca.Encrypt(email) +
            "&s=" + Seguranca.CodificarSenha(senha);
        // The login screen is replaced by the waiting panel before the request starts and restored
        // on failure.
        panel.fechar("panelPerfilLoginEmail", script_panel.transicao.caixaAlta_padrao);
        panel.abrir("panelLoginAguarde", script_panel.transicao.caixaAlta_padrao);
        CoroutineWithData cd = new CoroutineWithData(this, fug.w(url, null));

        yield return cd.coroutine;
        string retornoWeb = cd.text;
        // Any "loginOk" value other than "1", including a missing key or a failed request, counts
        // as bad credentials.
        if (fug.retornarValorSeparacao(retornoWeb, "loginOk", ";") != "1")
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgEmailOuSenhaInvalidos").GetComponent<script_text>().texto, "erro", 2, "erro");
            yield return new WaitForSeconds(2);
            panel.abrir("panelPerfilLoginEmail", script_panel.transicao.caixaAlta_padrao);
            panel.fechar("panelLoginAguarde", script_panel.transicao.caixaAlta_padrao);

            GameObject.Find("txtLoginSenha").GetComponent<UIInput>().isSelected = true;
            yield break;
        }

        // Origin id "4" is the same value the account-creation path sets. Name, gender and birth
        // date come from the response keys, and the remaining profile fields are cleared.
        Usuario.usuarioOrigemId = "4";
        Usuario.first_name = fug.retornarValorSeparacao(retornoWeb, "firstName", ";");
        Usuario.last_name = fug.retornarValorSeparacao(retornoWeb, "lastName", ";");
        Usuario.email = email;
        Usuario.username = string.Empty;
        Usuario.gender = fug.retornarValorSeparacao(retornoWeb, "masculino", ";");
        Usuario.birthday = fug.retornarValorSeparacao(retornoWeb, "dataNascimento", ";");
        Usuario.timezone = string.Empty;
        Usuario.locale = string.Empty;
        Usuario.redeSocialId = string.Empty;
        // Profile fields must be filled before saving locally and before moving on to profile or
        // category selection.
        Usuario.atualizarLocal();
            
        selecionarPerfilOuSelecionarCategoria();

        panel.fechar("panelLoginAguarde", script_panel.transicao.caixaAlta_padrao);
    }

    void btnPanelLoginEmailNovoVoltarClick()
    {
        panel.fechar("panelPerfilLoginEmailNovo", script_panel.transicao.caixaAlta_padrao);
        panel.abrir("panelPerfilLoginEmail", script_panel.transicao.caixaAlta_padrao);
        script_tecla.removerVolta();
    }

    void btnPanelLoginEmailNovoCriarContaClick()
    {
        // Every ';' and '=' is removed from first and last names. Passwords are kept exactly as
        // typed.
        string nome = GameObject.Find("txtLoginNovoNome").GetComponent<UIInput>().value.Replace(";", string.Empty).Replace("=", string.Empty);
        string sobrenome = GameObject.Find("txtLoginNovoSobreNome").GetComponent<UIInput>().value.Replace(";", string.Empty).Replace("=", string.Empty);
        string senha = GameObject.Find("txtLoginNovoSenha").GetComponent<UIInput>().value;
        string senhaRepeat = GameObject.Find("txtLoginNovoSenhaRepeat").GetComponent<UIInput>().value;
        // Day and month are padded to two digits, and the month comes from the zero-based picker
        // index plus one. Day 7 with index 2 and year 1990 gives "07", "03" and "1990".
        string dia = GameObject.Find("seletorDiaMaxQuiz").GetComponent<IPNumberPicker>().CurrentValue.ToString("00");
        string mes = (GameObject.Find("seletorMesMaxQuiz").GetComponent<IPTextPicker>().SelectedIndex + 1).ToString("00");
        string ano = GameObject.Find("seletorAnoMaxQuiz").GetComponent<IPNumberPicker>().CurrentValue.ToString();
        bool masculino = GameObject.Find("checkPanelLoginNovoMasculinoClick").GetComponent<UIToggle>().value;

        // The sex check passes only when at least one of the two toggles is on.
        if (nome.Length == 0 || sobrenome.Length == 0 || senha.Length == 0 || senhaRepeat.Length == 0 ||
            (!GameObject.Find("checkPanelLoginNovoMasculinoClick").GetComponent<UIToggle>().value &&
            !GameObject.Find("checkPanelLoginNovoFemininoClick").GetComponent<UIToggle>().value))
        {
            // Builds one "* " line per missing field from the localized field names, appended to
            // the required-fields message.
            string campos = string.Empty;
            if (nome.Length == 0)
            {
                campos = campos + "* " + GameObject.Find("txtNome").GetComponent<script_text>().texto + "\n";
            }
            if (sobrenome.Length == 0)
            {
                campos = campos + "* " + GameObject.Find("txtSobrenome").GetComponent<script_text>().texto + "\n";
            }
            if (senha.Length == 0)
            {
                campos = campos + "* " + GameObject.Find("txtSenha").GetComponent<script_text>().texto + "\n";
            }
            if (senhaRepeat.Length == 0)
            {
                campos = campos + "* " + GameObject.Find("txtRepitaSenha").GetComponent<script_text>().texto + "\n";
            }
            if (!GameObject.Find("checkPanelLoginNovoMasculinoClick").GetComponent<UIToggle>().value &&
            !GameObject.Find("checkPanelLoginNovoFemininoClick").GetComponent<UIToggle>().value)
            {
                campos += "* " + GameObject.Find("checkPanelLoginNovoMasculinoClick/Label").GetComponent<UILabel>().text +
                    " / " + GameObject.Find("checkPanelLoginNovoFemininoClick/Label").GetComponent<UILabel>().text;
            }
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgCamposObrigatorios").GetComponent<script_text>().texto + "\n\n" + campos, "erro", 2, "erro");
            return;
        }
        print(GameObject.Find("checkPanelLoginNovoMasculinoClick").GetComponent<UIToggle>().value);
        print(GameObject.Find("checkPanelLoginNovoFemininoClick").GetComponent<UIToggle>().value);

        // Validation order is required fields, then a real calendar date, then matching passwords,
        // then a length of at least 6. Only the first failure is shown.
        if (!fug.dataValida(ano, mes, dia))
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgDataInvalida").GetComponent<script_text>().texto, "erro", 1.5f, "erro");
            return;
        }
        if (senha != senhaRepeat)
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgSenhasDevemCoincidir").GetComponent<script_text>().texto, "erro", 1.5f, "erro");
            return;
        }
        if (senha.Length < 6)
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgSenhaRequisitos").GetComponent<script_text>().texto, "erro", 1.5f, "erro");
            return;
        }

        Usuario.usuarioOrigemId = "4";
        Usuario.first_name = nome;
        Usuario.last_name = sobrenome;
        // The email is read back from the header label set in btnPanelLoginEmailCriarContaClick.
        Usuario.email = panel.Find("panelPerfilLoginEmailNovo", "cabecalho/lblTitulo").GetComponent<UILabel>().text;
        Usuario.username = string.Empty;
        // Gender is stored as "1" when the male toggle is on and "0" otherwise.
        if (masculino)
        {
            Usuario.gender = "1";
        }
        else
        {
            Usuario.gender = "0";
        }
        // Birthday is the concatenation of year, month and day, so the example above gives
        // "19900307".
        Usuario.birthday = ano + mes + dia;
        Usuario.timezone = string.Empty;
        Usuario.locale = string.Empty;
        Usuario.redeSocialId = string.Empty;
        Usuario.senha = senha;
        Usuario.atualizarLocal();
        selecionarPerfilOuSelecionarCategoria();

        panel.fechar("panelPerfilLoginEmailNovo", script_panel.transicao.caixaAlta_padrao);
        // Pops the back-key entry registered when this screen was opened.
        script_tecla.removerVolta();
    }

    void db_btnNovaVersaoClick()
    {
        // Only the two listed applications get a store page. For any other selection, OpenURL
        // receives an empty string.
        string urlMarketPlace = string.Empty;
        if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_GRATIS)
        {
            urlMarketPlace = "https://play.google.com/store/apps/details?id=com.lordanix.maxquiz";
        }
        else if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS)
        {
            urlMarketPlace = "https://play.google.com/store/apps/details?id=com.lordanix.maxquizbible";
        }

        Application.OpenURL(urlMarketPlace);
    }

    IEnumerator btnPreLoadProsseguirClick()
    {
        // Closes the preload panels and hides the quote. The one-second wait lets the closing
        // transition play before _preLoad is destroyed.
        GameObject.Find("CameraPreload/Anchor/panelBgPadrao").GetComponent<script_panel>().fechar(script_panel.transicao.caixaAlta_padrao);
        GameObject.Find("CameraPreload/Anchor/panelPreloadLeitura").GetComponent<script_panel>().fechar(script_panel.transicao.caixaAlta_padrao);
        GameObject.Find("imgQuote").GetComponent<UITexture>().enabled = false;
        
        yield return new WaitForSeconds(1f);
        UnityEngine.Object.Destroy(GameObject.Find("_preLoad"));
        if (Usuario.inicioPorScenePreLoad)
        {
            // The flag is cleared before Start3 runs, so this startup path runs only once.
            Usuario.inicioPorScenePreLoad = false;

            GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().Start3();
        }
    }

    void btnEquipeBoasVindasCriarClick()
    {
        panel.abrir("panelEquipeCriar", script_panel.transicao.normal);
        panel.fechar("panelEquipeBoasVindas", script_panel.transicao.normal);
        // Clears the team name field so a new team starts from an empty name.
        GameObject.Find("txtNomeEquipe").GetComponent<UIInput>().value = string.Empty;
    }

    void btnEquipeBoasVindasParticiparViaCodigoClick()
    {
        panel.abrir("panelEquipeCodigo", script_panel.transicao.normal);
        panel.fechar("panelEquipeBoasVindas", script_panel.transicao.normal);
    }

    /// <summary>
    /// Opens the list of teams that friends can be joined through.
    /// </summary>
    void btnEquipeBoasVindasParticiparViaAmigoClick()
    {
        bool mostrarIconeVoltar = false;
        // The welcome panel counts as shown only when it exists, is enabled and is fully opaque.
        // Only then is it swapped for the waiting panel and a back key registered.
        if (GameObject.Find("panelEquipeBoasVindas") && 
            GameObject.Find("panelEquipeBoasVindas").GetComponent<UIPanel>().enabled &&
            GameObject.Find("panelEquipeBoasVindas").GetComponent<UIPanel>().alpha == 1)
        {
            mostrarIconeVoltar = true;
        }

        if (mostrarIconeVoltar)
        {
            panel.abrir("panelAguarde", script_panel.transicao.normal);
            panel.fechar("panelEquipeBoasVindas", script_panel.transicao.normal);
            script_tecla.adicionarVolta(panel.Find("panelEquipeParticipar", "db_btnEquipeParticiparOuCriar_VoltarClick"));
        }

        print("_Facebook sessaoValida:" + GameObject.Find("_Facebook").GetComponent<script_Facebook2>().sessaoValida().ToString());
        // With a valid session and no cached friend data, friends are fetched and this method
        // returns early. Both success callbacks name this method, and errors go to
        // db_btnEquipeBuscarFacebookClick_erro.
        if (GameObject.Find("_Facebook").GetComponent<script_Facebook2>().sessaoValida())
        {
            if (Usuario.facebookDadosAmigos == string.Empty)
            {
                StartCoroutine(GameObject.Find("_Facebook").GetComponent<script_Facebook2>().recuperarAmigos("btnEquipeBoasVindasParticiparViaAmigoClick", 
                    "btnEquipeBoasVindasParticiparViaAmigoClick", "db_btnEquipeBuscarFacebookClick_erro", false));
                return;
            }
        }
        else
        {
            // Without a session, the label for including friends from the social network is hidden
            // and the list is built from what is available.
            panel.Find("panelEquipeParticipar", "lblIncluindoFacebook").GetComponent<UILabel>().enabled = false;
        }
        StartCoroutine(apresentarListaEquipesDisponiveis());
    }

    /// <summary>
    /// Shows the waiting panel and starts a social login. The callbacks are the same as
    /// btnEquipeBoasVindasParticiparViaAmigoClick uses, so a successful login continues into the
    /// team list.
    /// </summary>
    void db_btnEquipeBuscarFacebookClick()
    {
        // exibir painel aguarde
        panel.abrir("panelAguarde", script_panel.transicao.normal);
        panel.fechar("panelEquipeParticipar", script_panel.transicao.normal);

        GameObject.Find("_Facebook").GetComponent<script_Facebook2>().login("btnEquipeBoasVindasParticiparViaAmigoClick", 
            "btnEquipeBoasVindasParticiparViaAmigoClick", "db_btnEquipeBuscarFacebookClick_erro", true);
    }
}
