/*
 * Handles the team and profile-editing screens of the button-click script. One path builds lists
 * of friend ids from the local user XML and from the Facebook friend data, asks the server which
 * teams those friends belong to, and fills a scrollable table with one row per team. Other paths
 * create a team and write the server's answer into Usuario.equipe, save name, gender, birthday or
 * password for email users, and save only the birthday for Facebook users. Each request follows
 * the same steps: fug.retornarUrlComunicacaoExterna plus db2.aspx with Seguranca.Encrypt
 * parameters, then waiting on CoroutineWithData, then splitting the text reply on ';'. Panels are
 * swapped with panel.abrir/fechar around panelAguarde, and script_tecla back-key entries are
 * pushed when a screen opens and removed when it closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using System;

public partial class script_btnClick : MonoBehaviour
{
	/// <summary>
	/// Coroutine that fills the team list. It sends two comma-separated id lists (app friends and
	/// Facebook friends) and the current category. It then makes one row for each ';'-separated
	/// record in the reply, or shows the "none found" label when the reply has one character or
	/// fewer. db_btnEquipeBuscarFacebookClick_erro restarts it.
	/// </summary>
	private IEnumerator apresentarListaEquipesDisponiveis()
	{
	
		// Both lists are seeded with "0", so they are never empty and every id is added after a
		// comma. With friends 12 and 34 the result is "0,12,34".
		string listaUsuarioId = "0";
		string listaFacebookId = "0";
		
		//montando lista de id de amigos...
		foreach (XElement childNode in Usuario.xdoc.Root.Elements())
		{
			// Only <amigo> children are used, and ids equal to "0" are skipped so the seed value
			// is not duplicated.
			if (childNode.Name == "amigo" && childNode.Element("usuarioId").Value != "0")
			{
				if (listaUsuarioId != string.Empty)
				{
					listaUsuarioId = listaUsuarioId + ",";
				}
				listaUsuarioId = listaUsuarioId + childNode.Element("usuarioId").Value;
			}
		}

		GameObject facebookScriptRef = GameObject.Find("_Facebook");
		script_Facebook2 script_Facebook2Ref = facebookScriptRef.GetComponent<script_Facebook2>();
		// The Facebook ids are collected only while the session is valid. Otherwise
		// listaFacebookId stays "0".
		if(script_Facebook2Ref.sessaoValida())
		{
			
			// Shows the "including Facebook" label, moves the back button to the Facebook button's
			// height and disables the Facebook button, so the search cannot be started twice.
			panel.Find("panelEquipeParticipar", "lblIncluindoFacebook").GetComponent<UILabel>().enabled = true;
			Transform db_btnEquipeBuscarFacebookClick = panel.Find("panelEquipeParticipar", "db_btnEquipeBuscarFacebookClick").transform;
			Transform panelEquipeParticipar_btnEquipeBuscarFacebookClick_voltar = panel.Find("panelEquipeParticipar", "db_btnEquipeParticiparOuCriar_VoltarClick").transform;
			panelEquipeParticipar_btnEquipeBuscarFacebookClick_voltar.localPosition = new Vector3(0.0F, db_btnEquipeBuscarFacebookClick.localPosition.y, 0.0F);
			fug.ativarDesativarBotao(db_btnEquipeBuscarFacebookClick.gameObject, false, false);
			
			
			// Any existing '~' is removed first, then every double quote becomes '~'. This leaves
			// '~' as the only quote marker that the split below relies on.
			string facebookDadosAmigos = Usuario.facebookDadosAmigos.Replace("~", string.Empty).Replace("\"","~");
			if (facebookDadosAmigos != string.Empty)
			{
				//mover botao voltar para a sua posicao original e mostrar botao participar
				panel.Find("panelEquipeParticipar", "db_btnEquipeParticiparOuCriar_VoltarClick").v3(fug.v3Prop.localPosition,fug.v3TipoValor.x, 0.0F);
				
				// Spaces are removed and each ~id~: key becomes '|'. For input
				// [{"name":"A","id":"123"}] this gives ["[{~name~:~A~,", "~123~}]"]. Element 0 is
				// the text before the first id, which is why the loop starts at 1. Split('~')[1]
				// of "~123~}]" is "123".
				string[] dataIds = facebookDadosAmigos.Replace(" ",string.Empty).Replace("~id~:","|").Split('|');
				for (int i = 1; i <= dataIds.Length - 1; i++)
				{
					if (listaFacebookId != string.Empty)
					{
						listaFacebookId = listaFacebookId + ",";
					}
					listaFacebookId = listaFacebookId + dataIds[i].Split('~')[1];
				}
			}
		}
			
			
			
		string url = fug.retornarUrlComunicacaoExterna();
		url = url + "db2.aspx?mtd=11&lfb=" + Seguranca.Encrypt(listaFacebookId) + "&li=" + Seguranca.Encrypt(listaUsuarioId) + "&c=" + Seguranca.Encrypt(Usuario.categoriaId.ToString());
		// The request runs as a nested coroutine. cd.text is read only after it has finished.
		CoroutineWithData cd = new CoroutineWithData(this,fug.w(url));
		yield return cd.coroutine;
		string retornoWeb = cd.text;
		Debug.Log(retornoWeb);
	
		// The list panel is opened and the wait panel closed before the reply is parsed, so both
		// the filled and the empty branch happen on a visible panel.
		panel.abrir("panelEquipeParticipar", 1);
		panel.fechar("panelAguarde", 1);
	
		// Each record is a ','-separated set of key=value pairs. It is read below with valorChave,
		// using '=' and ',' as separators.
		string[] registros = retornoWeb.Split(';');
		Debug.Log(retornoWeb.Length);
		Debug.Log(registros.Length);
		
		panel.Find("panelEquipeParticipar", "clipEquipeAmigosRef").GetComponent<script_panel>().fechar(0);//fechando panel selecao de participacao pra nao reposicionar caso alguma equipe tenha quantidade de membros maior que 2 e a lista precise ter seu tamanho ajustado
		
		
		//data - facebookDadosAmigos  - se for != "" adiciona os amigos do lado da busca da equipe - geral
		if (facebookScriptRef.GetComponent<script_Facebook2>().sessaoValida() && Usuario.facebookDadosAmigos != string.Empty)
		{
			// Repeats the Facebook-button disable after the reply arrives, under the same
			// condition as above.
			fug.ativarDesativarBotao(panel.Find("panelEquipeParticipar", "db_btnEquipeBuscarFacebookClick").gameObject, false, false);
		}
		
		
		
		
		//tabela - amigos desta lista que estao em quais equipes - especifico
        if (retornoWeb.Length > 1)
        {
			
			// Old rows are removed before rebuilding, so repeated calls never stack duplicate
			// rows. Each row is cloned from the template instanciaRef and keeps its scale.
			GameObject.Find("clipEquipeAmigos/Table").transform.eliminarChildren();
            GameObject.Find("lblEquipeAmigos_NenhumaEncontrada").GetComponent<UILabel>().enabled = false;
            Transform instanciaRef = GameObject.Find("clipEquipeAmigosRef/instanciaRef").transform;
            for (int i = 0; i <= registros.Length - 1; i++)
            {
				Transform instancia = (Transform)Instantiate(instanciaRef, instanciaRef.position, instanciaRef.rotation);
				instancia.parent = GameObject.Find("clipEquipeAmigos/Table").transform;
				instancia.localScale = instanciaRef.localScale;
				
				string dadosEquipe = registros[i];
				
				string liderNome = dadosEquipe.valorChave("usuarioLiderNome", "=", ",");
				
				instancia.Find("db_btnEquipeParticiparClick").GetComponent<Collider>().enabled = true;
				// The team id is stored in the join button's script_text and the leader id in its
				// liderId child. The join handler reads its data from the clicked row.
				instancia.Find("db_btnEquipeParticiparClick").GetComponent<script_text>().texto = dadosEquipe.valorChave("equipeId", "=", ",");
				instancia.Find("lblNomeEquipe").GetComponent<UILabel>().text = dadosEquipe.valorChave("equipeNome", "=", ",");
				// The leader label is the localized txtLider text, a space, then the leader name.
				instancia.Find("lblLider").GetComponent<UILabel>().text = GameObject.Find("txtLider").GetComponent<script_text>().texto + " " + liderNome;
				instancia.Find("nomeLider").GetComponent<script_text>().texto = liderNome;
				instancia.Find("db_btnEquipeParticiparClick/liderId").GetComponent<script_text>().texto = dadosEquipe.valorChave("usuarioId_lider", "=", ",");
				
				string amigoUrlImagem = dadosEquipe.valorChave("amigoUrlImagem", "=", ",");
				
				string descricao = string.Empty;
				string amigoNome = dadosEquipe.valorChave("amigoNome", "=", ",");
				string masculino = dadosEquipe.valorChave("masculino", "=", ",");
				// When the friend found in the team is its leader, the "you are a friend of {f}"
				// text is used. Otherwise the "{f} is a member of this team" text is used. In
				// both, {f} is replaced by the friend's name.
				if (liderNome == amigoNome)
				{
					descricao = GameObject.Find("txtMsgVoceAmigoDe").GetComponent<script_text>().texto.Replace("{f}",dadosEquipe.valorChave("amigoNome", "=", ","));
				}
				else
				{
					descricao = GameObject.Find("txtMsgFulanoMembroDestaEquipe").GetComponent<script_text>().texto.Replace("{f}", dadosEquipe.valorChave("amigoNome", "=", ","));	
				}
				
				
				string quantidadeAmigosNaEquipe = dadosEquipe.valorChave("quantidadeAmigosNaEquipe", "=", ",");
				// int.Parse throws if the count field is missing or not numeric. Only counts above
				// 1 add the extra sentence.
				if (int.Parse(quantidadeAmigosNaEquipe) > 1)
				{
					// Every '7' character in the localized template is replaced by the count. A
					// template containing "7" with a count of 3 shows "3".
					descricao = descricao + ". " + GameObject.Find("txtMsgOutrosTantosAmigosEquipe").GetComponent<script_text>().texto.Replace("7", quantidadeAmigosNaEquipe);
				}
				
				instancia.Find("lblDescricao").GetComponent<UILabel>().text = descricao;
				
				// The profile image load starts as its own coroutine for each row and is not
				// awaited. Rows appear before their pictures.
				StartCoroutine(carregarImagemPerfil(instancia.Find("Texture"),amigoUrlImagem,masculino));
            }
            // The clip panel is re-enabled because the empty branch may have disabled it on an
            // earlier call.
            GameObject.Find("clipEquipeAmigos").GetComponent<UIPanel>().enabled = true;
            GameObject.Find("panelEquipeParticipar/clipEquipeAmigosDrag/clipEquipeAmigos").GetComponent<UIScrollView>().UpdateScrollbars(true);
        }
        else
        {
            GameObject.Find("clipEquipeAmigos").GetComponent<UIPanel>().enabled = false;
            GameObject.Find("lblEquipeAmigos_NenhumaEncontrada").GetComponent<UILabel>().enabled = true;
        }
		// Asking the table to reposition and then updating the scroll view lays out the new rows
		// and refits the scrollbars to their count.
		panel.Find("panelEquipeParticipar", "Table").GetComponent<UITable>().repositionNow = true;
		panel.Find("panelEquipeParticipar", "clipEquipeAmigos").GetComponent<UIScrollView>().UpdateScrollbars();
		panel.Find("panelEquipeParticipar", "clipEquipeAmigos").GetComponent<UIScrollView>().UpdatePosition();
		GameObject.Find("lblAguarde_equipeAmigos").GetComponent<UILabel>().enabled = false;
	}
	
	
	/// <summary>
	/// Error callback that simply reruns the whole list coroutine.
	/// </summary>
	void db_btnEquipeBuscarFacebookClick_erro()
	{
		StartCoroutine(apresentarListaEquipesDisponiveis());	
	}
	
	/// <summary>
	/// Leaves the team welcome screen for the start menu, restarts the opening music and pops the
	/// back-key entry pushed when the screen opened.
	/// </summary>
	void btnEquipeBoasVindas_VoltarClick()
	{
		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().musicaAbertura();
		
		panel.abrir("panelMenuInicial2", 1);
		panel.fechar("panelBgPadrao", 4);
		panel.fechar("panelEquipeBoasVindas", 1);
		script_tecla.removerVolta();
	}
	
	/// <summary>
	/// Coroutine that creates a team from the typed name. On success it fills Usuario.equipe with
	/// the new team, making the current user its leader, and continues via
	/// db_btnEquipeClick_continuacao.
	/// </summary>
	private IEnumerator db_btnEquipeCriar_CriarClick()
	{
		string nomeEquipe = panel.Find("panelEquipeCriar", "txtNomeEquipe").GetComponent<UIInput>().value;
		nomeEquipe = nomeEquipe.Trim();
		
		// ';', '|', ',' and '=' are stripped because they are the separators used in the server
		// text this class parses. A name such as " ;; " ends up empty, and the request is not
		// sent.
		nomeEquipe = nomeEquipe.Replace(";", string.Empty);
		nomeEquipe = nomeEquipe.Replace("|", string.Empty);
		nomeEquipe = nomeEquipe.Replace(",", string.Empty);
		nomeEquipe = nomeEquipe.Replace("=", string.Empty);
		if (nomeEquipe == string.Empty)
		{
			yield break;
		}
		panel.abrir("panelAguarde", 1);
		panel.fechar("panelEquipeCriar", 1);
		string url = fug.retornarUrlComunicacaoExterna();

		
		
		url = url + "db2.aspx?mtd=13&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(fug.codificarId(int.Parse(Usuario.id)).ToString()) + "&eqn=" + Seguranca.Encrypt(nomeEquipe) + "&c=" + Seguranca.Encrypt(Usuario.categoriaId.ToString());
		CoroutineWithData cd = new CoroutineWithData(this,fug.w(url));
		yield return cd.coroutine;
		string retornoWeb = cd.text;
		
		// A reply whose equipeId value is "0" counts as failure. The create panel is reopened with
		// a communication error message.
		if (retornoWeb.retornarValorSeparacao("equipeId", ";") == "0")
		{
			//erro
			panel.abrir("panelEquipeCriar", 1);
			panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgErroComunicacao").GetComponent<script_text>().texto,"erro",1.5f,"erro");
			yield break;
		}
		
		// If the current team element is still a "0"-category entry, a copy is appended to its
		// parent first. An unfilled entry therefore remains after the original element is
		// overwritten below.
		if (Usuario.equipe.Element("categoriaId").Value == "0") Usuario.equipe.Parent.Add(new XElement(Usuario.equipe));
		Usuario.equipe.Element("categoriaId").Value = Usuario.categoriaId.ToString();
		Usuario.equipe.Element("equipeId").Value = retornoWeb.retornarValorSeparacao("equipeId", ";");
		Usuario.equipe.Element("equipeNome").Value = nomeEquipe;
		
		// The creator is stored as leader. Both invite flags are set to "1" for the new team.
		Usuario.equipe.Element("equipe_usuarioId_lider").Value = Usuario.id;
		Usuario.equipe.Element("equipe_usuario_lider_nome").Value = Usuario.nome();
		Usuario.equipe.Element("conviteCascata").Value = "1";
		Usuario.equipe.Element("codigoConviteEquipeAtivado").Value = "1";
		
		panel.Find("panelEquipeAtual", "lblNomeEquipeAtual").GetComponent<UILabel>().text = Usuario.equipe.Element("equipeNome").Value;
		panel.Find("panelEquipeAtual", "lblNomeLiderAtual").GetComponent<UILabel>().text = Usuario.equipe.Element("equipe_usuario_lider_nome").Value;
		
		
		panel.fechar("panelAguarde", 1);
		panel.fechar("panelEquipeCriar", 1);
		// Both panels are closed before handing off to the shared team flow.
		db_btnEquipeClick_continuacao();
	}
	
	
	void db_btnEquipeCriar_VoltarClick()
	{
		panel.abrir("panelEquipeBoasVindas", 1);
		panel.fechar("panelEquipeCriar", 1);
		script_tecla.removerVolta();
	}
	
	public void btnPanelLoginEmailAlterarClick() 
	{
		StartCoroutine(btnPanelLoginEmailAlterarClick_coroutine());
	}
	/// <summary>
	/// Saves name, surname, gender and birthday for an email user. Required fields are checked
	/// first, then the date. The current password is sent in a POST form coded with
	/// Seguranca.CodificarSenha. Local data changes only when the reply's retorno value is "1".
	/// </summary>
	private IEnumerator btnPanelLoginEmailAlterarClick_coroutine()
	{
		// ';' and '=' are stripped from both names, since they separate fields in the server
		// replies.
		string nome = GameObject.Find("txtLoginAlterarNome").GetComponent<UIInput>().value.Replace(";", string.Empty).Replace("=", string.Empty);
		string sobreSobrenome = GameObject.Find("txtLoginAlterarSobreNome").GetComponent<UIInput>().value.Replace(";", string.Empty).Replace("=", string.Empty);
		// "00" pads day and month to two digits: day 5 gives "05", and month index 0 gives "01".
		// The birthday is therefore sent as yyyyMMdd, for example "19900305".
		// apresentarTelaEditarPerfilEmail parses that format back with Substring.
		string dia = GameObject.Find("seletorAlterarDiaMaxQuiz").GetComponent<IPNumberPicker>().CurrentValue.ToString("00");
		string mes = (GameObject.Find("seletorAlterarMesMaxQuiz").GetComponent<IPTextPicker>().SelectedIndex + 1).ToString("00");
		string ano = (GameObject.Find("seletorAlterarAnoMaxQuiz").GetComponent<IPNumberPicker>().CurrentValue).ToString();
		string senhaAtual = GameObject.Find("txtLoginAlterarPerfilSenhaAtual").GetComponent<UIInput>().value;
		// Each empty field adds one "* label" line to a single combined required-fields message.
		if (nome.Length == 0 || sobreSobrenome.Length == 0 || senhaAtual.Length == 0)
		{
			string msg = string.Empty;
			if (nome.Length == 0){msg = msg + "* " + GameObject.Find("txtNome").GetComponent<script_text>().texto + "\n";}
			if (sobreSobrenome.Length == 0){msg = msg + "* " + GameObject.Find("txtSobrenome").GetComponent<script_text>().texto + "\n";}
			if (senhaAtual.Length == 0){msg = msg + "* " + GameObject.Find("txtSenhaAtual").GetComponent<script_text>().texto + "\n";}
			panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgCamposObrigatorios").GetComponent<script_text>().texto + "\n\n" + msg,"erro",2.0f,"erro");	
			yield break;	
		}
		// fug.dataValida rejects impossible dates before any request is made.
		if (!fug.dataValida(ano, mes, dia))
		{
			panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgDataInvalida").GetComponent<script_text>().texto,"erro",1.5f,"erro");
			yield break;
		}
		bool masculino = GameObject.Find("checkPanelLoginAlterarMasculinoClick").GetComponent<UIToggle>().value;
		string gender = string.Empty;
		if (masculino)
		{
			gender = "1";
		}
		else
		{
			gender = "0";		
		}
		
		string url = fug.retornarUrlComunicacaoExterna();
		int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
		// The user id is sent both plain and as fug.codificarId's value, each encrypted. The
		// password travels only in the form body.
		url = url + "db2.aspx?mtd=49&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&n=" + Seguranca.Encrypt(nome) + "&sn=" + Seguranca.Encrypt(sobreSobrenome) + "&m=" + Seguranca.Encrypt(gender) + "&dn=" + Seguranca.Encrypt(ano + mes + dia);
		
		WWWForm form = new WWWForm();
		form.AddField("p",Seguranca.CodificarSenha(senhaAtual));
		
		panel.abrir("panelAguarde", 1);
		panel.fechar("panelPerfilLoginEmailAlterar", 1);
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url,form));
		yield return cd.coroutine;
		string retorno = cd.text;
		
		// A half-second pause before the wait panel closes.
		yield return new WaitForSeconds(0.5f);
		panel.fechar("panelAguarde", 1);
		// Any reply other than retorno=1 is reported as an invalid password. The edit panel is
		// reopened only after the 1.5 s message has shown.
		if (retorno.retornarValorSeparacao("retorno", ";") != "1")
		{
			panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgSenhaInvalida").GetComponent<script_text>().texto,"erro",1.5f,"erro");
			yield return new WaitForSeconds(1.5f);
			panel.abrir("panelPerfilLoginEmailAlterar", 1);
			yield break;
		}
		//sucesso
		Usuario.usuarioOrigemId = "4";
		// On success the local profile is overwritten with what was sent. Origin is set to "4", so
		// the next edit takes the email branch in
		// btnpanelPerfil_Menu_01c_btnpanelPerfilEditarPerfilClick. Username, timezone, locale and
		// social id are cleared.
		Usuario.first_name = nome;
		Usuario.last_name = sobreSobrenome;
		Usuario.username = string.Empty;
		Usuario.gender = gender;
		Usuario.birthday = ano + mes + dia;
		Usuario.timezone = string.Empty;
		Usuario.locale = string.Empty;
		Usuario.redeSocialId = string.Empty;
		Usuario.senha = senhaAtual;
		
		Usuario.atualizarLocal();
		// The profile title shows the new full name at once, without reloading.
		panel.Find("panelPerfil", "lblPerfilTitulo").GetComponent<UILabel>().text = nome + " " + sobreSobrenome;
		panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgAlteracaoSalva").GetComponent<script_text>().texto,string.Empty,1.5f,"bump2");
		// Waits for the 1.5 s success message before returning to the profile screen.
		yield return new WaitForSeconds(2.0f);
		btnPanelLoginEmailAlterarVoltarClick();
	}
	
	/// <summary>
	/// Returns to the profile screen, refreshes received messages and pops the back key.
	/// </summary>
	private void btnPanelLoginEmailAlterarVoltarClick()
	{
		panel.abrir("panelPerfil", 1);
		btnpanelPerfilMensagensRecebidasClick();
		panel.fechar("panelPerfilLoginEmailAlterar", 1);
		script_tecla.removerVolta();
	}
	
	public void btnPanelLoginEmailAlterarSenhaClick()
	{
		StartCoroutine(btnPanelLoginEmailAlterarSenhaClick_coroutine());
	}
	/// <summary>
	/// Changes the password. The checks run in order: empty fields, mismatch between new and
	/// repeated, then a length under 6 ("abc12" fails). Both the current and the new password are
	/// coded into the form. senhaRepeat equals senha at this point, so either could be sent.
	/// </summary>
	private IEnumerator btnPanelLoginEmailAlterarSenhaClick_coroutine()
	{
		string senhaAtual = GameObject.Find("txtLoginAlterarSenha_SenhaAtual").GetComponent<UIInput>().value;
		string senha = GameObject.Find("txtLoginAlterarSenha_SenhaNova").GetComponent<UIInput>().value;
		string senhaRepeat = GameObject.Find("txtLoginAlterarSenha_SenhaNovaRepeat").GetComponent<UIInput>().value;
		if (senhaAtual.Length == 0 || senha.Length == 0 || senhaRepeat.Length == 0)
		{
			string msg = string.Empty;
			if (senhaAtual.Length == 0){msg = msg + "* " + GameObject.Find("txtSenhaAtual").GetComponent<script_text>().texto + "\n";};
			if (senha.Length == 0){msg = msg + "* " + GameObject.Find("txtNovaSenha").GetComponent<script_text>().texto + "\n";};
			if (senhaRepeat.Length == 0){msg = msg + "* " + GameObject.Find("txtRepitaSenha").GetComponent<script_text>().texto + "\n";};
			panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgCamposObrigatorios").GetComponent<script_text>().texto + "\n\n" + msg,"erro",2.0f,"erro");
			yield break;
		}
		if (senha != senhaRepeat)
		{
			panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgSenhasDevemCoincidir").GetComponent<script_text>().texto,"erro",1.5f,"erro");
			yield break;
		}
		if (senha.Length < 6)
		{
			panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgSenhaRequisitos").GetComponent<script_text>().texto,"erro",1.5f,"erro");
			yield break;
		}

		
		string url = fug.retornarUrlComunicacaoExterna();
		int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
		// Only the encrypted id pair goes in the URL. The passwords are in the form fields pa and
		// pn.
		url = url + "db2.aspx?mtd=50&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString());
		
		WWWForm form = new WWWForm();
		form.AddField("pa",Seguranca.CodificarSenha(senhaAtual));
		form.AddField("pn",Seguranca.CodificarSenha(senhaRepeat));
		
		panel.abrir("panelAguarde", 1);
		panel.fechar("panelPerfilLoginEmailAlterarSenha", 1);
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url,form));
		yield return cd.coroutine;
		string retorno = cd.text;
		yield return new WaitForSeconds(0.5f);
		panel.fechar("panelAguarde", 1);

		// The same retorno=1 rule as the profile save. On failure the password panel reopens after
		// the message.
		if (retorno.retornarValorSeparacao("retorno", ";") != "1")
		{
			panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgSenhaInvalida").GetComponent<script_text>().texto,"erro",1.5f,"erro");
			yield return new WaitForSeconds(1.5f);
			panel.abrir("panelPerfilLoginEmailAlterarSenha", 1);
			yield break;
		}
		// The local password changes only after the server accepts it.
		Usuario.senha = senha;
		panel.retornarPanel("panelMsgbox").GetComponent<script_msgbox>().msgbox(GameObject.Find("txtMsgSenhaAlterada").GetComponent<script_text>().texto,string.Empty,1.5f,"bump2");
		yield return new WaitForSeconds(2.0f);
		btnPanelLoginEmailAlterarSenhaVoltarClick();
	}
	
	
	private void btnPanelLoginEmailAlterarSenhaVoltarClick()
	{
		panel.abrir("panelPerfil", 1);
		btnpanelPerfilMensagensRecebidasClick();
		panel.fechar("panelPerfilLoginEmailAlterarSenha", 1);
		script_tecla.removerVolta();
	}
	
	/// <summary>
	/// Opens the profile editor. Anonymous accounts, recognized by their email prefix, are instead
	/// asked whether to create a profile, with the prompt's "No" button registered as the back key.
	/// Other users are sent to the Facebook or email editor by usuarioOrigemId.
	/// </summary>
	private void btnpanelPerfil_Menu_01c_btnpanelPerfilEditarPerfilClick()
	{
		if (Usuario.email.StartsWith("usuario_anonimo___"))
		{
			script_tecla.adicionarVolta(panel.Find("panelMsgboxUsuarioAnonimoDesejaCriarPerfil", "btnUsuarioAnonimoCriarPerfil_Nao_Click"));
			panel.abrir("panelMsgboxUsuarioAnonimoDesejaCriarPerfil", 0);
			return;
		}
		panel.fechar("panelPerfil", 1);
		
		Debug.Log(Usuario.usuarioOrigemId);//usuarioOrigemId Fc='1' Em='4'
		if (Usuario.usuarioOrigemId == "1")
		{
			//logado pelo facebook
			apresentarTelaEditarPerfilFacebook();
		}
		else
		{
			//logado por email
			apresentarTelaEditarPerfilEmail();
		}
	}
	
	/// <summary>
	/// Opens the Facebook editor, where only the birthday can be edited. It localizes the month
	/// picker and sets the three pickers from Usuario.birthday.
	/// </summary>
	private void apresentarTelaEditarPerfilFacebook()
	{
		Debug.Log("btnPanelLoginFacebookAlterarClick");
		panel.abrir("panelPerfilLoginFacebookAlterar", 1);
		script_tecla.adicionarVolta(GameObject.Find("btnPanelLoginFacebooklAlterarVoltarClick").transform);
			
		//-- idioma
		string[] meses = GameObject.Find("txtMeses").GetComponent<script_text>().texto.Split(',');
		// One month label is written for each comma-separated entry of txtMeses, by index, and
		// then the picker widgets are rebuilt.
		for (int i = 0; i <= meses.Length - 1; i++)
		{
			panel.Find("panelPerfilLoginFacebookAlterar", "dataPicker/seletorAlterarMesMaxQuiz").GetComponent<IPTextPicker>().labelsText[i] = meses[i];
		}
		panel.Find("panelPerfilLoginFacebookAlterar", "dataPicker/seletorAlterarMesMaxQuiz").GetComponent<IPTextPicker>().ResetWidgets();
	

		// Dashes are removed so both "1990-03-05" and "19900305" become "19900305". That gives
		// year 1990, month 3 (picker index 2) and day 5.
		string dataNascimento = Usuario.birthday.Replace("-",string.Empty);
		int intAno = int.Parse(dataNascimento.Substring(0,4));
		int intMes = int.Parse(dataNascimento.Substring(4,2));
		int intDia = int.Parse(dataNascimento.Substring(6,2));
		GameObject.Find("seletorAlterarAnoMaxQuiz").GetComponent<IPNumberPicker>().ResetPickerAtValue(intAno);
		GameObject.Find("seletorAlterarMesMaxQuiz").GetComponent<IPTextPicker>().ResetPickerAtContentIndex(intMes - 1);
		GameObject.Find("seletorAlterarDiaMaxQuiz").GetComponent<IPNumberPicker>().ResetPickerAtValue(intDia);
	}
	
	
	/// <summary>
	/// Saves the Facebook user's birthday together with the guidTemp value. The reply text is not
	/// read, and the local birthday is updated once the request completes.
	/// </summary>
	private IEnumerator btnPanelLoginFacebookAlterarClick() 
	{
		panel.abrir("panelAguarde", 1);
		panel.fechar("panelPerfilLoginFacebookAlterar", 1);
		
		string dia = GameObject.Find("seletorAlterarDiaMaxQuiz").GetComponent<IPNumberPicker>().CurrentValue.ToString("00");
		string mes = (GameObject.Find("seletorAlterarMesMaxQuiz").GetComponent<IPTextPicker>().SelectedIndex + 1).ToString("00");
		string ano = GameObject.Find("seletorAlterarAnoMaxQuiz").GetComponent<IPNumberPicker>().CurrentValue.ToString();
		
		
		
		string url = fug.retornarUrlComunicacaoExterna();
		int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
		url = url + "db2.aspx?mtd=71&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&dn=" + Seguranca.Encrypt(ano + mes + dia) + "&g=" + Seguranca.Encrypt(Usuario.campoValor("guidTemp"));
		CoroutineWithData cd = new CoroutineWithData(this,fug.w(url));
		yield return cd.coroutine;
		
		// Stored as yyyyMMdd, the same format the email editor's Substring calls expect.
		Usuario.birthday = ano + mes + dia;//atualiza local
		
		panel.fechar("panelAguarde", 1);
		panel.abrir("panelPerfil", 1);
		script_tecla.removerVolta();
		btnpanelPerfilMensagensRecebidasClick();
	}
	
	/// <summary>
	/// Closes the Facebook editor without saving, returns to the profile and refreshes messages.
	/// </summary>
	private void btnPanelLoginFacebooklAlterarVoltarClick()
	{
		panel.fechar("panelPerfilLoginFacebookAlterar", 1);
		panel.abrir("panelPerfil", 1);
		script_tecla.removerVolta();	
		btnpanelPerfilMensagensRecebidasClick();
	}
	
	
	
	/// <summary>
	/// Opens the email editor. It localizes the month picker, copies name, surname, gender,
	/// birthday and email from Usuario into the fields, and clears the current-password field.
	/// </summary>
	private void apresentarTelaEditarPerfilEmail()
	{
		panel.abrir("panelPerfilLoginEmailAlterar", 1);
		script_tecla.adicionarVolta(GameObject.Find("btnPanelLoginEmailAlterarVoltarClick").transform);
		
		//-- coloca o idioma
		string[] meses = GameObject.Find("txtMeses").GetComponent<script_text>().texto.Split(',');
		for (int i = 0; i <= meses.Length - 1; i++)
		{
			panel.Find("panelPerfilLoginEmail", "dataPicker/seletorAlterarMesMaxQuiz").GetComponent<IPTextPicker>().labelsText[i] = meses[i];
		}
		panel.Find("panelPerfilLoginEmail", "dataPicker/seletorAlterarMesMaxQuiz").GetComponent<IPTextPicker>().ResetWidgets();
		//--
		
		
		//--preenche os campos livres
		Debug.Log("1 - " + GameObject.Find("txtLoginAlterarNome").GetComponent<UIInput>().value + " - " + GameObject.Find("txtLoginAlterarNome/Label").GetComponent<UILabel>().text);
		// Setting UIInput.value and the surname's child label, followed by UpdateLabel, makes the
		// pre-filled names appear in the visible labels.
		GameObject.Find("txtLoginAlterarNome").GetComponent<UIInput>().value = Usuario.first_name;
		Debug.Log("2 - " + GameObject.Find("txtLoginAlterarNome").GetComponent<UIInput>().value + " - " + GameObject.Find("txtLoginAlterarNome/Label").GetComponent<UILabel>().text);
		Debug.Log("3 - " + GameObject.Find("txtLoginAlterarNome").GetComponent<UIInput>().value + " - " + GameObject.Find("txtLoginAlterarNome/Label").GetComponent<UILabel>().text);
		
		GameObject.Find("txtLoginAlterarSobreNome").GetComponent<UIInput>().value = Usuario.last_name;
		Debug.Log("4 - " + GameObject.Find("txtLoginAlterarNome").GetComponent<UIInput>().value + " - " + GameObject.Find("txtLoginAlterarNome/Label").GetComponent<UILabel>().text);
		
		GameObject.Find("txtLoginAlterarSobreNome/Label").GetComponent<UILabel>().text = Usuario.last_name;
		Debug.Log("5 - " + GameObject.Find("txtLoginAlterarNome").GetComponent<UIInput>().value + " - " + GameObject.Find("txtLoginAlterarNome/Label").GetComponent<UILabel>().text);
		
		GameObject.Find("txtLoginAlterarNome").GetComponent<UIInput>().UpdateLabel();
		
		
		
		// Only the toggle for the stored gender is set; any other value of masculino() selects
		// female.
		if (Usuario.masculino() == "1")
		{
			GameObject.Find("checkPanelLoginAlterarMasculinoClick").GetComponent<UIToggle>().value = true;
		}
		else
		{
			GameObject.Find("checkPanelLoginAlterarFemininoClick").GetComponent<UIToggle>().value = true;
		}
		
		
		//-- preenche a data
		int intAno = int.Parse(Usuario.birthday.Substring(0,4));
		int intMes = int.Parse(Usuario.birthday.Substring(4,2));
		int intDia = int.Parse(Usuario.birthday.Substring(6,2));
		// The birthday is parsed without removing dashes, so it must be the 8-digit yyyyMMdd form
		// written by the save handlers. The month index is the month minus one.
		GameObject.Find("seletorAlterarAnoMaxQuiz").GetComponent<IPNumberPicker>().ResetPickerAtValue(intAno);
		GameObject.Find("seletorAlterarMesMaxQuiz").GetComponent<IPTextPicker>().ResetPickerAtContentIndex(intMes - 1);
		GameObject.Find("seletorAlterarDiaMaxQuiz").GetComponent<IPNumberPicker>().ResetPickerAtValue(intDia);
		
		//-preenche campos nao informaveis
		panel.Find("panelPerfilLoginEmail", "txtLoginEmail").GetComponent<UIInput>().value = Usuario.email;
		// The current-password field starts empty, so every save requires typing the password
		// again.
		GameObject.Find("txtLoginAlterarPerfilSenhaAtual").GetComponent<UIInput>().value = string.Empty;
		
		// The FIX coroutine is started last, after all fields are filled.
		StartCoroutine(btnpanelPerfil_Menu_01c_btnpanelPerfilEditarPerfilClick_FIX());
	}
}
