/*
 * Builds a question-review screen and handles its buttons. configurarPanelAvaliarQuestoes reads
 * the current question number and an XML string from text components on the panel, then picks the
 * matching answer record and that question's texts. It rebuilds a table of rows: the question
 * header, an optional audio row, an optional image row and an alternatives row marking right and
 * wrong answers. The next and previous handlers change the stored number and rebuild the table;
 * the back handler closes the panel and clears the table. Audio and images load in coroutines that
 * keep running after the rows are built, and the shared state lives in script_text components
 * rather than fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;

public partial class script_btnClick : MonoBehaviour{

	/// <summary>
	/// Rebuilds the panel for the number stored in perguntaNumero. The XML root holds "respostas"
	/// elements, one per question, carrying both chosen alternatives and media data. It also holds
	/// "perguntas" elements with texts keyed by questaoId and itemNumero.
	/// </summary>
	void configurarPanelAvaliarQuestoes () {
		// Both participant icons are hidden here and shown again 0.25 s later by the coroutine
		// started on the next line.
		panel.Find ("panelAvaliarQuestoes", "itemRef_IconeUsuario").GetComponent<script_itemReferencia>().item.gameObject.SetActive (false);
		panel.Find ("panelAvaliarQuestoes", "itemRef_IconeAbrirPerfil").GetComponent<script_itemReferencia>().item.gameObject.SetActive (false);
		StartCoroutine (apresentarIconeParticipantes_avaliacaoPergunta (0.25f));
		string perguntaNumero = panel.Find ("panelAvaliarQuestoes", "perguntaNumero").GetComponent<script_text>().texto;
		// XDocument.Parse throws on empty or malformed text, so dadosXml must hold valid XML
		// before this runs.
		XDocument doc = XDocument.Parse (panel.Find ("panelAvaliarQuestoes", "dadosXml").GetComponent<script_text>().texto);
		Transform table = panel.Find ("panelAvaliarQuestoes", "panelQuestoes/table");
		Transform item_00_questao = panel.Find ("panelAvaliarQuestoes", "item_00_questao");

		//destruindo as questões prévias da instância
		item_00_questao.parent = panel.retornarPanel ("panelAvaliarQuestoes");
		fug.eliminarChildren (table);

		string questaoId = string.Empty;
		// Solo mode applies only when the text is exactly "1"; in that mode only
		// anfitriaoAlternativa is shown.
		bool solo = panel.Find ("panelAvaliarQuestoes", "solo").GetComponent<script_text>().texto == "1";
		Transform itemRef_audio = panel.Find ("panelAvaliarQuestoes", "itemRef_audio").GetComponent<script_itemReferencia>().item;
		Transform itemRef_imagem = panel.Find ("panelAvaliarQuestoes", "itemRef_imagem").GetComponent<script_itemReferencia>().item;
		Transform itemRef_alternativa = panel.Find ("panelAvaliarQuestoes", "itemRef_alternativa").GetComponent<script_itemReferencia>().item;
		string anfitriaoAlternativa = string.Empty;
		string convidadoAlternativa = string.Empty;
		string imagemInativa = string.Empty;
		string imagemTamanhoOriginal = string.Empty;
		string imagemTamanhoArquivoGuid = string.Empty;
		string imagemUrl = string.Empty;
		string imagemGuid = string.Empty;
		string audioGuid = string.Empty;
		int totalQuestoes = 0;

		// Every "respostas" element counts toward totalQuestoes, whether or not it matches. If
		// none matches, questaoId stays empty and the text lookups below find nothing; if several
		// match, the last one wins. A missing child element makes .Value throw.
		foreach (XElement el in doc.Root.Elements()) {
			if (el.Name == "respostas") {
				totalQuestoes++;
				if (el.Element ("perguntaNumero").Value == perguntaNumero) {
					questaoId = el.Element ("questaoId").Value;
					anfitriaoAlternativa = el.Element ("anfitriaoAlternativa").Value;
					convidadoAlternativa = el.Element ("convidadoAlternativa").Value;
					// The displayed questaoId is published on the panel so other code can read
					// which question is shown.
					panel.Find ("panelAvaliarQuestoes", "apresentando_questaoId").GetComponent<script_text>().texto = questaoId;
					imagemInativa = el.Element ("imagemInativa").Value;
					imagemTamanhoOriginal = el.Element ("imagemTamanhoOriginal").Value;
					imagemTamanhoArquivoGuid = el.Element ("imagemTamanhoArquivoGuid").Value;
					imagemUrl = el.Element ("imagemUrl").Value;
					imagemGuid = el.Element ("imagemGuid").Value;
					audioGuid = el.Element ("audioGuid").Value;
				}
			}
		}
		panel.Find ("panelAvaliarQuestoes", "totalPerguntas").GetComponent<script_text>().texto = totalQuestoes.ToString();

		string textoPergunta = string.Empty;
		string textoAlternativa1 = string.Empty;
		string textoAlternativa2 = string.Empty;
		string textoAlternativa3 = string.Empty;
		string textoAlternativa4 = string.Empty;
		// Texts are chosen by itemNumero: "0" is the question itself and "1" to "4" are
		// alternatives. Later branches treat an answer of "1" as correct, so alternative 1 is the
		// right one.
		foreach (XElement el in doc.Root.Elements()) {
			if (el.Name == "perguntas") {
				if ((el.Element ("questaoId").Value == questaoId) && (el.Element ("itemNumero").Value == "0")) {
					textoPergunta = el.Element ("texto").Value;
				} else if ((el.Element ("questaoId").Value == questaoId) && (el.Element ("itemNumero").Value == "1")) {
					textoAlternativa1 = el.Element ("texto").Value;
				} else if ((el.Element ("questaoId").Value == questaoId) && (el.Element ("itemNumero").Value == "2")) {
					textoAlternativa2 = el.Element ("texto").Value;
				} else if ((el.Element ("questaoId").Value == questaoId) && (el.Element ("itemNumero").Value == "3")) {
					textoAlternativa3 = el.Element ("texto").Value;
				} else if ((el.Element ("questaoId").Value == questaoId) && (el.Element ("itemNumero").Value == "4")) {
					textoAlternativa4 = el.Element ("texto").Value;
				}
			}
		}
		item_00_questao.Find ("lblPergunta").GetComponent <UILabel>().text = textoPergunta;
		// Index 0 is empty so that an answer value "n" maps straight to alternativas[n]; an answer
		// of "0" yields an empty label, and a value above 4 throws.
		string[] alternativas = {string.Empty, textoAlternativa1, textoAlternativa2, textoAlternativa3, textoAlternativa4};

		// The audio row exists only when audioGuid is non-empty. The guid is stored on its play
		// button, where carregarAudioPerguntaAvaliacao reads it.
		if (audioGuid != string.Empty) {
			Transform item = (Transform)Instantiate (itemRef_audio);
			item.name = "item_01_audio";
			item.parent = table;
			// Rows take the table's scale and start at the origin; the table lays them out once
			// repositionNow is set at the end.
			item.localScale = table.localScale;
			item.localPosition = new Vector3 (0f, 0f, 0f);
			item.gameObject.SetActive (true);
			item.Find ("btnPlayAudioQuestaoClick").GetComponent<script_text>().texto = audioGuid;
		}

		if (imagemUrl != string.Empty) {
			Transform item = (Transform)Instantiate (itemRef_imagem);
			item.name = "item_02_imagem";
			item.parent = table;
			item.localScale = table.localScale;
			item.localPosition = new Vector3 (0f, 0f, 0f);
			item.gameObject.SetActive (true);
			// int.Parse throws if either size field is empty or non-numeric, so a record with an
			// imagemUrl must carry both sizes. The image keeps loading after this method returns.
			StartCoroutine(carregarImagemAvaliacaoPergunta (item, imagemInativa, int.Parse (imagemTamanhoOriginal), int.Parse (imagemTamanhoArquivoGuid), imagemUrl, imagemGuid));
		}

		// The alternatives row is always added. Row A1 always shows alternative 1, while rows A2
		// and A3 show wrong choices. The bgP1 marks belong to anfitriaoAlternativa and the bgP2
		// marks to convidadoAlternativa. Every mark starts hidden and one branch below turns the
		// needed ones on.
		Transform item_03 = (Transform)Instantiate (itemRef_alternativa);
		item_03.name = "item_03_Alternativa";
		item_03.parent = table;
		item_03.localScale = table.localScale;
		item_03.localPosition = new Vector3 (0f, 0f, 0f);
		item_03.gameObject.SetActive (true);
		item_03.Find ("bgEspacoPara1").GetComponent<UISprite>().enabled = false;
		item_03.Find ("bgEspacoPara2").GetComponent<UISprite>().enabled = false;
		item_03.Find ("bgEspacoPara3").GetComponent<UISprite>().enabled = false;
		item_03.Find ("bgA1").GetComponent<UISprite>().enabled = true;
		item_03.Find ("bgA2").GetComponent<UISprite>().enabled = false;
		item_03.Find ("bgA3").GetComponent<UISprite>().enabled = false;
		item_03.Find ("lblA1").GetComponent<UILabel>().enabled = true;
		item_03.Find ("lblA2").GetComponent<UILabel>().enabled = false;
		item_03.Find ("lblA3").GetComponent<UILabel>().enabled = false;
		item_03.Find ("bgP1A1").GetComponent<UISprite>().enabled = false;
		item_03.Find ("bgP1A2").GetComponent<UISprite>().enabled = false;
		item_03.Find ("bgP1A3").GetComponent<UISprite>().enabled = false;
		item_03.Find ("bgP2A1").GetComponent<UISprite>().enabled = false;
		item_03.Find ("bgP2A2").GetComponent<UISprite>().enabled = false;
		item_03.Find ("bgP2A3").GetComponent<UISprite>().enabled = false;
		item_03.Find ("lblA1").GetComponent<UILabel>().text = textoAlternativa1;
		// Ends as "1", "2" or "3", the number of answer rows to show, and picks which bgEspacoPara
		// sprite is enabled. The branches below cover every combination of the two answers, so it
		// is always set before int.Parse reads it.
		string retorno = string.Empty;

		//solo
		if (solo && (anfitriaoAlternativa == "1")) {
			item_03.Find ("bgP1A1").GetComponent<UISprite>().spriteName = "icone_acerto";
			item_03.Find ("bgP1A1").GetComponent<UISprite>().enabled = true;
			retorno = "1";
		} else if (solo && (anfitriaoAlternativa != "1")) {
			item_03.Find ("bgP1A2").GetComponent<UISprite>().spriteName = "icone_erro";
			item_03.Find ("bgP1A2").GetComponent<UISprite>().enabled = true;
			item_03.Find ("lblA2").GetComponent<UILabel>().enabled = true;
			item_03.Find ("lblA2").GetComponent<UILabel>().text = alternativas[int.Parse (anfitriaoAlternativa)];
			retorno = "2";
		} else if (!solo && (anfitriaoAlternativa == "1") && (convidadoAlternativa == "1")) {
			item_03.Find ("bgP1A1").GetComponent<UISprite>().spriteName = "icone_acerto";
			item_03.Find ("bgP1A1").GetComponent<UISprite>().enabled = true;
			item_03.Find ("bgP2A1").GetComponent<UISprite>().spriteName = "icone_acerto";
			item_03.Find ("bgP2A1").GetComponent<UISprite>().enabled = true;
			retorno = "1";
		} else if (!solo && (anfitriaoAlternativa == "1") && (convidadoAlternativa == "0")) {
			item_03.Find ("bgP1A1").GetComponent<UISprite>().spriteName = "icone_acerto";
			item_03.Find ("bgP1A1").GetComponent<UISprite>().enabled = true;
			retorno = "1";
		} else if (!solo && (anfitriaoAlternativa == "1") && (convidadoAlternativa != "1")) {
			item_03.Find ("bgP1A1").GetComponent<UISprite>().spriteName = "icone_acerto";
			item_03.Find ("bgP1A1").GetComponent<UISprite>().enabled = true;
			item_03.Find ("bgP2A2").GetComponent<UISprite>().spriteName = "icone_erro";
			item_03.Find ("bgP2A2").GetComponent<UISprite>().enabled = true;
			item_03.Find ("lblA2").GetComponent<UILabel>().enabled = true;
			item_03.Find ("lblA2").GetComponent<UILabel>().text = alternativas[int.Parse (convidadoAlternativa)];
			retorno = "2";
		} else if (!solo && (anfitriaoAlternativa == "0") && (convidadoAlternativa == "1")) {
			item_03.Find ("bgP2A1").GetComponent<UISprite>().spriteName = "icone_acerto";
			item_03.Find ("bgP2A1").GetComponent<UISprite>().enabled = true;
			retorno = "1";
		} else if (!solo && (anfitriaoAlternativa != "1") && (convidadoAlternativa == "0")) {
			item_03.Find ("bgP1A2").GetComponent<UISprite>().spriteName = "icone_erro";
			item_03.Find ("bgP1A2").GetComponent<UISprite>().enabled = true;
			item_03.Find ("lblA2").GetComponent<UILabel>().enabled = true;
			item_03.Find ("lblA2").GetComponent<UILabel>().text = alternativas[int.Parse (anfitriaoAlternativa)];
			retorno = "2";
		} else if (!solo && (anfitriaoAlternativa != "1") && (convidadoAlternativa == "1")) {
			item_03.Find ("bgP1A2").GetComponent<UISprite>().spriteName = "icone_erro";
			item_03.Find ("bgP1A2").GetComponent<UISprite>().enabled = true;
			item_03.Find ("bgP2A1").GetComponent<UISprite>().spriteName = "icone_acerto";
			item_03.Find ("bgP2A1").GetComponent<UISprite>().enabled = true;
			item_03.Find ("lblA2").GetComponent<UILabel>().enabled = true;
			item_03.Find ("lblA2").GetComponent<UILabel>().text = alternativas[int.Parse (anfitriaoAlternativa)];
			retorno = "2";
		} else if (!solo && (anfitriaoAlternativa != "1") && (convidadoAlternativa != "1") && (anfitriaoAlternativa == convidadoAlternativa)) {
			item_03.Find ("bgP1A2").GetComponent<UISprite>().spriteName = "icone_erro";
			item_03.Find ("bgP1A2").GetComponent<UISprite>().enabled = true;
			item_03.Find ("bgP2A2").GetComponent<UISprite>().spriteName = "icone_erro";
			item_03.Find ("bgP2A2").GetComponent<UISprite>().enabled = true;
			item_03.Find ("lblA2").GetComponent<UILabel>().enabled = true;
			item_03.Find ("lblA2").GetComponent<UILabel>().text = alternativas[int.Parse (anfitriaoAlternativa)];
			retorno = "2";
		} else if (!solo && (anfitriaoAlternativa != "1") && (convidadoAlternativa != "1") && (anfitriaoAlternativa != convidadoAlternativa)) {
			item_03.Find ("bgP1A2").GetComponent<UISprite>().spriteName = "icone_erro";
			item_03.Find ("bgP1A2").GetComponent<UISprite>().enabled = true;
			item_03.Find ("bgP2A3").GetComponent<UISprite>().spriteName = "icone_erro";
			item_03.Find ("bgP2A3").GetComponent<UISprite>().enabled = true;
			item_03.Find ("lblA2").GetComponent<UILabel>().enabled = true;
			item_03.Find ("lblA2").GetComponent<UILabel>().text = alternativas[int.Parse (anfitriaoAlternativa)];
			item_03.Find ("lblA3").GetComponent<UILabel>().enabled = true;
			item_03.Find ("lblA3").GetComponent<UILabel>().text = alternativas[int.Parse (convidadoAlternativa)];
			retorno = "3";
		}
		// Row backgrounds and labels are switched on from the count, after the branch-specific
		// marks are set.
		if (int.Parse (retorno) >= 2) {
			item_03.Find ("lblA2").GetComponent<UILabel>().enabled = true;
			item_03.Find ("bgA2").GetComponent<UISprite>().enabled = true;
		}
		if (retorno == "3") {
			item_03.Find ("lblA3").GetComponent<UILabel>().enabled = true;
			item_03.Find ("bgA3").GetComponent<UISprite>().enabled = true;
		}
		// All three spacer sprites were disabled above, so exactly one is shown; retorno "2"
		// enables bgEspacoPara2.
		item_03.Find ("bgEspacoPara" + retorno).GetComponent<UISprite>().enabled = true;

		// Example: question 3 of 10 "respostas" elements appends " (3/10)" to the text of
		// txtAvaliarQuestoes.
		string tit = GameObject.Find ("txtAvaliarQuestoes").GetComponent<script_text>().texto + " (" + perguntaNumero + "/" + totalQuestoes.ToString() + ")";
		panel.Find ("panelAvaliarQuestoes", "lblTitulo").GetComponent<UILabel>().text = tit;
		// The header is reattached and repositionNow makes the table lay out the new rows.
		item_00_questao.parent = table;
		table.GetComponent<UITable>().repositionNow = true;
	}
	
	/// <summary>
	/// Reverses the hiding done in configurarPanelAvaliarQuestoes after delay seconds.
	/// </summary>
	IEnumerator apresentarIconeParticipantes_avaliacaoPergunta (float delay){
		yield return new WaitForSeconds(delay);
		panel.Find ("panelAvaliarQuestoes", "itemRef_IconeUsuario").GetComponent<script_itemReferencia>().item.gameObject.SetActive (true);
		panel.Find ("panelAvaliarQuestoes", "itemRef_IconeAbrirPerfil").GetComponent<script_itemReferencia>().item.gameObject.SetActive (true);
	}

	/// <summary>
	/// Toggles audio on the button this component sits on; a visible play sprite means idle. The
	/// first press with no clip starts a download, and later presses replay the clip already
	/// loaded. While question audio plays, musicaJazz is paused.
	/// </summary>
	void btnPlayAudioQuestaoClick(){
		UISprite play = transform.Find ("play").GetComponent<UISprite> ();
		UISprite stop = transform.Find ("stop").GetComponent<UISprite> ();
		if (play.enabled) {
			play.enabled = false;
			stop.enabled = true;
			if (transform.GetComponent<AudioSource> ().clip == null) {
				StartCoroutine (carregarAudioPerguntaAvaliacao (transform));
			} else {
				transform.GetComponent<AudioSource> ().Play ();
				GameObject.Find ("musicaJazz").GetComponent<AudioSource> ().Pause ();
			}
		} else {
			play.enabled = true;
			stop.enabled = false;
			transform.GetComponent<AudioSource> ().Stop ();
			// Ambient music resumes only if the panel records that it was playing.
			if (panel.Find ("panelAvaliarQuestoes", "musicaAmbienteEmExecucao").GetComponent<script_text>().texto == "1") {
				GameObject.Find ("musicaJazz").GetComponent<AudioSource> ().Play ();
			}
			// Hides the wait icon too, which covers a stop pressed while the download is still
			// running.
			transform.parent.Find ("iconeAguarde").GetComponent<script_rotacao>().enabled = false;
			transform.parent.Find ("iconeAguarde").GetComponent<UISprite> ().enabled = false;
		}
	}

	/// <summary>
	/// Downloads the clip from "intros/&lt;formato&gt;/&lt;guid&gt;.&lt;formato&gt;" through fug.w.
	/// For example, a formato of "x" and guid "g" give "intros/x/g.x".
	/// </summary>
	IEnumerator carregarAudioPerguntaAvaliacao (Transform btn) {
		string guid = btn.GetComponent<script_text>().texto;
		transform.parent.Find ("iconeAguarde").GetComponent<script_rotacao>().enabled = true;
		transform.parent.Find ("iconeAguarde").GetComponent<UISprite> ().enabled = true;

		string formato = fug.formatoAudioPlataforma ();
		string url = "intros/" + formato + "/" + guid + "." + formato;
		CoroutineWithData cd = new CoroutineWithData (this, fug.w (url, null));
		yield return cd.coroutine;

		transform.parent.Find ("iconeAguarde").GetComponent<script_rotacao>().enabled = false;
		transform.parent.Find ("iconeAguarde").GetComponent<UISprite> ().enabled = false;
		// A null result is treated as a failed download, and the button returns to its play state.
		if (cd.www == null) {
			btn.Find ("play").GetComponent<UISprite> ().enabled = true;
			btn.Find ("stop").GetComponent<UISprite> ().enabled = false;
			yield break;
		}
		// The clip is kept even if the user pressed stop meanwhile, so the next press plays it
		// without downloading again.
		btn.GetComponent<AudioSource> ().clip = cd.www.audioClip;
		// Plays only while the stop sprite is still shown, meaning the user has not cancelled
		// during the download.
		if (btn.Find ("stop").GetComponent<UISprite> ().enabled) {
			btn.GetComponent<AudioSource> ().Play ();
			GameObject.Find ("musicaJazz").GetComponent<AudioSource> ().Pause ();
		}
	}

	/// <summary>
	/// Tries the original URL first and falls back to "imagemcache/&lt;imagemGuid&gt;". The result
	/// is either GIF bytes or a texture, and it is shown only if the row still exists.
	/// </summary>
	IEnumerator carregarImagemAvaliacaoPergunta (Transform item, string imagemInativa, int imagemTamanhoOriginal, int imagemTamanhoArquivoGuid, string imagemUrl, string imagemGuid) {
		bool imagemCarregada = false;
		byte[] gif = null;
		Texture imagem = null;
		Transform imagemGif = item.Find ("imagemGif");
		Transform imagemTexture = item.Find ("imagemTexture");
		imagemGif.GetComponent<Renderer>().enabled = false;
		imagemTexture.GetComponent<UITexture> ().enabled = false;
		item.Find ("iconeAguarde").GetComponent<script_rotacao>().enabled = true;
		// A clone left by an earlier load on this row is removed first, so at most one animated
		// copy exists.
		if (item.Find ("gifExibicao")) {
			Destroy (item.Find ("gifExibicao").gameObject);
		}

		// Direct download needs imagemInativa to be exactly "false" and the size within the limit:
		// 800000 for giphy.com URLs and 500000 otherwise. For example, a size of 600000 is fetched
		// directly from giphy.com but taken from the cache for any other host.
		if (imagemInativa == "false") {
			if (((imagemTamanhoOriginal <= 500000) && (!imagemUrl.Contains("giphy.com"))) || ((imagemTamanhoOriginal <= 800000) && imagemUrl.Contains("giphy.com"))) {
				WWW www = new WWW(imagemUrl);
				yield return www;
				if (string.IsNullOrEmpty(www.error)){
					// The direct path chooses GIF bytes by the ".gif" suffix, but the cache path
					// chooses by "giphy.com". A giphy.com URL without that suffix is therefore a
					// texture when loaded directly and a GIF when loaded from the cache.
					if (imagemUrl.EndsWith (".gif")) {
						gif = www.bytes;
					}
					else {
						imagem = www.texture;
					}
					imagemCarregada = true;
				}
			}
		}

		if (!imagemCarregada) {
			// buscar no cache
			string url = "imagemcache/" + imagemGuid;
			if (imagemUrl.Contains ("giphy.com")) {
				url += ".gif";
			} else {
				url  += ".jpg";
			}
			CoroutineWithData cd = new CoroutineWithData (this, fug.w (url, null));
			yield return cd.coroutine;
			if(string.IsNullOrEmpty(cd.www.error)){
				if (imagemUrl.Contains ("giphy.com")) {
					gif = cd.www.bytes;
				} else {
					imagem = cd.www.texture;
				}
				imagemCarregada = true;
			}
		}

		// Unity's null check is also true for a destroyed row, so a table cleared during the
		// download stops here. If neither source loaded, the wait icon and loading label stay as
		// they are.
		if (imagemCarregada && item != null) {
			item.Find ("iconeAguarde").GetComponent<script_rotacao>().enabled = false;
			item.Find ("iconeAguarde").GetComponent<UISprite> ().enabled = false;
			item.Find ("lblCarregando").GetComponent<UILabel> ().enabled = false;

			if (imagem != null) {
				// The previous texture is destroyed before being replaced so it is not left in
				// memory.
				if (imagemTexture.GetComponent<UITexture> ().mainTexture != null) {
					Destroy (imagemTexture.GetComponent<UITexture> ().mainTexture);
				}

				imagemTexture.GetComponent<UITexture> ().mainTexture = imagem;
				imagemTexture.GetComponent<UITexture> ().enabled = true;
			} else {
				//esse bloco garante que não seja apagado o sharedTexture - onde a imagem do gif inicialmente é carregada
				Transform imagemGifExibicao = (Transform)Instantiate (imagemGif);
				// This name lets the next load on this row find and destroy the clone at the start
				// of the coroutine.
				imagemGifExibicao.name = "gifExibicao";
				imagemGifExibicao.parent = imagemGif.parent;
				imagemGifExibicao.localPosition = imagemGif.localPosition;
				imagemGifExibicao.localScale = imagemGif.localScale;
				// Reading material gives the clone its own material instance, so destroying its
				// texture does not touch the template's texture.
				if (imagemGifExibicao.GetComponent<Renderer>().material.mainTexture) {
					Destroy (imagemGifExibicao.GetComponent<Renderer>().material.mainTexture);
				}
				
				// The clone targets itself so the frames are drawn on it and not on the template;
				// the stream wraps the downloaded bytes.
				imagemGifExibicao.GetComponent<zneGifComponent>()._targets[0] = imagemGifExibicao.gameObject;
				System.IO.Stream stream = new System.IO.MemoryStream (gif);
				imagemGifExibicao.GetComponent<zneGifComponent>().LoadGifClipByStream (stream);
				imagemGifExibicao.GetComponent<zneGifComponent>()._loopType = zneGifComponent.LoopType.Normal;
				imagemGifExibicao.GetComponent<zneGifComponent>().Play();
				imagemGifExibicao.GetComponent<Renderer>().enabled = true;
			}
		}
	}

	/// <summary>
	/// Removes the back-key entry and reads the return panel's name before closing this panel. It
	/// then clears the rows as configurarPanelAvaliarQuestoes does.
	/// </summary>
	void btnAvaliarQuestoesVoltarClick () {
		script_tecla.removerVolta ();
		string panelParaRetornar = panel.Find ("panelAvaliarQuestoes", "panelRetornoRef").GetComponent<script_text>().texto;
		panel.fechar ("panelAvaliarQuestoes", 1);
		panel.abrir (panelParaRetornar, 1);
		// Ambient music resumes if it was flagged as playing but is now stopped, for example
		// paused by question audio.
		if (panel.Find ("panelAvaliarQuestoes", "musicaAmbienteEmExecucao").GetComponent<script_text>().texto == "1" && !GameObject.Find ("musicaJazz").GetComponent<AudioSource> ().isPlaying) {
			GameObject.Find ("musicaJazz").GetComponent<AudioSource> ().Play ();
		}
	
		//destruindo as questões prévias da instância
		Transform table = panel.Find ("panelAvaliarQuestoes", "table");
		Transform item_00_questao = panel.Find ("panelAvaliarQuestoes", "item_00_questao");
		item_00_questao.parent = panel.retornarPanel ("panelAvaliarQuestoes");
		fug.eliminarChildren (table);
		// Unloading and collecting after the rows are destroyed frees their textures and clips.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// Uses the totalPerguntas value stored by the last configurarPanelAvaliarQuestoes call. For
	/// example, with 5 questions, moving from 4 to 5 dims the next label by giving it the
	/// background's color, and further presses return early.
	/// </summary>
	void btnAvaliarQuestoesProximaClick () {
		//Não processar, caso seja a última questão
		int totalPerguntas = int.Parse(panel.Find ("panelAvaliarQuestoes", "totalPerguntas").GetComponent<script_text>().texto);
		int pergunta = int.Parse (panel.Find ("panelAvaliarQuestoes", "perguntaNumero").GetComponent<script_text>().texto);
		if (totalPerguntas == pergunta) {
			return;
		}
		pergunta += 1;
		panel.Find ("panelAvaliarQuestoes", "perguntaNumero").GetComponent<script_text>().texto = pergunta.ToString();
		if (totalPerguntas == pergunta) {
			panel.Find ("panelAvaliarQuestoes", "btnAvaliarQuestoesProximaClick/Label").GetComponent<UILabel>().color =
				panel.Find ("panelAvaliarQuestoes", "btnAvaliarQuestoesProximaClick/Background").GetComponent<UISprite>().color;
		}
		// Moving forward leaves the first question, so the previous label is restored to white.
		panel.Find ("panelAvaliarQuestoes", "btnAvaliarQuestoesAnteriorClick/Label").GetComponent<UILabel>().color = Color.white;
		configurarPanelAvaliarQuestoes ();
		// Rebuilding destroys a playing audio row while musicaJazz is paused, so the music is
		// resumed here if it was flagged as running.
		if (panel.Find ("panelAvaliarQuestoes", "musicaAmbienteEmExecucao").GetComponent<script_text>().texto == "1" && !GameObject.Find ("musicaJazz").GetComponent<AudioSource> ().isPlaying) {
			GameObject.Find ("musicaJazz").GetComponent<AudioSource> ().Play ();
		}
	}
	
	/// <summary>
	/// Mirrors the next handler: moving from 2 to 1 dims the previous label, and presses at 1
	/// return early.
	/// </summary>
	void btnAvaliarQuestoesAnteriorClick () {
		//Não processar, caso seja a primeira questão
		int pergunta = int.Parse (panel.Find ("panelAvaliarQuestoes", "perguntaNumero").GetComponent<script_text>().texto);
		if (pergunta == 1) {
			return;
		}
		pergunta -= 1;
		panel.Find ("panelAvaliarQuestoes", "perguntaNumero").GetComponent<script_text>().texto = pergunta.ToString();
		if (pergunta == 1) {
			panel.Find ("panelAvaliarQuestoes", "btnAvaliarQuestoesAnteriorClick/Label").GetComponent<UILabel>().color =
				panel.Find ("panelAvaliarQuestoes", "btnAvaliarQuestoesAnteriorClick/Background").GetComponent<UISprite>().color;
		}
		panel.Find ("panelAvaliarQuestoes", "btnAvaliarQuestoesProximaClick/Label").GetComponent<UILabel>().color = Color.white;
		configurarPanelAvaliarQuestoes ();
		if (panel.Find ("panelAvaliarQuestoes", "musicaAmbienteEmExecucao").GetComponent<script_text>().texto == "1" && !GameObject.Find ("musicaJazz").GetComponent<AudioSource> ().isPlaying) {
			GameObject.Find ("musicaJazz").GetComponent<AudioSource> ().Play ();
		}
	}
}
