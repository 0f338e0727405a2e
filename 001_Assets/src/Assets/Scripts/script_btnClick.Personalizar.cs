using UnityEngine;

public partial class script_btnClick : MonoBehaviour {

	// Abre a personalizacao do personagem (o personagem da tela e o do gerenciador, posto na cena) com o personagem salvo do jogador
	void btnpanelPerfil_Menu_02_PersonalizarClick() {
		script_customPlayer customPlayer = GameObject.Find("_gerenciadorCustomPlayer").GetComponent<script_gerenciadorCustomPlayer>().customPlayer;
		customPlayer.processoRecuperarPersonagem_P1();
		customPlayer.configurarMenuCustomizacao();
		panel.fechar("panelPerfil", 1);
		panel.abrir("panelPersonalizarPersonagem", 1);
		panel.abrir("panelInicio", 1);
		script_tecla.adicionarVolta(panel.Find("panelPersonalizarPersonagem", "db_btnPersonalizarVoltarClick"));
	}

	void btnInicioPersonalizar_02_Cabelo_Click() { abrirPanelPersonalizar("cabeca/cabelo"); }
	void btnInicioPersonalizar_03_Olho_Click() { abrirPanelPersonalizar("cabeca/olho"); }
	void btnInicioPersonalizar_03b_Sobrancelha_Click() { abrirPanelPersonalizar("cabeca/sobrancelha"); }
	void btnInicioPersonalizar_04_Boca_Click() { abrirPanelPersonalizar("cabeca/boca"); }
	void btnInicioPersonalizar_05_Nariz_Click() { abrirPanelPersonalizar("cabeca/nariz"); }
	void btnInicioPersonalizar_06_Barba_Click() { abrirPanelPersonalizar("cabeca/barba"); }
	void btnInicioPersonalizar_07_Camisa_Click() { abrirPanelPersonalizar("corpo/camisa"); }
	void btnInicioPersonalizar_07b_Camisa2_Click() { abrirPanelPersonalizar("corpo/camisa2"); }
	void btnInicioPersonalizar_08_Calca_Click() { abrirPanelPersonalizar("corpo/calca"); }
	void btnInicioPersonalizar_09_Calcado_Click() { abrirPanelPersonalizar("corpo/calcado"); }

	// Os itens do compartimento (chave) no painel dinamico, com o texto do botao como titulo
	void abrirPanelPersonalizar(string chave) {
		script_gerenciadorCustomPlayer gerenciadorCustomPlayer = GameObject.Find("_gerenciadorCustomPlayer").GetComponent<script_gerenciadorCustomPlayer>();
		gerenciadorCustomPlayer.abrirPanelDinamico(transform, gerenciadorCustomPlayer.panelDinamico.gameObject, transform.Find("Label").GetComponent<UILabel>().text, chave, true, false);
	}

	// Volta ao painel anterior da personalizacao; no painel inicial salva o personagem (criptografado) e sai
	void db_btnPersonalizarVoltarClick() {
		script_gerenciadorCustomPlayer gerenciadorCustomPlayer = GameObject.Find("_gerenciadorCustomPlayer").GetComponent<script_gerenciadorCustomPlayer>();
		if (gerenciadorCustomPlayer.panelHistorico.Count > 1) {
			gerenciadorCustomPlayer.panelAtual().GetComponent<script_panel>().fechar(1);
			gerenciadorCustomPlayer.panelRemoverUltimo();
			gerenciadorCustomPlayer.panelAtual().GetComponent<script_panel>().abrir(1, 0f, true);
			if (gerenciadorCustomPlayer.panelAtual() == gerenciadorCustomPlayer.panelInicio.gameObject) {
				gerenciadorCustomPlayer.customPlayer.configurarMenuCustomizacao();
			}
			return;
		}
		PlayerPrefs.SetString("PersonagemUsuarioId_" + Usuario.id, Seguranca.Encrypt(gerenciadorCustomPlayer.customPlayer.configuracao));
		Usuario.personagemConfiguracao = gerenciadorCustomPlayer.customPlayer.configuracao;
		script_tecla.removerVolta();
		panel.fechar("panelInicio", 1);
		panel.fechar("panelPersonalizarPersonagem", 1);
		panel.abrir("panelPerfil", 1);
	}
}
