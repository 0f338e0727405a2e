// The start: Unity would load the game's scene and set its scripts going. The scene is not part of
// the project, so this does the host's part only: it creates the GameObjects that carry the game's
// manager scripts, under the names the code looks them up by, runs the player loop for the seconds
// given (20 by default) and prints the game's log. Widgets and panels are scene content: not created.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		float segundos = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 20f;
		// the scene's objects exist before any script wakes, as when Unity loads a scene
		string[] nomes = { "_gerenciadorTecla", "_jogadorPartidaGravada", "_downloadMidia", "_compra", "_gerenciadorPropaganda", "_Facebook",
			"_Twitter", "menuUsuario", "btnVazioClick", "_btn", "_animacoes", "_gerenciadorCustomPlayer", "_gerenciadorGameShow" };
		Type[] scripts = { typeof(script_tecla), typeof(script_jogadorPartidaGravada), typeof(script_downloadMidia), typeof(script_compra),
			typeof(script_gerenciadorPropaganda), typeof(script_Facebook2), typeof(script_Twitter), typeof(script_menuUsuario), typeof(script_btnClick),
			typeof(script_btnClick), typeof(script_animacoesGameShow), typeof(script_gerenciadorCustomPlayer), typeof(script_gerenciadorGameShow) };
		GameObject[] objetos = new GameObject[nomes.Length];
		for (int i = 0; i < nomes.Length; i++) objetos[i] = new GameObject(nomes[i]);
		for (int i = 0; i < nomes.Length; i++) objetos[i].AddComponent(scripts[i]);
		Motor.Rodar(segundos);
		return 0;
	}
}
