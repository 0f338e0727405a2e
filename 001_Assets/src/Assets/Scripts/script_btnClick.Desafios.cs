/*
 * Fetches the current player's challenge matches from the server and rebuilds the challenge
 * panel's list from the reply. db_btnDesafiosClick_coroutine sends one request with the player's
 * identifiers and hour offset, waits for it, then decrypts and parses an XML reply with one child
 * element per challenge. It counts the challenges into three groups (your turn, opponent's turn,
 * history), then clones hidden template rows from the panel into one table, a title row followed
 * by item rows per non-empty group. btnPartidaDesafioVoltarClick undoes the screen change,
 * returning to the play menu and the opening music.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

public partial class script_btnClick : MonoBehaviour
{
	/// <summary>
	/// Must run through StartCoroutine, because it yields while the web request runs. The wait
	/// panel stays open from the start until the reply arrives, and the challenge panel is opened
	/// only after every row has been built.
	/// </summary>
	public IEnumerator db_btnDesafiosClick_coroutine()
	{
		panel.abrir("panelAguarde", 1);
		// The music runs as a separate coroutine on this component, so it starts at once and does
		// not delay the request below.
		StartCoroutine(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().musicaJazz());
		
		// Hides the badge and clears the counter on both menu buttons that lead here, so opening
		// the list counts as having seen the notifications.
		panel.Find("panelMenuInicialJogar", "db_btnDesafiosClick/bgNotificacao").GetComponent<UISprite>().enabled = false;
		panel.Find("panelMenuInicialJogar", "db_btnDesafiosClick/lblNotificacao").GetComponent<UILabel>().text = string.Empty;
		
		panel.Find("panelMenuInicial2", "db_btnJogarClick/bgNotificacao").GetComponent<UISprite>().enabled = false;
		panel.Find("panelMenuInicial2", "db_btnJogarClick/lblNotificacao").GetComponent<UILabel>().text = string.Empty;
		
		// The friend list for starting a new match and its search handler are set up only while
		// that table is still empty. This keeps later opens from reloading it or adding the
		// onSubmit handler a second time.
		if (panel.Find("panelPartidaDesafio", "panelNovaPartida/table").transform.childCount == 0)
		{
			//carregar galera do convite e penals para NOVA PARTIDA
			panel.Find("panelPartidaDesafio", "panelNovaPartida").GetComponent<script_gerenciadorScrollView>().carregarMaisAmigos_panelNovaPartida();
			panel.Find("panelPartidaDesafio", "panelNovaPartida").GetComponent<script_gerenciadorScrollView>().atualizarImagens();
			
			EventDelegate.Add(panel.Find("panelPartidaDesafio", "txtNovaPartidaPesquisarAmigo").GetComponent<UIInput>().onSubmit, btnNovaPartidaPesquisarAmigoClick);
		}
		
		string timezone = string.Empty;
		TimeSpan offset;
		
		// Get local timezone
		offset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
		
		// Only the whole-hour part is sent. For example, an offset of -03:00 becomes "-3", and
		// +05:30 becomes "5" with the minutes dropped.
		timezone = offset.Hours.ToString();
		
		// int.Parse throws if Usuario.id is not a number, which would end the coroutine before any
		// request is sent.
		int usuarioIdCod = fug.codificarId(int.Parse(Usuario.id));
		
		string url = fug.retornarUrlComunicacaoExterna();
		// Every query value is passed through Seguranca.Encrypt before being appended, including
		// the encoded id, the value of the guidTemp field, the hour offset and the category id.
		url = url + "db2.aspx?mtd=82&s=" + Seguranca.Encrypt(Usuario.id) + "&s2=" + Seguranca.Encrypt(usuarioIdCod.ToString()) + "&g=" + Seguranca.Encrypt(Usuario.campoValor("guidTemp")) + "&tz=" + Seguranca.Encrypt(timezone) + "&c=" + Seguranca.Encrypt(Usuario.categoriaId.ToString());
		// The wrapper runs the request as a nested coroutine, and its text is read only after the
		// yield below has completed.
		CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
		yield return cd.coroutine;
		string retornoWeb = cd.text;
		
		print(retornoWeb);
		
		// Takes the "xml" entry from the ';'-separated reply and turns each '!' back into '='
		// before decrypting, so Decrypt receives the string with its '=' characters restored.
		string xmlRetorno = Seguranca.Decrypt(fug.retornarValorSeparacao(retornoWeb, "xml", ";").Replace("!", "="));
		print(xmlRetorno);
		
		// The wait panel is closed before parsing, so it is already gone if XDocument.Parse throws
		// on a bad reply.
		panel.fechar("panelAguarde", 1);
		
		XDocument xdoc = XDocument.Parse(xmlRetorno);
		
		Transform container;
		container = panel.Find("panelPartidaDesafio", "panelPartidas/table");
		
		// Removes the rows from any earlier open so the list is rebuilt rather than appended to.
		fug.eliminarChildren(panel.Find("panelPartidaDesafio", "panelPartidas/table"));
		
		int total = 0;
		int totalSuaVez = 0;
		int totalVezDoOponente = 0;
		int totalHistorico = 0;
		
		
		// The counters are shown as zero first and overwritten after counting, so no stale totals
		// remain while the loop runs.
		panel.Find("panelPartidaDesafio", "total").GetComponent<script_text>().texto = total.ToString();
		panel.Find("panelPartidaDesafio", "totalSuaVez").GetComponent<script_text>().texto = totalSuaVez.ToString();
		panel.Find("panelPartidaDesafio", "totalHistorico").GetComponent<script_text>().texto = totalHistorico.ToString();
		
		// Each challenge lands in exactly one group. An empty dataDisputa means it is unplayed: if
		// the current player is the host it is the opponent's turn, otherwise it is yours. A
		// non-empty date puts it in history. For example, three elements (empty date and host is
		// me, empty date and host is someone else, dated) give 1, 1 and 1.
		IEnumerable<XElement> childList = from el in xdoc.Root.Elements() select el;
		foreach (XElement desafio in childList)
		{
			print(desafio);
			
			total++;
			if (desafio.Element("dataDisputa").Value == string.Empty)
			{
				if (desafio.Element("usuarioId_anfitriao").Value == Usuario.id)
				{
					totalVezDoOponente++;
				}
				else
				{
					totalSuaVez++;
				}
			}
			else
			{
				totalHistorico++;
			}
		}
		
		panel.Find("panelPartidaDesafio", "totalVezDoOponente").GetComponent<script_text>().texto = totalVezDoOponente.ToString();
		panel.Find("panelPartidaDesafio", "totalSuaVez").GetComponent<script_text>().texto = totalSuaVez.ToString();
		panel.Find("panelPartidaDesafio", "totalHistorico").GetComponent<script_text>().texto = totalHistorico.ToString();
		
		// Because every element falls into one group, this sum equals total.
		panel.Find("panelPartidaDesafio", "total").GetComponent<script_text>().texto = (totalVezDoOponente + totalSuaVez + totalHistorico).ToString();
		
		Transform instanciaRef = null;
		Transform instancia = null;
		int intanciaIndice = 0;
		
		// Each section adds its title row, then loops the XML again with the same test used when
		// counting, so the number of item rows matches the count shown.
		if (totalSuaVez > 0)
		{
			instancia = (Transform)Instantiate(panel.Find("panelPartidaDesafio", "itemRef_01_SuaVezTitulo").GetComponent<script_itemReferencia>().item);
			instancia.name = "item_01_suaVezTitulo_instancia";
			instancia.parent = container;
			instancia.localScale = container.localScale;
			// All rows start at the origin, and the table's reposition further down lays them out.
			instancia.localPosition = new Vector3(0, 0, 0);
			instancia.gameObject.SetActive(true);
			
			instanciaRef = panel.Find("panelPartidaDesafio", "itemRef_02_SuaVezItem").GetComponent<script_itemReferencia>().item;
			intanciaIndice = 0;
			
			childList = from el in xdoc.Root.Elements() select el;
			foreach (XElement desafio in childList)
			{
				if (desafio.Element("dataDisputa").Value == string.Empty && desafio.Element("usuarioId_anfitriao").Value != Usuario.id)
				{
					intanciaIndice++;
					
					instancia = (Transform)Instantiate(instanciaRef);
					// The seven-digit padding and the 01–07 prefixes make the names sort
					// alphabetically in creation order. For example, the 12th item becomes
					// "item_02_0000012".
					instancia.name = "item_02_" + intanciaIndice.ToString("0000000");
					instancia.parent = container;
					instancia.localScale = container.localScale;
					instancia.localPosition = new Vector3(0, 0, 0);
					instancia.gameObject.SetActive(true);
					
					// On your turn someone else hosted the challenge, so the row shows the host's
					// identity and profile fields.
					instancia.Find("desafioId").GetComponent<script_text>().texto = desafio.Element("desafioId").Value;
					instancia.Find("usuarioId").GetComponent<script_text>().texto = desafio.Element("usuarioId_anfitriao").Value;
					instancia.Find("imagemEstiloId").GetComponent<script_text>().texto = desafio.Element("imagemEstiloId_anfitriao").Value;
					instancia.Find("redeSocialId").GetComponent<script_text>().texto = desafio.Element("redeSocialId_anfitriao").Value;
					instancia.Find("masculino").GetComponent<script_text>().texto = desafio.Element("masculino_anfitriao").Value;
					instancia.Find("personagemGuid").GetComponent<script_text>().texto = desafio.Element("personagemGuid_anfitriao").Value;
					instancia.Find("imagemPersonalizada").GetComponent<script_text>().texto = desafio.Element("imagemPersonalizada_anfitriao").Value;
					instancia.Find("idioma").GetComponent<script_text>().texto = desafio.Element("idioma_anfitriao").Value;
					instancia.Find("pontuacaoTodasTemporadas").GetComponent<script_text>().texto = desafio.Element("pontuacaoTodasTemporadas_anfitriao").Value;
					
					instancia.Find("lblNome").GetComponent<UILabel>().text = desafio.Element("nome_anfitriao").Value;
					
					// The row keeps the profile image URL as text, built from the host's style,
					// network, character and custom-image values.
					instancia.Find("iconeAbrirPerfilClick").GetComponent<script_text>().texto = fug.retornarUrlImagemPerfil(false, desafio.Element("imagemEstiloId_anfitriao").Value, desafio.Element("redeSocialId_anfitriao").Value, desafio.Element("personagemGuid_anfitriao").Value, desafio.Element("imagemPersonalizada_anfitriao").Value);
					
				}
			}
			
		}
		
		if (totalVezDoOponente > 0)
		{
			instancia = (Transform)Instantiate(panel.Find("panelPartidaDesafio", "itemRef_03_VezDoOponenteTitulo").GetComponent<script_itemReferencia>().item);
			instancia.name = "item_03_vezDoOponenteTitulo_instancia";
			instancia.parent = container;
			instancia.localScale = container.localScale;
			instancia.localPosition = new Vector3(0, 0, 0);
			instancia.gameObject.SetActive(true);
			
			// The divider is drawn only when a section has been placed above this title.
			instancia.Find("separador").GetComponent<UISprite>().enabled = totalSuaVez > 0;
			
			instanciaRef = panel.Find("panelPartidaDesafio", "itemRef_04_VezDoOponenteItem").GetComponent<script_itemReferencia>().item;
			intanciaIndice = 0;
			
			
			childList = from el in xdoc.Root.Elements() select el;
			foreach (XElement desafio in childList)
			{
				if (desafio.Element("dataDisputa").Value == string.Empty && desafio.Element("usuarioId_anfitriao").Value == Usuario.id)
				{
					intanciaIndice++;
					
					instancia = (Transform)Instantiate(instanciaRef);
					instancia.name = "item_04_" + intanciaIndice.ToString("0000000");
					instancia.parent = container;
					instancia.localScale = container.localScale;
					instancia.localPosition = new Vector3(0, 0, 0);
					instancia.gameObject.SetActive(true);
					
					instancia.Find("desafioId").GetComponent<script_text>().texto = desafio.Element("desafioId").Value;
					// Here the current player is the host, so the row shows the invited player's
					// fields instead.
					instancia.Find("usuarioId").GetComponent<script_text>().texto = desafio.Element("usuarioId_convidado").Value;
					instancia.Find("imagemEstiloId").GetComponent<script_text>().texto = desafio.Element("imagemEstiloId_convidado").Value;
					instancia.Find("redeSocialId").GetComponent<script_text>().texto = desafio.Element("redeSocialId_convidado").Value;
					instancia.Find("masculino").GetComponent<script_text>().texto = desafio.Element("masculino_convidado").Value;
					instancia.Find("personagemGuid").GetComponent<script_text>().texto = desafio.Element("personagemGuid_convidado").Value;
					instancia.Find("imagemPersonalizada").GetComponent<script_text>().texto = desafio.Element("imagemPersonalizada_convidado").Value;
					
					instancia.Find("lblNome").GetComponent<UILabel>().text = desafio.Element("nome_convidado").Value;
					
					instancia.Find("iconeAbrirPerfilClick").GetComponent<script_text>().texto = fug.retornarUrlImagemPerfil(false, desafio.Element("imagemEstiloId_convidado").Value, desafio.Element("redeSocialId_convidado").Value, desafio.Element("personagemGuid_convidado").Value, desafio.Element("imagemPersonalizada_convidado").Value);
					
					// Pending rows show the date the challenge was created, while history rows
					// further down show the date it was played.
					instancia.Find("lblData").GetComponent<UILabel>().text = fug.dataFormatada(desafio.Element("dataInclusao").Value);
					
				}
			}
			
		}
		
		if (totalHistorico > 0)
		{
			instancia = (Transform)Instantiate(panel.Find("panelPartidaDesafio", "itemRef_05_HistoricoTitulo").GetComponent<script_itemReferencia>().item);
			instancia.name = "item_05_historicoTitulo_instancia";
			instancia.parent = container;
			instancia.localScale = container.localScale;
			instancia.localPosition = new Vector3(0, 0, 0);
			instancia.gameObject.SetActive(true);
			
			// The history divider appears if either of the two earlier sections produced rows.
			instancia.Find("separador").GetComponent<UISprite>().enabled = (totalSuaVez + totalVezDoOponente) > 0;
			
			instanciaRef = panel.Find("panelPartidaDesafio", "itemRef_06_historicoItem").GetComponent<script_itemReferencia>().item;
			intanciaIndice = 0;
			
			childList = from el in xdoc.Root.Elements() select el;
			foreach (XElement desafio in childList)
			{
				if (desafio.Element("dataDisputa").Value != string.Empty)
				{
					intanciaIndice++;
					
					instancia = (Transform)Instantiate(instanciaRef);
					instancia.name = "item_06_" + intanciaIndice.ToString("0000000");
					instancia.parent = container;
					instancia.localScale = container.localScale;
					instancia.localPosition = new Vector3(0, 0, 0);
					instancia.gameObject.SetActive(true);
					
					instancia.Find("desafioId").GetComponent<script_text>().texto = desafio.Element("desafioId").Value;
					
					instancia.Find("lblData").GetComponent<UILabel>().text = fug.dataFormatada(desafio.Element("dataDisputa").Value);
					
					// The host id is stored on the row as well as the opponent id, so the row
					// records which side the current player was on.
					instancia.Find("usuarioId_anfitriao").GetComponent<script_text>().texto = desafio.Element("usuarioId_anfitriao").Value;
					// The opponent shown is whichever side is not the current player.
					if (desafio.Element("usuarioId_anfitriao").Value == Usuario.id)
					{
						instancia.Find("usuarioId").GetComponent<script_text>().texto = desafio.Element("usuarioId_convidado").Value;
						instancia.Find("imagemEstiloId").GetComponent<script_text>().texto = desafio.Element("imagemEstiloId_convidado").Value;
						instancia.Find("redeSocialId").GetComponent<script_text>().texto = desafio.Element("redeSocialId_convidado").Value;
						instancia.Find("masculino").GetComponent<script_text>().texto = desafio.Element("masculino_convidado").Value;
						instancia.Find("personagemGuid").GetComponent<script_text>().texto = desafio.Element("personagemGuid_convidado").Value;
						instancia.Find("imagemPersonalizada").GetComponent<script_text>().texto = desafio.Element("imagemPersonalizada_convidado").Value;
						
						instancia.Find("iconeAbrirPerfilClick").GetComponent<script_text>().texto = fug.retornarUrlImagemPerfil(false, desafio.Element("imagemEstiloId_convidado").Value, desafio.Element("redeSocialId_convidado").Value, desafio.Element("personagemGuid_convidado").Value, desafio.Element("imagemPersonalizada_convidado").Value);
						
						instancia.Find("lblNome").GetComponent<UILabel>().text = desafio.Element("nome_convidado").Value;
						
						// anfitriaoVencedor equal to "1" means the host won, and any other value
						// counts as the invited player winning. As host, "1" is therefore a win.
						if (desafio.Element("anfitriaoVencedor").Value == "1")
						{
							// The message comes from the text on the scene object txtVoceVenceu,
							// with {n} replaced by the opponent's name. Its colour is copied from
							// the row's lblCorVitoria label.
							instancia.Find("lblMensagem").GetComponent<UILabel>().text = GameObject.Find("txtVoceVenceu").GetComponent<script_text>().texto.Replace("{n}", desafio.Element("nome_convidado").Value);
							instancia.Find("lblMensagem").GetComponent<UILabel>().color = instancia.Find("lblCorVitoria").GetComponent<UILabel>().color;
						}
						else
						{
							instancia.Find("lblMensagem").GetComponent<UILabel>().text = GameObject.Find("txtVocePerdeu").GetComponent<script_text>().texto.Replace("{n}", desafio.Element("nome_convidado").Value);
							instancia.Find("lblMensagem").GetComponent<UILabel>().color = instancia.Find("lblCorDerrota").GetComponent<UILabel>().color;
						}
					}
					else
					{
						// Here the current player was invited, so the host's fields describe the
						// opponent.
						instancia.Find("usuarioId").GetComponent<script_text>().texto = desafio.Element("usuarioId_anfitriao").Value;
						instancia.Find("imagemEstiloId").GetComponent<script_text>().texto = desafio.Element("imagemEstiloId_anfitriao").Value;
						instancia.Find("redeSocialId").GetComponent<script_text>().texto = desafio.Element("redeSocialId_anfitriao").Value;
						instancia.Find("masculino").GetComponent<script_text>().texto = desafio.Element("masculino_anfitriao").Value;
						instancia.Find("personagemGuid").GetComponent<script_text>().texto = desafio.Element("personagemGuid_anfitriao").Value;
						instancia.Find("imagemPersonalizada").GetComponent<script_text>().texto = desafio.Element("imagemPersonalizada_anfitriao").Value;
						
						instancia.Find("iconeAbrirPerfilClick").GetComponent<script_text>().texto = fug.retornarUrlImagemPerfil(false, desafio.Element("imagemEstiloId_anfitriao").Value, desafio.Element("redeSocialId_anfitriao").Value, desafio.Element("personagemGuid_anfitriao").Value, desafio.Element("imagemPersonalizada_anfitriao").Value);
						
						instancia.Find("lblNome").GetComponent<UILabel>().text = desafio.Element("nome_anfitriao").Value;
						
						// For an invited player the meaning flips: "1" means the host beat them,
						// so the loss text and colour are used.
						if (desafio.Element("anfitriaoVencedor").Value == "1")
						{
							instancia.Find("lblMensagem").GetComponent<UILabel>().text = GameObject.Find("txtVocePerdeu").GetComponent<script_text>().texto.Replace("{n}", desafio.Element("nome_anfitriao").Value);
							instancia.Find("lblMensagem").GetComponent<UILabel>().color = instancia.Find("lblCorDerrota").GetComponent<UILabel>().color;
						}
						else
						{
							instancia.Find("lblMensagem").GetComponent<UILabel>().text = GameObject.Find("txtVoceVenceu").GetComponent<script_text>().texto.Replace("{n}", desafio.Element("nome_anfitriao").Value);
							instancia.Find("lblMensagem").GetComponent<UILabel>().color = instancia.Find("lblCorVitoria").GetComponent<UILabel>().color;
						}
					}
					
					
					
				}
			}
			
		}
		
		// With no challenges, one placeholder row is added, and the image refresh is skipped.
		if (total == 0)
		{
			instanciaRef = panel.Find("panelPartidaDesafio", "itemRef_07_NenhumItem").GetComponent<script_itemReferencia>().item;
			instancia = (Transform)Instantiate(instanciaRef);
			instancia.parent = container;
			instancia.localScale = container.localScale;
			instancia.localPosition = new Vector3(0, 0, 0);
			instancia.gameObject.SetActive(true);
		}
		else
		{
			panel.Find("panelPartidaDesafio", "panelPartidas").GetComponent<script_gerenciadorScrollView>().atualizarImagens();
		}
		
		// Asks the UITable to lay out its children again, which moves the rows out of the shared
		// zero position they were given above.
		container.GetComponent<UITable>().repositionNow = true;
		
		
		panel.abrir("panelPartidaDesafio", 1);
		
		
		// The background behind the new-match friend area gets a height that depends on whether
		// that friend table has any entries: 145 when it is empty, 132 otherwise.
		if (panel.Find("panelPartidaDesafio", "panelNovaPartida/table").childCount == 0)
		{
			panel.Find("panelPartidaDesafio", "bgNovaPartidaAmigoFB").GetComponent<UISprite>().SetDimensions(440, 145);
		}
		else
		{
			panel.Find("panelPartidaDesafio", "bgNovaPartidaAmigoFB").GetComponent<UISprite>().SetDimensions(440, 132);
		}
		
	}
	
	
	/// <summary>
	/// The back action reopens the play menu, closes this panel and the default background,
	/// switches back to the opening music, and calls script_tecla.removerVolta.
	/// </summary>
	void btnPartidaDesafioVoltarClick()
	{
		panel.abrir("panelMenuInicialJogar", 1);
		panel.fechar("panelPartidaDesafio", 1);
		panel.fechar("panelBgPadrao", 4);
		
		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().musicaAbertura();
		
		script_tecla.removerVolta();
	}
}
