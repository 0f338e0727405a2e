/*
 * Drives a player's online profile screen and the one-to-one conversation screen opened from
 * profile items. For the profile, it sets the friendship button from flags held in the panel's
 * script_text children. It shows the head-to-head score and both players' levels for one category
 * from an XML string already stored in "xmlConfronto", then recolours the screen for that
 * category. Item clicks open "panelPessoaConversa" and start a coroutine that stores the chat
 * partner's parameters on named scene objects, fetches the messages from the server and builds one
 * bubble per message. State is passed through scene objects found by name, not through fields, so
 * those objects must exist when each handler runs.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Linq;

public partial class script_btnClick : MonoBehaviour {

    // painel inicial visitar onLine.

    private void panelPerfilOnline_configurarBotaoAmizade(string amigo)
    {
		// texto goes under the button and textoIcone in its top part. Both start empty, so the
		// awaiting-approval case leaves the icon text blank.
		string texto = string.Empty;
		string textoIcone = string.Empty;
		
        // Hides the waiting icon, the blocked icon, the friend-request label and the accept/reject
        // buttons first, so that each call starts from the same base state and only the branch
        // below turns its own pieces back on.
        panel.Find("panelPerfilOnline", 
                            "secao_amigoSeguidorRef").GetComponent<script_itemReferencia>().item.Find(
                            "btnPanelPerfilOnlineAdicionarRemoverAmigoClick/iconeAguarde").GetComponent<UISprite>().enabled = false;		
		panel.Find("panelPerfilOnline", 
                            "btnPanelPerfilOnlineAdicionarRemoverAmigoClick/iconeBloqueado").GetComponent<UISprite>().enabled = false;
		panel.Find("panelPerfilOnline", "lblPedidoAmizade").GetComponent<UILabel>().enabled = false;		
        fug.ativarDesativarBotao(panel.Find("panelPerfilOnline",
                                                    "btnPanelPerfilOnlinePedidoAmizadeAceitarClick").gameObject, false, false);
        fug.ativarDesativarBotao(panel.Find("panelPerfilOnline",
                                                    "btnPanelPerfilOnlinePedidoAmizadeRecusarClick").gameObject, false, false);
		        
        // Each of these four flags is a string stored on the panel; every test below compares it
        // with the literal "1" or "2".
        string informacoesAdicionais_aguardandoAprovacaoAmizade = panel.Find("panelPerfilOnline", 
                                                                                        "informacoesAdicionais_aguardandoAprovacaoAmizade").GetComponent<script_text>().texto;
        string informacoesAdicionais_aguardandoVoceAprovarAmizade = panel.Find("panelPerfilOnline", 
                                                                                        "informacoesAdicionais_aguardandoVoceAprovarAmizade").GetComponent<script_text>().texto;
        string informacoesAdicionais_nivelPrivacidadePedidoAmizadeId = panel.Find("panelPerfilOnline",
                                                                                            "informacoesAdicionais_nivelPrivacidadePedidoAmizadeId").GetComponent<script_text>().texto;
        string informacoesAdicionais_acabouDeDisputarUmaPartida = panel.Find("panelPerfilOnline",
                                                                                        "informacoesAdicionais_acabouDeDisputarUmaPartida").GetComponent<script_text>().texto;
        // cada caso abaixo irá mudar o texto do botão (parte de baixo do botão) e o icone do botão (parte de cima do botão)

        // e visitanto já é amigo. Apresentar um botao Remover Amigo.
        if (amigo == "1")				
        {
            // Friends get a remove button marked "-" and have the blocked icons cleared from the
            // chat and challenge buttons.
            texto = GameObject.Find("txtRemoverAmigo").GetComponent<script_text>().texto;
            textoIcone = "-";
			panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineBatePapoClick/iconeBloqueado").GetComponent<UISprite>().enabled = false;
			panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineDesafiarClick/iconeBloqueado").GetComponent<UISprite>().enabled = false;
			panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineAdicionarRemoverAmigoClick/Label").GetComponent<UILabel>().enabled = true;
			panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineAdicionarRemoverAmigoClick/LabelIcone").GetComponent<UILabel>().enabled = true;
        }
        else
        {            
            // o visitado aguarda ser aprovado para tambem ser visitante. Apresentar um botao Aguardando Aprovacao.
            if (informacoesAdicionais_aguardandoAprovacaoAmizade == "1")
            {
                // Only the waiting icon is turned on here; textoIcone stays empty.
                texto = GameObject.Find("txtAguardandoAprovacao").GetComponent<script_text>().texto;
				panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineAdicionarRemoverAmigoClick/iconeAguarde").GetComponent<UISprite>().enabled = true;           
            }
            // e visitante e nao eh mais amigo. Apresentar um botao Adicionar Aos Amigos.
            else
            {
                // The add button counts as usable when the privacy level is "1", or when it is "2"
                // and the two players have just finished a match. Example: privacy "2" with
                // acabouDeDisputarUmaPartida "0" leaves ativarBotao false, so the blocked icon is
                // shown.
                bool ativarBotao = false;
                if ((informacoesAdicionais_nivelPrivacidadePedidoAmizadeId == "1") || 
                    ((informacoesAdicionais_acabouDeDisputarUmaPartida == "1") && (informacoesAdicionais_nivelPrivacidadePedidoAmizadeId == "2")))
                {
                    ativarBotao = true;
                }
                
                texto = GameObject.Find("txtAdicionarAosAmigos").GetComponent<script_text>().texto;
                textoIcone = "+";
				panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineAdicionarRemoverAmigoClick/LabelIcone").GetComponent<UILabel>().enabled = true;
				panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineAdicionarRemoverAmigoClick/iconeBloqueado").GetComponent<UISprite>().enabled = !ativarBotao;
            }
        }
		
		// Applied after every branch, so the button always ends with the text of whichever case
		// matched.
		panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineAdicionarRemoverAmigoClick/Label").GetComponent<UILabel>().text = texto;
		panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineAdicionarRemoverAmigoClick/LabelIcone").GetComponent<UILabel>().text = textoIcone;
		
        // e o visitado e nao eh amigo do visitante e tem uma solicitacao aguardando visitado aprovar virar amigo de visitante.
        // entao habilitar botoes (aceitar e recusar) e label (Pedido de amizade).
        // e desabilitar o botao "Adicionar aos amigos" (neste caso o outro botao vai ser o aceitar e recusar).
        if (informacoesAdicionais_aguardandoVoceAprovarAmizade == "1")
        {
			// This check runs whatever the amigo branch chose. When the visited player is waiting
			// for this user's approval, the accept/reject pair takes the place of the add/remove
			// button, which is disabled.
			panel.Find("panelPerfilOnline", "lblPedidoAmizade").GetComponent<UILabel>().enabled = true;
            fug.ativarDesativarBotao(panel.Find("panelPerfilOnline","btnPanelPerfilOnlinePedidoAmizadeAceitarClick").gameObject, true, true);
            fug.ativarDesativarBotao(panel.Find("panelPerfilOnline","btnPanelPerfilOnlinePedidoAmizadeRecusarClick").gameObject, true, true);
            fug.ativarDesativarBotao(panel.Find("panelPerfilOnline","btnPanelPerfilOnlineAdicionarRemoverAmigoClick").gameObject, false, false);
        }
    }

    private void apresentarConfronto(string categoriaId)
    {        
        // Expects the XML to have been stored in "xmlConfronto" beforehand. XDocument.Parse throws
        // on an empty or malformed string.
        string resultado = panel.Find("panelPerfilOnline", "xmlConfronto").GetComponent<script_text>().texto;
        XDocument xdoc = XDocument.Parse(resultado);
        
        // These defaults are shown when no element matches the category, so a pair that has never
        // played reads "0 x 0" and starts from a score of 0.
        string placar = "0 x 0";
        
        string pontuacaoTodasTemporadas_visitado = "0";
        string pontuacaoTodasTemporadas_visitante = "0";
                    
        // Elements are matched by name and categoriaId. The categoriaId lookup runs only for the
        // two element names tested, and each of those must carry that child or .Value throws. If
        // several elements match, the last one wins.
        foreach (XElement childNode in xdoc.Root.Elements())
        {
            if (childNode.Name == "usuarioPontuacaoCategoria" && childNode.Element("categoriaId").Value == categoriaId)
            {
                // The pair is stored by lower id and higher id. The current user is the visitor,
                // so the side equal to Usuario.id is the visitor's score and the other side
                // belongs to the profile owner.
                if (Usuario.id == childNode.Element("usuarioId1_menorId").Value)
                {
                    pontuacaoTodasTemporadas_visitante = childNode.Element("pontuacaoTodasTemporadas_usuarioId1_menorId").Value;
                    pontuacaoTodasTemporadas_visitado = childNode.Element("pontuacaoTodasTemporadas_usuarioId2_maiorId").Value;
                }
                else
                {
                    pontuacaoTodasTemporadas_visitante = childNode.Element("pontuacaoTodasTemporadas_usuarioId2_maiorId").Value;
                    pontuacaoTodasTemporadas_visitado = childNode.Element("pontuacaoTodasTemporadas_usuarioId1_menorId").Value;
                }
            }
            
            if (childNode.Name == "usuarioConfrontoCategoria" && childNode.Element("categoriaId").Value == categoriaId)
            {
                if (Usuario.id == childNode.Element("usuarioId1_menorId").Value)
                {
                    // The score always reads profile owner first, visitor second. Example: the
                    // user is usuarioId1 with vitoriasUsuario1 = 3 and vitoriasUsuario2 = 5,
                    // giving "5 x 3".
                    placar = childNode.Element("vitoriasUsuario2").Value + " x " + childNode.Element("vitoriasUsuario1").Value;
                }
                else
                {
                    placar = childNode.Element("vitoriasUsuario1").Value + " x " + childNode.Element("vitoriasUsuario2").Value;
                }
            }
        }
        
        panel.Find("panelPerfilOnline", "lblPlacar").GetComponent<UILabel>().text = placar;

        // int.Parse throws if the XML holds a non-numeric score. The owner's level is also stored
        // raw in "nivel_donoPerfil" before the "{nivel}" placeholder of the txtRefNivel template
        // is filled in for display.
        string nivel = fug.retornarNivelPelaPontuacao(int.Parse(pontuacaoTodasTemporadas_visitado)).ToString();
        panel.Find("panelPerfilOnline", "nivel_donoPerfil").GetComponent<script_text>().texto = nivel;
        nivel = GameObject.Find("txtRefNivel").GetComponent<script_text>().texto.Replace("{nivel}", nivel);
        panel.Find("panelPerfilOnline", "lblNivelDonoPerfil").GetComponent<UILabel>().text = nivel;
        
        // The visitor's level goes through the same template, but only the label is updated.
        nivel = fug.retornarNivelPelaPontuacao(int.Parse(pontuacaoTodasTemporadas_visitante)).ToString();
        nivel = GameObject.Find("txtRefNivel").GetComponent<script_text>().texto.Replace("{nivel}", nivel);
        panel.Find("panelPerfilOnline", "lblNivelVisitantePerfil").GetComponent<UILabel>().text = nivel;

        // Runs last, so the category theme is applied after the score and level labels are filled.
        apresentarConfrontoModeloTela(categoriaId);
    }

    /// <summary>
    /// Records the selected category on the panel, then picks a category texture, a tile sprite
    /// name and a colour. The texture comes from the matching start-menu button and the colour from
    /// the matching profile item button. Ids 3 to 7 map to Esporte, Ciencia, Mundo, Cinema and
    /// Games in that order. Any other id uses the Bible-quiz look only when that app is selected.
    /// Otherwise the texture is null, the sprite name is empty and the colour is the zero Color.
    /// </summary>
    private void apresentarConfrontoModeloTela(string categoriaId)
    {
        panel.Find("panelPerfilOnline", "categoriaId").GetComponent<script_text>().texto = categoriaId;

        Texture iconeCategoria = null;
        string icone = string.Empty;
        Color cor = new Color();

        if (categoriaId == "3")
        {
            iconeCategoria = panel.Find("panelInicioCategoria", "btnInicioCategoria_02_Esporte/Texture").GetComponent<UITexture>().mainTexture;
            icone = "iconeCampeonato";
            cor = panel.Find("panelPerfilOnline", "secao_inicioRef").GetComponent<script_itemReferencia>().item.Find("table/btnPanelPerfilOnline_item_02_Esporte_Click/bg").GetComponent<UISprite>().color;
        }
        else if (categoriaId == "4")
        {
            iconeCategoria = panel.Find("panelInicioCategoria", "btnInicioCategoria_05_Ciencia/Texture").GetComponent<UITexture>().mainTexture;
            icone = "iconeCiencias";
            cor = panel.Find("panelPerfilOnline", "secao_inicioRef").GetComponent<script_itemReferencia>().item.Find("table/btnPanelPerfilOnline_item_05_Ciencia_Click/bg").GetComponent<UISprite>().color;
        }
        else if(categoriaId == "5")
        {
            iconeCategoria = panel.Find("panelInicioCategoria","btnInicioCategoria_04_Mundo/Texture").GetComponent<UITexture>().mainTexture;
            icone = "iconeMundo";
            cor = panel.Find("panelPerfilOnline", "secao_inicioRef").GetComponent<script_itemReferencia>().item.Find("table/btnPanelPerfilOnline_item_04_Mundo_Click/bg").GetComponent<UISprite>().color;
        }
        // desafio dos Filmes.
        else if (categoriaId == "6")
        {
            iconeCategoria = panel.Find("panelInicioCategoria","btnInicioCategoria_01_Cinema/Texture").GetComponent<UITexture>().mainTexture;
            icone = "iconeCinema";
            cor = panel.Find("panelPerfilOnline", "secao_inicioRef").GetComponent<script_itemReferencia>().item.Find("table/btnPanelPerfilOnline_item_01_Cinema_Click/bg").GetComponent<UISprite>().color;
        }
        // desafio dos Jogos.
        else if (categoriaId == "7")
        {
            iconeCategoria = panel.Find("panelInicioCategoria", "btnInicioCategoria_03_Games/Texture").GetComponent<UITexture>().mainTexture;
            icone = "iconeGames";
            cor = panel.Find("panelPerfilOnline", "secao_inicioRef").GetComponent<script_itemReferencia>().item.Find("table/btnPanelPerfilOnline_item_03_Games_Click/bg").GetComponent<UISprite>().color;
        }
        // aplicativo Max Quiz Bíblico.
        else if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS)
        {
            iconeCategoria = null;
            icone = "iconeDesafioBiblico";
            // Fixed blue of about (0.353, 0.549, 0.949), since this app has no category button to
            // copy a colour from.
            cor = new Color(90f / 255f, 140f / 255f, 242f / 255f);
        }

        panel.Find("panelPerfilOnline", "secao_inicioRef").GetComponent<script_itemReferencia>().item.Find("iconeCategoria").GetComponent<UITexture>().mainTexture = iconeCategoria;
		panel.Find("panelPerfilOnline", "secao_inicioRef").GetComponent<script_itemReferencia>().item.Find("bgTile").GetComponent<UISprite>().spriteName = icone;        			
		// Color is a struct, so each assignment copies it. The background keeps alpha 0.1, and the
		// later change to 0.9 affects only the header and base sprites.
		cor.a = 0.1f;
		panel.Find("panelPerfilOnline", "secao_inicioRef").GetComponent<script_itemReferencia>().item.Find("bg").GetComponent<UISprite>().color = cor;        		
		cor.a = 0.9f;
		panel.Find("panelPerfilOnline", "secao_tituloInicioRef").GetComponent<script_itemReferencia>().item.Find("bgHead").GetComponent<UISprite>().color = cor;        
        panel.Find("panelPerfilOnline", "secao_inicioRef").GetComponent<script_itemReferencia>().item.Find("secao_01_base/bg").GetComponent<UISprite>().color = cor;
    }

    private void btnPanelPerfilOnlineVoltarClick()
    {
        // Closes the profile panel and removes its back-key entry. The panel is reopened only when
        // "panelRetorno" names it, so returning anywhere else is left to other code.
        panel.fechar("panelPerfilOnline", 4);
        script_tecla.removerVolta();

        if (panel.Find("panelPerfilOnline", "panelRetorno").GetComponent<script_text>().texto == "panelPessoaConversa")
        {
            panel.abrir("panelPessoaConversa", 1);
        }
    }
    
    /// <summary>
    /// Each button maps to a category id that does not follow the button numbering: Cinema 6,
    /// Esporte 3, Games 7, Mundo 5, Ciencia 4. These must stay in step with the ids tested in
    /// apresentarConfrontoModeloTela.
    /// </summary>
    private void btnPanelPerfilOnline_item_01_Cinema_Click()
    {
        apresentarConfronto("6");
    }
    
    private void btnPanelPerfilOnline_item_02_Esporte_Click()
    {
        apresentarConfronto("3");
    }
    
    private void btnPanelPerfilOnline_item_03_Games_Click()
    {
        apresentarConfronto("7");
    }
    
    private void btnPanelPerfilOnline_item_04_Mundo_Click()
    {
        apresentarConfronto("5");
    }
    
    private void btnPanelPerfilOnline_item_05_Ciencia_Click()
    {
        apresentarConfronto("4");
    }
    
    // FIM painel inicial visitar onLine.

    private void itemAmigoPanelPerfilEnviarMensagemClick()
    {
        // Reads its data from the children of this script's own transform, so it must be attached
        // to a friend list item that has those children.
        print("usuarioId:" + transform.Find("usuarioId").GetComponent<script_text>().texto);
        print("redeSocialId:" + transform.Find("redeSocialId").GetComponent<script_text>().texto);

        panel.abrir("panelPessoaConversa", 1);
        panel.fechar("panelPerfil", 1);

        // Passes Usuario.id as sender and the item's user as recipient, so abrirPanelConversa
        // picks the item's user as the other party. The item transform goes along as the prsp
        // reference.
        StartCoroutine(abrirPanelConversa("panelPerfil",
                                            transform.Find("icone").GetComponent<UITexture>().mainTexture,
                                            transform.Find("lblNome").GetComponent<UILabel>().text,
                                            Usuario.id,
                                            transform.Find("usuarioId").GetComponent<script_text>().texto,
                                            transform.Find("codigo").GetComponent<script_text>().texto,
                                            transform.Find("prsp").GetComponent<script_text>().texto,
                                            transform.Find("imagemEstiloId").GetComponent<script_text>().texto,
                                            transform.Find("usuarioOrigemId").GetComponent<script_text>().texto,
                                            transform.Find("redeSocialId").GetComponent<script_text>().texto,
                                            transform));
    }

    private void itemConversaPanelPerfilClick()
    {
        panel.abrir("panelPessoaConversa", 1);
        panel.fechar("panelPerfil", 1);

        // Sender and recipient come from the conversation item, in either order. The prospect and
        // origin values are empty and there is no prsp reference.
        StartCoroutine(abrirPanelConversa("panelPerfil",
                                            transform.Find("icone").GetComponent<UITexture>().mainTexture,
                                            transform.Find("lblNome").GetComponent<UILabel>().text,
                                            transform.Find("usuarioId_remetente").GetComponent<script_text>().texto,
                                            transform.Find("usuarioId_destinatario").GetComponent<script_text>().texto,
                                            transform.Find("codigo").GetComponent<script_text>().texto,
                                            string.Empty,
                                            transform.Find("imagemEstiloId").GetComponent<script_text>().texto,
                                            string.Empty,
                                            transform.Find("redeSocialId").GetComponent<script_text>().texto,
                                            null));
    }

    /// <summary>
    /// Must run as a coroutine, because it waits on the web request. It resets the conversation
    /// panel, stores the partner's parameters on the pessoaConversaParam objects and registers the
    /// send handler on the input's onSubmit. It then requests the thread and builds the message
    /// bubbles, laid out in the table.
    /// </summary>
    private IEnumerator abrirPanelConversa(string panelRetorno,
                                            Texture icone,
                                            string nome,
                                            string usuarioIdRemetente,
                                            string usuarioIdDestinatario,
                                            string codigo,
                                            string prospecto,
                                            string imagemEstiloId,
                                            string usuarioOrigemId,
                                            string redeSocialId,
                                            Transform prspRef)
    {
        // Delete starts disabled and tinted pink, (1, 0.75, 0.75). The selection counter is reset
        // to "0" further down.
        GameObject.Find("btnPanelPessoaConversaExcluirClick").GetComponent<Collider>().enabled = false;
        GameObject.Find("btnPanelPessoaConversaExcluirClick/Background").GetComponent<UISprite>().color = new Color(1f, 0.75f, 0.75f);
        
        GameObject.Find("pessoaConversaParamPrspRef").GetComponent<script_itemReferencia>().item = prspRef;

        EventDelegate.Add(GameObject.Find("txtEnviarMensagem_panelPessoaConversa").GetComponent<UIInput>().onSubmit, btnPanelPessoaConversaEnviarClick);

        GameObject.Find("pessoaConversaParamAtualizarAposExclusao").GetComponent<script_text>().texto = "0";

        script_tecla.adicionarVolta(GameObject.Find("btnPanelPessoaConversaFecharClick").transform);

        GameObject.Find("pessoaConversaPanelRetornoRef").GetComponent<script_text>().texto = panelRetorno;
        
        // A null icon leaves whatever texture the conversation header already showed.
        if (icone != null)
        {
            GameObject.Find("iconeUsuarioConversa").GetComponent<UITexture>().mainTexture = icone;
        }

        GameObject.Find("lblUsuarioConversaNome").GetComponent<UILabel>().text = nome;

        string pessoaConversaParamUsuarioId;

        // The other party is whichever id is not the current user. Example: sender "10" and
        // recipient "20" give "20" when Usuario.id is "10", and "10" when it is anything else.
        if (usuarioIdRemetente == Usuario.id)
        {
            pessoaConversaParamUsuarioId = usuarioIdDestinatario;
        }
        else
        {
            pessoaConversaParamUsuarioId = usuarioIdRemetente;
        }

        GameObject.Find("pessoaConversaParamUsuarioId").GetComponent<script_text>().texto = pessoaConversaParamUsuarioId;
        GameObject.Find("pessoaConversaParamCodigo").GetComponent<script_text>().texto = codigo;
        GameObject.Find("pessoaConversaParamPrsp").GetComponent<script_text>().texto = prospecto;
        GameObject.Find("pessoaConversaParamUsuarioOrigemId").GetComponent<script_text>().texto = usuarioOrigemId;
        GameObject.Find("pessoaConversaParamRedeSocialId").GetComponent<script_text>().texto = redeSocialId;
        GameObject.Find("pessoaConversaParamImagemEstiloId").GetComponent<script_text>().texto = imagemEstiloId;

        GameObject.Find("lblUsuarioConversaCarregando").GetComponent<UILabel>().enabled = true;
        GameObject.Find("quantidadeConversasSelecionadas").GetComponent<script_text>().texto = "0";
        fug.ativarDesativarBotao(GameObject.Find("btnPanelPessoaConversaDeselecionarTudoClick"), false, false);

        // Old bubbles are removed before the request, so the list never mixes two conversations.
        fug.eliminarChildren(GameObject.Find("panelPessoaConversaScrollView/table").transform);

        string url = fug.retornarUrlComunicacaoExterna();
        // int.Parse throws if either id is not numeric. Both ids are sent raw and in coded form,
        // each passed through Seguranca.Encrypt.
        int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
        int usuarioIdCod_outraPonta = fug.codificarId(int.Parse(pessoaConversaParamUsuarioId));
        string timezone = string.Empty;
        // Only the whole-hour part of the UTC offset is sent. Example: an offset of -3:00 gives
        // "-3", and +5:30 gives "5".
        timezone = System.TimeZone.CurrentTimeZone.GetUtcOffset(System.DateTime.Now).Hours.ToString();

        url = url + "db2.aspx?mtd=51&s=" + Seguranca.Encrypt(Usuario.id) +
            "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) +
            "&s3=" + Seguranca.Encrypt(pessoaConversaParamUsuarioId) +
            "&s4=" + Seguranca.Encrypt(usuarioIdCod_outraPonta.ToString()) +
            "&c=" + Seguranca.Encrypt(codigo) +
            "&tz=" + Seguranca.Encrypt(timezone);

        CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
        yield return cd.coroutine;
        string retornoWeb = cd.text;

        // The reply holds the "conversa" value among ";"-separated fields. Each "!" is turned back
        // into "=" before decryption, and the result must be valid XML or Parse throws.
        string xmlRetorno = Seguranca.Decrypt(fug.retornarValorSeparacao(retornoWeb, "conversa", ";").Replace("!", "="));
        print(xmlRetorno);
        
        XDocument xdoc = XDocument.Parse(xmlRetorno);
        
        Transform instanciaRef = GameObject.Find("panelPessoaConversa/itemConversaRef").GetComponent<script_itemReferencia>().item;
        Transform container = GameObject.Find("panelPessoaConversaScrollView/table").transform;
        
        Transform ultimaInstancia = null;
        
        // Only "conversa" elements become bubbles. ultimaInstancia keeps the last one so the view
        // can scroll to it; it stays null when the thread is empty.
        foreach (XElement childNode in xdoc.Root.Elements())
        {
            if (childNode.Name == "conversa")
            {
                Transform instancia = (Transform)Instantiate(instanciaRef);
                ultimaInstancia = instancia;
                
		        // The copy takes the container's scale and a zero local position; UITable
		        // positions it later.
		        instancia.parent = container;
		        instancia.localScale = container.localScale;
		        instancia.localPosition = new Vector3(0, 0, 0);	
		        instancia.gameObject.SetActive(true);
		        
		        // dataInclusao is read as "year/month/day" followed by a space and a time. Missing
		        // parts make the indexing or int.Parse throw.
		        string[] dataPartes = childNode.Element("dataInclusao").Value.Split(' ')[0].Split('/');
                int dia = int.Parse(dataPartes[2]);
                int mes = int.Parse(dataPartes[1]);
                int ano = int.Parse(dataPartes[0]);
                
                string data = fug.dataFormatada(childNode.Element("dataInclusao").Value.Split(' ')[0]);
                string hora = fug.horaFormatada(childNode.Element("dataInclusao").Value.Split(' ')[1]);
                string dataHora = string.Empty;
                
                // Messages from today show only the time; older ones show date and time.
                if (dia == System.DateTime.Today.Day && mes == System.DateTime.Today.Month && ano == System.DateTime.Today.Year)
                {
                    dataHora = hora;
                }
                else
                {
                    dataHora = data + " " + hora;
                }
                
                instancia.Find("id").GetComponent<script_text>().texto = childNode.Element("id").Value;
                instancia.Find("codigo").GetComponent<script_text>().texto = childNode.Element("codigo").Value;
                
                // A message whose sender is the current user uses the sent bubble; every other
                // message uses the received one. Each branch disables the collider and sprite of
                // the unused side.
                if (Usuario.id == childNode.Element("usuarioid_remetente").Value)
                {
                    instancia.Find("itemConversaRecebidaClick").GetComponent<Collider>().enabled = false;
                    instancia.Find("itemConversaRecebidaClick").GetComponent<UISprite>().enabled = false;
                    instancia.Find("itemConversaEnviadaClick").GetComponent<UISprite>().enabled = true;
                    
                    instancia.Find("itemConversaEnviadaClick/bg").GetComponent<UISprite>().enabled = true;                    
                    instancia.Find("setaEnviada").GetComponent<UISprite>().enabled = true;                    
                    // The text must be set first, because the heights below are read from this
                    // label's localSize. Example: a message 60 units tall gives a 100-unit date
                    // label and 110-unit bubble, background and border, all 419 wide.
                    instancia.Find("lblMensagemEnviada").GetComponent<UILabel>().text = childNode.Element("mensagem").Value;
                    
                    instancia.Find("lblDataHoraEnviada").GetComponent<UILabel>().text = dataHora;
                    instancia.Find("lblDataHoraEnviada").GetComponent<UILabel>().pivot = UIWidget.Pivot.Right;
                    instancia.Find("lblDataHoraEnviada").GetComponent<UILabel>().SetDimensions(419, (int)instancia.Find("lblMensagemEnviada").GetComponent<UILabel>().localSize.y + 40);
                    instancia.Find("lblDataHoraEnviada").GetComponent<UILabel>().pivot = UIWidget.Pivot.BottomRight;                    
                    instancia.Find("itemConversaEnviadaClick").GetComponent<UISprite>().SetDimensions(419, (int)instancia.Find("lblMensagemEnviada").GetComponent<UILabel>().localSize.y + 50);
                    instancia.Find("itemConversaEnviadaClick/bg").GetComponent<UISprite>().SetDimensions(419, (int)instancia.Find("lblMensagemEnviada").GetComponent<UILabel>().localSize.y + 50);                    
                    instancia.Find("itemConversaEnviadaClick/borda").GetComponent<UISprite>().SetDimensions(419, (int)instancia.Find("lblMensagemEnviada").GetComponent<UILabel>().localSize.y + 50);
                }
                else
                {
                    // Mirror of the sent layout, with left pivots so the date sits on the other
                    // side.
                    instancia.Find("itemConversaEnviadaClick").GetComponent<Collider>().enabled = false;
                    instancia.Find("itemConversaEnviadaClick").GetComponent<UISprite>().enabled = false;
                    instancia.Find("itemConversaRecebidaClick").GetComponent<UISprite>().enabled = true;
                    
                    instancia.Find("itemConversaRecebidaClick/bg").GetComponent<UISprite>().enabled = true;                    
                    instancia.Find("setaRecebida").GetComponent<UISprite>().enabled = true;                    
                    instancia.Find("lblMensagemRecebida").GetComponent<UILabel>().text = childNode.Element("mensagem").Value;
                    
                    instancia.Find("lblDataHoraRecebida").GetComponent<UILabel>().text = dataHora;
                    instancia.Find("lblDataHoraRecebida").GetComponent<UILabel>().pivot = UIWidget.Pivot.Left;
                    instancia.Find("lblDataHoraRecebida").GetComponent<UILabel>().SetDimensions(419, (int)instancia.Find("lblMensagemRecebida").GetComponent<UILabel>().localSize.y + 40);
                    instancia.Find("lblDataHoraRecebida").GetComponent<UILabel>().pivot = UIWidget.Pivot.BottomLeft;
                    instancia.Find("itemConversaRecebidaClick").GetComponent<UISprite>().SetDimensions(419, (int)instancia.Find("lblMensagemRecebida").GetComponent<UILabel>().localSize.y + 50);
                    instancia.Find("itemConversaRecebidaClick/bg").GetComponent<UISprite>().SetDimensions(419, (int)instancia.Find("lblMensagemRecebida").GetComponent<UILabel>().localSize.y + 50);                    
                    instancia.Find("itemConversaRecebidaClick/borda").GetComponent<UISprite>().SetDimensions(419, (int)instancia.Find("lblMensagemRecebida").GetComponent<UILabel>().localSize.y + 50);                    
                }
            }
        }
        
        GameObject.Find("lblUsuarioConversaCarregando").GetComponent<UILabel>().enabled = false;

        // The table and scroll view are refreshed only after all bubbles exist.
        GameObject.Find("panelPessoaConversaScrollView/table").GetComponent<UITable>().repositionNow = true;
        GameObject.Find("panelPessoaConversaScrollView").GetComponent<UIScrollView>().UpdateScrollbars();
        GameObject.Find("panelPessoaConversaScrollView").GetComponent<UIScrollView>().UpdatePosition();

        // Scrolling to the last message is skipped when nothing was loaded.
        if (ultimaInstancia != null)
        {
            StartCoroutine(fug.reposicionarScrollView(GameObject.Find("panelPessoaConversaScrollView"), ultimaInstancia));
        }
    }
    
    /// <summary>
    /// Waits 0.15 seconds, likely for layout to settle. It then takes the object's position in the
    /// panel's local space, ignores x, raises y by 170 and springs the panel to the negated point
    /// at strength 8. Example: an object at local y = -500 becomes -330, and the panel springs to
    /// +330.
    /// </summary>
    private IEnumerator reposicionarScrollView(GameObject dragPanel, Transform objeto)
    {
        yield return new WaitForSeconds(0.15f);
        Vector3 newPos = dragPanel.transform.worldToLocalMatrix.MultiplyPoint3x4(objeto.position);
        newPos.x = 0;
        newPos.y += 170;
        SpringPanel.Begin(dragPanel, -newPos, 8f);
    }
    
    public void btnPesquisar_panelEnviarMensagemClick()
    {
        // Clears the list and resets the load index to 0 before loading, so the search filter
        // starts again from the first friend.
        fug.eliminarChildren(GameObject.Find("mensagemPerfil/panelEnviarMensagem/table").transform);
        
        GameObject.Find("mensagemPerfil/panelEnviarMensagem").GetComponent<script_gerenciadorScrollView>().indiceUltimoItemCarregado = 0;
        GameObject.Find("mensagemPerfil/panelEnviarMensagem").GetComponent<script_gerenciadorScrollView>().carregarMaisAmigos_panelPerfilEnviarMensagem(GameObject.Find("txtPesquisar_panelEnviarMensagem").GetComponent<UIInput>().value);
        // Puts the panel back at its starting position and clip offset so the new results show
        // from the top, then refreshes the item images.
        GameObject.Find("mensagemPerfil/panelEnviarMensagem").transform.localPosition = new Vector3(-6,-65,0);
        GameObject.Find("mensagemPerfil/panelEnviarMensagem").GetComponent<UIPanel>().clipOffset = new Vector2(0, 24);
        GameObject.Find("mensagemPerfil/panelEnviarMensagem").GetComponent<script_gerenciadorScrollView>().atualizarImagens();
    }
}
