// Os modos de partida do game show
public enum modoJogo {
	partidaSimples,
	partidaRecebendoDesafio,
	campeonatoRecebendoDesafio,
	partidaEnviandoDesafio,
	campeonatoEnviandoDesafio,
	campeonatoOnline,
	campeonatoComRobo,
	partidaDesafioOnline
}
