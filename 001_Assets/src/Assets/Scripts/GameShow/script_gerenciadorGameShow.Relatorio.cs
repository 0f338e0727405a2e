/*
 * Drives the game show's end-of-match screens as Unity coroutines: the challenge-sent transition,
 * the report that counts up points earned and weekly and season standings, the new-level popup,
 * the media store list built from the match's questions, and the resizing of the big screen for
 * media. Steps are chained with WaitForSeconds so that audio, iTween animations and NGUI panel
 * changes happen in order. Scene objects are located by name through GameObject.Find, panel.Find
 * and lbl, so every name used here must exist in the scene. Key input through script_tecla is
 * switched off during the challenge transition, and its back target is reassigned whenever a panel
 * opens. The store list parses the caret-separated question string and each question's media XML,
 * then loads each row's icon in its own coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;


public partial class script_gerenciadorGameShow : MonoBehaviour {

	/*********************************************************************************
	 *
	 *                         FINALIZAR UMA PARTIDA DESAFIO
	 *
	 ********************************************************************************/
	IEnumerator finalizarPartidaDesafio(){

		//interromper musica de tempo e som de tempo
		GameObject.Find("musicaTempo").GetComponent<AudioSource>().Stop();
		// Ends the running camera transition animations before the logo sequence takes over
		// camera3.
		_animacoes.GetComponent<script_animacoesGameShow>().finalizarAnimacoesTransicaoCameraJogo();
		
		// The challenge-sent music is optional and plays only if an object with that name exists,
		// unlike the other Find calls here, which assume their object is present.
		if(GameObject.Find("musicaEnvioDesafio"))
			GameObject.Find("musicaEnvioDesafio").GetComponent<AudioSource>().Play();

		camera3_cenario.GetComponent<Camera>().enabled=true;
		// Places the logo at camera3's local position and then has fug.v3 set its local z to 40,
		// the start of the MoveTo to z -0.5 below.
		GameObject.Find("logoCompleto").transform.localPosition = camera3_cenario.localPosition;
		fug.v3(camera3_cenario.Find("logoCompleto"),fug.v3Prop.localPosition, fug.v3TipoValor.z, 40f);
		
		// Starts the logo at a tenth of its size so the ScaleTo below grows it to full size in the
		// same second as the move.
		camera3_cenario.Find("logoCompleto/logo").localScale = new Vector3(0.1f,0.1f,0.1f);

		ativarDesativarLogoFlareSpot(true);

		iTween.ScaleTo(camera3_cenario.Find("logoCompleto/logo").gameObject, iTween.Hash("scale", new Vector3(1,1,1), "time", 1));
		iTween.MoveTo(camera3_cenario.Find("logoCompleto").gameObject, iTween.Hash("z", -0.5f, "islocal", true, "easetype", "linear", "time", 1));
		
		GameObject.Find("slide").GetComponent<AudioSource>().Play();
		
		// Key input stays off while the logo animates and is turned back on, with a reset, only
		// after the challenge-sent panel is open.
		script_tecla.ativo = false;

		// Waits the one second that the scale and move tweens take.
		yield return new WaitForSeconds(1f);

		// Opens the flash panel fully opaque and fades its alpha to 0 over three seconds, covering
		// the camera switch that follows.
		panel.abrir("panelBgClarao",0);
		GameObject.Find("panelBgClarao").GetComponent<UIPanel>().alpha = 1f;
		TweenAlpha.Begin(GameObject.Find("panelBgClarao"),3f,0f);


		ativarDesativarLogoFlareSpot(false);
		
		//desativar cameras
		camera1_cenario.GetComponent<Camera>().enabled=false;
		camera2_cenario.GetComponent<Camera>().enabled=false;
		camera3_cenario.GetComponent<Camera>().enabled=false;


		//posicionar o panelPadrao e fazer o panel ser relatorio-panelDesafio
		panel.retornarPanel("panelBgPadrao").localPosition = new Vector3(0,0,0);
		panel.retornarPanel("panelBgPadrao").GetComponent<UIPanel>().alpha = 1f;

		panel.abrir("panelBgPadrao",0);
		panel.abrir("panelDesafioEnviado",0);

		//retornar player para atitudes iniciais
		player1.GetComponent<script_olhos>().mudarImagem("padrao");
		player1.GetComponent<script_expressao>().padrao();
		player1.Find("base3").GetComponent<Animation>().CrossFade("idle");

		if(player2){
			player2.GetComponent<script_olhos>().mudarImagem("padrao");
			player2.GetComponent<script_expressao>().padrao();
			player2.Find("base3").GetComponent<Animation>().CrossFade("idle");
		}
		
		// baixar som da pergunta
		iTween.AudioTo(GameObject.Find("musicaPergunta"), iTween.Hash("volume", 0, "time", 1));

		
		script_tecla.ativo = true;
		// After the reset, the challenge-sent exit button is registered through adicionarVolta as
		// the back target.
		script_tecla.reset();

		script_tecla.adicionarVolta(panel.Find("panelDesafioEnviado","db_btnDesafioEnviadoSairClick").transform);
	}



	/// <summary>
	/// Rebuilds the media store list from the questions played so far: old rows are removed, and
	/// each question record containing midiaProduto adds one row cloned from the template, with one
	/// supplier button per midiaProduto element of its media XML.
	/// </summary>
	public void prepararLojaMidiaPartida(){
		// Records are separated by '^'; each record is split again by '|' into fields so that
		// dbMan.campoValor can read its midiaXml field.
		string[] questoesString = perguntasPartidaString.Split('^');
		fug.eliminarChildren(panel.Find("panelLojaMidiaPartida","clipLojaMidiaItens/Table"));
		Transform midiaItemRef = panel.Find("panelLojaMidiaPartida","clipLojaMidiaItemRef/instanciaRef").transform;
		
		// Covers indexes 0 to perguntaNumero-1, so only questions already reached are listed;
		// perguntaNumero must not exceed the number of records or the indexing throws.
		for(int i=0;i<=perguntaNumero-1;i++){
			// Contains is a plain substring test on the whole record, so a record mentioning
			// midiaProduto anywhere qualifies.
			if(questoesString[i].Contains("midiaProduto")){
				string midiaXml = dbMan.campoValor(questoesString[i].Split("|"[0]),"midiaXml");
				// XDocument.Parse throws on malformed XML, which stops the building of the rest of
				// the list.
				XDocument xmlMidiaProduto = XDocument.Parse(midiaXml);
				string icon = string.Empty;
				string titulo = string.Empty;

				// Each row is a clone of the template; the row's own btnMidiaFornecedorClick child
				// then serves as the template for its supplier buttons.
				Transform loja = (Transform)Instantiate(midiaItemRef);
				Transform fornecedorRef = loja.Find("btnMidiaFornecedorClick");

				foreach(XElement xeMidia in xmlMidiaProduto.Root.Elements()){
					if(xeMidia.Name == "midiaProduto"){
						string fornecedorId = xeMidia.Element("fornecedorId").Value;
						string fornecedorUrlProduto = xeMidia.Element("url_produto").Value;

						// Title and icon come from the first midiaProduto element only; later
						// elements just add supplier buttons.
						if(titulo == string.Empty){
							titulo = xeMidia.Element("titulo").Value;
							// A '¨' after the first character marks a multi-language title.
							// Example with language code L and title "X§one¨L§two¨": L becomes
							// '£', the part after '£' is "§two¨", the part after '§' is "two¨",
							// and cutting at '¨' leaves "two". Without L in the title, everything
							// before the first '¨' is used, here "X§one".
							if(titulo.IndexOf("¨"[0])>0){
								if(titulo.Contains(Usuario.idiomaUtilizado())){
									titulo = titulo.Replace(Usuario.idiomaUtilizado(),"£");
									titulo = titulo.Split("£"[0])[1];
									titulo = titulo.Split("§"[0])[1];
									if(titulo.IndexOf("¨"[0])>0){
									titulo = titulo.Split("¨"[0])[0];
									}
								}else{
									titulo = titulo.Split("¨"[0])[0];
								}
							}
						}
						
						if(icon == string.Empty){	
							icon = xeMidia.Element("url_icone").Value;
						}

						
						Transform fornecedorBtn = (Transform)Instantiate(fornecedorRef);

						fornecedorBtn.Find("imagem").GetComponent<UITexture>().material=new Material(Shader.Find("Unlit/Transparent Colored"));
						// Each fornecedorId must have a texture in fornecedor; the image and the
						// box collider both take that texture's width and height, so the click
						// area matches the logo.
						fornecedorBtn.Find("imagem").GetComponent<UITexture>().material.mainTexture=fornecedor[fornecedorId];
						fornecedorBtn.Find("imagem").GetComponent<UITexture>().SetDimensions(fornecedor[fornecedorId].width,fornecedor[fornecedorId].height);

						// The button keeps the product URL as its script_text text.
						fornecedorBtn.GetComponent<script_text>().texto = fornecedorUrlProduto;
						// Instantiate appends "(Clone)" to the name, so the template's name is
						// restored.
						fornecedorBtn.name = "btnMidiaFornecedorClick";
						fornecedorBtn.parent = loja.Find("clipFornecedores/Table");
						fornecedorBtn.GetComponent<Collider>().GetComponent<BoxCollider>().size = new Vector3(fornecedor[fornecedorId].width,fornecedor[fornecedorId].height,0);
					}
				}

				// Destroyed only after the loop, since every supplier button is cloned from it.
				Destroy(fornecedorRef.gameObject);
				// repositionNow makes the UITable lay out its children again on its next update.
				loja.Find("clipFornecedores/Table").GetComponent<UITable>().repositionNow = true;
				loja.Find("titulo").GetComponent<UILabel>().text = titulo;
				// The icon downloads asynchronously, so the row appears before its icon does.
				StartCoroutine(configurarIconeMidiaProduto(loja.Find("imagem"), icon));
				loja.parent = panel.Find("panelLojaMidiaPartida","clipLojaMidiaItens/Table");
				// Assigning parent keeps the world transform, so the local scale is forced back to
				// 1.
				loja.localScale = new Vector3(1,1,1);
			}
		}
		// After all rows are added, the table is re-laid out and the clip is moved back to the
		// reference position with zero clip offset, undoing any earlier scrolling.
		panel.Find("panelLojaMidiaPartida","clipLojaMidiaItens/Table").GetComponent<UITable>().repositionNow = true;

		panel.Find("panelLojaMidiaPartida","clipLojaMidiaItens").GetComponent<UIScrollView>().UpdateScrollbars();
		panel.Find("panelLojaMidiaPartida","clipLojaMidiaItens").transform.position = panel.Find("panelLojaMidiaPartida","clipLojaMidiaItemRef").transform.position;
		panel.Find("panelLojaMidiaPartida","clipLojaMidiaItens").GetComponent<UIPanel>().clipOffset = new Vector2(0,0);
	}


	/// <summary>
	/// Downloads the icon and fits a non-square image to 150 on its longer side, keeping its
	/// aspect: 300×600 gives ratio 0.5 and 75×150, and 600×300 gives 150×75. A square image keeps
	/// the widget's current dimensions.
	/// </summary>
	IEnumerator configurarIconeMidiaProduto(Transform item, string url){
		WWW www = new WWW(url);
		// Resumes when the download ends; the texture size is copied to locals before www is
		// disposed.
		yield return www;			
		item.GetComponent<UITexture>().material=new Material(Shader.Find("Unlit/Transparent Colored"));
		item.GetComponent<UITexture>().mainTexture = (Texture) www.texture;
		int imgWidth = www.texture.width;
		int imgHeight = www.texture.height;
		www.Dispose();
		www=null;

		if(imgWidth != imgHeight){
			item.GetComponent<UITexture>().SetDimensions(imgWidth,imgHeight);
			float ratio;
			if(imgHeight > imgWidth){
				ratio = (float) imgWidth / (float) imgHeight;
				int novoWidth = (int) (150 * ratio);
				item.GetComponent<UITexture>().SetDimensions(novoWidth,150);
			}else{
				ratio = (float) imgHeight / (float) imgWidth;
				int novoHeight = (int) (150 * ratio);
				item.GetComponent<UITexture>().SetDimensions(150,novoHeight);
			}
		}
	}

	/*********************************************************************************
	 *
	 *                          PREPARAR LOJA MIDIA AO FINAL
	 *
	 ********************************************************************************/
	public IEnumerator apresentarLojaMidiaPartida(){
		// Only opens the store panel; its rows are built by prepararLojaMidiaPartida.
		panel.abrir("panelLojaMidiaPartida",1);

		yield return new WaitForSeconds(0.1f);

		Debug.Log(perguntasPartidaString);
	}

		
	/*********************************************************************************
	 *
	 *                    PREPARAR RELATORIO PARTIDA COM PONTOS
	 *
	 ********************************************************************************/
	public IEnumerator apresentarResultadoPartida_pontosGanhos(){

		panel.abrir("panelRelatorioPontosGanhos",1);
		
		// The share button shows the promo text only when the promo is enabled and the panel's
		// promoDisponivel marker reads "1".
		if(Usuario.ativarPromoShareFB() && panel.Find("panelRelatorioPontosGanhos","promoDisponivel").GetComponent<script_text>().texto == "1"){
			panel.Find("panelRelatorioPontosGanhos","db_btnFinalPartida_00_CompartilharClick/LabelCompartilhar").GetComponent<UILabel>().text = GameObject.Find("txtCompartilharPromo").GetComponent<script_text>().texto;
		}else{
			panel.Find("panelRelatorioPontosGanhos","db_btnFinalPartida_00_CompartilharClick/LabelCompartilhar").GetComponent<UILabel>().text = GameObject.Find("txtCompartilhar").GetComponent<script_text>().texto;
		}
		
		// Every result label starts hidden so each group can appear later with its own counter and
		// effect.
		lbl("lblVitoriaOnlineResumo").enabled = false;
		lbl("lblVitoriaOnlineResumoCampeao").enabled = false;
		lbl("lblVitoriaOnlineResumoSimples").enabled = false;

		lbl("lblVitoriaOnlineMsgRelatorio_semana").enabled = false;
		lbl("lblVitoriaOnlineMsgRelatorio_semanaClassificacao").enabled = false;
		lbl("lblVitoriaOnlineMsgRelatorio_semanaPontos").enabled = false;

		lbl("lblVitoriaOnlineMsgRelatorio_temporada").enabled = false;
		lbl("lblVitoriaOnlineMsgRelatorio_temporadaClassificacao").enabled = false;
		lbl("lblVitoriaOnlineMsgRelatorio_temporadaPontos").enabled = false;

		lbl("lblVitoriaOnlineMsgRelatorio_nivel").enabled = false;


		GameObject db_btnFinalPartida_00_CompartilharClick = null;
		GameObject db_btnFinalPartida_01_FacebookClick = null;
		GameObject db_btnFinalPartida_02_TwitterClick = null;
		GameObject db_btnFinalPartida_03_EnergiaGratisClick = null;
		GameObject db_btnFinalPartida_04_PerfilClick = null;
		
		// The share and profile buttons come from script_itemReferencia references and stay null
		// when none is set; the later null checks skip them.
		if(panel.Find("panelRelatorioPontosGanhos","btnRef_00_Compartilhar").GetComponent<script_itemReferencia>().item)
			db_btnFinalPartida_00_CompartilharClick = panel.Find("panelRelatorioPontosGanhos","btnRef_00_Compartilhar").GetComponent<script_itemReferencia>().item.gameObject;
		
		if(panel.Find("panelRelatorioPontosGanhos","btnRef_04_Perfil").GetComponent<script_itemReferencia>().item)
			db_btnFinalPartida_04_PerfilClick = panel.Find("panelRelatorioPontosGanhos","btnRef_04_Perfil").GetComponent<script_itemReferencia>().item.gameObject;
		
		// The buttons and the exit button are disabled here and only enabled again in the last
		// steps of the report.
		fug.ativarDesativarBotaoGameObject(db_btnFinalPartida_00_CompartilharClick, false);
		fug.ativarDesativarBotaoGameObject(db_btnFinalPartida_01_FacebookClick, false);
		fug.ativarDesativarBotaoGameObject(db_btnFinalPartida_02_TwitterClick, false);
		fug.ativarDesativarBotaoGameObject(db_btnFinalPartida_03_EnergiaGratisClick, false);
		fug.ativarDesativarBotaoGameObject(db_btnFinalPartida_04_PerfilClick, false);
		
		fug.ativarDesativarBotao(GameObject.Find("db_btnHMGS_FinalPartidaSimples_SairClick"),false,false);
		
		int i = 0;
		int v1 = 0;
		int v2 = 0;
		
		int pontosGanhos = calcularPontosGanhos();
		
		string lblMsgResumo = string.Empty;
		string msgResumo_ref = string.Empty;
		
		bool apresentarContadorPontos = true;
		
		//HMGS PARTIDA SIMPLES
		if(modo == modoJogo.partidaSimples || modo == modoJogo.partidaDesafioOnline || modo == modoJogo.partidaDesafioOnline || modo == modoJogo.partidaRecebendoDesafio){
			// Simple and challenge matches use the Simples label with the {p} template from
			// txtVitoriaOnlineResumoSimples_ref. Championship phase 1 uses the champion label with
			// no counter and an empty template. Other matches take the template from the label's
			// current text, which the counter then overwrites.
			lblMsgResumo = "lblVitoriaOnlineResumoSimples";
			msgResumo_ref = GameObject.Find("txtVitoriaOnlineResumoSimples_ref").GetComponent<script_text>().texto;
		}
		//CAMPEONATO FASE 1
		else if(Usuario.faseCampeonato==1){
			apresentarContadorPontos = false;
			lblMsgResumo = "lblVitoriaOnlineResumoCampeao";
		}
		//HMGS PARTIDA ONLINE PADRÃO
		else{
			lblMsgResumo = "lblVitoriaOnlineResumo";
			msgResumo_ref = lbl("lblVitoriaOnlineResumo").text;
		}

		yield return new WaitForSeconds(0.2f);
		lbl(lblMsgResumo).enabled = true;
		
		//EFEITO CONTADOR PONTOS
		if(apresentarContadorPontos){
			// Shows pontosGanhos/i for i from 10 down to 1 with integer division, so the last step
			// shows the exact value. For 250 the label runs 25, 27, 31, 35, 41, 50, 62, 83, 125,
			// 250, about 0.4 s in all.
			for(i=10;i>0;i--){
				lbl(lblMsgResumo).text = msgResumo_ref.Replace("{p}",(pontosGanhos/i).ToString());
				GameObject.Find("drop").GetComponent<AudioSource>().Play();
				yield return new WaitForSeconds(0.04f);
			}
		}
		// The punch, sound and effect run even when the counter was skipped.
		iTween.PunchScale(GameObject.Find(lblMsgResumo), iTween.Hash("amount", new Vector3(1,1,1),"time", 1));
		GameObject.Find("newLevel").GetComponent<AudioSource>().Play();
		
		efeito("efeitoArcaneExplosionGreen",lblMsgResumo,"NGUI");
		yield return new WaitForSeconds(0.4f);
			
		
		// Polls up to five times, one second apart, until the weekly ranking label no longer reads
		// "..."; setting iTempo to 6 ends the loop at once, and after about five seconds it
		// continues anyway.
		int iTempo = 1;
		//EFEITO RELATORIO SEMANAL a cada 1 segundo verificar se labels estão preenchidas
		while(iTempo<=5){
			if(lbl("lblVitoriaOnlineMsgRelatorio_semanaClassificacao").text=="..."){
				yield return new WaitForSeconds(1f);
			}else{
				iTempo=6;
			}
			iTempo++;
		}
		
		
		lbl("lblVitoriaOnlineMsgRelatorio_semana").enabled = true;
		lbl("lblVitoriaOnlineMsgRelatorio_semanaClassificacao").enabled = true;
		lbl("lblVitoriaOnlineMsgRelatorio_semanaPontos").enabled = true;

		// TryParse leaves 0 when the text is not an integer, and the counter then ends on 0.
		int.TryParse(lbl("lblVitoriaOnlineMsgRelatorio_semanaClassificacao").text, out v1);
		int.TryParse(lbl("lblVitoriaOnlineMsgRelatorio_semanaPontos").text, out v2);
		
		// Counts both weekly values up together, using the same integer division as the points
		// counter.
		for(i=10;i>0;i--){
			lbl("lblVitoriaOnlineMsgRelatorio_semanaClassificacao").text = (v1/i).ToString();
			lbl("lblVitoriaOnlineMsgRelatorio_semanaPontos").text = (v2/i).ToString();
			GameObject.Find("drop").GetComponent<AudioSource>().Play();
			yield return new WaitForSeconds(0.04f);
		}
		
		iTween.PunchScale(GameObject.Find("lblVitoriaOnlineMsgRelatorio_semana"), iTween.Hash("amount", new Vector3(1,1,1),"time", 1));
		iTween.PunchScale(GameObject.Find("lblVitoriaOnlineMsgRelatorio_semanaClassificacao"), iTween.Hash("amount", new Vector3(1,1,1),"time", 1));
		iTween.PunchScale(GameObject.Find("lblVitoriaOnlineMsgRelatorio_semanaPontos"), iTween.Hash("amount", new Vector3(1,1,1),"time", 1));
		GameObject.Find("newLevel").GetComponent<AudioSource>().Play();
		efeito("efeitoArcaneExplosionGreen","lblVitoriaOnlineMsgRelatorio_semanaClassificacao","NGUI");
		efeito("efeitoArcaneExplosionGreen","lblVitoriaOnlineMsgRelatorio_semanaPontos","NGUI");
		yield return new WaitForSeconds(0.4f);

		//EFEITO RELATORIO TEMPORADA
		lbl("lblVitoriaOnlineMsgRelatorio_temporada").enabled = true;
		lbl("lblVitoriaOnlineMsgRelatorio_temporadaClassificacao").enabled = true;
		lbl("lblVitoriaOnlineMsgRelatorio_temporadaPontos").enabled = true;
		
		// Repeats the weekly steps for the season ranking and points.
		int.TryParse(lbl("lblVitoriaOnlineMsgRelatorio_temporadaClassificacao").text, out v1);
		int.TryParse(lbl("lblVitoriaOnlineMsgRelatorio_temporadaPontos").text, out v2);
		
		for(i=10;i>0;i--){
			lbl("lblVitoriaOnlineMsgRelatorio_temporadaClassificacao").text = (v1/i).ToString();
			lbl("lblVitoriaOnlineMsgRelatorio_temporadaPontos").text = (v2/i).ToString();
			GameObject.Find("drop").GetComponent<AudioSource>().Play();
			yield return new WaitForSeconds(0.04f);
		}
		
		iTween.PunchScale(GameObject.Find("lblVitoriaOnlineMsgRelatorio_temporada"), iTween.Hash("amount", new Vector3(1,1,1),"time", 1));
		iTween.PunchScale(GameObject.Find("lblVitoriaOnlineMsgRelatorio_temporadaClassificacao"), iTween.Hash("amount", new Vector3(1,1,1),"time", 1));
		iTween.PunchScale(GameObject.Find("lblVitoriaOnlineMsgRelatorio_temporadaPontos"), iTween.Hash("amount", new Vector3(1,1,1),"time", 1));
		GameObject.Find("newLevel").GetComponent<AudioSource>().Play();
		efeito("efeitoArcaneExplosionGreen","lblVitoriaOnlineMsgRelatorio_temporadaClassificacao","NGUI");
		efeito("efeitoArcaneExplosionGreen","lblVitoriaOnlineMsgRelatorio_temporadaPontos","NGUI");
		yield return new WaitForSeconds(0.4f);
		
		GameObject.Find("drop").GetComponent<AudioSource>().Play();
		

		//MENSAGEM SE SUBIU DE NIVEL
		if(!lbl("lblVitoriaOnlineMsgRelatorio_nivel").text.Contains("999")){
			lbl("lblVitoriaOnlineMsgRelatorio_nivel").enabled = true;
		}

		
		// Re-lays out the options table once the labels have their final visibility.
		panel.Find("panelRelatorioPontosGanhos","containerFinalPartidaOpcoes").GetComponent<UITable>().repositionNow = true;
		
		iTween.PunchScale(GameObject.Find("lblVitoriaOnlineMsgRelatorio_nivel"), iTween.Hash("amount", new Vector3(1,1,1), "easetype", "easeOutBounce", "time", 2));
		
		if(db_btnFinalPartida_00_CompartilharClick){
			fug.ativarDesativarBotaoGameObject(db_btnFinalPartida_00_CompartilharClick, true);
			iTween.PunchScale(db_btnFinalPartida_00_CompartilharClick, iTween.Hash("amount", new Vector3(1,1,1),"easetype", "easeOutBounce", "time", 2));
		}
		
		if(db_btnFinalPartida_01_FacebookClick){
			fug.ativarDesativarBotaoGameObject(db_btnFinalPartida_01_FacebookClick, true);
			iTween.PunchScale(db_btnFinalPartida_01_FacebookClick, iTween.Hash("amount", new Vector3(1,1,1), "easetype", "easeOutBounce", "time", 2));
		}
		
		if(db_btnFinalPartida_02_TwitterClick){
			fug.ativarDesativarBotaoGameObject(db_btnFinalPartida_02_TwitterClick, true);
			iTween.PunchScale(db_btnFinalPartida_02_TwitterClick, iTween.Hash("amount", new Vector3(1,1,1), "easetype", "easeOutBounce", "time", 2));
		}
		
		if(db_btnFinalPartida_03_EnergiaGratisClick){
			fug.ativarDesativarBotaoGameObject(db_btnFinalPartida_03_EnergiaGratisClick, true);
			iTween.PunchScale(db_btnFinalPartida_03_EnergiaGratisClick, iTween.Hash("amount", new Vector3(1,1,1), "easetype", "easeOutBounce", "time", 2));
		}
		
		if(db_btnFinalPartida_04_PerfilClick){
			// The profile button is enabled only in these championship, online-challenge and
			// received-challenge modes.
			if(modo == modoJogo.campeonatoOnline || modo == modoJogo.partidaRecebendoDesafio || modo == modoJogo.campeonatoRecebendoDesafio || modo == modoJogo.partidaDesafioOnline){
				fug.ativarDesativarBotaoGameObject(db_btnFinalPartida_04_PerfilClick, true);
				iTween.PunchScale(db_btnFinalPartida_04_PerfilClick, iTween.Hash("amount", new Vector3(1,1,1), "easetype", "easeOutBounce", "time", 2));
			}
		}
		
		// The exit button is enabled last, after every counter and effect.
		fug.ativarDesativarBotao(GameObject.Find("db_btnHMGS_FinalPartidaSimples_SairClick"),true,true);
		iTween.PunchScale(GameObject.Find("db_btnHMGS_FinalPartidaSimples_SairClick"), iTween.Hash("amount", new Vector3(1,1,1), "easetype", "easeOutBounce", "time", 2));
		
		GameObject.Find("bump2").GetComponent<AudioSource>().Play();
		print("9");
	}
	
	/*********************************************************************************
	 *
	 *                    PREPARAR RELATORIO PARTIDA ONLINE NEW LEVEL
	 *
	 ********************************************************************************/
	IEnumerator apresentarMenuOnlineNewLevel(){
		// The level shown is derived from the user's total points through
		// fug.retornarNivelPelaPontuacao.
		panel.Find("panelOnlineNewLevel","newLevelTxt").GetComponent<UILabel>().text = fug.retornarNivelPelaPontuacao(Usuario.totalPontos).ToString();

		//ACHIEVEMENTS

		if(Usuario.usuarioOrigemId == "3" && lbl("newLevelTxt").text == "10"){
			// Reports full progress on the achievement only when usuarioOrigemId is "3" and the
			// label that was just set reads "10".
			Social.ReportProgress ("ACHIEVEMENT_ID_PLACEHOLDER", 100.0f, delegate(bool success) {});
		}
		
		
		panel.abrir("panelOnlineNewLevel",1);
		// The previous back target is removed first so the OK button replaces it.
		script_tecla.removerVolta();
		script_tecla.adicionarVolta(panel.Find("panelOnlineNewLevel","db_btnHMGS_NewLevelOkClick").transform);
		// The sound, punch and effect start 0.35 s after the panel begins opening.
		yield return new WaitForSeconds(0.35f);
		GameObject.Find("newLevel").GetComponent<AudioSource>().Play();
		
		iTween.PunchScale(panel.Find("panelOnlineNewLevel","newLevelTxt").gameObject, iTween.Hash("x", 1, "y", 1, "z", 1,"time", 1));
		
		efeito("efeitoArcaneExplosion","newLevelTxt","NGUI");
	}

	
	/*********************************************************************************
	 *
	 *                         GIF CARREGAMENTO TELAO
	 *
	 ********************************************************************************/
	void zneGifLoadComplete(){
		
	}

	IEnumerator ajustarTamanhoTelaoMidia(Transform tela, int width, int height){
		tela.GetComponent<Renderer>().enabled = true;
		tela.localScale = new Vector3(0.01f,0.01f,0.01f);
		// Keeps the media's aspect ratio at a fixed height of 10.4341: for 800×600 the x scale is
		// 800*10.4341/600, about 13.91.
		iTween.ScaleTo(tela.gameObject, iTween.Hash("scale", new Vector3(width*10.4341f/height,10.4341f,1f), "islocal", true, "time", 1));
		
		// The titles' original scales are saved before they shrink and are restored once hidden,
		// so they have their normal size when their renderers are enabled again.
		Vector3 telaoTituloPerguntaTamanho = GameObject.Find("telaoTituloPergunta").transform.localScale;
		Vector3 telaoTituloPerguntaNumeroTamanho = GameObject.Find("telaoTituloPerguntaNumero").transform.localScale;

		iTween.ScaleTo(GameObject.Find("telaoTituloPergunta"), iTween.Hash("scale", new Vector3(0.01f,0.01f,0.01f), "islocal", true, "time", 1));
		iTween.ScaleTo(GameObject.Find("telaoTituloPerguntaNumero"), iTween.Hash("scale", new Vector3(0.01f,0.01f,0.01f), "islocal", true, "time", 1));
		
		// 1.1 s outlasts the one-second shrink tweens.
		yield return new WaitForSeconds(1.1f);
		GameObject.Find("telaoTituloPergunta").GetComponent<Renderer>().enabled = false;
		GameObject.Find("telaoTituloPerguntaNumero").GetComponent<Renderer>().enabled = false;

		GameObject.Find("telaoTituloPergunta").transform.localScale = telaoTituloPerguntaTamanho;
		GameObject.Find("telaoTituloPerguntaNumero").transform.localScale = telaoTituloPerguntaNumeroTamanho;
	}
}
