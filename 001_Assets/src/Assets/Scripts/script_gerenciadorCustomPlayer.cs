/*
 * Drives the character-customization menu. Start2 caches the "panel_" children under the mouth,
 * eye and eyebrow buttons and starts a panel history whose top entry is the panel on screen.
 * abrirPanel closes the top panel, pushes the new one at the old one's x/y, and opens it after a
 * short wait. abrirPanelDinamico and abrirPanelDinamico2 each start that coroutine, then rebuild
 * the new panel's grid. They clear its "clip/instancias" container and walk the numbered children
 * of loader_customPlayer/customPlayer/<chave>, cloning a template button for each customizable
 * item in rows of three. The selection marker moves onto the item whose name equals customPlayer's
 * current value for that key. The first variant shows sprite or cloned-panel previews; the second
 * shows texture previews.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class script_gerenciadorCustomPlayer : MonoBehaviour {

	public script_customPlayer customPlayer;

	public Transform panelInicio;
	public Transform panelDinamicoTextura;
	public Transform panelDinamicoCor;
	public Transform panelDinamico;
	/// <summary>
	/// History stack of opened panels. The last entry is the one on screen: panelAtual reads it,
	/// abrirPanel pushes and panelRemoverUltimo pops. Start2 resets it to hold only panelInicio.
	/// </summary>
	public List<GameObject> panelHistorico = new List<GameObject>();	

	/// <summary>
	/// Children named "panel_…" under the mouth, eye and eyebrow buttons, in child order. They are
	/// filled in Start2 only when empty, so entries set in the Inspector are kept.
	/// </summary>
	public List<GameObject> panelCustomPlayerBoca = new List<GameObject>();
	public List<GameObject> panelCustomPlayerOlho = new List<GameObject>();
	public List<GameObject> panelCustomPlayerSobrancelha = new List<GameObject>();
	
	// Use this for initialization
	void Start () {

		Start2();

	}
	
	/// <summary>
	/// panelInicio is switched on before the button children are looked up and switched off again
	/// at the end, so it is left inactive after setup.
	/// </summary>
	void Start2() {
		int a;
		int b;


		//----
		panel.retornarPanel("panelInicio").gameObject.SetActive(true);
		// Only children whose names start with "panel_" are collected; other children of the
		// button are ignored.
		if(panelCustomPlayerBoca.Count==0)
			for(b=panel.Find("panelInicio","btnInicioPersonalizar_04_Boca_Click").transform.childCount, a=0; a<=b-1; ++a)
				if(panel.Find("panelInicio","btnInicioPersonalizar_04_Boca_Click").transform.GetChild(a).name.StartsWith("panel_"))
					panelCustomPlayerBoca.Add(panel.Find("panelInicio","btnInicioPersonalizar_04_Boca_Click").transform.GetChild(a).gameObject);
		if(panelCustomPlayerOlho.Count==0)
			for(b=panel.Find("panelInicio","btnInicioPersonalizar_03_Olho_Click").transform.childCount, a=0; a<=b-1; ++a)
				if(panel.Find("panelInicio","btnInicioPersonalizar_03_Olho_Click").transform.GetChild(a).name.StartsWith("panel_"))
					panelCustomPlayerOlho.Add(panel.Find("panelInicio","btnInicioPersonalizar_03_Olho_Click").transform.GetChild(a).gameObject);
		if(panelCustomPlayerSobrancelha.Count==0)
			for(b=panel.Find("panelInicio","btnInicioPersonalizar_03b_Sobrancelha_Click").transform.childCount, a=0; a<=b-1; ++a)
				if(panel.Find("panelInicio","btnInicioPersonalizar_03b_Sobrancelha_Click").transform.GetChild(a).name.StartsWith("panel_"))
					panelCustomPlayerSobrancelha.Add(panel.Find("panelInicio","btnInicioPersonalizar_03b_Sobrancelha_Click").transform.GetChild(a).gameObject);

		//----
		panelInicio = panel.retornarPanel("panelInicio");
		panelDinamico = panel.retornarPanel("panelDinamico");
		panelDinamicoCor = panel.retornarPanel("panelDinamicoCor");
		panelDinamicoTextura = panel.retornarPanel("panelDinamicoTextura");

		//----
		panelHistorico = new List<GameObject>();
		// The history starts with panelInicio as its only entry. panelAtual and panelRemoverUltimo
		// index Count-1, so an empty list would throw ArgumentOutOfRangeException.
		panelHistorico.Add(panelInicio.gameObject);

		//----
		panel.retornarPanel("panelInicio").gameObject.SetActive(false);
		
	}
	
	

	/// <summary>
	/// Activates every object in the list; an empty list does nothing.
	/// </summary>
	public void ativarCustomPanelItens(List<GameObject> panelLista) {
		int a;
		
		for(a=0; a<=panelLista.Count-1; ++a)
			panelLista[a].SetActive(true);
	}

	public void desativarCustomPanelItens(List<GameObject> panelLista) {
		int a;
		
		for(a=0; a<=panelLista.Count-1; ++a)
			panelLista[a].SetActive(false);
	}

	/// <summary>
	/// Activates only the first entry whose name equals itemNome. If nothing matches, nothing is
	/// activated.
	/// </summary>
	public void ativarCustomPanelItem(List<GameObject> panelLista, string itemNome) {
		int a;
		
		for(a=0; a<=panelLista.Count-1; ++a)
			if(panelLista[a].name==itemNome) {
				panelLista[a].SetActive(true);
				// Setting the index to Count ends the loop after the first match.
				a = panelLista.Count;
			}
	}

	/// <summary>
	/// Top of the history stack, meaning the panel currently shown.
	/// </summary>
	public GameObject panelAtual() {
		return panelHistorico[panelHistorico.Count-1];
	}

	public void panelRemoverUltimo() {
		panelHistorico.RemoveAt(panelHistorico.Count-1);
	}

	/// <summary>
	/// Coroutine. A non-empty title has its commas removed and goes into the panel's "titulo"
	/// label; an empty title leaves the label as it was.
	/// </summary>
	public IEnumerator abrirPanel(GameObject pnlRef, string txtTitulo, string chave){
		if(txtTitulo!=string.Empty){
			txtTitulo = txtTitulo.Replace(",",string.Empty);
			pnlRef.transform.Find("titulo").GetComponent<UILabel>().text = txtTitulo;
		}
		GameObject pa = panelAtual();
		Vector3 pos = panel.retornarPanel("panelInicio").transform.position;
		// The incoming panel takes the outgoing panel's x and y but keeps its own z.
		pos = pa.transform.position;
		
		// The old top panel must be read and closed before the push, because after the push
		// panelAtual returns pnlRef.
		pa.GetComponent<script_panel>().fechar(1);
		panelHistorico.Add(pnlRef);
		pa = panelAtual();
		pa.transform.position = new Vector3(pos.x,pos.y,pa.transform.position.z);
		// Opening waits a short delay, which lasts at least until a later frame, after the
		// previous panel's fechar call.
		yield return new WaitForSeconds(0.0025f);
		pa.GetComponent<script_panel>().abrir(1,0f,true);
	}
	
	/// <summary>
	/// StartCoroutine runs abrirPanel up to its yield straight away, so the old panel is closed and
	/// pnlRef is pushed before the grid below is built. Opening happens on a later frame.
	/// </summary>
	public void abrirPanelDinamico(Transform btnAbertura, GameObject pnlRef, string txtTitulo, string chave, bool habilitarOpcaoCor, bool habilitarOpcaoTextura){
		StartCoroutine(abrirPanel(pnlRef, txtTitulo, chave));
		GameObject.Find("db_btnPersonalizarVoltarClick/Label").GetComponent<UILabel>().text = GameObject.Find("txtVoltar").GetComponent<script_text>().texto;
		print(chave);
		
		// The preview panels are activated before cloning, for two reasons. Instantiate copies an
		// object's active state, so clones made from them start active. GetComponentInChildren
		// skips inactive objects, so primeiroPainel below depends on this too.
		if(chave=="cabeca/olho") {
			ativarCustomPanelItens(panelCustomPlayerOlho);
		} else if(chave=="cabeca/boca") {
			ativarCustomPanelItens(panelCustomPlayerBoca);
		} else if(chave=="cabeca/sobrancelha") {
			ativarCustomPanelItens(panelCustomPlayerSobrancelha);
		}
		
		
		// Current value for this key, an item name such as "0003". It decides which clone receives
		// the selection marker.
		string valorDaChave = customPlayer.fac_valorDaChave(chave);
		
		//----
		Transform itensFonte = pnlRef.transform.Find("clip/btnInicioPersonalizar_ItemDinamico_Click");
		// The template and its color and texture siblings get false, false here; each clone gets
		// true, true below.
		fug.ativarDesativarBotao(itensFonte.gameObject, false, false);
		fug.ativarDesativarBotao(pnlRef.transform.Find("clip/btnInicioPersonalizar_ItemDinamicoCor_Click").gameObject, false, false);
		fug.ativarDesativarBotao(pnlRef.transform.Find("clip/btnInicioPersonalizar_ItemDinamicoTextura_Click").gameObject, false, false);
		
		//---- ajusta referencia vinculo seleção ***MAIN MENU***
		Transform selecaoOpcao = GameObject.FindGameObjectWithTag("selecaoOpcao").transform;
		// A previous call may have parented the marker to a clone inside instancias. It is moved
		// out before that container's children are cleared.
		selecaoOpcao.parent = GameObject.Find("panelDinamico/clip").transform;
		//----
		
		Transform instancias = pnlRef.transform.Find("clip/instancias").transform;
		fug.eliminarChildren(instancias);
		
		Transform contadorQuadros = GameObject.Find("loader_customPlayer/customPlayer/"+chave).transform;
		int a=0;
		int b=0;
		int c = 0;
		// If there is no "0000" but "0001" exists, numbering starts at 1. For example, children
		// 0001–0005 give childCount 5 and i 0–4 map to 0001–0005; without the offset, 0005 would
		// be missed. Names beyond childCount are never visited.
		if(!contadorQuadros.Find("0000") && contadorQuadros.Find("0001"))
			c = 1; //itens iniciando de 0001 e não 0000
		for(int i=0; i<=contadorQuadros.childCount-1; ++i) {
			string nomeItem = (i+c).ToString();
			// Pads to four digits: 7 becomes "0007" and 42 becomes "0042". Numbers of four or more
			// digits are left as they are.
			if(nomeItem.Length==1) nomeItem = "000"+nomeItem; else if(nomeItem.Length==2) nomeItem = "00"+nomeItem; else if(nomeItem.Length==3) nomeItem = "0"+nomeItem;
			
			Transform item = contadorQuadros.Find(nomeItem);
			// Missing names, and items whose script_itemCustomizavel flag is false, produce no
			// button.
			if(item && item.GetComponent<script_itemCustomizavel>().itemCustomizavel) {
				Transform itemInstanciaDinamico = (Transform)Instantiate(itensFonte);
				itemInstanciaDinamico.GetComponent<script_itemDinamicoClick>().tipoItem = itensFonte.GetComponent<script_itemDinamicoClick>().tipoItem;
				itemInstanciaDinamico.parent = instancias;
				fug.ativarDesativarBotao(itemInstanciaDinamico.gameObject, true, true);
				itemInstanciaDinamico.localScale = itensFonte.localScale;
				itemInstanciaDinamico.localPosition = itensFonte.localPosition;
				itemInstanciaDinamico.eulerAngles = new Vector3(0f, 0f, 0f);
				Vector3 posicaoLocal = itemInstanciaDinamico.localPosition;
				// Grid of three columns spaced 107 units from the template. a and b count only
				// placed items, so skipped items leave no gap; the fifth placed item (a=1, b=1)
				// sits at +107 x and −107 y.
				posicaoLocal.x = posicaoLocal.x + (b*107);
				posicaoLocal.y = posicaoLocal.y - (a*107);
				itemInstanciaDinamico.localPosition = posicaoLocal;
				++b;
				if(b==3) {
					b=0;
					++a;
				}
				itemInstanciaDinamico.name = item.name;
				// The text stores "key=item", for example "cabeca/olho=0003".
				itemInstanciaDinamico.GetComponent<script_text>().texto = chave+"="+item.name;
				itemInstanciaDinamico.Find("iconeVazio").GetComponent<UISprite>().enabled = false;
				
				// The current item receives the marker and its color and texture options per the
				// flags; the others get their "fundo" sprite alpha set to 0.5.
				if(item.name == valorDaChave) {
					selecaoOpcao.position = itemInstanciaDinamico.position;
					selecaoOpcao.parent = itemInstanciaDinamico;
					itemInstanciaDinamico.GetComponent<script_itemDinamicoClick>().apresentarOpcoesCorTextura(habilitarOpcaoCor, habilitarOpcaoTextura);
				} else {
					itemInstanciaDinamico.Find("fundo").cor(fug.corProp.UISprite, fug.corTipoValor.a, 0.5f);
				}
				
				// True when btnAbertura or an active descendant has a UIPanel, as the activated
				// panel_ children do for eye, mouth and eyebrow buttons.
				bool primeiroPainel = (btnAbertura.GetComponentInChildren<UIPanel>());
				
				if(primeiroPainel) {
					itemInstanciaDinamico.Find("icone2").GetComponent<UISprite>().enabled = false;
					// The matching "panel_<number>" preview is cloned onto the button, pushed to
					// local z −10, scaled 2.25 and drawn at depth 4. If it is missing, the empty
					// icon shows instead.
					if(btnAbertura.Find("panel_"+nomeItem)) {
						Transform panelAberturaClone = (Transform)Instantiate(btnAbertura.Find("panel_"+nomeItem));
						panelAberturaClone.name = "panel_"+nomeItem;
						panelAberturaClone.parent = itemInstanciaDinamico;
						panelAberturaClone.position = itemInstanciaDinamico.position;
						panelAberturaClone.v3(fug.v3Prop.localPosition, fug.v3TipoValor.z, -10f);
						panelAberturaClone.localScale = new Vector3(2.25f, 2.25f, 2.25f);
						panelAberturaClone.GetComponent<UIPanel>().depth = 4;
						panelAberturaClone.GetComponent<UIPanel>().enabled = true;
					} else {
						itemInstanciaDinamico.Find("iconeVazio").GetComponent<UISprite>().enabled = true;
					}
				} else {
					itemInstanciaDinamico.Find("icone2").localScale = new Vector3(1f, 1f, 1f);
					// The sprite name comes from the key's second path segment: "cabeca/olho" with
					// "0003" gives "olho_0003". A key without "/" makes index [1] throw
					// IndexOutOfRangeException.
					string spriteNome = chave.Split("/"[0])[1]+"_"+nomeItem;
					
					// If the atlas has no sprite of that name, icone2 is hidden and the empty icon
					// is shown.
					if(itemInstanciaDinamico.Find("icone2").GetComponent<UISprite>().atlas.GetSprite(spriteNome)==null) {
						itemInstanciaDinamico.Find("icone2").GetComponent<UISprite>().enabled = false;
						itemInstanciaDinamico.Find("iconeVazio").GetComponent<UISprite>().enabled = true;
					} else {
						itemInstanciaDinamico.Find("icone2").GetComponent<UISprite>().spriteName = chave.Split("/"[0])[1]+"_"+nomeItem;
						itemInstanciaDinamico.Find("icone2").GetComponent<UISprite>().enabled = true;
					}
				}
			}
		}
		
		
		//---- os itens de BOCA e OLHO são de exibição central, CONDIÇÃO ADICIONAL DE VISUALIZAÇÃO
		
		if(chave=="cabeca/olho") {
			// Once the grid is built, every preview panel is hidden and only "panel_<current
			// value>" is shown again.
			desativarCustomPanelItens(panelCustomPlayerOlho); ativarCustomPanelItem(panelCustomPlayerOlho,"panel_"+customPlayer.fac_valorDaChave("cabeca/olho"));
		} else if(chave=="cabeca/boca") {
			desativarCustomPanelItens(panelCustomPlayerBoca); ativarCustomPanelItem(panelCustomPlayerBoca,"panel_"+customPlayer.fac_valorDaChave("cabeca/boca"));
		} else if(chave=="cabeca/sobrancelha") {
			desativarCustomPanelItens(panelCustomPlayerSobrancelha); ativarCustomPanelItem(panelCustomPlayerSobrancelha,"panel_"+customPlayer.fac_valorDaChave("cabeca/sobrancelha"));
		}
	}
	
	
	/// <summary>
	/// Same grid build as abrirPanelDinamico but without an opening button. It does not touch the
	/// panel_ lists or the back label, does not copy tipoItem or reset rotation, and previews with
	/// a UITexture "icone" instead of sprites.
	/// </summary>
	public void abrirPanelDinamico2(GameObject pnlRef, string txtTitulo, string chave, bool habilitarOpcaoCor, bool habilitarOpcaoTextura){
		StartCoroutine(abrirPanel(pnlRef, txtTitulo, chave));
		
		
		string valorDaChave = customPlayer.fac_valorDaChave(chave);
		
		//----
		Transform itensFonte = pnlRef.transform.Find("clip/btnInicioPersonalizar_ItemDinamico_Click");
		print(chave);
		fug.ativarDesativarBotao(itensFonte.gameObject, false, false);
		fug.ativarDesativarBotao(pnlRef.transform.Find("clip/btnInicioPersonalizar_ItemDinamicoCor_Click").gameObject, false, false);
		fug.ativarDesativarBotao(pnlRef.transform.Find("clip/btnInicioPersonalizar_ItemDinamicoTextura_Click").gameObject, false, false);
		
		//---- ajusta referencia vinculo seleção ***MAIN MENU***
		Transform selecaoOpcao = GameObject.FindGameObjectWithTag("selecaoOpcao").transform;
		selecaoOpcao.parent = GameObject.Find("panelDinamico/clip").transform;
		//----
		
		Transform instancias = pnlRef.transform.Find("clip/instancias").transform;
		fug.eliminarChildren(instancias);
		
		Transform contadorQuadros = GameObject.Find("loader_customPlayer/customPlayer/"+chave).transform;
		int a=0;
		int b=0;
		int c = 0;
		if(!contadorQuadros.Find("0000") && contadorQuadros.Find("0001"))
			c = 1; //itens iniciando de 0001 e não 0000
		for(int i=0; i<=contadorQuadros.childCount-1; ++i) {
			string nomeItem = (i+c).ToString();
			if(nomeItem.Length==1) nomeItem = "000"+nomeItem; else if(nomeItem.Length==2) nomeItem = "00"+nomeItem; else if(nomeItem.Length==3) nomeItem = "0"+nomeItem;
			
			Transform item = contadorQuadros.Find(nomeItem);
			if(item && item.GetComponent<script_itemCustomizavel>().itemCustomizavel) {
				Transform itemInstanciaDinamico = (Transform)Instantiate(itensFonte);
				itemInstanciaDinamico.parent = instancias;
				fug.ativarDesativarBotao(itemInstanciaDinamico.gameObject, true, true);
				itemInstanciaDinamico.localScale = itensFonte.localScale;
				itemInstanciaDinamico.localPosition = itensFonte.localPosition;
				Vector3 posicaoLocal = itemInstanciaDinamico.localPosition;
				posicaoLocal.x = posicaoLocal.x + (b*107);
				posicaoLocal.y = posicaoLocal.y - (a*107);
				itemInstanciaDinamico.localPosition = posicaoLocal;
				++b;
				if(b==3) {
					b=0;
					++a;
				}
				itemInstanciaDinamico.name = item.name;
				itemInstanciaDinamico.GetComponent<script_text>().texto = chave+"="+item.name;
				itemInstanciaDinamico.Find("iconeVazio").GetComponent<UISprite>().enabled = false;
				
				if(item.name == valorDaChave) {
					selecaoOpcao.position = itemInstanciaDinamico.position;
					selecaoOpcao.parent = itemInstanciaDinamico;
					itemInstanciaDinamico.GetComponent<script_itemDinamicoClick>().apresentarOpcoesCorTextura(habilitarOpcaoCor, habilitarOpcaoTextura);
				} else {
					itemInstanciaDinamico.Find("fundo").cor(fug.corProp.UISprite, fug.corTipoValor.a, 0.5f);
				}
				
				itemInstanciaDinamico.Find("icone").localScale = new Vector3(1f, 1f, 1f);
				// Each clone gets its own new material, so setting mainTexture below changes only
				// that clone.
				itemInstanciaDinamico.Find("icone").GetComponent<UITexture>().material = new Material(Shader.Find("Unlit/Transparent Colored"));
				
				// The default preview comes from the item's own "icone" child; the key checks
				// below can override it.
				if(item.Find("icone"))
					itemInstanciaDinamico.Find("icone").GetComponent<UITexture>().material.mainTexture = item.Find("icone").GetComponent<script_imgContainer>().textura;
				
				// Eyes use the "padrao" child's texture, and mouths use "muitoFeliz" drawn at
				// double size.
				if(chave=="cabeca/olho") {
					itemInstanciaDinamico.Find("icone").GetComponent<UITexture>().material.mainTexture = item.Find("padrao").GetComponent<script_imgContainer>().textura;
				} else if(chave=="cabeca/boca") {
					itemInstanciaDinamico.Find("icone").localScale = new Vector3(2f, 2f, 1f);
					if(item.name!="0008") //para o primeiro item que é vazio (sem textura de icone)
						itemInstanciaDinamico.Find("icone").GetComponent<UITexture>().material.mainTexture = item.Find("muitoFeliz").GetComponent<script_imgContainer>().textura;
				} else if(item.GetComponent<script_imgContainer>()) {
					// For other keys the item's own script_imgContainer texture is used. If that
					// texture is null, the empty icon replaces it; if there is no container at
					// all, the default is kept.
					if(item.GetComponent<script_imgContainer>().textura) {
						itemInstanciaDinamico.Find("icone").GetComponent<UITexture>().material.mainTexture = item.GetComponent<script_imgContainer>().textura;
					} else {
						itemInstanciaDinamico.Find("icone").GetComponent<UITexture>().enabled = false;
						itemInstanciaDinamico.Find("iconeVazio").GetComponent<UISprite>().enabled = true;
					}
				}
			}
		}
	}
}
