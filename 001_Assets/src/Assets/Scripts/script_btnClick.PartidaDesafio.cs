/*
 * Handles the friend-challenge part of the menu UI: adding a Facebook friend to a new match,
 * starting an online or sent challenge against a chosen friend, and answering a friend request. In
 * the Facebook path, the friend's profile JSON goes to the game server. The reply fills the
 * matching row of the new-match table and the local friend XML in Usuario.xdoc, then the friend's
 * icon is downloaded before the new-match panel opens. The challenge paths share state through
 * Usuario and the _gerenciadorGameShow component, mainly categoriaId, categoriaId_retornoDesafio,
 * procurandoAdversario, modo, modoJogoOnline and adversario. Order matters: the online and send
 * paths switch category and save the previous one, and the back button later restores it.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Linq;

public partial class script_btnClick : MonoBehaviour
{

    //novaPartida amigo

    IEnumerator novaPartidaValidarAmigoFacebook_coroutine_continuacao(string facebookId, string retornoWeb, string requestDialog)
    {
        // first_name and last_name are indexed directly, so a profile missing either key throws
        // here before any server request is made, while gender and locale below are optional.
        var result = MiniJSON.Json2.Deserialize(retornoWeb) as System.Collections.Generic.Dictionary<string, object>;

        string first_name = result["first_name"].ToString();
        string last_name = result["last_name"].ToString();
        // Starts from a guess: "male" by default, or "female" when the territory is "31" and the
        // first name ends in a lowercase "a"; an explicit gender in the JSON replaces either
        // guess.
        string gender = "male";
        if (Usuario.territorioId() == "31" && first_name.EndsWith("a"))
        {
            gender = "female";
        }
        // The empty catch absorbs the exception that the indexer throws for a missing "gender"
        // key, so the guessed value is kept.
        try
        {
            if (result["gender"] != null)
            {
                gender = result["gender"].ToString();
            }
        }
        catch { }

        // When the profile has no "locale" key, an empty string is sent as the l parameter.
        string locale = string.Empty;
        try
        {
            if (result["locale"] != null)
            {
                locale = result["locale"].ToString();
            }
        }
        catch { }

        string url = fug.retornarUrlComunicacaoExterna();
        // The user id is sent twice, once as is and once after codificarId, with every parameter
        // encrypted on its own before being appended.
        int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
        url = url + "db2.aspx?mtd=84&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&g=" + Seguranca.Encrypt(Usuario.campoValor("guidTemp")) + "&f=" + Seguranca.Encrypt(facebookId) + "&fn=" + Seguranca.Encrypt(first_name) + "&ln=" + Seguranca.Encrypt(last_name) + "&gn=" + Seguranca.Encrypt(gender) + "&l=" + Seguranca.Encrypt(locale) + "&rd=" + Seguranca.Encrypt(requestDialog);
        // Waiting on cd.coroutine and then reading cd.text yields the server's response body as a
        // string.
        CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
        yield return cd.coroutine;
        retornoWeb = cd.text;

        // The reply is read as named values split by ";", and each friend field is pulled out by
        // its key.
        string amigo_usuarioId = fug.retornarValorSeparacao(retornoWeb, "amigo_usuarioId", ";");
        string amigo_imagemEstiloId = fug.retornarValorSeparacao(retornoWeb, "amigo_imagemEstiloId", ";");
        string amigo_personagemGuid = fug.retornarValorSeparacao(retornoWeb, "amigo_personagemGuid", ";");
        string amigo_imagemPersonalizada = fug.retornarValorSeparacao(retornoWeb, "amigo_imagemPersonalizada", ";");
        string amigo_codigoSeguranca = fug.retornarValorSeparacao(retornoWeb, "amigo_codigoSeguranca", ";");
        string amigo_prospecto = fug.retornarValorSeparacao(retornoWeb, "amigo_prospecto", ";");

        // Scans the new-match table for friend rows with this Facebook id; the loop stops at the
        // first such row whose usuarioId is still empty and gives it the id returned by the
        // server.
        Transform table = panel.Find("panelPartidaDesafio","panelNovaPartida/table");
        int cc = table.childCount;
        for (int i = 0; i <= cc - 1; i++)
        {
            if (table.GetChild(i).name.Contains("AmigoPanelNovaPartidaClick"))
            {
                if (table.GetChild(i).Find("redeSocialId").GetComponent<script_text>().texto == facebookId)
                {
                    // When requestDialog is "1", every matching row passed before the break gets
                    // prsp reset to "0", including rows that already had a usuarioId.
                    if (requestDialog == "1")
                    {
                        table.GetChild(i).Find("prsp").GetComponent<script_text>().texto = "0";
                    }

                    if (table.GetChild(i).Find("usuarioId").GetComponent<script_text>().texto == string.Empty)
                    {
                        table.GetChild(i).Find("usuarioId").GetComponent<script_text>().texto = amigo_usuarioId;
                        break;
                    }
                }
            }
        }

        bool amigoUsuarioIdExistente = false;
        XElement xeAmigoFacebookIdExistente = null;
        // Searches the local friend list and stops at the first amigo node that matches by user id
        // or, failing that, by Facebook id.
        foreach (XElement childNode in Usuario.xdoc.Root.Elements())
        {
            if (childNode.Name == "amigo")
            {
                // With requestDialog "1", a matching node first has its usuarioId set to "0". As a
                // result, a node found by Facebook id falls through to the redeSocialId branch and
                // is later given the new id. A node matching only by user id is cleared and the
                // search continues. This holds unless the server returned "0" as the id.
                if (requestDialog == "1")
                {
                    if (childNode.Element("usuarioId").Value == amigo_usuarioId || childNode.Element("redeSocialId").Value == facebookId)
                    {
                        childNode.Element("usuarioId").Value = "0";
                    }
                }

                // Within one node, a user-id match takes precedence, and it means the friend is
                // already stored, so nothing is written below.
                if (childNode.Element("usuarioId").Value == amigo_usuarioId)
                {
                    amigoUsuarioIdExistente = true;
                    break;
                }
                else if (childNode.Element("redeSocialId").Value == facebookId)
                {                    
                    xeAmigoFacebookIdExistente = childNode;
                    break;
                }
            }
        }

        string amigo_nome = first_name + " " + last_name;

        // There are three outcomes: the id is already present and nothing changes; only the
        // Facebook id is present and that node's usuarioId is updated in place; or neither is
        // present and a complete new amigo node is appended and saved with atualizarLocal.
        if (amigoUsuarioIdExistente == false)
        {
            if (xeAmigoFacebookIdExistente != null)
            {
                xeAmigoFacebookIdExistente.Element("usuarioId").Value = amigo_usuarioId;
            }
            else
            {
                XElement xeAmigo = new XElement("amigo");

                xeAmigo.Add(new XElement("usuarioId"));
                xeAmigo.Element("usuarioId").Value = amigo_usuarioId;

                xeAmigo.Add(new XElement("usuarioOrigemId"));
                xeAmigo.Element("usuarioOrigemId").Value = "1"; //origem altomatico do sistema, entao independente da origem do usuario facebook vai ser 1

                xeAmigo.Add(new XElement("dataUltimoConvite"));
                // The date is built from the local clock as year, two-digit month and two-digit
                // day joined by "/", so month 3 and day 5 become "03" and "05".
                xeAmigo.Element("dataUltimoConvite").Value = System.DateTime.Now.Year.ToString() + "/" + System.DateTime.Now.Month.ToString("D2") + "/" + System.DateTime.Now.Day.ToString("D2"); ;

                xeAmigo.Add(new XElement("codigo"));
                xeAmigo.Element("codigo").Value = amigo_codigoSeguranca;

                xeAmigo.Add(new XElement("imagemEstiloId"));
                xeAmigo.Element("imagemEstiloId").Value = amigo_imagemEstiloId;

                xeAmigo.Add(new XElement("personagemGuid"));
                xeAmigo.Element("personagemGuid").Value = amigo_personagemGuid;

                xeAmigo.Add(new XElement("imagemPersonalizada"));
                xeAmigo.Element("imagemPersonalizada").Value = amigo_imagemPersonalizada;

                xeAmigo.Add(new XElement("prsp"));
                // New friends always start with prsp "0", the same value that the table rows get
                // when requestDialog is "1".
                xeAmigo.Element("prsp").Value = "0";

                xeAmigo.Add(new XElement("redeSocialId"));
                xeAmigo.Element("redeSocialId").Value = facebookId;

                xeAmigo.Add(new XElement("nome"));
                xeAmigo.Element("nome").Value = amigo_nome;

                Usuario.xdoc.Root.Add(xeAmigo);
                Usuario.atualizarLocal();
            }
        }

        // The icon source depends on the style id. "1" uses the personagemGuid image on the game
        // server, "3" uses the imagemPersonalizada image there, and "2" uses Facebook's public
        // picture endpoint. Any other value leaves the URL empty.
        string urlImagem = string.Empty;

        if (amigo_imagemEstiloId == "1")
        {
            // codigoPasta is empty, so the path is just "pimgs/" followed by the id and ".jpg".
            string codigoPasta = string.Empty;
            urlImagem = fug.retornarUrlComunicacaoExterna() + "pimgs/" + codigoPasta + amigo_personagemGuid + ".jpg";
        }
        else if (amigo_imagemEstiloId == "3")
        {
            string codigoPasta = string.Empty;
            urlImagem = fug.retornarUrlComunicacaoExterna() + "pimgs/" + codigoPasta + amigo_imagemPersonalizada + ".jpg";
        }
        else if (amigo_imagemEstiloId == "2")
        {
            urlImagem = "http://graph.facebook.com/" + facebookId + "/picture?type=square";
        }

        // The texture is read before the error check. If there is an error, the shared handler
        // restores the panels and shows the message, and the coroutine stops before the new-match
        // panel is opened.
        WWW www = new WWW(urlImagem);
        yield return www;
        Texture icone = www.texture;
        if (www.error != null && www.error.Length > 0)
        {
            novaPartidaValidarAmigoFacebook_coroutine_tratamentoErro(www.error);
            www.Dispose();
            yield break;
        }
        www.Dispose();

        // On success the waiting panel is swapped back for the challenge panel, and the friend,
        // with the downloaded icon, is handed to abrirPanelNovaPartidaComAmigo under the current
        // category.
        panel.abrir("panelPartidaDesafio", 1);
        panel.fechar("panelAguarde", 1);

        abrirPanelNovaPartidaComAmigo(Usuario.categoriaId.ToString(), amigo_usuarioId, amigo_nome, "1", facebookId, icone);
    }

    /// <summary>
    /// This is the error exit for the Facebook friend flow; it makes the same panel swap as the
    /// success path so the UI is not left on the waiting screen, then logs the error and shows it
    /// in a message box.
    /// </summary>
    void novaPartidaValidarAmigoFacebook_coroutine_tratamentoErro(string erro)
    {
        panel.abrir("panelPartidaDesafio", 1);
        panel.fechar("panelAguarde", 1);
        Debug.LogError(erro);
        panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(erro, string.Empty, string.Empty);
    }

    /// <summary>
    /// Reports a failed Facebook request by showing and printing the last error message stored on
    /// the _Facebook object's script_Facebook2 component.
    /// </summary>
    void btnFacebookNovaPartidaClick_requestErroFacebook()
    {
        panel.abrir("panelPartidaDesafio", 1);
        panel.fechar("panelAguarde", 1);
        panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("_Facebook").GetComponent<script_Facebook2>().ultimaMensagemErro, "erro", 1.5f, "erro");
        print(GameObject.Find("_Facebook").GetComponent<script_Facebook2>().ultimaMensagemErro);
    }

    //partida desafio
        void btnPartidaDesafioModoCancelarClick()
    {
        // Cancel and back share one path, so cancelling also restores the category and stops any
        // search.
        btnPartidaDesafioModoVoltarClick();
    }

    /// <summary>
    /// Ends the challenge-mode screen; the status label being enabled is how this method knows that
    /// an online search or a send was started.
    /// </summary>
    void btnPartidaDesafioModoVoltarClick()
    {
        //trata para voltar a categoria antiga caso ele tenha mudado
        if (Usuario.categoriaId_retornoDesafio != 0)
        {
            // The saved category is put back and the field is reset to 0, so a later back press
            // does not restore it a second time.
            Usuario.categoriaId = Usuario.categoriaId_retornoDesafio;
            Usuario.categoriaId_retornoDesafio = 0;
            btnCategoriaClick_configurarAparenciaCategoria();
        }

        btnCategoriaClick_configurarAparenciaCategoria();
        panel.fechar("panelPartidaDesafioModo", 4);
        panel.fechar("panelProcurandoParticipantesCampeonato", 1);
        script_tecla.removerVolta();

        // Both the online and send buttons enable lblStatus, so this block runs after either one.
        if (panel.Find("panelPartidaDesafioModo", "lblStatus").GetComponent<UILabel>().enabled == true)
        {
            // Clearing procurandoAdversario is what makes a running online coroutine abort after
            // its server call returns.
            GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().procurandoAdversario = false;
            GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().desconectarJogador();

            string url = fug.retornarUrlComunicacaoExterna();
            int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
            url = url + "db2.aspx?mtd=33&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString());
            // The request is created but not waited on, and its response is not read.
            CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
        }
    }

    void btnPartidaDesafioModoOnlineClick()
    {
        // Disables both action buttons and leaves only cancel active while the connection is being
        // set up.
        panel.Find("panelPartidaDesafioModo", "lblModoPartida").GetComponent<UILabel>().enabled = false;
        panel.Find("panelPartidaDesafioModo", "lblStatus").GetComponent<UILabel>().enabled = true;
        panel.Find("panelPartidaDesafioModo", "lblStatus").GetComponent<UILabel>().text = GameObject.Find("txtEstabelecendoConexao").GetComponent<script_text>().texto;
        fug.ativarDesativarBotao(panel.Find("panelPartidaDesafioModo", "btnPartidaDesafioEnviarDesafioClick").gameObject, false, false);
        fug.ativarDesativarBotao(panel.Find("panelPartidaDesafioModo", "btnPartidaDesafioModoOnlineClick").gameObject, false, false);
        fug.ativarDesativarBotao(panel.Find("panelPartidaDesafioModo", "btnPartidaDesafioModoCancelarClick").gameObject, true, true);

        // The friend's id comes from the panel's hidden usuarioId text; int.Parse throws if that
        // text is empty or not numeric.
        int usuarioId_amigo = int.Parse(panel.Find("panelPartidaDesafioModo", "usuarioId").GetComponent<script_text>().texto);
        StartCoroutine(btnPartidaDesafioModoOnlineClick_coroutine(usuarioId_amigo));
    }

    IEnumerator btnPartidaDesafioModoOnlineClick_coroutine(int usuarioId_amigo)
    {
        string categoriaId = panel.Find("panelPartidaDesafioModo", "categoriaId").GetComponent<script_text>().texto;
        // If the challenge uses a different category, the current one is saved in
        // categoriaId_retornoDesafio so that back can restore it.
        if (Usuario.categoriaId != int.Parse(categoriaId))
        {
            Usuario.categoriaId_retornoDesafio = Usuario.categoriaId;
            Usuario.categoriaId = int.Parse(categoriaId);
            btnCategoriaClick_configurarAparenciaCategoria();
        }

        //reseta

        string url = string.Empty;
        int usuarioIdCod = 0;
        CoroutineWithData cd = null;

        // An existing connection is dropped, and its server request is awaited, before a new
        // search starts.
        if (GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().jogadorConectado == true)
        {
            GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().desconectarJogador();

            url = fug.retornarUrlComunicacaoExterna();
            usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
            url = url + "db2.aspx?mtd=33&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString());
            cd = new CoroutineWithData(this, fug.w(url));
            yield return cd.coroutine;
        }

        // The flag is set before the request so that a back or cancel pressed while the request is
        // pending can clear it and stop the search below.
        GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().procurandoAdversario = true;
        url = fug.retornarUrlComunicacaoExterna();
        usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
        url = url + "db2.aspx?mtd=83&c=" + Seguranca.Encrypt(categoriaId) + "&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString());
        cd = new CoroutineWithData(this, fug.w(url));
        yield return cd.coroutine;
        string retornoWeb = cd.text;

        if (GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().procurandoAdversario == false)
        {
            print("abortando procura de adversario");
            yield break;
        }

        Debug.Log("Retorno: " + retornoWeb);

        // The address of the server that handles the match search is taken from the "servidor"
        // value of the reply.
        string enderecoServidor = fug.retornarValorSeparacao(retornoWeb, "servidor", ";");

        // The key puts the smaller numeric id first so both players build the same key; for ids 42
        // and 17 in category 5 both sides get "17_5_42".
        string separador = "_" + categoriaId + "_";
        if (int.Parse(Usuario.id) < usuarioId_amigo)
        {
            Usuario.chavePartidaDesafio = Usuario.id + separador + usuarioId_amigo.ToString();
        }
        else
        {
            Usuario.chavePartidaDesafio = usuarioId_amigo.ToString() + separador + Usuario.id;
        }

        // The mode and online mode code must be set before nodeProcurarAdversario starts the
        // search on that server.
        GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().modo = modoJogo.partidaDesafioOnline;
        GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().modoJogoOnline = "2";
        GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().nodeProcurarAdversario(enderecoServidor);        
    }

    void btnPartidaDesafioEnviarDesafioClick()
    {
        // Unlike the online path, this one leaves the cancel button untouched while the questions
        // load.
        panel.Find("panelPartidaDesafioModo", "lblModoPartida").GetComponent<UILabel>().enabled = false;
        panel.Find("panelPartidaDesafioModo", "lblStatus").GetComponent<UILabel>().enabled = true;
        panel.Find("panelPartidaDesafioModo", "lblStatus").GetComponent<UILabel>().text = GameObject.Find("txtCarregandoQuestoes").GetComponent<script_text>().texto;
        fug.ativarDesativarBotao(panel.Find("panelPartidaDesafioModo", "btnPartidaDesafioEnviarDesafioClick").gameObject, false, false);
        fug.ativarDesativarBotao(panel.Find("panelPartidaDesafioModo", "btnPartidaDesafioModoOnlineClick").gameObject, false, false);

        // An empty idioma means the opponent's data is not on the panel yet, so it is fetched from
        // the server; otherwise the hidden texts already hold everything needed.
        if (panel.Find("panelPartidaDesafioModo", "idioma").GetComponent<script_text>().texto == string.Empty)
        {
            StartCoroutine(btnPartidaDesafioEnviarDesafioClick_coroutine());
        }
        else
        {
            string usuarioId = panel.Find("panelPartidaDesafioModo", "usuarioId").GetComponent<script_text>().texto;
            string imagemEstiloId = panel.Find("panelPartidaDesafioModo", "imagemEstiloId").GetComponent<script_text>().texto;
            string personagemGuid = panel.Find("panelPartidaDesafioModo", "personagemGuid").GetComponent<script_text>().texto;
            string redeSocialId = panel.Find("panelPartidaDesafioModo", "redeSocialId").GetComponent<script_text>().texto;
            string usuarioOrigemId = panel.Find("panelPartidaDesafioModo", "usuarioOrigemId").GetComponent<script_text>().texto;
            string nivel = panel.Find("panelPartidaDesafioModo", "nivel").GetComponent<script_text>().texto;
            string imagemPersonalizada = panel.Find("panelPartidaDesafioModo", "imagemPersonalizada").GetComponent<script_text>().texto;
            string idioma = panel.Find("panelPartidaDesafioModo", "idioma").GetComponent<script_text>().texto;

            btnPartidaDesafioEnviarDesafioClick_continuacao(usuarioId, imagemEstiloId, personagemGuid, redeSocialId, usuarioOrigemId, nivel, imagemPersonalizada, idioma);            
        }
    }

    IEnumerator btnPartidaDesafioEnviarDesafioClick_coroutine()
    {
        script_gerenciadorGameShow gs = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>();

        string url = fug.retornarUrlComunicacaoExterna();
        int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
        string usuarioId_donoPerfil = panel.Find("panelPartidaDesafioModo", "usuarioId").GetComponent<script_text>().texto;
        // The uoid parameter is sent with no value.
        url = url + "db2.aspx?mtd=85&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&s3=" + Seguranca.Encrypt(usuarioId_donoPerfil) + "&g=" + Seguranca.Encrypt(Usuario.campoValor("guidTemp")) + "&uoid=";
        CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
        yield return cd.coroutine;
        string retornoWeb = cd.text;

        // The "xml" value has each "!" turned back into "=" before it is decrypted and parsed.
        string xmlRetorno = Seguranca.Decrypt(fug.retornarValorSeparacao(retornoWeb, "xml", ";").Replace("!","="));
        print(xmlRetorno);
        XDocument xdoc = XDocument.Parse(xmlRetorno);

        string categoriaId = panel.Find("panelPartidaDesafioModo", "categoriaId").GetComponent<script_text>().texto;
        string pontuacaoTodasTemporadas_donoPerfil = "0";
        // Looks for the score row of the challenge category. The pair stores the smaller id as
        // usuarioId1_menorId, so when the current user is that id the opponent's score is the
        // other column, and the reverse otherwise. If no row matches, the score stays "0"; if
        // several match, the last one wins.
        foreach (XElement childNode in xdoc.Root.Elements())
        {
            if (childNode.Name == "usuarioPontuacaoCategoria")
            {
                if (childNode.Element("categoriaId").Value == categoriaId)
                {
                    if (Usuario.id == childNode.Element("usuarioId1_menorId").Value)
                    {
                        pontuacaoTodasTemporadas_donoPerfil = childNode.Element("pontuacaoTodasTemporadas_usuarioId2_maiorId").Value;
                    }
                    else
                    {
                        pontuacaoTodasTemporadas_donoPerfil = childNode.Element("pontuacaoTodasTemporadas_usuarioId1_menorId").Value;
                    }
                }
            }
        }
        // The opponent's level is derived from their score over all seasons in this category.
        string nivel = fug.retornarNivelPelaPontuacao(int.Parse(pontuacaoTodasTemporadas_donoPerfil)).ToString();

        // informacoesAdicionais and each child read here must be present, or the Value access
        // throws.
        XElement cn = xdoc.Root.Element("informacoesAdicionais");
        btnPartidaDesafioEnviarDesafioClick_continuacao(cn.Element("usuarioId_donoPerfil").Value, cn.Element("imagemEstiloId").Value, cn.Element("personagemGuid").Value, cn.Element("redeSocialId").Value, cn.Element("usuarioOrigemId").Value, nivel, cn.Element("imagemPersonalizada").Value, cn.Element("idioma").Value);
    }

    /// <summary>
    /// Both send paths end here: the opponent's data goes into gs.adversario as player number 2,
    /// and the name is read from the panel label.
    /// </summary>
    void btnPartidaDesafioEnviarDesafioClick_continuacao(string usuarioId, string imagemEstiloId, string personagemGuid, string redeSocialId, string usuarioOrigemId, string nivel, string imagemPersonalizada, string idioma){
        script_gerenciadorGameShow gs = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>();
        gs.adversario.nome = panel.Find("panelPartidaDesafioModo", "lblNome").GetComponent<UILabel>().text;
        gs.adversario.usuarioId = usuarioId;
        gs.adversario.imagemEstiloId = imagemEstiloId;
        gs.adversario.personagemGuid = personagemGuid;
        gs.adversario.redeSocialId = redeSocialId;
        gs.adversario.usuarioOrigemId = usuarioOrigemId;
        gs.adversario.jogadorNumero = 2;
        gs.adversario.nivel = nivel;
        gs.adversario.imagemPersonalizada = imagemPersonalizada;
        gs.adversario.imagemEstiloId = imagemEstiloId;
        gs.adversario.idioma = idioma;

        //trata para retornar a categoria antiga caso o retorno do usuario seja diferente da atual atual
        string categoriaId = panel.Find("panelPartidaDesafioModo", "categoriaId").GetComponent<script_text>().texto;
        if (Usuario.categoriaId != int.Parse(categoriaId))
        {
            Usuario.categoriaId_retornoDesafio = Usuario.categoriaId;
            Usuario.categoriaId = int.Parse(categoriaId);
            btnCategoriaClick_configurarAparenciaCategoria();
        }
              
        // The icon already shown on the mode panel is reused on the sent-challenge, match-info and
        // presentation panels, so the opponent's image is not downloaded again.
        Texture icone = panel.Find("panelPartidaDesafioModo", "icone").GetComponent<UITexture>().mainTexture;
        panel.Find("panelDesafioEnviado", "db_btnFinalPartida_04_PerfilClick/Texture").GetComponent<UITexture>().mainTexture = icone;
        panel.Find("panelPartidaOnlineInfo", "iconePartidaInfo_Adversario").GetComponent<UITexture>().mainTexture = icone;
        panel.Find("panelApresentacaoParticipantes1", "iconeAp1_Adversario").GetComponent<UITexture>().mainTexture = icone;

        // The mode and online mode code must be set before iniciarPartidaConfiguracao runs.
        gs.modo = modoJogo.partidaEnviandoDesafio;
        gs.modoJogoOnline = "4";
        StartCoroutine(gs.iniciarPartidaConfiguracao());
    }

    //confirmacao amizade
    void btnPanelPerfilOnlinePedidoAmizadeAceitarClick()
    {
        // "1" is the accept answer for the shared handler.
        btnPanelPerfilOnlinePedidoAmizadeAceitarRecusarClick("1");
    }

    void btnPanelPerfilOnlinePedidoAmizadeRecusarClick()
    {
        // "0" is the refuse answer for the shared handler.
        btnPanelPerfilOnlinePedidoAmizadeAceitarRecusarClick("0");
    }

    void btnPanelPerfilOnlinePedidoAmizadeAceitarRecusarClick(string aceitar)
    {
        // Replaces the pending-request controls with the add/remove friend button and clears the
        // waiting-for-approval flag, so the profile no longer shows a pending request. The friend
        // button is then set up from the answer.
        panel.Find("panelPerfilOnline", "lblPedidoAmizade").GetComponent<UILabel>().enabled = false;
        fug.ativarDesativarBotao(panel.Find("panelPerfilOnline", "btnPanelPerfilOnlinePedidoAmizadeAceitarClick").gameObject, false, false);
        fug.ativarDesativarBotao(panel.Find("panelPerfilOnline", "btnPanelPerfilOnlinePedidoAmizadeRecusarClick").gameObject, false, false);
        fug.ativarDesativarBotao(panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineAdicionarRemoverAmigoClick").gameObject, true, true);
        panel.Find("panelPerfilOnline", "informacoesAdicionais_aguardandoVoceAprovarAmizade").GetComponent<script_text>().texto = "0";
        panelPerfilOnline_configurarBotaoAmizade(aceitar);

        // The profile owner's details are read from the panel's title label and hidden texts and
        // passed, with the answer, to the handler shared with other places that accept or refuse
        // requests.
        string nome = panel.Find("panelPerfilOnline", "lblPerfilTitulo").GetComponent<UILabel>().text;
        string usuarioId_donoPerfil = panel.Find("panelPerfilOnline", "usuarioId_donoPerfil").GetComponent<script_text>().texto;
        string usuarioCodigo_donoPerfil = panel.Find("panelPerfilOnline", "usuarioCodigo_donoPerfil").GetComponent<script_text>().texto;
        string imagemEstiloId_donoPerfil = panel.Find("panelPerfilOnline", "imagemEstiloId_donoPerfil").GetComponent<script_text>().texto;
        string usuarioOrigemId_donoPerfil = panel.Find("panelPerfilOnline", "usuarioOrigemId_donoPerfil").GetComponent<script_text>().texto;
        string redeSocialId_donoPerfil = panel.Find("panelPerfilOnline", "redeSocialId_donoPerfil").GetComponent<script_text>().texto;
        string personagemGuid_donoPerfil = panel.Find("panelPerfilOnline", "personagemGuid_donoPerfil").GetComponent<script_text>().texto;
        string imagemPersonalizada_donoPerfil = panel.Find("panelPerfilOnline", "imagemPersonalizada_donoPerfil").GetComponent<script_text>().texto;

        aceitarRecusarPedidoAmizade_processoComum(aceitar, nome, usuarioId_donoPerfil, usuarioCodigo_donoPerfil, imagemEstiloId_donoPerfil, usuarioOrigemId_donoPerfil, redeSocialId_donoPerfil, personagemGuid_donoPerfil, imagemPersonalizada_donoPerfil);
    }
}
