/*
 * Handles the click actions for category choice, the store, the out-of-energy screen, logout,
 * promo codes, offline retry, exit confirmation and team member removal, as one part of a
 * MonoBehaviour partial class. Most handlers open and close UI panels through the shared panel
 * helper, push or pop entries on script_tecla's back-navigation stack, and read or write shared
 * user state in Usuario (categoriaId, xdoc, parametroPlataforma). Server actions build a db2.aspx
 * query with a method number and encrypted user fields, wait on it through CoroutineWithData over
 * fug.w, and then read named values from the semicolon-separated reply with
 * fug.retornarValorSeparacao. Store buttons call GoogleIAB to buy when the billing status on the
 * _compra object is 1, and otherwise show an error in the message box. The IEnumerator handlers do
 * nothing unless they are run as coroutines.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Xml.Linq;

public partial class script_btnClick : MonoBehaviour {

    /// <summary>
    /// Each of these three wrappers starts btnInicioCategoria with a fixed category id. That id is
    /// stored in Usuario.categoriaId and compared with categoriaId in the user XML to pick the
    /// badge count.
    /// </summary>
    void btnInicioCategoriaMundoClick()
    {
        StartCoroutine(btnInicioCategoria(5));
    }

    void btnInicioCategoriaDesafioBiblicoClick()
    {
        StartCoroutine(btnInicioCategoria(1));
    }

    void btnInicioCategoriaMusicaGospellClick()
    {
        StartCoroutine(btnInicioCategoria(2));
    }

    /// <summary>
    /// Returns from the gospel sub-panel to the main category panel and removes the latest
    /// back-navigation entry, which matches the panel being closed.
    /// </summary>
    void btnInicioCategoriaGospelVoltarlClick()
    {
        panel.fechar("panelInicioCategoriaGospel");
        panel.abrir("panelInicioCategoria");
        script_tecla.removerVolta();
    }

    /// <summary>
    /// Commits the chosen category, reapplies the volume sliders, runs the part that depends on the
    /// app variant, shows the main menu, starts the game-show continuation, and then sets the
    /// pending-challenge badges from the user XML.
    /// </summary>
    IEnumerator btnInicioCategoria(int categoria)
    {
        Usuario.categoriaId = categoria;
        // The volume panel is active only while the two OnSliderChange calls run, which reapply
        // the sliders' current music and effects values. It is switched off again right after.
        panel.retornarPanel("panelVolume").gameObject.SetActive(true);
        panel.Find("panelVolume", "sliderMusica").GetComponent<script_sliderVolume>().OnSliderChange();
        panel.Find("panelVolume", "sliderEfeitos").GetComponent<script_sliderVolume>().OnSliderChange();
        panel.retornarPanel("panelVolume").gameObject.SetActive(false);

        // The two Max_Quiz variants show the wait panel for one second of scaled time. The two
        // Biblia_Legal variants set up the presenter and close the category panel with argument 0
        // instead. Any other variant does neither step.
        if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_GRATIS || Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_PAGO)
        {
            panel.abrir("panelAguarde");
            panel.fechar("panelInicioCategoria");
            yield return new WaitForSeconds(1f);
            panel.fechar("panelAguarde");
        }
        else if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS || Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_PAGO)
        {
            configurarApresentadorAposSelecionarUmaCategoria();
            panel.fechar("panelInicioCategoria", 0);
        }
        // Adds 0.1 to the background sprite's alpha. btnInicioAlterarCategoriaClick subtracts the
        // same 0.1, so the two calls must stay paired or the background alpha drifts each time the
        // category is changed.
        GameObject.Find("panelBgPadrao/bg").GetComponent<UISprite>().color += new Color(0, 0, 0, 0.1f);
        panel.retornarPanel("panelMenuInicial2").gameObject.SetActive(true);

        // The game-show continuation runs as its own coroutine on this component, so this method
        // goes on without waiting for it to finish.
        StartCoroutine(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().Start3_continuacao_parte2());

        // Both badges are cleared first. A category with no matching XML entry, or with a count of
        // 0, therefore ends with no badge shown.
        panel.Find("panelMenuInicialJogar", "db_btnDesafiosClick/bgNotificacao").GetComponent<UISprite>().enabled = false;
        panel.Find("panelMenuInicialJogar", "db_btnDesafiosClick/lblNotificacao").GetComponent<UILabel>().text = string.Empty;

        panel.Find("panelMenuInicial2", "db_btnJogarClick/bgNotificacao").GetComponent<UISprite>().enabled = false;
        panel.Find("panelMenuInicial2", "db_btnJogarClick/lblNotificacao").GetComponent<UILabel>().text = string.Empty;

        // Scans every child of the user XML root. Each quantidadeDesafioNaoDisputado element whose
        // categoriaId matches turns on both badges with its quantidade; if several match, the last
        // positive one sets the text. Example: category 2 and an element with categoriaId "2" and
        // quantidade "3" show "3" on both buttons. int.Parse throws on a non-numeric quantidade,
        // which ends the coroutine after the menu is already visible.
        foreach (XElement childNode in Usuario.xdoc.Root.Elements())
        {
            if (childNode.Name == "quantidadeDesafioNaoDisputado" && childNode.Element("categoriaId").Value == categoria.ToString())
            {
                int quantidade = int.Parse(childNode.Element("quantidade").Value);
                if (quantidade > 0)
                {
                    panel.Find("panelMenuInicialJogar", "db_btnDesafiosClick/bgNotificacao").GetComponent<UISprite>().enabled = true;
                    panel.Find("panelMenuInicialJogar", "db_btnDesafiosClick/lblNotificacao").GetComponent<UILabel>().text = quantidade.ToString();

                    panel.Find("panelMenuInicial2", "db_btnJogarClick/bgNotificacao").GetComponent<UISprite>().enabled = true;
                    panel.Find("panelMenuInicial2", "db_btnJogarClick/lblNotificacao").GetComponent<UILabel>().text = quantidade.ToString();

                }
            }
        }
    }

    /// <summary>
    /// Fades trilhaSonora to volume 0 over 2 seconds, ignoring time scale. It undoes the 0.1 alpha
    /// added on category choice, reopens the category panel, closes the main menu and turns off the
    /// game-show scenery camera.
    /// </summary>
    void btnInicioAlterarCategoriaClick()
    {
        iTween.AudioTo(GameObject.Find("trilhaSonora"), iTween.Hash("volume", 0, "ignoretimescale", true, "time", 2));
        panel.Find("panelBgPadrao", "bg").GetComponent<UISprite>().color -= new Color(0, 0, 0, 0.1f);
        StartCoroutine(abrirPanelCategoria(true));
        panel.fechar("panelMenuInicial2", 4);
        GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().camera3_cenario.GetComponent<Camera>().enabled = false;
    }

    /// <summary>
    /// Leaves the profile: closes the profile and background panels, pops the back entry, shows the
    /// user's profile icon on the main menu button again and restarts the opening music.
    /// </summary>
    void btnpanelPerfilVoltarClick()
    {
        panel.fechar("panelPerfil");
        panel.fechar("panelBgPadrao", 4);
        script_tecla.removerVolta();
        panel.Find("panelMenuInicial2", "db_btnPerfilClick/icone_profile_usuario").GetComponent<UITexture>().enabled = true;
        GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().musicaAbertura();
    }

    /// <summary>
    /// Logout sequence. An origin id of "1" also logs out through the Android Facebook plugin.
    /// Local user data, the category and the game-show player are cleared before the transition
    /// panel opens, and the scene reload comes last.
    /// </summary>
    IEnumerator btnpanelPerfil_Menu_05_DesconectarClick_continuacao()
    {
        if (Usuario.usuarioOrigemId == "1")
        {
            FacebookAndroid.logout();
        }

        Usuario.categoriaId = 0;
        Usuario.removerLocal();
        GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().desconectarJogador();
        panel.abrir("panelTransicao", 4, 2, false);
        panel.fechar("panelPerfil");
        // WaitForSeconds counts scaled time, so multiplying by Time.timeScale turns this into
        // about the panel's close time in real seconds. Example: a close time of 1 and a timeScale
        // of 0.5 give a scaled wait of 0.5, which lasts 1 real second. A timeScale of 0 makes both
        // waits never end.
        yield return new WaitForSeconds(panel.tempoPadraoFechar() * Time.timeScale);
        yield return new WaitForSeconds(0.1f);
        // The saved keys are deleted just before LoadLevel, so the reloaded scene starts without
        // them.
        PlayerPrefs.DeleteKey("dados");
        PlayerPrefs.DeleteKey("tituloEnergia");
        PlayerPrefs.DeleteKey("tituloEnergia");
        Application.LoadLevel("desafioBiblico_mobile");
    }

    /// <summary>
    /// Builds the out-of-energy panel. It tints the background with the current category's menu
    /// color at 0.9 alpha, which needs an object at categoriaTemplate/&lt;categoriaId&gt;. It hides
    /// all four offer items, then shows at most the free-options item plus one offer.
    /// </summary>
    void abrirPanelEnergiaEsgotada()
    {
        Color corLogo = GameObject.Find("categoriaTemplate/" + Usuario.categoriaId).GetComponent<script_categoriaTemplate>().corMenu;
        corLogo.a = 0.9f;

        panel.Find("panelEnergiaEsgotada", "bg").GetComponent<UISprite>().color = corLogo;

        panel.fechar("panelMenuInicialJogar");
        panel.abrir("panelEnergiaEsgotada");

        script_tecla.adicionarVolta(GameObject.Find("db_EnergiaEsgotada_VoltarClick").transform);

        panel.Find("panelEnergiaEsgotada", "itemRef_anuncio").GetComponent<script_itemReferencia>().item.gameObject.SetActive(false);
        panel.Find("panelEnergiaEsgotada", "itemRef_classificar").GetComponent<script_itemReferencia>().item.gameObject.SetActive(false);
        panel.Find("panelEnergiaEsgotada", "itemRef_partidaAmigo").GetComponent<script_itemReferencia>().item.gameObject.SetActive(false);
        panel.Find("panelEnergiaEsgotada", "itemRef_opGratis").GetComponent<script_itemReferencia>().item.gameObject.SetActive(false);

        string permitirOpcoesRecarga = "1";
        string permitirRecargaVideoAd = "1";
        string permitirRecargaAvaliarApp = "1";
        string permitirRecargaPartidaAmigo = "1";

        // Without parametroPlataforma, all four permissions stay "1". When it is present, each of
        // the four child elements must exist, or Element(...).Value throws.
        XElement xpp = Usuario.parametroPlataforma;
        if (xpp != null)
        {
            permitirOpcoesRecarga = xpp.Element("permitirOpcoesRecarga").Value;
            permitirRecargaVideoAd = xpp.Element("permitirRecargaVideoAd").Value;
            permitirRecargaPartidaAmigo = xpp.Element("permitirRecargaPartidaAmigo").Value;
            permitirRecargaAvaliarApp = xpp.Element("permitirRecargaAvaliarApp").Value;
        }


        string provedorVideoAdDisponivel = GameObject.Find("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda>().provedorVideoAdDisponivel();
        string provedorInterstitialDisponivel = GameObject.Find("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda>().provedorInterstitialDisponivel();
        // With neither a video nor an interstitial provider available, the video recharge is
        // turned off no matter what the platform flag says.
        if (provedorVideoAdDisponivel == string.Empty && provedorInterstitialDisponivel == string.Empty) permitirRecargaVideoAd = "0";

        // If all four permissions are "0", only the wait button is set up. Otherwise one offer is
        // chosen by priority: rating (if allowed and avaliacaoAppFornecedorId is "0"), then ad,
        // then friend match. Example: only permitirOpcoesRecarga is "1"; no offer qualifies, so
        // the last else brings back the wait-button result and hides the free-options item again.
        if (permitirOpcoesRecarga == "0" && permitirRecargaVideoAd == "0" && permitirRecargaAvaliarApp == "0" && permitirRecargaPartidaAmigo == "0")
        {
            fug.ativarDesativarBotao(GameObject.Find("db_btnEnergiaEsgotada_Aguarde"), true, true);
        }
        else
        {
            fug.ativarDesativarBotao(GameObject.Find("db_btnEnergiaEsgotada_Aguarde"), false, false);

            panel.Find("panelEnergiaEsgotada", "itemRef_opGratis").GetComponent<script_itemReferencia>().item.gameObject.SetActive(true);

            if (permitirRecargaAvaliarApp == "1" && Usuario.campoValor("avaliacaoAppFornecedorId") == "0")
            {
                panel.Find("panelEnergiaEsgotada", "itemRef_classificar").GetComponent<script_itemReferencia>().item.gameObject.SetActive(true);
            }
            else if (permitirRecargaVideoAd == "1")
            {
                Transform item = panel.Find("panelEnergiaEsgotada", "itemRef_anuncio").GetComponent<script_itemReferencia>().item;
                item.gameObject.SetActive(true);
                // A video provider shows the video icon and the full-video label. With only an
                // interstitial available, the other label is shown instead.
                if (provedorVideoAdDisponivel != string.Empty)
                {
                    item.Find("iconeVideo").GetComponent<UISprite>().enabled = true;
                    item.Find("lblAssistaUmVideoInteiro").GetComponent<UILabel>().enabled = true;
                    item.Find("lblVejaUmAnuncio").GetComponent<UILabel>().enabled = false;
                }
                else
                {
                    item.Find("iconeVideo").GetComponent<UISprite>().enabled = false;
                    item.Find("lblAssistaUmVideoInteiro").GetComponent<UILabel>().enabled = false;
                    item.Find("lblVejaUmAnuncio").GetComponent<UILabel>().enabled = true;
                }
            }
            else if (permitirRecargaPartidaAmigo == "1")
            {
                panel.Find("panelEnergiaEsgotada", "itemRef_partidaAmigo").GetComponent<script_itemReferencia>().item.gameObject.SetActive(true);
            }
            else
            {
                fug.ativarDesativarBotao(GameObject.Find("db_btnEnergiaEsgotada_Aguarde"), true, true);
                panel.Find("panelEnergiaEsgotada", "itemRef_opGratis").GetComponent<script_itemReferencia>().item.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Rating reward flow. The panels are switched and reloadEnergy(false) is called before the
    /// server request with method 24. Both reply branches end on the main menu.
    /// </summary>
    IEnumerator db_btnEnergiaEsgotada_ClassificarClick()
    {
        panel.abrir("panelAguarde");
        panel.abrir("panelBgPadrao", 4);
        panel.fechar("panelEnergiaEsgotada");
        panel.fechar("panelMenuInicialJogar");
        GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().reloadEnergy(false);

        int fornecedorId = 0;
        fornecedorId = 2;

        string url = fug.retornarUrlComunicacaoExterna();
        // Usuario.id goes through int.Parse here, so a non-numeric id throws before any request is
        // sent.
        int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
        string guidTemp = Usuario.campoValor("guidTemp");
        url = url + "db2.aspx?mtd=24" +
                    "&f=" + fornecedorId.ToString() +
                    "&s=" + Seguranca.Encrypt(Usuario.id) +
                    "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) +
                    "&gt=" + Seguranca.Encrypt(guidTemp);


        // Yielding the wrapper's coroutine suspends this method until the request ends. Only after
        // that is cd.text read.
        CoroutineWithData cd = new CoroutineWithData(this, fug.w(url, null));
        yield return cd.coroutine;
        string retornoWeb = cd.text;
        string avaliacaoOk = fug.retornarValorSeparacao(retornoWeb, "avaliacaoOk", ";");

        // Only a reply field avaliacaoOk of "1" opens the returned store URL. Any other reply,
        // including a failed request, just returns to the menu.
        if (avaliacaoOk == "1")
        {
            url = fug.retornarValorSeparacao(retornoWeb, "url", ";");
            Debug.Log(url);
            // The URL comes back escaped inside the reply and is unescaped before OpenURL. The two
            // logs show both forms.
            url = WWW.UnEscapeURL(url);
            Debug.Log(url);
            Application.OpenURL(url);

            XElement xn = Usuario.parametroPlataforma;
            // Turns off the rating offer in the in-memory platform parameters, so the next
            // out-of-energy panel skips it. This line throws if parametroPlataforma is null.
            xn.Element("permitirRecargaAvaliarApp").Value = "0";

            yield return new WaitForSeconds(0.5f);

            panel.fechar("panelAguarde");
            panel.fechar("panelBgPadrao", 4);
            
            panel.abrir("panelMenuInicial2");
        }
        else
        {
            panel.fechar("panelAguarde");
            panel.fechar("panelBgPadrao", 4);
            panel.abrir("panelMenuInicial2");
        }
    }

    /// <summary>
    /// Returns script text built from a literal in which every § character is replaced by a double
    /// quote.
    /// </summary>
    string codigoCompraFacebook()
    {
        return "eval(function(p,a,c,k,e,d){e=function(c){return(c<a?'':e(parseInt(c/a)))+((c=c%a)>35?String.fromCharCode(c+29):c.toString(36))};if(!''.replace(/^/,String)){while(c--){d[e(c)]=k[c]||e(c)}k=[function(e){return d[e]}];e=function(){return'\\\\w+'};c=1};while(c--){if(k[c]){p=p.replace(new RegExp('\\\\b'+e(c)+'\\\\b','g'),k[c])}}return p}('6 M(3,j){J();5 a=\\'K://I.H.L.F/C/D/G/E/\\'+j+\\'/\\'+3+\\'.S\\';5 r=V;9(3==§W§){k.l({m:\\'o\\',g:\\'U\\',c:a},6(0){e();9(0.4==§N§){5 2=\\'3=\\'+3+\\';i=\\'+0.i+\\';4=\\'+0.4;2=v.q(2);h(\\'s\\').p.x=\\'z\\';u.n().f(\\'d\\',\\'b\\',2)}})}O{5 8=P();k.l({m:§o§,g:§Q§,7:1,A:8,c:a},6(0){e();9(0.4==§R§||0.4==§T§){5 2=\\'3=\\'+3+\\';y=\\'+0.y+\\';A=\\'+8+\\';B=\\'+0.B+\\';w=\\'+0.w+\\';7=\\'+0.7+\\';4=\\'+0.4+\\';t=\\'+0.t;2=v.q(2);h(\\'s\\').p.x=\\'z\\';u.n().f(\\'d\\',\\'b\\',2)}})}}',59,59,'response||parametros|produto|status|var|function|quantity|requestId|if|urlProduto|fbcb|product|_compra|apresentarInterfaceUnity|SendMessage|action|did|subscription_id|idioma|FB|ui|method|getUnity|pay|style|Encrypt||unityPlayer|signed_request||Seguranca|currency|visibility|payment_id|visible|request_id|amount|belvomex_com|ixtetro|opengraph|com|facebook|win|secure15|ocultarInterfaceUnity|https|hostgator|comprarAcesso|active|else|newGuid|purchaseitem|completed|html|initiated|create_subscription|null|sub1'.split('|'),0,{}));".Replace("§", "\"");
    }

    /// <summary>
    /// Monthly subscription purchase: it needs billing status 1 and subscription support, and it
    /// buys the product prefix plus ".unlimitedsub". On failure the billing error text, if any,
    /// comes first. Then, if subscriptions are supported (so billing status was not 1), the generic
    /// store-unavailable text is shown. Otherwise a fixed English message is shown.
    /// </summary>
    void db_btnLoja_assinaturaMensalClick()
    {
        bool continuar = true;
        continuar = false;
        if (GameObject.Find("_compra").GetComponent<script_compra>().billingSupported_status == 1 && GoogleIAB.areSubscriptionsSupported())
        {
            GoogleIAB.purchaseProduct(fug.prefixoProdutoIdCompra() + ".unlimitedsub");
        }
        else if (GameObject.Find("_compra").GetComponent<script_compra>().billingNotSupportedEventError.Length > 0)
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("_compra").GetComponent<script_compra>().billingNotSupportedEventError, "erro");
        }
        else if (GoogleIAB.areSubscriptionsSupported())
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgLojaIndisponivel").GetComponent<script_text>().texto, "erro");
        }
        else
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox("Subscription not supported", "erro");
        }

        if (continuar == true)
        {
            panel.fechar("panelLoja");
            panel.abrir("panelAguarde");
        }
    }

    /// <summary>
    /// Same pattern as the subscription button for product suffix ".prod1", but with no
    /// subscription-support check.
    /// </summary>
    void db_btnLoja_30diasClick()
    {
        bool continuar = true;
        continuar = false;
        if (GameObject.Find("_compra").GetComponent<script_compra>().billingSupported_status == 1)
        {
            GoogleIAB.purchaseProduct(fug.prefixoProdutoIdCompra() + ".prod1");
        }
        else if (GameObject.Find("_compra").GetComponent<script_compra>().billingNotSupportedEventError.Length > 0)
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("_compra").GetComponent<script_compra>().billingNotSupportedEventError, "erro");
        }
        else
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgLojaIndisponivel").GetComponent<script_text>().texto, "erro");
        }

        if (continuar == true)
        {
            panel.fechar("panelLoja");
            panel.abrir("panelAguarde");
        }
    }

    /// <summary>
    /// Same pattern for product suffix ".prod2".
    /// </summary>
    void db_btnLoja_1anoClick()
    {
        bool continuar = true;
        continuar = false;
        if (GameObject.Find("_compra").GetComponent<script_compra>().billingSupported_status == 1)
        {
            GoogleIAB.purchaseProduct(fug.prefixoProdutoIdCompra() + ".prod2");
        }
        else if (GameObject.Find("_compra").GetComponent<script_compra>().billingNotSupportedEventError.Length > 0)
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("_compra").GetComponent<script_compra>().billingNotSupportedEventError, "erro");
        }
        else
        {
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgLojaIndisponivel").GetComponent<script_text>().texto, "erro");
        }

        if (continuar == true)
        {
            panel.fechar("panelLoja");
            panel.abrir("panelAguarde");
        }
    }

    /// <summary>
    /// Opens the manage-subscription page that matches the order origin stored in the user XML. Any
    /// origin other than "2", "3" or "4" does nothing. The acessoIlimitado element must exist, or
    /// this line throws.
    /// </summary>
    void db_btnAcessoIlimitadoAssinatura_GerenciarClick()
    {
        string assinantePedidoOrigemId = Usuario.xdoc.Root.Element("acessoIlimitado").Element("assinantePedidoOrigemId").Value;
        if (assinantePedidoOrigemId == "4")
        {
            //apple
            Application.OpenURL("https://buy.itunes.apple.com/WebObjects/MZFinance.woa/wa/manageSubscriptions");
        }
        else if (assinantePedidoOrigemId == "3")
        {
            //google
            Application.OpenURL("https://wallet.google.com/manage/w/1/#subscriptions:");
        }
        else if (assinantePedidoOrigemId == "2")
        {
            //facebook
            Application.OpenURL("https://secure.facebook.com/settings?tab=payments&section=subscriptions&view");
        }
    }

    /// <summary>
    /// Goes back from the promo-code panel to the profile's received-messages view and pops the
    /// back entry.
    /// </summary>
    void db_btnAcessoIlimitadoPromocode_VoltarClick()
    {
        panel.abrir("panelPerfil");
        btnpanelPerfilMensagensRecebidasClick();
        panel.fechar("panelAcessoIlimitadoPromocode");
        script_tecla.removerVolta();
    }

    /// <summary>
    /// Redeems a promo code with method 27. An empty code after trimming ends the coroutine with no
    /// request and no message.
    /// </summary>
    IEnumerator db_btnAcessoIlimitadoPromocode_OkClick()
    {
        string code = GameObject.Find("txtAcessoIlimitadoPromocode/Label").GetComponent<UILabel>().text.Trim();
        if (code.Length == 0) yield break;
        string url = fug.retornarUrlComunicacaoExterna();
        int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));

        url = url + "db2.aspx?mtd=27" +
                    "&s=" + Seguranca.Encrypt(Usuario.id) +
                    "&c=" + Seguranca.Encrypt(code) +
                    "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString());

        CoroutineWithData cd = new CoroutineWithData(this, fug.w(url, null));
        yield return cd.coroutine;
        string retornoWeb = cd.text;
        Debug.Log(retornoWeb);
        string transacaoOk = fug.retornarValorSeparacao(retornoWeb, "transacaoOk", ";");
        if (transacaoOk == "1")
        {
            string quantidadeDias = fug.retornarValorSeparacao(retornoWeb, "quantidadeDias", ";");
            string promoCodeRemoverInterstitial = fug.retornarValorSeparacao(retornoWeb, "promoCodeRemoverInterstitial", ";");

            // quantidadeDias goes through int.Parse and is added to the local current time to give
            // the end of unlimited access.
            DateTime dt = DateTime.Now.AddDays(int.Parse(quantidadeDias));
            Debug.Log(quantidadeDias);
            Debug.Log(dt);

            GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().efeito("efeitoArcaneExplosionGreen", GameObject.Find("tituloEnergia").transform, "NGUI");
            GameObject.Find("tituloEnergia").GetComponent<UILabel>().enabled = false;
            GameObject.Find("tituloTempoEnergia").GetComponent<UILabel>().enabled = false;
            GameObject.Find("logoEnergia").GetComponent<UISprite>().enabled = false;
            GameObject.Find("tituloEnergiaIlimitada").GetComponent<UILabel>().enabled = true;
            iTween.PunchScale(GameObject.Find("tituloEnergiaIlimitada"), iTween.Hash("amount", new Vector3(1f, 1f, 1f), "time", 1));
            GameObject.Find("energyReload").GetComponent<AudioSource>().Play();

            // panel.Find results are tested through Unity's object-to-bool conversion, so these
            // menu labels are updated only when those children exist.
            if (panel.Find("panelMenuInicial2", "lblEnergiaIlimitada"))
            {
                panel.Find("panelMenuInicial2", "lblEnergiaIlimitada").GetComponent<UILabel>().text = GameObject.Find("txtEnergiaIlimitada").GetComponent<script_text>().texto;
            }

            if (panel.Find("panelMenuInicial2", "db_btnLojaMenuClick"))
            {
                panel.Find("panelMenuInicial2", "db_btnLojaMenuClick/iconeEnergia").GetComponent<UISprite>().enabled = true;
                panel.Find("panelMenuInicial2", "db_btnLojaMenuClick/iconeEnergiaOk").GetComponent<UISprite>().enabled = true;
            }

            // The end date is written as year/month/day with no zero padding; for example, month 3
            // and day 7 end in "/3/7". All four fields change only the in-memory user document.
            Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitadoDataLimite").Value = dt.Year.ToString() + "/" + dt.Month.ToString() + "/" + dt.Day.ToString();
            Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitado").Value = "1";
            Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitadoPromoCode").Value = "1";
            Usuario.xdoc.Root.Element("acessoIlimitado").Element("promoCodeRemoverInterstitial").Value = promoCodeRemoverInterstitial;

            panel.fechar("panelBgPadrao", 4);
            panel.fechar("panelPerfil");
            panel.fechar("panelAcessoIlimitadoPromocode");
            panel.abrir("panelMenuInicial2");
            GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().musicaAbertura();
        }
        else
        {
            // Any reply whose transacaoOk is not "1", including a failed request, shows the
            // invalid-code message.
            panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgPromoCodeInvalido").GetComponent<script_text>().texto, "erro");
        }

    }

    void db_btnLoja_RestaurarComprasClick()
    {
        
    }



    /// <summary>
    /// Offline retry. When _gerenciadorPanels exists, the shared panel helper closes the offline
    /// panel. Otherwise the offline and wait panels are closed through their own script_panel.
    /// After 0.5 scaled seconds the current scene reloads.
    /// </summary>
    IEnumerator db_btnPanelOfflineRetryClick()
    {
        if (GameObject.Find("_gerenciadorPanels"))
        {
            panel.fechar("panelMsgOffline", 4);
            panel.abrir("panelAguarde");
        }
        else
        {
            GameObject.Find("panelMsgOffline").GetComponent<script_panel>().fechar();
            GameObject.Find("panelAguarde").GetComponent<script_panel>().fechar();
        }
        yield return new WaitForSeconds(0.5f);

        Application.LoadLevel(Application.loadedLevelName);
    }

    void panelMsgboxSaida_btnSimClick()
    {
        Application.Quit();
    }

    /// <summary>
    /// Cancels the exit prompt. It sets Time.timeScale back to 1 so scaled waits and animations run
    /// again, pops the back entry, closes the prompt and sets the NGUI camera depth to 2.
    /// </summary>
    public void panelMsgboxSaida_btnNaoClick()
    {
        Time.timeScale = 1;
        script_tecla.removerVolta();
        panel.fechar("panelMsgboxSaida", 4);
        GameObject.Find("NGUI/Camera").GetComponent<Camera>().depth = 2;
    }

    /// <summary>
    /// Prepares the remove-member confirmation. The clicked row (this button's parent) and its text
    /// are stored on the Yes button for the confirm handler. The dialog icon gets a new
    /// Unlit/Transparent Colored material whose texture comes from the row icon's material, or from
    /// its mainTexture when that gives none. The No button becomes the back target.
    /// </summary>
    void db_btnEquipeIntegranteExcluirClick()
    {
        panel.Find("panelMsgExclusao", "db_btnEquipeExcluirMembroSimClick").GetComponent<script_itemReferencia>().item = this.transform.parent;
        panel.Find("panelMsgExclusao", "db_btnEquipeExcluirMembroSimClick").GetComponent<script_text>().texto = this.GetComponent<script_text>().texto;
        panel.Find("panelMsgExclusao", "panelExclusaoImagemIconePessoa").GetComponent<UITexture>().material = new Material(Shader.Find("Unlit/Transparent Colored"));

        Texture temp = null;
        if (this.transform.parent.Find("iconeAbrirPerfilClick").GetComponent<UITexture>().material != null)
        {
            temp = this.transform.parent.Find("iconeAbrirPerfilClick").GetComponent<UITexture>().material.mainTexture;
        }
        if (temp == null) temp = this.transform.parent.Find("iconeAbrirPerfilClick").GetComponent<UITexture>().mainTexture;
        panel.Find("panelMsgExclusao", "panelExclusaoImagemIconePessoa").GetComponent<UITexture>().material.mainTexture = temp;
        script_tecla.adicionarVolta(panel.Find("panelMsgExclusao", "db_btnEquipeExcluirMembroNaoClick"));
        panel.abrir("panelMsgExclusao", 4);
    }

    /// <summary>
    /// Switches the team view to the members table and hides the invite table. The invite button is
    /// enabled only when the back button's local x position is greater than 0.
    /// </summary>
    void db_btnEquipeAtual_PanelMembrosClick()
    {
        fug.ativarDesativarPanel(GameObject.Find("tblEquipeIntegrantes"), true, true);
        fug.ativarDesativarBotao(GameObject.Find("db_btnEquipeAtual_PanelMembrosClick"), false, false);
        fug.ativarDesativarPanel(GameObject.Find("tblEquipeAtualConvideSeusAmigos"), false, true);
        if (GameObject.Find("db_btnEquipeAtual_VoltarClick").transform.localPosition.x > 0)
        {
            fug.ativarDesativarBotao(GameObject.Find("db_btnEquipeAtual_PanelConvidarClick"), true, true);
        }
        else
        {
            fug.ativarDesativarBotao(GameObject.Find("db_btnEquipeAtual_PanelConvidarClick"), false, false);
        }
    }
}
