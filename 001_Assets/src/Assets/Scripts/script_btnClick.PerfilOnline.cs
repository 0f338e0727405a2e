/*
 * Handles clicks from the online profile panel, the challenge list and the question-review panel.
 * Each handler reads user data from hidden script_text fields, either inside a named panel through
 * panel.Find or under the clicked item, updates the NGUI widgets at once and then opens another
 * panel or sends a request. Every request has the same shape: the base URL from
 * fug.retornarUrlComunicacaoExterna, a db2.aspx method code, the current user id both plain and
 * passed through fug.codificarId, and the temporary guid, each value passed through
 * Seguranca.Encrypt. The deletion flows take two clicks: the first stores the ids in a confirm
 * panel, and the "Sim" handler closes that panel through the "Nao" handler and reads the ids back.
 * Only abrirPanelAvaliarQuestoes and recuperarImagemPerfilPersonagem wait for their downloads; the
 * other handlers start their request and never read the reply.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using System;

using UnityEngine;


public partial class script_btnClick : MonoBehaviour
{

	//coloquei esta função para pegar o evento click do botão
	void btnPanelPerfilOnlineAdicionarRemoverAmigoClick()
	{		
		// The "LabelIcone" text picks the action: "-" opens the removal confirmation and "+" sends
		// a friend request. When the label is disabled, both tests fail and the click does
		// nothing.
		if (transform.Find("LabelIcone").GetComponent<UILabel>().enabled && transform.Find("LabelIcone").GetComponent<UILabel>().text == "-")
		{
			//confirma com o usuario se deseja excluir o amigo
			panel.abrir("panelAmigoConfirmarExclusao", 4);

            // Pairs with the removerVolta call in btnAmigoExcluirNaoClick, which runs whether the
            // user answers no or yes.
            script_tecla.adicionarVolta(panel.Find("panelAmigoConfirmarExclusao", "btnAmigoExcluirNaoClick").transform);
        }
		else if (transform.Find("LabelIcone").GetComponent<UILabel>().enabled && transform.Find("LabelIcone").GetComponent<UILabel>().text == "+")
		{
			//verifica requisitos caso for amigo seguidor ou seguidor
			string perfilRemetente_acabouDeDisputarUmaPartida = panel.Find("panelPerfilOnline", "informacoesAdicionais_acabouDeDisputarUmaPartida").GetComponent<script_text>().texto;
			string perfilRemetente_nivelPrivacidadePedidoAmizadeId = panel.Find("panelPerfilOnline", "informacoesAdicionais_nivelPrivacidadePedidoAmizadeId").GetComponent<script_text>().texto;

			// Level "2" blocks the request only while acabouDeDisputarUmaPartida is "0"; any other
			// value there lets level 2 through. Level "3" blocks it in every case. Example: "1"
			// and "2" passes, "0" and "2" shows the status-2 message.
			if (perfilRemetente_acabouDeDisputarUmaPartida == "0" && perfilRemetente_nivelPrivacidadePedidoAmizadeId == "2")
			{
				panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgErroPedidoAmizade_status2").GetComponent<script_text>().texto, string.Empty, string.Empty);
				
				// Returning here leaves the button unchanged, so the user can click it again.
				return;
			}
			else if (perfilRemetente_nivelPrivacidadePedidoAmizadeId == "3")
			{
				panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txMsgErroPedidoAmizade_status3").GetComponent<script_text>().texto, string.Empty, string.Empty);
				
				return;
			}
			
			// The "+" label is disabled before the request is built, so later clicks fail both
			// branch tests while the button shows the waiting text and icon.
			transform.Find("LabelIcone").GetComponent<UILabel>().enabled = false;
			transform.Find("Label").GetComponent<UILabel>().text = GameObject.Find("txtAguardandoAprovacao").GetComponent<script_text>().texto;
			transform.Find("iconeAguarde").GetComponent<UISprite>().enabled = true;


			// int.Parse throws on an empty or non-numeric field, and by then the button has
			// already switched to its waiting look.
			int usuarioIdParaEnviarPedidoAmizade = int.Parse(panel.Find("panelPerfilOnline", "usuarioId_donoPerfil").GetComponent<script_text>().texto);

			// The owner id and the target id are each sent twice: plain as s and s3, and after
			// codificarId as s2 and s4, all of them encrypted.
			int encrypt_ownerId = fug.codificarId(int.Parse(Usuario.id));//2
			int encrypt_userid = fug.codificarId(usuarioIdParaEnviarPedidoAmizade);//1
			
			string codigo_uid = panel.Find("panelPerfilOnline", "usuarioCodigo_donoPerfil").GetComponent<script_text>().texto;
			
			string url = fug.retornarUrlComunicacaoExterna();
			//http://127.0.0.1:11000/db2.aspx?x=campo_uid
			//2=db2, 64=nSeguidores, 65=nCoProdutores, 70=buscarUsuarioPorId, 71=getIdIdioma, 72=voueSerSeguidor, 
			//10=login, 20=logout, 30=buscarHistorico, 40=desafiar, 50=buscarDesafios_novos,buscarDesafios_finalizados, 60=buscarPedidosAmizade
			//69=buscarUsuarios, 80=getIdRedeSocial, 
			url += "db2.aspx?mtd=72"
				+ "&s=" + Seguranca.Encrypt(Usuario.id) +"&s2=" +  Seguranca.Encrypt(encrypt_ownerId.ToString())
				+ "&s3=" + Seguranca.Encrypt(usuarioIdParaEnviarPedidoAmizade.ToString()) +"&s4=" + Seguranca.Encrypt(encrypt_userid.ToString())
				+ "&g=" + Seguranca.Encrypt(Usuario.campoValor("guidTemp"))
				+ "&c=" + Seguranca.Encrypt(codigo_uid);
			
			// Only starts the request; the reply is not read here, so the button stays in its
			// waiting state after this method.
			CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
		}	
		
	}
	
	//coloquei esta função para pegar o evento click do botão
	void btnPanelPerfilOnlineBatePapoClick()
	{
		//privacidade
		if (transform.Find("iconeBloqueado").GetComponent<UISprite>().enabled)
		{
			//verificar se nao é amigo ou parceiro ou desafio no ultimos 30 dias
			string nivelPrivacidadeBatePapoId = panel.Find("panelPerfilOnline", "informacoesAdicionais_nivelPrivacidadeBatePapoId").GetComponent<script_text>().texto;
			
			// Only levels "2", "3" and "4" show a message. Any other level with the lock icon on
			// returns without any feedback.
			if (nivelPrivacidadeBatePapoId == "2")
			{
				panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgErroBateBapo_status2").GetComponent<script_text>().texto, string.Empty, string.Empty);
			}
			else if (nivelPrivacidadeBatePapoId == "3" || nivelPrivacidadeBatePapoId == "4")
			{
				panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgErroBatePapo_status3ou4").GetComponent<script_text>().texto, string.Empty, string.Empty);
			}
			
			return;
		}

		// The visible profile title is used as the contact's name.
		string nome = panel.Find("panelPerfilOnline", "lblPerfilTitulo").GetComponent<UILabel>().text;

		//idUsuario destino (quem receberá o desafio)
		string usuarioId = panel.Find("panelPerfilOnline", "usuarioId_donoPerfil").GetComponent<script_text>().texto;
		string redeSocialId = panel.Find("panelPerfilOnline", "redeSocialId_donoPerfil").GetComponent<script_text>().texto;
		string imagemEstiloId = panel.Find("panelPerfilOnline", "imagemEstiloId_donoPerfil").GetComponent<script_text>().texto;
		
		string usuarioCodigo = panel.Find("panelPerfilOnline", "usuarioCodigo_donoPerfil").GetComponent<script_text>().texto;


        //se qdo entreou na partida para fazer esta conversa estava na lista de melhores... imagem ficou salvo no objeto
        Texture iconeDonoPerfil = null;
        // The owner's texture is passed only when acabouDeDisputarUmaPartida is "0"; otherwise
        // abrirPanelConversa receives null.
        if (panel.Find("panelPerfilOnline", "informacoesAdicionais_acabouDeDisputarUmaPartida").GetComponent<script_text>().texto == "0")
        {
            iconeDonoPerfil = panel.Find("panelPerfilOnline", "iconeDonoPerfil").GetComponent<UITexture>().mainTexture;
        }
		
		// The conversation panel is opened before the coroutine starts, so it is already visible
		// while abrirPanelConversa runs.
		panel.abrir("panelPessoaConversa", 4); 
		
		StartCoroutine(abrirPanelConversa(string.Empty, 
			iconeDonoPerfil /* nao tem dados na lista de melhores */,
			nome, 
			Usuario.id /* meu id */, 		
			usuarioId, 
			usuarioCodigo, 
			string.Empty, //auxNome, auxUsuarioId, auxCodigo foram descontinuados devido a remoção da feature "transferir game show", pois estes campos eram utilizados para retornar para o game show "conversar pela tela do game show pouco antes de transferir"
			imagemEstiloId, 
			string.Empty, 
			redeSocialId, 
			null));
	}

	/// <summary>
	/// Uses the same lock check as the chat button, but based on nivelPrivacidadeDesafioId. With
	/// the lock off, it collects the profile owner's data and passes it to
	/// abrirPanelNovaPartidaComAmigo.
	/// </summary>
	void btnPanelPerfilOnlineDesafiarClick()
	{		
		//privacidade
		if (transform.Find("iconeBloqueado").GetComponent<UISprite>().enabled)
		{
			//verificar se nao é amigo ou parceiro ou desafio no ultimos 30 dias
			string nivelPrivacidadeDesafioId = panel.Find("panelPerfilOnline", "informacoesAdicionais_nivelPrivacidadeDesafioId").GetComponent<script_text>().texto;
			
			if (nivelPrivacidadeDesafioId == "2")
			{
				panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgErroDesafio_status2").GetComponent<script_text>().texto, string.Empty, string.Empty);
			}
			else if (nivelPrivacidadeDesafioId == "3" || nivelPrivacidadeDesafioId == "4")
			{
				panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgErroDesafio_status3ou4").GetComponent<script_text>().texto, string.Empty, string.Empty);
			}
			
			return;
		}
			
		string categoriaUsuario = panel.Find("panelPerfilOnline", "categoriaId").GetComponent<script_text>().texto;

		//idUsuario destino (quem receberá o desafio)
		string usuarioId = panel.Find("panelPerfilOnline", "usuarioId_donoPerfil").GetComponent<script_text>().texto;
		string usuarioNome = panel.Find("panelPerfilOnline", "lblPerfilTitulo").GetComponent<UILabel>().text;
		// Always passed as an empty string from this screen.
		string usuarioNomeUrlComunicacaoExt = string.Empty;

		string usuarioRedeSocialId = panel.Find("panelPerfilOnline", "redeSocialId_donoPerfil").GetComponent<script_text>().texto;
		string usuarioIdioma = panel.Find("panelPerfilOnline", "idioma_donoPerfil").GetComponent<script_text>().texto;

		string nivelCategoria_anterior = panel.Find("panelPerfilOnline", "nivel_donoPerfil").GetComponent<script_text>().texto;
		string uploaded_picture_oponente = panel.Find("panelPerfilOnline", "imagemPersonalizada_donoPerfil").GetComponent<script_text>().texto;
		string imagemEstiloId_oponente = panel.Find("panelPerfilOnline", "imagemEstiloId_donoPerfil").GetComponent<script_text>().texto;
		// Unlike the chat button, this passes the owner's texture whatever value
		// acabouDeDisputarUmaPartida holds.
		Texture imagemUsuarioOponente = panel.Find("panelPerfilOnline", "iconeDonoPerfil").GetComponent<UITexture>().mainTexture;
		
		abrirPanelNovaPartidaComAmigo(categoriaUsuario, 
			usuarioId, 
			usuarioNome, 
			usuarioNomeUrlComunicacaoExt, 
			usuarioRedeSocialId, 
			imagemUsuarioOponente, 
			nivelCategoria_anterior, 
			uploaded_picture_oponente, 
			imagemEstiloId_oponente,
			usuarioIdioma);
	}
	
	
	/// <summary>
	/// Common close path for the friend-removal confirmation. It undoes the back registration from
	/// the "+/-" handler, and btnAmigoExcluirSimClick calls it first as well.
	/// </summary>
	void btnAmigoExcluirNaoClick()
	{
		script_tecla.removerVolta();
		
		panel.fechar("panelAmigoConfirmarExclusao", 4);
	}
	
	void btnAmigoExcluirSimClick()
	{
		btnAmigoExcluirNaoClick();
		
		//excluir amigo
		Transform tbl = panel.Find("panelPerfilAmigos", "panelPerfilAmigosScrollView/table");
		
		// Setting iLinha to -1 stops the loop at the first match found from the end, so at most
		// one row is destroyed per click.
		int totalLinhas = tbl.childCount;
		string usuarioIdAmigo = panel.Find("panelPerfilOnline", "usuarioId_donoPerfil").GetComponent<script_text>().texto;
		
		//faz o loop ao contrário, pois fica mais fácil remover os elementos. caso fizesse na ordem normal, teria que subtrair 1, pois os elementos em cascada vão 1 posição para cima qdo o item é removido
		for (int iLinha = totalLinhas - 1; iLinha >= 0; iLinha--)
			if (tbl.GetChild(iLinha).Find("usuarioId").GetComponent<script_text>().texto == usuarioIdAmigo)
			{
				// GameObject.Destroy takes effect at the end of the frame, so childCount does not
				// shrink during this loop.
				GameObject.Destroy(tbl.GetChild(iLinha).gameObject);

				//encerra o loop
				iLinha = -1;
			}
		
		// Asks the NGUI table to lay out its remaining rows again on a later update.
		tbl.GetComponent<UITable>().repositionNow = true;
		
		///apaga o amigo dos dados do usuario
		foreach (XElement el in Usuario.xdoc.Root.Elements())
		{
			// Only the first "amigo" element with a matching usuarioId is removed. The break right
			// after Remove stops the enumeration of Root.Elements() as soon as the tree changes.
			if (el.Name == "amigo")
			{
				if (el.Element("usuarioId").Value == usuarioIdAmigo)
				{
					el.Remove();
					break;
				}
			}
		}
		
		//voltar para a tela anterior - neste exemplo perfilAmigos->Online
		btnPanelPerfilOnlineVoltarClick();
		
		
		///chamar function removerAmigoSeguidor para remover da base de dados
		
		string url = fug.retornarUrlComunicacaoExterna();
		// The server call comes last, after the row, the local XML and the navigation have already
		// changed, so the screen reflects the removal even if the request fails.
		int encrypt_ownerId = fug.codificarId(int.Parse(Usuario.id));//2

		// Read again from the same profile field after btnPanelPerfilOnlineVoltarClick has run.
		string donoUsuarioId = panel.Find("panelPerfilOnline", "usuarioId_donoPerfil").GetComponent<script_text>().texto;
		
		//http://127.0.0.1:11000/db2.aspx?x=campo_uid
		//2=db2, 64=nSeguidores, 65=nCoProdutores, 70=buscarUsuarioPorId, 71=getIdIdioma, 72=voueSerSeguidor, 
		//10=login, 20=logout, 30=buscarHistorico, 40=desafiar, 50=buscarDesafios_novos,buscarDesafios_finalizados, 60=buscarPedidosAmizade
		//69=buscarUsuarios, 80=getIdRedeSocial, 
		url += "db2.aspx?mtd=87"
			+ "&s=" + Seguranca.Encrypt(Usuario.id) +"&s2=" +  Seguranca.Encrypt(encrypt_ownerId.ToString())
			+ "&s3=" + Seguranca.Encrypt(donoUsuarioId) +  "&g=" + Seguranca.Encrypt(Usuario.campoValor("guidTemp"));
		
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
	}
	

	void btnPanelPerfilOnlineSeguirOuDeixarClick()
	{
		//se esta exibindo label seguir deixar, entao deve ser click para deixar de seguir - grande gambiarra para inverter os caminhos
		string estaSeguindo = "1";
		
		// An enabled LabelIconeDeixar means the user currently follows this profile. The click
		// then stops following (sg "0") and restores the "txtSeguir" text. Otherwise it follows
		// (sg "1") and shows the "txtSeguirDeixar" text.
		if (panel.Find("panelPerfilOnline", "LabelIconeDeixar").GetComponent<UILabel>().enabled)
		{
			estaSeguindo = "0";
			panel.Find("panelPerfilOnline", "LabelIconeDeixar").GetComponent<UILabel>().enabled = false;
            panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineSeguirOuDeixarClick/Label").GetComponent<UILabel>().text = GameObject.Find("txtSeguir").GetComponent<script_text>().texto;
		}
		else
		{
			panel.Find("panelPerfilOnline", "LabelIconeDeixar").GetComponent<UILabel>().enabled = true;
            panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineSeguirOuDeixarClick/Label").GetComponent<UILabel>().text = GameObject.Find("txtSeguirDeixar").GetComponent<script_text>().texto;
		}
		
		string nivelPrivacidadeBatePapoId = panel.Find("panelPerfilOnline", "informacoesAdicionais_nivelPrivacidadeBatePapoId").GetComponent<script_text>().texto;
		string nivelPrivacidadeDesafioId = panel.Find("panelPerfilOnline", "informacoesAdicionais_nivelPrivacidadeDesafioId").GetComponent<script_text>().texto;
		// auxSeguidor becomes "1" when lblSeuSeguidor is shown. auxAmigoOuBloqueado becomes "1"
		// when the friend button shows "-".
		string auxSeguidor = "0";
		string auxAmigoOuBloqueado = "0";
		
		if (panel.Find("panelPerfilOnline", "lblSeuSeguidor").GetComponent<UILabel>().enabled)
			auxSeguidor = "1";
		if (panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineAdicionarRemoverAmigoClick/LabelIcone").GetComponent<UILabel>().text == "-")
			auxAmigoOuBloqueado = "1";

		// Chat unlocks at level "1", at level "2" while following after this click, or when the
		// owner follows the user. Otherwise the lock turns on only for non-friends, and a friend's
		// icon is left as it was. Example: level "2", stop following, not a follower and not a
		// friend turns the lock on.
		if (nivelPrivacidadeBatePapoId == "1" || (nivelPrivacidadeBatePapoId == "2" && estaSeguindo == "1") || (auxSeguidor == "1") || (nivelPrivacidadeBatePapoId == "3" && auxSeguidor == "1")
		)
		{
			panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineBatePapoClick/iconeBloqueado").GetComponent<UISprite>().enabled = false;
		}
		else if (auxAmigoOuBloqueado == "0")
		{
			panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineBatePapoClick/iconeBloqueado").GetComponent<UISprite>().enabled = true;
		}
		
		// Applies the same rule as above to the challenge button, using nivelPrivacidadeDesafioId.
		if (nivelPrivacidadeDesafioId == "1" || (nivelPrivacidadeDesafioId == "2" && estaSeguindo == "1") || (auxSeguidor == "1") || (nivelPrivacidadeDesafioId == "3" && auxSeguidor == "1")
		)
		{
			panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineDesafiarClick/iconeBloqueado").GetComponent<UISprite>().enabled = false;
		}
		else if (auxAmigoOuBloqueado == "0")
		{
			panel.Find("panelPerfilOnline", "btnPanelPerfilOnlineDesafiarClick/iconeBloqueado").GetComponent<UISprite>().enabled = true;
		}
		
		///chamar function seguirDeixar para remover/Inserir da base de dados
		//"3" seguidorSeguindoId: 1 vc deixa de seguir o usuário, 2 vc segue o usuário
		
		string url = fug.retornarUrlComunicacaoExterna();
		int encrypt_ownerId = fug.codificarId(int.Parse(Usuario.id));//2

		string donoUsuarioId = panel.Find("panelPerfilOnline", "usuarioId_donoPerfil").GetComponent<script_text>().texto;
		
		//http://127.0.0.1:11000/db2.aspx?x=campo_uid
		//2=db2, 64=nSeguidores, 65=nCoProdutores, 70=buscarUsuarioPorId, 71=getIdIdioma, 72=voueSerSeguidor, 
		//10=login, 20=logout, 30=buscarHistorico, 40=desafiar, 50=buscarDesafios_novos,buscarDesafios_finalizados, 60=buscarPedidosAmizade
		//69=buscarUsuarios, 80=getIdRedeSocial, 
		url += "db2.aspx?mtd=86"
				+ "&s=" + Seguranca.Encrypt(Usuario.id) +"&s2=" +  Seguranca.Encrypt(encrypt_ownerId.ToString())
				+ "&s3=" + Seguranca.Encrypt(donoUsuarioId) + "&g=" + Seguranca.Encrypt(Usuario.campoValor("guidTemp"))
				+ "&sg=" + Seguranca.Encrypt(estaSeguindo);

		// Sent after the label and lock icons are already switched; the reply is not read here.
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
		
	}
	
	/// <summary>
	/// Handles a row in the ranking list. Clicking the user's own row does nothing; any other row
	/// passes its child fields to abrirPerfilPessoaClick_coroutine with an empty origin id.
	/// </summary>
	void btnItemPessoaClassificacaoClick()
	{
		string donoUsuarioId = transform.Find("usuarioId").GetComponent<script_text>().texto;
		
		if (donoUsuarioId == Usuario.id)
		{
			return;
		}

		string nome = transform.Find("nome").GetComponent<script_text>().texto;
		string redeSocialId = transform.Find("redeSocialId").GetComponent<script_text>().texto;
		string imagemEstiloId = transform.Find("imagemEstiloId").GetComponent<script_text>().texto;
		string usuarioOrigemId = string.Empty;
		
		Texture iconeUsuario = transform.Find("icone").GetComponent<UITexture>().mainTexture;

		StartCoroutine(abrirPerfilPessoaClick_coroutine(false,
			donoUsuarioId,
			nome,
			imagemEstiloId,
			usuarioOrigemId,
			redeSocialId,
			iconeUsuario,
			string.Empty));
	}
	
	
	/// <summary>
	/// Handles the icon inside a list item, so the data lives on the icon's siblings under
	/// transform.parent, and the name comes from the lblNome label.
	/// </summary>
	void iconeAbrirPerfilClick()
	{		
		string donoUsuarioId = transform.parent.Find("usuarioId").GetComponent<script_text>().texto;
		
		if (donoUsuarioId == Usuario.id)
			return;
		
		string nome = transform.parent.Find("lblNome").GetComponent<UILabel>().text;
		string redeSocialId = transform.parent.Find("redeSocialId").GetComponent<script_text>().texto;
		string imagemEstiloId = transform.parent.Find("imagemEstiloId").GetComponent<script_text>().texto;
		string usuarioOrigemId = string.Empty;

        // The Transform null check makes usuarioOrigemId optional; items without that child pass
        // an empty string.
        if (transform.parent.Find("usuarioOrigemId"))
        {
            usuarioOrigemId = transform.parent.Find("usuarioOrigemId").GetComponent<script_text>().texto;
        }


        //se qdo entreou na partida para fazer esta conversa estava na lista de melhores... imagem ficou salvo no objeto
        Texture iconeUsuario =null;//será setado logo em sequida
        // Takes the texture from the icon's material first and falls back to UITexture.mainTexture
        // when there is no material or it has no main texture.
        if ( transform.GetComponent<UITexture>().material != null)
        {
            iconeUsuario = transform.GetComponent<UITexture>().material.mainTexture;
        }

        if (iconeUsuario == null)
        {
            iconeUsuario = transform.GetComponent<UITexture>().mainTexture;
        }

        StartCoroutine(abrirPerfilPessoaClick_coroutine(false,
			donoUsuarioId,
			nome,
			imagemEstiloId,
			usuarioOrigemId,
			redeSocialId,
			iconeUsuario,
			string.Empty));
	}
	
	void btnDesafioJogarClick()
	{
		// With energy used up, the game does not start. The energy panel opens and its background
		// alpha is forced to 1, so it is fully opaque.
		if (fug.energiaEsgotada())
		{
			abrirPanelEnergiaEsgotada();
			
			Color cor = panel.Find("panelEnergiaEsgotada", "bg").GetComponent<UISprite>().color;
			cor.a = 1;
			panel.Find("panelEnergiaEsgotada", "bg").GetComponent<UISprite>().color = cor;
			
			return;
		}
		
        // The all-seasons score is mapped to a level by fug.retornarNivelPelaPontuacao and stored
        // as text. int.Parse throws on an empty or non-numeric field.
        int nivel_todasTemporadas = int.Parse(transform.parent.Find("pontuacaoTodasTemporadas").GetComponent<script_text>().texto);
		
        string nivelCategoria = fug.retornarNivelPelaPontuacao(nivel_todasTemporadas).ToString();
		
		script_gerenciadorGameShow gms = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>();
		//necessito disto para saber quem respondeu o último desfafio e fazer a publicação para os outros usuarios no wall
		//existe a possibilidade de que idUsuario apareça no jogo, mas nao esteja satisfazendo as condições do sql do stored procedure para  retornar o amigo como jogador
		gms.desafioId = transform.parent.Find("desafioId").GetComponent<script_text>().texto;
		
		gms.adversario.nome = transform.parent.Find("lblNome").GetComponent<UILabel>().text;
		gms.adversario.usuarioId = transform.parent.Find("usuarioId").GetComponent<script_text>().texto;
		gms.adversario.imagemEstiloId = transform.parent.Find("desafioId").GetComponent<script_text>().texto;
		gms.adversario.personagemGuid = transform.parent.Find("personagemGuid").GetComponent<script_text>().texto;
		gms.adversario.redeSocialId = transform.parent.Find("redeSocialId").GetComponent<script_text>().texto;
		// The local player takes ownerId 2 and the opponent ownerId 1, matching
		// adversario.jogadorNumero 1 below.
		gms.partidaOnline_JogadorLocal_OwnerId = 2;
		gms.partidaOnline_JogadorAdversario_OwnerId = 1;
		gms.adversario.jogadorNumero = 1;
		gms.adversario.nivel = nivelCategoria;
		gms.adversario.imagemPersonalizada = transform.parent.Find("imagemPersonalizada").GetComponent<script_text>().texto;
		gms.adversario.imagemEstiloId = transform.parent.Find("imagemEstiloId").GetComponent<script_text>().texto;
		gms.adversario.idioma = transform.parent.Find("idioma").GetComponent<script_text>().texto;
		gms.modo = modoJogo.partidaRecebendoDesafio;
		//desafiador/challenger/anfitrião é localJogador (ownerId 2)
		gms.modoJogoOnline = "3";//SOLO NO CASO É CHALLENGER, o adversário vai demorar muito, nao importa se ele tem ou não energia, isto pode travar toda a partida no servidor já que não será marcado como estando jogando
		
		// Panels are swapped before the setup coroutine starts, so panelAguarde is showing while
		// iniciarPartidaConfiguracao runs.
		panel.fechar("panelPartidaDesafio", 1);
		panel.abrir("panelAguarde", 1);
		
		StartCoroutine(gms.iniciarPartidaConfiguracao());
	}
	
	void btnExcluirDesafioClick()
	{	
		// usuarioId1 is the other player from the item, and usuarioId2 is the current user. They
		// are sent later as aid and cid.
		string usuarioId1 = transform.parent.Find("usuarioId").GetComponent<script_text>().texto;
		string usuarioId2 = Usuario.id;
		string desafioId = transform.parent.Find("desafioId").GetComponent<script_text>().texto;
		
		abrirPanelConfirmacaoExclusaoDesafio(transform.parent, desafioId, usuarioId1, usuarioId2);
	}
	
	void abrirPanelConfirmacaoExclusaoDesafio(Transform itemRef, string desafioId, string usuarioId1, string usuarioId2)
	{
		// A "_06_" in the item name marks a history row, and only those rows show the subtitle.
		bool ehHistorico = itemRef.name.Contains("_06_");
		
		panel.abrir("panelDesafioConfirmarExclusao", 4);
		
		// The confirm panel holds the item and the ids, because btnDesafioExcluirSimClick runs on
		// a different button and reads them back from these fields.
		panel.Find("panelDesafioConfirmarExclusao", "itemRef").GetComponent<script_itemReferencia>().item = itemRef;
		
		panel.Find("panelDesafioConfirmarExclusao", "desafioId").GetComponent<script_text>().texto = desafioId;
		panel.Find("panelDesafioConfirmarExclusao", "usuarioId1").GetComponent<script_text>().texto = usuarioId1;
		panel.Find("panelDesafioConfirmarExclusao", "usuarioId2").GetComponent<script_text>().texto = usuarioId2;
		panel.Find("panelDesafioConfirmarExclusao", "lblSubTitulo").GetComponent<UILabel>().enabled = ehHistorico;
	}
	
	void btnDesafioExcluirNaoClick()
	{
		panel.fechar("panelDesafioConfirmarExclusao", 4);

		script_tecla.removerVolta();
	}
	
	void btnDesafioExcluirSimClick()
	{
		// The confirm panel is closed first, but its fields are still read below.
		btnDesafioExcluirNaoClick();
				
		// Expects an itemRef holder as a sibling of this button.
		Transform itemRef = transform.parent.Find("itemRef").GetComponent<script_itemReferencia>().item;
		
		// A null itemRef skips only the list update; the server deletion below is still sent.
		if (itemRef != null)
		{
			// The name code picks the section counter: "_02_", "_04_" or "_06_". Each match lowers
			// that counter by one, and at 0 the section title is destroyed. Example: totalSuaVez
			// "1" becomes "0" and removes the "sua vez" title.
			int totalTipoMenu = 0;

			///PARTE VISUAL
			if (itemRef.name.Contains("_02_"))
			{
				totalTipoMenu = int.Parse(panel.Find("panelPartidaDesafio", "totalSuaVez").GetComponent<script_text>().texto) - 1;
				panel.Find("panelPartidaDesafio", "totalSuaVez").GetComponent<script_text>().texto = totalTipoMenu.ToString();

                if (totalTipoMenu == 0)
				{
					GameObject.Destroy(panel.Find("panelPartidaDesafio", "item_01_suaVezTitulo_instancia").gameObject);
				}
			}
			else if (itemRef.name.Contains("_04_"))
			{
				totalTipoMenu = int.Parse(panel.Find("panelPartidaDesafio", "totalVezDoOponente").GetComponent<script_text>().texto) - 1;
				panel.Find("panelPartidaDesafio", "totalVezDoOponente").GetComponent<script_text>().texto = totalTipoMenu.ToString();

                if (totalTipoMenu == 0)
				{
					GameObject.Destroy(panel.Find("panelPartidaDesafio", "item_03_vezDoOponenteTitulo_instancia").gameObject);
				}
			}
			else if (itemRef.name.Contains("_06_"))
			{
				totalTipoMenu = int.Parse(panel.Find("panelPartidaDesafio", "totalHistorico").GetComponent<script_text>().texto) - 1;
				panel.Find("panelPartidaDesafio", "totalHistorico").GetComponent<script_text>().texto = totalTipoMenu.ToString();

                if (totalTipoMenu == 0)
				{
					GameObject.Destroy(panel.Find("panelPartidaDesafio", "item_05_historicoTitulo_instancia").gameObject);
				}
			}
			
			// The overall total drops by one even when no section code matched.
			panel.Find("panelPartidaDesafio", "total").GetComponent<script_text>().texto = (int.Parse(panel.Find("panelPartidaDesafio", "total").GetComponent<script_text>().texto)  - 1).ToString();
			
			
			//item passado por referencia apontando para um item p/ destruir da lista
			GameObject.Destroy(itemRef.gameObject);

            panel.Find("panelPartidaDesafio", "panelPartidas/table").GetComponent<UITable>().repositionNow = true;
		}		
		
		///EXCLUIR NO SERVIDOR LOGICAMENTE
		
		string url = fug.retornarUrlComunicacaoExterna();
		int encrypt_ownerId = fug.codificarId(int.Parse(Usuario.id));//2
		
		// These are the values that abrirPanelConfirmacaoExclusaoDesafio wrote into the confirm
		// panel.
		string desafioId = panel.Find("panelDesafioConfirmarExclusao", "desafioId").GetComponent<script_text>().texto;
		string usuarioId1 = panel.Find("panelDesafioConfirmarExclusao", "usuarioId1").GetComponent<script_text>().texto;
		string usuarioId2 = panel.Find("panelDesafioConfirmarExclusao", "usuarioId2").GetComponent<script_text>().texto;
		
		//http://127.0.0.1:11000/db2.aspx?x=campo_uid
		//2=db2, 64=nSeguidores, 65=nCoProdutores, 70=buscarUsuarioPorId, 71=getIdIdioma, 72=voueSerSeguidor, 
		//10=login, 20=logout, 30=buscarHistorico, 40=desafiar, 50=buscarDesafios_novos,buscarDesafios_finalizados, 60=buscarPedidosAmizade, 89=excluirEncerrarDesafio,
		//69=buscarUsuarios, 80=getIdRedeSocial, 
		url += "db2.aspx?mtd=89"
			+ "&s=" + Seguranca.Encrypt(Usuario.id) +"&s2=" +  Seguranca.Encrypt(encrypt_ownerId.ToString())
			+ "&did=" + Seguranca.Encrypt(desafioId) + "&aid=" +  Seguranca.Encrypt(usuarioId1)+ "&cid=" +  Seguranca.Encrypt(usuarioId2)
			+ "&g=" + Seguranca.Encrypt(Usuario.campoValor("guidTemp"));
		
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
	}
	
	
	/// <summary>
	/// "0" is passed as solo. anfitriao is true when the item's host id equals the current user.
	/// </summary>
	void btnDesafioVerQuestoesClick()
	{		
		string desafioId = transform.parent.Find("desafioId").GetComponent<script_text>().texto;
		Texture iconeUsuario = transform.parent.Find("iconeAbrirPerfilClick").GetComponent<UITexture>().mainTexture;
		
		bool anfitriao =  transform.parent.Find("usuarioId_anfitriao").GetComponent<script_text>().texto == Usuario.id;
		
		StartCoroutine(abrirPanelAvaliarQuestoes("panelPartidaDesafio", desafioId, "0", iconeUsuario, anfitriao));		
	}
	
	/// <summary>
	/// Downloads the user's character image from "pimgs/" named by personagemGuid, but only when
	/// the icon has no texture yet. It assigns the texture once the download coroutine finishes.
	/// </summary>
	IEnumerator recuperarImagemPerfilPersonagem()
	{
		UITexture texturaIconeUsuario = panel.Find("panelAvaliarQuestoes", "iconeUsuario").GetComponent<UITexture>();
		
		if (texturaIconeUsuario.mainTexture == null)
		{			
			CoroutineWithData cd = new CoroutineWithData(this, fug.w("pimgs/" + Usuario.campoValor("personagemGuid") + ".jpg"));
			
			yield return cd.coroutine;
			
			texturaIconeUsuario.mainTexture = cd.www.texture;
		}
	}
	
	IEnumerator abrirPanelAvaliarQuestoes(string panelRetorno, string desafioId, string solo, Texture imagemOponente, bool anfitriao)
	{		
		// The return panel's name is stored before that panel is closed.
		panel.Find("panelAvaliarQuestoes", "panelRetornoRef").GetComponent<script_text>().texto = panelRetorno;
		
		panel.fechar(panelRetorno, 1);
		panel.Find("panelAvaliarQuestoes", "solo").GetComponent<script_text>().texto = solo;
		
		// Records "1" only when the jazz track is both playing and audible (volume above 0), and
		// "0" otherwise.
		if (GameObject.Find("musicaJazz").GetComponent<AudioSource>().isPlaying && GameObject.Find("musicaJazz").GetComponent<AudioSource>().volume > 0)
		{
			panel.Find("panelAvaliarQuestoes", "musicaAmbienteEmExecucao").GetComponent<script_text>().texto = "1";
		}
		else
		{
			panel.Find("panelAvaliarQuestoes", "musicaAmbienteEmExecucao").GetComponent<script_text>().texto = "0";
		}
			
		// The host's icon goes to pos_iconeAnfitriao: the user's own icon when they are the host,
		// the opponent's icon otherwise.
		if (anfitriao)
		{
			panel.Find("panelAvaliarQuestoes", "iconeUsuario").transform.position = panel.Find("panelAvaliarQuestoes", "pos_iconeAnfitriao").transform.position;
			panel.Find("panelAvaliarQuestoes", "iconeAbrirPerfilClick").transform.position = panel.Find("panelAvaliarQuestoes", "pos_iconeConvidado").transform.position;
		}
		else
		{
			panel.Find("panelAvaliarQuestoes", "iconeUsuario").transform.position = panel.Find("panelAvaliarQuestoes", "pos_iconeConvidado").transform.position;
			panel.Find("panelAvaliarQuestoes", "iconeAbrirPerfilClick").transform.position = panel.Find("panelAvaliarQuestoes", "pos_iconeAnfitriao").transform.position;
		}

		panel.Find("panelAvaliarQuestoes", "iconeAbrirPerfilClick").GetComponent<UITexture>().mainTexture = imagemOponente;
		
		// Style "1" uses the downloaded character image; any other style copies the material of
		// the main menu's profile icon.
		if (Usuario.imagemEstiloId == "1")
		{			
			StartCoroutine(recuperarImagemPerfilPersonagem());
		}
		else
		{
			panel.Find("panelAvaliarQuestoes", "iconeUsuario").GetComponent<UITexture>().material = panel.Find("panelMenuInicial2", "icone_profile_usuario").GetComponent<UITexture>().material;
		}
		
		// An empty desafioId sends no request and only waits 0.1 s, so dadosXml keeps whatever it
		// held before.
		if (desafioId == string.Empty)
		{
			yield return new WaitForSeconds(0.1f);
		}
		else
		{
			panel.abrir("panelAguarde", 1);
			
			///
			string url = fug.retornarUrlComunicacaoExterna();
			int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));

			//http://127.0.0.1:11000/db2.aspx?x=campo_uid
			//2=db2, 64=nSeguidores, 65=nCoProdutores, 70=buscarUsuarioPorId, 71=getIdIdioma, 72=voueSerSeguidor, 
			//10=login, 20=logout, 30=buscarHistorico, 40=desafiar, 50=buscarDesafios_novos,buscarDesafios_finalizados, 60=buscarPedidosAmizade, 89=excluirEncerrarDesafio,
			//69=buscarUsuarios, 80=getIdRedeSocial, 90=getQuestoesHorario
			url += "db2.aspx?mtd=90"
				+ "&s=" + Seguranca.Encrypt(Usuario.id) +"&s2=" +  Seguranca.Encrypt(usuarioIdCod.ToString())
				 + "&did=" + Seguranca.Encrypt(desafioId) 	
				+ "&g=" + Seguranca.Encrypt(Usuario.campoValor("guidTemp"))
				+ "&i=" + Seguranca.Encrypt(Usuario.idiomaUtilizado());
			
			CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
			
			yield return cd.coroutine;
            
            // The panel waits here until the request coroutine ends before reading the text.
            string retornoWeb = cd.text;            
            
            panel.fechar("panelAguarde", 1);
            
            // The "xml" value is taken out of the reply using ";" as separator, and each "!" is
            // replaced with "=" before Seguranca.Decrypt.
            string xmlRetorno = Seguranca.Decrypt(fug.retornarValorSeparacao(retornoWeb, "xml", ";").Replace("!", "="));
			
			print(xmlRetorno);
			
			panel.Find("panelAvaliarQuestoes", "dadosXml").GetComponent<script_text>().texto = xmlRetorno;
		}

		// Reached on both paths. The review starts at question "1", with the "previous" label
		// colored like its background and the "next" label white.
		panel.abrir("panelAvaliarQuestoes", 1);
				
		panel.Find("panelAvaliarQuestoes", "perguntaNumero").GetComponent<script_text>().texto = "1";
		
		panel.Find("panelAvaliarQuestoes", "btnAvaliarQuestoesAnteriorClick/Label").GetComponent<UILabel>().color = panel.Find("panelAvaliarQuestoes", "btnAvaliarQuestoesAnteriorClick/Background").GetComponent<UISprite>().color;
		panel.Find("panelAvaliarQuestoes", "btnAvaliarQuestoesProximaClick/Label").GetComponent<UILabel>().color = Color.white;
                
        // Runs last, after dadosXml and perguntaNumero are set.
        configurarPanelAvaliarQuestoes();
	}
}
