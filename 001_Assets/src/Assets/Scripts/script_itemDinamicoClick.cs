/*
 * Handles a click on one item of a character customisation menu and routes it by button type.
 * OnClick first updates back-navigation, then works out the item type from the button's name and
 * its ancestor panel. It then moves the matching selection indicator and runs the handler for that
 * type. Option clicks rebuild the colour/texture rows under panelDinamico. Colour and texture rows
 * open a picker panel, handing it the item's configuration string and the origin button. Picker
 * clicks read that string and button back to apply the choice to the custom player.
 */
using System.Collections;
using UnityEngine;

public class script_itemDinamicoClick : MonoBehaviour {
	/// <summary>
	/// Controls back-navigation on click: empty leaves it alone, the literal text "null" removes
	/// the last back entry, and any other value is looked up by GameObject name and pushed as the
	/// back target.
	/// </summary>
	public string nomeBotaoVoltar;

	/// <summary>
	/// Fixed numeric values 1 to 6; OnClick overwrites tipoItem with one of these on every click.
	/// </summary>
	public enum itemDinamico {
		opcao = 1,
		cor = 2,
		textura = 3,
		corSeletor = 4,
		texturaSeletor = 5,
		texturaCorOpcao = 6
	};

	/// <summary>
	/// Source of the popup title; retornarTituloPopup reads a UILabel first, then a script_text.
	/// </summary>
	public Transform tituloReferencia;
	
	/// <summary>
	/// apresentarOpcoesCorTextura reads this on sibling buttons to decide which generated rows to
	/// destroy.
	/// </summary>
	public itemDinamico tipoItem;

	private void OnClick() {
		if (nomeBotaoVoltar.Length > 0) {
			if (nomeBotaoVoltar == "null") {
				script_tecla.removerVolta();
			} else {
				script_tecla.adicionarVolta(GameObject.Find(nomeBotaoVoltar).transform);
			}
		}
		
		// The order of these tests matters. "btnCor_" buttons win first. The shared Cor/Textura
		// prefixes are then told apart by the name three levels up (panelDinamicoCor or
		// panelDinamicoTextura before panelDinamico). Anything unmatched falls back to opcao.
		if (transform.name.StartsWith("btnCor_")) {
			tipoItem = itemDinamico.texturaCorOpcao;
		} else if (transform.name.StartsWith("btnInicioPersonalizar_ItemDinamicoCor_Click") && transform.parent.parent.parent.name == "panelDinamicoCor") {
			tipoItem = itemDinamico.corSeletor;
		} else if (transform.name.StartsWith("btnInicioPersonalizar_ItemDinamicoTextura_Click") && transform.parent.parent.parent.name == "panelDinamicoTextura") {
			tipoItem = itemDinamico.texturaSeletor;
		} else if ((transform.name.StartsWith("btnInicioPersonalizar_ItemDinamicoCor_Click") && transform.parent.parent.parent.name == "panelDinamico") || transform.name == "btnInicioPersonalizar_01_CorPele_Click") {
			tipoItem = itemDinamico.cor;
		} else if (transform.name.StartsWith("btnInicioPersonalizar_ItemDinamicoTextura_Click") && transform.parent.parent.parent.name == "panelDinamico") {
			tipoItem = itemDinamico.textura;
		} else {
			tipoItem = itemDinamico.opcao;
		}
		// Only opcao, corSeletor and texturaSeletor move an indicator; the other types return from
		// movimentarSelecao without effect.
		movimentarSelecao(transform, tipoItem, false);
		Debug.Log(tipoItem); Debug.Log(tipoItem == itemDinamico.opcao);
		if (tipoItem == itemDinamico.opcao) {
			itemOpcaoClick();
		} else if (tipoItem == itemDinamico.cor) {
			StartCoroutine(itemCorClick());
		} else if (tipoItem == itemDinamico.textura) {
			itemTexturaClick();
		} else if (tipoItem == itemDinamico.corSeletor) {
			itemCorSeletorClick(transform);
		} else if (tipoItem == itemDinamico.texturaSeletor) {
			itemTexturaSeletorClick(transform);
		} else if (tipoItem == itemDinamico.texturaCorOpcao) {
			itemTexturaCorOpcaoClick();
		}
	}

	/// <summary>
	/// Reparents a tagged selection indicator onto btn. It either snaps it there or tweens it over
	/// 0.5s, then adjusts the "fundo" alpha on the new and previous parent buttons.
	/// </summary>
	private void movimentarSelecao(Transform btn, itemDinamico tipo, bool movimentacaoImediata) {  	
		string objNome = string.Empty;
		if (tipo == itemDinamico.opcao) {
			objNome = "selecaoOpcao";
		} else if (tipo == itemDinamico.corSeletor) {
			objNome = "selecaoCor";
		} else if (tipo == itemDinamico.texturaSeletor) {
			objNome = "selecaoTextura";
		} else {
			return;
		}

		// The indicator is found by tag, so one object per tag is expected in the scene.
		Transform selecao = GameObject.FindGameObjectWithTag(objNome).transform;
		Transform selecaoPai = selecao.parent;
		// Already on this button: nothing moves and no background alpha changes.
		if (selecaoPai == btn) {
			return;
		}
		
		// Assigning parent keeps the world transform, so the local scale would change. The old
		// local scale is captured so it can be restored under the new parent.
		Vector3 escala = selecao.localScale;
		selecao.parent = btn;
		if (movimentacaoImediata) {
			selecao.position = btn.position;
			selecao.localScale = escala;
		} else if (Usuario.hardwareBaixaPerformance()) {
			selecao.position = btn.position;
			selecao.localScale = escala;
		} else {
			iTween.MoveTo(selecao.gameObject, iTween.Hash("position", btn.position, "time", 0.5f));
			iTween.ScaleTo(selecao.gameObject, iTween.Hash("scale", escala, "islocal", true, "time", 0.5f));
		}
		
		// Option buttons get a fully opaque background and colour swatches a transparent one.
		// Texture buttons keep theirs unchanged.
		if (objNome == "selecaoOpcao") {
			btn.Find("fundo").cor(fug.corProp.UISprite, fug.corTipoValor.a, 1);
		} else if (objNome != "selecaoTextura") {
			btn.Find("fundo").cor(fug.corProp.UISprite, fug.corTipoValor.a, 0);
		}
		
		// The previous holder's background is dimmed to 0.5 alpha, unless the indicator was
		// resting on "clip". The UISprite check skips holders without a sprite background.
		if (selecaoPai.name != "clip") {
			if (selecaoPai.Find("fundo") && selecaoPai.Find("fundo").GetComponent<UISprite>()) {
				selecaoPai.Find("fundo").cor(fug.corProp.UISprite, fug.corTipoValor.a, 0.5f);
			}
		}
	}
	
	#region opcoesTipoOpcao
	/// <summary>
	/// Applies the chosen option to the custom player and then rebuilds the colour/texture rows for
	/// it. The button text has the form "tipo=item", for example "cabeca/boca=0008".
	/// </summary>
	public void itemOpcaoClick() {
		string[] conf = GetComponent<script_text>().texto.Split('=');
		
		script_customPlayer cp = GameObject.Find("_gerenciadorCustomPlayer").GetComponent<script_gerenciadorCustomPlayer>().customPlayer;
		
		bool atualizarCabelo = true;
		string configAplicar = string.Empty;
		
		// If the item object exists under the loader, a config string is built with one entry per
		// part. Otherwise an empty config is applied.
		if (GameObject.Find("loader_customPlayer/customPlayer/" + conf[0] + "/" + conf[1]) != null) {
			script_itemCustomizavel itemCustomizavel = GameObject.Find("loader_customPlayer/customPlayer/" + conf[0] + "/" + conf[1]).GetComponent<script_itemCustomizavel>();
			for (int i = 0; i <= itemCustomizavel.partes.Length - 1; i++) {
				itemCustomizavelParte ipc = itemCustomizavel.partes[i];
				
				// Entries are joined with '|', giving
				// "parte:cor/r,g,b+textura/x|parte2:cor/r,g,b".
				if (configAplicar != string.Empty) {
					configAplicar += "|";
				}
				
				string cor = string.Empty;
				Color corCustomizavel = new Color();
				// A part either uses its own default colour or copies the player's current colour
				// for the named slot. An unknown slot name leaves the default-constructed Color.
				if (ipc.corPadraoCopiaCustomPlayer == string.Empty) {
					corCustomizavel = ipc.corPadrao;
				} else if (ipc.corPadraoCopiaCustomPlayer == "corCabelo") {
					atualizarCabelo = false;
					corCustomizavel = cp.corCabelo;
				} else if (ipc.corPadraoCopiaCustomPlayer == "corOlho") {
					corCustomizavel = cp.corOlho;
				} else if (ipc.corPadraoCopiaCustomPlayer == "corPele") {
					corCustomizavel = cp.corPele;
				} else if (ipc.corPadraoCopiaCustomPlayer == "corBoca") {
					corCustomizavel = cp.corBoca;
				} else if (ipc.corPadraoCopiaCustomPlayer == "corBarba") {
					corCustomizavel = cp.corBarba;
				} else if (ipc.corPadraoCopiaCustomPlayer == "corCamisa") {
					corCustomizavel = cp.corCamisa;
				} else if (ipc.corPadraoCopiaCustomPlayer == "corCamisa2") {
					corCustomizavel = cp.corCamisa2;
				} else if (ipc.corPadraoCopiaCustomPlayer == "corCalca") {
					corCustomizavel = cp.corCalca;
				} else if (ipc.corPadraoCopiaCustomPlayer == "corCalcado") {
					corCustomizavel = cp.corCalcado;
				}
				
				// Components are scaled to 0–255 but not rounded, so r = 0.5 gives "127.5" in the
				// string.
				cor = (corCustomizavel.r * 255) + "," + (corCustomizavel.g * 255) + "," + (corCustomizavel.b * 255);
						
				configAplicar += ipc.nome + ":cor/" + cor;
						
				if (ipc.texturaPadrao != string.Empty) {
					configAplicar += "+" + "textura/" + ipc.texturaPadrao;
				}
			}
		}
		
		cp.fac_atualizarItem(conf[0], conf[1], configAplicar);
		cp.configuracaoAplicar_Chave_Valor(conf[0], conf[1], configAplicar, true);
		
		if (conf[0] == string.Empty) {
			atualizarCabelo = false;
		}
		
		// Passes true/false, but rows are shown or hidden inside from inf and retorno, not from
		// these flags.
		apresentarOpcoesCorTextura(true, false);
	}
	
	/// <summary>
	/// Opens the colour picker for this row and pre-selects the swatch matching the row's current
	/// colour. Configuration and origin button are stored on the panel first, because
	/// itemCorSeletorClick reads both back when a swatch is clicked.
	/// </summary>
	private IEnumerator itemCorClick() {
		Transform panelDinamicoCor = GameObject.Find("_gerenciadorCustomPlayer").GetComponent<script_gerenciadorCustomPlayer>().panelDinamicoCor;
		panelDinamicoCor.GetComponent<script_gerenciardorCorTextura>().configuracao = GetComponent<script_text>().texto;
		panelDinamicoCor.GetComponent<script_gerenciardorCorTextura>().btnOrigem = transform;
		panelDinamicoCor.ativarDesativarGameObject(true);

		StartCoroutine(GameObject.Find("_gerenciadorCustomPlayer").GetComponent<script_gerenciadorCustomPlayer>().abrirPanel(panelDinamicoCor.gameObject, retornarTituloPopup(), string.Empty));
		
		print(GameObject.Find("panelDinamicoCor"));
		print(GameObject.Find("panelDinamicoCor").GetComponent<script_gerenciardorCorTextura>().configuracao);
		print(GetComponent<script_text>().texto);
		
		Transform selecao = GameObject.FindGameObjectWithTag("selecaoCor").transform;

		// Matching uses exact Color equality against the row's "cor" sprite.
		Color corItem = transform.Find("cor").GetComponent<UISprite>().color;
		Transform corInstancias = panelDinamicoCor.Find("clip/instancias");
		for (int i = 0; i <= corInstancias.childCount - 1; i++) {
			Transform btnCor = corInstancias.GetChild(i);

			// On a match the indicator is placed on that swatch immediately, with no tween, and
			// the swatch background is made transparent.
			if (btnCor.Find("cor").GetComponent<UISprite>().color == corItem) {
				
				btnCor.Find("fundo").cor(fug.corProp.UISprite, fug.corTipoValor.a, 0);

				selecao.position = btnCor.position;
				selecao.parent = btnCor;

				// Scroll placement depends on the swatch index. Indices 0–14 set the scrollbar to
				// 0, and 230 and above set it to 1. Indices in between spring the clip so the
				// swatch's local y comes into view, with x zeroed so only vertical motion occurs.
				if (i >= 15 && i <= 229) {
					GameObject dragPanel = GameObject.Find("panelDinamicoCor/clip");
					Vector3 newPos = dragPanel.transform.worldToLocalMatrix.MultiplyPoint3x4(selecao.position);
					newPos.x = 0;
					SpringPanel.Begin(dragPanel, -newPos, 8);
				} else if (i >= 230) {
					GameObject.Find("panelDinamicoCor/Scroll Bar").GetComponent<UIScrollBar>().value = 1;
				} else if (i <= 14) {
					GameObject.Find("panelDinamicoCor/Scroll Bar").GetComponent<UIScrollBar>().value = 0;
				}
				// Forcing i past the end stops the scan after the first matching swatch.
				i = corInstancias.childCount;
			}
		}

		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// Handles a palette button ("btnCor_&lt;paleta&gt;") in the texture picker. It swaps the
	/// currently selected texture button to that palette and reapplies it through
	/// itemTexturaSeletorClick.
	/// </summary>
	private void itemTexturaCorOpcaoClick() {
		Transform texturaSelecionada = GameObject.Find("panelDinamicoTextura").GetComponent<script_gerenciardorCorTextura>().btnSelecionado;
		// Texture keys are "<textura>_<paleta>"; only the base name before the first '_' is kept
		// here.
		string texturaSelecionadaTex = texturaSelecionada.Find("textura").GetComponent<script_text>().texto.Split('_')[0];

		// Palette is the second underscore-separated segment of this button's name, for example
		// "btnCor_02" gives "02".
		string paleta = name.Split('_')[1];
		texturaSelecionada.Find("textura").GetComponent<UITexture>().material = new Material(Shader.Find("Unlit/Transparent Colored"));
		texturaSelecionada.Find("textura").GetComponent<UITexture>().material.mainTexture = GameObject.Find("loader_customPlayer/customPlayer/texturas/" + texturaSelecionadaTex + "/" + paleta).GetComponent<script_imgContainer>().textura;
		
		texturaSelecionada.Find("textura").GetComponent<script_text>().texto = texturaSelecionadaTex + "_" + paleta;
		itemTexturaSeletorClick(texturaSelecionada);
	}
	
	/// <summary>
	/// Opens the texture picker, storing this row's configuration and origin button on the panel.
	/// It then syncs and selects every picker button whose base texture matches this row's texture.
	/// </summary>
	private void itemTexturaClick() {
		GameObject.Find("_gerenciadorCustomPlayer").GetComponent<script_gerenciadorCustomPlayer>().panelDinamicoTextura.ativarDesativarGameObject(true);
		
		GameObject.Find("panelDinamicoTextura").GetComponent<script_gerenciardorCorTextura>().configuracao = GetComponent<script_text>().texto;
		GameObject.Find("panelDinamicoTextura").GetComponent<script_gerenciardorCorTextura>().btnOrigem = transform;

		StartCoroutine(GameObject.Find("_gerenciadorCustomPlayer").GetComponent<script_gerenciadorCustomPlayer>().abrirPanel(GameObject.Find("panelDinamicoTextura"), retornarTituloPopup(), string.Empty));

		GameObject.Find("panelTexturaOpcoes").GetComponent<UIPanel>().alpha = 1;

		string texturaSelecionada = transform.Find("textura").GetComponent<script_text>().texto;
		Transform texturaInstancias = GameObject.Find("panelDinamicoTextura/clip/instancias").transform;
		for (int i = 0; i <= texturaInstancias.childCount - 1; i++) {
			Transform btn = texturaInstancias.GetChild(i);
			// Buttons are matched by base name. A matching button showing another palette is
			// switched to this row's full key, and its texture is loaded from
			// texturas/<textura>/<paleta>.
			if (btn.Find("textura").GetComponent<script_text>().texto.Split('_')[0] == texturaSelecionada.Split('_')[0]) {
				if (btn.Find("textura").GetComponent<script_text>().texto != texturaSelecionada) {
					btn.Find("textura").GetComponent<script_text>().texto = texturaSelecionada;
					
					btn.Find("textura").GetComponent<UITexture>().material = new Material(Shader.Find("Unlit/Transparent Colored"));
					btn.Find("textura").GetComponent<UITexture>().material.mainTexture = GameObject.Find("loader_customPlayer/customPlayer/texturas/" + texturaSelecionada.Replace("_", "/")).GetComponent<script_imgContainer>().textura;
				}

				// The indicator snaps rather than tweens, and the selection is applied to the
				// player right away.
				movimentarSelecao(btn, itemDinamico.texturaSeletor, true);
				itemTexturaSeletorClick(btn);
			}
		}
	}
	
	/// <summary>
	/// Applies a picked swatch colour to the part named in the picker's configuration. The
	/// configuration is built in apresentarOpcoesCorTextura as "tipo=item:parte", so conf[0] is
	/// tipo, and conf[1] splits into item and part.
	/// </summary>
	private void itemCorSeletorClick(Transform btn) {
		string configuracao = GameObject.Find("panelDinamicoCor").GetComponent<script_gerenciardorCorTextura>().configuracao;

		string[] conf = configuracao.Split('=');
		script_customPlayer cp = GameObject.Find("_gerenciadorCustomPlayer").GetComponent<script_gerenciadorCustomPlayer>().customPlayer;
		
		string tipo = conf[0];
		string parte = conf[1].Split(':')[0];
		string partePropriedade = conf[1].Split(':')[1];
		
		Color cor = btn.Find("cor").GetComponent<UISprite>().color;

		if (tipo == "corpo/calca") {

			// se cor da calca estiver parecida com a cor da pele nao podera alterar a cor da calca
			if (fug.comparaCor(cor, cp.corPele, 35)) {
				return;
			}
		} else if (tipo == "corpo/camisa") {
			// se cor da camisa estiver parecida com a cor da pele nao podera alterar a cor da camisa

			if (fug.comparaCor(cor, cp.corPele, 35)) {
				return;
			}
		} else if (tipo == "pele") {
			// se cor da pele estiver parecida com a cor da camisa nao podera alterar a cor da pele
			
			if (fug.comparaCor(cor, cp.corCalca, 35) || fug.comparaCor(cor, cp.corCamisa, 35)) {
				return;
			}
		}

		// The player returns the updated property string, which replaces the part name before the
		// key/value update is stored.
		string configAplicar = cp.fac_atualizarItemCor(tipo, parte, partePropriedade, cor);
		partePropriedade = configAplicar;

		// se for atualizar a pele, camisa, calca ou calçado, tem que atualizar odetalhes tambem, se nao, o material compartilhado ficara de qualquer jeito ao atualizar outras partes
		bool habilitarAplicarDetalhe = false;
		if (tipo == "pele" || tipo == "corpo/camisa" || tipo == "corpo/camisa2" || tipo == "corpo/calca" || tipo == "corpo/calcado") {
			habilitarAplicarDetalhe = true;
		}
		cp.configuracaoAplicar_Chave_Valor(tipo, parte, partePropriedade, habilitarAplicarDetalhe);
		
		// Mirrors the new colour onto the row button that opened the picker, so the menu shows the
		// applied colour.
		GameObject.Find("panelDinamicoCor").GetComponent<script_gerenciardorCorTextura>().btnOrigem.Find("cor").GetComponent<UISprite>().color = cor;
	}
	
	/// <summary>
	/// Applies the texture on btn to the part named in the texture picker's configuration, and
	/// updates the picker's palette buttons and the origin row. It also records btn as the selected
	/// button, which itemTexturaCorOpcaoClick later reads.
	/// </summary>
	private void itemTexturaSeletorClick(Transform btn) {
		GameObject.Find("panelDinamicoTextura").GetComponent<script_gerenciardorCorTextura>().btnSelecionado = btn;
		string textura = btn.Find("textura").GetComponent<script_text>().texto;
		bool mostrarOpcoesTextura = true;
		if (textura != string.Empty) {
			// A texture folder with a single child has only one palette, so the palette options
			// are not offered.
			if (GameObject.Find("loader_customPlayer/customPlayer/texturas/" + textura.Split('_')[0]).transform.childCount == 1) {
				mostrarOpcoesTextura = false;
			}
		} 
		if (textura == string.Empty || !mostrarOpcoesTextura) {
			GameObject.Find("panelTexturaOpcoes").transform.ativarDesativarBotoes(false, false);
		} else {
			GameObject.Find("panelTexturaOpcoes").transform.ativarDesativarBotoes(true, true);
		}
		// These run after the panel-wide call above, so they re-enable the more/less buttons
		// whenever only one palette exists.
		if(!mostrarOpcoesTextura) {
			fug.ativarDesativarBotao(GameObject.Find("panelTexturaOpcoes/btnTexturaMaisClick").gameObject, true, true);
			fug.ativarDesativarBotao(GameObject.Find("panelTexturaOpcoes/btnTexturaMenosClick").gameObject, true, true);
		}
		
		string configuracao = GameObject.Find("panelDinamicoTextura").GetComponent<script_gerenciardorCorTextura>().configuracao;
		
		string[] conf = configuracao.Split('=');
		script_customPlayer cp = GameObject.Find("_gerenciadorCustomPlayer").GetComponent<script_gerenciadorCustomPlayer>().customPlayer;
		
		string tipo = conf[0];
		string parte = conf[1].Split(':')[0];
		string partePropriedade = conf[1].Split(':')[1];

		// Empty text means "no texture": the origin row then hides its texture and shows the empty
		// icons.
		string texura = btn.Find("textura").GetComponent<script_text>().texto;
		
		string configAplicar = cp.fac_atualizarItemTextura(tipo, parte, partePropriedade, texura);
		partePropriedade = configAplicar;
		
		// se for atualizar a pele, camisa, calca ou calçado, tem que atualizar odetalhes tambem, se nao, o material compartilhado ficara de qualquer jeito ao atualizar outras partes
		bool habilitarAplicarDetalhe = false;
		if (tipo == "pele" || tipo == "corpo/camisa" || tipo == "corpo/camisa2" || tipo == "corpo/calca" || tipo == "corpo/calcado") {
			habilitarAplicarDetalhe = true;
		}
		cp.configuracaoAplicar_Chave_Valor(tipo, parte, partePropriedade, habilitarAplicarDetalhe);

		Transform texturaOrigem = GameObject.Find("panelDinamicoTextura").GetComponent<script_gerenciardorCorTextura>().btnOrigem;
		texturaOrigem.Find("textura").GetComponent<script_text>().texto = texura;

		if (texura == string.Empty) {
			texturaOrigem.Find("textura").GetComponent<UITexture>().enabled = false;
			texturaOrigem.Find("iconeVazio").GetComponent<UISprite>().enabled = true;
			texturaOrigem.Find("iconeTextura").GetComponent<UISprite>().enabled = true;

		} else {
			texturaOrigem.Find("textura").GetComponent<UITexture>().enabled = true;
			texturaOrigem.Find("iconeVazio").GetComponent<UISprite>().enabled = false;
			texturaOrigem.Find("iconeTextura").GetComponent<UISprite>().enabled = false;

			texturaOrigem.Find("textura").GetComponent<UITexture>().material = new Material(Shader.Find("Unlit/Transparent Colored"));
			// "<textura>_<paleta>" becomes the loader path "texturas/<textura>/<paleta>".
			texturaOrigem.Find("textura").GetComponent<UITexture>().material.mainTexture = GameObject.Find("loader_customPlayer/customPlayer/texturas/" + texura.Replace("_", "/")).GetComponent<script_imgContainer>().textura;
		}
	}

	/// <summary>
	/// Rebuilds the colour/texture rows under panelDinamico for the option this button holds. Old
	/// generated rows are destroyed, then one colour row and one texture row are cloned per part
	/// returned by fac_retornaDetalhe.
	/// </summary>
	public void apresentarOpcoesCorTextura(bool habilitarOpcaoCor2, bool habilitarOpcaoTextura2) {
		Transform instancias = GameObject.Find("panelDinamico/clip/instancias").transform;
		for (int i = 0; i <= instancias.childCount - 1; i++) {
			Transform btn = instancias.GetChild(i);
			if (btn.GetComponent<script_itemDinamicoClick>().tipoItem == itemDinamico.cor ||
			    btn.GetComponent<script_itemDinamicoClick>().tipoItem == itemDinamico.textura) {
				// DestroyImmediate removes the child at once and shifts later siblings down, so
				// the index is reset before the scan continues.
				DestroyImmediate(btn.gameObject);
				i = 0;
			}
		}

		string[] inf = GetComponent<script_text>().texto.Split('=');
		script_customPlayer cp = GameObject.Find("_gerenciadorCustomPlayer").GetComponent<script_gerenciadorCustomPlayer>().customPlayer;
		
		// Entries are '|'-separated, and each starts with the part name before ':'.
		string[] retorno = cp.fac_retornaDetalhe(inf[0], inf[1]).Split('|');
		
		// These template buttons are cloned for every row; the clones are parented beside this
		// button.
		Transform cor0 = GameObject.Find("panelDinamico/clip/btnInicioPersonalizar_ItemDinamicoCor_Click").transform;
		Transform textura0 = GameObject.Find("panelDinamico/clip/btnInicioPersonalizar_ItemDinamicoTextura_Click").transform;
		for (int i = 0; i <= retorno.Length - 1; i++) {
			string configAplicar = retorno[i].Split(':')[0];
			
			Transform cor = (Transform)Instantiate(cor0);
			cor.parent = GetComponent<script_itemDinamicoClick>().transform.parent;
			cor.localScale = cor0.localScale;
			cor.localPosition = cor0.localPosition;
			
			Transform textura = (Transform)Instantiate(textura0);
			textura.parent = GetComponent<script_itemDinamicoClick>().transform.parent;
			textura.localScale = textura0.localScale;
			textura.localPosition = textura0.localPosition;
			
			bool corExibir = true;
			bool texturaExibir = true;
			
			Vector3 pos = cor.localPosition;
			// Each row sits 107 units below the previous one, so row 2 is moved down by 214.
			pos.y -= i * 107;
			cor.localPosition = pos;

			// Colour is hidden for mouths other than item "0008", for all noses, and for the
			// "Plane" part of camisa2.
			if ((inf[0] == "cabeca/boca" && inf[1] != "0008") || (inf[0] == "cabeca/nariz") || (inf[0] == "corpo/camisa2" && configAplicar == "Plane")) {
				corExibir = false;
			}
			// Items "0003" and "0004" of calca hide both controls for their "under" part.
			if (inf[0] == "corpo/calca") {
				if (inf[1] == "0003" || inf[1] == "0004") {
					if (configAplicar == "under") {
						corExibir = false;
						texturaExibir = false;
					}
				}
			}
			
			cor.gameObject.ativarDesativarBotao(corExibir, corExibir);
			
			if ((inf[0] == "cabeca/cabelo" && configAplicar == "Plane") || (inf[0] == "cabeca/olho") || (inf[0] == "cabeca/boca") || (inf[0] == "cabeca/sobrancelha") || (inf[0] == "cabeca/barba") || (inf[0] == "cabeca/nariz") || (inf[0] == "corpo/camisa2" && configAplicar == "Plane")) {
				texturaExibir = false;
			}
			texturaExibir = false;
			// The texture row is aligned to the same y as its colour row.
			textura.v3(fug.v3Prop.localPosition, fug.v3TipoValor.y, cor.localPosition.y);
			textura.gameObject.ativarDesativarBotao(texturaExibir, texturaExibir);
			
			// Row text becomes "tipo=item:parte", which the pickers split back apart in
			// itemCorSeletorClick and itemTexturaSeletorClick.
			cor.GetComponent<script_text>().texto = GetComponent<script_text>().texto + ":" + configAplicar;
			
			// An empty entry leaves the template's swatch colour unchanged.
			if (retorno[i] != string.Empty) {
				cor.Find("cor").GetComponent<UISprite>().color = cp.fac_retornaCorRegistro(retorno[i]);
			}
			if (texturaExibir) {
				textura.GetComponent<script_text>().texto = GetComponent<script_text>().texto + ":" + configAplicar;
				
				string texturaRegistro = cp.fac_retornaTexturaRegistro(retorno[i]);
				textura.Find("textura").GetComponent<script_text>().texto = texturaRegistro;

				// With no texture recorded, the row shows the empty and texture icons instead of a
				// preview.
				if (texturaRegistro == string.Empty) {
					textura.Find("textura").GetComponent<UITexture>().enabled = false;
					textura.Find("iconeVazio").GetComponent<UISprite>().enabled = true;
					textura.Find("iconeTextura").GetComponent<UISprite>().enabled = true;
				} else {
					Transform texturaRegistroTexturaLoader = GameObject.Find("loader_customPlayer/customPlayer/texturas").transform;

					textura.Find("iconeVazio").GetComponent<UISprite>().enabled = false;
					textura.Find("iconeTextura").GetComponent<UISprite>().enabled = false;

					textura.Find("textura").GetComponent<UITexture>().material = new Material(Shader.Find("Unlit/Transparent Colored"));
					textura.Find("textura").GetComponent<UITexture>().material.mainTexture = texturaRegistroTexturaLoader.Find(texturaRegistro.Replace("_", "/")).GetComponent<script_imgContainer>().textura;
				}
			}
		}
	}
	#endregion
	/// <summary>
	/// Returns the title text for the picker popup, or an empty string if tituloReferencia has
	/// neither a UILabel nor a script_text.
	/// </summary>
	private string retornarTituloPopup() {
		string msg = string.Empty;
		if (tituloReferencia.GetComponent<UILabel>()) {
			msg = tituloReferencia.GetComponent<UILabel>().text;
		} else if (tituloReferencia.GetComponent<script_text>()) {
			msg = tituloReferencia.GetComponent<script_text>().texto;
		}
		return msg;
	}
}
