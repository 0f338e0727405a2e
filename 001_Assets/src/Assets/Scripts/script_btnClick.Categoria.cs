/*
 * Opens the category-selection screen as a coroutine. It first reshapes the main menu and
 * out-of-energy panels for the selected application variant: it removes the category-change or
 * shop buttons and widens whichever one is left. It then opens either a wait panel or the category
 * panel, starts the music, resets the category buttons and waits for the presenter model. When
 * internet is available, it posts the encrypted user record, merges the returned XML into
 * Usuario.xdoc, saves it, and refreshes energy, profile image and notification badges from it.
 * Last, it may request a channel revalidation, preloads interstitial ads, sets up the info balloon
 * and hands off to btnInicioCategoria(1) or abrirPanelCategoria_continuacao.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text;
using System.Security.Cryptography;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

public partial class script_btnClick : MonoBehaviour {
	/// <summary>
	/// Must be run with StartCoroutine. When abrirBgPadrao is true, the default background panel is
	/// opened before anything else. If the presenter object never appears, the coroutine ends
	/// early, and everything after that wait is skipped: the server sync, the ad preloading and the
	/// final handoff.
	/// </summary>
	public IEnumerator abrirPanelCategoria(bool abrirBgPadrao){
		print("Usuario ID:" + Usuario.id);
		if (abrirBgPadrao) {
			panel.abrir("panelBgPadrao", 4);
		}

		// categoriaUnica marks the two variants tested here. They skip the category chooser: they
		// open panelAguarde instead of panelInicioCategoria, get no jazz music, and at the end go
		// straight to btnInicioCategoria(1).
		bool categoriaUnica = false;
		if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS || Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_PAGO) {
			categoriaUnica = true;
		}
		// destruirBotaoLoja marks the two variants tested here, whose shop buttons are removed
		// from the main menu and from the out-of-energy panel.
		bool destruirBotaoLoja = false;
		if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_PAGO || Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_PAGO) {
			destruirBotaoLoja = true;
		}
		// The presence of the click target guards this block, so once these objects have been
		// destroyed, a later call finds nothing and does not try to destroy them again.
		if ((categoriaUnica) && (panel.Find("panelMenuInicial2", "btnInicioAlterarCategoriaClick"))) {
			Destroy (panel.Find("panelMenuInicial2", "db_btnAlterarCategoria").gameObject);
			Destroy (panel.Find("panelMenuInicial2", "btnInicioAlterarCategoriaClick").gameObject);
		}
		if (destruirBotaoLoja) {
			if (panel.Find("panelMenuInicial2", "db_btnLojaMenu")) {
				Destroy (panel.Find("panelMenuInicial2", "db_btnLojaMenu").gameObject);
				Destroy (panel.Find("panelMenuInicial2", "db_btnLojaMenuClick").gameObject);
			}
			// This runs only while the shop button of the out-of-energy panel still exists. The
			// background shrinks to 560x535 and the shop button is removed. The four item
			// references and the wait button then get local x 0, which places them at their
			// parent's horizontal origin.
			if (panel.Find ("panelEnergiaEsgotada", "db_btnEnergiaEsgotada_LojaClick")) {
				panel.Find ("panelEnergiaEsgotada", "bg").GetComponent<UISprite> ().SetDimensions (560, 535);
				Destroy (panel.Find ("panelEnergiaEsgotada", "db_btnEnergiaEsgotada_LojaClick").gameObject);
				fug.v3 (panel.Find ("panelEnergiaEsgotada", "itemRef_anuncio").GetComponent<script_itemReferencia> ().item, fug.v3Prop.localPosition, fug.v3TipoValor.x, 0f);
				fug.v3 (panel.Find ("panelEnergiaEsgotada", "itemRef_classificar").GetComponent<script_itemReferencia> ().item, fug.v3Prop.localPosition, fug.v3TipoValor.x, 0f);
				fug.v3 (panel.Find ("panelEnergiaEsgotada", "itemRef_opGratis").GetComponent<script_itemReferencia> ().item, fug.v3Prop.localPosition, fug.v3TipoValor.x, 0f);
				fug.v3 (panel.Find ("panelEnergiaEsgotada", "itemRef_partidaAmigo").GetComponent<script_itemReferencia> ().item, fug.v3Prop.localPosition, fug.v3TipoValor.x, 0f);
				fug.v3 (panel.Find ("panelEnergiaEsgotada", "db_btnEnergiaEsgotada_Aguarde"), fug.v3Prop.localPosition, fug.v3TipoValor.x, 0f);
			}
		}


		// With both menu buttons removed, the border sprite is resized to 940x506 and moved to
		// local y 80.
		if ((categoriaUnica) && (destruirBotaoLoja)) {
			panel.Find ("panelMenuInicial2", "bgBorda").GetComponent<UISprite> ().SetDimensions (940, 506);
			panel.Find ("panelMenuInicial2", "bgBorda").transform.localPosition = new Vector3 (0, 80, 0);
		}
		// In each of these two branches exactly one of the two buttons survives. It is moved to x
		// 0 and its background widened to 454x48. The separate click object gets the same position
		// and collider size, so the touch area keeps matching the visible button.
		if (categoriaUnica && !(destruirBotaoLoja)) {
			Vector3 btnPos = panel.Find ("panelMenuInicial2", "db_btnLojaMenu").localPosition;
			btnPos.x = 0;
			panel.Find ("panelMenuInicial2", "db_btnLojaMenu").localPosition = btnPos;
			panel.Find ("panelMenuInicial2", "db_btnLojaMenuClick").localPosition = btnPos;
			panel.Find ("panelMenuInicial2", "db_btnLojaMenu/Background").GetComponent<UISprite> ().SetDimensions (454, 48);
			panel.Find ("panelMenuInicial2", "db_btnLojaMenuClick").GetComponent<BoxCollider> ().size = new Vector3 (454, 48, 0);
		} else if (!(categoriaUnica) && (destruirBotaoLoja)) {
			Vector3 btnPos = panel.Find ("panelMenuInicial2", "db_btnAlterarCategoria").localPosition;
			btnPos.x = 0;
			panel.Find ("panelMenuInicial2", "db_btnAlterarCategoria").localPosition = btnPos;
			panel.Find ("panelMenuInicial2", "btnInicioAlterarCategoriaClick").localPosition = btnPos;
			panel.Find ("panelMenuInicial2", "db_btnAlterarCategoria/Background").GetComponent<UISprite> ().SetDimensions (454, 48);
			panel.Find ("panelMenuInicial2", "btnInicioAlterarCategoriaClick").GetComponent<BoxCollider> ().size = new Vector3 (454, 48, 0);
		}


		// panelAguarde stays open until it is closed after the server and ad steps below.
		if (categoriaUnica) {
			panel.abrir ("panelAguarde",4);
		} else {
			panel.abrir ("panelInicioCategoria", 4);
		}

		// Music volume comes from the "VolumeMusica" preference, defaulting to 1 when it was never
		// saved.
		GameObject.Find ("trilhaSonora").GetComponent<script_volumeOriginal> ().volume = PlayerPrefs.GetFloat ("VolumeMusica", 1f);
		if (!categoriaUnica) {
			// If the soundtrack is playing, the game-show manager's musicaJazz coroutine takes
			// over. Otherwise the jazz source is started directly at the stored volume.
			if (GameObject.Find ("trilhaSonora").GetComponent<AudioSource> ().isPlaying) {
				StartCoroutine (GameObject.Find ("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow> ().musicaJazz ());
			} else {
				GameObject.Find ("musicaJazz").GetComponent<AudioSource> ().volume = PlayerPrefs.GetFloat ("VolumeMusica", 1f);
				GameObject.Find ("musicaJazz").GetComponent<AudioSource> ().Play ();
			}
		}

		// The category images load only while the first button has no texture, so normally this
		// happens once. Paths are "categoria/<id>_<language>"; for example, Cinema with language
		// "Portuguese" loads "categoria/6_Portuguese". The ids match the category ids used for the
		// badges further down. Resources.Load yields null for a missing asset, which leaves the
		// texture empty and makes the next call try again.
		if (panel.Find ("panelInicioCategoria", "btnInicioCategoria_01_Cinema/Texture").GetComponent<UITexture> ().mainTexture == null) {
			panel.Find ("panelInicioCategoria", "btnInicioCategoria_01_Cinema/Texture").GetComponent<UITexture> ().mainTexture = Resources.Load ("categoria/6_" + Usuario.idiomaUtilizado (), typeof(Texture2D)) as Texture2D;
			panel.Find ("panelInicioCategoria", "btnInicioCategoria_02_Esporte/Texture").GetComponent<UITexture> ().mainTexture = Resources.Load ("categoria/3_" + Usuario.idiomaUtilizado (), typeof(Texture2D)) as Texture2D;
			panel.Find ("panelInicioCategoria", "btnInicioCategoria_03_Games/Texture").GetComponent<UITexture> ().mainTexture = Resources.Load ("categoria/7_" + Usuario.idiomaUtilizado (), typeof(Texture2D)) as Texture2D;
			panel.Find ("panelInicioCategoria", "btnInicioCategoria_04_Mundo/Texture").GetComponent<UITexture> ().mainTexture = Resources.Load ("categoria/5_" + Usuario.idiomaUtilizado (), typeof(Texture2D)) as Texture2D;
			panel.Find ("panelInicioCategoria", "btnInicioCategoria_05_Ciencia/Texture").GetComponent<UITexture> ().mainTexture = Resources.Load ("categoria/4_" + Usuario.idiomaUtilizado (), typeof(Texture2D)) as Texture2D;
		}
		// containerBtnsCategoriaLength is the last child index, so the inclusive loop visits every
		// child from 0 to childCount-1.
		Transform containerBtnsCategoria = panel.Find ("panelInicioCategoria", "table");
		int containerBtnsCategoriaLength = containerBtnsCategoria.transform.childCount - 1;
		// This is the world x of the right-hand reference marker; each category button is placed
		// at it.
		float postXbtnCategoriaForaTela = GameObject.Find ("pontoRefCategoria_Direita").transform.position.x;
		for (int i1 = 0; i1 <= containerBtnsCategoriaLength; i1++) {
			float posY = containerBtnsCategoria ? containerBtnsCategoria.transform.GetChild (i1).localPosition.y : 0;

			// A child named "alturaOriginal" holds the button's stored y as text. float.Parse
			// throws if that text is not a number in the current culture. Restoring y and then
			// setting x to the marker makes every opening start the buttons from the same layout,
			// whatever position they were left in.
			if (containerBtnsCategoria.transform.GetChild (i1).Find ("alturaOriginal")) {
				posY = float.Parse ((containerBtnsCategoria.transform.GetChild (i1).Find ("alturaOriginal").GetComponent<script_text> ().texto));
			}
			Vector3 localpos = containerBtnsCategoria.transform.GetChild (i1).localPosition;
			localpos.y = posY;
			containerBtnsCategoria.transform.GetChild (i1).localPosition = localpos;
			// fug.v3 is called with the world position, the x component and the marker value,
			// after the local y was restored above.
			fug.v3 (containerBtnsCategoria.transform.GetChild (i1), fug.v3Prop.position, fug.v3TipoValor.x, postXbtnCategoriaForaTela);
		}
		// If the presenter is missing, this checks up to 10 times, waiting 1 second after each
		// miss, so the wait is at most about 10 seconds. Once the presenter is found, the
		// remaining iterations pass without waiting. If it is still absent, yield break ends the
		// coroutine here, and panelAguarde is left open.
		if (GameObject.Find ("containerApresentador/apresentador") == null) {
			for (int i = 1; i <= 10; i++) {
				if (GameObject.Find ("containerApresentador/apresentador") == null) {
					print ("containerApresentador/apresentador NULLLL");
					yield return new WaitForSeconds (1f);
				}
			}
			if (!GameObject.Find ("containerApresentador/apresentador")) {
				yield break;
			}
		}
		print ("containerApresentador/apresentador OK");
		// The presenter is moved to the off-screen selection marker, turned to 90 degrees around
		// Y, given the "cameraCustomPlayer" layer, and the custom-player light is switched on.
		GameObject.Find ("containerApresentador/apresentador").transform.position = GameObject.Find ("posApresentadorSelecaoCategoria_foraTela").transform.position;
		GameObject.Find ("containerApresentador/apresentador").transform.eulerAngles = new Vector3 (0, 90, 0);
		fug.aplicarLayer (GameObject.Find ("containerApresentador/apresentador").transform, "cameraCustomPlayer");
		// After the light, every notification badge on the profile button, the friend-request
		// button and the five category buttons is hidden. The server response below re-enables
		// only those with a positive count, so no old count stays on screen when the request fails
		// or is skipped.
		GameObject.Find ("luz_customPlayer").GetComponent<Light> ().enabled = true;

		(panel.Find ("panelMenuInicial2", "db_btnPerfilClick/bgNotificacao").GetComponent<UISprite> ()).enabled = false;
		(panel.Find ("panelMenuInicial2", "db_btnPerfilClick/lblNotificacao").GetComponent<UILabel> ()).text = string.Empty;
		(panel.Find ("panelMenuInicial2", "db_btnPerfilClick/bgNotificacao").GetComponent<UISprite> ()).enabled = false;
		(panel.Find ("panelMenuInicial2", "db_btnPerfilClick/lblNotificacao").GetComponent<UILabel> ()).text = string.Empty;

		(panel.Find ("panelPerfil", "btnpanelPerfil_Menu_01b_btnpanelPerfilPedidosAmizadeClick/bgNotificacao").GetComponent<UISprite> ()).enabled = false;
		(panel.Find ("panelPerfil", "btnpanelPerfil_Menu_01b_btnpanelPerfilPedidosAmizadeClick/lblNotificacao").GetComponent<UILabel> ()).enabled = false;

		(panel.Find ("panelInicioCategoria", "btnInicioCategoria_01_Cinema/bgNotificacao").GetComponent<UISprite> ()).enabled = false;
		(panel.Find ("panelInicioCategoria", "btnInicioCategoria_01_Cinema/lblNotificacao").GetComponent<UILabel> ()).enabled = false;
		(panel.Find ("panelInicioCategoria", "btnInicioCategoria_02_Esporte/bgNotificacao").GetComponent<UISprite> ()).enabled = false;
		(panel.Find ("panelInicioCategoria", "btnInicioCategoria_02_Esporte/lblNotificacao").GetComponent<UILabel> ()).enabled = false;
		(panel.Find ("panelInicioCategoria", "btnInicioCategoria_03_Games/bgNotificacao").GetComponent<UISprite> ()).enabled = false;
		(panel.Find ("panelInicioCategoria", "btnInicioCategoria_03_Games/lblNotificacao").GetComponent<UILabel> ()).enabled = false;
		(panel.Find ("panelInicioCategoria", "btnInicioCategoria_04_Mundo/bgNotificacao").GetComponent<UISprite> ()).enabled = false;
		(panel.Find ("panelInicioCategoria", "btnInicioCategoria_04_Mundo/lblNotificacao").GetComponent<UILabel> ()).enabled = false;
		(panel.Find ("panelInicioCategoria", "btnInicioCategoria_05_Ciencia/bgNotificacao").GetComponent<UISprite> ()).enabled = false;
		(panel.Find ("panelInicioCategoria", "btnInicioCategoria_05_Ciencia/lblNotificacao").GetComponent<UILabel> ()).enabled = false;

		bool condicaoEnvio = false;
		if (Usuario.ultimoEnvioRemoto == 0 || Time.time - Usuario.ultimoEnvioRemoto > 60) {
			condicaoEnvio = true;
			Usuario.ultimoEnvioRemoto = Time.time;
		}
		condicaoEnvio = true;
		// Everything from here to the badge updates runs only when internet is available. Without
		// a connection, Usuario.xdoc stays as it was, and the code after this block still reads
		// its acessoIlimitado section.
		if (Conectividade.internetDisponivel () && condicaoEnvio) {
			XDocument xdoc = Usuario.xdoc;
			int plataformaId = 0;
			plataformaId = 1;



			// Aspect ratio width/height. For example, 1920x1080 gives 1.78, which is above 1.4, so
			// the title and footer move to local x -250. A 1024x768 screen gives 1.33 and keeps
			// its position.
			float divisao = (float)Screen.width / (float)Screen.height;
			print (divisao);
			if (divisao > 1.4f) {
				panel.Find ("panelInicioCategoria", "titulo_e_rodape").localPosition = new Vector3 (-250, 0, 0);
			}


			(panel.Find ("panelInicioCategoria", "lblTitulo").GetComponent<UILabel> ()).enabled = true;
			(panel.Find ("panelInicioCategoria", "lblTitulo").GetComponent<UILabel> ()).text = GameObject.Find ("txtAguarde").GetComponent<script_text> ().texto;
			// While the request runs, the title shows the wait text and the info and balloon items
			// are hidden. They are shown again only in the variant and language checks near the
			// end.
			panel.Find ("panelInicioCategoria", "infoRef").GetComponent<script_itemReferencia> ().item.gameObject.SetActive (false);
			panel.Find ("panelInicioCategoria", "balaoRef").GetComponent<script_itemReferencia> ().item.gameObject.SetActive (false);


			string url = fug.retornarUrlComunicacaoExterna ();
			string timezone = string.Empty;

			// Only whole hours of the UTC offset are sent: TimeSpan.Hours drops minutes, so +05:30
			// becomes "5" and -03:00 becomes "-3".
			TimeSpan tsTimeZone = System.TimeZone.CurrentTimeZone.GetUtcOffset (System.DateTime.Now);
			int hours = tsTimeZone.Hours;
			timezone = hours.ToString ();
			print ("TIMEZONE:" + timezone);
			// Every query value except rnd passes through Seguranca.Encrypt. rnd is a fresh GUID,
			// which makes each request URL distinct.
			url = url + "db2.aspx?mtd=1&i=" + Seguranca.Encrypt (Usuario.idiomaUtilizado ()) + "&app=" + Seguranca.Encrypt (((int)Usuario.aplicativoSelecionado).ToString ()) + "&pi=" + Seguranca.Encrypt (plataformaId.ToString ()) + "&si=" + Seguranca.Encrypt (SystemInfo.operatingSystem) + "&tz=" + Seguranca.Encrypt (timezone) + "&rnd=" + System.Guid.NewGuid ().ToString () + "&di=" + Seguranca.Encrypt (SystemInfo.deviceModel);
			WWWForm form = new WWWForm ();
			Debug.Log (xdoc.Root.Element ("usuario").ToString ());
			// Field "d" carries the encrypted serialized "usuario" element and "s" the encoded
			// password. If the root has no "usuario" element, this throws.
			form.AddField ("d", Seguranca.Encrypt (xdoc.Root.Element ("usuario").ToString ()));
			form.AddField ("s", Seguranca.CodificarSenha (Usuario.senha));




			print (url);
			print ("d:" + Seguranca.Encrypt (xdoc.Root.Element ("usuario").ToString ()));

			if (plataformaId != 3) {
				form.AddField ("man", Seguranca.Encrypt (Usuario.manifestoVersao ()));
			}
			// Yielding cd.coroutine suspends this coroutine until the request finishes; cd.text
			// then holds the response body.
			CoroutineWithData cd = new CoroutineWithData (this, fug.w (url, form));

			yield return cd.coroutine;
			var retorno = cd.text;

			Debug.Log ("*** RETORNO: " + retorno);

			// This exibirYoutube is local to the connected block. For Portuguese, the title is
			// cleared. For any other language, the title gets lblCategoriaTitulo's text and the
			// YouTube button is destroyed once; the null check skips that on later calls.
			bool exibirYoutube = false;
			if (Usuario.idiomaUtilizado () == "Portuguese") {
				exibirYoutube = true;
			}
			if (exibirYoutube) {
				(panel.Find ("panelInicioCategoria", "lblTitulo").GetComponent<UILabel> ()).text = string.Empty;
			} else {
				(panel.Find ("panelInicioCategoria", "lblTitulo").GetComponent<UILabel> ()).text = GameObject.Find ("lblCategoriaTitulo").GetComponent<script_text> ().texto;
				if (panel.Find ("panelInicioCategoria", "btn_01_youtubeClick")!=null) {
					Destroy (panel.Find ("panelInicioCategoria", "btn_01_youtubeClick").gameObject);
				}
			}

			// A response is applied only if it contains ';'. The "xmlRetorno" value is taken from
			// it, split on ';'. XDocument.Parse throws on malformed XML, which ends the coroutine
			// at this point.
			if (retorno.Contains (";")) {
				print (fug.retornarValorSeparacao (retorno, "xmlRetorno", ";"));
				string xmlRetorno = fug.retornarValorSeparacao (retorno, "xmlRetorno", ";");
				XDocument xdoc2 = XDocument.Parse (xmlRetorno);


				// First merge step: each child of the returned "usuario" overwrites or creates the
				// same-named local child, and local children the server did not send are kept. For
				// example, a local email and nome merged with a returned email and
				// quantidadeEnergia gives the new email, the kept nome and an added
				// quantidadeEnergia.
				foreach (XElement childNode in xdoc2.Root.Element ("usuario").Elements()) {
					if (xdoc.Root.Element ("usuario").Element (childNode.Name) == null) {
						xdoc.Root.Element ("usuario").Add (new XElement (childNode.Name));
					}
					xdoc.Root.Element ("usuario").Element (childNode.Name).Value = childNode.Value;
				}
				Debug.Log (xdoc.ToString ());
				// Second step: for each returned top-level section other than "usuario", one local
				// section with that name is removed. This runs as a full pass before the adding
				// pass, so repeated sections in the response, such as several
				// quantidadeDesafioNaoDisputado entries, are all kept instead of removing each
				// other.
				foreach (XElement childNode in xdoc2.Root.Elements()) {
					if (childNode.Name != "usuario") {
						if (xdoc.Root.Element (childNode.Name) != null) {
							xdoc.Root.Element (childNode.Name).Remove ();
						}
					}
				}
				foreach (XElement childNode in xdoc2.Root.Elements()) {
					if (childNode.Name != "usuario") {
						xdoc.Root.Add (childNode);
					}
				}
				Debug.Log (xdoc.ToString ());

				// xdoc is the same object as Usuario.xdoc, so the merge already edited it in
				// place. Assigning it back and calling atualizarLocal persists the merged
				// document.
				Usuario.xdoc = xdoc;
				Usuario.atualizarLocal ();

				print ("a");
				string emailRetorno;
				// Reading these elements throws if the server omits "email", "quantidadeEnergia"
				// or "quantidadeMinutosProximaEnergia".
				emailRetorno = xdoc.Root.Element ("usuario").Element ("email").Value;
				// The stored email is replaced by the returned one only when the current
				// Usuario.email contains '@'.
				if (Usuario.email.Contains ("@")) {
					Usuario.email = emailRetorno;
				}
				print ("b");
				string quantidadeEnergia;
				quantidadeEnergia = xdoc.Root.Element ("usuario").Element ("quantidadeEnergia").Value;
				string quantidadeMinutosProximaEnergia;
				quantidadeMinutosProximaEnergia = xdoc.Root.Element ("usuario").Element ("quantidadeMinutosProximaEnergia").Value;
				print ("c");
				bool atualizarMostradorEnergia = true;
				// After a local energy refill, the count shown before the '/' on the energy label
				// is compared with the server's. A lower server value keeps the display: with
				// "3/4" on screen, a server value of 2 leaves it, while 4 updates it. int.Parse
				// throws if the label does not start with an integer.
				if (Usuario.recarregouEnergia) {
					int quantidadeEnergiasAtual = int.Parse (panel.Find ("panelPauseVolume", "tituloEnergia").GetComponent<UILabel> ().text.Split ("/" [0])[0]);
					if (int.Parse (quantidadeEnergia) < quantidadeEnergiasAtual) {
						atualizarMostradorEnergia = false;
					}
				}
				print ("d");
				if (atualizarMostradorEnergia) {
					// Energy is stored as "<n>/4". The timer is stored as "<minutes>:00", for
					// example "12" becomes "12:00", or as "05:59" when the server sends "0". The
					// preferences are always written, but the labels are updated only when
					// panelPauseVolume's energy label exists.
					PlayerPrefs.SetString ("tituloEnergia", quantidadeEnergia + "/4");
					if (quantidadeMinutosProximaEnergia == "0") {
						PlayerPrefs.SetString ("tituloTempoEnergia", "05:59");
					} else {
						PlayerPrefs.SetString ("tituloTempoEnergia", quantidadeMinutosProximaEnergia + ":00");
					}

					if (panel.Find ("panelPauseVolume", "tituloEnergia")) {
						(panel.Find ("panelPauseVolume", "tituloEnergia").GetComponent<UILabel> ()).text = PlayerPrefs.GetString ("tituloEnergia");
						(panel.Find ("panelPauseVolume", "tituloTempoEnergia").GetComponent<UILabel> ()).text = PlayerPrefs.GetString ("tituloTempoEnergia");
					}
				}

				print ("f");

				// For image style "3": an image in memory that is not yet saved gets saved
				// locally. With no image in memory but a saved one, it is restored instead, and
				// the apresentarUsuarioContexto message is not sent on this path.
				bool apresentarUsuarioContexto = true;
				if (Usuario.imagemEstiloId == "3") {
					if (Usuario.imagem != null && Usuario.imagemPerfilSalva == false) {
						GameObject.Find ("menuUsuario").SendMessage ("imagemPerfilLocalSalvar");
					} else if (Usuario.imagem == null && Usuario.imagemPerfilSalva) {
						apresentarUsuarioContexto = false;
						GameObject.Find ("menuUsuario").SendMessage ("imagemPerfilLocalRecuperar");
					}
				}
				print ("g");
				// The friends list is refreshed from the server only when the returned "slam" is
				// "1" and the user's origin id is "1".
				if (xdoc.Root.Element ("usuario").Element ("slam").Value == "1" && Usuario.usuarioOrigemId == "1") {
					GameObject.Find ("_btn").SendMessage ("atualizarListaAmigosServidor");
				}

				if (apresentarUsuarioContexto) {
					GameObject.Find ("menuUsuario").SendMessage ("apresentarUsuarioContexto");
				}

				print ("h");
				// The profile badge shows unread messages plus friend requests, capped as "+999".
				// The friend-request badge is capped as "+99". For example, 5 messages and 120
				// requests give "125" on the profile and "+99" on the requests button. A count of
				// 0 leaves the badges hidden from the reset above.
				int quantidadeMensagensNaoLidas;
				quantidadeMensagensNaoLidas = int.Parse (xdoc.Root.Element ("quantidadeMensagemNaoLida").Element ("quantidade").Value);
				int quantidadePedidosAmizade;
				quantidadePedidosAmizade = int.Parse (xdoc.Root.Element ("quantidadePedidoAmizade").Element ("quantidade").Value);
				int qnt = quantidadeMensagensNaoLidas + quantidadePedidosAmizade;
				if (qnt > 0) {
					(panel.Find ("panelMenuInicial2", "db_btnPerfilClick/bgNotificacao").GetComponent<UISprite> ()).enabled = true;
					if (qnt > 999) {
						(panel.Find ("panelMenuInicial2", "db_btnPerfilClick/lblNotificacao").GetComponent<UILabel> ()).text = "+999";
					} else {
						(panel.Find ("panelMenuInicial2", "db_btnPerfilClick/lblNotificacao").GetComponent<UILabel> ()).text = qnt.ToString ();
					}
					if (quantidadePedidosAmizade > 0) {

						(panel.Find ("panelPerfil", "btnpanelPerfil_Menu_01b_btnpanelPerfilPedidosAmizadeClick/bgNotificacao").GetComponent<UISprite> ()).enabled = true;
						(panel.Find ("panelPerfil", "btnpanelPerfil_Menu_01b_btnpanelPerfilPedidosAmizadeClick/lblNotificacao").GetComponent<UILabel> ()).enabled = true;

						if (quantidadePedidosAmizade > 99) {
							(panel.Find ("panelPerfil", "btnpanelPerfil_Menu_01b_btnpanelPerfilPedidosAmizadeClick/lblNotificacao").GetComponent<UILabel> ()).text = "+99";
						} else {
							(panel.Find ("panelPerfil", "btnpanelPerfil_Menu_01b_btnpanelPerfilPedidosAmizadeClick/lblNotificacao").GetComponent<UILabel> ()).text = quantidadePedidosAmizade.ToString ();
						}
					}
				}
				// Each top-level quantidadeDesafioNaoDisputado section carries a categoriaId and a
				// quantidade. Id 6 maps to Cinema, 3 to Esporte, 7 to Games, 5 to Mundo and 4 to
				// Ciencia. Other ids are ignored, and a zero quantity leaves that badge hidden. If
				// two sections share an id, the later positive one sets the text.
				foreach (XElement childNode in xdoc.Root.Elements ()) {
					if (childNode.Name == "quantidadeDesafioNaoDisputado") {
						int quantidade = int.Parse (childNode.Element ("quantidade").Value);

						if (childNode.Element ("categoriaId").Value == "6") {
							if (quantidade > 0) {
								(panel.Find ("panelInicioCategoria", "btnInicioCategoria_01_Cinema/bgNotificacao").GetComponent<UISprite> ()).enabled = true;
								(panel.Find ("panelInicioCategoria", "btnInicioCategoria_01_Cinema/lblNotificacao").GetComponent<UILabel> ()).enabled = true;
								if (quantidade > 99) {
									(panel.Find ("panelInicioCategoria", "btnInicioCategoria_01_Cinema/lblNotificacao").GetComponent<UILabel> ()).text = "+99";
								} else {
									(panel.Find ("panelInicioCategoria", "btnInicioCategoria_01_Cinema/lblNotificacao").GetComponent<UILabel> ()).text = quantidade.ToString ();
								}
							}
						}

						if (childNode.Element ("categoriaId").Value == "3") {
							if (quantidade > 0) {
								(panel.Find ("panelInicioCategoria", "btnInicioCategoria_02_Esporte/bgNotificacao").GetComponent<UISprite> ()).enabled = true;
								(panel.Find ("panelInicioCategoria", "btnInicioCategoria_02_Esporte/lblNotificacao").GetComponent<UILabel> ()).enabled = true;
								if (quantidade > 99) {
									(panel.Find ("panelInicioCategoria", "btnInicioCategoria_02_Esporte/lblNotificacao").GetComponent<UILabel> ()).text = "+99";
								} else {
									(panel.Find ("panelInicioCategoria", "btnInicioCategoria_02_Esporte/lblNotificacao").GetComponent<UILabel> ()).text = quantidade.ToString ();
								}
							}
						}

						if (childNode.Element ("categoriaId").Value == "7") {
							if (quantidade > 0) {
								(panel.Find ("panelInicioCategoria", "btnInicioCategoria_03_Games/bgNotificacao").GetComponent<UISprite> ()).enabled = true;
								(panel.Find ("panelInicioCategoria", "btnInicioCategoria_03_Games/lblNotificacao").GetComponent<UILabel> ()).enabled = true;
								if (quantidade > 99) {
									(panel.Find ("panelInicioCategoria", "btnInicioCategoria_03_Games/lblNotificacao").GetComponent<UILabel> ()).text = "+99";
								} else {
									(panel.Find ("panelInicioCategoria", "btnInicioCategoria_03_Games/lblNotificacao").GetComponent<UILabel> ()).text = quantidade.ToString ();
								}
							}
						}
						if (childNode.Element ("categoriaId").Value == "7") {
							if (quantidade > 0) {
								(panel.Find ("panelInicioCategoria", "btnInicioCategoria_03_Games/bgNotificacao").GetComponent<UISprite> ()).enabled = true;
								(panel.Find ("panelInicioCategoria", "btnInicioCategoria_03_Games/lblNotificacao").GetComponent<UILabel> ()).enabled = true;
								if (quantidade > 99) {
									(panel.Find ("panelInicioCategoria", "btnInicioCategoria_03_Games/lblNotificacao").GetComponent<UILabel> ()).text = "+99";
								} else {
									(panel.Find ("panelInicioCategoria", "btnInicioCategoria_03_Games/lblNotificacao").GetComponent<UILabel> ()).text = quantidade.ToString ();
								}
							}
						}

						if (childNode.Element ("categoriaId").Value == "5") {
							if (quantidade > 0) {
								(panel.Find ("panelInicioCategoria", "btnInicioCategoria_04_Mundo/bgNotificacao").GetComponent<UISprite> ()).enabled = true;
								(panel.Find ("panelInicioCategoria", "btnInicioCategoria_04_Mundo/lblNotificacao").GetComponent<UILabel> ()).enabled = true;
								if (quantidade > 99) {
									(panel.Find ("panelInicioCategoria", "btnInicioCategoria_04_Mundo/lblNotificacao").GetComponent<UILabel> ()).text = "+99";
								} else {
									(panel.Find ("panelInicioCategoria", "btnInicioCategoria_04_Mundo/lblNotificacao").GetComponent<UILabel> ()).text = quantidade.ToString ();
								}
							}
						}

						if (childNode.Element ("categoriaId").Value == "4") {
							if (quantidade > 0) {
								(panel.Find ("panelInicioCategoria", "btnInicioCategoria_05_Ciencia/bgNotificacao").GetComponent<UISprite> ()).enabled = true;
								(panel.Find ("panelInicioCategoria", "btnInicioCategoria_05_Ciencia/lblNotificacao").GetComponent<UILabel> ()).enabled = true;
								if (quantidade > 99) {
									(panel.Find ("panelInicioCategoria", "btnInicioCategoria_05_Ciencia/lblNotificacao").GetComponent<UILabel> ()).text = "+99";
								} else {
									(panel.Find ("panelInicioCategoria", "btnInicioCategoria_05_Ciencia/lblNotificacao").GetComponent<UILabel> ()).text = quantidade.ToString ();
								}
							}
						}
					}
				}
			}
		}
		// This runs with or without a connection and needs Usuario.xdoc to contain
		// acessoIlimitado/inscritoNoCanal_precisaRevalidar. appId is "1" or "2" for the two free
		// variants tested and empty otherwise. int.Parse(Usuario.id) throws if the id is not
		// numeric.
		if ((((Usuario.xdoc.Root.Element ("acessoIlimitado")).Element ("inscritoNoCanal_precisaRevalidar").Value) == "1")) {
			string url = fug.retornarUrlComunicacaoExterna ();
			int usuarioIdCod = fug.codificarId (int.Parse (Usuario.id));
			string idiomaSistema = Application.systemLanguage.ToString ();
			string appId = string.Empty;
			if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS) {
				appId = "1";
			} else if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_GRATIS) {
				appId = "2";
			}
			url = url + "db2.aspx?mtd=91&s=" + Seguranca.Encrypt (Usuario.id) + "&s2=" + Seguranca.Encrypt (usuarioIdCod.ToString ()) + "&g=" + Seguranca.Encrypt (Usuario.campoValor ("guidTemp")) + "&appId=" + Seguranca.Encrypt (appId) + "&i=" + Seguranca.Encrypt (idiomaSistema);
			CoroutineWithData cd = new CoroutineWithData (this, fug.w (url, null));
			print ("O pedido de revalidação de inscrição no canal foi enviado!");

		}
		print ("i");
		print (Usuario.xdoc);
		print (Usuario.xdoc.Root);
		print (Usuario.parametroPlataforma);
		print (Usuario.parametroPlataforma.Element ("sequenciaInterstitialAd"));

		// sequenciaInterstitialAd is a comma-separated provider list. Empty entries, as in
		// "p1,,p2" or after a trailing comma, are skipped. Only providers already keyed in
		// InterstitialCarrregado get invocarInterstitialAdCarregar.
		string[] provedores = Usuario.parametroPlataforma.Element ("sequenciaInterstitialAd").Value.Split (',');
		for (int iad = 0; iad <= provedores.Length - 1; iad++) {
			string provedor = provedores [iad];
			if (!provedor.Equals (string.Empty) && GameObject.Find ("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda> ().InterstitialCarrregado.ContainsKey (provedor)) {
				if (!GameObject.Find ("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda> ().InterstitialCarrregado [provedor]) {
					
				}
				GameObject.Find ("_gerenciadorPropaganda").GetComponent<script_gerenciadorPropaganda> ().invocarInterstitialAdCarregar (provedor);
			}
		}
		print ("j");

		// This closes the wait panel opened at the start for the single-category variants. It is
		// not reached if the presenter wait ended the coroutine.
		if (categoriaUnica) {
			panel.fechar ("panelAguarde",4);
		}

		// For the two variants tested, the info and balloon items are shown again when the
		// territory is "31" or the language is Portuguese. The balloon message itself needs all of
		// these: Portuguese, the promotion flag not "0", no unlimited access, and no channel
		// subscription. With territory "31" and another language, the items are visible but every
		// balloon sprite and label is disabled.
		if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_GRATIS || Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_PAGO) {
			bool exibirYoutube = false;
			if (Usuario.territorioId () == "31" || Usuario.idiomaUtilizado () == "Portuguese") {
				exibirYoutube = true;
			}
			if (exibirYoutube) {
				panel.Find ("panelInicioCategoria", "infoRef").GetComponent<script_itemReferencia> ().item.gameObject.SetActive (true);
				panel.Find ("panelInicioCategoria", "balaoRef").GetComponent<script_itemReferencia> ().item.gameObject.SetActive (true);
				print ("promocaoCanalYoutube_ativada:" + Usuario.parametroPlataforma.Element ("promocaoCanalYoutube_ativada").Value);
				bool exibirBalao = true;
				if (Usuario.idiomaUtilizado () != "Portuguese" || Usuario.parametroPlataforma.Element ("promocaoCanalYoutube_ativada").Value == "0" || Usuario.xdoc.Root.Element ("acessoIlimitado").Element ("acessoIlimitado").Value == "1" || Usuario.xdoc.Root.Element ("acessoIlimitado").Element ("inscritoNoCanal").Value == "1") {
					exibirBalao = false;
				}
				// Colours are reset to opaque white and black before TweenAlpha2.BeginDelay runs
				// on each balloon part, so every opening starts the tween from fully visible
				// parts.
				if (exibirBalao) {
					(panel.Find ("panelInicioCategoria", "balaoMsg/seta").GetComponent<UISprite> ()).color = Color.white;
					(panel.Find ("panelInicioCategoria", "balaoMsg/Label").GetComponent<UILabel> ()).color = Color.black;
					(panel.Find ("panelInicioCategoria", "balaoMsg/bg").GetComponent<UISprite> ()).color = Color.white;

					TweenAlpha2.BeginDelay (panel.Find ("panelInicioCategoria", "balaoMsg/seta").gameObject, 7f, 0, 2f);
					TweenAlpha2.BeginDelay (panel.Find ("panelInicioCategoria", "balaoMsg/Label").gameObject, 7f, 0, 2f);
					TweenAlpha2.BeginDelay (panel.Find ("panelInicioCategoria", "balaoMsg/bg").gameObject, 7f, 0, 2f);
				} else {
					panel.Find ("panelInicioCategoria", "balaoMsg/ciranda").GetComponent<UISprite> ().enabled = false;
					panel.Find ("panelInicioCategoria", "balaoMsg/seta").GetComponent<UISprite> ().enabled = false;
					panel.Find ("panelInicioCategoria", "balaoMsg/Label").GetComponent<UILabel> ().enabled = false;
					panel.Find ("panelInicioCategoria", "balaoMsg/bg").GetComponent<UISprite> ().enabled = false;
				}
			}
		}

		// The two variants tested go straight to btnInicioCategoria(1) without a category choice;
		// all others continue in abrirPanelCategoria_continuacao. Both start as new coroutines,
		// and this one ends after starting them.
		if (Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS || Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_PAGO) {
			StartCoroutine (btnInicioCategoria (1));
		} else {
			StartCoroutine (abrirPanelCategoria_continuacao ());
		}
	}

}
