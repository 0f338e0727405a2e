/*
 * Builds and restyles a customizable character from a space-separated configuration string held in
 * configuracao, where each entry reads key=value;part:cor/R,G,B with optional +textura/ and
 * +texturaTamanho/ suffixes and further parts joined by '|'. Awake indexes the eye, mouth and
 * eyebrow panels under the neck bone into listaPanelCustomPlayer by group prefix. Start picks a
 * default, presenter or stored configuration, and configuracaoAplicar splits it and routes each
 * entry through configuracaoAplicar_Chave_Valor to a per-part routine. Face parts are toggled NGUI
 * panels tinted through UISprite colors, while clothing, hair, beard and nose swap in 3D items
 * from a catalog hierarchy or a per-character pool. acionarEstudioFotografia then bakes body and
 * head textures and raises personagemConfigurado, and the fac_ helpers read or rewrite single
 * entries of the string for the customization menu.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Expects a child named base3 that holds an Animation component, the corpo and cabeca renderers
/// and the Armature/.../Neck bone with the olho, boca and sobrancelha panel groups. Most lookups
/// below use the Find result directly, so these nodes must exist.
/// </summary>
public class script_customPlayer : MonoBehaviour {

	//CONFIGURACAO
	public string configuracao;
	/// <summary>
	/// Cleared when a configuration starts to apply and at the start of each photo pass. It is set
	/// to true only after acionarEstudioFotografia has assigned both baked textures, so other code
	/// can wait on it before using the rendered look.
	/// </summary>
	public bool personagemConfigurado;
	
	//PELE
	public Color corPele = Color.white;
	
	//CABELO
	public Color corCabelo= Color.white;
	
	//OLHO
	public Color corOlho= Color.white;
	public Texture2D olho_padrao;
	public Texture2D olho_esquerda;
	public Texture2D olho_direita;
	public Texture2D olho_cima;
	public Texture2D olho_baixo;
	public Texture2D olho_piscando;

	//BOCA
	public Color corBoca= Color.white;
	/// <summary>
	/// Filled by configuracaoAplicar_boca each time a mouth style is applied. The speech, scared,
	/// very happy, laughing and very sad shapes come from the chosen style's own panels, and the
	/// remaining expressions come from the shared 000B or 000N set.
	/// </summary>
	public GameObject bocaFala1;
	public GameObject bocaFala2;
	public GameObject bocaFala4;
	public GameObject bocaFala3;
	public GameObject bocaFala5;
	public GameObject bocaFala6;
	public GameObject bocaAssustado;
	public GameObject bocaMuitoFeliz;
	public GameObject bocaMuitoTriste;
	public GameObject bocaConstrangido;
	public GameObject bocaConstrangido2;
	public GameObject bocaTriste;
	public GameObject bocaTriste2;
	public GameObject bocaTriste3;
	public GameObject bocaPadrao;
	public GameObject bocaRindo;
	public GameObject bocaMaravilhado;

	//BARBA
	public Color corBarba= Color.white;
	
	//CAMISA
	public Color corCamisa= Color.white;
	public Color corCamisa2= Color.white;
	
	//CALÇA
	public Color corCalca= Color.white;
	
	//SAPATO
	public Color corCalcado= Color.white;

	//OLHOS-POSICAO
	public string olhoSelecionado;
	/// <summary>
	/// Recorded by configuracaoAplicar_olho from the local positions of the right and left eye
	/// color sprites of the active eye style. This only happens when that style has a
	/// direita/clip/cor node; otherwise the previous values stay.
	/// </summary>
	public Vector3 posIniOlhoEsquerdo;
	public Vector3 posIniOlhoDireito;
	public Transform olhoDireita;
	public Transform olhoEsquerda;

	// INTERNO
	public bool utilizarCameraProfilePicture= true;
	/// <summary>
	/// Found by path in Start unless preConfigurado is set. acionarEstudioFotografia reads its
	/// script_estudioFotografia, so it must be assigned before any configuration is applied.
	/// </summary>
	public Transform estudioFotografia;
	/// <summary>
	/// When personagemPadrao is set, Start applies the default configuration. Otherwise
	/// personagemApresentador selects the fixed presenter look, and only when both flags are false
	/// is a non-empty configuracao applied as it stands.
	/// </summary>
	public bool personagemPadrao;
	public bool personagemApresentador;
	/// <summary>
	/// Slot this character uses in the studio's renderTextCorpoLista and renderTextCabecaLista.
	/// Giving each character its own slot keeps their baked textures apart.
	/// </summary>
	public int estudoFotografia_renderTextIndice;
	/// <summary>
	/// Keys are the group name, a slash and the child name, for example "olho/panel_olho_0001". The
	/// prefix filters in the panelCustomPlayer methods rely on this shape.
	/// </summary>
	public Dictionary<string, GameObject> listaPanelCustomPlayer;
	/// <summary>
	/// When true, Awake leaves the face panels in their scene state and Start returns at once, so
	/// no configuration, camera lookup or animation setup takes place.
	/// </summary>
	public bool preConfigurado;

	//
	private Material[] materiaisOriginaisCabeca;

	/// <summary>
	/// Rebuilds the panel dictionary from scratch, so calling it again, as the panel methods do
	/// when the dictionary is null, never meets stale keys. Two children with the same name under
	/// one group would make Add throw.
	/// </summary>
	void Awake () {
		print(configuracaoPadraoMasculina());
		listaPanelCustomPlayer= new Dictionary<string, GameObject>();
		// The eye and eyebrow groups are optional and skipped when missing. The mouth group at the
		// next loop has no such check and must exist.
		if(transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho"))
		{
			// The loop runs from 0 to childCount-1 inclusive, so a group with no children adds
			// nothing.
			for(int i=0;i<=(transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho").childCount-1);i++)
			{
				GameObject itemSetado;	
				itemSetado= transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho").GetChild(i).gameObject;
				listaPanelCustomPlayer.Add("olho/"+ itemSetado.name, itemSetado);
				if(preConfigurado==false){
					itemSetado.SetActive(false);
				}
			}
		}
		// Mouth panels get the "boca/" prefix, which configuracaoAplicar_boca filters on.
		for(int i=0;i<=(transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/boca").childCount-1);i++)
		{
			GameObject itemSetado2;	
			itemSetado2= transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/boca").GetChild(i).gameObject;
			listaPanelCustomPlayer.Add("boca/"+ itemSetado2.name, itemSetado2);
			if(preConfigurado==false){
				itemSetado2.SetActive(false);
			}
		}
		if(transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/sobrancelha"))
		{
			for(int i=0;i<=(transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/sobrancelha").childCount-1);i++)
			{
				GameObject itemSetado;	
				itemSetado= transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/sobrancelha").GetChild(i).gameObject;
				listaPanelCustomPlayer.Add("sobrancelha/"+ itemSetado.name, itemSetado);
				if(preConfigurado==false){
					itemSetado.SetActive(false);
				}
			}
		}
	}
	/// <summary>
	/// Runs after every Awake, so the dictionary already exists here when a configuration is
	/// applied.
	/// </summary>
	void Start () {
		if(preConfigurado){
			return;
		}
		//CAMERA
		estudioFotografia= GameObject.Find("loader_estudioFotografia/estudioFotografia").transform;
		//PERSONAGEM PADRAO
		if(personagemPadrao)
		{
			// The branches are checked in priority order: default, then presenter, then a
			// non-empty configuracao. If none matches, nothing is applied, but the looping clips
			// are still set up below.
			recuperarPersonagemPadrao();
		} else if(personagemApresentador)
		{
			recuperarPersonagemApresentadorDesafioBiblico();
		} else if(configuracao != string.Empty)
		{
			configuracaoAplicar();
		}
		// Runs on every non-preconfigured Start, whichever branch ran.
		configurarAnimacoesBasicas();
	}

	//SCRIPTS PUBLICOS ==========================================================
	//CUSTOM PLAYER-DESATIVACAO
	public void panelCustomPlayerDesativar(string prefixo)
	{
		// Covers calls that arrive before Unity has run Awake, such as when the object has not
		// been activated yet, so the dictionary exists before it is iterated.
		if(listaPanelCustomPlayer== null)
		{
			Awake(); //acordar o script, para ele atualizar a lista custom
		}
		// Hides every panel whose key starts with the prefix. Because keys begin with the group
		// name, the prefix "boca" reaches only mouth panels.
		foreach (KeyValuePair<string, GameObject> item in listaPanelCustomPlayer)
		{
			if(item.Key.StartsWith(prefixo))
			{
				item.Value.SetActive(false);
			}
		}
	}
	//CUSTOM PLAYER-ATIVACAO
	public void panelCustomPlayerAtivar(string prefixo, string id)
	{
		if(listaPanelCustomPlayer== null)
		{
			Awake(); //acordar o script, para ele atualizar a lista custom
		}
		// Shows only the first panel in the group whose GameObject name equals id, then stops.
		// Unlike the method below, it also builds the dictionary when it is null.
		foreach(string item in listaPanelCustomPlayer.Keys)
		{
			GameObject itemValor;
			itemValor= listaPanelCustomPlayer[item];
			if(item.StartsWith(prefixo) && itemValor.name== id)
			{
				itemValor.SetActive(true);
				// The matched panel is passed to fug.ativarDesativarSubPanels with both flags
				// true, so its nested panels are handled together with it.
				fug.ativarDesativarSubPanels(itemValor, true, true);
				break;
			}			
		}
	}
	//CUSTOM PLAYER-ATIVACAO
	public void panelCustomPlayerAtivarTodos(string prefixo, string idInicio)
	{
		// Shows every panel in the group whose name starts with idInicio, with no early exit. The
		// dictionary must already exist, because this method does not call Awake.
		foreach(string item in listaPanelCustomPlayer.Keys)
		{
			GameObject itemValor;
			itemValor= listaPanelCustomPlayer[item];
			if(item.StartsWith(prefixo) && itemValor.name.StartsWith(idInicio))
			{
				itemValor.SetActive(true);
				fug.ativarDesativarSubPanels(itemValor, true, true);
			}			
		}
	}

	public void configurarAnimacoesBasicas()
	{
		// Requires clips named run and idle on base3's Animation. Looping them lets the later
		// CrossFadeQueued("idle") call hold the idle pose indefinitely.
		transform.Find("base3").GetComponent<Animation>()["run"].wrapMode = WrapMode.Loop;
		transform.Find("base3").GetComponent<Animation>()["idle"].wrapMode = WrapMode.Loop;
	}

	/// <summary>
	/// Loads the stored look for the current Usuario.id from PlayerPrefs. It decrypts the look with
	/// Seguranca.Decrypt only when the value is non-empty, and falls back to the gender default
	/// when nothing is stored. Whichever path runs, the resulting configuracao is copied to
	/// Usuario.personagemConfiguracao.
	/// </summary>
	public void processoRecuperarPersonagem_P1(){
		//RECUPERAR PERSONAGEM SALVO
		string personagemUsuario= string.Empty;
		if(PlayerPrefs.GetString("PersonagemUsuarioId_"+ Usuario.id, string.Empty) != string.Empty){
			personagemUsuario= PlayerPrefs.GetString("PersonagemUsuarioId_"+ Usuario.id, string.Empty);
		}
		if(personagemUsuario != string.Empty){
			personagemUsuario= Seguranca.Decrypt(personagemUsuario);
		}
		if(personagemUsuario==string.Empty)
			{
				//OPTAR POR CONFIGURAÇÃO PADRÃO
				recuperarPersonagemPadrao();
			} else
			{
				configuracao= personagemUsuario;
				configuracaoAplicar();
			}
		Usuario.personagemConfiguracao= configuracao;
	}
	
	//PERSONAGEM PADRAO
	public string configuracaoPadrao()
	{
		string retorno= string.Empty;
		// Only the exact string "0" selects the female default; any other value, including an
		// empty one, gives the male default.
		if(Usuario.masculino()== "0")
		{
			retorno= configuracaoPadraoFeminina();
		} else
		{
			retorno= configuracaoPadraoMasculina();
		}				
		return retorno;
	}
	public string configuracaoPadraoFeminina()
	{
		// Female default, written as one literal. Like the male default, it uses nariz=0001, so
		// retornarItemCabeca and the photo pass target the base head, and barba=0000.
		string configuracao= "pele=pele;pele:cor/217,143,118 corpo/camisa=0004;camisa:cor/148,71,203 corpo/camisa2=0000;Plane:cor/84,26,128 corpo/calca=0004;p1_1:cor/148,71,203|under:cor/148,71,203 corpo/calcado=0004;p1_1:cor/81,10,148 cabeca/cabelo=0002;Plane:cor/64,36,35 cabeca/olho=0012;Plane:cor/0,0,0 cabeca/sobrancelha=0001;Plane:cor/0,0,0 cabeca/boca=0001;Plane:cor/255,139,150 cabeca/nariz=0001;Plane:cor/0,0,0 cabeca/barba=0000;Plane:cor/64,36,35";
		return configuracao;
	}
	public string configuracaoPadraoMasculina()
	{
		// Male default, built entry by entry. Each appended piece starts with a space, which is
		// the entry separator configuracaoAplicar splits on.
		string configuracao= "pele=pele;pele:cor/217,143,118";
			configuracao+= " corpo/camisa=0001;camisa:cor/122,1,10";
			configuracao+= " corpo/camisa2=0000;camisa2:cor/41,41,41";
			configuracao+= " corpo/calca=0001;p1_1:cor/26,59,128";
			configuracao+= " corpo/calcado=0001;p1_1:cor/41,41,41|p1_2:cor/179,179,179|p1_3:cor/238,238,238|p1_4:cor/219,219,219";
			configuracao+= " cabeca/cabelo=0001;Plane:cor/64,36,35";
			configuracao+= " cabeca/olho=0001;Plane:cor/0,0,0";
			configuracao+= " cabeca/sobrancelha=0001;Plane:cor/0,0,0";
			configuracao+= " cabeca/boca=0001;Plane:cor/255,139,150";
			// Value 0001 is the case that keeps the base head mesh visible and skips loading a
			// separate nose item in configuracaoAplicar_nariz.
			configuracao+= " cabeca/nariz=0001;cabeca:cor/255,255,255";
			configuracao+= " cabeca/barba=0000;Plane:cor/64,36,35";
		return configuracao;
	}
	public void recuperarPersonagemPadrao(){
		configuracao= configuracaoPadrao();
		configuracaoAplicar();
	}
	/// <summary>
	/// Sets a fixed presenter look. The cabeca/oculos key has no dedicated branch, so
	/// configuracaoAplicar_Chave_Valor sends it to configuracaoAplicar_itens3d, and the look has no
	/// barba entry at all.
	/// </summary>
	public void recuperarPersonagemApresentadorDesafioBiblico(){
		configuracao= "pele=pele;pele:cor/255,158,124";
			configuracao+= " corpo/camisa=0003;camisa:cor/255,255,255";
			configuracao+= " corpo/camisa2=0001;p1_1:cor/40,40,40|gola:cor/40,40,40|p1_2:cor/255,255,255|p1_3:cor/255,0,0|p1_4:cor/30,30,30";
			configuracao+= " corpo/calca=0002;p1_1:cor/30,30,30";
			configuracao+= " corpo/calcado=0003;p1_1:cor/0,0,0";
			configuracao+= " cabeca/cabelo=BIL1;Plane:cor/42,19,0";
			configuracao+= " cabeca/oculos=0001;oculos:cor/0,0,0";
			configuracao+= " cabeca/olho=0003;Plane:cor/255,158,124";
			configuracao+= " cabeca/sobrancelha=0001;Plane:cor/0,0,0";
			configuracao+= " cabeca/boca=0001;Plane:cor/0,0,0";
			configuracao+= " cabeca/nariz=0001;cabeca:cor/0,0,0";
		configuracaoAplicar();
	}

	/// <summary>
	/// Applies every entry of configuracao in order, then starts one photo pass and, for player1 or
	/// player2, routes the profile camera to the manager's render texture.
	/// </summary>
	public void configuracaoAplicar(){
		//CHANGEFOTO IMAGEM PLAYER
		personagemConfigurado= false;
		if(configuracao== string.Empty){
			 return;
		}
		string[] arrayItens= configuracao.Split(" "[0]);
		foreach(string item in arrayItens)
		{
			// For "cabeca/olho=0001;Plane:cor/0,0,0" this gives key cabeca/olho, value 0001 and
			// detail "Plane:cor/0,0,0". When an entry has no ';', IndexOf returns -1, so
			// Substring(0) passes the whole entry as the detail.
			string itemChave= item.Split(";"[0])[0].Split("="[0])[0];
			string itemValor= item.Split(";"[0])[0].Split("="[0])[1];
			//retornando o valor, depois do primeiro ";"
			string itemValorDetalhe= item.Substring((item.IndexOf(";")+1));
			// Passes false so each part does not trigger its own photo. The single pass below
			// covers all of them.
			configuracaoAplicar_Chave_Valor(itemChave, itemValor, itemValorDetalhe, false);
		}
		//FOTOGRAFAR CUSTOM PLAYER
		StartCoroutine(acionarEstudioFotografia());
		//SCRIPT profilePictureReferenciaCamera
		if(transform.name=="player1" && transform.Find("base3/CameraProfilePicture").GetComponent<Camera>().targetTexture== null){
			transform.Find("base3/CameraProfilePicture").GetComponent<Camera>().enabled= true;
			transform.Find("base3/CameraProfilePicture").GetComponent<Camera>().targetTexture= GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().RenderTextureProfilePictureP1;
		}		
		if(transform.name=="player2" && transform.Find("base3/CameraProfilePicture").GetComponent<Camera>().targetTexture== null){
			transform.Find("base3/CameraProfilePicture").GetComponent<Camera>().enabled= true;
			transform.Find("base3/CameraProfilePicture").GetComponent<Camera>().targetTexture= GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().RenderTextureProfilePictureP2;
		}		
	}
	/// <summary>
	/// Chooses the handler by exact key match, and any key not listed falls through to the generic
	/// 3D item loader. Callers that change a single part at runtime can pass fotografar true to
	/// bake the new look at once.
	/// </summary>
	public void configuracaoAplicar_Chave_Valor(string itemChave, string itemValor, string itemValorDetalhe, bool fotografar){
		if(itemChave=="pele"){
			configuracaoAplicar_corPele(itemValorDetalhe);
		} else if(itemChave=="cabeca/cabelo") {
			configuracaoAplicar_cabelo(itemValor, itemValorDetalhe);
		} else if(itemChave=="cabeca/olho") {
			configuracaoAplicar_olho(itemValor, itemValorDetalhe);
		} else if(itemChave=="cabeca/sobrancelha") {
			configuracaoAplicar_sobrancelha(itemValor, itemValorDetalhe);
		} else if(itemChave=="cabeca/boca") {
			StartCoroutine(configuracaoAplicar_boca(itemValor, itemValorDetalhe));
		} else if(itemChave=="cabeca/nariz") {
			StartCoroutine(configuracaoAplicar_nariz(itemValor, itemValorDetalhe));
		} else if(itemChave=="cabeca/barba") {
			configuracaoAplicar_barba(itemValor, itemValorDetalhe);
		} else if(itemChave=="corpo/camisa") {
			configuracaoAplicar_camisa(itemValor, itemValorDetalhe);
		} else if (itemChave=="corpo/camisa2") {
			configuracaoAplicar_camisa2(itemValor, itemValorDetalhe);
		}  else if (itemChave=="corpo/calca") {
			configuracaoAplicar_calca(itemValor, itemValorDetalhe);
		}  else if (itemChave=="corpo/calcado") {
			configuracaoAplicar_calcado(itemValor, itemValorDetalhe);		
		} else{
			configuracaoAplicar_itens3d(itemChave, itemValor);
		}
		if(fotografar){
			StartCoroutine(acionarEstudioFotografia());
		}
	}

	/// <summary>
	/// Only the first color of the detail is used. The skin has no mesh item to swap.
	/// </summary>
	public void configuracaoAplicar_corPele(string itemValorDetalhe)
	{
		//PELE FIXA
		corPele= fac_primeiraCorListada(itemValorDetalhe);
	}
	
	/// <summary>
	/// With nariz=0001 the base head mesh is the visible one. Otherwise the head lives inside the
	/// first child of the loaded nose item. The check is a substring search over the whole
	/// configuration string.
	/// </summary>
	private Transform retornarItemCabeca(){
		Transform cabeca;
		if(configuracao.Contains("cabeca/nariz=0001")){
			cabeca= transform.Find("base3/cabeca");	
		} else
		{
			cabeca= transform.Find("base3/cabeca/nariz").GetChild(0).Find("cabeca");
		}
		return cabeca;
	}

	private void configuracaoAplicar_cabelo(string itemValor, string itemValorDetalhe){
		// The hair color field is updated only when the detail starts with "Plane", but the hair
		// item is loaded in every case, and its part colors come from the configuration scan
		// inside aplicarCustomPlayerCompartimentoItem.
		if(itemValorDetalhe!=string.Empty && itemValorDetalhe.StartsWith("Plane")){
			corCabelo= fac_primeiraCorListada(itemValorDetalhe);
		}
		aplicarCustomPlayerCompartimentoItem("cabeca/cabelo", itemValor, false);
	}

	private void configuracaoAplicar_olho(string itemValor, string itemValorDetalhe){
		corOlho= fac_primeiraCorListada(itemValorDetalhe);
		olhoSelecionado= itemValor;
		// All eye panels are hidden first so only one style is visible. For value 0012 the panel
		// shown is panel_olho_0012.
		panelCustomPlayerDesativar("olho");	//desativado qualquer outro olho
		panelCustomPlayerAtivar("olho", "panel_olho_"+ itemValor);
		//correcao, olho no switch fica inativo, no padrao carrega do dicionario
		if(transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_"+ itemValor+"/direita/clip/cor")){
			transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_"+ itemValor+"/direita/clip/cor").GetComponent<UISprite>().color= corOlho;
			transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_"+ itemValor+"/esquerda/clip/cor").GetComponent<UISprite>().color= corOlho;
			posIniOlhoDireito= transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_"+ itemValor+"/direita/clip/cor").localPosition;
			posIniOlhoEsquerdo= transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/olho/panel_olho_"+ itemValor+"/esquerda/clip/cor").localPosition;
		}
	}

	/// <summary>
	/// Returns null when the item has no child named parte. When both hints are zero, the stored
	/// texture is returned unchanged; otherwise Cores.substituirCorTextura recolors it using the
	/// hint coordinates. An overlay texture, when present, is then merged on top.
	/// </summary>
	private Texture configuracaoAplicar_olhoOuBoca_configurarTextura(Transform item, Color cor, string parte){
		Texture retorno= null;
		if(item.Find(parte.ToString()))
		{
			//CUSTOMIZAR COR
			script_imgContainer scriptImgContainer_corTextura= item.Find(parte.ToString()).GetComponent<script_imgContainer>();
			if(scriptImgContainer_corTextura.customPlayer_hintX==0 && scriptImgContainer_corTextura.customPlayer_hintY==0){
				retorno= scriptImgContainer_corTextura.textura;
			} else{
				retorno= Cores.substituirCorTextura(cor, (Texture2D)scriptImgContainer_corTextura.textura, scriptImgContainer_corTextura.customPlayer_hintX, scriptImgContainer_corTextura.customPlayer_hintY);
			}
			//SOBREPORAR IMAGEM
			if(scriptImgContainer_corTextura.texturaSobreposicao!= null){
				retorno= fug.mesclarTexturas((Texture2D)retorno, (Texture2D)scriptImgContainer_corTextura.texturaSobreposicao);
			}
		}
		return retorno;
	}

	/// <summary>
	/// The value 0000 means no eyebrow: every eyebrow panel stays hidden and no sprite is tinted.
	/// Any other value shows panel_sobrancelha_&lt;value&gt; and tints both sides.
	/// </summary>
	private void configuracaoAplicar_sobrancelha(string itemValor, string itemValorDetalhe){        
		Color corLocal= fac_primeiraCorListada(itemValorDetalhe);
		panelCustomPlayerDesativar("sobrancelha");	//desativado qualquer outro sobrancelha
		if(itemValor != "0000"){	//nao executar quando for apagar sobrancelha	
			panelCustomPlayerAtivar("sobrancelha", "panel_sobrancelha_"+ itemValor);
			transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/sobrancelha/panel_sobrancelha_"+ itemValor+"/direita/sobrancelha").GetComponent<UISprite>().color= corLocal;
			transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/sobrancelha/panel_sobrancelha_"+ itemValor+"/esquerda/sobrancelha").GetComponent<UISprite>().color= corLocal;
		}
	}

	/// <summary>
	/// The value 0008 uses the 000B shared expression set and every other value uses 000N. For
	/// example, with value 0001 the speech panels are panel_0001_fala1 to fala6 and the sad panel
	/// is panel_000N_triste.
	/// </summary>
	private IEnumerator configuracaoAplicar_boca(string itemValor, string itemValorDetalhe){
		corBoca= fac_primeiraCorListada(itemValorDetalhe);
		Transform bocaLocal= transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/boca");
		string boca_NB;
		if(itemValor=="0008"){
			boca_NB= "000B"; //BRANCO
		} else{
			boca_NB= "000N"; //NEGRO
		}
		panelCustomPlayerDesativar("boca");	//desativado qualquer outra boca
		panelCustomPlayerAtivarTodos("boca", "panel_"+itemValor);
		bocaFala1= bocaLocal.Find("panel_"+itemValor+"_fala1").gameObject;
		bocaFala2= bocaLocal.Find("panel_"+itemValor+"_fala2").gameObject;
		bocaFala3= bocaLocal.Find("panel_"+itemValor+"_fala3").gameObject;
		bocaFala4= bocaLocal.Find("panel_"+itemValor+"_fala4").gameObject;
		bocaFala5= bocaLocal.Find("panel_"+itemValor+"_fala5").gameObject;
		bocaFala6= bocaLocal.Find("panel_"+itemValor+"_fala6").gameObject;
		bocaAssustado= bocaLocal.Find("panel_"+itemValor+"_assustado").gameObject;
		bocaMuitoFeliz= bocaLocal.Find("panel_"+itemValor+"_muitoFeliz").gameObject;
		bocaRindo= bocaLocal.Find("panel_"+itemValor+"_rindo").gameObject;
		bocaMuitoTriste= bocaLocal.Find("panel_"+itemValor+"_muitoTriste").gameObject;
		//
		bocaConstrangido= bocaLocal.Find("panel_"+boca_NB+"_constrangido").gameObject;
		bocaConstrangido2= bocaLocal.Find("panel_"+boca_NB+"_constrangido2").gameObject;
		bocaTriste= bocaLocal.Find("panel_"+boca_NB+"_triste").gameObject;
		bocaTriste2= bocaLocal.Find("panel_"+boca_NB+"_triste2").gameObject;	
		bocaTriste3= bocaLocal.Find("panel_"+boca_NB+"_triste3").gameObject;
		bocaPadrao= bocaLocal.Find("panel_"+boca_NB+"_padrao").gameObject;
		bocaMaravilhado= bocaLocal.Find("panel_"+boca_NB+"_maravilhado").gameObject;					
		// Only the neutral panel of the shared set stays visible. The other references are kept
		// for expression changes.
		panelCustomPlayerDesativar("boca");
		panelCustomPlayerAtivar("boca", "panel_"+boca_NB+"_padrao");	//ativar nova boca
		// Only the 000B set is tinted with corBoca; the 000N panels keep their authored colors.
		if(boca_NB == "000B"){
			bocaFala1.transform.Find("boca").GetComponent<UISprite>().color= corBoca;
			bocaFala2.transform.Find("boca").GetComponent<UISprite>().color= corBoca;
			bocaFala3.transform.Find("boca").GetComponent<UISprite>().color= corBoca;
			bocaFala4.transform.Find("boca").GetComponent<UISprite>().color= corBoca;
			bocaFala5.transform.Find("boca").GetComponent<UISprite>().color= corBoca;
			bocaFala6.transform.Find("boca").GetComponent<UISprite>().color= corBoca;
			bocaMuitoFeliz.transform.Find("boca").GetComponent<UISprite>().color= corBoca;
			bocaMuitoTriste.transform.Find("boca").GetComponent<UISprite>().color= corBoca;
			bocaRindo.transform.Find("boca").GetComponent<UISprite>().color= corBoca;
			bocaConstrangido.transform.Find("boca").GetComponent<UISprite>().color= corBoca;
			bocaConstrangido2.transform.Find("boca").GetComponent<UISprite>().color= corBoca;
			bocaTriste.transform.Find("boca").GetComponent<UISprite>().color= corBoca;
			bocaTriste2.transform.Find("boca").GetComponent<UISprite>().color= corBoca;	
			bocaTriste3.transform.Find("boca").GetComponent<UISprite>().color= corBoca;
			bocaPadrao.transform.Find("boca").GetComponent<UISprite>().color= corBoca;		
		}
		//AMINAR OLHOS QUANDO TIVER COM FOCO EM CUSTOM PLAYER
		if(GameObject.Find("panelDinamico") && GameObject.Find("panelDinamico").GetComponent<UIPanel>().alpha==1 && GameObject.Find("_gerenciadorCustomPlayer").GetComponent<script_gerenciadorCustomPlayer>().panelAtual().name=="panelDinamico"){
			transform.GetComponent<script_olhos>().mudarImagem("feliz");
			transform.GetComponent<script_expressao>().muitoFeliz();
			yield return new WaitForSeconds(2f);
			transform.GetComponent<script_olhos>().mudarImagem("padrao");
			transform.GetComponent<script_expressao>().padrao();
		}
	}
	/// <summary>
	/// When the dynamic panel is enabled, the method spawns the cartoon effect at the face anchor
	/// and then waits one second before swapping the nose. Inside the game show scene, the effect
	/// is moved to the cameraCustomPlayer layer.
	/// </summary>
	private IEnumerator configuracaoAplicar_nariz(string itemValor, string itemValorDetalhe){
		//PARTE EFEITO
			if(GameObject.Find("panelDinamico")&& GameObject.Find("panelDinamico").GetComponent<UIPanel>().enabled){
			Vector3 efeito1Pos= transform.Find("base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/posEfeitoRosto").transform.position;
			if(GameObject.Find("_gerenciadorGameShow")){
				Transform efeito;
				efeito= (Transform)Instantiate (GameObject.Find("efeitoCartoonFight").GetComponent<script_itemReferencia>().item.transform, efeito1Pos, transform.rotation);
				fug.aplicarLayer(efeito, "cameraCustomPlayer");
			} else{
				Instantiate (GameObject.Find("efeitoCartoonFight").GetComponent<script_itemReferencia>().item.transform, efeito1Pos, transform.rotation);
			}
			yield return new WaitForSeconds(1f);//tempo sugerido, caso haja problemas com animacoes iniciarem muito cedo durante a execucao do efeito
			}
			bool narizConfigurado= false;
			// In the inicioBibliaLegal scene, with a nose node already present, the nose only
			// toggles which head renderer is visible and skips rebuilding. The early exit also
			// skips the smile animation.
			if(fug.nomeCompactoCena()=="inicioBibliaLegal")
			{
				if(transform.Find("base3/cabeca/nariz") && itemValor=="0001")
				{
					transform.Find("base3/cabeca").GetComponent<Renderer>().enabled= true;
					transform.Find("base3/cabeca/nariz").GetChild(0).Find("cabeca").GetComponent<Renderer>().enabled= false;
					narizConfigurado= true;
				} else if(transform.Find("base3/cabeca/nariz") && itemValor!="0001")
				{
					transform.Find("base3/cabeca").GetComponent<Renderer>().enabled= false;
					transform.Find("base3/cabeca/nariz").GetChild(0).Find("cabeca").GetComponent<Renderer>().enabled= true;
					narizConfigurado= true;
				}
			}
			if(narizConfigurado){
				yield break;
			}
			// Before each rebuild, every child under the nose node is cleared. Value 0001 then
			// simply re-enables the base head.
			fug.eliminarChildren(transform.Find("base3/cabeca/nariz"));
			if(itemValor=="0001")
			{
				transform.Find("base3/cabeca").GetComponent<Renderer>().enabled= true;
			} else
			{
			 //deixando cabeca invisivel por incompatibilidade do nariz
			transform.Find("base3/cabeca").GetComponent<Renderer>().enabled= false;
			// Other values hide the base head and load the nose item. They then copy the base
			// head's material array onto the item's inner head so that both render with the same
			// materials.
			aplicarCustomPlayerCompartimentoItem("cabeca/nariz", itemValor, false);
			transform.Find("base3/cabeca/nariz").GetChild(0).Find("cabeca").GetComponent<Renderer>().materials= transform.Find("base3/cabeca").GetComponent<Renderer>().materials;	
			}
			//AMINAR OLHOS QUANDO TIVER COM FOCO EM CUSTOM PLAYER
			if(GameObject.Find("panelDinamico") && GameObject.Find("panelDinamico").GetComponent<UIPanel>().alpha==1 && GameObject.Find("_gerenciadorCustomPlayer").GetComponent<script_gerenciadorCustomPlayer>().panelAtual().name=="panelDinamico"){
				transform.GetComponent<script_olhos>().mudarImagem("feliz");
				transform.GetComponent<script_expressao>().muitoFeliz();
				yield return new WaitForSeconds(2f);
				transform.GetComponent<script_olhos>().mudarImagem("padrao");
				transform.GetComponent<script_expressao>().padrao();
			}
	}
	/// <summary>
	/// Like the clothing handlers below, this stores the first listed color, swaps the 3D item and
	/// plays a dressing gesture.
	/// </summary>
	private void configuracaoAplicar_barba(string itemValor, string itemValorDetalhe){
		corBarba= fac_primeiraCorListada(itemValorDetalhe);
		aplicarCustomPlayerCompartimentoItem("cabeca/barba", itemValor, false);
		animarPersonagem(string.Empty);
	}

	private void configuracaoAplicar_camisa(string itemValor, string itemValorDetalhe){
		corCamisa= fac_primeiraCorListada(itemValorDetalhe);
		aplicarCustomPlayerCompartimentoItem("corpo/camisa", itemValor, false);
		animarPersonagem(string.Empty);
	}
	
	private void configuracaoAplicar_camisa2(string itemValor, string itemValorDetalhe){              
		corCamisa2= fac_primeiraCorListada(itemValorDetalhe);
		aplicarCustomPlayerCompartimentoItem("corpo/camisa2", itemValor, false);
		animarPersonagem(string.Empty);
	}

	private void configuracaoAplicar_calca(string itemValor, string itemValorDetalhe){
		corCalca= fac_primeiraCorListada(itemValorDetalhe);
		aplicarCustomPlayerCompartimentoItem("corpo/calca", itemValor, false);
		animarPersonagem(string.Empty);
	}

	private void configuracaoAplicar_calcado(string itemValor, string itemValorDetalhe){
		corCalcado= fac_primeiraCorListada(itemValorDetalhe);
		aplicarCustomPlayerCompartimentoItem("corpo/calcado", itemValor, false);
		// Passing "calcado" selects the shoe-specific gesture list in animarPersonagem.
		animarPersonagem("calcado");
	}

	/// <summary>
	/// Does nothing unless the dynamic customization panel is enabled. Each list starts with an
	/// empty entry, which gives a chance of playing no gesture before idle.
	/// </summary>
	private void animarPersonagem(string origem){
		//AMINAR OLHOS QUANDO TIVER COM FOCO EM CUSTOM PLAYER
		if(GameObject.Find("panelDinamico") && GameObject.Find("panelDinamico").GetComponent<UIPanel>().enabled){
			//ANIMACAO
			string[] arrayMasculino;
			if(Usuario.masculino()=="1"){
				if(origem== "calcado"){
					arrayMasculino= ",calcado1,gesticulandoCabeca".Split(","[0]);	
				} else{
					arrayMasculino= ",vestir2,vestir3,gesticulandoCabeca".Split(","[0]);
				}				
			} else{				
				arrayMasculino= ",agradecida,vestir1,poseDelicada".Split(","[0]); //ANIMAÇÕES PERFEITAS
			}
			// Random.Range with int bounds excludes the upper bound. For the four-entry male
			// dressing list, i is 0 to 3, and i = 0 plays no crossfade at all.
			int i= Random.Range(0, arrayMasculino.Length);
			if(arrayMasculino[i] != string.Empty){
				transform.Find("base3").GetComponent<Animation>().CrossFade(arrayMasculino[i]); //original
			}
			// Queued after any gesture, and also played alone when the empty entry was drawn, so
			// the character always returns to the looping idle.
			transform.Find("base3").GetComponent<Animation>().CrossFadeQueued("idle"); //original
		}
	}
	/// <summary>
	/// Generic path for keys without a dedicated handler, such as cabeca/oculos. No color field is
	/// stored.
	/// </summary>
	private void configuracaoAplicar_itens3d(string itemChave, string itemValor)
	{ 
		aplicarCustomPlayerCompartimentoItem(itemChave, itemValor, false);
	}

	/// <summary>
	/// Runs two studio passes half a second apart. The first pass, with true, fills this
	/// character's body slot, which goes on base3/corpo; the second, with false, fills the head
	/// slot. The head texture goes on the base head when nariz=0001, otherwise on the nose item's
	/// head when it exists.
	/// </summary>
	public IEnumerator acionarEstudioFotografia()
	{
		//CHANGEFOTO IMAGEM PLAYER
		personagemConfigurado= false;
		estudioFotografia.GetComponent<script_estudioFotografia>().fotografar(transform, true, estudoFotografia_renderTextIndice);
		yield return new WaitForSeconds(0.5f);
		transform.Find("base3/corpo").GetComponent<Renderer>().material.mainTexture= estudioFotografia.GetComponent<script_estudioFotografia>().renderTextCorpoLista[estudoFotografia_renderTextIndice];
		estudioFotografia.GetComponent<script_estudioFotografia>().fotografar(transform, false, estudoFotografia_renderTextIndice);
		yield return new WaitForSeconds(0.5f);
		if(configuracao.Contains("cabeca/nariz=0001"))
		{
			transform.Find("base3/cabeca").GetComponent<Renderer>().material.mainTexture= estudioFotografia.GetComponent<script_estudioFotografia>().renderTextCabecaLista[estudoFotografia_renderTextIndice];
		} else if(transform.Find("base3/cabeca/nariz")
			&& transform.Find("base3/cabeca/nariz").GetChild(0)
				&& transform.Find("base3/cabeca/nariz").GetChild(0).Find("cabeca")
		){
			transform.Find("base3/cabeca/nariz").GetChild(0).Find("cabeca").GetComponent<Renderer>().material.mainTexture= estudioFotografia.GetComponent<script_estudioFotografia>().renderTextCabecaLista[estudoFotografia_renderTextIndice];	
		}
		personagemConfigurado= true;
	}
		
	private void aplicarCustomPlayerCompartimentoItem(string itemChave, string itemValor, bool fotografarPersonagem){
		// Reads the catalog entry at loader_customPlayer/customPlayer/<key>/<value>, for example
		// .../corpo/camisa/0001. It must exist and carry script_itemCustomizavel.
		Transform item= GameObject.Find ("loader_customPlayer/customPlayer/"+ itemChave+"/"+ itemValor).transform;
		script_itemCustomizavel scriptItemCustomizavel= item.GetComponent<script_itemCustomizavel>();
		//POOL
		string poolCustomItem= "poolCustomItem_"+ transform.name;
		if(!GameObject.Find(poolCustomItem)){
			GameObject poolTemp= new GameObject();
			poolTemp.name= poolCustomItem;
		}
		//LIMPAR O 3D QUANDO JA TIVER INICIADO
		if(transform.Find("base3/"+itemChave)){
			Transform itemDestino= transform.Find("base3/"+itemChave);
			itemDestino.parent= GameObject.Find(poolCustomItem).transform; //POOL DE OBJETOS
			fug.ativarDesativarRenderGameObject(itemDestino, false);
		}
		//FOTOGRAFAR CUSTOM PLAYER
		if(fotografarPersonagem){
			StartCoroutine(acionarEstudioFotografia());
		}
		if(scriptItemCustomizavel.item3d != null){
			Transform item3d;
			// Strips the group prefix, so corpo/camisa becomes camisa and the pool is searched at
			// poolCustomItem_player1/camisa/0001.
			string local_ItemChave= itemChave.Replace("cabeca/", string.Empty).Replace("corpo/", string.Empty);
			//VALIDA SE O CUSTOMIZAVEL EXISTE NA POOL
			if(GameObject.Find (poolCustomItem+"/"+ local_ItemChave +"/"+ itemValor)){
				item3d= GameObject.Find (poolCustomItem+"/"+ local_ItemChave +"/"+ itemValor).transform;
				fug.ativarDesativarRenderGameObject(item3d, true);
			} else
			{
				// No pooled copy exists, so the catalog's 3D prefab is instantiated.
				item3d= (Transform)Instantiate(scriptItemCustomizavel.item3d);
			}
			fug.aplicarLayer(item3d, gameObject.layer);
			// Named after the catalog entry, such as 0001, which is the name the pool lookup
			// searches for when this item is swapped out and requested again.
			item3d.name= scriptItemCustomizavel.transform.name; //em seguida aplica parametros abaixo
			//APLICAR COR PADRAO
			for(int x=0; x<=scriptItemCustomizavel.partes.Length-1; x++)
			{
				if(scriptItemCustomizavel.partes[x].textura3d==false){
					item3d.Find(scriptItemCustomizavel.partes[x].nome).GetComponent<Renderer>().material.color= scriptItemCustomizavel.partes[x].corPadrao;
				}
			}						
			//BUSCANDO COR DO PAINEL E MANDANDO APLICAR
			string[] arrayItens= configuracao.Split(" "[0]);
			for(int i= 0; i<=arrayItens.Length-1; i++){
				string itemChavePainel= arrayItens[i].Split(";"[0])[0].Split("="[0])[0];
				if(itemChavePainel==(item.parent.parent.name+"/"+item.parent.name)){
					string[] itemValorDetalheListaRegistro= arrayItens[i].Split(";"[0])[1].Split("|"[0]);
					foreach(string itemValorDetalheRegistro in itemValorDetalheListaRegistro){
						string itemValorDetalheRegistroParte= itemValorDetalheRegistro.Split(":"[0])[0];
						string itemValorDetalheRegistroCor= itemValorDetalheRegistro.Split(":"[0])[1];
						string itemValorDetalheRegistroTextura= string.Empty;
						if(item3d.Find(itemValorDetalheRegistroParte))
						{
							Color corIten= fac_retornaCorRegistro(itemValorDetalheRegistroCor);
							// Underscores in the stored texture name become slashes, so a name
							// like a_b resolves to loader_customPlayer/customPlayer/texturas/a/b.
							string itemTextura= fac_retornaTexturaRegistro(itemValorDetalheRegistroCor).Replace("_", "/");
							item3d.Find(itemValorDetalheRegistroParte).GetComponent<Renderer>().material.color= corIten;
							if(itemTextura != string.Empty){
								// A textured part is switched to a Decal material. Its tint
								// becomes white, its main texture is a solid texture made by
								// fug.texturaCor from the part color, and the named texture is set
								// as the decal.
								if(item3d.Find(itemValorDetalheRegistroParte).GetComponent<Renderer>().material.shader.name.Contains("Decal")==false){
									item3d.Find(itemValorDetalheRegistroParte).GetComponent<Renderer>().material= new Material(Shader.Find("Decal"));
								}
								item3d.Find(itemValorDetalheRegistroParte).GetComponent<Renderer>().material.color= Color.white;
								item3d.Find(itemValorDetalheRegistroParte).GetComponent<Renderer>().material.mainTexture= fug.texturaCor(corIten);
								item3d.Find(itemValorDetalheRegistroParte).GetComponent<Renderer>().material.SetTexture("_DecalTex", GameObject.Find("loader_customPlayer/customPlayer/texturas/"+ itemTextura).GetComponent<script_imgContainer>().textura);
								// The size is stored with an f suffix. For example "0.75f" becomes
								// 0.75 and then a uniform decal scale of (0.75, 0.75), parsed with
								// the invariant culture so the decimal point works in every
								// locale.
								itemValorDetalheRegistroTextura= fac_retornaTexturaTamanhoRegistro(itemValorDetalheRegistroCor).Replace("f", string.Empty);
								if(itemValorDetalheRegistroTextura != string.Empty){									
									item3d.Find(itemValorDetalheRegistroParte).GetComponent<Renderer>().material.SetTextureScale("_DecalTex", new Vector2(float.Parse(itemValorDetalheRegistroTextura, System.Globalization.CultureInfo.InvariantCulture), float.Parse(itemValorDetalheRegistroTextura, System.Globalization.CultureInfo.InvariantCulture)));
								}
							}
							else if(itemTextura == string.Empty &&item3d.Find(itemValorDetalheRegistroParte).GetComponent<Renderer>().material.shader.ToString().Contains("Decal"))
							{
								item3d.Find(itemValorDetalheRegistroParte).GetComponent<Renderer>().material.SetTexture("_DecalTex", null);
								item3d.Find(itemValorDetalheRegistroParte).GetComponent<Renderer>().material.SetTexture("_MainTex", null);
							}
							//APLICANDO COPIAGEM PARA OUTROS ITENS
							for(int x=0; x<=scriptItemCustomizavel.partes.Length-1; x++)
							{
								if(scriptItemCustomizavel.partes[x].nome==itemValorDetalheRegistroParte)
								{
									itemCustomizavelParte scriptItemCustomizavelParteTemp= scriptItemCustomizavel.partes[x];
									for(int y=0; y<=scriptItemCustomizavelParteTemp.copiarParaItem3d.Length-1; y++)
									{
										item3d.Find(scriptItemCustomizavelParteTemp.copiarParaItem3d[y]).GetComponent<Renderer>().material.color= corIten;
										if(itemTextura != string.Empty){
											if(item3d.Find(scriptItemCustomizavelParteTemp.copiarParaItem3d[y]).GetComponent<Renderer>().material.shader.name.Contains("Decal")==false){
												item3d.Find(scriptItemCustomizavelParteTemp.copiarParaItem3d[y]).GetComponent<Renderer>().material= new Material(Shader.Find("Decal"));
											}
											item3d.Find(scriptItemCustomizavelParteTemp.copiarParaItem3d[y]).GetComponent<Renderer>().material.color= Color.white;
											item3d.Find(scriptItemCustomizavelParteTemp.copiarParaItem3d[y]).GetComponent<Renderer>().material.mainTexture= fug.texturaCor(corIten);
											item3d.Find(scriptItemCustomizavelParteTemp.copiarParaItem3d[y]).GetComponent<Renderer>().material.SetTexture("_DecalTex", GameObject.Find("loader_customPlayer/customPlayer/texturas/"+ itemTextura).GetComponent<script_imgContainer>().textura);
											if(itemValorDetalheRegistroTextura != string.Empty){											
												item3d.Find(scriptItemCustomizavelParteTemp.copiarParaItem3d[y]).GetComponent<Renderer>().material.SetTextureScale("_DecalTex", new Vector2(float.Parse(itemValorDetalheRegistroTextura, System.Globalization.CultureInfo.InvariantCulture), float.Parse(itemValorDetalheRegistroTextura, System.Globalization.CultureInfo.InvariantCulture)));
											}
										}
										else if(itemTextura == string.Empty &&item3d.Find(scriptItemCustomizavelParteTemp.copiarParaItem3d[y]).GetComponent<Renderer>().material.shader.ToString().Contains("Decal"))
										{
											item3d.Find(scriptItemCustomizavelParteTemp.copiarParaItem3d[y]).GetComponent<Renderer>().material.SetTexture("_DecalTex", null);
											item3d.Find(scriptItemCustomizavelParteTemp.copiarParaItem3d[y]).GetComponent<Renderer>().material.SetTexture("_MainTex", null);
										}
									}
									// Setting x to the array length ends the outer part search
									// after the first matching part.
									x= scriptItemCustomizavel.partes.Length; //quebrando laço
								}
							}
						}
					}
				}
			}
			
			// Creates the missing base3/<key> path before the item is attached to the body.
			if(transform.Find("base3/"+itemChave)==null){
				fug.criarCaminhoGameObject(transform.Find("base3").gameObject, itemChave);
			}
			fug.customizarPartePersonagem(transform, "base3/corpo", item3d, "base3/"+itemChave);
		}
	}
	//FIM SCRIPTS PUBLICOS

	//INICIO SCRIPTS PRIVADOS
		private Texture tratarIconeVazio(Texture imgIcone, Texture imgIconeVazioReferencia){
			Texture retorno;
			if(imgIcone==null){
				retorno= fug.mesclarTexturas((Texture2D)imgIconeVazioReferencia, (Texture2D)GameObject.Find("loader_cenario/cenarioInicio/iconeVazio").GetComponent<script_imgContainer>().textura);
			} else{
				retorno= imgIcone;
			}
			return retorno;
	}
	//FUNCOES AUXILIARES
	public Color fac_primeiraCorListada(string configuracaoDetalhe){
		string configuracaoDetalheRegistro= configuracaoDetalhe.Split(":"[0])[1];	//pegando apenas a primeira cor
		if(configuracaoDetalhe.Contains("|")){
			configuracaoDetalheRegistro= configuracaoDetalheRegistro.Split("|"[0])[0];
		}
		return fac_retornaCorRegistro(configuracaoDetalheRegistro);	//obtendo a cor
	}
	/// <summary>
	/// Strips a leading part name, then parses the comma-separated value that fug.valorChave
	/// returns for key cor. For "217,143,118" the result is Color(0.851, 0.561, 0.463, 1), since
	/// each channel is divided by 255 and alpha is always 1.
	/// </summary>
	public Color fac_retornaCorRegistro(string registro){
		//retirando chave 
		//0:cor/218,150,113+1:cor/191,69,39+2:cor/90,28,10
		if(registro.Contains(":")){
			registro= registro.Split(":"[0])[1];
		}
		string cor= fug.valorChave(registro, "cor", "/", "+");
		string[] corListaRGB= cor.Split(","[0]);
		Color retorno;
		if (registro==string.Empty)
		{
			print(registro);
		}
		// float.Parse here uses the current culture. This is fine for the integer channels written
		// by fac_atualizarItemCor, and at least three channels are required.
		retorno= new Color(float.Parse(corListaRGB[0])/255, float.Parse(corListaRGB[1])/255, float.Parse(corListaRGB[2])/255, 1);
		return retorno;
	}
	/// <summary>
	/// Returns whatever fug.valorChave yields for the textura key.
	/// aplicarCustomPlayerCompartimentoItem treats an empty result as "no decal".
	/// </summary>
	public string fac_retornaTexturaRegistro(string registro){
		//retirando chave
		if(registro.Contains(":")){
			registro= registro.Split(":"[0])[1];
		}
		string textura= fug.valorChave(registro, "textura", "/", "+");
		return textura;
	}
	/// <summary>
	/// Same lookup for texturaTamanho. The value keeps its f suffix when stored that way, and the
	/// caller strips it.
	/// </summary>
	public string fac_retornaTexturaTamanhoRegistro(string registro){
		//retirando chave
		if(registro.Contains(":")){
			registro= registro.Split(":"[0])[1];
		}
		string texturaTamanho= fug.valorChave(registro, "texturaTamanho", "/", "+");
		return texturaTamanho;
	}
	/// <summary>
	/// Returns the part detail of the first entry that matches both key and value, or an empty
	/// string when no entry matches.
	/// </summary>
	public string fac_retornaDetalhe(string chave, string valor){
		string retorno= string.Empty;
		string[] arrayItens= configuracao.Split(" "[0]);
			for(int i=0; i<=arrayItens.Length-1; i++){
				string itemChaveTemp= arrayItens[i].Split(";"[0])[0].Split("="[0])[0];
				string itemValorTemp= arrayItens[i].Split(";"[0])[0].Split("="[0])[1];
				if(chave==itemChaveTemp && valor==itemValorTemp){
					retorno= arrayItens[i].Split(";"[0])[1];
					i= arrayItens.Length; //FORÇANDO QUEBRA DE FOR
				}				
			}
		return retorno;
	}

	/// <summary>
	/// Returns the value of the first entry with this key, for example 0001 for cabeca/olho in the
	/// male default, or an empty string when the key is absent. The menu builds sprite names from
	/// it.
	/// </summary>
	public string fac_valorDaChave(string chave)
	{
		string retorno= string.Empty;
		string[] arrayItens= configuracao.Split(" "[0]);
		for(int i=0; i<=arrayItens.Length-1; i++){
				string itemChaveTemp= arrayItens[i].Split(";"[0])[0].Split("="[0])[0];
				if(chave==itemChaveTemp){
					retorno= arrayItens[i].Split(";"[0])[0].Split("="[0])[1];
					i= arrayItens.Length; //FORÇANDO QUEBRA DE FOR
				}				
			}
		return retorno;
	}

	public void fac_atualizarItem(string itemChave, string itemValor, string itemValorDescricao){
		string result= string.Empty;
		string[] arrayItens= configuracao.Split(" "[0]);
		for(int i=0; i<=arrayItens.Length-1; i++){
				if(result.Length>0){
				result+= " ";
			}
			string itemTemp= arrayItens[i];
			string itemChaveTemp= itemTemp.Split(";"[0])[0].Split("="[0])[0];
			string itemValorTemp1= itemTemp.Split(";"[0])[0].Split("="[0])[1];
			string itemValorTemp2= itemTemp.Split(";"[0])[1];
			if(itemChaveTemp==itemChave){
				result+= itemChaveTemp+"="+ itemValor+";"+ itemValorDescricao;
			} else{
				result+= itemChaveTemp+"="+ itemValorTemp1+";"+ itemValorTemp2;
			}
		}						
		configuracao= result;
	}

	/// <summary>
	/// Rewrites one part's color in the entry matching both type and value, and keeps that part's
	/// textura and texturaTamanho suffixes. Channels are truncated, so cor.r = 0.5 becomes
	/// (int)127.5 = 127. It returns the new part record, or an empty string when nothing matched.
	/// </summary>
	public string fac_atualizarItemCor(string itemTipoParametro, string itemNomeParametro, string itemParte, Color cor){
			string itemValor= string.Empty;
			string result= string.Empty;
			string[] arrayItens= configuracao.Split(" "[0]);
			for(int i=0; i<=arrayItens.Length-1; i++){
					if(result.Length>0){
					result+= " ";
				}
				string itemTemp= arrayItens[i];
				string itemChaveTemp= itemTemp.Split(";"[0])[0].Split("="[0])[0];
				string itemValorTemp1= itemTemp.Split(";"[0])[0].Split("="[0])[1];
				string itemValorTemp2= itemTemp.Split(";"[0])[1];
				if(itemChaveTemp==itemTipoParametro && itemValorTemp1==itemNomeParametro){
					string[] itemValorTemp5= itemValorTemp2.Split("|"[0]);
					string itemValorTemp4= string.Empty;
					for(int j=0; j<=itemValorTemp5.Length-1; j++){
						if(itemValorTemp4.Length>0){
							itemValorTemp4+= "|";
						}
						if(itemValorTemp5[j].Split(":"[0])[0]==itemParte){
							itemValor= itemParte+":cor/";
							int corR= (int)(255*cor.r);
							int corG= (int)(255*cor.g);
							int corB= (int)(255*cor.b);
							itemValor+= corR+","+corG+","+corB;
							//PRO PONTO DE MANTER A TEXTURA POSTERIOR, SOMENTE TROCANDO DE COR
							if(itemValorTemp5[j].Contains("textura/")){
								string itemValorTemp6= fug.valorChave(itemValorTemp5[j], "textura", "/", "+");
								itemValor+= "+textura/"+ itemValorTemp6;
							}
							if(itemValorTemp5[j].Contains("texturaTamanho/")){
								string itemValorTemp7= fug.valorChave(itemValorTemp5[j], "texturaTamanho", "/", "+");
								itemValor+= "+texturaTamanho/"+ itemValorTemp7;
							}
							itemValorTemp4+= itemValor;
						} else{
							itemValorTemp4+= itemValorTemp5[j];
						}
					}
					itemValorTemp2= itemValorTemp4;
				}
				result+= itemChaveTemp+"="+ itemValorTemp1+";"+ itemValorTemp2;
			}						
			configuracao= result;
			return itemValor;	
	}
	/// <summary>
	/// Changes the decal scale of one part in steps of 0.25. It grows only while the size is below
	/// 10 and shrinks only while it is above 0.25. For example
	/// "cabeca:cor/255,255,255+textura/cabeca+texturaTamanho/0.75f" grown becomes
	/// "...+texturaTamanho/1", written without the f suffix.
	/// </summary>
	public string fac_aumentarReduzirTamanhoTextura(string itemTipoParametro, string itemNomeParametro, string itemParte, bool aumentar){
		string itemValor= string.Empty;
		string result= string.Empty;
		string[] arrayItens= configuracao.Split(" "[0]);
		for(int i=0; i<=arrayItens.Length-1; i++){
				if(result.Length>0){
				result+= " ";
			}
			string itemTemp= arrayItens[i];
			string itemChaveTemp= itemTemp.Split(";"[0])[0].Split("="[0])[0];
			string itemValorTemp1= itemTemp.Split(";"[0])[0].Split("="[0])[1];
			string itemValorTemp2= itemTemp.Split(";"[0])[1];
			if(itemChaveTemp==itemTipoParametro && itemValorTemp1==itemNomeParametro){
				string[] itemValorTemp5= itemValorTemp2.Split("|"[0]);
				string itemValorTemp4= string.Empty;
				for(int j=0; j<=itemValorTemp5.Length-1; j++){
					if(itemValorTemp4.Length>0){
						itemValorTemp4+= "|";
					}
					if(itemValorTemp5[j].Split(":"[0])[0]==itemParte){
						//cabeca:cor/255,255,255+textura/cabeca+texturaTamanho/0.75f
						string[] itemValorTemp7= itemValorTemp5[j].Split("+"[0]);
						string itemValorTemp6= string.Empty;
						for(int k=0; k<=itemValorTemp7.Length-1; k++){
							if(itemValorTemp6!=string.Empty){
								itemValorTemp6+= "+";
							}
							if(itemValorTemp7[k].Split("/"[0])[0]=="texturaTamanho"){
								//0.5f
								string itemTemp0= itemValorTemp7[k].Split("/"[0])[1];
								float itemTemp1= float.Parse(itemTemp0.Replace("f", string.Empty), System.Globalization.CultureInfo.InvariantCulture);
								if(aumentar==true && itemTemp1<10){
									itemTemp1+= 0.25f;
								}
								if(aumentar==false && itemTemp1>0.25f){
									itemTemp1-= 0.25f;
								}
								itemValorTemp6+= "texturaTamanho/"+ itemTemp1.ToString(System.Globalization.CultureInfo.InvariantCulture);
							} else{
								itemValorTemp6+= itemValorTemp7[k];
							}
						}
						//SE NÃO TIVER INFO
						if(itemValorTemp6.Contains("texturaTamanho/")==false){
							if(aumentar==true){
								itemValorTemp6+= "+texturaTamanho/1.25f";
							} else{
								itemValorTemp6+= "+texturaTamanho/0.75f";
							}
						}
						//CORRIGINDO DEFEITO
						if(itemValorTemp6.EndsWith("+")){
							itemValorTemp6= itemValorTemp6.Substring(0, (itemValorTemp6.Length-1));
						}
						itemValorTemp4+= itemValorTemp6;
					} else{
						itemValorTemp4+= itemValorTemp5[j];
					}
				}
				itemValorTemp2= itemValorTemp4;
				// The method returns the whole rewritten part list of the matched entry, not only
				// the changed part.
				itemValor= itemValorTemp4;
			}
			result+= itemChaveTemp+"="+ itemValorTemp1+";"+ itemValorTemp2;
		}						
		configuracao= result;
		return itemValor;	
	}
	/// <summary>
	/// Sets or replaces one part's decal texture name. An empty name removes both the textura and
	/// texturaTamanho segments, so the part reverts to a plain color.
	/// </summary>
	public string fac_atualizarItemTextura(string itemTipoParametro, string itemNomeParametro, string itemParte, string texturaNome){
		string itemValor= string.Empty;
		string result= string.Empty;
		string[] arrayItens= configuracao.Split(" "[0]);
		for(int i=0; i<=arrayItens.Length-1; i++){
				if(result.Length>0){
				result+= " ";
			}
			string itemTemp= arrayItens[i];
			string itemChaveTemp= itemTemp.Split(";"[0])[0].Split("="[0])[0];
			string itemValorTemp1= itemTemp.Split(";"[0])[0].Split("="[0])[1];
			string itemValorTemp2= itemTemp.Split(";"[0])[1];
			if(itemChaveTemp==itemTipoParametro && itemValorTemp1==itemNomeParametro){
				string[] itemValorTemp5= itemValorTemp2.Split("|"[0]);
				string itemValorTemp4= string.Empty;
				for(int j=0; j<=itemValorTemp5.Length-1; j++){
					if(itemValorTemp4.Length>0){
						itemValorTemp4+= "|";
					}
					if(itemValorTemp5[j].Split(":"[0])[0]==itemParte){
						//cabeca:cor/255,255,255+textura/cabeca+texturaTamanho/0.75f
						string[] itemValorTemp7= itemValorTemp5[j].Split("+"[0]);
						string itemValorTemp6= string.Empty;
						for(int k=0; k<=itemValorTemp7.Length-1; k++){
							if(itemValorTemp6!=string.Empty){
								itemValorTemp6+= "+";
							}
							if(itemValorTemp7[k].Split("/"[0])[0]=="textura"){
								if(texturaNome!=string.Empty){
									itemValorTemp6+= "textura/"+ texturaNome;
								}
							} else if(itemValorTemp7[k].Split("/"[0])[0]=="texturaTamanho"){
								if(texturaNome!=string.Empty){
									itemValorTemp6+= itemValorTemp7[k];
								}
							} else{
								itemValorTemp6+= itemValorTemp7[k];
							}
						}
						//SE NÃO TIVER INFO
						if(itemValorTemp6.Contains("textura/")==false && texturaNome!=string.Empty){
							itemValorTemp6+= "+textura/"+ texturaNome;
						}
						//CORRIGINDO DEFEITO
						while(itemValorTemp6.EndsWith("+")){
							itemValorTemp6= itemValorTemp6.Substring(0, (itemValorTemp6.Length-1));
						}
						itemValorTemp4+= itemValorTemp6;
					} else{
						itemValorTemp4+= itemValorTemp5[j];
					}
				}
				itemValorTemp2= itemValorTemp4;
				itemValor= itemValorTemp4;
			}
			result+= itemChaveTemp+"="+ itemValorTemp1+";"+ itemValorTemp2;
		}						
		configuracao= result;
		return itemValor;	
	}
	//FIM SCRIPTS PRIVADOS
	#region Mobile
	public void configurarMenuCustomizacao(){
		string barbaTemp= string.Empty;
		Transform icone2= null;
		//CHANGEICONE PELE
		panel.Find("panelInicio", "btnInicioPersonalizar_01_CorPele_Click/cor").GetComponent<UISprite>().color= corPele;
		//INICIO PAINEL
		script_gerenciadorCustomPlayer gerenciadorCustomPlayerLocal= GameObject.Find("_gerenciadorCustomPlayer").GetComponent<script_gerenciadorCustomPlayer>();
		panel.Find("panelInicio", "btnInicioPersonalizar_02_Cabelo_Click/icone2").GetComponent<UISprite>().spriteName= "cabelo_"+ fac_valorDaChave("cabeca/cabelo");
		//olho
		gerenciadorCustomPlayerLocal.desativarCustomPanelItens(gerenciadorCustomPlayerLocal.panelCustomPlayerOlho);
		gerenciadorCustomPlayerLocal.ativarCustomPanelItem(gerenciadorCustomPlayerLocal.panelCustomPlayerOlho, "panel_"+ fac_valorDaChave("cabeca/olho"));
		//sobrancelha
		barbaTemp= fac_valorDaChave("cabeca/sobrancelha");
		gerenciadorCustomPlayerLocal.desativarCustomPanelItens(gerenciadorCustomPlayerLocal.panelCustomPlayerSobrancelha);
		panel.Find("panelInicio", "btnInicioPersonalizar_03b_Sobrancelha_Click/iconeVazio").GetComponent<UISprite>().enabled= false;
		if(barbaTemp!="0000"){			
			gerenciadorCustomPlayerLocal.ativarCustomPanelItem(gerenciadorCustomPlayerLocal.panelCustomPlayerSobrancelha, "panel_"+ fac_valorDaChave("cabeca/sobrancelha"));
		} else
		{
			panel.Find("panelInicio", "btnInicioPersonalizar_03b_Sobrancelha_Click/iconeVazio").GetComponent<UISprite>().enabled= true;
			gerenciadorCustomPlayerLocal.ativarCustomPanelItem(gerenciadorCustomPlayerLocal.panelCustomPlayerSobrancelha, "panel_0001");
		}
		//boca
		gerenciadorCustomPlayerLocal.desativarCustomPanelItens(gerenciadorCustomPlayerLocal.panelCustomPlayerBoca);
		gerenciadorCustomPlayerLocal.ativarCustomPanelItem(gerenciadorCustomPlayerLocal.panelCustomPlayerBoca, "panel_"+ fac_valorDaChave("cabeca/boca"));
		//nariz
		panel.Find("panelInicio", "btnInicioPersonalizar_05_Nariz_Click/icone2").GetComponent<UISprite>().spriteName= "nariz_"+ fac_valorDaChave("cabeca/nariz");
		//barba
		barbaTemp= fac_valorDaChave("cabeca/barba");
		icone2= panel.Find("panelInicio", "btnInicioPersonalizar_06_Barba_Click/icone2").transform;
		// The value 0000 means no beard. The icon shows barba_0002 scaled to 0.8 and shifted by
		// (-10, 10), with the empty marker on top; any other value restores the normal scale and
		// position.
		if(barbaTemp=="0000"){
			icone2.transform.localScale= new Vector3(0.8f, 0.8f, 1);
			icone2.transform.localPosition= new Vector3(-10, 10, -10);
			icone2.GetComponent<UISprite>().spriteName= "barba_0002";
			panel.Find("panelInicio", "btnInicioPersonalizar_06_Barba_Click/iconeVazio").GetComponent<UISprite>().enabled= true;
		} else
		{
			icone2.transform.localScale= new Vector3(1, 1, 1);
			icone2.transform.localPosition= new Vector3(0, 0, -10);
			icone2.GetComponent<UISprite>().spriteName= "barba_"+ barbaTemp;
			panel.Find("panelInicio", "btnInicioPersonalizar_06_Barba_Click/iconeVazio").GetComponent<UISprite>().enabled= false;
		}
		//calçado
		panel.Find("panelInicio", "btnInicioPersonalizar_09_Calcado_Click/icone2").GetComponent<UISprite>().spriteName= "calcado_"+ fac_valorDaChave("corpo/calcado");
		//calça
		panel.Find("panelInicio", "btnInicioPersonalizar_08_Calca_Click/icone2").GetComponent<UISprite>().spriteName= "calca_"+ fac_valorDaChave("corpo/calca");
		//camisa
		panel.Find("panelInicio", "btnInicioPersonalizar_07_Camisa_Click/icone2").GetComponent<UISprite>().spriteName= "camisa_"+ fac_valorDaChave("corpo/camisa");
		barbaTemp= fac_valorDaChave("corpo/camisa2");
		icone2= panel.Find("panelInicio", "btnInicioPersonalizar_07b_Camisa2_Click/icone2").transform;
		// The second shirt uses the same empty-state layout, with camisa2_0010 as the placeholder
		// sprite.
		if(barbaTemp=="0000"){
			icone2.transform.localScale= new Vector3(0.8f, 0.8f, 1);
			icone2.transform.localPosition= new Vector3(-10, 10, -10);
			icone2.GetComponent<UISprite>().spriteName= "camisa2_0010";
			panel.Find("panelInicio", "btnInicioPersonalizar_07b_Camisa2_Click/iconeVazio").GetComponent<UISprite>().enabled= true;
		} else
		{
			icone2.transform.localScale= new Vector3(1, 1, 1);
			icone2.transform.localPosition= new Vector3(0, 0, -10);
			icone2.GetComponent<UISprite>().spriteName= "camisa2_"+ barbaTemp;
			panel.Find("panelInicio", "btnInicioPersonalizar_07b_Camisa2_Click/iconeVazio").GetComponent<UISprite>().enabled= false;
		}
	}
	#endregion Mobile
}
