using UnityEngine;

// The scene content that most jobs share: the managers under the names the code looks them up by,
// the stage (cameras, presenter, players' containers) and the player model that the game clones.
public abstract class Palco : Cena
{
	protected script_gerenciadorGameShow gms;

	// a character as the model in the scene: base3 with its animations, the face under Neck
	protected GameObject Personagem(string caminho)
	{
		foreach (string parte in new[] { "olho", "boca", "sobrancelha", "Head" })
			Obj(caminho + "/base3/Armature/Hips/Waist/spine1/spine2/spine3/Neck/" + parte);
		Obj(caminho + "/base3/CameraProfilePicture", "Camera");
		Animation a = Obj(caminho + "/base3", "Animation").GetComponent<Animation>();
		foreach (string clipe in new[] { "idle", "run", "palmas", "derrota", "escorregao" })
			a.AddClip(new AnimationClip { name = clipe }, clipe);
		GameObject p = Obj(caminho, "script_customPlayer,script_olhos,script_expressao,HeadLookController");
		p.GetComponent<script_customPlayer>().preConfigurado = true;
		return p;
	}

	// the managers and the stage; the managers wake in the scene's order and start on the first frame
	protected void CriarPalco()
	{
		foreach (string p in new[] { "panelBgPadrao", "panelDinamico", "panelDinamicoCor", "panelPerfilSelecao", "panelAguarde", "panelTransicao", "panelLoginAguarde" })
			Painel(p);
		Painel("panelMenuInicial2", "lblVersao:UILabel").transform.Find("lblVersao").GetComponent<UILabel>().text = "Max Quiz {v}";
		Painel("panelBgPadrao", "bg:UISprite");
		Obj("NGUI/Camera", "Camera");
		Obj("webView", "UniWebView").tag = "UniWebView";
		Obj("webViewNode", "UniWebView").tag = "UniWebViewNode";
		foreach (string som in new[] { "trilhaSonora", "musicaJazz", "aplausos", "slide", "erro", "bump2" })
			Obj("sons/" + som, "AudioSource,script_volumeOriginal");
		Texto("txtAguarde", "Aguarde...");
		Obj("animacoesPlayer");
		foreach (string t in new[] { "1/a", "1/b", "2/a", "2/b" }) Obj("transicoesCamera/" + t);
		Obj("_animacoes/Main Camera", "Camera,Glow11,BloomAndLensFlares,BlurEffect,script_olharPara");
		Obj("_animacoes/Main Camera2", "Camera,Glow11,BloomAndLensFlares,BlurEffect,script_olharPara");
		Obj("_animacoes/Main Camera3", "Camera");
		Obj("_animacoes/containerPlayer1");
		Obj("_animacoes/containerPlayer2");
		Personagem("_animacoes/containerApresentador/apresentador");
		Obj("logoCompleto/logo");
		Personagem("loader_player/player");

		string[] nomes = { "_gerenciadorTecla", "_jogadorPartidaGravada", "_downloadMidia", "_compra", "_gerenciadorPropaganda", "_Facebook",
			"_Twitter", "menuUsuario", "btnVazioClick", "_btn", "_animacoes", "_gerenciadorGameShow" };
		string[] scripts = { "script_tecla", "script_jogadorPartidaGravada", "script_downloadMidia", "script_compra", "script_gerenciadorPropaganda",
			"script_Facebook2", "script_Twitter", "script_menuUsuario", "script_btnClick", "script_btnClick", "script_animacoesGameShow", "script_gerenciadorGameShow" };
		for (int i = 0; i < nomes.Length; i++) Obj(nomes[i], scripts[i]);
		gms = C<script_gerenciadorGameShow>("_gerenciadorGameShow");
		gms.camera1_cenario = Obj("_animacoes/Main Camera").transform;
		gms.camera2_cenario = Obj("_animacoes/Main Camera2").transform;
		gms.camera3_cenario = Obj("_animacoes/Main Camera3").transform;
	}
}
