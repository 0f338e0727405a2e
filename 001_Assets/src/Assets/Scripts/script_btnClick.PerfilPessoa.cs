/*
 * Handles the button clicks of the profile area of a Unity interface built with NGUI widgets. It
 * opens and closes panels through `panel`, switches the two message tabs, and saves the
 * graphics-effects setting in PlayerPrefs. The largest path starts in abrirPerfilAmigoClick or
 * another caller of abrirPerfilPessoaClick_coroutine. That coroutine shows a waiting section, may
 * query the Facebook Graph API, requests the profile XML from the server, decrypts it, and copies
 * its fields into hidden script_text holders on panelPerfilOnline. If the server returns a
 * different user id, the matching friend is also updated in Usuario.xdoc and in the
 * panelPerfilAmigos list.
 */
using UnityEngine;
using System;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public partial class script_btnClick : MonoBehaviour {

    /// <summary>
    /// Coroutine that waits 0.15 seconds and then writes Usuario.first_name and Usuario.last_name
    /// into the edit-name inputs; the loop runs its body once (i = 0 only), and the print calls log
    /// the input value against its label text between each step.
    /// </summary>
    IEnumerator btnpanelPerfil_Menu_01c_btnpanelPerfilEditarPerfilClick_FIX() {
        for (int i = 0; i <= 0; i++) {
            yield return new WaitForSeconds(0.15f);
            print("1 - " + GameObject.Find("txtLoginAlterarNome").GetComponent<UIInput>().value + " - " + GameObject.Find("txtLoginAlterarNome/Label").GetComponent<UILabel>().text);

            // Setting UIInput.value does not by itself show up in the label checked by the prints;
            // the UpdateLabel call at the end of the body refreshes it.
            GameObject.Find("txtLoginAlterarNome").GetComponent<UIInput>().value = Usuario.first_name;

            print("2 - " + GameObject.Find("txtLoginAlterarNome").GetComponent<UIInput>().value + " - " + GameObject.Find("txtLoginAlterarNome/Label").GetComponent<UILabel>().text);

            print("3 - " + GameObject.Find("txtLoginAlterarNome").GetComponent<UIInput>().value + " - " + GameObject.Find("txtLoginAlterarNome/Label").GetComponent<UILabel>().text);

            GameObject.Find("txtLoginAlterarSobreNome").GetComponent<UIInput>().value = Usuario.last_name;

            print("4 - " + GameObject.Find("txtLoginAlterarNome").GetComponent<UIInput>().value + " - " + GameObject.Find("txtLoginAlterarNome/Label").GetComponent<UILabel>().text);

            GameObject.Find("txtLoginAlterarSobreNome/Label").GetComponent<UILabel>().text = Usuario.last_name;

            print("5 - " + GameObject.Find("txtLoginAlterarNome").GetComponent<UIInput>().value + " - " + GameObject.Find("txtLoginAlterarNome/Label").GetComponent<UILabel>().text);

            GameObject.Find("txtLoginAlterarNome").GetComponent<UIInput>().UpdateLabel();
        }
    }

    void btnPanelLoginEmailAlterar_alterarSenhaClick() {
        // Swaps the email panel for the change-password panel, then empties all three password
        // inputs so earlier text does not persist when the panel is shown again.
        panel.abrir("panelPerfilLoginEmailAlterarSenha");
        panel.fechar("panelPerfilLoginEmailAlterar");

        GameObject.Find("txtLoginAlterarSenha_SenhaAtual").GetComponent<UIInput>().value = string.Empty;
        GameObject.Find("txtLoginAlterarSenha_SenhaNova").GetComponent<UIInput>().value = string.Empty;
        GameObject.Find("txtLoginAlterarSenha_SenhaNovaRepeat").GetComponent<UIInput>().value = string.Empty;

    }

    void btnpanelPerfil_Menu_03_PromoCodeClick() {
        panel.abrir("panelAcessoIlimitadoPromocode");
        panel.fechar("panelPerfil");
    }

    void btnpanelPerfil_Menu_04_ConfiguracoesClick() {
        panel.abrir("panelConfiguracoes");
        panel.fechar("panelPerfil");
        // Only the stored string "0" means effects are off; a missing key (read as empty by the
        // default) or any other value checks the "on" toggle, so a first run shows effects
        // enabled.
        if (PlayerPrefs.GetString("conf_efeitosEspeciais", string.Empty) == "0") {
            GameObject.Find("checkPanelConfiguracoesGraficoEfeitoLigadoClick").GetComponent<UIToggle>().value = false;
            GameObject.Find("checkPanelConfiguracoesGraficoEfeitoDesligadoClick").GetComponent<UIToggle>().value = true;
        } else {
            GameObject.Find("checkPanelConfiguracoesGraficoEfeitoLigadoClick").GetComponent<UIToggle>().value = true;
            GameObject.Find("checkPanelConfiguracoesGraficoEfeitoDesligadoClick").GetComponent<UIToggle>().value = false;
        }
    }

    void btnpanelPerfil_Menu_05_DesconectarClick() {
        // The disconnect work runs in a coroutine so that it can yield; this handler only starts
        // it.
        StartCoroutine(btnpanelPerfil_Menu_05_DesconectarClick_continuacao());
    }

    void btnPanelConfiguracoesVoltarClick() {
        // panelPerfil is opened before the call below because that method returns early when
        // GameObject.Find cannot locate its button, and Find returns only active objects.
        panel.abrir("panelPerfil");
        btnpanelPerfilMensagensRecebidasClick();
        panel.fechar("panelConfiguracoes");
        // Counterpart of script_tecla.adicionarVolta, which abrirPerfilPessoaClick_coroutine calls
        // with the profile panel's back button.
        script_tecla.removerVolta();
    }

    void btnPanelConfiguracoesAlterarClick() {
        //===============
        // GRAFICO
        //===============
        if (GameObject.Find("checkPanelConfiguracoesGraficoEfeitoDesligadoClick").GetComponent<UIToggle>().value == true) {
            PlayerPrefs.SetString("conf_efeitosEspeciais", "0");
        } else {
            PlayerPrefs.SetString("conf_efeitosEspeciais", "1");
        }

        btnPanelConfiguracoesVoltarClick();

        // int.Parse throws FormatException if Usuario.id is not an integer; the parsed id is
        // passed through fug.codificarId and sent as the second encrypted parameter next to the
        // plain id.
        int idCod = fug.codificarId(int.Parse(Usuario.id));
        string urlDB = fug.retornarUrlComunicacaoExterna();

        urlDB += "db2.aspx?mtd=76";
        urlDB += "&s=" + Seguranca.Encrypt(Usuario.id);
        urlDB += "&s2=" + Seguranca.Encrypt(idCod.ToString());

        // Unlike the profile request, guidTemp is appended here without Seguranca.Encrypt, while
        // the interagirComDesconhecidos field is encrypted.
        urlDB += "&g=" + Usuario.campoValor("guidTemp");
        urlDB += "&id=" + Seguranca.Encrypt(Usuario.campoValor("interagirComDesconhecidos"));

        // The request object is created, but its result is not awaited or read; the method returns
        // right after.
        CoroutineWithData cd = new CoroutineWithData(this, fug.w(urlDB, null));
    }


    void btnVazioClick() {
        script_tecla.removerVolta();
    }

    void btnBloqueioTelaRemoverClick() {
        // Closes the screen-blocking panel with the same second argument, 4, that
        // abrirPerfilPessoaClick_coroutine passes when opening panelPerfilOnline.
        panel.fechar("panelBloqueioTela", 4);
    }

    // NOVA MENSAGEM
    void btnpanelPerfilEnviarMensagemClick() {
        // Each tab disables its own collider and enables the other one, so the active tab cannot
        // be clicked again while the inactive one stays clickable.
        GameObject.Find("btnpanelPerfilMensagensRecebidasClick").GetComponent<Collider>().enabled = true;
        GameObject.Find("btnpanelPerfilEnviarMensagemClick").GetComponent<Collider>().enabled = false;

        // 90 153 242
        Color corClicado = new Color((float)90 / 255, (float)153 / 255, (float)242 / 255);
        Color corClicadoBg = Color.white;
        Color corNaoClicado = Color.white;
        Color corNaoClicadoBg = new Color((float)0 / 255, (float)0 / 255, (float)0 / 255, (float)30 / 255);


        // The refresh icon is shown only on the conversations tab;
        // btnpanelPerfilMensagensRecebidasClick re-enables it.
        panel.Find("panelPerfil", "btnpanelPerfilMensagensRecebidasClick/iconeRefresh").GetComponent<UISprite>().enabled = false;

        GameObject.Find("btnpanelPerfilEnviarMensagemClick/lblEnviarMensagem").GetComponent<UILabel>().color = corClicado;
        GameObject.Find("btnpanelPerfilEnviarMensagemClick/bg").GetComponent<UISprite>().color = corClicadoBg;
        GameObject.Find("btnpanelPerfilMensagensRecebidasClick/lblConversas").GetComponent<UILabel>().color = corNaoClicado;
        GameObject.Find("btnpanelPerfilMensagensRecebidasClick/bg").GetComponent<UISprite>().color = corNaoClicadoBg;

        // Shows the send-message panel and hides the conversation list; the third argument is true
        // in both calls.
        fug.ativarDesativarPanel(GameObject.Find("mensagemPerfil/panelEnviarMensagem"), true, true);
        fug.ativarDesativarPanel(GameObject.Find("mensagemPerfil/panelConversas"), false, true);

        // Enables dragging of the send-message area and shows panelEnviarMensagemControles, which
        // the conversations tab hides again.
        GameObject.Find("itemDragPanelEnviarMensagem").GetComponent<Collider>().enabled = true;
        fug.ativarDesativarPanel(GameObject.Find("panelEnviarMensagemControles"), true, true);

        // Refreshes the images in the send-message scroll view now that its panel is active.
        GameObject.Find("mensagemPerfil/panelEnviarMensagem").GetComponent<script_gerenciadorScrollView>().atualizarImagens();
    }



    public void btnpanelPerfilMensagensRecebidasClick() {
        // Returns early when the button cannot be found, for example while panelPerfil is not
        // active, so the lookups below do not fail on a null object.
        if (!GameObject.Find("btnpanelPerfilMensagensRecebidasClick")) {
            return;
        }
        GameObject.Find("btnpanelPerfilEnviarMensagemClick").GetComponent<Collider>().enabled = true;

        //===============================
        //    COR DO BOTAO CLICADO
        //==============================
        // 90 153 242
        Color corClicado = new Color((float)90 / 255, (float)153 / 255, (float)242 / 255);
        Color corClicadoBg = Color.white;
        Color corNaoClicado = Color.white;
        Color corNaoClicadoBg = new Color((float)0 / 255, (float)0 / 255, (float)0 / 255, (float)30 / 255);



        // CONVERSAS RECEBIDAS
        if (GameObject.Find("btnpanelPerfilEnviarMensagemClick/lblEnviarMensagem").GetComponent<UILabel>().color == corNaoClicado) {
            StartCoroutine(recarregarUltimasConversas());
        }

        panel.Find("panelPerfil", "btnpanelPerfilMensagensRecebidasClick/iconeRefresh").GetComponent<UISprite>().enabled = true;

        GameObject.Find("btnpanelPerfilEnviarMensagemClick/lblEnviarMensagem").GetComponent<UILabel>().color = corNaoClicado;
        GameObject.Find("btnpanelPerfilEnviarMensagemClick/bg").GetComponent<UISprite>().color = corNaoClicadoBg;
        GameObject.Find("btnpanelPerfilMensagensRecebidasClick/lblConversas").GetComponent<UILabel>().color = corClicado;
        GameObject.Find("btnpanelPerfilMensagensRecebidasClick/bg").GetComponent<UISprite>().color = corClicadoBg;

        fug.ativarDesativarPanel(GameObject.Find("mensagemPerfil/panelEnviarMensagem"), false, true);
        fug.ativarDesativarPanel(GameObject.Find("mensagemPerfil/panelConversas"), true, true);
        // Emoticons
        fug.ativarDesativarPanel(GameObject.Find("panelEnviarMensagemControles"), false, true);
    }

    void abrirPerfilAmigoClick() {
        // Reads the friend's data from hidden child objects of the clicked list item; the first
        // argument of the coroutine is false because no match has just been played.
        string usuarioId = transform.Find("usuarioId").GetComponent<script_text>().texto;
        string lblNome = transform.Find("lblNome").GetComponent<UILabel>().text;
        string redeSocialId = transform.Find("redeSocialId").GetComponent<script_text>().texto;
        string imagemEstiloId = transform.Find("imagemEstiloId").GetComponent<script_text>().texto;
        string usuarioOrigemId = transform.Find("usuarioOrigemId").GetComponent<script_text>().texto;


        // The list item's current picture is passed on so that the profile screen can show it at
        // once.
        Texture iconeTexture = transform.Find("icone").GetComponent<UITexture>().mainTexture;

        StartCoroutine(
            abrirPerfilPessoaClick_coroutine(
                false,
                usuarioId,
                lblNome,
                imagemEstiloId,
                usuarioOrigemId,
                redeSocialId,
                iconeTexture,
                string.Empty));
    }

    IEnumerator abrirPerfilPessoaClick_carregarFotoMaior(string redeSocialId) {
        // Downloads the Facebook profile picture at the large size for the given id.
        string urlImagem = "http://graph.facebook.com/" + redeSocialId + "/picture?type=large";
        WWW www = new WWW(urlImagem);
        yield return www;

        // fug.retornarImagemQuadrada is applied to the downloaded texture before it replaces the
        // owner's icon, and the WWW object is disposed afterwards.
        panel.Find("panelPerfilOnline", "secao_inicioRef").GetComponent<script_itemReferencia>().item.Find("iconeDonoPerfil").GetComponent<UITexture>().mainTexture = fug.retornarImagemQuadrada(www.texture);
        www.Dispose();
    }

    IEnumerator abrirPerfilPessoaClick_coroutine(
        bool acabouDeDisputarUmaPartida,
        string usuarioId_donoPerfil,
        string nome_donoPerfil,
        string imagemEstiloId,
        string usuarioOrigemId_donoPerfil,
        string redeSocialId_donoPerfil,
        Texture iconeDonoPerfil,
        string panelRetorno) {

        // Registers the profile panel's back button with script_tecla before the panel is opened.
        script_tecla.adicionarVolta(panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineVoltarClick"));

        panel.abrir("panelPerfilOnline", 4);

        // In the Max_Quiz_Biblia_Legal_GRATIS app, the table under secao_inicio is destroyed
        // whenever it still exists, so later openings skip this step.
        if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS && panel.Find("panelPerfilOnline", "_secoes/secao_inicio/table")) {
            Destroy(panel.Find("panelPerfilOnline", "_secoes/secao_inicio/table").gameObject);
        }

        // While loading, the title and waiting sections are visible, and the data sections are
        // hidden so the previous person's profile is not shown with the new name.
        panel.Find("panelPerfilOnline", "secao_tituloInicioRef").GetComponent<script_itemReferencia>().item.gameObject.SetActive(true);
        panel.Find("panelPerfilOnline", "secao_aguardeRef").GetComponent<script_itemReferencia>().item.gameObject.SetActive(true);

        // desativando dados de outra pessoa caso esteja com estes dados na tela
        panel.Find("panelPerfilOnline", "secao_inicioRef").GetComponent<script_itemReferencia>().item.gameObject.SetActive(false);
        panel.Find("panelPerfilOnline", "secao_amigoSeguidorRef").GetComponent<script_itemReferencia>().item.gameObject.SetActive(false);

        // titulo da secao
        panel.Find("panelPerfilOnline", "secao_tituloInicioRef").GetComponent<script_itemReferencia>().item.Find("lblPerfilTitulo").GetComponent<UILabel>().text = nome_donoPerfil;

        // icone da pessoa que o perfil pertence
        if (iconeDonoPerfil != null) {
            panel.Find("panelPerfilOnline", "secao_inicioRef").GetComponent<script_itemReferencia>().item.Find("iconeDonoPerfil").GetComponent<UITexture>().mainTexture = iconeDonoPerfil;
        }
        // Foto do jogador local
        panel.Find("panelPerfilOnline", "secao_inicioRef").GetComponent<script_itemReferencia>().item.Find("iconeVisitantePerfil").GetComponent<UITexture>().material = panel.Find("panelMenuInicial2", "icone_profile_usuario").GetComponent<UITexture>().material;

        // Ao clicar em Batepapo/Desafio é esta informação que será utilizada para enviar o convite
        panel.Find("panelPerfilOnline", "usuarioId_donoPerfil").GetComponent<script_text>().texto = usuarioId_donoPerfil;
        // The return panel name is kept on the panel; callers such as abrirPerfilAmigoClick pass
        // an empty string.
        panel.Find("panelPerfilOnline", "panelRetorno").GetComponent<script_text>().texto = panelRetorno;


        // ==================================================
        // Apresentando painel para modelos que está interessado e que dominam
        // ==================================================
        apresentarConfrontoModeloTela(Usuario.categoriaId.ToString());

        // Recarregando a foto maior do usuarioque o perfil pertence
        if (imagemEstiloId == "2" && iconeDonoPerfil != null) {
            // A larger photo is fetched only for image style "2" when the current icon is at most
            // 90 pixels wide; a 50-pixel thumbnail triggers the download, while a 200-pixel one
            // does not.
            if (iconeDonoPerfil.width <= 90) {
                StartCoroutine(abrirPerfilPessoaClick_carregarFotoMaior(redeSocialId_donoPerfil));
            }
        }


        // These stay empty unless the Facebook lookup below runs, and they are sent to the server
        // encrypted either way.
        string fb_first_name = string.Empty;
        string fb_last_name = string.Empty;
        string fb_gender = string.Empty;
        string fb_locale = string.Empty;

        // Se for da RedeSocial Id for facebook...
        if (usuarioId_donoPerfil == "0") {
            // The Graph lookup happens only for a user id of "0" combined with origin id "1",
            // using the access token from the _Facebook object.
            if (usuarioOrigemId_donoPerfil == "1") {
                WWW wwwFB = new WWW("https://graph.facebook.com/" + redeSocialId_donoPerfil + "?access_token=" + GameObject.Find("_Facebook").GetComponent<script_Facebook2>().accessToken());

                yield return wwwFB;

                string retorno = fug.processarWebReq(wwwFB);

                wwwFB.Dispose();

                // An empty reply from the Graph API closes the profile screen and ends the
                // coroutine before any server request is made.
                if (retorno == string.Empty) {
                    print("FB não retornou informações do perfil... Você está passando um TOKEN válido?");
                    btnPanelPerfilOnlineVoltarClick();
                    yield break;
                }

                // A reply that lacks any of the four keys makes the dictionary indexer throw
                // KeyNotFoundException, which stops the coroutine.
                var result = (Dictionary<string, object>)MiniJSON.Json2.Deserialize(retorno);

                fb_first_name = result["first_name"].ToString();
                fb_last_name = result["last_name"].ToString();
                fb_gender = result["gender"].ToString();
                fb_locale = result["locale"].ToString();
            }
        }

        // Cleared before the request so that the XML of the previous profile does not remain on
        // the panel if this request fails.
        panel.Find("panelPerfilOnline", "xmlConfronto").GetComponent<script_text>().texto = string.Empty;

        String xmlRetorno = string.Empty;

        string url = fug.retornarUrlComunicacaoExterna();
        int idCod = fug.codificarId(int.Parse(Usuario.id));
        // The id sent is kept so that it can be compared with the id the server returns in the
        // XML.
        string usuarioId_donoPerfil_antesEnvio = usuarioId_donoPerfil;

        url += "db2.aspx?mtd=85";
        url += "&s=" + Seguranca.Encrypt(Usuario.id);
        url += "&s2=" + Seguranca.Encrypt(idCod.ToString());
        url += "&s3=" + Seguranca.Encrypt(usuarioId_donoPerfil);
        url += "&g=" + Seguranca.Encrypt(Usuario.campoValor("guidTemp"));

        url += "&uoid=" + Seguranca.Encrypt(usuarioOrigemId_donoPerfil);
        url += "&rsid=" + Seguranca.Encrypt(redeSocialId_donoPerfil);

        url += "&fn=" + Seguranca.Encrypt(fb_first_name);
        url += "&ln=" + Seguranca.Encrypt(fb_last_name);
        url += "&gn=" + Seguranca.Encrypt(fb_gender);
        url += "&l=" + Seguranca.Encrypt(fb_locale);

        // Waits for the request coroutine to finish, then reads its text.
        CoroutineWithData cd = new CoroutineWithData(this, fug.w(url, null));
        yield return cd.coroutine;
        string retornoWeb = cd.text;

        // The value labelled "xml" is taken from the ";"-separated response, each "!" becomes "=",
        // and the result is decrypted; an empty result closes the profile screen without leaving
        // the waiting state.
        xmlRetorno = Seguranca.Decrypt(fug.retornarValorSeparacao(retornoWeb, "xml", ";").Replace("!", "="));
        print(xmlRetorno);
        if (xmlRetorno == string.Empty) {
            btnPanelPerfilOnlineVoltarClick();
            yield break;
        }
        // The XML is stored only after a non-empty decrypt, and only then are the waiting section
        // hidden and the data sections shown.
        panel.Find("panelPerfilOnline", "xmlConfronto").GetComponent<script_text>().texto = xmlRetorno;

        panel.Find("panelPerfilOnline", "secao_aguardeRef").GetComponent<script_itemReferencia>().item.gameObject.SetActive(false);
        panel.Find("panelPerfilOnline", "secao_inicioRef").GetComponent<script_itemReferencia>().item.gameObject.SetActive(true);
        panel.Find("panelPerfilOnline", "secao_amigoSeguidorRef").GetComponent<script_itemReferencia>().item.gameObject.SetActive(true);

        apresentarConfronto(Usuario.categoriaId.ToString());

        // These defaults are always overwritten from the XML below; they are not used as
        // fallbacks.
        String seguindoEssePerfil = "0";
        String essePerfilSegueVoce = "0";
        String amigo = "0";

        String aguardandoVoceAprovarAmizade = "0";
        String aguardandoAprovacaoAmizade = "0";

        String nivelPrivacidadeBatePapoId = "1";
        String nivelPrivacidadeDesafioId = "1";
        String nivelPrivacidadePedidoAmizadeId = "1";



        // XDocument.Parse throws on malformed XML, and Element(...).Value throws
        // NullReferenceException when informacoesAdicionais or any child read below is missing.
        XDocument xdoc = XDocument.Parse(xmlRetorno);
        XElement node = xdoc.Root;
        XElement childNode = node.Element("informacoesAdicionais");

        // Codes atualizado para editar no XML e no objeto da tela a qual está listado o AMIGO também.
        usuarioId_donoPerfil = childNode.Element("usuarioId_donoPerfil").Value;


        // Each flag is compared later with the string "1", so a value such as "true" counts as not
        // set.
        amigo = childNode.Element("amigo").Value;
        seguindoEssePerfil = childNode.Element("seguindoEssePerfil").Value;
        essePerfilSegueVoce = childNode.Element("essePerfilSegueVoce").Value;

        aguardandoVoceAprovarAmizade = childNode.Element("aguardandoVoceAprovarAmizade").Value;
        aguardandoAprovacaoAmizade = childNode.Element("aguardandoAprovacaoAmizade").Value;

        nivelPrivacidadeBatePapoId = childNode.Element("nivelPrivacidadeBatePapoId").Value;
        nivelPrivacidadeDesafioId = childNode.Element("nivelPrivacidadeDesafioId").Value;
        nivelPrivacidadePedidoAmizadeId = childNode.Element("nivelPrivacidadePedidoAmizadeId").Value;




        // ==========================================
        // REFRESH DAS INFORMACOES ADICIONAIS
        // ==========================================
        panel.Find("panelPerfilOnline", "informacoesAdicionais_aguardandoAprovacaoAmizade").GetComponent<script_text>().texto = aguardandoAprovacaoAmizade;
        panel.Find("panelPerfilOnline", "informacoesAdicionais_aguardandoVoceAprovarAmizade").GetComponent<script_text>().texto = aguardandoVoceAprovarAmizade;

        // These hidden text holders keep the owner's code, character guid, image data, origin and
        // language on panelPerfilOnline after this coroutine ends.
        panel.Find("panelPerfilOnline", "usuarioCodigo_donoPerfil").GetComponent<script_text>().texto = childNode.Element("codigo").Value;
        panel.Find("panelPerfilOnline", "personagemGuid_donoPerfil").GetComponent<script_text>().texto = childNode.Element("personagemGuid").Value;
        panel.Find("panelPerfilOnline", "imagemPersonalizada_donoPerfil").GetComponent<script_text>().texto = childNode.Element("imagemPersonalizada").Value;
        panel.Find("panelPerfilOnline", "redeSocialId_donoPerfil").GetComponent<script_text>().texto = childNode.Element("redeSocialId").Value;
        panel.Find("panelPerfilOnline", "usuarioOrigemId_donoPerfil").GetComponent<script_text>().texto = childNode.Element("usuarioOrigemId").Value;
        panel.Find("panelPerfilOnline", "imagemEstiloId_donoPerfil").GetComponent<script_text>().texto = childNode.Element("imagemEstiloId").Value;

        panel.Find("panelPerfilOnline", "informacoesAdicionais_nivelPrivacidadeBatePapoId").GetComponent<script_text>().texto = nivelPrivacidadeBatePapoId;
        panel.Find("panelPerfilOnline", "informacoesAdicionais_nivelPrivacidadeDesafioId").GetComponent<script_text>().texto = nivelPrivacidadeDesafioId;
        panel.Find("panelPerfilOnline", "informacoesAdicionais_nivelPrivacidadePedidoAmizadeId").GetComponent<script_text>().texto = nivelPrivacidadePedidoAmizadeId;
        panel.Find("panelPerfilOnline", "idioma_donoPerfil").GetComponent<script_text>().texto = childNode.Element("idioma").Value;
        // Stored as "1" or "0" text, like the other flags on the panel.
        if (acabouDeDisputarUmaPartida) {
            panel.Find("panelPerfilOnline", "informacoesAdicionais_acabouDeDisputarUmaPartida").GetComponent<script_text>().texto = "1";
        } else {
            panel.Find("panelPerfilOnline", "informacoesAdicionais_acabouDeDisputarUmaPartida").GetComponent<script_text>().texto = "0";
        }

        // Indica que está fora dos padroes pois está bloqueado
        if (nivelPrivacidadeDesafioId == "1") {
            panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineDesafiarClick/iconeBloqueado").GetComponent<UISprite>().enabled = false;
        } else {
            panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineDesafiarClick/iconeBloqueado").GetComponent<UISprite>().enabled = true;
        }

        // Same rule for chat: only level "1" starts unlocked.
        if (nivelPrivacidadeBatePapoId == "1") {
            panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineBatePapoClick/iconeBloqueado").GetComponent<UISprite>().enabled = false;
        } else {
            panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineBatePapoClick/iconeBloqueado").GetComponent<UISprite>().enabled = true;
        }

        // Irá verificar os dados do amigo no XML
        // 1 - se segue esse perfil pelo menos

        // Se esse perfil segue você...
        panel.Find("panelPerfilOnline", "lblSeuSeguidor").GetComponent<UILabel>().enabled = false;
        // When the owner follows you, levels "2" and "3" are unlocked; for example, chat level "3"
        // shows the lock above and then hides it here, while a level outside 1 to 3 stays locked.
        if (essePerfilSegueVoce == "1") {
            // Quando a pessoa deste perfil segue você, ela automaticamente libera o batepapo e desafio sem o envio de convite...
            if (nivelPrivacidadeBatePapoId == "2" || nivelPrivacidadeBatePapoId == "3") {
                panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineBatePapoClick/iconeBloqueado").GetComponent<UISprite>().enabled = false;
            }
            if (nivelPrivacidadeDesafioId == "2" || nivelPrivacidadeDesafioId == "3") {
                panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineDesafiarClick/iconeBloqueado").GetComponent<UISprite>().enabled = false;
            }

            panel.Find("panelPerfilOnline", "lblSeuSeguidor").GetComponent<UILabel>().enabled = true;
        }

        // Se você já segue esse perfil...
        if (seguindoEssePerfil == "1") {

            // Following the profile shows the unfollow label and takes the button text from
            // txtSeguirDeixar; otherwise the text comes from txtSeguir.
            panel.Find("panelPerfilOnline", "LabelIconeDeixar").GetComponent<UILabel>().enabled = true;
            panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineSeguirOuDeixarClick/Label").GetComponent<UILabel>().text = GameObject.Find("txtSeguirDeixar").GetComponent<script_text>().texto;

            // Se você segue o perfil pelo menos, você libera para BatePapo e Desafio sem a necessidade de enviar convite...
            if (nivelPrivacidadeBatePapoId == "2" || nivelPrivacidadeBatePapoId == "3") {
                panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineBatePapoClick/iconeBloqueado").GetComponent<UISprite>().enabled = false;
            }
            if (nivelPrivacidadeDesafioId == "2" || nivelPrivacidadeDesafioId == "3") {
                panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineDesafiarClick/iconeBloqueado").GetComponent<UISprite>().enabled = false;
            }
        } else {
            panel.Find("panelPerfilOnline", "LabelIconeDeixar").GetComponent<UILabel>().enabled = false;
            panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineSeguirOuDeixarClick/Label").GetComponent<UILabel>().text = GameObject.Find("txtSeguir").GetComponent<script_text>().texto;
        }

        // ==========================================
        // Salvando o xml caso local o ID seja diferente do que se é de retorno
        // úteis em listas onde não existe o ID de retorno local, ou no nosso caso amigos...
        // ==========================================
        if (usuarioId_donoPerfil != usuarioId_donoPerfil_antesEnvio) {
            // Alterando o código dentro da lista de amigos dentro do XML do usuário atual local
            foreach (XElement UsuarioChildNode in Usuario.xdoc.Root.Elements()) {
                // A friend is matched by both redeSocialId and usuarioOrigemId, and only the first
                // match in Usuario.xdoc is updated.
                if (UsuarioChildNode.Name == "amigo") {
                    if (UsuarioChildNode.Element("redeSocialId").Value == redeSocialId_donoPerfil && UsuarioChildNode.Element("usuarioOrigemId").Value == usuarioOrigemId_donoPerfil) {
                        UsuarioChildNode.Element("usuarioId").Value = usuarioId_donoPerfil;
                        UsuarioChildNode.Element("codigo").Value = childNode.Element("codigo").Value;
                        UsuarioChildNode.Element("imagemEstiloId").Value = childNode.Element("imagemEstiloId").Value;
                        UsuarioChildNode.Element("personagemGuid").Value = childNode.Element("personagemGuid").Value;
                        break;
                    }
                }
            }

            // Alterando o código do botão perfil na lista de perfis do usuário atual local - buscando o código no panelamigos
            Transform tableAmigos = panel.Find("panelPerfilAmigos", "panelPerfilAmigosScrollView/table");
            // The same update is applied to the first matching item in the friends list, so a
            // later click on that item sends the new id, code, image style and character guid.
            int qntAmigos = tableAmigos.childCount;
            for (int i = 0; i <= qntAmigos - 1; i++) {
                Transform item = tableAmigos.GetChild(i);
                if (item.Find("redeSocialId").GetComponent<script_text>().texto == redeSocialId_donoPerfil && item.Find("usuarioOrigemId").GetComponent<script_text>().texto == usuarioOrigemId_donoPerfil) {
                    item.Find("usuarioId").GetComponent<script_text>().texto = usuarioId_donoPerfil;
                    item.Find("codigo").GetComponent<script_text>().texto = childNode.Element("codigo").Value;
                    item.Find("imagemEstiloId").GetComponent<script_text>().texto = childNode.Element("imagemEstiloId").Value;
                    item.Find("personagemGuid").GetComponent<script_text>().texto = childNode.Element("personagemGuid").Value;
                    break;
                }
            }
        }


        // ==========================================
        // Configurando botoes com as vizinhaças para onde irá enviar
        // é importante que o objeto configurado aqui permaneça inalterado, para que seja possivel a exeução da troca por novos dados.
        // ==========================================
        panelPerfilOnline_configurarBotaoAmizade(amigo);
    }
}
