/*
 * Handles the button clicks of the friends/community panel and the conversation panel. Most state
 * lives in the scene rather than in fields: hidden script_text labels hold the return panel, the
 * selected-conversation count, the last refresh time and various conversation parameters, and
 * sprite colours mark the active tab. Searching either reloads the friends list through
 * script_gerenciadorScrollView or runs pesquisarComunidade, which fetches encrypted XML from the
 * server. Closing a conversation can run recarregarUltimasConversas, which replaces the conversa
 * nodes in Usuario.xdoc and reloads the profile's conversation list. Sending a message first shows
 * a local bubble, and may first open a Facebook request dialog whose OK callback calls the send
 * method again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

public partial class script_btnClick : MonoBehaviour
{
    private void btnpanelPerfil_Menu_01a_btnpanelPerfilAmigosClick()
    {
        // Records "panelPerfil" as the return target, so btnPanelPerfilAmigosVoltarClick reopens
        // this panel when leaving.
        panel.Find("panelPerfilAmigos", "itemPanelRetorno").GetComponent<script_text>().texto = "panelPerfil";
        panel.abrir("panelPerfilAmigos"
            , valorEfeitoEntrar: 1
            );
        panel.fechar("panelPerfil"
            , valorEfeitoSair: 1
            );

        // The onSubmit handler is only added while the result table has no children, so Enter in
        // the search field runs the same search as the button.
        if (GameObject.Find("panelPerfilAmigosScrollView/table").transform.childCount == 0)
        {
            EventDelegate.Add(GameObject.Find("txtPesquisar_panelPerfilAmigos").GetComponent<UIInput>().onSubmit, btnPesquisar_panelPerfilAmigosClick); 
        }
        // The panel always starts on the community tab with an empty search field.
        btnComunidade_panelPerfilAmigosClick();
    }

    private void btnPanelPerfilAmigosVoltarClick()
    {
        // Reads the panel name stored when the friends panel was opened, for example "panelPerfil"
        // from btnpanelPerfil_Menu_01a_btnpanelPerfilAmigosClick.
        string panelRetorno = panel.Find("panelPerfilAmigos", "itemPanelRetorno").GetComponent<script_text>().texto;
        panel.abrir(panelRetorno
            , valorEfeitoEntrar: 1
            );
        btnpanelPerfilMensagensRecebidasClick();
        panel.fechar("panelPerfilAmigos"
            , valorEfeitoSair: 1
            );
        script_tecla.removerVolta();
    }

    private void btnPesquisar_panelPerfilAmigosClick()
    {
        // The active tab is marked only by colour: a white "my friends" sprite means that tab is
        // selected, as btnMeusAmigos_panelPerfilAmigosClick sets it; any other colour sends the
        // search to the community server query.
        if (panel.Find("panelPerfilAmigos", "btnMeusAmigos_panelPerfilAmigosClick").GetComponent<UISprite>().color == Color.white)
        {
            // Clears the rows and sets totalItens to -1 and indiceUltimoItemCarregado to 0, so the
            // loader starts again from the first friend and filters by the current search text.
            fug.eliminarChildren(GameObject.Find("panelPerfilAmigosScrollView/table").transform);
            GameObject.Find("panelPerfilAmigosScrollView").GetComponent<script_gerenciadorScrollView>().totalItens = -1;
            GameObject.Find("panelPerfilAmigosScrollView").GetComponent<script_gerenciadorScrollView>().indiceUltimoItemCarregado = 0;
            GameObject.Find("panelPerfilAmigosScrollView").GetComponent<script_gerenciadorScrollView>().carregarMaisAmigos_panelPerfilAmigos(GameObject.Find("txtPesquisar_panelPerfilAmigos").GetComponent<UIInput>().value);
            GameObject.Find("panelPerfilAmigosScrollView").GetComponent<UIPanel>().enabled = true;
            GameObject.Find("panelPerfilAmigosScrollView").GetComponent<script_gerenciadorScrollView>().atualizarImagens();
        }
        else
        {
            // The community search is a coroutine because it waits for a web response before
            // filling the table.
            StartCoroutine(pesquisarComunidade());
        }
    }

    /// <summary>
    /// Makes "my friends" the active tab: it clears the search, paints this tab white with a blue
    /// label and the other tab light grey with a dark label, then searches. Because the sprite is
    /// now white, the search takes the friends branch.
    /// </summary>
    private void btnMeusAmigos_panelPerfilAmigosClick()
    {
        panel.Find("panelPerfilAmigos", "txtPesquisar_panelPerfilAmigos").GetComponent<UIInput>().value = string.Empty;
        panel.Find("panelPerfilAmigos", "btnMeusAmigos_panelPerfilAmigosClick").GetComponent<UISprite>().color = Color.white;
        panel.Find("panelPerfilAmigos", "btnMeusAmigos_panelPerfilAmigosClick/Label").GetComponent<UILabel>().color = new Color(90 / 255f, 140 / 255f, 242 / 255f);
        panel.Find("panelPerfilAmigos", "btnComunidade_panelPerfilAmigosClick").GetComponent<UISprite>().color = new Color(0.9f, 0.9f, 0.9f);
        panel.Find("panelPerfilAmigos", "btnComunidade_panelPerfilAmigosClick/Label").GetComponent<UILabel>().color = new Color(0.2f, 0.2f, 0.2f);
        btnPesquisar_panelPerfilAmigosClick();
    }

    /// <summary>
    /// Clearing the search text happens only here; the _processo half only repaints the tabs and
    /// searches.
    /// </summary>
    private void btnComunidade_panelPerfilAmigosClick()
    {
        panel.Find("panelPerfilAmigos", "txtPesquisar_panelPerfilAmigos").GetComponent<UIInput>().value = string.Empty;
        btnComunidade_panelPerfilAmigosClick_processo();

    }

    /// <summary>
    /// Mirror of the friends tab colouring. Setting the friends sprite to 0.9 grey is what makes
    /// btnPesquisar_panelPerfilAmigosClick run pesquisarComunidade.
    /// </summary>
    private void btnComunidade_panelPerfilAmigosClick_processo()
    {
        panel.Find("panelPerfilAmigos", "btnComunidade_panelPerfilAmigosClick").GetComponent<UISprite>().color = Color.white;
        panel.Find("panelPerfilAmigos", "btnComunidade_panelPerfilAmigosClick/Label").GetComponent<UILabel>().color = new Color(90 / 255f, 140 / 255f, 242 / 255f);
        panel.Find("panelPerfilAmigos", "btnMeusAmigos_panelPerfilAmigosClick").GetComponent<UISprite>().color = new Color(0.9f, 0.9f, 0.9f);
        panel.Find("panelPerfilAmigos", "btnMeusAmigos_panelPerfilAmigosClick/Label").GetComponent<UILabel>().color = new Color(0.2f, 0.2f, 0.2f);
        btnPesquisar_panelPerfilAmigosClick();
    }

    IEnumerator pesquisarComunidade()
    {
        string url = fug.retornarUrlComunicacaoExterna();
        int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
        // Old rows are removed before the request, so an empty or failed answer leaves the list
        // empty rather than stale.
        fug.eliminarChildren(panel.Find("panelPerfilAmigos", "panelPerfilAmigosScrollView/table"));
        string appId = string.Empty;
        // appId is "1" or "2" for the two listed apps and stays empty for any other selection,
        // which sends "&appId=" with no value.
        if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS)
        {
            appId = "1";
        }else if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_GRATIS)
        {
            appId = "2";
        }

        // Every parameter except appId is passed through Seguranca.Encrypt, and the search text is
        // sent as typed in the input.
        url += "db2.aspx?mtd=96"
        + "&s=" + Seguranca.Encrypt(Usuario.id)
        + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString())
        + "&g=" + Seguranca.Encrypt(Usuario.campoValor("guidTemp"))
        + "&p=" + Seguranca.Encrypt(panel.Find("panelPerfilAmigos", "txtPesquisar_panelPerfilAmigos").GetComponent<UIInput>().value)
        + "&appId=" + appId;

        CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
        yield return cd.coroutine;

        string retornoWeb = cd.text;
        print(retornoWeb);

        // Takes the "xml" field of the ';'-separated response and turns every '!' back into '='
        // before decrypting.
        string xmlRetorno = Seguranca.Decrypt(fug.retornarValorSeparacao(retornoWeb, "xml", ";").Replace("!", "="));
        print(xmlRetorno);
        // With no XML the wait label is hidden and the coroutine ends, leaving the table empty.
        if (xmlRetorno == string.Empty)
        {
            panel.Find("panelPerfilAmigos", "lblAguarde").GetComponent<UILabel>().enabled = false;
            yield break;
        }

        XDocument xdoc = XDocument.Parse(xmlRetorno);
        // Resets the loader counters the same way as the friends branch, then hands it the parsed
        // document so rows come from xdoc instead of a new query.
        panel.Find("panelPerfilAmigos", "panelPerfilAmigosScrollView").GetComponent<script_gerenciadorScrollView>().totalItens = -1;
        panel.Find("panelPerfilAmigos", "panelPerfilAmigosScrollView").GetComponent<script_gerenciadorScrollView>().indiceUltimoItemCarregado = 0;
        panel.Find("panelPerfilAmigos", "panelPerfilAmigosScrollView").GetComponent<script_gerenciadorScrollView>().carregarMaisAmigos(string.Empty
            , panel.Find("panelPerfilAmigos", "panelPerfilAmigosScrollView").GetComponent<UIScrollView>()
            , panel.Find("panelPerfilAmigos", "panelPerfilAmigosScrollView/table")
            , panel.Find("panelPerfilAmigos", "itemRefAmigo").GetComponent<script_itemReferencia>().item
            , "abrirPerfilAmigoClick"
            , 18
            , 30
            , 0
            , xdoc
            );

        // The wait label is hidden only after the rows are built.
        panel.Find("panelPerfilAmigos", "lblAguarde").GetComponent<UILabel>().enabled = false;
    }

    private void btnPanelPessoaConversaAbrirPerfilClick()
    {
        // verifica se o panelPerfilOnline esta aberto
        bool panelOnline = false;
        // The online profile panel counts as open only if it exists, its UIPanel is enabled and
        // its alpha is exactly 1; a panel still fading in or out does not count.
        if (GameObject.Find("panelPerfilOnline")
            && GameObject.Find("panelPerfilOnline").GetComponent<UIPanel>().enabled
            && GameObject.Find("panelPerfilOnline").GetComponent<UIPanel>().alpha == 1
            )
        {
            panelOnline = true;
        }

        panel.fechar("panelPessoaConversa", valorEfeitoSair: 1);
        // When the online profile is already showing, closing the conversation is enough to reveal
        // it, so no new profile is loaded.
        if(panelOnline){
            script_tecla.removerVolta();
        }else{
            bool acabouDeDisputarUmaPartida = false;
            if (GameObject.Find("panelRelatorioPontosGanhos")
            && GameObject.Find("panelRelatorioPontosGanhos").GetComponent<UIPanel>().enabled
            && GameObject.Find("panelRelatorioPontosGanhos").GetComponent<UIPanel>().alpha == 1
            )
            {
                acabouDeDisputarUmaPartida = true;
            }
            // Unbraced nested if: the defeat panel is only checked when the points report was not
            // visible, and either one sets the flag.
            if(!acabouDeDisputarUmaPartida)
            if (GameObject.Find("panelOnlineDerrota")
            && GameObject.Find("panelOnlineDerrota").GetComponent<UIPanel>().enabled
            && GameObject.Find("panelOnlineDerrota").GetComponent<UIPanel>().alpha == 1
            )
            {
                acabouDeDisputarUmaPartida = true;
            }

            // The profile is built from the parameters stored on the conversation panel, including
            // the texture already shown, and "panelPessoaConversa" is passed as the panel it came
            // from.
            string pessoaId = panel.Find("panelPessoaConversa", "pessoaConversaParamUsuarioId").GetComponent<script_text>().texto;
            string pessoaNome = panel.Find("panelPessoaConversa", "lblUsuarioConversaNome").GetComponent<UILabel>().text;
            string pessoaRedeSocial = panel.Find("panelPessoaConversa", "pessoaConversaParamRedeSocialId").GetComponent<script_text>().texto;
            string pessoaImagemEstilo = panel.Find("panelPessoaConversa", "pessoaConversaParamImagemEstiloId").GetComponent<script_text>().texto;
            string usuarioOrigemId = panel.Find("panelPessoaConversa", "pessoaConversaParamUsuarioOrigemId").GetComponent<script_text>().texto;
            Texture pessoaImagemTexture = panel.Find("panelPessoaConversa", "iconeUsuarioConversa").GetComponent<UITexture>().mainTexture;
            StartCoroutine(abrirPerfilPessoaClick_coroutine(acabouDeDisputarUmaPartida
                , pessoaId
                , pessoaNome
                , pessoaImagemEstilo
                , usuarioOrigemId
                , pessoaRedeSocial
                , pessoaImagemTexture
                , "panelPessoaConversa"));
        }
    }

    private void btnPanelPessoaConversaFecharClick()
    {
        script_tecla.removerVolta();
        // An empty return reference skips the reopen, the reload and the timestamp reset; the
        // conversation panel is closed in either case.
        string panelRetorno = GameObject.Find("pessoaConversaPanelRetornoRef").GetComponent<script_text>().texto;
        if (panelRetorno != string.Empty)
        {
            panel.abrir(GameObject.Find("pessoaConversaPanelRetornoRef").GetComponent<script_text>().texto
            , valorEfeitoEntrar: 1
            );
            btnpanelPerfilMensagensRecebidasClick();

            // The conversation list is only reloaded when the parameter is "1".
            if (GameObject.Find("pessoaConversaParamAtualizarAposExclusao").GetComponent<script_text>().texto == "1")
            {
                StartCoroutine(recarregarUltimasConversas());
            }

            // StartCoroutine runs recarregarUltimasConversas synchronously up to its first yield,
            // so by this line its throttle has already read and rewritten this timestamp. Clearing
            // it here means the next refresh is not throttled.
            panel.Find("panelPerfil", "btnpanelPerfilMensagensRecebidasClick/iconeRefresh").GetComponent<script_text>().texto = string.Empty;
        }
        panel.fechar("panelPessoaConversa"
                , valorEfeitoSair: 4
                );
    }

    IEnumerator recarregarUltimasConversas()
    {
        // The iconeRefresh label holds the Time.time of the last refresh as text, or empty if
        // none.
        string ultimaAtualizacao = panel.Find("panelPerfil", "btnpanelPerfilMensagensRecebidasClick/iconeRefresh").GetComponent<script_text>().texto;
        if (ultimaAtualizacao != string.Empty)
        {
            print(Time.time - float.Parse(ultimaAtualizacao));
            // Throttles refreshes to one per 10 seconds. Example: last refresh at 100.0 and now
            // 105.3 gives 5.3, so it stops; at 112.0 the gap is 12 and the refresh goes ahead.
            if (Time.time - float.Parse(ultimaAtualizacao) < 10)
            {
                yield break;
            }
        }
        // The timestamp is stamped and the spinner started before the request, so a second call
        // during the wait is throttled.
        panel.Find("panelPerfil", "btnpanelPerfilMensagensRecebidasClick/iconeRefresh").GetComponent<script_text>().texto = Time.time.ToString();
        panel.Find("panelPerfil", "btnpanelPerfilMensagensRecebidasClick/iconeRefresh").GetComponent<script_rotacao>().enabled = true;
        string url = fug.retornarUrlComunicacaoExterna();
        int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
        string timezone = string.Empty;
        // Sends only the whole-hour part of the local UTC offset: UTC-03:00 gives "-3", and
        // UTC+05:30 gives "5".
        timezone = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours + "";

        url += "db2.aspx?mtd=55"
        + "&s=" + Seguranca.Encrypt(Usuario.id)
        + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString())
        + "&g=" + Seguranca.Encrypt(Usuario.campoValor("guidTemp"))
        + "&tz=" + Seguranca.Encrypt(timezone);

        CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
        yield return cd.coroutine;

        string retornoWeb = cd.text;
        print(retornoWeb);

        string xmlRetorno = Seguranca.Decrypt(fug.retornarValorSeparacao(retornoWeb, "xml", ";").Replace("!", "="));
        print(xmlRetorno);

        // Stops the spinner and eases the icon's z rotation back to 0 over half a second, whether
        // or not the response is usable.
        panel.Find("panelPerfil", "btnpanelPerfilMensagensRecebidasClick/iconeRefresh").GetComponent<script_rotacao>().enabled = false;
        iTween.RotateTo(panel.Find("panelPerfil", "btnpanelPerfilMensagensRecebidasClick/iconeRefresh").gameObject
            , iTween.Hash(
            "z", 0,
            "easetype", "linear",
            "time", 0.5
            )
            );

        // The length test is on the raw response, not the decrypted XML; an answer of 30
        // characters or fewer leaves the stored conversations untouched.
        if (retornoWeb.Length > 30)
        {
            //remover todos os nodes conversa
            foreach (XElement childNode in Usuario.xdoc.Root.Elements().ToList())
            {
                // ToList takes a snapshot first, so removing nodes does not disturb the loop over
                // the root's children.
                if (childNode.Name == "conversa")
                {
                    childNode.Remove();   
                }
            }

            XDocument xdoc = XDocument.Parse(xmlRetorno);
            foreach (XElement childNode in xdoc.Root.Elements())
            {
                if (childNode.Name == "conversa")
                {
                    XElement xeConversa = new XElement("conversa");
                    // Each conversa is rebuilt with only its direct child elements, each copied by
                    // name and Value, so attributes are dropped and any nested element becomes
                    // plain text.
                    foreach (XElement child in childNode.Elements())
                    {
                        XElement xeConversaCampo = new XElement(child.Name);
                        xeConversaCampo.Value = child.Value;
                        xeConversa.Add(xeConversaCampo);
                    }
                    Usuario.xdoc.Root.Add(xeConversa);
                }
            }
            // The local copy is saved before the profile list reloads from Usuario.xdoc.
            Usuario.atualizarLocal();

            Transform panelConversas = panel.Find("panelPerfil", "panelConversas");
            panelConversas.GetComponent<script_gerenciadorScrollView>().carregarMaisConversas();
            panelConversas.GetComponent<script_gerenciadorScrollView>().atualizarImagens();
        }
    }

    private void itemConversaEnviadaClick()
    {
        itemConversa_panelPessoaConversaClick();
    }

    private void itemConversaRecebidaClick()
    {
        itemConversa_panelPessoaConversaClick();
    }

    private void itemConversa_panelPessoaConversaClick()
    {
        // Toggles the border of the clicked bubble (the object this script is on); a visible
        // border means the item is selected.
        bool mostrarControle = !transform.Find("borda").GetComponent<UISprite>().enabled;
        transform.Find("borda").GetComponent<UISprite>().enabled = mostrarControle;
        // The selection count is kept as text on a scene object and parsed each time, so every
        // selection method must keep it in step.
        int qtdSelecionado = int.Parse(GameObject.Find("quantidadeConversasSelecionadas").GetComponent<script_text>().texto);
        if (mostrarControle)
        {
            qtdSelecionado = qtdSelecionado + 1;
        }
        else
        {
            // Deselecting any single item makes "select all" available again and disables
            // "deselect all".
            fug.ativarDesativarBotao(GameObject.Find("btnPanelPessoaConversaDeselecionarTudoClick"),false,false);
            fug.ativarDesativarBotao(GameObject.Find("btnPanelPessoaConversaSelecionarTudoClick"), true, true);
            qtdSelecionado = qtdSelecionado - 1;
        }

        // The delete button is enabled and red while at least one item is selected and disabled
        // pale red at zero. Example: count "2", click a selected item, count becomes 1 and delete
        // stays enabled.
        if (qtdSelecionado > 0)
        {
            GameObject.Find("btnPanelPessoaConversaExcluirClick").GetComponent<Collider>().enabled = true;
            GameObject.Find("btnPanelPessoaConversaExcluirClick/Background").GetComponent<UISprite>().color = new Color(1f, 0, 0);
        }
        else if (qtdSelecionado == 0)
        {
            GameObject.Find("btnPanelPessoaConversaExcluirClick").GetComponent<Collider>().enabled = false;
            GameObject.Find("btnPanelPessoaConversaExcluirClick/Background").GetComponent<UISprite>().color = new Color(1, 0.75f, 0.75f);
        }
         
        GameObject.Find("quantidadeConversasSelecionadas").GetComponent<script_text>().texto = qtdSelecionado.ToString();
    }

    private void btnPanelPessoaConversaSelecionarTudoClick()
    {
        Transform table = GameObject.Find("panelPessoaConversaScrollView/table").transform;
        int qtdItens = table.childCount;
        int qtdSelecionado = 0;
        for (int i = 0; i <= qtdItens - 1; i++)
        {
            // A row counts as received when its received collider is enabled, otherwise as sent
            // when the sent collider is. Rows with both colliders off, like the local bubbles
            // added by btnPanelPessoaConversaEnviarClick, are neither marked nor counted.
            if(table.GetChild(i).Find("itemConversaRecebidaClick").GetComponent<Collider>().enabled)
            {
                table.GetChild(i).Find("itemConversaRecebidaClick/borda").GetComponent<UISprite>().enabled = true;
                qtdSelecionado++;
            }
            else if(table.GetChild(i).Find("itemConversaEnviadaClick").GetComponent<Collider>().enabled)
            {
                table.GetChild(i).Find("itemConversaEnviadaClick/borda").GetComponent<UISprite>().enabled = true;
                qtdSelecionado++;
            }
        }
        GameObject.Find("quantidadeConversasSelecionadas").GetComponent<script_text>().texto = qtdSelecionado.ToString();
        fug.ativarDesativarBotao(GameObject.Find("btnPanelPessoaConversaSelecionarTudoClick"),false, false);
        fug.ativarDesativarBotao(GameObject.Find("btnPanelPessoaConversaDeselecionarTudoClick"), true, true);
        // Delete is enabled even when no row could be selected and the count is 0.
        GameObject.Find("btnPanelPessoaConversaExcluirClick").GetComponent<Collider>().enabled = true;
        GameObject.Find("btnPanelPessoaConversaExcluirClick/Background").GetComponent<UISprite>().color = new Color(1, 0, 0);
    }

    private void btnPanelPessoaConversaDeselecionarTudoClick()
    {
        Transform table = GameObject.Find("panelPessoaConversaScrollView/table").transform;
        int qtdItens = table.childCount;
        for (int i = 0; i <= qtdItens - 1; i++)
        {
            // Rows with the received collider off, including those with both colliders off, go to
            // the else branch and have their sent border hidden.
            if (table.GetChild(i).Find("itemConversaRecebidaClick").GetComponent<Collider>().enabled)
            {
                table.GetChild(i).Find("itemConversaRecebidaClick/borda").GetComponent<UISprite>().enabled = false;
            }
            else
            {
                table.GetChild(i).Find("itemConversaEnviadaClick/borda").GetComponent<UISprite>().enabled = false;
            }
        }
        // Setting the count to "0" and the delete button to its disabled colours matches the zero
        // case in itemConversa_panelPessoaConversaClick.
        GameObject.Find("quantidadeConversasSelecionadas").GetComponent<script_text>().texto = "0";
        fug.ativarDesativarBotao(GameObject.Find("btnPanelPessoaConversaDeselecionarTudoClick"), false, false);
        fug.ativarDesativarBotao(GameObject.Find("btnPanelPessoaConversaSelecionarTudoClick"), true, true);
        GameObject.Find("btnPanelPessoaConversaExcluirClick").GetComponent<Collider>().enabled = false;
        GameObject.Find("btnPanelPessoaConversaExcluirClick/Background").GetComponent<UISprite>().color = new Color(1, 0.75f, 0.75f);
    }

    private void btnPanelPessoaConversaEnviarClick()
    {
        // The message is trimmed, so text that is only whitespace sends nothing.
        string txtMensagem = GameObject.Find("txtEnviarMensagem_panelPessoaConversa").GetComponent<UIInput>().value.Trim();
        if (txtMensagem.Length == 0) { return; }
        // A Prsp value of "1" sends this message through the Facebook request dialog instead. The
        // flag is reset first, so a retry after the empty error callback sends directly; the OK
        // callback resends through the normal path.
        if (GameObject.Find("pessoaConversaParamPrsp").GetComponent<script_text>().texto == "1")
        {
            GameObject.Find("pessoaConversaParamPrsp").GetComponent<script_text>().texto = "0";
            GameObject.Find("_Facebook").GetComponent<script_Facebook2>().requestDialog("btnPanelPessoaConversaEnviarClick"
            , "btnPanelPessoaConversaEnviarClick_requestOkFacebook"
            , "btnPanelPessoaConversaEnviarClick_requestErroFacebook"
            , GameObject.Find("pessoaConversaParamRedeSocialId").GetComponent<script_text>().texto
            , txtMensagem
            );
            return;
        }
        Transform itemRef = GameObject.Find("panelPessoaConversa/itemConversaRef").GetComponent<script_itemReferencia>().item;
        Transform table = GameObject.Find("panelPessoaConversaScrollView/table").transform;
        // Copies the template row under the table with the table's scale and a zero local
        // position, then activates it.
        Transform item = (Transform)Instantiate(itemRef);
        item.parent = table;
        item.localScale = table.localScale;
        item.localPosition = new Vector3(0, 0, 0);
        item.gameObject.SetActive(true);

        // The local bubble has both colliders disabled, so it cannot be selected and select all
        // skips it.
        item.Find("itemConversaEnviadaClick").GetComponent<Collider>().enabled = false;
        item.Find("itemConversaRecebidaClick").GetComponent<Collider>().enabled = false;
        item.Find("itemConversaRecebidaClick").GetComponent<UISprite>().enabled = false;
        item.Find("itemConversaEnviadaClick").GetComponent<UISprite>().enabled = true;
        item.Find("itemConversaEnviadaClick/bg").GetComponent<UISprite>().enabled = true;
        item.Find("setaEnviada").GetComponent<UISprite>().enabled = true;

        item.Find("lblMensagemEnviada").GetComponent<UILabel>().text = txtMensagem;
        // The time label shows the txtEnviando text until the send finishes.
        item.Find("lblDataHoraEnviada").GetComponent<UILabel>().text = GameObject.Find("txtEnviando").GetComponent<script_text>().texto;
        item.Find("lblDataHoraEnviada").GetComponent<UILabel>().pivot = UIWidget.Pivot.Right;
        // Sizes depend on the message label height after its text is set. Example: a label 60 high
        // gives the time label 100 and the three bubble sprites 110 each, all 419 wide. The pivot
        // is Right while sizing and BottomRight afterwards.
        item.Find("lblDataHoraEnviada").GetComponent<UILabel>().SetDimensions(419, (int)item.Find("lblMensagemEnviada").GetComponent<UILabel>().localSize.y + 40);
        item.Find("lblDataHoraEnviada").GetComponent<UILabel>().pivot = UIWidget.Pivot.BottomRight;
        item.Find("itemConversaEnviadaClick").GetComponent<UISprite>().SetDimensions(419, (int)item.Find("lblMensagemEnviada").GetComponent<UILabel>().localSize.y + 50);
        item.Find("itemConversaEnviadaClick/bg").GetComponent<UISprite>().SetDimensions(419, (int)item.Find("lblMensagemEnviada").GetComponent<UILabel>().localSize.y + 50);
        item.Find("itemConversaEnviadaClick/borda").GetComponent<UISprite>().SetDimensions(419, (int)item.Find("lblMensagemEnviada").GetComponent<UILabel>().localSize.y + 50);

        GameObject.Find("lblUsuarioConversaCarregando").GetComponent<UILabel>().enabled = false;
        // The table is repositioned and the scroll view updated before reposicionarScrollView runs
        // on the new item.
        GameObject.Find("panelPessoaConversaScrollView/table").GetComponent<UITable>().repositionNow = true;
        GameObject.Find("panelPessoaConversaScrollView").GetComponent<UIScrollView>().UpdateScrollbars();
        GameObject.Find("panelPessoaConversaScrollView").GetComponent<UIScrollView>().UpdatePosition();
        StartCoroutine(reposicionarScrollView(GameObject.Find("panelPessoaConversaScrollView"), item));
        // The coroutine gets its own copy of the message string, so clearing the input afterwards
        // does not change what is sent.
        StartCoroutine(btnPanelPessoaConversaEnviarClick_coroutine(item, txtMensagem));
        GameObject.Find("txtEnviarMensagem_panelPessoaConversa").GetComponent<UIInput>().value = string.Empty;

        // The profile's conversation list is only updated when the counter object
        // itemOrdenadorMaiorMensagem exists.
        if (GameObject.Find("itemOrdenadorMaiorMensagem"))
        {
            bool atualizado = false;
            Transform table2 = panel.Find("panelPerfil", "panelConversas/table");
            int qtdItens = table2.childCount;
            string pessoaConversaCodigo = GameObject.Find("pessoaConversaParamCodigo").GetComponent<script_text>().texto;
            // The stored counter is incremented and saved first, then used for the new row name.
            int itemMaiorMensagem = (int.Parse(GameObject.Find("itemOrdenadorMaiorMensagem").GetComponent<script_text>().texto) + 1);
            GameObject.Find("itemOrdenadorMaiorMensagem").GetComponent<script_text>().texto = itemMaiorMensagem.ToString();
            for (int i = 0; i <= qtdItens - 1; i++)
            {
                // foi encontrado a pessoa
                if (table2.GetChild(i).Find("codigo").GetComponent<script_text>().texto == pessoaConversaCodigo)
                {
                    // Zero-padding keeps string order equal to numeric order up to 9,999,999:
                    // counter 42 gives "itemConversaPanelPerfilClick_0000042", which sorts after
                    // "…_0000041".
                    table2.GetChild(i).name = "itemConversaPanelPerfilClick_" + itemMaiorMensagem.ToString("0000000");
                    table2.GetComponent<UITable>().repositionNow = true;
                    atualizado = true;

                    // mensagem do item
                    table2.GetChild(i).Find("lblMensagem").GetComponent<UILabel>().text = txtMensagem;
                    table2.GetChild(i).Find("iconeMensagemRecebida").GetComponent<UISprite>().enabled = false;
                    table2.GetChild(i).Find("iconeMensagemEnviada").GetComponent<UISprite>().enabled = true;
                    // Takes the second space-separated token of DateTime.Now.ToString() and keeps
                    // hours and minutes, so a time part "14:07:33" becomes "14:07". The result
                    // depends on the culture's date format.
                    string hora = System.DateTime.Now.ToString().Split(" "[0])[1];
                    string[] strhora = hora.Split(":"[0]);
                    hora = strhora[0] + ":" + strhora[1];
                    table2.GetChild(i).Find("lblData").GetComponent<UILabel>().text = hora;
                }
            }
        }
    }

    /// <summary>
    /// The flag is already "0" from the send method; this sets it again before resending, so the
    /// second pass skips the dialog and adds the bubble.
    /// </summary>
    private void btnPanelPessoaConversaEnviarClick_requestOkFacebook()
    {
        GameObject.Find("pessoaConversaParamPrsp").GetComponent<script_text>().texto = "0";
        btnPanelPessoaConversaEnviarClick();
    }

    /// <summary>
    /// The error callback does nothing: the text stays in the input and the flag stays "0", so the
    /// next send goes out without the dialog.
    /// </summary>
    private void btnPanelPessoaConversaEnviarClick_requestErroFacebook()
    {

    }
}
