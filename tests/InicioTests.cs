using UnityEngine;
using Xunit;

public class InicioTests : Palco
{
	// job 1: the managers boot (Awake, Start, Start2, Start3); a new player is asked to choose a profile
	[Fact]
	public void JogadorNovoVaiParaSelecaoDePerfil()
	{
		CriarPalco();
		Rodar(4);
		Assert.True(panel.visivel("panelPerfilSelecao"));
		Assert.Equal("Max Quiz " + Usuario.versaoLocal, C<UILabel>("NGUI/panelMenuInicial2/lblVersao").text);
		Assert.Equal("player1", gms.player1.name);
		SemErros();
	}
}
