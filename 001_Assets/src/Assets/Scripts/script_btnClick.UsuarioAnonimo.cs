/*
 * Handles button clicks for the anonymous-player flow and the menu buttons around it, as one part
 * of the partial script_btnClick component. Ad buttons either show the channel video page in the
 * shared UniWebView popup or ask the ad manager for a rewarded video or an interstitial, naming
 * the callback method to run afterwards. Anonymous players get a profile built from a device or
 * stored identifier, and can later turn it into an e-mail account by a two-step coroutine flow:
 * e-mail availability first, then password. Panels open and close through `panel`, and
 * `script_tecla` keeps a stack of back-key targets that each step pushes or pops.
 */
using UnityEngine;
using System.Collections;

public partial class script_btnClick : MonoBehaviour
{

    /// <summary>
    /// Ad button on the energy-exhausted dialog: uses a rewarded video while the video icon's
    /// sprite is enabled, otherwise an interstitial from whichever provider is free.
    /// </summary>
    void db_btnEnergiaEsgotada_AnuncioClick()
    {
        //deve carregar um anuncio caso esteja apresentando o video
        if (transform.Find("iconeVideo").GetComponent<UISprite>().enabled)
        {
            // The ad button that btnAnuncioRef points to is hidden before the video starts, so it
            // can't be pressed again while the video plays.
            panel.Find("panelMenuInicial2", "btnAnuncioRef").GetComponent<script_itemReferencia>().item.gameObject.SetActive(false);
            // The string is the name of the callback to run when the video ends.
            GameObject.Find("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda>().apresentarVideo("db_EnergiaEsgotada_VoltarClick");
        }
        else
        {
            // The ad manager returns the name of a provider that has an interstitial ready, or an
            // empty string if none is ready.
            string provedorDisponivel = GameObject.Find("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda>().provedorInterstitialDisponivel();

            if (provedorDisponivel != string.Empty)
            {
                // If no provider is ready, nothing is shown and the click only hides the video
                // icon below.
                GameObject.Find("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda>().invocarInterstitialAdExibir(provedorDisponivel, "btnAnuncioClick_retornoInterstitial");
            }

        }

        // The video icon is hidden whichever branch ran, including the one where no interstitial
        // was available.
        transform.Find("iconeVideo").gameObject.SetActive(false);

    }


    /// <summary>
    /// Main menu ad button. The first click after the channel URL in Usuario.xdoc changes opens the
    /// channel video page; after that, clicks fall through to the same video or interstitial choice
    /// as the energy dialog.
    /// </summary>
    void btnAnuncioClick()
    {
        string ultimaUrlCanalVista = PlayerPrefs.GetString("ultimaUrlCanalVista", string.Empty);

        // apresentarVideoCanal saves the current URL under this key, so the channel page is shown
        // once for each distinct URL.
        if (ultimaUrlCanalVista != Usuario.xdoc.Root.Element("urlCanal").Element("url").Value)
        {
            apresentarVideoCanal();
        }
        else
        {
            //deve carregar um anuncio caso esteja apresentando o video
            if (transform.Find("iconeVideo").GetComponent<UISprite>().enabled)
            {
                panel.Find("panelMenuInicial2", "btnAnuncioRef").GetComponent<script_itemReferencia>().item.gameObject.SetActive(false);
                GameObject.Find("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda>().apresentarVideo("btnAnuncioClick_retorno");
            }
            else
            {
                string provedorDisponivel = GameObject.Find("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda>().provedorInterstitialDisponivel();

                if (provedorDisponivel != string.Empty)
                {
                    // Reads the current energy from a label shaped like "count/max". For example,
                    // "3/5" is split on '/', giving "3" and then 3. A label without a leading
                    // integer makes int.Parse throw.
                    int energiaVezes = int.Parse(GameObject.Find("tituloEnergia").GetComponent<UILabel>().text.Split("/"[0])[0]);

                    // With energy at 3 the ad button is hidden before the interstitial is
                    // requested.
                    if (energiaVezes == 3)
                    {
                        panel.Find("panelMenuInicial2", "btnAnuncioRef").GetComponent<script_itemReferencia>().item.gameObject.SetActive(false);
                    }

                    GameObject.Find("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda>().invocarInterstitialAdExibir(provedorDisponivel, "btnAnuncioClick_retornoInterstitial");
                }

            }

            transform.Find("iconeVideo").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows the channel video page inside the shared web view. It records the URL as seen, fades
    /// the soundtrack to 0 over 2 seconds (ignoring time scale) and turns off the scenery camera.
    /// Handlers attached here undo these steps when the page closes or sends a message.
    /// </summary>
    void apresentarVideoCanal()
    {
        // The URL is saved before the page loads, so the next btnAnuncioClick goes straight to ads
        // even if the page fails.
        PlayerPrefs.SetString("ultimaUrlCanalVista", Usuario.xdoc.Root.Element("urlCanal").Element("url").Value);

        iTween.AudioTo(GameObject.Find("trilhaSonora"), iTween.Hash("volume", 0, "ignoretimescale", true, "time", 2));

        GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().camera1_cenario.gameObject.SetActive(false);

        // The app id sent to the page is "1" or "2" for the two known app variants and stays empty
        // for any other Usuario.aplicativoSelecionado.
        string appId = string.Empty;
        if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS)
        {
            appId = "1";
        }
        else if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_GRATIS)
        {
            appId = "2";
        }

        GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().zoomEnable = true;
        GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().url = "https://quizapp.example/youtube/player/Default.aspx?appId=" + appId;
        GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().Load(); //setar endereco
        GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().Show();

        //como fechar o webview
        GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().OnWebViewShouldClose += (UniWebView webView) =>
        {

            // Fades the soundtrack back to the volume held in script_volumeOriginal, again over 2
            // seconds.
            iTween.AudioTo(GameObject.Find("trilhaSonora").gameObject, iTween.Hash("volume", GameObject.Find("trilhaSonora").GetComponent<script_volumeOriginal>().volume, "ignoretimescale", true, "time", 2));

            GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().Hide();
            GameObject.Find("NGUI/Camera").GetComponent<Camera>().depth = 2f;
            panel.fechar("panelPopupWebVoltar", 0);
            GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().Hide();
            GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().camera1_cenario.gameObject.SetActive(true);
            // Loading about:blank replaces the channel page, so its content doesn't stay loaded
            // behind the hidden view.
            GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().url = "about:blank";
            GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().Load();
            return false;
        };

        //recebendo instrucoes do webview
        GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().OnReceivedMessage += (UniWebView webView, UniWebViewMessage message) =>
        {
            iTween.AudioTo(GameObject.Find("trilhaSonora").gameObject, iTween.Hash("volume", GameObject.Find("trilhaSonora").GetComponent<script_volumeOriginal>().volume, "ignoretimescale", true, "time", 2));
            panel.fechar("panelPopupWebVoltar", 0);
            GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().Hide();
            GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().camera1_cenario.gameObject.SetActive(true);
            GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().reloadEnergy(true);

            GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().url = "about:blank";
            GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().Load();
        };
    }

    /// <summary>
    /// Callback named in btnAnuncioClick for the rewarded video. It has an empty body, so finishing
    /// that video changes nothing here.
    /// </summary>
    void btnAnuncioClick_retorno()
    {
    }

    /// <summary>
    /// Callback named for interstitials. It reloads energy through the game-show manager with
    /// false, unlike the channel-page path, which passes true.
    /// </summary>
    void btnAnuncioClick_retornoInterstitial()
    {
        //1 voltar para o menu inicial e alterar o valor de energia
        GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().reloadEnergy(false);
    }


    /// <summary>
    /// Cancels waiting for questions and returns to the play menu.
    /// </summary>
    void db_btnAquardeQuestoesCancelarClick()
    {
        panel.fechar("panelAguardeQuestoes", 1);
        panel.abrir("panelMenuInicialJogar", 1);
    }

    /// <summary>
    /// Callback run after the end-of-game interstitial. The manager's coroutine is started on this
    /// component with a delay of 0, so it runs only while this component stays active.
    /// </summary>
    void finalizarJogo_retornoInterstitialAd()
    {
        float time = 0f;
        StartCoroutine(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().finalizarJogo_retornoInterstitialAdCoroutine(time));
    }

    /// <summary>
    /// Callback run once the Facebook session opens. It hands control back to script_Facebook2 so
    /// its login sequence can continue.
    /// </summary>
    void btnVazio_facebookManagerSessionOpenedEvent()
    {
        print("btnVazio - FacebookManagerSessionOpenedEvent");

        GameObject.Find("_Facebook").GetComponent<script_Facebook2>().facebookManagerSessionOpenedEvent_continuacao();
    }


    /////////////////////////////////////////////////////
    //migração
    /////////////////////////////////////////////////////

    void btnLoginFbCancelarClick()
    {
        // Shows the waiting panel before the scene reload that the coroutine below starts.
        panel.fechar("panelLoginStatus", 1);
        panel.abrir("panelAguarde", 1);

        StartCoroutine(btnLoginFbCancelarClick_coroutine());
    }

    IEnumerator btnLoginFbCancelarClick_coroutine()
    {
        // The half-second pause lets the closing panel animation finish before the whole scene is
        // replaced.
        yield return new WaitForSeconds(0.5f); //tempo para fechar o painel

        Application.LoadLevel("desafioBiblico_mobile");
    }

    void btnBancoQuestoesVoltarClick()
    {
        // Returns from the question bank screen to the main menu.
        panel.fechar("panelBancoQuestoesRetornar", 1);
        panel.abrir("panelMenuInicial2", 1);
    }

    /// <summary>
    /// YouTube button. While the channel promotion is on and the player isn't yet subscribed, it
    /// opens a Google OAuth page in the web view asking for YouTube scope. In every other case it
    /// shows the channel page.
    /// </summary>
    void btn_01_youtubeClick()
    {
        // Player id, platform and language are packed into one "key=value;..." string, encrypted,
        // and carried through the OAuth state parameter to the callback page.
        string oauth2 = "usuarioId=" + Usuario.id + ";plataforma=" + fug.plataforma()
            + ";idioma=" + Usuario.idiomaUtilizado();

        //por seguranca - gerar codificacao
        oauth2 = Seguranca.Encrypt(oauth2);
        // After encryption every '=' becomes '!', so the state value holds no '=' characters.
        oauth2 = oauth2.Replace("=", "!");

        string url = "https://accounts.google.com/o/oauth2/auth?client_id=YOUR_GOOGLE_CLIENT_ID&redirect_uri=http%3A%2F%2Fquizapp.example%2Fyoutube%2Foauth2callback%2Fdefault.aspx&scope=email%20https://www.googleapis.com/auth/youtube&response_type=code&access_type=offline&state=" + oauth2;


        // The promotion being off, or the player already being subscribed, swaps the OAuth address
        // for the plain channel page.
        if (Usuario.parametroPlataforma.Element("promocaoCanalYoutube_ativada").Value == "0" ||
            Usuario.xdoc.Root.Element("acessoIlimitado").Element("inscritoNoCanal").Value == "1")
        {
            url = "https://www.youtube.com/channel/QUIZAPP_CHANNEL_ID";
        }


        // Registers the web popup's back button as the back-key target while the web view is open.
        script_tecla.adicionarVolta(panel.Find("panelPopupWebVoltar", "btnPopupWebVoltarClick").transform);

        // Raises the NGUI camera depth to 5 while the popup is up. Every close path below sets it
        // back to 2.
        GameObject.Find("NGUI/Camera").GetComponent<Camera>().depth = 5f;

        print(url);

        // Only with the promotion on does the page open inside the app. Otherwise the channel
        // opens in an external browser and the handlers are not attached.
        if (Usuario.parametroPlataforma.Element("promocaoCanalYoutube_ativada").Value == "1")
        {
            GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().zoomEnable = true;
            GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().url = url;
            GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().Load(); //setar endereco
            GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().Show();

            panel.fechar("panelPopupWebVoltar", 0);

            //como fechar o webview
            GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().OnWebViewShouldClose += (UniWebView webView) =>
            {
                GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().Hide();
                GameObject.Find("NGUI/Camera").GetComponent<Camera>().depth = 2f;
                panel.fechar("panelPopupWebVoltar", 0);
                GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().Hide();
                GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().camera1_cenario.gameObject.SetActive(true);

                return false;
            };

            //recebendo instrucoes do webview
            GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().OnReceivedMessage += (UniWebView webView, UniWebViewMessage message) =>
            {
                // The page talks back through message paths: "sair" only closes, "sucesso" also
                // grants unlimited access, and any other path leaves the view open.
                bool fecharWebview = false;
                if (message.path == "sair")
                {
                    fecharWebview = true;
                }
                else if (message.path == "sucesso")
                {
                    fecharWebview = true;

                    // Marks the player in the local user document as subscribed with unlimited
                    // access and no pending revalidation. btn_01_youtubeClick checks
                    // inscritoNoCanal on later clicks.
                    Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitado").Value = "1";
                    Usuario.xdoc.Root.Element("acessoIlimitado").Element("inscritoNoCanal").Value = "1";
                    Usuario.xdoc.Root.Element("acessoIlimitado").Element("inscritoNoCanal_precisaRevalidar").Value = "0";

                    // The pause panel's energy counter, timer and icon are replaced by the
                    // unlimited-energy label, and the energy reload sound plays as confirmation.
                    panel.Find("panelPauseVolume", "tituloEnergia").GetComponent<UILabel>().enabled = false;
                    panel.Find("panelPauseVolume", "tituloTempoEnergia").GetComponent<UILabel>().enabled = false;
                    panel.Find("panelPauseVolume", "logoEnergia").GetComponent<UISprite>().enabled = false;
                    panel.Find("panelPauseVolume", "tituloEnergiaIlimitada").GetComponent<UILabel>().enabled = true;

                    GameObject.Find("energyReload").GetComponent<AudioSource>().Play();
                }

                if (fecharWebview)
                {
                    GameObject.Find("NGUI/Camera").GetComponent<Camera>().depth = 2f;
                    panel.fechar("panelPopupWebVoltar", 0);
                    GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().Hide();
                    GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().camera1_cenario.gameObject.SetActive(true);
                }
            };
        }
        else
        {
            Application.OpenURL("https://www.youtube.com/channel/QUIZAPP_CHANNEL_ID");
        }

    }

    /// <summary>
    /// Opens the Twitter page in the external browser.
    /// </summary>
    void btn_02_twClick()
    {
        Application.OpenURL("https://social.example/quizapp");
    }

    /// <summary>
    /// Opens the Facebook page in the external browser.
    /// </summary>
    void btn_03_fbClick()
    {
        Application.OpenURL("http://social.example/quizapp-page");
    }

    /// <summary>
    /// Back button of the web popup. It pops the back-key target pushed in btn_01_youtubeClick and
    /// restores the camera state that the popup changed.
    /// </summary>
    void btnPopupWebVoltarClick()
    {
        script_tecla.removerVolta();
        GameObject.FindGameObjectWithTag("UniWebViewPopup").GetComponent<UniWebView>().Hide();
        GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().camera1_cenario.gameObject.SetActive(true);
        panel.fechar("panelPopupWebVoltar", 0);
        GameObject.Find("NGUI/Camera").GetComponent<Camera>().depth = 2f;

    }

    /// <summary>
    /// Leaves the store screen. It closes the background, store and play-menu panels, reopens the
    /// main menu and restarts the opening music.
    /// </summary>
    void db_btnLojaProd3_VoltarClick()
    {
        panel.fechar("panelBgPadrao", 4);
        panel.fechar("panelLojaProd3", 4);
        panel.fechar("panelMenuInicialJogar", 4);

        panel.abrir("panelMenuInicial2", 1);

        GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().musicaAbertura();
    }

    /// <summary>
    /// Player chose to go on without an account, so the gender choice for the anonymous profile
    /// opens.
    /// </summary>
    void btnPerfilSelecaoSemContaClick()
    {
        panel.fechar("panelPerfilSelecao", 1);
        panel.abrir("panelPerfilSelecaoAnominoGenero", 1);
    }

    /// <summary>
    /// The male choice sets the default male profile picture and avatar, applies the avatar at
    /// once, and stores gender "1".
    /// </summary>
    void btnPerfilAnonimoMasculinoClick()
    {
        panel.Find("panelPerfilLoginEmailNovo", "iconePerfilLoginEmailNovoClick").GetComponent<UITexture>().mainTexture = Usuario.imagemPerfilPadraoMasculino;

        GameObject.Find("containerPlayer1/player1").GetComponent<script_customPlayer>().configuracao = GameObject.Find("containerPlayer1/player1").GetComponent<script_customPlayer>().configuracaoPadraoMasculina();
        GameObject.Find("containerPlayer1/player1").GetComponent<script_customPlayer>().configuracaoAplicar();

        criarPerfilAnonimo("1");
    }

    /// <summary>
    /// The female choice is the same with the female defaults and gender "0".
    /// </summary>
    void btnPerfilAnonimoFemininoClick()
    {
        panel.Find("panelPerfilLoginEmailNovo", "iconePerfilLoginEmailNovoClick").GetComponent<UITexture>().mainTexture = Usuario.imagemPerfilPadraoFeminino;

        GameObject.Find("containerPlayer1/player1").GetComponent<script_customPlayer>().configuracao = GameObject.Find("containerPlayer1/player1").GetComponent<script_customPlayer>().configuracaoPadraoFeminina();
        GameObject.Find("containerPlayer1/player1").GetComponent<script_customPlayer>().configuracaoAplicar();

        criarPerfilAnonimo("0");
    }


    /// <summary>
    /// Fills Usuario with an anonymous identity, saves it locally and continues to profile or
    /// category selection. The argument is stored as the gender string, "1" or "0".
    /// </summary>
    void criarPerfilAnonimo(string masculino)
    {
        Usuario.usuarioOrigemId = "4";


        Usuario.first_name = "Player";
        // Random.Range with ints excludes the upper bound, so the surname is a number from 1 to
        // 9,999,999, such as "Player 4821".
        Usuario.last_name = UnityEngine.Random.Range(1, 10000000).ToString();

        string email = string.Empty;

        //android, ios
        email = SystemInfo.deviceUniqueIdentifier;

        //windows, dispositivos desconhecidos
        if (string.IsNullOrEmpty(email))
        {
            // Without a device id, a generated id is kept in PlayerPrefs, so the same device keeps
            // the same anonymous e-mail across runs.
            email = PlayerPrefs.GetString("usuario_anonimo_id", string.Empty);

            if (email == string.Empty)
            {
                // A new GUID without dashes, upper-cased and prefixed with "GUID_", is created
                // only on the first run without a device id.
                email = "GUID_" + System.Guid.NewGuid().ToString().Replace("-", string.Empty).ToUpper();
                PlayerPrefs.SetString("usuario_anonimo_id", email);
            }
        }

        // The prefix marks this e-mail as anonymous. btnUsuarioAnonimoCriarSenha_Ok_Click later
        // sends it as the old e-mail when the account is upgraded.
        Usuario.email = "usuario_anonimo___" + email;
        Usuario.username = string.Empty;
        Usuario.gender = masculino;
        // Anonymous profiles get a fixed birthday and empty username, time zone, locale, social id
        // and password.
        Usuario.birthday = "19900101";
        Usuario.timezone = string.Empty;
        Usuario.locale = string.Empty;

        Usuario.redeSocialId = string.Empty;
        Usuario.senha = string.Empty;

        Usuario.atualizarLocal();
        panel.fechar("panelPerfilSelecaoAnominoGenero", 4);

        // Pops the back-key target before moving on, so the back key no longer points at the
        // closed gender panel.
        script_tecla.removerVolta();

        selecionarPerfilOuSelecionarCategoria();
    }

    /// <summary>
    /// Back from the gender choice to profile selection.
    /// </summary>
    void btnPerfilAnonimoVoltarClick()
    {
        script_tecla.removerVolta();
        panel.fechar("panelPerfilSelecaoAnominoGenero", 1);
        panel.abrir("panelPerfilSelecao", 1);
    }

    /// <summary>
    /// Answers "no" to creating a real profile and just closes the question.
    /// </summary>
    void btnUsuarioAnonimoCriarPerfil_Nao_Click()
    {
        script_tecla.removerVolta();
        panel.fechar("panelMsgboxUsuarioAnonimoDesejaCriarPerfil", 1);
    }
    /// <summary>
    /// The "yes" answer reuses the "no" handler to close the question and pop the back key, then
    /// opens the e-mail input.
    /// </summary>
    void btnUsuarioAnonimoCriarPerfil_Sim_Click()
    {
        btnUsuarioAnonimoCriarPerfil_Nao_Click();
        panel.abrir("panelMsgboxUsuarioAnonimo_inputEmail", 0);
    }

    /// <summary>
    /// Step one of upgrading an anonymous player. It validates the typed e-mail, then asks the
    /// server whether the address is free. While the request runs, the "checking" label replaces
    /// the title.
    /// </summary>
    public IEnumerator btnUsuarioAnonimoCriarPerfil_Ok_Click()
    {
        string email = panel.Find("panelMsgboxUsuarioAnonimo_inputEmail", "txtUsuarioAnonimoEmail").GetComponent<UIInput>().value.Trim();

        // An empty or malformed e-mail shows an error for 1.5 seconds, then puts focus back in the
        // e-mail field and stops.
        if (!fug.validarEmail(email) || email == string.Empty)
        {
            //mostrar msgbox erro de email invalido
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgEmailInvalido").GetComponent<script_text>().texto, "emailInvalido", 1.5f, "erro");
            script_tecla.removerVolta();
            yield return new WaitForSeconds(1.5f);
            panel.Find("panelMsgboxUsuarioAnonimo_inputEmail", "txtUsuarioAnonimoEmail").GetComponent<UIInput>().isSelected = true;
            yield break;
        }

        panel.Find("panelMsgboxUsuarioAnonimo_inputEmail", "lblVerificandoDisponibilidade").GetComponent<UILabel>().enabled = true;
        panel.Find("panelMsgboxUsuarioAnonimo_inputEmail", "lblQualSeuEmail_titulo").GetComponent<UILabel>().enabled = false;

        string url = fug.retornarUrlComunicacaoExterna();

        #region Verifica email

        // Method 45 takes the e-mail and the session key, each passed through Seguranca.Encrypt.
        url = url + "db2.aspx?mtd=45" +
                    "&e=" + Seguranca.Encrypt(email) +
                    "&cs=" + Seguranca.Encrypt(fug.chaveSessao);

        CoroutineWithData cd = new CoroutineWithData(this, fug.w(url, null));

        // Waits for the web request. Its body is then read from cd.text.
        yield return cd.coroutine;
        string retornoWeb = cd.text;

        Debug.Log(retornoWeb);

        // The reply is read as separator-delimited fields, and the value of emailDisponivel
        // decides the outcome.
        string emailDisponivel = fug.retornarValorSeparacao(retornoWeb, "emailDisponivel", ";");

        panel.Find("panelMsgboxUsuarioAnonimo_inputEmail", "lblVerificandoDisponibilidade").GetComponent<UILabel>().enabled = false;
        panel.Find("panelMsgboxUsuarioAnonimo_inputEmail", "lblQualSeuEmail_titulo").GetComponent<UILabel>().enabled = true;

        // "1" closes the e-mail panel and opens the password panel, making its back button the
        // back-key target. "0" reports the address as already registered. Any other value,
        // including no reply, is shown as a communication error.
        if (emailDisponivel == "1")
        {
            btnUsuarioAnonimoCriarPerfilVoltarClick();
            panel.abrir("panelMsgboxUsuarioAnonimo_inputSenha", 0);
            script_tecla.adicionarVolta(panel.Find("panelMsgboxUsuarioAnonimo_inputSenha", "btnUsuarioAnonimoCriarSenhaVoltarClick").transform);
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
        #endregion
    }

    /// <summary>
    /// Closes the e-mail panel and pops its back-key target. Its input field keeps its value, which
    /// the password step reads.
    /// </summary>
    void btnUsuarioAnonimoCriarPerfilVoltarClick()
    {
        script_tecla.removerVolta();
        panel.fechar("panelMsgboxUsuarioAnonimo_inputEmail", 1);
    }

    /// <summary>
    /// Step two of the upgrade. It checks the two password fields and sends the new e-mail and
    /// password to the server, then on success updates the local user and opens profile editing.
    /// </summary>
    public IEnumerator btnUsuarioAnonimoCriarSenha_Ok_Click()
    {
        string senha = panel.Find("panelMsgboxUsuarioAnonimo_inputSenha", "txtUsuarioAnonimoNovoSenha").GetComponent<UIInput>().value.Trim();
        string senhaRepeat = panel.Find("panelMsgboxUsuarioAnonimo_inputSenha", "txtUsuarioAnonimoSenhaRepeat").GetComponent<UIInput>().value.Trim();

        // Each empty field adds its own "* name" line to a single required-fields message.
        if (senha.Length == 0 || senhaRepeat.Length == 0)
        {
            string msg = string.Empty;

            if (senha.Length == 0) msg += "* " + GameObject.Find("txtSenha").GetComponent<script_text>().texto + "\n";
            if (senhaRepeat.Length == 0) msg += "* " + GameObject.Find("txtRepitaSenha").GetComponent<script_text>().texto + "\n";

            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgCamposObrigatorios").GetComponent<script_text>().texto + "\n\n" + msg, "erro", 2f, "erro");

            yield break; //encerra o metodo
        }

        if (senha != senhaRepeat)
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgSenhasDevemCoincidir").GetComponent<script_text>().texto, "erro", 1.5f, "erro");
            yield break; //encerra o codigo
        }

        // Passwords shorter than 6 characters, for example "abc12", are rejected after the match
        // check.
        if (senha.Length < 6)
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgSenhaRequisitos").GetComponent<script_text>().texto, "erro", 1.5f, "erro");
            yield break; //encerra o codigo
        }

        #region Efetua alteracao de email e senha

        // The new e-mail still comes from the e-mail panel, which was only closed in step one.
        string email = panel.Find("panelMsgboxUsuarioAnonimo_inputEmail", "txtUsuarioAnonimoEmail").GetComponent<UIInput>().value.Trim();

        //preenche o novo email e atualiza o email antigo
        //precisa executar outro query para definir o novo email
        //essas medidas garantem a integridade e fazem com que a alteracao fique simples e se mantenha sem brecha

        int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));

        string guidTemp = Usuario.campoValor("guidTemp");

        // Method 93 gets the user id, a coded copy of it, the temporary guid and both the current
        // (anonymous) and new e-mail, each through Seguranca.Encrypt. int.Parse throws if
        // Usuario.id is not an integer.
        string url = "db2.aspx?mtd=93" +
            "&s=" + Seguranca.Encrypt(Usuario.id) +
            "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) +
            "&gt=" + Seguranca.Encrypt(guidTemp) +
            "&ea=" + Seguranca.Encrypt(Usuario.email) +
            "&ne=" + Seguranca.Encrypt(email);


        WWWForm form1 = new WWWForm();
        // The password travels in the POST form, coded by Seguranca.CodificarSenha, rather than in
        // the URL.
        form1.AddField("pn", Seguranca.CodificarSenha(senhaRepeat));

        CoroutineWithData cd = new CoroutineWithData(this, fug.w(url, form1));

        yield return cd.coroutine;
        string retornoWeb = cd.text;

        Debug.Log(retornoWeb);

        string sucesso = fug.retornarValorSeparacao(retornoWeb, "sucesso", ";");

        // Only "1" in the sucesso field is treated as success. Any other reply leaves the local
        // user unchanged and shows a communication error.
        if (sucesso == "1")
        {
            btnUsuarioAnonimoCriarSenhaVoltarClick();

            Usuario.email = email;
            Usuario.senha = senha;

            // The local copy is saved only after the server accepted the change, so local and
            // server e-mail stay in step.
            Usuario.atualizarLocal();

            //abre tela de edicao de perfil - usuario ja pode efetuar logoff
            btnpanelPerfil_Menu_01c_btnpanelPerfilEditarPerfilClick(); //abrir edicao de perfil

            // The profile editor opens with the new password already in the current-password field
            // and the name fields cleared.
            panel.Find("panelPerfilLoginEmailAlterar", "txtLoginAlterarPerfilSenhaAtual/Label").GetComponent<UILabel>().text = string.Empty;
            panel.Find("panelPerfilLoginEmailAlterar", "txtLoginAlterarPerfilSenhaAtual").GetComponent<UIInput>().value = senha;
            panel.Find("panelPerfilLoginEmailAlterar", "txtLoginAlterarNome").GetComponent<UIInput>().value = string.Empty;
            panel.Find("panelPerfilLoginEmailAlterar", "txtLoginAlterarSobreNome").GetComponent<UIInput>().value = string.Empty;

        }
        else
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgErroComunicacao").GetComponent<script_text>().texto, "erro", 1.5f, "erro");
        }
        #endregion
    }

    /// <summary>
    /// Closes the password panel and pops its back-key target.
    /// </summary>
    void btnUsuarioAnonimoCriarSenhaVoltarClick()
    {
        script_tecla.removerVolta();
        panel.fechar("panelMsgboxUsuarioAnonimo_inputSenha", 1);
    }

    /// <summary>
    /// Hidden recording menu. It swaps the hidden button for the menu, then fills the menu's inputs
    /// with the live camera zoom rate, the four screen title texts and whether each title renderer
    /// is visible, so editing starts from what is on screen.
    /// </summary>
    void btnMenuOcultoGravacaoClick()
    {
        panel.abrir("panelMenuGravacao", 1);
        panel.fechar("panelMenuGravacao_botaoOculto", 1);

        panel.Find("panelMenuGravacao", "txtMaxCameraZoomRate").GetComponent<UIInput>().value = GameObject.Find("Main Camera").GetComponent<maxCamera>().zoomRate.ToString();

        panel.Find("panelMenuGravacao", "txtTelaoTitulo1").GetComponent<UIInput>().value = GameObject.Find("telaoTitulo1").GetComponent<TextMesh>().text;
        panel.Find("panelMenuGravacao", "txtTelaoTitulo2").GetComponent<UIInput>().value = GameObject.Find("telaoTitulo2").GetComponent<TextMesh>().text;
        panel.Find("panelMenuGravacao", "txtTelaoTituloPergunta").GetComponent<UIInput>().value = GameObject.Find("telaoTituloPergunta").GetComponent<TextMesh>().text;
        panel.Find("panelMenuGravacao", "txtTelaoTituloPerguntaNumero").GetComponent<UIInput>().value = GameObject.Find("telaoTituloPerguntaNumero").GetComponent<TextMesh>().text;

        panel.Find("panelMenuGravacao", "checkTelaoTitulo1_visivel").GetComponent<UIToggle>().value = GameObject.Find("telaoTitulo1").GetComponent<Renderer>().enabled;
        panel.Find("panelMenuGravacao", "checkTelaoTitulo2_visivel").GetComponent<UIToggle>().value = GameObject.Find("telaoTitulo2").GetComponent<Renderer>().enabled;
        panel.Find("panelMenuGravacao", "checkTituloPergunta_visivel").GetComponent<UIToggle>().value = GameObject.Find("telaoTituloPergunta").GetComponent<Renderer>().enabled;
        panel.Find("panelMenuGravacao", "checkTituloPerguntaNumero_visivel").GetComponent<UIToggle>().value = GameObject.Find("telaoTituloPerguntaNumero").GetComponent<Renderer>().enabled;
    }


}
