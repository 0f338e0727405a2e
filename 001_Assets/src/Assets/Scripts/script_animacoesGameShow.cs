/*
 * Runs the scripted intro sequences of the game show and, once a match starts, the repeating
 * camera cutaways around the stage. Each intro variant starts music and a presenter animation,
 * then coroutine steps move the presenter, the cameras and the logo, and check abortarIntroducao
 * after each wait. aberturaPartida2_4, 3_1, 4_1 and 5_1 each end by starting aberturaPartida1_5,
 * the logo reveal, which either hands control to gerenciadorGameShow for online modes or runs a
 * continuation that ends in terminarApresentacao and gerenciadorGameShow.iniciarPartidaJogo. After
 * that, iniciarAnimacoesTransicaoCameraJogo picks a camera cycle from focoCamera and modo; the
 * cycles share aguardandoRespostaStatus and read their poses from scene objects with numbered
 * children named "a" and "b".
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Every camera pose, panel, sound and effect is found by scene path or name at the moment it is
/// needed, so renaming an object in the scene breaks the step that looks it up.
/// </summary>
public class script_animacoesGameShow : MonoBehaviour {
	
	//transform principal que contem as animacoes do apresentador
	public Transform containerApresentador;
	/// <summary>
	/// camera1_cenario is the main camera that every cutaway moves; camera2_cenario is used only as
	/// a temporary orbit camera in aberturaPartida2_3; camera3_cenario renders the logo reveal and
	/// is switched on and off around it.
	/// </summary>
	public Transform camera1_cenario, camera2_cenario, camera3_cenario;
	
	public script_gerenciadorGameShow gerenciadorGameShow;
	/// <summary>
	/// Each intro coroutine checks this flag after its waits and stops at the next check once it is
	/// true, so setting it ends a running intro without stopping it at once.
	/// </summary>
	public bool                       abortarIntroducao;
	
	/// <summary>
	/// Step counter, from 1 to 4, for the match and championship cutaway cycles; both cycles
	/// advance the same counter, and terminarApresentacao puts it back to 1.
	/// </summary>
	private int aguardandoRespostaStatus = 1;
	/// <summary>
	/// Delay read from the "reflexo" object in Start, so it can be put back after a slow-motion
	/// step has set it to 0.
	/// </summary>
	private float reflexoAtualizacaoDelayOriginal;
	
	/// <summary>
	/// The references set here replace whatever was assigned in the Inspector; the reflection delay
	/// is cached only when a "reflexo" object exists, otherwise it stays 0.
	/// </summary>
	private void Start(){
		containerApresentador = GameObject.Find("_animacoes/containerApresentador").transform;
		gerenciadorGameShow = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>();
		
		if(GameObject.Find("reflexo"))
			reflexoAtualizacaoDelayOriginal = GameObject.Find("reflexo").GetComponent<PlanarRealtimeReflection>().atualizacaoDelay;
	}
	
	/// <summary>
	/// Does nothing when the scene has no "reflexo" object, so the slow-motion steps also work in
	/// scenes without the reflection.
	/// </summary>
	private void alterarReflexoDelay(float delay){
		if(GameObject.Find("reflexo"))
			GameObject.Find("reflexo").GetComponent<PlanarRealtimeReflection>().atualizacaoDelay = delay;
			
	}
	
	/// <summary>
	/// Starts intro variant 1: the presenter container is reset to zero rotation, the run clip is
	/// sped up to 1.5, and the clip "aberturaPartida1_1" plays on this object's own Animation while
	/// the presenter runs.
	/// </summary>
	public void aberturaPartida1_1(){
		camera1_cenario.GetComponent<script_olharPara>().enabled = false;
		GameObject.Find("musicaAbertura2").GetComponent<AudioSource>().Play();
		containerApresentador.eulerAngles = new Vector3(0,0,0);
		fug.v3(containerApresentador.Find("apresentador/base3"), fug.v3Prop.eulerAngles, fug.v3TipoValor.y, 180);
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>()["run"].speed = 1.5f;
		// Here the scene timing comes from the clip played on this object; the steps
		// aberturaPartida1_2 to 1_4 are iterators, so their bodies run only when they are started
		// as coroutines.
		GetComponent<Animation>().Play("aberturaPartida1_1");
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().Play("run");
	}
	/// <summary>
	/// Flip, then after 1.6 s turns the container to y 180 over 0.75 s and crossfades into the
	/// pointing clip at 1.5 times speed.
	/// </summary>
	private IEnumerator aberturaPartida1_2(){
		if(abortarIntroducao)
			yield break;
		transform.Find("containerApresentador/apresentador/base3").GetComponent<Animation>().CrossFade("parkourSaltoCambalhota2");	
		yield return new WaitForSeconds(1.6f);
		if(abortarIntroducao)
			yield break;
		iTween.RotateTo(transform.Find("containerApresentador").gameObject, iTween.Hash("y", 180, "time", 0.75f));
		transform.Find("containerApresentador/apresentador/base3").GetComponent<Animation>()["apontamento2"].speed = 1.5f;
		transform.Find("containerApresentador/apresentador/base3").GetComponent<Animation>().CrossFade("apontamento2");
	}
	/// <summary>
	/// Slow-motion step: it drops timeScale to 0.1 and sets the reflection delay to 0 for the
	/// freeze; aberturaPartida1_4 is the step that puts both back.
	/// </summary>
	private IEnumerator aberturaPartida1_3(){
		if(abortarIntroducao)
			yield break;
		//efeito frezze time  
		Time.timeScale = 0.1f;
		// Until aberturaPartida1_4 runs, time stays at 0.1 scale.
		alterarReflexoDelay(0);
	} 
	/// <summary>
	/// Ends the freeze of aberturaPartida1_3: happy eyes and default expression, timeScale back to
	/// 1, original reflection delay, then two 1 s waits, each followed by an abort check, before
	/// the eyes go back to "padrao".
	/// </summary>
	private IEnumerator aberturaPartida1_4(){
		if(abortarIntroducao)
			yield break;
		
		containerApresentador.Find("apresentador").GetComponent<script_olhos>().mudarImagem("feliz");
		containerApresentador.Find("apresentador").GetComponent<script_expressao>().padrao();
		
		// The waits below are in scaled time, so this reset must come first or each 1 s wait would
		// last ten times longer in real time at scale 0.1.
		Time.timeScale = 1;
		alterarReflexoDelay(reflexoAtualizacaoDelayOriginal);
		yield return new WaitForSeconds(1);
		if(abortarIntroducao)
			yield break;
		
		yield return new WaitForSeconds(1);
		if(abortarIntroducao)
			yield break;
		containerApresentador.Find("apresentador").GetComponent<script_olhos>().mudarImagem("padrao");
	}
	/// <summary>
	/// Logo reveal shared by the intro variants: the stage flares go off, camera3 shows the logo
	/// zooming in and spinning, flashes and glow play for three 0.1 s beats, camera1 starts a slow
	/// pull-back, and after 10 s in recording mode or 2 s otherwise control moves to the online
	/// sync or to the continuation coroutine.
	/// </summary>
	private IEnumerator aberturaPartida1_5(){
		if(abortarIntroducao)
			yield break;
		
		GameObject.Find("flare1").GetComponent<Light>().enabled = false;
		GameObject.Find("flare2").GetComponent<Light>().enabled = false;
		GameObject.Find("flare3").GetComponent<Light>().enabled = false;
		GameObject.Find("flare4").GetComponent<Light>().enabled = false;
		
		// Recording mode hides the subtitle label and sets a fixed scale and local position for
		// the two logo objects; the scale is written both before and after the position.
		if(gerenciadorGameShow.modoGravaocaoVideo){
			GameObject.Find("txtLogoSubTitulo").GetComponent<UILabel>().enabled = false;
			
			GameObject.Find("maxQuizBmp").transform.localScale =    new Vector3(5.593706f, 4.852646f, 2.011338f);
			GameObject.Find("mq3dLogo_max").transform.localScale =  new Vector3(4.876565f, 5.249565f, 4.70028f);
			
			GameObject.Find("maxQuizBmp").transform.localPosition =   new Vector3(0, 0.22591f, -0.94912f);
			GameObject.Find("mq3dLogo_max").transform.localPosition = new Vector3(0.40053f, 0.41715f, -0.96278f);
			
			GameObject.Find("maxQuizBmp").transform.localScale = new Vector3(5.593706f, 4.852646f, 2.011338f);
			GameObject.Find("mq3dLogo_max").transform.localScale = new Vector3(4.876565f, 5.249565f, 4.70028f);
		}
		
		// The logo starts small, scale 0.1, and far out; it grows to scale 1 in 0.1 s while it
		// moves to local z 7 and turns -360 degrees over 0.5 s, all linear.
		camera3_cenario.GetComponent<Camera>().enabled = true;
		fug.v3(camera3_cenario.Find("logoCompleto"), fug.v3Prop.localPosition, fug.v3TipoValor.z, 40);
		camera3_cenario.Find("logoCompleto/logo").localScale = new Vector3(0.1f, 0.1f, 0.1f);
		GameObject.Find("txtLogoSubTitulo").GetComponent<UILabel>().enabled = false;
		//ativando raio de luz na logo
		gerenciadorGameShow.ativarDesativarLogoFlareSpot(true);
		//aplicar escala
		iTween.ScaleTo(camera3_cenario.Find("logoCompleto/logo").gameObject, iTween.Hash("scale", new Vector3(1, 1, 1), "time", 0.1f));
		//mover 
		iTween.MoveTo(camera3_cenario.Find("logoCompleto").gameObject, iTween.Hash("z", 7, "islocal", true, "easetype", "linear", "time", 0.5f));
		//rotacionar
		iTween.RotateAdd(camera3_cenario.Find("logoCompleto").gameObject, iTween.Hash("y", -360, "islocal", true, "easetype", "linear", "time", 0.5f));
		//bloquear video de resumo caso tenha iniciado pra nao atrapalhar a exibicao do Mq3d
		script_tecla.removerVolta();
		// desativar panel que exibe o btn Inteterromper animacao
		GameObject.Find("panelInterromperAnimacao").GetComponent<UIPanel>().enabled = false;
		// desativar btn que Inteterrompe animacao
		GameObject.Find("db_btnHMGSInterromperAnimacaoClick").GetComponent<Collider>().enabled = false;
		// From here on the interrupt panel and its button collider are off, so the rest of the
		// reveal can only be stopped through abortarIntroducao.
		yield return new WaitForSeconds(0.5f); 
		if(abortarIntroducao)
			yield break;
		// Outside recording mode the subtitle is placed at local z -7 and bounces in to -0.2125588
		// over 1 s before it is shown; in recording mode it stays hidden, as set above.
		if(!gerenciadorGameShow.modoGravaocaoVideo){
			//posiconar logo no Z
			fug.v3(GameObject.Find("txtLogoSubTitulo").transform, fug.v3Prop.localPosition, fug.v3TipoValor.z, -7);
			iTween.MoveTo(GameObject.Find("txtLogoSubTitulo"), iTween.Hash("z", -0.2125588f,  "islocal", true, "easetype", "easeOutBounce", "time", 1));
			//exibe logo subtitulo
			GameObject.Find("txtLogoSubTitulo").GetComponent<UILabel>().enabled = true;
		}
		//rotacionar logo inicial
		camera3_cenario.Find("logoCompleto").transform.eulerAngles = new Vector3(0, 180, 0);
		// Slow drift after the spin: 20 degrees about y and 10 about x over 5 s, starting from a
		// world rotation of y 180.
		iTween.RotateAdd(camera3_cenario.Find("logoCompleto").gameObject, iTween.Hash("y", -20, "x", 10, "islocal", true, "easetype", "linear", "time", 5));
		
		GameObject.Find("explosaoLogo").GetComponent<AudioSource>().Play();
		// g11 stays null on low-performance hardware; every later use of it sits inside the same
		// hardwareBaixaPerformance check.
		Glow11.Glow11 g11 = null;
		if(!Usuario.hardwareBaixaPerformance()){
			//efeito de brilho no clarao 
			g11 = GameObject.Find("_animacoes/Main Camera3").GetComponent<Glow11.Glow11>();
			g11.settings.outerStrength = 3;
			g11.settings.innerStrength = 5;
		}
		// The flash background panel opens here and closes after the loop below, so it covers the
		// three flash beats of about 0.3 s in total.
		panel.abrir("panelBgClarao", 4, 0.3f);
		
		// Three beats: on capable hardware each beat makes two flash copies from the scene
		// references at pontoFlash1, turned 90 degrees about x, then waits 0.1 s; on
		// low-performance hardware only the waits run.
		for(int i = 1; i <= 3; i++){
			if(!Usuario.hardwareBaixaPerformance()){
				//flash 
				Transform flash1 = (Transform) Transform.Instantiate(GameObject.Find("loader_cenario/cenarioDesafioBiblico/efeitoFlash1").GetComponent<script_itemReferencia>().item);
				Transform flash2 = (Transform) Transform.Instantiate(GameObject.Find("loader_cenario/cenarioDesafioBiblico/efeitoFlash2").GetComponent<script_itemReferencia>().item);
				flash1.position = camera3_cenario.Find("pontoFlash1").transform.position;
				flash2.position = camera3_cenario.Find("pontoFlash1").transform.position;
				flash1.eulerAngles = new Vector3(90, 0, 0);
				flash2.eulerAngles = new Vector3(90, 0, 0);
				//joga pra tela 3
				fug.aplicarLayer(flash1, "efeito3d");
			}
				// An abort during the flashes first sets the glow strengths back to 1, since the 3
				// and 5 set above would otherwise stay on the camera.
				yield return new WaitForSeconds(0.1f);
				if(abortarIntroducao){
					if(!Usuario.hardwareBaixaPerformance()){
						//seta efeito  
						g11.settings.outerStrength = 1;
						g11.settings.innerStrength = 1;
					}
					yield break;
				}
		}
		// The flashes are over, so the panel closes, the presenter stops talking, and camera1
		// starts a 7 s move to local (0, 4, -12) that aberturaPartida1_5_continuacao stops.
		panel.fechar("panelBgClarao", 4, 0.3f);
		//inciar animacoes finais e exibicao do jogo
		//parando apresentador de falar
		containerApresentador.Find("apresentador").GetComponent<script_expressao>().pararDeFalar();
		
			
		
		// Because the move is 7 s long and the wait below is only 2 s outside recording mode, the
		// continuation cuts it off partway.
		iTween.MoveTo(camera1_cenario.gameObject, iTween.Hash("position", new Vector3(0,4,-12), "islocal", true, "time", 7));
		//particulas reflexo 
		if(!Usuario.hardwareBaixaPerformance()){
			GameObject.Find("_animacoes/Main Camera3/logoCompleto/logo/Particle System").GetComponent<Renderer>().enabled = true;
			camera1_cenario.GetComponent<BlurEffect>().enabled = true;
			//seta efeito  
			g11.settings.outerStrength = 1;
			g11.settings.innerStrength = 1;
		}
		//espera o efeito de fumaca terminar
		
		if(gerenciadorGameShow.modoGravaocaoVideo){
			// Recording mode holds the logo for 10 s before moving on, instead of the normal 2 s.
			yield return new WaitForSeconds(10);
		}else{
			yield return new WaitForSeconds(2);
		}
		if(abortarIntroducao){
			yield break;
		}
		// In both online modes the coroutine stops here and hands off to
		// gerenciadorGameShow.partidaOnlineSincronizarTelaLocal; the continuation is not started
		// from this method.
		if(gerenciadorGameShow.modo == modoJogo.campeonatoOnline || gerenciadorGameShow.modo == modoJogo.partidaDesafioOnline){
			gerenciadorGameShow.partidaOnlineSincronizarTelaLocal();
			//continuacao freada enquanto aguarda outros players aguardarem chegada das fases e exibe infoVersus
		}else{
			// Offline path: the continuation fades the applause and closes the logo screen.
			StartCoroutine(aberturaPartida1_5_continuacao());
		}
		
	}
	
	/// <summary>
	/// Over 1 s it fades the applause volume to 0 while the logo slides to local z -0.5, then sets
	/// the volume back from the effects slider before it stops the sound, so the next play of
	/// "aplausos" uses the user's volume again.
	/// </summary>
	public IEnumerator aberturaPartida1_5_continuacao(){
		iTween.AudioTo(GameObject.Find("aplausos"), iTween.Hash("volume", 0, "time", 1));
		iTween.MoveTo(camera3_cenario.Find("logoCompleto").gameObject, iTween.Hash("z", -0.5f, "islocal", true, "easetype", "linear", "time", 1));
		
		GameObject.Find("slide").GetComponent<AudioSource>().Play();
		yield return new WaitForSeconds(1);
		if(abortarIntroducao)
			yield break;
		
		//aletrar o volume para o settado pelo usuario, novamente
		GameObject.Find("aplausos").GetComponent<AudioSource>().volume = panel.Find("panelVolume", "sliderEfeitos").GetComponent<UISlider>().value;
		
		//PARANDO SOM 
		GameObject.Find("aplausos").GetComponent<AudioSource>().Stop();
		// The logo camera goes off and camera1's pull-back tween from aberturaPartida1_5 is
		// stopped, along with its blur and look script.
		camera3_cenario.GetComponent<Camera>().enabled = false;
		
		
		iTween.Stop(camera1_cenario.gameObject);
		camera1_cenario.GetComponent<BlurEffect>().enabled = false;
		camera1_cenario.GetComponent<script_olharPara>().enabled = false;
		//TELA DE ABERTURA DO TRIVIAL FINALIZADA
		//iniciar animacores adicinais caso tonoe de abertura original
		
		if(Application.loadedLevelName == "_aberturas"){
			//mostrar telao
			GameObject.Find("panelBgPadrao").GetComponent<UIPanel>().enabled = true;
			// In the "_aberturas" scene the sequence ends by showing the openings panels, and
			// terminarApresentacao is not called, so no match starts.
			GameObject.Find("panelAberturas").GetComponent<UIPanel>().enabled = true;
		}else{
			// In any other scene the intro leads straight into the match.
			terminarApresentacao();
		}
	}
	
	
	/// <summary>
	/// Ends the intro behind a 2 s transition panel: it closes the online info and default
	/// background panels, turns the logo camera off, stops camera1's tween, and makes each player's
	/// HeadLookController target the presenter's head before it calls terminarApresentacao.
	/// </summary>
	public IEnumerator aberturaPartida1_5b_continuacao(){
		
		// The wait matches the 2 s open time of the transition panel, so the panels below close
		// only once the screen is covered.
		panel.abrir("panelTransicao", 4, 2f);
		yield return new WaitForSeconds(2);
		
		panel.fechar("panelPartidaOnlineInfo");
		panel.fechar("panelBgPadrao");
		panel.fechar("panelTransicao", 4, 2f);
		camera3_cenario.GetComponent<Camera>().enabled = false;
		
		iTween.Stop(camera1_cenario.gameObject);
		camera1_cenario.GetComponent<script_olharPara>().enabled = false;
		
		// player1 is taken to exist; player2 is set up only when it is found, so single-player
		// scenes skip it.
		GameObject.Find("player1").GetComponent<HeadLookController>().targetObjeto = 
			GameObject.Find("apresentador/base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/Head").transform;
		GameObject.Find("player1").GetComponent<HeadLookController>().enabled = true;
		if(GameObject.Find("player2")){
			GameObject.Find("player2").GetComponent<HeadLookController>().targetObjeto = 
				GameObject.Find("apresentador/base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/Head").transform;
			GameObject.Find("player2").GetComponent<HeadLookController>().enabled = true;
		}
		
		//TELA DE ABERTURA DO TRIVIAL FINALIZADA
		
		terminarApresentacao();
		
	}
	
	
	
	/// <summary>
	/// Starts intro variant 2 in the same way as variant 1, with different music, the presenter
	/// base facing y 0, and the clip "aberturaPartida2_1" on this object.
	/// </summary>
	public void aberturaPartida2_1(){
		camera1_cenario.GetComponent<script_olharPara>().enabled = false;
		//mudando musica de fundo
		GameObject.Find("musicaAbertura1").GetComponent<AudioSource>().Play();
		containerApresentador.eulerAngles = new Vector3(0,0,0);
		// The base is given y 0 here, while variant 1 gives it 180.
		fug.v3(containerApresentador.Find("apresentador/base3"), fug.v3Prop.eulerAngles, fug.v3TipoValor.y, 0);
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>()["run"].speed = 1.5f;
		GetComponent<Animation>().Play("aberturaPartida2_1");
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().Play("run");
		
	}
	
	/// <summary>
	/// A plain method, not a coroutine: it plays the obstacle jump and queues a crossfade back into
	/// the run clip, so the run resumes after the jump without a wait.
	/// </summary>
	private void aberturaPartida2_2(){
		if(abortarIntroducao)
			return;
		//efeito de pulo sobre o obstaculo
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().Play("parkourSaltoObstaculo1");
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().CrossFadeQueued("run");
	}
	
	/// <summary>
	/// The presenter starts a spin, and 1.2 s later time slows to 0.175 while a temporary pivot on
	/// the presenter carries camera2 around him; camera1 is then restored and aberturaPartida2_4
	/// continues the sequence.
	/// </summary>
	private IEnumerator aberturaPartida2_3(){
		if(abortarIntroducao)
			yield break;
		//efeito do gyro
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().CrossFade("parkourGiroParafuso1");
		yield return new WaitForSeconds(1.2f);
		if(abortarIntroducao)
			yield break;
		
		//freezee time e anima gyro cam  
		//como camera nao esta na mesma posicao que o personagem, faco uma câmera nova na posicao dele 
		Time.timeScale = 0.175f;
		// The reflection delay is set to 0 for the slow-motion part; aberturaPartida2_4 sets both
		// it and timeScale back.
		alterarReflexoDelay(0);
		
		// A new empty object at the presenter, parented to him, is the pivot; turning it turns the
		// child camera2 around the presenter.
		GameObject goMatrix = new GameObject();
		goMatrix.transform.position = containerApresentador.Find("apresentador").position;
		goMatrix.transform.parent = containerApresentador.Find("apresentador");
		
		// camera2 first copies camera1's pose so the switch between them shows no jump, and only
		// then is parented to the pivot so it keeps that offset.
		camera2_cenario.position = camera1_cenario.position;
		camera2_cenario.rotation = camera1_cenario.rotation;
		camera2_cenario.parent = goMatrix.transform;
		camera2_cenario.GetComponent<Camera>().enabled = true;
		camera2_cenario.gameObject.SetActive(true);
		// Only one of the two cameras is active at a time; camera1 comes back on once the orbit
		// ends.
		camera1_cenario.gameObject.SetActive(false);
		
		// The orbit ignores timeScale, so it runs 180 degrees in 3 real seconds while everything
		// else is slowed.
		iTween.RotateAdd(goMatrix, iTween.Hash("y", 180, "islocal", true, "ignoretimescale", true,  "easetype", "linear", "time", 3));
		
		// WaitForSeconds counts scaled time, so 1.75 × 0.175 = 0.30625 scaled seconds is about
		// 1.75 real seconds; the orbit has then covered 180 × 1.75 / 3 = 105 degrees when the
		// cameras swap back.
		yield return new WaitForSeconds(1.75f * Time.timeScale);
		camera2_cenario.gameObject.SetActive(false);
		camera1_cenario.gameObject.SetActive(true);
		// camera2 goes back under camera1's parent before the pivot is destroyed, since destroying
		// the pivot would destroy its children as well.
		camera2_cenario.parent = camera1_cenario.parent;
		Destroy(goMatrix);
		
		
		if(abortarIntroducao)
			yield break;
		// The abort check comes after the clean-up, so an abort still leaves camera1 active and
		// the pivot gone, but skips the step that puts back normal time.
		StartCoroutine(aberturaPartida2_4());
	}
	/// <summary>
	/// Puts back normal time and the reflection delay, then the presenter points at 3 times speed
	/// while the container turns back to y 0 over 1 s, and after 0.75 s the shared logo reveal
	/// begins.
	/// </summary>
	private IEnumerator aberturaPartida2_4(){
		//restaurando freeze
		
		containerApresentador.Find("apresentador").GetComponent<script_expressao>().padrao();
		
		// This comes before the waits, because at 0.175 scale each 0.75 s wait would take more
		// than 4 real seconds.
		Time.timeScale = 1;
		alterarReflexoDelay(reflexoAtualizacaoDelayOriginal);
		yield return new WaitForSeconds(0.75f);
		if(abortarIntroducao)
			yield break;
		transform.Find("containerApresentador/apresentador/base3").GetComponent<Animation>()["apontamento2"].speed = 3f;
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().CrossFade("apontamento2");
		
		iTween.RotateTo(transform.Find("containerApresentador").gameObject, iTween.Hash("y", 0, "time", 1));
		
		yield return new WaitForSeconds(0.75f);
		if(abortarIntroducao)
			yield break;
		StartCoroutine(aberturaPartida1_5());
	}
	
	
	/// <summary>
	/// Intro variant 3, a dance: the presenter runs three dance clips at fixed stage positions
	/// while camera1 follows him through script_olharPara and cuts between set poses, then ends at
	/// the standard front pose pointing, before the shared logo reveal.
	/// </summary>
	public IEnumerator aberturaPartida3_1(){
		camera1_cenario.GetComponent<script_olharPara>().enabled = false;
		GameObject.Find("musicaAbertura4").GetComponent<AudioSource>().Play();
		// The container's local y changes for each dance clip (1.42, 1.65, 1.49), so each clip
		// sits at its own height.
		containerApresentador.localPosition = new Vector3(0, 1.42f, -16.726f);
		containerApresentador.eulerAngles = new Vector3(0,0,0);
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>()["danca3"].speed = 1.5f;
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>()["danca1"].speed = 1.8f;
		
		
		// The look script aims camera1 at the container; it is turned off again before the final
		// pose is set.
		camera1_cenario.GetComponent<script_olharPara>().enabled = true;
		camera1_cenario.GetComponent<script_olharPara>().destino = containerApresentador;
		
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().Play("danca2");
		camera1_cenario.localPosition = new Vector3(4.1f,3.2f,-18.8f);
		iTween.MoveTo(camera1_cenario.gameObject, iTween.Hash("position", new Vector3(3.4f,4.5f,-8.3f),  "islocal", true, "time", 1.5f));
		
		// Each wait matches the length of the camera move started before it, 1.5 s here, so
		// iTween.Stop after it only ends a tween that has already finished.
		yield return new WaitForSeconds(1.5f);
		if(abortarIntroducao)
			yield break;
		// This cut jumps straight to a pose with no tween; the stop clears anything left from the
		// previous move.
		iTween.Stop(camera1_cenario.gameObject);
		containerApresentador.localPosition = new Vector3(0, 1.65f, -16.726f);
		containerApresentador.Find("apresentador").GetComponent<script_expressao>().muitoFeliz();
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().Play("danca3");
		camera1_cenario.localPosition = new Vector3(-2.2f ,1.93f, -12.75f);
		
		yield return new WaitForSeconds(1.2f);
		if(abortarIntroducao)
			yield break;
		
		iTween.Stop(camera1_cenario.gameObject);
		containerApresentador.localPosition = new Vector3(0, 1.49f, -16.726f);
		containerApresentador.Find("apresentador").GetComponent<script_expressao>().padrao();
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().Play("danca1");
		camera1_cenario.localPosition = new Vector3(-3.67f,10,-20.15f);
		iTween.MoveTo(camera1_cenario.gameObject, iTween.Hash("position", new Vector3(-2.58f ,2f, -13f),  "islocal", true, "time", 2.8f));
		
		yield return new WaitForSeconds(2.8f);
		if(abortarIntroducao)
			yield break;
		
		// Final pose shared with variant 4: the look script is off, so the rotation of y 180 set
		// here holds at local (0, 2.4, -13.3).
		camera1_cenario.GetComponent<script_olharPara>().enabled = false;
		iTween.Stop(camera1_cenario.gameObject);
		camera1_cenario.localPosition = new Vector3(0, 2.4f, -13.3f);
		camera1_cenario.eulerAngles = new Vector3(0, 180, 0);
		transform.Find("containerApresentador/apresentador/base3").GetComponent<Animation>()["apontamento2"].speed = 2.5f;
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().Play("apontamento2");
		
		
		
		yield return new WaitForSeconds(1);
		if(abortarIntroducao)
			yield break;
		StartCoroutine(aberturaPartida1_5());
	}
	
	
	/// <summary>
	/// Intro variant 4, exercises: four exercise clips sped up to 1.5, with camera1 cutting between
	/// linear 1.5 s to 1.75 s moves and the face switching between pain and default, before the
	/// front pose and the shared logo reveal.
	/// </summary>
	public IEnumerator aberturaPartida4_1(){
		GameObject.Find("musicaAbertura3").GetComponent<AudioSource>().Play();
		containerApresentador.localPosition = new Vector3(0, 1.49f, -16.726f);
		containerApresentador.eulerAngles = new Vector3(0,0,0);
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>()["exercicioAbdominal"].speed = 1.5f;
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>()["exercicioFlexao"].speed = 1.5f;
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>()["exercicioPolichinelo"].speed = 1.5f;
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>()["exercicioAquecimento"].speed = 1.5f;
		
		// Camera1 keeps looking at the container through every cut until the front pose turns the
		// look script off.
		camera1_cenario.GetComponent<script_olharPara>().enabled = true;
		camera1_cenario.GetComponent<script_olharPara>().destino = containerApresentador;
		
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().Play("exercicioAquecimento");
		camera1_cenario.localPosition = new Vector3(4.1f,3.2f,-18.8f);
		iTween.MoveTo(camera1_cenario.gameObject, iTween.Hash("position", new Vector3(3.4f,4.5f,-8.3f), "easetype", "linear", "islocal", true, "time", 1.75f));
		
		yield return new WaitForSeconds(1.75f);
		if(abortarIntroducao)
			yield break;
		
		// Each stage stops the previous camera tween before it places the camera for the next cut,
		// so an old move cannot go on from the new start point.
		iTween.Stop(camera1_cenario.gameObject);
		containerApresentador.Find("apresentador").GetComponent<script_olhos>().mudarImagem("dor");
		containerApresentador.Find("apresentador").GetComponent<script_expressao>().triste();
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().Play("exercicioFlexao");
		camera1_cenario.localPosition = new Vector3(-2.2f ,1.58f, -14.3f);
		iTween.MoveTo(camera1_cenario.gameObject, iTween.Hash("position", new Vector3( 2.6f ,1.93f, -12.75f), "easetype", "linear", "islocal", true, "time", 1.75f));
		
		yield return new WaitForSeconds(1.75f);
		if(abortarIntroducao)
			yield break;
		
		containerApresentador.Find("apresentador").GetComponent<script_olhos>().mudarImagem("padrao");
		containerApresentador.Find("apresentador").GetComponent<script_expressao>().fala6();
		iTween.Stop(camera1_cenario.gameObject);
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().Play("exercicioPolichinelo");
		camera1_cenario.localPosition = new Vector3(4.1f,3.2f,-18.8f);
		iTween.MoveTo(camera1_cenario.gameObject, iTween.Hash("position", new Vector3(3.4f,4.5f,-8.3f), "easetype", "linear", "islocal", true, "time", 1.5f));
		
		yield return new WaitForSeconds(1.5f);
		
		if(abortarIntroducao)
			yield break;
		iTween.Stop(camera1_cenario.gameObject);
		containerApresentador.Find("apresentador").GetComponent<script_olhos>().mudarImagem("dor");
		containerApresentador.Find("apresentador").GetComponent<script_expressao>().muitoTriste();
		camera1_cenario.localPosition = new Vector3(-1.8f ,4.91f, -17.2f);
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().Play("exercicioAbdominal");
		iTween.MoveTo(camera1_cenario.gameObject, iTween.Hash("position", new Vector3(-2.58f ,2f, -13f), "easetype", "linear", "islocal", true, "time", 1.5f));
		
		
		yield return new WaitForSeconds(1.5f);
		if(abortarIntroducao)
			yield break;
		
		containerApresentador.Find("apresentador").GetComponent<script_olhos>().mudarImagem("padrao");
		containerApresentador.Find("apresentador").GetComponent<script_expressao>().padrao();
		//goback to originao position 
		iTween.Stop(camera1_cenario.gameObject);
		// Same end pose as variant 3, but the pointing clip runs at 3 times speed, not 2.5.
		camera1_cenario.GetComponent<script_olharPara>().enabled = false;
		camera1_cenario.localPosition = new Vector3(0, 2.4f, -13.3f);
		camera1_cenario.eulerAngles = new Vector3(0, 180, 0);
		transform.Find("containerApresentador/apresentador/base3").GetComponent<Animation>()["apontamento2"].speed = 3f;
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().Play("apontamento2");
		
		
		containerApresentador.Find("apresentador").GetComponent<script_expressao>().padrao();
		
		yield return new WaitForSeconds(0.75f);
		if(abortarIntroducao)
			yield break;
		StartCoroutine(aberturaPartida1_5());
	}
	
	
	/// <summary>
	/// Intro variant 5, parkour: the presenter starts off to one side turned y 195, and camera1
	/// tracks the Armature bone of the model while the container is moved by iTween in world space
	/// through a spin and a big jump to the front of the stage.
	/// </summary>
	public IEnumerator aberturaPartida5_1(){
		GameObject.Find("musicaAbertura5").GetComponent<AudioSource>().Play();
		containerApresentador.localPosition = new Vector3(6.45f, 3f, 0.65f);
		containerApresentador.eulerAngles = new Vector3(0,195,0);
		
		
		camera1_cenario.GetComponent<script_olharPara>().enabled = true;
		// Here the look target is the skeleton root, not the container, so the camera follows the
		// animated body during the flips.
		camera1_cenario.GetComponent<script_olharPara>().destino = containerApresentador.Find("apresentador/base3/Armature").transform;
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().Play("parkourEstrela");
		camera1_cenario.localPosition = new Vector3(5.6f,3.1f,-5.1f);
		iTween.MoveTo(camera1_cenario.gameObject, iTween.Hash("position", new Vector3(7.2f,3.66f,-11.84f), "islocal", true, "easetype", "linear", "time", 4));
		
		yield return new WaitForSeconds(1);
		if(abortarIntroducao)
			yield break;
		// These container moves have no "islocal", so the positions are world coordinates, unlike
		// the local placements used by the other variants.
		iTween.MoveTo(containerApresentador.gameObject, iTween.Hash("position", new Vector3(5.8f, 1.9f , -2.67f), "easetype", "linear", "time", 1));
		
		yield return new WaitForSeconds(1);
		if(abortarIntroducao)
			yield break;
		// print writes to the Unity console; the container's move is stopped before the spin
		// starts.
		iTween.Stop(containerApresentador.gameObject);
		print ("parkourGiroParafuso2");
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().CrossFade("parkourGiroParafuso2");
		
		yield return new WaitForSeconds(0.5f);
		if(abortarIntroducao)
			yield break;
		
		iTween.MoveTo(containerApresentador.gameObject, iTween.Hash("position", new Vector3(5.3f,0.8f,-4.7f), "easetype", "linear", "time", 1.5f));
		
		yield return new WaitForSeconds(2.2f);
		if(abortarIntroducao)
			yield break;
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().CrossFade("puloGigante");
		// The jump and camera moves run at once, 1.5 s and 2 s long, and the 2.1 s wait lets both
		// finish before the presenter turns front.
		iTween.MoveTo(containerApresentador.gameObject, iTween.Hash("position", new Vector3(0f,1.6f ,-15f), "easetype", "linear", "time", 1.5f));
		iTween.MoveTo(camera1_cenario.gameObject, iTween.Hash("position", new Vector3(0,3.44f,-8.4f), "easetype", "linear", "time", 2));
		
		yield return new WaitForSeconds(2.1f);
		if(abortarIntroducao)
			yield break;
		// Sets the rotation back to zero at once, since the container was turned y 195 at the
		// start.
		containerApresentador.eulerAngles = new Vector3(0,0,0);
		transform.Find("containerApresentador/apresentador/base3").GetComponent<Animation>()["apontamento2"].speed = 1.5f;
		containerApresentador.Find("apresentador/base3").GetComponent<Animation>().CrossFade("apontamento2");
		yield return new WaitForSeconds(1.5f);
		if(abortarIntroducao)
			yield break;
		
		StartCoroutine(aberturaPartida1_5());
	}
	
	
	/// <summary>
	/// Ends any intro: both scene cameras are put back under this object, wherever the intro left
	/// them, the presenter stops talking, the cutaway step counter is set to 1, and the manager
	/// starts the match.
	/// </summary>
	public void terminarApresentacao(){
		//disassociando os cenarios da Apresentacacao x animacao dos videos de abertura 
		camera1_cenario.parent = transform;
		// camera2 may still be the one parented during the orbit of aberturaPartida2_3, so it is
		// reset here as well.
		camera2_cenario.parent = transform;
		
		containerApresentador.Find("apresentador").GetComponent<script_expressao>().pararDeFalar();
		
		
		
		// So the first cutaway of the match always uses pose 1, which also places the presenter.
		aguardandoRespostaStatus = 1;
		gerenciadorGameShow.iniciarPartidaJogo();
	}
	
	/// <summary>
	/// Picks one camera behaviour, checked in order: "telao" repeats random screen shots;
	/// "apresentador" and "vitoriaCampeonato" run one take that calls back into this method;
	/// otherwise the mode chooses between the match and championship cycles, which repeat every
	/// intervaloEntreTransicoes seconds starting at once.
	/// </summary>
	public void iniciarAnimacoesTransicaoCameraJogo(int intervaloEntreTransicoes){
		//animacoes na camera
		print ("iniciarAnimacoesTransicaoCameraJogo");
		// All three repeating cycles are cancelled first, so a switch never leaves an earlier
		// cycle firing next to the new one.
		CancelInvoke("aguardandoRespostaTelao");
		CancelInvoke("aguardandoRespostaPartidaSimples");
		CancelInvoke("aguardandoRespostaCampeonato");
		
		if(gerenciadorGameShow.focoCamera == "telao"){
			InvokeRepeating("aguardandoRespostaTelao", 0,intervaloEntreTransicoes);
		}else if(gerenciadorGameShow.focoCamera == "apresentador"){
			StartCoroutine(tomadaApresentador());
		}else if(gerenciadorGameShow.focoCamera == "vitoriaCampeonato"){
			StartCoroutine(tomadaVitoriaCampeonato());
		}else if(gerenciadorGameShow.modo == modoJogo.partidaSimples || 
			gerenciadorGameShow.modo == modoJogo.partidaEnviandoDesafio || 
			gerenciadorGameShow.modo == modoJogo.campeonatoEnviandoDesafio){
			
			InvokeRepeating("aguardandoRespostaPartidaSimples", 0,intervaloEntreTransicoes);
		}else{ 
			InvokeRepeating("aguardandoRespostaCampeonato", 0,intervaloEntreTransicoes);
		}
	}
	
	/// <summary>
	/// Stops only the cycle that fits the current focus and mode; a take already running from
	/// tomadaApresentador or tomadaVitoriaCampeonato is not stopped here.
	/// </summary>
	public void finalizarAnimacoesTransicaoCameraJogo(){
		if(gerenciadorGameShow.focoCamera == "telao"){
			CancelInvoke("aguardandoRespostaTelao");
		}else if(gerenciadorGameShow.modo == modoJogo.partidaSimples || 
			gerenciadorGameShow.modo == modoJogo.partidaEnviandoDesafio || 
			gerenciadorGameShow.modo == modoJogo.campeonatoEnviandoDesafio){
			
			CancelInvoke("aguardandoRespostaPartidaSimples");
		}else{ 
			CancelInvoke("aguardandoRespostaCampeonato");
		}
	}
	
	/// <summary>
	/// One step of the match cycle, fired by InvokeRepeating: it uses the four pose pairs under
	/// transicoesCameraPartidaSimples in turn and places the presenter at a fixed spot on step 1.
	/// </summary>
	void aguardandoRespostaPartidaSimples(){
		// When the focus changes to the screen, the cycle hands over to the dispatcher with an
		// interval of 8 s, whatever interval it started with.
		if(gerenciadorGameShow.focoCamera == "telao"){
			CancelInvoke("aguardandoRespostaPartidaSimples");
			iniciarAnimacoesTransicaoCameraJogo(8);
			return;
		}
		
		print ("aguardandoRespostaPartidaSimples");
		// Step 1 passes the active state of camera1 as the camera switch flag; steps 2 to 4 pass
		// true; step 2 waits 1 s before its tween, the others 0.1 s.
		if(aguardandoRespostaStatus == 1){
			containerApresentador.localPosition = new Vector3(2f,1.4f,-13.21572f);
			containerApresentador.eulerAngles = new Vector3(0, 156, 0);
			containerApresentador.eulerAngles = new Vector3(0, 156, 0);
			
			StartCoroutine(aguardandoRespostaStatus_posicionarCamera(camera1_cenario, "transicoesCameraPartidaSimples/1/a", "transicoesCameraPartidaSimples/1/b", true, 0.1f, camera1_cenario.gameObject.activeSelf));
		}
		if(aguardandoRespostaStatus == 2){
			StartCoroutine(aguardandoRespostaStatus_posicionarCamera(camera1_cenario, "transicoesCameraPartidaSimples/2/a", "transicoesCameraPartidaSimples/2/b", true, 1f, true));
			
		}
		if(aguardandoRespostaStatus == 3){
			StartCoroutine(aguardandoRespostaStatus_posicionarCamera(camera1_cenario, "transicoesCameraPartidaSimples/3/a", "transicoesCameraPartidaSimples/3/b", true, 0.1f, true));
		}
		if(aguardandoRespostaStatus == 4){
			StartCoroutine(aguardandoRespostaStatus_posicionarCamera(camera1_cenario, "transicoesCameraPartidaSimples/4/a", "transicoesCameraPartidaSimples/4/b", true, 0.1f, true));
			// Step 4 sets the counter to 0 so the ++ below brings it to 1; the order runs 1, 2, 3,
			// 4, 1, and so on.
			aguardandoRespostaStatus = 0;
		}
		aguardandoRespostaStatus++;
	}
	
	/// <summary>
	/// One step of the screen cycle: if the focus is no longer "telao" it hands back to the
	/// dispatcher; otherwise it picks a random numbered child of transicoesCameraTelao and moves
	/// the camera from its "a" pose to its "b" pose over 8 s.
	/// </summary>
	void aguardandoRespostaTelao(){
		if(gerenciadorGameShow.focoCamera != "telao"){
			CancelInvoke("aguardandoRespostaTelao");
			iniciarAnimacoesTransicaoCameraJogo(8);
			return;
		}
		
		print ("aguardandoRespostaTelao");
		// The int overload of Random.Range leaves out the upper bound, so with 3 children this
		// gives "1", "2" or "3"; children must be named by number, each with "a" and "b" under it.
		string transicaoSorteada = Random.Range(1, GameObject.Find("transicoesCameraTelao").transform.childCount+1).ToString();
		string transicoesCameraGo = "transicoesCameraTelao";
		Transform ref1 = GameObject.Find(transicoesCameraGo).transform.Find(transicaoSorteada+"/a");
		Transform ref2 = GameObject.Find(transicoesCameraGo).transform.Find(transicaoSorteada+"/b");
		
		// The camera snaps to pose "a" in world space before the 8 s tweens, which matches the 8 s
		// interval used by forcarTelao and the hand-overs.
		Transform cam = cameraAtual();
		cam.position = ref1.position;
		cam.rotation = ref1.rotation;
		
		// The rotation is tweened only while the camera's script_olharPara is off; the move toward
		// pose "b" runs either way.
		if(!cam.GetComponent<script_olharPara>().enabled)
			iTween.RotateTo(cam.gameObject, iTween.Hash("rotation", ref2.rotation.eulerAngles,  "easetype", "linear", "time", 8));
		iTween.MoveTo(cam.gameObject, iTween.Hash("position", ref2.position, "easetype", "linear", "time", 8));
	}
	
	/// <summary>
	/// Championship version of the match cycle, with the same four steps, the same shared counter
	/// and the same wrap from 4 back to 1, but with poses under transicoesCameraPartidaCampeonato.
	/// </summary>
	void aguardandoRespostaCampeonato(){
		if(gerenciadorGameShow.focoCamera == "telao"){
			CancelInvoke("aguardandoRespostaCampeonato");
			iniciarAnimacoesTransicaoCameraJogo(8);
			return;
		}
		
		print ("aguardandoRespostaCampeonato");
		if(aguardandoRespostaStatus == 1){
			containerApresentador.localPosition = new Vector3(2f,1.4f,-13.21572f);
			containerApresentador.eulerAngles = new Vector3(0, 156, 0);
			containerApresentador.eulerAngles = new Vector3(0, 156, 0);
			
			StartCoroutine(aguardandoRespostaStatus_posicionarCamera(camera1_cenario, "transicoesCameraPartidaCampeonato/1/a", "transicoesCameraPartidaCampeonato/1/b", true, 0.1f, camera1_cenario.gameObject.activeSelf));
		}
		if(aguardandoRespostaStatus == 2){
			// Steps 2 to 4 use the default arguments: tween on, 0.1 s pause, camera switch off.
			StartCoroutine(aguardandoRespostaStatus_posicionarCamera(camera1_cenario, "transicoesCameraPartidaCampeonato/2/a", "transicoesCameraPartidaCampeonato/2/b"));
			
		}
		if(aguardandoRespostaStatus == 3){
			StartCoroutine(aguardandoRespostaStatus_posicionarCamera(camera1_cenario, "transicoesCameraPartidaCampeonato/3/a", "transicoesCameraPartidaCampeonato/3/b"));
		}
		if(aguardandoRespostaStatus == 4){
			StartCoroutine(aguardandoRespostaStatus_posicionarCamera(camera1_cenario, "transicoesCameraPartidaCampeonato/4/a", "transicoesCameraPartidaCampeonato/4/b"));
			aguardandoRespostaStatus = 0;
		}
		aguardandoRespostaStatus++;
	}
	
	/// <summary>
	/// All cutaways go through this method, and it always returns camera1.
	/// </summary>
	Transform cameraAtual(){ //cam = central
		return camera1_cenario;
	}
	
	/// <summary>
	/// Reads both poses when the coroutine starts, snaps the camera to the origin pose, and with
	/// tween true waits pausa seconds before a linear 5 s move and turn to the destination; with
	/// tween false the camera only snaps.
	/// </summary>
	IEnumerator aguardandoRespostaStatus_posicionarCamera(Transform cam, string refOrigem, string refDestino, bool tween = true, float pausa = 0.1f, bool alternarCamera = false){
		
		
		// Each name is a full scene path, such as "transicoesCameraPartidaSimples/2/a".
		Vector3 posicaoOrigem = GameObject.Find(refOrigem).transform.position;
		Vector3 rotacaoOrigem = GameObject.Find(refOrigem).transform.rotation.eulerAngles;
		Vector3 posicaoDestino = GameObject.Find(refDestino).transform.position;
		Vector3 rotacaoDestino = GameObject.Find(refDestino).transform.rotation.eulerAngles;
		
		// The position is written as local and the rotation as world angles, taken from the world
		// pose of the reference objects.
		cam.localPosition = posicaoOrigem;
		cam.eulerAngles = rotacaoOrigem;
		
		// The waits are in scaled time, so pausa stretches if timeScale is below 1.
		if(tween){
			yield return new WaitForSeconds(pausa);
			iTween.MoveTo(cam.gameObject, iTween.Hash("position", posicaoDestino,  "islocal", true, "easetype", "linear", "time", 5));
			iTween.RotateTo(cam.gameObject, iTween.Hash("rotation", rotacaoDestino, "easetype", "linear", "time", 5));
		}
		
	}
	
	/// <summary>
	/// Stops the match or championship cycle that fits the mode and starts the screen cycle at once
	/// with an 8 s interval, without going through the focus check in
	/// iniciarAnimacoesTransicaoCameraJogo.
	/// </summary>
	public void forcarTelao(){
		if(gerenciadorGameShow.modo == modoJogo.partidaSimples || 
			gerenciadorGameShow.modo == modoJogo.partidaEnviandoDesafio || 
			gerenciadorGameShow.modo == modoJogo.campeonatoEnviandoDesafio){
			
			CancelInvoke("aguardandoRespostaPartidaSimples");
		}else{ 
			CancelInvoke("aguardandoRespostaCampeonato");
		}
		// Unlike the dispatcher, this does not cancel an aguardandoRespostaTelao cycle that is
		// already running before it starts one.
		InvokeRepeating("aguardandoRespostaTelao", 0,8);
	}
	
	/// <summary>
	/// One presenter take: a random numbered pair from the mode's presenter set, or from
	/// transicoesCameraFinal when no match is running, moves the camera from "a" to "b" over 4 s;
	/// then, depending on mode, the cycle starts again after a wait.
	/// </summary>
	IEnumerator tomadaApresentador(){
		print ("tomadaApresentador");
		string transicoesCameraGo = string.Empty;
		if(gerenciadorGameShow.modo == modoJogo.partidaSimples || 
			gerenciadorGameShow.modo == modoJogo.partidaEnviandoDesafio || 
			gerenciadorGameShow.modo == modoJogo.campeonatoEnviandoDesafio){
			
			transicoesCameraGo = "transicoesCameraApresentadorPartidaSimples";
		}else{ 
			transicoesCameraGo = "transicoesCameraApresentadorCampeonato";
		}
		
		// Draws from the mode's set first; the line below draws again from the final set when the
		// match is over, and that result replaces this one.
		string transicaoSorteada = Random.Range(1, GameObject.Find(transicoesCameraGo).transform.childCount+1).ToString();
		// Example: with no match running and 2 children under transicoesCameraFinal, the take uses
		// "1/a" to "1/b" or "2/a" to "2/b" of that set.
		if(!gerenciadorGameShow.partidaEmAndamento){
			transicoesCameraGo = "transicoesCameraFinal";
			transicaoSorteada = 
				Random.Range(1, GameObject.Find("transicoesCameraFinal").transform.childCount+1).ToString();
		}
		
		
		//iniciar transicao na camera com animcao de panicanco
		
		Transform ref1 = GameObject.Find(transicoesCameraGo).transform.Find(transicaoSorteada+"/a");
		Transform ref2 = GameObject.Find(transicoesCameraGo).transform.Find(transicaoSorteada+"/b");
		Transform cam = cameraAtual();
		
		if(ref1 != null){
			cam.position = ref1.position;
			cam.rotation = ref1.rotation;
		}
		iTween.RotateTo(cam.gameObject, iTween.Hash("rotation", ref2.rotation.eulerAngles,  "easetype", "linear", "time", 4));
		iTween.MoveTo(cam.gameObject, iTween.Hash("position", ref2.position,  "easetype", "linear", "time", 4));
		
		// Clearing the focus means the next call to iniciarAnimacoesTransicaoCameraJogo chooses by
		// mode, rather than starting this take again.
		gerenciadorGameShow.focoCamera = string.Empty;
		//se modo gravacao aguarda 10 segundos, e logo entao inica animacoes
		if(gerenciadorGameShow.modoGravaocaoVideo){
			// Recording mode holds the take for 10 s and then runs the cycles every 15 s; with no
			// match running nothing is started after the 4 s wait; otherwise the cycles start
			// again every 8 s after 5 s.
			yield return new WaitForSeconds(10);
			iniciarAnimacoesTransicaoCameraJogo(15);
			
		//se partida nao esta em andamento, apenas aguarda 4 segundos
		}else if(!gerenciadorGameShow.partidaEmAndamento){
			yield return new WaitForSeconds(4);
		}else{
			yield return new WaitForSeconds(5);
			iniciarAnimacoesTransicaoCameraJogo(8);
		}
	}
	
	/// <summary>
	/// Championship win take: a random numbered pair from transicoesCameraFinal moves the camera
	/// from "a" to "b" over 6 s, and then the dispatcher is called with an interval of 6 s.
	/// </summary>
	IEnumerator tomadaVitoriaCampeonato(){
		print ("tomadaVitoriaCampeonato");
		string transicoesCameraGo = "transicoesCameraFinal";
		
		string transicaoSorteada = 
			Random.Range(1, GameObject.Find("transicoesCameraFinal").transform.childCount+1).ToString();
		
		
		//iniciar transicao na camera com animcao de panicanco
		
		Transform ref1 = GameObject.Find(transicoesCameraGo).transform.Find(transicaoSorteada+"/a");
		// The camera snaps to pose "a" only when that pose exists.
		Transform ref2 = GameObject.Find(transicoesCameraGo).transform.Find(transicaoSorteada+"/b");
		Transform cam = cameraAtual();
		
		if(ref1 != null){
			cam.position = ref1.position;
			cam.rotation = ref1.rotation;
		}
		iTween.RotateTo(cam.gameObject, iTween.Hash("rotation", ref2.rotation.eulerAngles,  "easetype", "linear", "time", 6));
		iTween.MoveTo(cam.gameObject, iTween.Hash("position", ref2.position,  "easetype", "linear", "time", 6));
		
		// The focus is not cleared here, so if it is still "vitoriaCampeonato" the dispatcher runs
		// this take again, giving a new random pair every 6 s.
		yield return new WaitForSeconds(6);
		iniciarAnimacoesTransicaoCameraJogo(6);
	}
}
