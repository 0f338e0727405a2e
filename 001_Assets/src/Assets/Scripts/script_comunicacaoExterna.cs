/*
 * Acts as a static bridge between the game and native or plugin code. Static events let native
 * handlers react to ad display, video ads, text-to-speech, music playback, the web view and photo
 * requests. The static methods are called from outside and forward results to scene objects
 * located by name. Profile photos come from the camera, the album or a JPG under
 * persistentDataPath named after the user id. They are converted into a texture and stored on
 * Usuario, which updates the profile panels. OnReceivedMessage parses messages from the web view
 * and dispatches them to the game show manager.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;
using System.IO;

public class script_comunicacaoExterna : MonoBehaviour {
	/// <summary>
	/// Holds the last URL passed to conectarServidorNode.
	/// </summary>
	public static string servidorNode;

	public delegate void DefinirVolume(int volume);

	public delegate void AbrirUrl(string url);
	public delegate void ExecutarJs(string codigoJs);

	public delegate void	delegateSalvarFotoPerfil(string usuarioId);
	public delegate void 	delegateSolicitarFotoPerfil(string usuarioId);
	public delegate void	exibicaoInterstitialAd(string provedor);
	public delegate void	carregamentoInterstitialAd(string provedor, string masculino, string idade);
	public delegate void	requisitarTextoParaAudio(string texto);
	public delegate void	requisitarUrlVideoAd(string url);
	
	public static event exibicaoInterstitialAd		InterstitialAdExibir;
	public static event carregamentoInterstitialAd	InterstitialAdCarregar;
	public static event requisitarUrlVideoAd			VideoAdRequisitado;
	public static event requisitarTextoParaAudio					TTS_requisitado;
	
	public static event System.Action							mpPlay;
	public static event System.Action							mpStop;
	public static event DefinirVolume							mpDefinirVolume;
	
	public static event AbrirUrl								wbAbrirUrl;
	public static event ExecutarJs							wbExecutarJs;
	public static event System.Action							fecharNavegador;

	public static event System.Action							solicitarCameraCaptureTask;
	public static event System.Action							solicitarPhotoChooserTask;
	public static event delegateSolicitarFotoPerfil			solicitarFotoPerfil;
	public static event delegateSalvarFotoPerfil				salvarFotoPerfil;
	

	/// <summary>
	/// Usuario.imagem must be a Texture2D, because the as-cast gives null otherwise. The JPG is
	/// written to persistentDataPath/&lt;user id&gt;.jpg, the same path that invocarFotoPerfil
	/// reads.
	/// </summary>
	public static void invocarSalvarFotoPerfil() {		
		Texture2D texture = Usuario.imagem as Texture2D;
		byte[] bytes = texture.EncodeToJPG();
		File.WriteAllBytes(Application.persistentDataPath + "/" + Usuario.id + ".jpg", bytes );
	}
	
	/// <summary>
	/// With no saved file, the avatar falls back to style "1". Otherwise the stored bytes are
	/// loaded. The 256x256 size is only the initial texture size, because Texture2D.LoadImage
	/// resizes the texture to the image's own dimensions.
	/// </summary>
	public static void invocarFotoPerfil() {
		if (File.Exists(Application.persistentDataPath + "/" + Usuario.id + ".jpg") == false) {
			informarFotoPerfilNaoEncontrada();
		} else {
			byte[] bytes = File.ReadAllBytes(Application.persistentDataPath + "/" + Usuario.id + ".jpg");
			receberFotoPerfilSalva(256,256, bytes);
		}
	}
	
	public static void receberFotoPerfilSalva(int width, int height, byte[] arrayBytes) {
		photoChooserTaskOuCameraCaptureTask_retorno(width, height, arrayBytes);
		// Asks the menuUsuario object to refresh the displayed user, using a message sent by
		// method name.
		GameObject.Find("menuUsuario").SendMessage("apresentarUsuarioContexto");
	}
	
	
	public static void informarFotoPerfilNaoEncontrada() {
		Usuario.imagemEstiloId = "1";
		// Style "1" is the fallback used when there is no saved photo; receberImagemUsuario sets
		// style "3" for a custom photo.
		GameObject.Find("menuUsuario").SendMessage("apresentarUsuarioContexto");
	}

	public static void invocarCameraCaptureTask() {

		// Set rect of popover.
		// This method enables popover point to appear at last touch position.
		NPBinding.UI.SetPopoverPointAtLastTouchPosition();
		
		// Pick image
		NPBinding.MediaLibrary.PickImage(VoxelBusters.NativePlugins.eImageSource.CAMERA, 2f, (_reason, _image) => {
			
			if (_reason == VoxelBusters.NativePlugins.ePickImageFinishReason.SELECTED)
			{
				byte[] imageBytes = _image.EncodeToJPG();
				// Object.Destroy only takes effect at the end of the frame, so _image.width and
				// _image.height are still readable on the next line.
				Object.Destroy(_image);
				photoChooserTaskOuCameraCaptureTask_retorno(_image.width, _image.height, imageBytes);
			}
			else
			{
				// When the pick is cancelled or fails, the profile icon is shown again and the
				// waiting spinner is hidden, matching what the normal path does afterwards.
				panel.Find("panelPerfilFoto", "icone").GetComponent<UITexture>().enabled = true;
				panel.Find("panelPerfilFoto", "iconeAguarde").GetComponent<UISprite>().enabled = false;
			}
		});
	}

	public static void invocarPhotoChooserTask() {

		NPBinding.MediaLibrary.PickImage(VoxelBusters.NativePlugins.eImageSource.ALBUM, 2f, (_reason, _image) => {
			print ("RETORNO NPBinding!!!!");
			if (_reason == VoxelBusters.NativePlugins.ePickImageFinishReason.SELECTED)
			{
				byte[] imageBytes = _image.EncodeToJPG();
				Object.Destroy(_image);
				photoChooserTaskOuCameraCaptureTask_retorno(_image.width, _image.height, imageBytes);
			}
			else
			{
				panel.Find("panelPerfilFoto", "icone").GetComponent<UITexture>().enabled = true;
				panel.Find("panelPerfilFoto", "iconeAguarde").GetComponent<UISprite>().enabled = false;
			}
		});
	}
	
	/// <summary>
	/// Builds a texture from the encoded bytes, passes it through fug.retornarImagemQuadrada and
	/// shrinks it when needed, then hands it to receberImagemUsuario. Any exception is only
	/// printed, so the icon and spinner reset below runs on success and on failure.
	/// </summary>
	public static void photoChooserTaskOuCameraCaptureTask_retorno(int width, int height,  byte[] arrayBytes) {
		try {
			Texture2D tt = new Texture2D(width, height);
			tt.LoadImage(arrayBytes);
			tt = fug.retornarImagemQuadrada(tt);
			print("texture width=" + tt.width + " - texture height=" + tt.height);
			// Only images wider than 256 are rescaled, and always to 256x256. A 1024-wide result
			// becomes 256x256, while a 200-wide one keeps its size.
			if (tt.width > 256) {
				TextureScale.Bilinear(tt,256,256);
			}
			print("texture width=" + tt.width + " - texture height=" + tt.height);
			receberImagemUsuario(tt, arrayBytes);
		} catch (System.Exception ex) {
			print(ex.Message);
		}
		panel.Find("panelPerfilFoto", "icone").GetComponent<UITexture>().enabled = true;
		panel.Find("panelPerfilFoto", "iconeAguarde").GetComponent<UISprite>().enabled = false;
	}
	
	/// <summary>
	/// Stores the new photo on Usuario and shows it on the profile panels. Setting
	/// fotoEnviadaServidor to 0 in PlayerPrefs records that this photo has not been sent to the
	/// server.
	/// </summary>
	public static void receberImagemUsuario(Texture2D texture, byte[] imagemBytes) {
		print("receberImagemUsuario()");
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		PlayerPrefs.SetInt("fotoEnviadaServidor", 0);
		Usuario.imagem = null;
		Usuario.imagemBytes = null;
		Usuario.imagem = texture;
		Usuario.imagemBytes = imagemBytes;

		if (panel.retornarPanel("panelPerfilLoginEmailNovo") != null) {
			panel.Find("panelPerfilLoginEmailNovo", "iconePerfilLoginEmailNovoClick").GetComponent<UITexture>().mainTexture = texture;
		}
		
		panel.Find("panelPerfilFoto", "icone").GetComponent<UITexture>().mainTexture = texture;
		if (panel.Find("panelPerfilFoto", "lblSubTituloFoto")) {
			panel.Find("panelPerfilFoto", "lblSubTituloFoto").GetComponent<UILabel>().enabled = false;
		}
		// Style "3" marks a custom photo. It is saved locally only when the user has an id and
		// panelPerfilFoto is visible; otherwise it lives only in memory.
		Usuario.imagemEstiloId = "3";
		print("Usuario.imagemEstiloId = 3;");
		if (Usuario.id != string.Empty && panel.visivel("panelPerfilFoto")) {
			Usuario.atualizarLocal();
			if (panel.Find("panelPerfilFoto", "btnPanelPerfilFotoVoltarClick")) {
				panel.Find("panelPerfilFoto", "btnPanelPerfilFotoVoltarClick").GetComponent<script_text>().texto = "atualizar";
			}
			print("CONFIGURAÇÃO imagemEstiloId=3 FOI SALVA!;");
		} else {
			print("CONFIGURAÇÃO imagemEstiloId=3 **NÃO** FOI SALVA!;");
		}
	}
	
	public static void invocarInterstitialAdExibir(string provedor) {

	}
	
	public static void invocarInterstitialAdCarregar(string provedor) {

	}
	
	// metodos que comunicam que a propaganda esta pronta ou comunicam o encerramento
	// são executados pelas classes nativas, no plugin!
	public static void InterstitialAd_Loaded(string provedor) {
		// Forwards to the ad manager found by name, so a GameObject named _gerenciadorPropaganda
		// must exist in the scene.
		GameObject.Find("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda>().InterstitialAd_Loaded(provedor);
	}
	
	public static void InterstitialAd_Closed(string provedor) {
		GameObject.Find("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda>().InterstitialAd_Closed(provedor);
	}
	
	public static void InterstitialAd_Failed(string provedor) {
		GameObject.Find("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda>().InterstitialAd_Failed(provedor);
	}	

	public static void adicionarTeclaVoltaVaziaNaFila() {
		// Passes the transform of the btnVazioClick object to script_tecla.adicionarVolta.
		script_tecla.adicionarVolta(GameObject.Find("btnVazioClick").transform);
	}

	public static void requisitarVideoAd(string url) {
		// The event is raised without a null check, so a handler must already be subscribed or the
		// call throws NullReferenceException. The same holds for TTS_requisitar,
		// conectarServidorNode, conectarColab, enviarJs and the sair message.
		VideoAdRequisitado(url);
	}	
	
	public static void videoAdCancelado() {
		panel.fechar("panelAguarde", 1);
		panel.fechar("panelBgPadrao", 4);
		// Fades the soundtrack back to its stored original volume over 2 seconds. ignoretimescale
		// keeps the fade running even when Time.timeScale is 0.
		iTween.AudioTo(GameObject.Find("trilhaSonora"), iTween.Hash("volume", GameObject.Find("trilhaSonora").GetComponent<script_volumeOriginal>().volume, "ignoretimescale", true, "time", 2));
	}
	
	public static void videoAdRetorno() {
		GameObject.Find("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda>().videoAdRetorno();
	}
	
	public static void TTS_requisitar(string texto) {
		TTS_requisitado(texto);
	}

	public static void conectarServidorNode(string url) {
		servidorNode = url;
		wbAbrirUrl(url);
	}
	
	public static void conectarColab(string url) {
		wbAbrirUrl(url);
	}	
	
	public static void enviarJs(string codigo) {
		wbExecutarJs(codigo);
	}
	 
	public static void wbNavegacaoConcluida() {

	}

	/// <summary>
	/// An instance method, so the message can be delivered to this component on its GameObject; it
	/// then delegates to the static handler.
	/// </summary>
	public void OnReceivedMessage_browser(string msg) {
		OnReceivedMessage(msg);
	}
	public static void OnReceivedMessage(string msg) {
		script_gerenciadorGameShow gerenciadorGameShow = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>();
		modoJogo modo = gerenciadorGameShow.modo;
		
		Debug.Log("OnReceivedMessage:" + msg);
		string parametros = string.Empty;
		// Takes the text after the first "&parametro=" marker. Any "^" is stripped first, so the
		// marker's replacement "^" is the only split point. For example,
		// "...adversarioOnlineTentativa&parametro=3|1.5" gives "3|1.5".
		if (msg.Contains("&parametro=")) {
			parametros = msg.Replace("^", string.Empty).Replace("&parametro=", "^").Split('^')[1];
		}
		
		
		// Substring tests run top to bottom and the first match wins, so a message containing
		// several keys is handled only by the earliest branch.
		if (msg.Contains("jogadorEncontrado")) {
			if (modo == modoJogo.campeonatoOnline) {
				panel.Find("panelProcurandoParticipantesCampeonato", "tituloEstabelecendoConexao").GetComponent<UILabel>().enabled = false;
				panel.Find("panelProcurandoParticipantesCampeonato", "tituloProcurandoParticipantes").GetComponent<UILabel>().enabled = true;
			} 
			else if (modo == modoJogo.partidaDesafioOnline) {
				panel.Find("panelPartidaDesafioModo", "lblStatus").GetComponent<UILabel>().text = GameObject.Find("txtCarregandoQuestoes").GetComponent<script_text>().texto;
			}

			
			// The message must contain "?". jogadorNumero is read from the query part with "=" and
			// "&" as separators and must parse as an integer, or int.Parse throws.
			msg  = msg.Split('?')[1];
			string jogadorNumero			= fug.valorChave(msg, "jogadorNumero", "=", "&");
			string informacoesUsuario		= fug.valorChave(msg, "informacoesUsuario", "=", "&");
			
			gerenciadorGameShow.nodeAdversarioEncontrado(int.Parse(jogadorNumero), informacoesUsuario);
		
		} else if (msg.Contains("jogador1ConfigurouQuestoes")) {
			gerenciadorGameShow.jogador1ConfigurouQuestoes_processar(parametros);	
		} else if (msg.Contains("jogador2ConfigurouQuestoesEquivalentes")) {
			gerenciadorGameShow.iniciarPartidaConfiguracao_void();
		} else if (msg.Contains("comunicarFlagTelaSincronizada")) {
			gerenciadorGameShow.partidaOnlineSincronizarTelaRemota();
		} else if (msg.Contains("adversarioOnlineTentativa")) {
			// Parameters are "attempt|seconds": "3|1.5" gives tentativa 3 and secundos 1.5. The
			// invariant culture keeps "." as the decimal point whatever the device locale.
			int tentativa = int.Parse(parametros.Split('|')[0]);
			float secundos = float.Parse(parametros.Split('|')[1], System.Globalization.CultureInfo.InvariantCulture);
			
			gerenciadorGameShow.processarRespostaAdversarioOnline(tentativa, secundos);
		} else if (msg.Contains("adversarioOnlineCarta")) {
		} else if (msg.Contains("DISCONNESSO")) {
			gerenciadorGameShow.jogadorConectado = false;
		} else if (msg.Contains("=CONNECTED")) {
			if (modo == modoJogo.campeonatoOnline) {
				panel.Find("panelProcurandoParticipantesCampeonato", "tituloEstabelecendoConexao").GetComponent<UILabel>().enabled = false;
				panel.Find("panelProcurandoParticipantesCampeonato", "tituloProcurandoParticipantes").GetComponent<UILabel>().enabled = true;
			} else if (gerenciadorGameShow.modo == modoJogo.partidaDesafioOnline) {
				string nome = panel.Find("panelPartidaDesafioModo", "lblNome").GetComponent<UILabel>().text;
				// The status label takes the waiting text with "{n}" replaced by the name shown in
				// lblNome.
				string s = GameObject.Find("txtAguardandoAmigo").GetComponent<script_text>().texto.Replace("{n}", nome);
				panel.Find("panelPartidaDesafioModo", "lblStatus").GetComponent<UILabel>().text = s;
			}
			gerenciadorGameShow.jogadorConectado = true;
		} else if (msg.Contains("=chat_")) {
			// Existing "§" characters are removed and "____" becomes the separator, so
			// "7____ab____X1!" splits into id "7", codigo "ab" and encrypted text "X1!". Any "!"
			// is turned back into "=" before Seguranca.Decrypt.
			parametros = parametros.Replace("§", string.Empty).Replace("____", "§");
			string id = parametros.Split('§')[0];
			string codigo = parametros.Split('§')[1];
			string mensagem = Seguranca.Decrypt(parametros.Split('§')[2].Replace("!", "="));
			gerenciadorGameShow.receberMensagemChat(id, codigo, mensagem);
		} else if (msg.Contains("sair")) {
			// Closes the web view and restores the scene camera, the main menu and the soundtrack
			// volume. It then unloads unused assets and forces a garbage collection to free
			// memory.
			fecharNavegador();
			gerenciadorGameShow.camera1_cenario.gameObject.SetActive(true);
			panel.abrir("panelMenuInicial2",1);
			panel.fechar("panelAguarde", 1);
			panel.fechar("panelBgPadrao", 4);
			iTween.AudioTo(GameObject.Find("trilhaSonora").gameObject, iTween.Hash("volume", GameObject.Find("trilhaSonora").GetComponent<script_volumeOriginal>().volume, "ignoretimescale", true, "time", 2));
			
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}
	
	/// <summary>
	/// Frees unused assets and collects garbage. It also sets the low-performance flag on Usuario
	/// so the rest of the game can read it.
	/// </summary>
	public void receivedMemoryWarning() {
		print("****** UNITY: receivedMemoryWarning !!!!!!!");
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
		Usuario._hardwareBaixaPerformance = true;
	}
}
