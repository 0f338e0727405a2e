/*
 * Runs the timed introduction shown before an online match, along with several small hooks of the
 * game-show manager. apresentarParticipantesModo1 is a coroutine that covers the screen with a
 * flash panel and hides most NGUI panels. It then shows a category image picked from
 * Usuario.categoriaId, animates the local and opponent labels and icons with iTween, and switches
 * cameras before handing over to partidaOnlineSincronizarTelaLocal. Its yields set the pacing, so
 * each tween and panel change relies on the waits before it. The other members download supplier
 * icons into fornecedor, toggle camera effects, reapply player setups after the app resumes, read
 * energy texts from PlayerPrefs, report a video-ad provider, restart camera transitions and set up
 * the Analytics component once it exists.
 */
using UnityEngine;
using System.Collections;
using System;                       //pra base64
using System.Security.Cryptography; //pra md5
using System.Text;                  //UTF8
using System.Collections.Generic;   //list
using System.Linq;                  //xelement
using System.Xml.Linq;              //xml

using System.Security.Cryptography.X509Certificates;
using System.Net.Security;

public partial class script_gerenciadorGameShow : MonoBehaviour
{
	//APRESENTAÇÃO DOS PARTICIPANTES ONLINE
	public IEnumerator apresentarParticipantesModo1()
	{
        //desativar câmera 3
        camera3_cenario.GetComponent<Camera>().enabled = false;
        //desativar trilha
        GameObject.Find ("musicaJazz").GetComponent<AudioSource>().Stop();
		
		//abrir caso a partida atual seja on-line
		if(modo == modoJogo.partidaDesafioOnline || modo == modoJogo.campeonatoEnviandoDesafio || modo == modoJogo.partidaRecebendoDesafio)
		{
			// Only the three online modes close these challenge and menu panels here; in other
			// modes they stay open until the panel sweep below hides them.
			panel.fechar ("panelPartidaDesafioModo", 4);
			panel.fechar ("panelPartidaDesafio", 1);
			panel.fechar ("panelMenuInicialJogar", 0);
		}
		
		//desativar passeios de câmera do personagem
		player1.GetComponent<HeadLookController>().enabled = false;
		// player2 can be unset, so it is checked before its HeadLookController is touched.
		if(player2)
		player2.GetComponent<HeadLookController>().enabled = false;
		
		// The flash panel opens at alpha 0 and reaches full alpha over one second, which matches
		// the one-second wait below, so the screen is covered while the other panels are hidden.
		panel.abrir ("panelBgClarao", 0);
		GameObject.Find ("panelBgClarao").GetComponent<UIPanel>().alpha = 0;
		TweenAlpha.Begin (GameObject.Find ("panelBgClarao"), 1, 1);
		
		// The soundtrack volume reaches 0 in one second even if the time scale is 0; the
		// AudioSource is only stopped later, after this fade has ended.
		iTween.AudioTo(GameObject.Find("trilhaSonora"), iTween.Hash("volume", 0, "ignoretimescale", true, "time", 1));
		
		GameObject.Find ("participanteEncontrado").GetComponent<AudioSource>().Play();
		
		yield return new WaitForSeconds(1);
		
		//apagar os panels mas verificando alpha's ativos
		Component[] panels = GameObject.Find("NGUI").transform.GetComponentsInChildren(typeof(UIPanel));
		// Every UIPanel under NGUI is hidden except those whose parent is menuUsuario or
		// panelBgClarao, so the user menu and the flash overlay survive; a panel without a parent
		// is skipped.
		foreach (UIPanel p in panels)
		{
			if(p.transform.parent)
			{
				string pName = p.transform.parent.name;
				if(pName != "menuUsuario" &&  pName != "panelBgClarao")
				{
					fug.ativarDesativarPanel(p.gameObject, false, true);
				}
			}
		}
		
		// The flash fades out over one second while the default background opens behind it.
		TweenAlpha.Begin (GameObject.Find ("panelBgClarao"), 1,0);
		panel.abrir ("panelBgPadrao", 0);
		
		
		yield return new WaitForSeconds(0.25f);
		
		GameObject.Find ("musicaApresentacao1").GetComponent<AudioSource>().Play();
		
		//definir categoria na exibição inicial
			Texture categoria = null;
			
			// Maps the category id to the texture of the matching start-menu button, for example
			// id 3 takes btnInicioCategoria_02_Esporte's texture; any other id leaves categoria
			// null, and both images below are then cleared.
			if(Usuario.categoriaId == 6)
				categoria = panel.Find ("panelInicioCategoria","btnInicioCategoria_01_Cinema/Texture").GetComponent<UITexture>().mainTexture;
			else if(Usuario.categoriaId == 3)
				categoria = panel.Find ("panelInicioCategoria","btnInicioCategoria_02_Esporte/Texture").GetComponent<UITexture>().mainTexture;
			else if(Usuario.categoriaId == 7)
				categoria = panel.Find ("panelInicioCategoria","btnInicioCategoria_03_Games/Texture").GetComponent<UITexture>().mainTexture;
			else if(Usuario.categoriaId == 5)
				categoria = panel.Find ("panelInicioCategoria","btnInicioCategoria_04_Mundo/Texture").GetComponent<UITexture>().mainTexture;
			else if(Usuario.categoriaId == 4)
				categoria = panel.Find ("panelInicioCategoria","btnInicioCategoria_05_Ciencia/Texture").GetComponent<UITexture>().mainTexture;
			
			// The same texture goes to the intro panel and to panelPartidaOnlineInfo, which
			// replaces it at the end of the sequence.
			panel.Find ("panelApresentacaoParticipantes1","imagemCategoria").GetComponent<UITexture>().mainTexture = categoria;
			panel.Find ("panelPartidaOnlineInfo","imagemCategoria").GetComponent<UITexture>().mainTexture = categoria;
		
		panel.abrir ("panelApresentacaoParticipantes1",0);
		panel.fechar ("panelBgClarao",0);
		
		// Only the local side is visible at first; imagemCategoria is kept in a variable because
		// it is revealed later.
		GameObject.Find ("lblAp1Quiz").GetComponent<UILabel>().enabled = false;
		GameObject imagemCategoria = panel.Find ("panelApresentacaoParticipantes1","imagemCategoria").gameObject;
		imagemCategoria.GetComponent<UITexture>().enabled = false;
		GameObject.Find ("iconeAp1_Adversario").GetComponent<UITexture>().enabled = false;
		
		
		GameObject.Find ("lblAp1Max").GetComponent<UILabel>().enabled = true;
		GameObject.Find ("iconeAp1_Local").GetComponent<UITexture>().enabled = true;
		
		// Local icon starts at (-280,100) and its label at (0,100); over 1.8 s they drift down to
		// y 60 and 50 while the icon pulses.
		GameObject.Find ("iconeAp1_Local").transform.localPosition = new Vector3 (-280,100,0);
		GameObject.Find ("lblAp1Max").transform.localPosition = new Vector3 (0, 100,0);
		
		iTween.MoveTo(GameObject.Find ("lblAp1Max"), iTween.Hash("y", 50, "islocal", true, "time", 1.8f, "easetype", "linear"));
		iTween.MoveTo(GameObject.Find ("iconeAp1_Local"), iTween.Hash("y", 60, "islocal", true, "time", 1.8f, "easetype", "linear"));
		iTween.PunchScale (GameObject.Find ("iconeAp1_Local"), iTween.Hash("amount", new Vector3(1.1f,1.1f, 1.1f), "time", 0.75));
		
		// After 1+0.25+0.5 = 1.75 s the one-second soundtrack fade is over, so stopping the source
		// cuts nothing audible.
		yield return new WaitForSeconds(0.5f);
		
		//parar trilha
		GameObject.Find ("trilhaSonora").GetComponent<AudioSource>().Stop();
		
		GameObject.Find ("lblAp1Quiz").GetComponent<UILabel>().enabled = true;
		GameObject.Find ("iconeAp1_Adversario").GetComponent<UITexture>().enabled = true;
		
		// The opponent side mirrors the local one, starting at y -100 and rising to -60 over 1.3
		// s.
		GameObject.Find ("iconeAp1_Adversario").transform.localPosition = new Vector3 (280,-100,0);
		GameObject.Find ("lblAp1Quiz").transform.localPosition = new Vector3 (0, -100,0);
		
		iTween.MoveTo(GameObject.Find ("lblAp1Quiz"), iTween.Hash("y", -60, "islocal", true, "time", 1.3f, "easetype", "linear"));
		iTween.MoveTo(GameObject.Find ("iconeAp1_Adversario"), iTween.Hash("y", -60, "islocal", true, "time", 1.3f, "easetype", "linear"));
		iTween.PunchScale (GameObject.Find ("iconeAp1_Adversario"), iTween.Hash("amount", new Vector3(1.1f,1.1f, 1.1f), "time", 0.75));
		
		yield return new WaitForSeconds(0.5f);
		

		// Main Camera and Main Camera2 may be absent and are checked; Main Camera3 is expected to
		// exist.
		if (GameObject.Find ("Main Camera"))
			GameObject.Find ("Main Camera").GetComponent<Camera>().enabled = false;
		
		if (GameObject.Find ("Main Camera2"))
			GameObject.Find ("Main Camera2").GetComponent<Camera>().enabled = false;
		
		GameObject.Find ("Main Camera3").GetComponent<Camera>().enabled = false;
		
		
		yield return new WaitForSeconds(0.8f);
		
		
		//descer os itens na tela
		
		
		
		iTween.MoveTo(GameObject.Find ("lblAp1Max"), iTween.Hash("x", -1000, "islocal", true, "time", 0.2f, "easetype", "linear"));
		iTween.MoveTo(GameObject.Find ("iconeAp1_Local"), iTween.Hash("x", -1280, "islocal", true, "time", 0.2f, "easetype", "linear"));
		
		iTween.MoveTo(GameObject.Find ("lblAp1Quiz"), iTween.Hash("x", 1000, "islocal", true, "time", 0.2f, "easetype", "linear"));
		iTween.MoveTo(GameObject.Find ("iconeAp1_Adversario"), iTween.Hash("x", 1280, "islocal", true, "time", 0.2f, "easetype", "linear"));
		
		imagemCategoria.GetComponent<UITexture>().enabled = true;
		iTween.PunchScale (imagemCategoria, iTween.Hash("amount", new Vector3(1.1f,1.1f, 1.1f), "time", 0.5));
		
		yield return new WaitForSeconds(0.2f);
		
		//resetar as posições
		iTween.Stop(GameObject.Find ("iconeAp1_Local"));
		iTween.Stop(GameObject.Find ("iconeAp1_Adversario"));
		
		GameObject.Find ("iconeAp1_Local").transform.localPosition = new Vector3 (-280,100,0);
		// Both icons return to the top row at scale 2, then shrink to 1 while spinning 720 degrees
		// in 0.7 s, as the flash fades in over the same 0.7 s.
		GameObject.Find ("iconeAp1_Adversario").transform.localPosition = new Vector3 (280,100,0);
		
		GameObject.Find ("iconeAp1_Local").transform.localScale = new Vector3 (2,2,2);
		GameObject.Find ("iconeAp1_Adversario").transform.localScale = new Vector3 (2,2,2);
		
		iTween.ScaleTo(GameObject.Find ("iconeAp1_Local"), iTween.Hash("scale", new Vector3 (1,1,1), "time", 0.7f, "easetype", "linear"));
		iTween.ScaleTo(GameObject.Find ("iconeAp1_Adversario"), iTween.Hash("scale", new Vector3 (1,1,1), "time", 0.7f, "easetype", "linear"));
		
		iTween.RotateAdd(GameObject.Find ("iconeAp1_Local"), iTween.Hash("z", 720, "time", 0.7f, "easetype", "linear"));
		iTween.RotateAdd(GameObject.Find ("iconeAp1_Adversario"), iTween.Hash("z", 720, "time", 0.7f, "easetype", "linear"));
		panel.abrir ("panelBgClarao",0);
		
		GameObject.Find ("panelBgClarao").GetComponent<UIPanel>().alpha = 0;
		TweenAlpha.Begin(GameObject.Find ("panelBgClarao"), 0.7f, 1); 
		
		
		yield return new WaitForSeconds(0.7f);
		
		
		//efeito arruaça
		efeito("efeitoArcaneExplosionGreen", panel.Find("panelPartidaOnlineInfo", "lblPartidaInfo_x"), "NGUI");
		
		
		// The flash fades out while the intro panel swaps for the match info panel, so the switch
		// happens under the overlay.
		TweenAlpha.Begin(GameObject.Find ("panelBgClarao"), 0.7f, 0);
		
		panel.fechar ("panelApresentacaoParticipantes1",0);
		panel.abrir ("panelPartidaOnlineInfo",0);
		
		
		camera1_cenario.GetComponent<Camera>().enabled = true;
		
		
		// From the first yield to this point the sequence takes about 1+0.25+0.5+0.5+0.8+0.2+0.7+2
		// = 5.95 s.
		yield return new WaitForSeconds(2);
		
		//ajustar UI para partida
		partidaOnlineSincronizarTelaLocal();
		
		Debug.Log ("término da apresentação dos participantes");
	}
	
	
	//fim da APRESENTAÇÃO
	
	IEnumerator configurarMidiaFornecedor ()
	{
		// Each fornecedor element is expected to hold id and urlIcone children; entries with an
		// empty url are skipped, and downloads run one after another because each one is awaited.
		foreach(XElement xe in Usuario.xdoc.Root.Elements())
		{
			if(xe.Name == "fornecedor")
			{
				string id = xe.Element("id").Value;
				
				string url = xe.Element("urlIcone").Value;
				
				if(!fornecedor.ContainsKey(id) && url != string.Empty)
				{
					WWW www = new WWW(url);
					yield return www;
					
					// The id is checked again after the download because another run of this
					// coroutine may have added it during the yield.
					if (!fornecedor.ContainsKey(id))
					{
						fornecedor.Add(id, (Texture)www.texture);
					}
					www.Dispose();
				}
			}
		}
	}
	
	public void ativarDesativarEfeitos(bool ativar)
	{
		// On low-performance hardware the effects stay off whatever the argument is.
		if(Usuario.hardwareBaixaPerformance())
		ativar =false;
		
		
		camera1_cenario.GetComponent<Glow11.Glow11>().enabled = ativar;
		
		camera1_cenario.GetComponent<BloomAndLensFlares>().enabled = ativar;
		
		if (objetoReplexo)
			objetoReplexo.SetActive(ativar);
	}
	

	
	void OnApplicationPause (bool pauseStatus)
	{
		Debug.Log ("OnApplicationPause:" + Time.time.ToString ());
		
		// Only on resume (pauseStatus false) are player setups reapplied.
		if (!pauseStatus)
			StartCoroutine(fixPlayers ());
	}
	
	public IEnumerator fixPlayers ()
	{
		Debug.Log ("fixPlayers");
		
		GameObject[] gs = GameObject.FindGameObjectsWithTag ("Player");
		
		foreach (GameObject g in gs)
		{
			// Players with an empty configuracao are skipped; the others are reapplied 0.75 s
			// apart.
			if (g.GetComponent<script_customPlayer>().configuracao != string.Empty)
			{
				g.GetComponent<script_customPlayer>().configuracaoAplicar();
				
				yield return new WaitForSeconds(0.75f);
			}
		}
	}
	
	public void atualizarTextoEnergia ()
	{
		// If tituloEnergia exists, tituloTempoEnergia is assumed to exist too; a missing
		// PlayerPrefs key yields an empty string.
		if (panel.Find ("panelPauseVolume", "tituloEnergia"))
		{
			panel.Find ("panelPauseVolume", "tituloEnergia").GetComponent<UILabel>().text = PlayerPrefs.GetString ("tituloEnergia");
			panel.Find ("panelPauseVolume", "tituloTempoEnergia").GetComponent<UILabel>().text = PlayerPrefs.GetString ("tituloTempoEnergia");
		}
	}
	
	public void requisitarInterstitialFimPartida()
	{
	}
	
	/// <summary>
	/// An empty string means no ad provider is ready.
	/// </summary>
	public string provedorVideoAdDisponivel2()
	{
		string provedor = string.Empty;
		
		if(UnityEngine.Advertisements.Advertisement.isReady())
		provedor = "unityads";
		
		Debug.Log("provedorVideoAdDisponivel() = " + provedor);
		return provedor;
	}
	
	public void invokeRepeatingTransicoesCamera()
	{
		
		// Cancelling first keeps repeated calls from stacking schedules; transicoesCamera runs at
		// once and then every 8 s.
		CancelInvoke("transicoesCamera");
		InvokeRepeating("transicoesCamera", 0, 8f);
	}
	
	
	public void direcionarGoogleAnalyticsParaAppCorreto()
	{
		StartCoroutine(direcionarGoogleAnalyticsParaAppCorreto_coroutine());
	}
	
	IEnumerator direcionarGoogleAnalyticsParaAppCorreto_coroutine()
	{
		// Polls once a second, up to 180 times, for the Analytics object; once it appears, the
		// remaining iterations do not yield, so the loop ends in the same frame.
		for (int j = 1; j <= 180; j++)	//180s = 3min
		{
			//utilizar componentes conforme app selecionado pelo usuário
			if(GameObject.Find ("Analytics") == null)
			{
				yield return new WaitForSeconds(1);
			}
			
		}
		
		
		if(GameObject.Find ("Analytics") != null)
		{
			// Only the two listed apps get a name and tracking ID; any other app keeps the
			// component's own values but still gets the version and is enabled.
			if(Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_Biblia_Legal_GRATIS)
			{
				GameObject.Find ("Analytics").GetComponent<Analytics>().appName = "Max Quiz - Bible";
				GameObject.Find ("Analytics").GetComponent<Analytics>().trackingID = "UA-00000000-2";
			}
			else if(Usuario.aplicativoSelecionado == Usuario.aplicativo.Max_Quiz_GRATIS)
			{
				GameObject.Find ("Analytics").GetComponent<Analytics>().appName = "Max Quiz";
				GameObject.Find ("Analytics").GetComponent<Analytics>().trackingID = "UA-00000000-1";
			}
			
			GameObject.Find ("Analytics").GetComponent<Analytics>().appVersion = Usuario.versaoLocal;
			
			
			// The component is enabled only after its name, ID and version have been set.
			GameObject.Find ("Analytics").GetComponent<Analytics>().enabled = true; //ativa o google analytics
			
		}
	}
	
}
