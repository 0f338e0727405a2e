/*
 * Static helpers for a Unity quiz app built on NGUI. They cover turning widgets, panels, colliders
 * and renderers on and off, small transform and color setters, texture building and blending,
 * text, date and time formatting, converting between score and level, and downloading with
 * failover across servers. The coroutine `w` tries each base URL in a static server list and
 * yields the first `WWW` that finishes without error; callers then pass it to `processarWebReq`,
 * which un-gzips the body when the response header asks for it. `w` reorders the shared server
 * arrays in place, so later calls start with the server that last worked. The class derives from
 * MonoBehaviour so its static methods can call `Destroy`, `DestroyImmediate` and `print`.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml.Linq;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ICSharpCode.SharpZipLib.GZip;
using Glow11;


// aqui ficam as rotinas para acesso nos servidores 
// porém não aqui as funções que podem ser definidas direto nos scripts
public class fug : MonoBehaviour {
	/// <summary>
	/// Registry of loaded asset bundle objects, keyed by name. Created lazily by the two methods
	/// below, so it can be null until one of them runs.
	/// </summary>
	public static Dictionary<string,GameObject> htAssetBundlesCarregados;
	
	/// <summary>
	/// Joining two bases with a comma and splitting on the comma gives a two-entry list: the fixed
	/// base first, then the image URL. `w` uses this array for .jpg, .gif, .mp3 and .ogg requests
	/// and may swap its entries.
	/// </summary>
	public static string[] servidoresMidia = ("http://203.0.113.10/hmapp/," + fug.retornarUrlComunicacaoExternaImagem()).Split(","[0]);
	public static bool inicioTransicao = false;
	public static bool aberturaApresentacoes = false;
	/// <summary>
	/// Twenty-four letters: A to Z without L and O.
	/// </summary>
	public static string[] divisoresCodigoConvite = new string[]{"A","B","C","D","E","F","G","H","I","J","K","M","N","P","Q","R","S","T","U","V","W","X","Y","Z"};
	/// <summary>
	/// A new GUID each time the class is initialized, so it is fixed for one run of the app.
	/// </summary>
	public static string chaveSessao = System.Guid.NewGuid().ToString();
	
	/// <summary>
	/// Default two-entry base list for `w`. It is shared and mutable: a successful request on entry
	/// i swaps that entry into slot 0.
	/// </summary>
	public static string[] servidores = ("http://203.0.113.10/hmapp/," + "http://quiz-servidor.example/").Split(","[0]);
	
	/// <summary>
	/// The enum pairs below choose which property and which component the setters `v3`, `qu` and
	/// `cor` rewrite.
	/// </summary>
	public enum v3TipoValor {x,y,z};
	public enum v3Prop {eulerAngles, position, localPosition, localRotation };
	
	public enum quTipoValor {x,y,z,w};
	public enum quProp {rotation,localRotation};
	
	public enum corTipoValor {r, g, b, a};
	public enum corProp {UILabel, UISprite, material};

	/// <summary>
	/// Builds "userId-teamId-categoryId-check", where check is `codificarId` of the three ids
	/// summed. For example, ids 10, 5 and 2 sum to 17, which encodes to (17+77)*2-55 = 133, giving
	/// "10-5-2-133". Int32.Parse throws if any id is not numeric.
	/// </summary>
	public static string retornarCodigoConviteEquipe() {
		string separador = "-";
		string separador2 = "-";
		string separador3 = "-";
		
		string equipeId = Usuario.equipe.Element("equipeId").Value;
		string categoriaId = Usuario.categoriaId.ToString();
		
		int penultimo = codificarId(Int32.Parse(Usuario.id)+Int32.Parse(equipeId)+Int32.Parse(categoriaId));
		string codigo = Usuario.id + separador +Usuario.equipe.Element("equipeId").Value+separador2+categoriaId+ separador3 + penultimo.ToString();
		return codigo;
	}
	
	public static string bibliaVersao() {
		// An unset preference reads as empty, so the fallback is the current language followed by
		// "V1".
		string v = PlayerPrefs.GetString("bibliaVersao");
		if (v == string.Empty) {
			v = Usuario.idiomaUtilizado() + "V1";
		}
		return v;
	}
	
	/// <summary>
	/// Repeatedly cuts out the span from the first start marker to the next end marker, both
	/// included. For example, "a&lt;b&gt;c&lt;d&gt;e" with "&lt;" and "&gt;" becomes "ace". If a
	/// start marker has no end after it, the text is returned as it stands, with any spans already
	/// removed.
	/// </summary>
	public static string removerTag(string texto, string caractereInicioTag, string caractereFimTag) {
		string textoFinal = texto;
		while (textoFinal.Contains(caractereInicioTag)) {			
			int inicioTag = textoFinal.IndexOf(caractereInicioTag);		
			int finalTag = textoFinal.IndexOf(caractereFimTag, inicioTag);
			
			if (finalTag == -1) {
				//tag nao fechada, significa que nao possui lista a ser removida
				return textoFinal;
			} else {
				// Both branches give the same result, because the prefix is empty when the tag
				// starts at 0.
				if (inicioTag == 0) {
					textoFinal = textoFinal.Substring(finalTag+1, textoFinal.Length - finalTag-1);	
				} else {
					textoFinal = textoFinal.Substring(0, inicioTag) + textoFinal.Substring(finalTag+1, textoFinal.Length - finalTag-1);	
				}
			}
		}			
		return textoFinal;
	}
	
	
	
	/// <summary>
	/// LoadImage replaces the texture's size and format with those of the decoded PNG or JPG bytes,
	/// so width and height only seed the first allocation.
	/// </summary>
	public static Texture2D bytesEmImagem(TextAsset ta, TextureWrapMode wrapMode, int width, int height) {		
		Texture2D texture = new Texture2D(width, height, TextureFormat.RGB24, false);
		texture.wrapMode = wrapMode;
		texture.LoadImage (ta.bytes);
		return texture;
	}
	
	public static bool posicaoTelaDeitada() {
		bool reposicionar = false;
		// Any landscape orientation counts, and so does a screen wider than it is tall, whatever
		// orientation is reported.
		if (	Screen.orientation == ScreenOrientation.LandscapeLeft ||
			Screen.orientation == ScreenOrientation.LandscapeRight ||
			Screen.orientation == ScreenOrientation.Landscape ||
			Screen.width > Screen.height) {
			reposicionar = true;
		}
		return reposicionar;
	}
	
	/// <summary>
	/// Appends "_mobile". `nomeCompactoCena` strips it again from the loaded scene name.
	/// </summary>
	public static string nomeCena(string prefixo) {
		string cena = prefixo;
		cena = cena + "_mobile";
		return cena;
	}

	
	
	/// <summary>
	/// Dictionary.Add throws on a duplicate name, so callers check `verificaExistenciaAssetBundle`
	/// first.
	/// </summary>
	public static void adicionarAssetBundlesCarregado(string nome, GameObject go) {
		if (htAssetBundlesCarregados == null) {
			htAssetBundlesCarregados = new Dictionary<string,GameObject>();
		}
		htAssetBundlesCarregados.Add(nome, go);
	}
	
	public static bool verificaExistenciaAssetBundle(string nome) {
		if (htAssetBundlesCarregados == null) {
			htAssetBundlesCarregados = new Dictionary<string,GameObject>();
		}
		return htAssetBundlesCarregados.ContainsKey(nome);
	}
	
	/// <summary>
	/// Walks backwards because DestroyImmediate removes the child at once and shifts the indices of
	/// the later children.
	/// </summary>
	public static void eliminarChildren(Transform objeto) {
		if (objeto != null) {
			for (int i = objeto.childCount -1; i >= 0; i--) {
				DestroyImmediate (objeto.GetChild(i).gameObject);
			}
		}
	}
	
	/// <summary>
	/// Clears each child's subtree depth-first before destroying the child itself.
	/// </summary>
	public static void eliminarChildrenRecursivo(Transform objeto) {
		if (objeto != null) {
			for (int i = objeto.childCount -1; i >= 0; i--) {
				if (objeto.GetChild(i).childCount > 0) {
					eliminarChildrenRecursivo(objeto.GetChild(i));
				}
				DestroyImmediate (objeto.GetChild(i).gameObject);
			}
		}
	}
	
	public static void aplicarLayer(Transform objeto, int layer) {
		// Converts the layer index to its name and reuses the string overload.
		string nomeLayer = LayerMask.LayerToName(layer);
		aplicarLayer(objeto, nomeLayer);
	}
	
	/// <summary>
	/// Applies the layer to the object and, through recursion, to every descendant.
	/// </summary>
	public static void aplicarLayer(Transform objeto, string nomeLayer) {		
		if (objeto.gameObject.layer != LayerMask.NameToLayer(nomeLayer)) {
			objeto.gameObject.layer = LayerMask.NameToLayer(nomeLayer);
		}
		foreach (Transform filhos in objeto) {
			aplicarLayer(filhos, nomeLayer);
		}
	}
	
	// ----------------------- ativar / desativar 
	
	public static void ativarDesativarRenderGameObject(Transform objeto, bool ativar) {
		// Includes the object's own Renderer. GetComponentsInChildren skips inactive objects by
		// default.
		Renderer[] renderers = objeto.GetComponentsInChildren<Renderer>();
		for (int i = 0; i < renderers.Length; i++) {
			renderers[i].enabled = ativar;
		}
	}
	/// <summary>
	/// Sets every descendant too, so re-enabling a parent also re-enables children that had been
	/// switched off one by one.
	/// </summary>
	public static void ativarDesativarGameObject(Transform objeto, bool ativar) {
		objeto.gameObject.SetActive(ativar);
		foreach (Transform filhos in objeto) {
			ativarDesativarGameObject(filhos, ativar);
		}
	}
	
	
	/// <summary>
	/// Dims the named label to alpha 0.25 when disabled and restores alpha 1 when enabled. The
	/// effect color is written back unchanged. Only the root BoxCollider is toggled. A null or
	/// destroyed button returns at once.
	/// </summary>
	public static void ativarDesativarBotao(GameObject btn, bool ativado, string nomeLabel) {
		if (!btn) {
			return;
		}
		bool existe = btn.transform.Find(nomeLabel) != null;
		if (existe) {
			Color colorTemp = (btn.transform.Find(nomeLabel).GetComponent(typeof(UILabel)) as UILabel).color;	
			Color colorEffTemp = (btn.transform.Find(nomeLabel).GetComponent(typeof(UILabel)) as UILabel).effectColor;
			if (!ativado) {
				colorTemp.a = 0.25f;	
			} else {
				colorTemp.a = 1.00f;
			}
			(btn.transform.Find(nomeLabel).GetComponent(typeof(UILabel)) as UILabel).color = colorTemp;
			(btn.transform.Find(nomeLabel).GetComponent(typeof(UILabel)) as UILabel).effectColor = colorEffTemp;
		}
		if (btn.GetComponent<BoxCollider>()) {
			btn.GetComponent<BoxCollider>().enabled = ativado;
		}
	}
	
	public static void ativarDesativarBotaoGameObject(GameObject btn, bool ativado) {
		if (btn != null) {
			btn.SetActive(ativado);
		}
	}
	
	public static void ativarDesativarBotao(GameObject btn, bool ativado) {
		ativarDesativarBotao(btn, ativado, "Label");
	}
	
	/// <summary>
	/// First applies the dimming and root-collider toggle, then shows or hides every sprite, label
	/// and texture widget in the subtree according to `visivel`. Colliders in the subtree follow
	/// `ativado`.
	/// </summary>
	public static void ativarDesativarBotao(GameObject btn, bool ativado, bool visivel) {
		if (!btn) {
			return;
		}
		ativarDesativarBotao(btn, ativado); // busco o label para desabilitar suas propriedades de cor 
		if (btn.transform.Find("Label")) {
			btn.transform.Find("Label").GetComponent<UILabel>().enabled = visivel;  
		}
		UISprite[] sprites = btn.GetComponentsInChildren<UISprite>();
		foreach (UISprite item in sprites) {
			item.enabled = visivel;
		}
		UILabel[] labels = btn.GetComponentsInChildren<UILabel>();
		foreach (UILabel item in labels) {
			item.enabled = visivel;
		}
		UISprite[] sprites2 = btn.GetComponentsInChildren<UISprite>();
		foreach (UISprite item in sprites2) {
			item.enabled = visivel;
		}
		UITexture[] textures = btn.GetComponentsInChildren<UITexture>();
		foreach (UITexture item in textures) {
			item.enabled = visivel;
		}
		
		BoxCollider[] collider = btn.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider item in collider) {
			if (item != btn) {
				item.enabled = ativado;
			}
		}

	}
	
	/// <summary>
	/// Treats every BoxCollider owner under the container, the container included, as a button.
	/// </summary>
	public static void ativarDesativarBotoes(Transform container, bool ativado, bool visivel) {
		BoxCollider[] btns = container.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider btn in btns) {
			ativarDesativarBotao(btn.gameObject, ativado, visivel);
		}
	}
	
	/// <summary>
	/// Scales each channel to 0–255 by truncation and requires r, g and b each to be within
	/// ±tolerancia. Alpha is ignored. For example, with tolerance 5, red channels of 100 and 104
	/// match and 100 and 106 do not.
	/// </summary>
	public static bool comparaCor(Color cor1, Color cor2, int tolerancia) {
		bool iguais = false;
		int r1 = (int)(cor1.r * 255);
		int g1 = (int)(cor1.g * 255);
		int b1 = (int)(cor1.b * 255);
		int r2 = (int)(cor2.r * 255);
		int g2 = (int)(cor2.g * 255);
		int b2 = (int)(cor2.b * 255);
		
		if (r1 >= (r2 - tolerancia) && r1 <= (r2 + tolerancia)) {
			if (g1 >= (g2 - tolerancia) && g1 <= (g2 + tolerancia)) {
				if (b1 >= (b2 - tolerancia) && b1 <= (b2 + tolerancia)) {
					iguais = true;
				}
			}
		}
		return iguais;
	}
	
	public static Texture texturaCor(Color cor) {
		Texture2D novaTextura = new Texture2D(1, 1);
		novaTextura.wrapMode = TextureWrapMode.Repeat;
		// In a 1×1 texture with Repeat wrap, coordinate (1,1) wraps onto the only pixel.
		novaTextura.SetPixel(1,1, cor);
		novaTextura.Apply();
		return novaTextura;
	}
	
	/// <summary>
	/// Lays textura2 over textura1 by alpha, reading both at the same coordinates, so textura2
	/// should cover textura1's size. Both must be readable. For example, an opaque red pixel under
	/// a blue pixel of alpha 0.5 gives (0.5, 0, 0.5) with alpha min(1+0.5, 1) = 1.
	/// </summary>
	public static Texture mesclarTexturas(Texture2D textura1, Texture2D textura2) {		
		Texture2D texturaFinal = new Texture2D(textura1.width, textura1.height, textura1.format, true);
		texturaFinal.wrapMode = textura1.wrapMode;
		texturaFinal.SetPixels(textura1.GetPixels());
		for (int x = 0; x < textura1.width; x++) {
			for (int y = 0; y < textura1.height; y++) {
				Color cor1 = textura1.GetPixel(x, y);
				Color cor2 = textura2.GetPixel(x, y);
				
				texturaFinal.SetPixel(x,y,cor1);
				
				// Fully transparent overlay pixels keep the base color exactly.
				if (cor2.a > 0) {
					float newR = cor2.r * cor2.a + cor1.r * (1 - cor2.a);
					float newG = cor2.g * cor2.a + cor1.g * (1 - cor2.a);
					float newB = cor2.b * cor2.a + cor1.b * (1 - cor2.a);
					
					float newA = Mathf.Min(cor1.a + cor2.a, 1.00f);
					Color novaCor = new Color(newR, newG, newB, newA);
					
					texturaFinal.SetPixel(x,y,novaCor);					
				}
			}
		}
		
		texturaFinal.Apply();
		// Compressing after Apply makes the result no longer editable with SetPixel unless it is
		// recreated.
		texturaFinal.Compress(false);
		return texturaFinal;
	}
	
	
	/// <summary>
	/// Attaches a clothing or body part to a character. The part is reparented under the named
	/// child, each of its skinned bones whose name matches a character bone is moved under that
	/// bone and aligned to it, and "dummy" renderers are hidden. The character's scale is forced to
	/// 1 during the work and restored at the end, so the part is fitted at unit scale.
	/// `personagemEnderecoBones` must name an existing child with a SkinnedMeshRenderer.
	/// </summary>
	public static void customizarPartePersonagem(Transform personagem, string personagemEnderecoBones, Transform objeto, string personagemParentDestino) {
		if (objeto != null) {
			
			Vector3 guardarScale = personagem.localScale;
			personagem.localScale = new Vector3(1,1,1);
			objeto.transform.parent = personagem.Find(personagemParentDestino);
			
			//aplicar o layer players ou custonPlayer dependendo da parada. 
			if (GameObject.Find("panelPersonalizarPersonagem")) {
				// The part renders on the customization camera's layer while that panel is shown,
				// and on the regular players layer otherwise.
				if (GameObject.Find("panelPersonalizarPersonagem").GetComponent<UIPanel>().enabled) {
					aplicarLayer(objeto, "cameraCustomPlayer");	
				} else {
					aplicarLayer(objeto, "players");
				}
				
			}
			
			SkinnedMeshRenderer[] rendererObjeto = objeto.GetComponentsInChildren<SkinnedMeshRenderer>();
			
			SkinnedMeshRenderer rendererPersonagem = (personagem.Find(personagemEnderecoBones).GetComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer);
			
			foreach (SkinnedMeshRenderer item in rendererObjeto) {
				if (item.name == "dummy") {
					item.GetComponent<Renderer>().enabled = false;
				}
				
				// Compares bones by name, every character bone against every part bone, for each
				// renderer of the part.
				foreach (Transform bonePersonagem in rendererPersonagem.bones) {
					foreach (Transform boneObjeto in item.bones) {
						if (bonePersonagem.name == boneObjeto.name) {
							objeto.transform.position = personagem.position;
							
							boneObjeto.parent = bonePersonagem;
							boneObjeto.rotation = bonePersonagem.rotation;
							
							boneObjeto.position = bonePersonagem.position;
						}
					}
				}
			}
			if (objeto.transform.Find("dummy") != null) {
				try {			
					objeto.transform.Find("dummy").GetComponent<Renderer>().enabled = false;
				} catch(Exception e) {}
			}
			
			personagem.localScale = guardarScale;
			
		}
	}
	
	//cria o nome sem a outra parte do nome da cena
	public static string nomeCompactoCena() {
		// Keeps the text before the first underscore, so "menu_mobile" gives "menu".
		string nome = Application.loadedLevelName;
		if (nome.Contains("_")) {
			nome = nome.Split("_"[0])[0];
		}
		return nome;
	}
	
	// separa a informação chave:valor em um array e retorna o valor
	public static string valorChave(string configuracao, string chave, string separadorChaveValor, string separadorRegistros) {
		string[] posicoes = configuracao.Split(separadorRegistros[0]);
		
		string infor = string.Empty;
		foreach (string item in posicoes) {
			string[] infoItem = item.Split(separadorChaveValor[0]);
			if (infoItem[0] == chave) {
				infor = infoItem[1];
				break;
			}
		}
		return infor;
	}
	
	/// <summary>
	/// Toggles every UIPanel in the subtree, obj's own included. A child named "borda" with a
	/// sprite is then left enabled whatever `ativar` is.
	/// </summary>
	public static void ativarDesativarSubPanels(GameObject obj, bool ativar, bool instantaneo) {
		UIPanel[] panels = obj.GetComponentsInChildren<UIPanel>();
		foreach (UIPanel painel in panels) {
			ativarDesativarPanel(painel.gameObject, ativar, instantaneo);
			if (painel.transform.Find("borda") && painel.transform.Find("borda").GetComponent<UISprite>()) {
				painel.transform.Find("borda").GetComponent<UISprite>().enabled = true;
			}
		}
	}
	
	/// <summary>
	/// `instantaneo` decides whether UIPanel components are switched as well. Colliders and
	/// renderers in the subtree are always switched.
	/// </summary>
	public static void ativarDesativarPanel(GameObject panel, bool ativar, bool instantaneo) {
		if (instantaneo) {
			try {
				if (panel.GetComponent<UIPanel>()) {
					panel.GetComponent<UIPanel>().enabled = ativar;
				}
			} catch {
				print(panel.name);
			}
			UIPanel[] panels = panel.GetComponentsInChildren<UIPanel>();
			foreach (UIPanel painel in panels) {
				painel.enabled = ativar;
			}
		}
		
		BoxCollider[] cols = panel.GetComponentsInChildren<BoxCollider>();
		foreach (BoxCollider col in cols) {
			col.enabled = ativar;
		}
		
		Renderer[] rends = panel.GetComponentsInChildren<Renderer>();
		foreach (Renderer rend in rends) {
			rend.enabled = ativar;
		}
	}
	
	// --- funcoes de sprites
	
	public static void ativarDesativarSprites(GameObject caminho, bool ativar) {
		UISprite[] sprites = caminho.GetComponentsInChildren<UISprite>();
		foreach (UISprite s in sprites) {
			s.enabled = ativar;
		}
	}
	
	/// <summary>
	/// Walks a slash path such as "a/b/c" from goInicio and creates any missing segment as an empty
	/// GameObject, so the whole chain exists afterwards.
	/// </summary>
	public static void criarCaminhoGameObject(GameObject goInicio, string caminho) {
		string[] arrCaminho = caminho.Split("/"[0]);
		Transform novoGo = goInicio.transform;
		for (int i = 0; i <= (arrCaminho.Length-1); i++) {
			if (novoGo.Find(arrCaminho[i])) {
				novoGo = novoGo.Find(arrCaminho[i]).transform;
			} else {
				GameObject go2 = new GameObject(arrCaminho[i]);
				go2.transform.parent = novoGo;
				novoGo = go2.transform;
			}
		}
	}
	
	public static string retornarUrlComunicacaoExterna() {
		string retorno = string.Empty;
		return retorno;
	}
	
	public static string retornarUrlComunicacaoExternaImagem() {
		string retorno = string.Empty;
		retorno = "http://quiz-midia.example/";
		return retorno;
	}
	
	/// <summary>
	/// Parses pairs such as "x=1&amp;y=2" with separator "&amp;". Setting i past the end stops at
	/// the first match. For example, key "y" returns "2", and an unknown key returns empty.
	/// </summary>
	public static string retornarValorSeparacao(string p, string nomeChave, string separador) {
		string resposta = string.Empty;
		string[] arr = p.Split(separador[0]);
		for (int i = 0; i <= (arr.Length-1); i++) {
			string[] hash = arr[i].Split("="[0]);
			if (hash[0] == nomeChave) {
				resposta = hash[1];
				i = arr.Length;
			}
		}
		return resposta;
	}
	
	/// <summary>
	/// Decodes an image stored as a bytes TextAsset in Resources and puts it on the atlas material.
	/// Every sprite that shares that material changes with it.
	/// </summary>
	public static void corrigirAtlas(UISprite spriteAmostra, string resourceAtlasEmBytes, int atlasWidth, int atlasHeight) {
		TextAsset ta = Resources.Load(resourceAtlasEmBytes) as TextAsset;
		Texture2D t = bytesEmImagem(ta, TextureWrapMode.Clamp, atlasWidth, atlasHeight);
		spriteAmostra.atlas.spriteMaterial.mainTexture = t;
	}
	
	/// <summary>
	/// The threshold for level 2 is 200 points. Each later threshold adds i*(100 + i/10), with
	/// integer division, so levels 3 and 4 start at 500 and 900. For example, 600 points passes 200
	/// and 500 but not 900, giving level 3.
	/// </summary>
	public static int retornarNivelPelaPontuacao(int pontuacao) {
		int level = 1;
		int ptsLevel = 200;
		for (int i = 3; i <= 1000; i++) {
			if (ptsLevel > pontuacao) {
				level = (i - 2);
				i = 1001;
			} else {				
				ptsLevel = (ptsLevel + (i * (100 + (i / 10))));
			}
		}
		return level;
	}
	
	/// <summary>
	/// Inverse of the method above, built on the same threshold sequence: level 2 gives 200, level
	/// 3 gives 500, and any level below 2 gives 0.
	/// </summary>
	public static int retornarPontuacaoPeloNivel(int nivel) {
		int pontuacao = 0;
		int ptsLevel = 200;
		if (nivel >= 2) {
			for (int i = 3; i <= 1000; i++) {
				if (nivel == (i - 1)) {
					pontuacao = ptsLevel;
					i = 1001;
				} else {
					ptsLevel = (ptsLevel + (i * (100 + (i / 10))));
				}
			}
		}
		return pontuacao;
	}
	
	/// <summary>
	/// English ordinal suffix for a number string. For example, "22" gives "nd" and "11" gives
	/// "th". The teen test compares the whole string only.
	/// </summary>
	public static string abreviacaoNumeroIngles(string n) {
		string num = string.Empty;
		if (n == "11" || n == "12" || n == "13") {
			num = "th"; 
		} else if (n.EndsWith("1")) {
			num = "st"; 
		} else if (n.EndsWith("2")) {
			num = "nd"; 
		} else if (n.EndsWith("3")) {
			num = "rd"; 
		} else { 
			num = "th"; 
		}
		return num;
	}
	
	/// <summary>
	/// Names longer than 19 characters that contain a space are cut down to their first and last
	/// words.
	/// </summary>
	public static string nomeCompacto(string n) {
		if (n.Contains(" ") && n.Length > 19) {
			string[] nomeBreak = n.Split(" "[0]);
			n = nomeBreak[0] + " " + nomeBreak[nomeBreak.Length-1];
		}
		return n;
	}
	
	/// <summary>
	/// Computes (id + 77) * 2 - 55. For example, 17 gives 133.
	/// </summary>
	public static int codificarId(int id) {
		int idEncoded = id;
		idEncoded = idEncoded + 77;
		idEncoded = idEncoded * 2;
		idEncoded = idEncoded - 55;
		return idEncoded;
	}
	
	public static string Chr(int CharCode) {
		string retorno = string.Empty;
		return retorno;
	}
	
	/// <summary>
	/// Fits the BoxCollider to the widget bounds of the object's subtree, with zero depth, and
	/// pushes its center back along z by a quarter of the next NGUI depth. The object must already
	/// have a BoxCollider.
	/// </summary>
	public static void atualizarTamanhoColisor(GameObject go)
	{
		int depth = NGUITools.CalculateNextDepth(go);
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(go.transform);
		go.GetComponent<BoxCollider>().center = b.center + Vector3.back * (depth * 0.25f);
		go.GetComponent<BoxCollider>().size = new Vector3(b.size.x, b.size.y, 0f);
	}
	
	public static void Log(int message) {
		Log(message.ToString());
	}
	
	public static void Log(string message) {
		Debug.Log(message);
	}
	
	public static string processarWebReq(object www) {
		return processarWebReq ((WWW)www);
	}
	public static string processarWebReq(WWW www) {
		bool disabled = false;
		if (disabled) {
			return www.text;
		}
		
		bool gzip = false;
		if (www.responseHeaders.ContainsKey("CONTENT-ENCODING") && www.responseHeaders["CONTENT-ENCODING"] == "gzip") {
			gzip = true;
		}
		
		string resultado = string.Empty;
		
		if (gzip && !disabled) {
			try {
				MemoryStream memStream = new MemoryStream(www.bytes);
				
				Stream gZipStream2;
				gZipStream2 = new GZipInputStream(memStream);
				
				byte[] result = ReadFully(gZipStream2);
				resultado = Encoding.UTF8.GetString(result, 0, result.Length);
			} catch(Exception e) {
				Debug.Log(e.Message);
				resultado = www.text;
			}
		} else {
			resultado = www.text;
		}
		
		
		return resultado;
	}
	
	/// <summary>
	/// Copies the stream in 16 KB chunks until Read returns 0, then returns all the bytes.
	/// </summary>
	private static byte[] ReadFully(Stream input)
	{
		byte[] buffer = new byte[16*1024];
		using (MemoryStream ms = new MemoryStream())
		{
			int read;
			while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
			{
				ms.Write(buffer, 0, read);
			}
			return ms.ToArray();
		}
	}
	
	
	/// <summary>
	/// Vector3 is a struct, so one component is changed by reading the whole property, editing the
	/// copy and writing it back. For example, `v3(t, position, y, 2)` moves t to y = 2 and keeps x
	/// and z. `localRotation` here means localEulerAngles, in degrees.
	/// </summary>
	public static void v3(Transform obj, v3Prop prop, v3TipoValor tipo, float valor) {
		Vector3 vec = new Vector3();		
	
		if (prop == v3Prop.eulerAngles) {
			vec = obj.eulerAngles;
		} else if (prop == v3Prop.localPosition) {
			vec = obj.localPosition;
		} else if (prop == v3Prop.position) {
			vec = obj.position;
		} else if (prop == v3Prop.localRotation) {
			vec = obj.localEulerAngles;
		}
		
		if (tipo == v3TipoValor.x) {
			vec.x = valor;
		} else if (tipo == v3TipoValor.y) {
			vec.y = valor;
		} else if (tipo == v3TipoValor.z) {
			vec.z = valor;
		}
		
		if (prop == v3Prop.eulerAngles) {
			obj.eulerAngles = vec;
		} else if (prop == v3Prop.localPosition) {
			obj.localPosition = vec;
		} else if (prop == v3Prop.position) {
			obj.position = vec;
		} else if (prop == v3Prop.localRotation) {
			obj.localEulerAngles = vec;
		}
	}
	
	/// <summary>
	/// Writes one raw quaternion component, not an angle, using the same read, edit and write-back
	/// steps.
	/// </summary>
	public static void qu(Transform obj, quProp prop, quTipoValor tipo, float valor) {
		Quaternion vec = new Quaternion();		
	
		if (prop == quProp.rotation) {
			vec = obj.rotation;
		} else if (prop == quProp.localRotation) {
			vec = obj.localRotation;
		}
		
		if (tipo == quTipoValor.x) {
			vec.x = valor;
		} else if (tipo == quTipoValor.y) {
			vec.y = valor;
		} else if (tipo == quTipoValor.z) {
			vec.z = valor;
		} else if (tipo == quTipoValor.w) {
			vec.w = valor;
		}
		
		if (prop == quProp.rotation) {
			obj.rotation = vec;
		} else if (prop == quProp.localRotation) {
			obj.localRotation = vec;
		}
	}
	
	public static void cor(GameObject obj, corProp prop, corTipoValor tipo, float valor) {
		cor(obj.transform, prop, tipo, valor);
	}
	
	/// <summary>
	/// Same read, edit and write-back steps for a color. The `material` case goes through
	/// Renderer.material, which gives that renderer its own material instance.
	/// </summary>
	public static void cor(Transform obj, corProp prop, corTipoValor tipo, float valor) {
		Color vec = new Color();		
		
		if (prop == corProp.UISprite) {
			vec = obj.GetComponent<UISprite>().color;
		} else if (prop == corProp.UILabel) {
			vec = obj.GetComponent<UILabel>().color;
		} else if (prop == corProp.material) {
			vec = obj.GetComponent<Renderer>().material.color;
		}
		
		
		if (tipo == corTipoValor.r) {
			vec.r = valor;
		} else if (tipo == corTipoValor.g) {
			vec.g = valor;
		} else if (tipo == corTipoValor.b) {
			vec.b = valor;
		} else if (tipo == corTipoValor.a) {
			vec.a = valor;
		}

		if (prop == corProp.UISprite) {
			obj.GetComponent<UISprite>().color = vec;
		} else if (prop == corProp.UILabel) {
			obj.GetComponent<UILabel>().color = vec;
		} else if (prop == corProp.material) {
			obj.GetComponent<Renderer>().material.color = vec;
		}
	}
	
	
	/// <summary>
	/// Adds up each character's index in the 22-letter list times `salto`, after lowercasing.
	/// Characters not in the list (index -1) and the first letter (index 0) add nothing. For
	/// example, "abc" with salto 2 gives 0 + 2 + 4 = 6.
	/// </summary>
	public static int codigoVerificacao(string txt, int salto) {
		int retorno = 0;
		txt = txt.ToLower();
		string codigoVer = "abcdefghilmnopqrstuvxz";
		for (int i = 1; i <= txt.Length; i++) {
			string caractere = txt.Substring(i-1, 1);
			int posicaoVerificador = codigoVer.IndexOf(caractere) * salto;
			if (posicaoVerificador > 0) {
				retorno += posicaoVerificador;
			}
		}
		return retorno;
	}
	
	
	
	
	public static string descodificarConfiguracaoPersonagem(string p) {
		string personagemOpcoes = p;
		// Plain settings (containing "pele=pele") and preset names skip this step. Anything else
		// has "!" turned back into "=" and is passed to Seguranca.Decrypt.
		if (!personagemOpcoes.Contains("pele=pele") && !personagemOpcoes.StartsWith("configuracao")) {
			personagemOpcoes = personagemOpcoes.Replace("!", "=");
			personagemOpcoes = Seguranca.Decrypt(personagemOpcoes);
		} 
		// The four preset names expand into full settings: space-separated entries
		// "group/part=modelId;mesh:cor/r,g,b", with "|" between the meshes of one part.
		if (personagemOpcoes == "configuracaoM1") {
			personagemOpcoes ="pele=pele;pele:cor/217,143,118 corpo/camisa=0001;camisa:cor/122,1,10 corpo/camisa2=0000;camisa2:cor/41,41,41 corpo/calca=0002;p1_1:cor/26,59,128 "
			+"corpo/calcado=0001;p1_1:cor/41,41,41|p1_2:cor/179,179,179|p1_3:cor/238,238,238|p1_4:cor/219,219,219 "
			+"cabeca/cabelo=0001;Plane:cor/64,36,35 cabeca/olho=0001;Plane:cor/0,0,0 cabeca/sobrancelha=0001;Plane:cor/0,0,0 cabeca/boca=0001;Plane:cor/255,139,150 cabeca/nariz=0001;Plane:cor/0,0,0 cabeca/barba=0000;Plane:cor/64,36,35";
		} else if (personagemOpcoes == "configuracaoM2") { // masculino bonito normal
			personagemOpcoes = "pele=pele;pele:cor/217,143,118 corpo/camisa=0003;camisa:cor/122,1,10 corpo/camisa2=0000;Plane:cor/41,41,41 corpo/calca=0002;p1_1:cor/26,59,128 "
			+"corpo/calcado=0002;p1_1:cor/41,41,41 "
			+"cabeca/cabelo=0001;Plane:cor/64,36,35 cabeca/olho=0003;Plane:cor/0,0,0 cabeca/sobrancelha=0001;Plane:cor/0,0,0 cabeca/boca=0001;Plane:cor/255,139,150 cabeca/nariz=0001;Plane:cor/0,0,0 cabeca/barba=0000;Plane:cor/64,36,35";
		} else if (personagemOpcoes == "configuracaoF1") {
			personagemOpcoes = "pele=pele;pele:cor/217,143,118 corpo/camisa=0004;camisa:cor/122,1,10 corpo/camisa2=0000;Plane:cor/41,41,41 corpo/calca=0004;p1_1:cor/122,1,10|under:cor/122,1,10 "
			+"corpo/calcado=0005;p1_1:cor/41,41,41|p1_2:cor/41,41,41 "
			+"cabeca/cabelo=0002;Plane:cor/64,36,35 cabeca/olho=0012;Plane:cor/0,0,0 cabeca/sobrancelha=0001;Plane:cor/0,0,0 cabeca/boca=0001;Plane:cor/255,139,150 cabeca/nariz=0001;Plane:cor/0,0,0 cabeca/barba=0000;Plane:cor/64,36,35";
		} else if (personagemOpcoes == "configuracaoF2") {
			personagemOpcoes = "pele=pele;pele:cor/217,143,118 corpo/camisa=0004;camisa:cor/26,59,128 corpo/camisa2=0000;Plane:cor/41,41,41 corpo/calca=0004;p1_1:cor/26,59,128|under:cor/26,59,128 "
			+"corpo/calcado=0005;p1_1:cor/41,41,41|p1_2:cor/41,41,41 "
			+"cabeca/cabelo=0004;Plane:cor/64,36,35|laco:cor/255,0,0 cabeca/olho=0008;Plane:cor/0,0,0 cabeca/sobrancelha=0001;Plane:cor/0,0,0 cabeca/boca=0001;Plane:cor/255,139,150 cabeca/nariz=0001;Plane:cor/0,0,0 cabeca/barba=0000;Plane:cor/64,36,35";
		}
		return personagemOpcoes;
	}
	
	/// <summary>
	/// A fixed platform label.
	/// </summary>
	public static string plataforma() {
		string resposta = "UNITY_ANDROID";
		return resposta;
	}
	
	public static string formatoAudioPlataforma() {
		string retorno = string.Empty;
		retorno = "mp3";
		return retorno;
	}
	
	public static bool validarEmail(string em) {
		bool retorno = true;
		// The pattern is not anchored and only needs to match somewhere. The checks that follow
		// reject spaces, "=", ";", "..", a leading or trailing "." or "@", and more than one "@"
		// (three or more split parts).
		Regex re = new Regex(@"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*");
		if (!re.Match(em).Success 
		    || em.Contains(" ")
		    || em.Contains("=")
		    || em.Contains(";")
		    || em.Contains("..") 
		    || em.Contains("..") 
		    || em.StartsWith(".") 
		    || em.EndsWith(".") 
		    || em.StartsWith("@") 
		    || em.EndsWith("@") 
		    || em.Split("@"[0]).Length >= 3
		    ) {
			retorno = false;
		}
		return retorno;
	}
	
	public static bool FileExists(string arquivo) {
		return File.Exists(arquivo);
	}
	
	
	public static void FileDelete(string arquivo) {
		File.Delete(arquivo);
	}
	
	/// <summary>
	/// True only when the parts parse and form a real calendar date, so month 2, day 30 fails.
	/// AddDays(1) also throws on the last representable day, which then counts as invalid.
	/// </summary>
	public static bool dataValida(string ano, string mes, string dia) {
		bool retorno = false;
		try {
			DateTime d = new DateTime(int.Parse(ano), int.Parse(mes), int.Parse(dia));
			d = d.AddDays(1);
			retorno = true;
		} catch {
		}
		return retorno;
	}
	
	
	/// <summary>
	/// Random.Range with int arguments excludes the upper bound, so each option can be picked. An
	/// empty list throws.
	/// </summary>
	public static String itemAleatorio(params String[] opcoes) {
		int item = UnityEngine.Random.Range(0, opcoes.Length);
		return opcoes[item];
	}
	
	/// <summary>
	/// Users with unlimited access are never out. Otherwise the energy label must exist and its
	/// text must begin with "0/".
	/// </summary>
	public static bool energiaEsgotada() {
		bool resposta = false;
		//tituloEnergia
		if (Usuario.xdoc.Root.Element("acessoIlimitado").Element("acessoIlimitado").Value != "1") {
			if (GameObject.Find("tituloEnergia") && GameObject.Find("tituloEnergia").GetComponent<UILabel>().text.StartsWith("0/")) {
				resposta = true;
			}
		}
		return resposta;
	}
	
	/// <summary>
	/// Picks a date pattern from the current language. English switches to month first only for
	/// territory "234". Any other case keeps "dd/mm/yyyy".
	/// </summary>
	public static string formatoData() {
		string formato = "dd/mm/yyyy";
		string ter_id = Usuario.campoValor("territorioId");
		string idioma = Usuario.idiomaUtilizado().ToLower();
		if (idioma == "chinese") {
			formato = "yyyy-mm-dd";
		} else if (idioma == "danish") {
			formato = "dd-mm-yyyy";
		} else if (idioma == "dutch") {
			formato = "dd-mm-yyyy";
		} else if (idioma == "english" && ter_id == "234") {
			formato = "mm/dd/yyyy";
		} else if (idioma == "finnish") {
			formato = "dd.mm.yyyy";
		} else if (idioma == "german") {
			formato = "dd.mm.yyyy";
		} else if (idioma == "german") {
			formato = "dd.mm.yyyy";
		} else if (idioma == "japanese") {
			formato = "yyyy年mm月dd日";
		} else if (idioma == "korean") {
			formato = "yyyy/mm/dd";
		} else if (idioma == "norwegian") {
			formato = "dd.mm.yyyy";
		} else if (idioma == "russian") {
			formato = "dd.mm.yyyy";
		} else if (idioma == "swedish") {
			formato = "yyyy-mm-dd";
		}
		return formato;
	}
	
	/// <summary>
	/// Expects "yyyy/mm/dd" with slashes. Fewer than three parts throws.
	/// </summary>
	public static string dataFormatada(string dataFormatoIso) {
		//yyyy/mm/dd
		string [] dataSep = dataFormatoIso.Split("/"[0]);
		string ano = dataSep[0];
		string mes = dataSep[1];
		string dia = dataSep[2];
		return dataFormatada(dia, mes, ano);
	}
	
	/// <summary>
	/// Reduces the pattern to single letters, so "dd/mm/yyyy" becomes "d/m/y", then puts in the
	/// parts exactly as given, with no padding. The inserted values are digits, so a later Replace
	/// cannot hit them.
	/// </summary>
	public static string dataFormatada(string dia, string mes, string ano) {
		string formato = formatoData();
		formato = formato.Replace("dd", "d");
		formato = formato.Replace("mm", "m");
		formato = formato.Replace("yyyy", "y");
		formato = formato.Replace("yy", "y");
		return formato.Replace("d", dia).Replace("m", mes).Replace("y", ano);
	}
	
	/// <summary>
	/// Seconds are dropped. English switches to a 12-hour clock with a padded hour. For example,
	/// "00:30" gives "12:30 am", "12:00" gives "12:00 pm" and "13:05:10" gives "01:05 pm".
	/// </summary>
	public static string horaFormatada(string horaPadrao24) {
		//00:00:00 ou 00:00
		string[] h = horaPadrao24.Split(":"[0]);
		if (h.Length == 3) {
			horaPadrao24 = h[0] + ":" + h[1];
		}
		
		string retorno = horaPadrao24;
		
		string idioma = Usuario.idiomaUtilizado().ToLower();
		
		
		if (idioma == "english") {
			int hora = int.Parse(horaPadrao24.Split(":"[0])[0]);
			string minuto = horaPadrao24.Split(":"[0])[1];
			string tempo = "am";
			if (hora >= 12) {
				if (hora > 12) {
					hora -= 12;
				}
				tempo = "pm";
			} else if (hora == 0) {
				hora = 12;
			}
			retorno = hora.ToString("00") + ":" + minuto + " " + tempo;
		} 
		
		return retorno;
	}
	
	
	/// <summary>
	/// Crops the image to a centered square whose side is the shorter dimension. For example,
	/// 400×300 keeps the 300×300 area starting at x = 200 - 150 = 50. The result is RGB24, so alpha
	/// is lost. A square input is returned as the same instance. The source must be readable.
	/// </summary>
	public static Texture2D retornarImagemQuadrada(Texture2D img) {
		if (img.width != img.height) {
			Color[] pixels;
			int w = img.width;
			//x
			if (img.height < w) {
				w = img.height;
				pixels = img.GetPixels(img.width/2 - w/2, 0, w, w);
			} else {
				pixels = img.GetPixels(0, img.height/2 - w/2, w, w);
			}
			
			Texture2D quadrada = new Texture2D(w, w, TextureFormat.RGB24, false);
			quadrada.SetPixels(pixels);
			quadrada.Apply();
			img = quadrada;
		}
		return img;
	}
	
	public static IEnumerator reposicionarScrollView(GameObject dragPanel, Transform objeto) {
		// The short wait lets the layout settle before the object's position is read.
		yield return new WaitForSeconds(0.15f);
		// Moves the object's position into the panel's local space, ignores x and adds 170 on y.
		// The panel then springs toward the negated point with strength 8.
		Vector3 newPos = dragPanel.transform.worldToLocalMatrix.MultiplyPoint3x4(objeto.position);
		newPos.x = 0;
		newPos.y += 170;
		
		SpringPanel.Begin(dragPanel, -newPos, 8f);
	}
	
	/// <summary>
	/// Destroy takes effect at the end of the frame. Errors are logged rather than thrown.
	/// </summary>
	public static void destroyImage(Texture2D img) {
		try {
			if (img != null) {
				Destroy(img);
			}
		} catch(Exception ex1) {
			Debug.LogError(ex1.Message);
		}
	}
	/// <summary>
	/// RenderTextures are left alone by this overload.
	/// </summary>
	public static void destroyImage(Texture img) {
		try {
			if (img != null
				&& !(img is RenderTexture)) {
				Destroy(img);
			}
		} catch(Exception ex1) {
			Debug.LogError(ex1.Message);
		}
	}
	/// <summary>
	/// Destroys the material's main texture, not the material itself, and skips RenderTextures.
	/// </summary>
	public static void destroyImage(UnityEngine.Material mat) {
		try {
			if (mat != null && mat.mainTexture != null
					&& !(mat.mainTexture is RenderTexture)) {
				Destroy(mat.mainTexture);
			}
		} catch(Exception ex1) {
			Debug.LogError(ex1.Message);
		}
	}
	
	public static void destroyImage(RenderTexture img) {
	}
	
	/// <summary>
	/// Coroutine that tries each server base plus `url`, in order, for up to two full rounds. URLs
	/// starting with "pimg" use a fresh list built from the image base. Media extensions use
	/// `servidoresMidia` with a shorter timeout. The first request that finishes without error is
	/// yielded as the last value, for the caller to read from Current. If every attempt fails, no
	/// WWW is yielded.
	/// </summary>
	public static IEnumerator w(string url, WWWForm form = null)
	{
		string[] srvs = servidores;
		bool consultandoServidorMidia = false;
		if (url.StartsWith("pimg")) {		
			srvs = retornarUrlComunicacaoExternaImagem().Split(","[0]);
		} else if (url.EndsWith(".jpg") || url.EndsWith(".gif") || url.EndsWith(".mp3") || url.EndsWith(".ogg")) {
			consultandoServidorMidia = true;
			srvs = servidoresMidia;
		}
		
		bool sucesso = false;
		int iTentativa = 1;
		while (iTentativa < 3) {
			for (int i = 0; i <= (srvs.Length - 1); i++) {
				print ("acessando:" + srvs[i] + url);
				WWW www;
				if (form == null) {
					www = new WWW(srvs[i] + url);
				} else {
					www = new WWW(srvs[i] + url, form);
				}
				bool failed = false;
				int indiceLoop = 0;
				// The value counts 0.1 s polls, so about 8 s for normal requests and 4 s for
				// media.
				int tempoEspera = 80;
				if (consultandoServidorMidia) {
					tempoEspera = 40;
				}
				while (!www.isDone)
				{			
					if (indiceLoop >= tempoEspera) {
						failed = true;
						break;
					}
					yield return new WaitForSeconds(0.1f);
					indiceLoop++;
				}
				
				if (!string.IsNullOrEmpty(www.error)) {
					failed = true;
				}
				
				if (failed == false) {
					sucesso = true;
					// `srvs` is the same array object as the static list, except for "pimg"
					// requests, so this swap makes the working server the first one tried on later
					// calls.
					if (i > 0) {
						string servidorTroca = srvs[0];
						srvs[0] = srvs[i];
						srvs[i] = servidorTroca;
					}
					// Setting i to the length ends the server loop after the yield.
					i = srvs.Length;
					yield return www;	
				} else {
					www.Dispose();
					print ("SERVIDOR FALHOU:" + srvs[i]);
				}
			}
			
			if (sucesso) {
				break;
			} else {
				iTentativa = iTentativa + 1;
			}
		}
		
	}
	
	/// <summary>
	/// Style "1" builds a character image URL from the guid and style "3" one from the custom image
	/// id, both under "pimgs/" on the image base. Style "2" uses the Facebook Graph picture
	/// endpoint, large or square. Any other style returns empty.
	/// </summary>
	public static string retornarUrlImagemPerfil(bool imagemPequena, string imagemEstiloId, string redeSocialId, string personagemGuid, string imagemPersonalizada) {
		string link = string.Empty;
		if (imagemEstiloId == "1") {
			//personagem
			string imagemExtensao = string.Empty;
			
			link = retornarUrlComunicacaoExternaImagem() + "pimgs/" + imagemExtensao + personagemGuid + ".jpg";
		} else if (imagemEstiloId == "2") {
			//facebook
			if (!imagemPequena) {
				link = "http://graph.facebook.com/" + redeSocialId + "/picture?type=large";
			} else {
				link = "http://graph.facebook.com/" + redeSocialId + "/picture?type=square";
			}				
		} else if (imagemEstiloId == "3") {
			//personalizada
			string imagemExtensao = string.Empty;
			
			link = retornarUrlComunicacaoExternaImagem() + "pimgs/" + imagemExtensao + imagemPersonalizada + ".jpg";
		}
		return link;
	}
	
	/// <summary>
	/// Thin wrappers over System.Type members.
	/// </summary>
	public static bool IsValueType(System.Type type) {
		return type.IsValueType;
	}
	
	public static bool IsEnum(System.Type type) {
		return type.IsEnum;
	}
	
	public static bool IsAssignableFrom(System.Type first, System.Type second) {
		return first.IsAssignableFrom(second);
	}
	
	/// <summary>
	/// Reads a sibling "masculino" text holder and defaults to "1" when none exists.
	/// </summary>
	public static void configurarImagemPadrao(Transform icone) {
		string masculino = "1";
		if (icone.parent.Find("masculino")) {
			masculino = icone.parent.Find("masculino").GetComponent<script_text>().texto;
		}
		configurarImagemPadrao(icone, masculino);
	}
	
	public static void configurarImagemPadrao(Transform icone, string masculino) {
		// "1" or "true", in any case, selects the male default picture. Every other value selects
		// the female one.
		if (masculino == "1" || masculino.ToLower() == "true") {
			icone.GetComponent<UITexture>().mainTexture = Usuario.imagemPerfilPadraoMasculino;
		} else {
			icone.GetComponent<UITexture>().mainTexture = Usuario.imagemPerfilPadraoFeminino;
		}
	}
	
	/// <summary>
	/// Store product id prefix for the selected app. Apps not listed give an empty string.
	/// </summary>
	public static string prefixoProdutoIdCompra() {
		string s = string.Empty;
		if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS) {
			s = "com.lordanix.maxquizbible";
		} else if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_GRATIS) {
			s = "com.lordanix.maxquiz";
		}
		return s;
	}
}
