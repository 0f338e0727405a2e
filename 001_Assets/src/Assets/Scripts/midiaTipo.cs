// Os tipos de midia de uma pergunta
public enum midiaTipo {
	animacaoGif = 0,
	imagemEstatica,
	audioHtml5,
	audioInterno
}
