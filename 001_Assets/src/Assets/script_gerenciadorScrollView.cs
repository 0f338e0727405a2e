/*
 * Fills an NGUI scroll view page by page from Usuario.xdoc and loads the remote pictures of its
 * visible entries. carregarMaisConversas and the carregarMaisAmigos family clone a template item
 * per XML entry, fill its labels and script_text children, and advance indiceUltimoItemCarregado
 * after each full page; the short overloads only pick panel, table, template and page sizes.
 * Picture URLs stored in script_text are fetched by atualizarImagens, run after each load, each
 * drag and once from Start's invoke. A drag ending further along with no filter text sends
 * onDragFinishedCallback to load the next page.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Linq;
using System.Collections.Generic;
using System;

public class script_gerenciadorScrollView : MonoBehaviour {
	public String nomeInstancia;//nome da instancia no painel
	
	/// <summary>
	/// Paging cursor: count of entries already consumed; advanced only when a whole page is added.
	/// </summary>
	public long indiceUltimoItemCarregado;//indice do ultimo amigo carregado no painel
	/// <summary>
	/// Name of a method sent via SendMessage to this object when a drag ends; empty disables it.
	/// </summary>
	public string onDragFinishedCallback;
	/// <summary>
	/// clipOffset.y at the previous drag end, used to tell the drag direction.
	/// </summary>
	private float ultimoScrollOffsetY;
	/// <summary>
	/// Name of a GameObject holding a UIInput whose text acts as the search filter.
	/// </summary>
	public String txtControleFiltro = String.Empty;
	public Transform itemNenhumAmigo;
	public Transform itemAmigosFacebook;

	/// <summary>
	/// mensagemId values already shown as conversations; only keys matter, so reloading never
	/// duplicates a conversation.
	/// </summary>
	Dictionary<String,String> htItensAdicionados = new Dictionary<String,String>();
	/// <summary>
	/// -1 means not yet counted; carregarMaisAmigos counts amigo/pessoa entries once and reuses the
	/// number, while carregarMaisConversas only reads it for its empty label.
	/// </summary>
	public Int32 totalItens = -1;

	void Start(){
		GetComponent<UIScrollView>().onDragFinished = OnDragFinished;
		// Repeats every 1.5 s, but atualizarImagensDelay cancels it on its first run, so this
		// amounts to one refresh shortly after start.
		InvokeRepeating("atualizarImagensDelay",1.5f,1.5f);
	}

	void OnDragFinished(){
		String filtroValor = String.Empty;
		if(txtControleFiltro != String.Empty && GameObject.Find(txtControleFiltro)){
			filtroValor = GameObject.Find(txtControleFiltro).GetComponent<UIInput>().value;
		}

		if(onDragFinishedCallback != String.Empty){//efetua um callback caso o mesmo esteja preenchido
			// Only a drag that left clipOffset.y lower than at the previous drag end, with no
			// filter typed, asks for more items.
			if(GetComponent<UIPanel>().clipOffset.y < ultimoScrollOffsetY && filtroValor == String.Empty){
				transform.SendMessage(onDragFinishedCallback);
			}
		}

		atualizarImagens();
		// Stored after the comparison so the next drag compares against this one.
		ultimoScrollOffsetY = GetComponent<UIPanel>().clipOffset.y;
	}

	//atualizar as imagens remotas do container principal de amigos
	public void atualizarImagens(){
		UITexture[] uiTextures = transform.GetComponentsInChildren<UITexture>();
		foreach (UITexture t in uiTextures){
			// Only visible textures still lacking a picture are loaded; the URL comes from a
			// script_text on the same object, and an empty one leaves the default set by
			// configurarImagemPadrao.
			if(t.mainTexture == null && t.mainTexture == null && t.isVisible){
				fug.configurarImagemPadrao(t.transform);
				if(t.transform.GetComponent<script_text>() && t.transform.GetComponent<script_text>().texto.Length > 0){
					StartCoroutine( carregarImagem(t, t.transform.GetComponent<script_text>().texto));
				}
			}
		}
	}


	//carregar a imagem e atribuir ao texture
	System.Collections.IEnumerator carregarImagem(UITexture t, String url){
		// Paths starting with pimgs/ are fetched through fug.w wrapped in CoroutineWithData; the
		// material is cleared after the texture is set.
		if(url.StartsWith("pimgs/")){//imagem do acervo de imagens do gameshow
			t.enabled = false;
			CoroutineWithData cd = new CoroutineWithData(this, fug.w(url));
			yield return cd.coroutine;
			t.mainTexture = cd.www.texture;
			t.material = null;
		}
		else if(url != String.Empty){//imagem local
			t.enabled = false;//desligando o renderizador de textura do UITexture, pois o mesmo atribui valor a mainTexture ao subistituir txture
			// Any other non-empty URL is downloaded directly; on error the texture keeps what it
			// had and the request is still disposed.
			WWW www = new WWW(url);
			yield return www;

			if (String.IsNullOrEmpty(www.error)){
				t.mainTexture = www.texture;
			}
			www.Dispose();//liberar memoria
		}
		// The UITexture may be destroyed during the download, so it is re-enabled only if it still
		// exists.
		if(t) t.enabled = true;//ligando o renderizador de textura do UITexture
	}

	//carregar mais amigos chamado por script_gerenciadorCarregarAmigos - scroll
	public void carregarMaisConversas(){
		// Clones the conversation template into the conversations table for each unseen conversa
		// element, at most 12 per call.
		Transform itemRef         = GameObject.Find("mensagemPerfil/itemRefConversa").GetComponent<script_itemReferencia>().item;
		Transform tableContainer  = GameObject.Find("mensagemPerfil/panelConversas/table").transform;
		
		int indice  = 0;//conta os itens carregados no laco                                                                                       
		int limite  = 12;//quantidade de itens sem filtro
		int quantidadeItensAdicionados = 0;
		
		// Shown only when totalItens is 0; at -1 (never counted) it stays hidden.
		GameObject.Find("lblNenhumaConversa").GetComponent<UILabel>().enabled = totalItens == 0; 
		
		long chaveUnica      = 999999999999;
		Transform primeiroItemInstanciado = null;
		
		foreach( XElement amigo in Usuario.xdoc.Root.Elements()){
			if(amigo.Name == "conversa"){
				indice ++;
				bool adicionarItem = false;
				long mensagemIdConvertido  = Convert.ToInt64(amigo.Element("mensagemId").Value);

				// Deduplication by mensagemId replaces the index window used for friends, so each
				// call walks the whole XML and adds only unseen conversations.
				if(!htItensAdicionados.ContainsKey(mensagemIdConvertido.ToString())){
					htItensAdicionados.Add(mensagemIdConvertido.ToString(),null);adicionarItem = true;
				}

				if(adicionarItem){
					quantidadeItensAdicionados ++;
					Transform item  = (Transform)Instantiate(itemRef);		
					if(primeiroItemInstanciado == null){//mantem a referencia do primeiro item instanciado
						primeiroItemInstanciado = item;
					}
					
					// Name holds 999999999999 minus mensagemId padded to 12 digits, so newer ids
					// give smaller names: id 5 gives _999999999994, id 12 gives _999999999987.
					item.name              = nomeInstancia+"_"+(chaveUnica - mensagemIdConvertido).ToString("000000000000");
					item.parent            = tableContainer;
					item.localScale        = tableContainer.localScale;
					item.localPosition     = new Vector3(0f,0f,0f);
					item.gameObject.SetActive(true);
					print (amigo);
					item.transform.Find("lblNome").GetComponent<UILabel>().text 				  = amigo.Element("nome").Value;
					item.transform.Find("lblMensagem").GetComponent<UILabel>().text 				  = amigo.Element("mensagem").Value;
					item.transform.Find("codigo").GetComponent<script_text>().texto   = amigo.Element("codigo").Value;
					item.transform.Find("masculino").GetComponent<script_text>().texto            = amigo.Element("masculino").Value;
					item.transform.Find("usuarioId_remetente").GetComponent<script_text>().texto  = amigo.Element("usuarioId_remetente").Value;
					item.transform.Find("usuarioId_destinatario").GetComponent<script_text>().texto  = amigo.Element("usuarioId_destinatario").Value;
					// Marks the item as sent when the current user is the sender, otherwise as
					// received.
					if(amigo.Element("usuarioId_remetente").Value == Usuario.id){
						item.transform.Find("iconeMensagemEnviada").GetComponent<UISprite>().enabled = true;
					}
					else{
						item.transform.Find("iconeMensagemRecebida").GetComponent<UISprite>().enabled = true;
					}
					 
					String dataInclusao = amigo.Element("dataInclusao").Value;
					// dataInclusao is day/month/year, optionally followed by a space and a time;
					// the date part is split on '/' into day, month and year.
					if(dataInclusao.Contains(" ")){//se possuir o indicador de horario, obtem-se somente a data e guarda as horas
						dataInclusao          = dataInclusao.Split(' ')[0]; 
					}
					
					String[] dataSeparada = dataInclusao.Split(' ')[0].Split('/');//obtem-se somene a data com o indicador de horario
					Int32 ano = Convert.ToInt32(dataSeparada[2]);
					Int32 mes = Convert.ToInt32(dataSeparada[1]);
					Int32 dia = Convert.ToInt32(dataSeparada[0]);
					
					dataInclusao       = fug.dataFormatada(dataSeparada[0], dataSeparada[1], dataSeparada[2]);

					// For an entry from today that has a time part, the label shows only the
					// formatted time instead of the date.
					if( ano == DateTime.Today.Year){
						if(mes == DateTime.Today.Month){
							if(dia == DateTime.Today.Day && amigo.Element("dataInclusao").Value.Contains(" ")){
								dataInclusao   = amigo.Element("dataInclusao").Value.Split(' ')[1];//mostrar so a hora
								dataInclusao   = fug.horaFormatada(dataInclusao);
							}
						}
					}
					
					item.transform.Find("lblData").GetComponent<UILabel>().text = dataInclusao;
					
					item.transform.Find("icone").GetComponent<script_text>().texto = fug.retornarUrlImagemPerfil(false,amigo.Element("imagemEstiloId").Value,amigo.Element("redeSocialId").Value,amigo.Element("personagemGuid").Value,amigo.Element("imagemPersonalizada").Value);

					// The cursor moves only when a full page of 12 is added; a shorter final page
					// leaves it unchanged.
					if(quantidadeItensAdicionados == limite){
						indiceUltimoItemCarregado += quantidadeItensAdicionados;
						break;
					}
				}
			}
		}
		
		// Asks UITable to lay out the new children on its next update.
		GameObject.Find(@"mensagemPerfil/panelConversas/table").GetComponent<UITable>().repositionNow = true; 
	}

	//psp - carregar amigos facebook - panel partida/panelNovaPartida
	public void carregarMaisAmigos(Transform panel, Transform table, Transform item,String filtro){
		// Friends picker: 12 per unfiltered page, and restoCorrecao 2 keeps adding only while the
		// table holds at most totalItens − 2 children.
		carregarMaisAmigos(filtro, panel.GetComponent<UIScrollView>(), table, item, nomeInstancia, 12, 20, 2);
	}

	//psp - carregar amigos facebook - panel partida/panelNovaPartida - panelNovaPartida
	public void carregarMaisAmigos_panelNovaPartida(){
		carregarMaisAmigos(panel.Find("panelPartidaDesafio","panelNovaPartida"),panel.Find("panelPartidaDesafio","panelNovaPartida/table"),panel.Find("panelPartidaDesafio","panelNovaPartida/itemRefNovaPartida").GetComponent<script_itemReferencia>().item,String.Empty); 			
	}

	//psp - carregar amigos ativos no gameshow - panelPerfilEnviarMensagem
	public void carregarMaisAmigos_panelPerfilEnviarMensagem(){
		carregarMaisAmigos_panelPerfilEnviarMensagem(String.Empty); 			
	}

	//psp - carregar amigos ativos no gameshow - panelPerfilEnviarMensagem
	public void carregarMaisAmigos_panelPerfilEnviarMensagem(String filtro){
		// Uses the fixed instance name itemAmigoPanelPerfilEnviarMensagemClick instead of the
		// nomeInstancia field.
		carregarMaisAmigos(filtro, GameObject.Find("mensagemPerfil/panelEnviarMensagem").GetComponent<UIScrollView>(), GameObject.Find("mensagemPerfil/panelEnviarMensagem/table").transform, GameObject.Find("mensagemPerfil/itemRefAmigo").GetComponent<script_itemReferencia>().item,"itemAmigoPanelPerfilEnviarMensagemClick", 12, 20, 2); 			
	}

	//psp - carregar amigos ativos no gameshow - panelPerfilAmigos
	public void carregarMaisAmigos_panelPerfilAmigos(){
		carregarMaisAmigos_panelPerfilAmigos(String.Empty); 			
	}

	//psp - carregar amigos ativos no gameshow - panelPerfilAmigos
	public void carregarMaisAmigos_panelPerfilAmigos(String filtro){
		// Profile friends list: 18 per unfiltered page and restoCorrecao 0, so the table may grow
		// up to totalItens children.
		carregarMaisAmigos(filtro, panel.Find("panelPerfilAmigos","panelPerfilAmigosScrollView").GetComponent<UIScrollView>(), panel.Find("panelPerfilAmigos","panelPerfilAmigosScrollView/table"), panel.Find("panelPerfilAmigos","itemRefAmigo").GetComponent<script_itemReferencia>().item,"abrirPerfilAmigoClick", 18, 30, 0); 			
	}

	/// <summary>
	/// Substring match on child names, so Unity's (Clone) suffix on instantiated copies still
	/// matches the template name.
	/// </summary>
	bool listaPossuiItem(Transform table, String nomeItemProcurado){//verifica se o item procurado por ja existe na lista
		bool ret = false;
		Int32 tblChildCount = table.childCount;
		for(Int32 i = 0; i <= (tblChildCount -1); i++){
			if(table.GetChild(i).name.Contains(nomeItemProcurado)){
				ret = true;
				i = tblChildCount;
			}				
		}		
		return ret;
	}

	//carregar mais amigos
	public void carregarMaisAmigos(String filtro,UIScrollView scrollview,Transform container,Transform instanciaRef, String nomeInstancia,Int32 limiteSemFiltro,Int32 limiteComFiltro,Int32 restoCorrecao){
		carregarMaisAmigos(filtro,scrollview,container,instanciaRef, nomeInstancia, limiteSemFiltro, limiteComFiltro, restoCorrecao, Usuario.xdoc);
	}

	public void carregarMaisAmigos(String filtro,UIScrollView scrollview,Transform container,Transform instanciaRef, String nomeInstancia,Int32 limiteSemFiltro,Int32 limiteComFiltro,Int32 restoCorrecao,XDocument xdoc){
		Int32 indice  = 0;//conta os itens carregados no laco                                                                                       
		Int32 limite  = limiteSemFiltro;//quantidade de itens sem filtro
		Int32 quantidadeItensAdicionados = 0;

		// The count comes from the first XML passed and is kept; later calls with another document
		// reuse it.
		if(totalItens == -1){
			totalItens = 0;
			foreach( XElement amigo in xdoc.Root.Elements()){
				if(amigo.Name == "amigo" || amigo.Name == "pessoa"){//conteudo do arquivo pode vir como amigo ou pessoa
					totalItens ++;
				}				
			}	
		}


		if(GameObject.Find("lblEnviarMensagemNenhumAmigo")){
			GameObject.Find("lblEnviarMensagemNenhumAmigo").GetComponent<UILabel>().enabled = totalItens == 0; 
		}

		Transform tableContainerPanelNovaPartida  = panel.Find("panelPartidaDesafio","panelNovaPartida/table");
		// With exactly one entry, a 'no friends' placeholder is added once; its presence is looked
		// up by name in the new-match table.
		if(totalItens == 1 && itemNenhumAmigo != null){
			if(!listaPossuiItem(tableContainerPanelNovaPartida,itemNenhumAmigo.name)){
				Transform itemNenhumAmigo2  = (Transform)Instantiate(itemNenhumAmigo);		
				itemNenhumAmigo2.parent            = container;
				itemNenhumAmigo2.localScale        = container.localScale;
				itemNenhumAmigo2.localPosition     = new Vector3(0f,0f,0f);
				itemNenhumAmigo2.gameObject.SetActive(true);
			}
		}

		// The Facebook friends entry is cloned under its template's exact name, so the name lookup
		// finds it on later calls.
		if(itemAmigosFacebook != null){
			print (itemAmigosFacebook == null);
			if(!listaPossuiItem(tableContainerPanelNovaPartida,itemAmigosFacebook.name)){
				Transform itemAmigosFacebook2  = (Transform)Instantiate(itemAmigosFacebook);		
				itemAmigosFacebook2.name				= itemAmigosFacebook.name;
				itemAmigosFacebook2.parent 				= container;
				itemAmigosFacebook2.localScale 			= container.localScale;
				itemAmigosFacebook2.localPosition		= new Vector3(0f,0f,0f);
				itemAmigosFacebook2.gameObject.SetActive(true);
			}
		}

		// A filter switches the page size to 20 and makes matching case-insensitive.
		if(filtro != String.Empty){
			limite = 20;
			filtro = filtro.ToLower();
		}


		foreach( XElement amigo in xdoc.Root.Elements()){
			if(amigo.Name == "amigo" || amigo.Name == "pessoa"){//conteudo do arquivo pode vir como amigo ou pessoa
				// Entries with usuarioOrigemId "0" are skipped and not counted in indice, so the
				// paging window spans only listed people.
				if(amigo.Element("usuarioOrigemId").Value != "0"){
					indice ++;
					bool adicionarItem = false;
					
					if(filtro == String.Empty){
						// Unfiltered window: indices after the cursor up to cursor + limite, e.g.
						// cursor 12 and limite 12 give entries 13 to 24, while this object's table
						// child holds at most totalItens − restoCorrecao items.
						if(indice > indiceUltimoItemCarregado){
							if(indice < (indiceUltimoItemCarregado+limite+1)){
								if(transform.Find("table").childCount <= (totalItens - restoCorrecao)){
								   adicionarItem = true;
								}			
							}			
						}
					}
					else{//quando possuir filtro
						// Filtered: names starting with the lowercase filter are added until this
						// object's table child has limite children.
						if(transform.Find ("table").childCount < limite){
							if(amigo.Element("nome").Value.ToLower().StartsWith(filtro)){
								adicionarItem = true;
							}
						}			
					}
					
					if(adicionarItem){
						quantidadeItensAdicionados ++;
						Transform item  = (Transform)Instantiate(instanciaRef);
						
						// nomeInstancia is the base name; a '_nome' token in it is replaced by '_'
						// plus the person's name.
						item.name              = nomeInstancia;//dando um nome diferente para criar uma instancia a mais no script de amigo proximo
						item.name              = item.name.Replace("_nome","_"+amigo.Element("nome").Value);//psp crim - dando um nome diferente
						item.parent            = container;
						item.localScale        = container.localScale;
						item.localPosition     = new Vector3(0f,0f,0f);
						item.gameObject.SetActive(true);
						item.transform.Find("lblNome").GetComponent<UILabel>().text 				  = amigo.Element("nome").Value;
						item.transform.Find("usuarioId").GetComponent<script_text>().texto			  = amigo.Element("usuarioId").Value;
						item.transform.Find("redeSocialId").GetComponent<script_text>().texto 				  = amigo.Element("redeSocialId").Value;
						item.transform.Find("codigo").GetComponent<script_text>().texto  			  = amigo.Element("codigo").Value;
						if(amigo.Element("masculino") != null){
							item.transform.Find("masculino").GetComponent<script_text>().texto            = amigo.Element("masculino").Value;
						}
						item.transform.Find("usuarioOrigemId").GetComponent<script_text>().texto      = amigo.Element("usuarioOrigemId").Value;
						item.transform.Find("prsp").GetComponent<script_text>().texto                 = amigo.Element("prsp").Value;//psp - usado
						if(amigo.Element("personagemGuid") != null){
						    item.transform.Find("personagemGuid").GetComponent<script_text>().texto   = amigo.Element("personagemGuid").Value;
						}
						item.transform.Find("imagemEstiloId").GetComponent<script_text>().texto       = amigo.Element("imagemEstiloId").Value;
						Transform icone          = null;
						// Templates use either iconeAbrirPerfilClick or icone as the picture
						// holder.
						if(item.Find("iconeAbrirPerfilClick")){
							icone                    = item.Find("iconeAbrirPerfilClick");
						}
						else{
							icone                    = item.Find("icone");
						}

						// imagemEstiloId picks the picture URL: 1 personagem image by
						// personagemGuid, 3 custom image, 2 Facebook graph picture; other values
						// leave the icon text untouched. An empty personagemGuid yields an empty
						// URL, which atualizarImagens skips.
						if(amigo.Element("imagemEstiloId").Value == "1"){//personagem
							String personagemGuid = amigo.Element("personagemGuid").Value;
							String stylePath      = String.Empty;
							String styleUrl       = String.Empty;
							
							if(personagemGuid != String.Empty){
								styleUrl = fug.retornarUrlComunicacaoExterna()+@"pimgs/"+stylePath+personagemGuid+".jpg";
							}
							
							icone.GetComponent<script_text>().texto = styleUrl;
						}
						else if(amigo.Element("imagemEstiloId").Value == "3"){//imagemPersonalizada
							String imagemPersonalizada = amigo.Element("imagemPersonalizada").Value; 
							String stylePath      = String.Empty;
							String styleUrl       = fug.retornarUrlComunicacaoExterna()+@"pimgs/"+stylePath+imagemPersonalizada+".jpg";
							
							icone.GetComponent<script_text>().texto = styleUrl;
						}
						else if(amigo.Element("imagemEstiloId").Value == "2"){//imagemFacebook                       
							icone.GetComponent<script_text>().texto = "http://graph.facebook.com/"+ amigo.Element("redeSocialId").Value +"/picture?type=square";
						}
						
						// Stops after a full page; the cursor advances on filtered loads too.
						if(quantidadeItensAdicionados == limite){
							indiceUltimoItemCarregado += quantidadeItensAdicionados;
							break;	
						}
					}
				}
			}
		}
		
		// Repositions, refreshes scroll bars and position, then loads pictures for items now
		// visible.
		container.GetComponent<UITable>().repositionNow = true;
		scrollview.UpdateScrollbars();
		scrollview.UpdatePosition();
		atualizarImagens();
	}

	private Boolean carregouImagensIniciais;
	/// <summary>
	/// Acts only on the first repeating invoke: cancels the repeat and sets the flag so a queued
	/// call does nothing.
	/// </summary>
	void atualizarImagensDelay(){
		if(carregouImagensIniciais){
			return;
		}
		CancelInvoke("atualizarImagensDelay");
		carregouImagensIniciais = true;
		atualizarImagens();
	}
}
