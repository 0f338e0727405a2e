/*
 * Drives the ranking screen, which has three views held in the game-show manager's
 * classificacaoView: 1 for the week, 2 for a chosen season and 3 for a list of past seasons. Every
 * button handler here changes shared state on the _gerenciadorGameShow object (view, season, page,
 * record counters, score breaks) and then calls classificacao(). classificacao() first hides
 * everything through classificacaoReset(), then turns back on only the parts for the current view
 * and the individual/team toggle. Fetches go through recuperarClassificacao(), which keeps a
 * single fetch coroutine running, and paging moves by score cut-offs.
 */
using UnityEngine;
using System;

public partial class script_btnClick : MonoBehaviour
{

	/// <summary>
	/// Rebuilds the screen for the current view. It runs the reset first, so only the labels,
	/// panels, scrollbars and colliders turned on below are left active. For views 1 and 2 it also
	/// starts a fresh fetch of the first page, with a cut-off of 0.
	/// </summary>
	void classificacao()
	{
		classificacaoReset();
		int classifView = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoView;

		print(classifView);
		// View 3 only shows the season list, and each season button in its table gets its collider
		// back so it can be clicked.
		if (classifView == 3)//outras temporadas
		{
			GameObject.Find("lblTitulo3_Temporada").GetComponent<UILabel>().enabled = true;
			GameObject.Find("clipClassificacaoOutrasTemporadas").GetComponent<UIPanel>().enabled = true;
			GameObject.Find("clipClassificacaoOutrasTemporadasDrag").GetComponent<BoxCollider>().enabled = true;
			fug.ativarDesativarBotao(GameObject.Find("scrollBarClassificacaoOutrasTemporadas"), true, true);

			for (int i = 0; i <= GameObject.Find("clipClassificacaoOutrasTemporadas/Table").transform.childCount - 1; i++)
			{
				GameObject.Find("clipClassificacaoOutrasTemporadas/Table").transform.GetChild(i).GetComponent<BoxCollider>().enabled = true;
			}

		}
		else
		{
			GameObject.Find("lblTitulo3_ClassificacaoNivel").GetComponent<UILabel>().enabled = true;
			GameObject.Find("lblTitulo3_Pontos").GetComponent<UILabel>().enabled = true;
			GameObject.Find("lblTitulo3_VerPerfil").GetComponent<UILabel>().enabled = true;

			// GameObject.Find returns null when no active object has that name, so the header is
			// chosen only when the toggle object can be found.
			if (GameObject.Find("db_btnClassificacao_checkIndividualClick"))
			{
				if (GameObject.Find("db_btnClassificacao_checkIndividualClick").GetComponent<UIToggle>().value)
				{
					GameObject.Find("lblTitulo3_ClassificacaoIndividual").GetComponent<UILabel>().enabled = true;
				}
				else
				{
					GameObject.Find("lblTitulo3_ClassificacaoEquipeIndividual").GetComponent<UILabel>().enabled = true;
				}
			}
		}

		// Week view. The mode string is "1", and modo2 is "u" or "e" depending on the individual
		// toggle. Only the forward button is enabled, so the view can step to 2 but never below 1.
		if (classifView == 1)//semana
		{
			GameObject.Find("panelClassificacao/lblTitulo").GetComponent<UILabel>().enabled = true;
			GameObject.Find("lblSubTituloSemana").GetComponent<UILabel>().enabled = true;

			fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacao_checkIndividualClick"), true, true);
			fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacao_checkEquipeClick"), true, true);

			if (GameObject.Find("db_btnClassificacao_checkIndividualClick").GetComponent<UIToggle>().value)
			{
				GameObject.Find("panelClassificacaoIndividualSemana").GetComponent<UIPanel>().enabled = true;
				GameObject.Find("btnClipDrag_IndividualSemana").GetComponent<BoxCollider>().enabled = true;
				fug.ativarDesativarPanel(GameObject.Find("clipClassificacaoIndividualSemana"), true, true);
				fug.ativarDesativarBotao(GameObject.Find("scrollBarClassificacaoIndividualSemana"), true, true);
				recuperarClassificacao("1", "u", 0, false);
			}
			else
			{
				GameObject.Find("panelClassificacaoEquipeSemana").GetComponent<UIPanel>().enabled = true;
				GameObject.Find("btnClipDrag_EquipeSemana").GetComponent<BoxCollider>().enabled = true;
				fug.ativarDesativarPanel(GameObject.Find("clipClassificacaoEquipeSemana"), true, true);
				fug.ativarDesativarBotao(GameObject.Find("scrollBarClassificacaoEquipeSemana"), true, true);
				recuperarClassificacao("1", "e", 0, false);
			}

			fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacaoOpcaoAvancarClick"), true, true);
		}
		else if (classifView == 2)//temporada
		{
			// The subtitle is the localized season word plus the season number + 2014, so a
			// temporadaClassificacaoView of "2" shows 2016. The stored value must be a numeric
			// string, or int.Parse throws before anything in this view is shown.
			GameObject.Find("lblSubTituloTemporada").GetComponent<UILabel>().text = GameObject.Find("txtTemporada").GetComponent<script_text>().texto + " " + (int.Parse(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().temporadaClassificacaoView) + 2014);
			GameObject.Find("panelClassificacao/lblTitulo").GetComponent<UILabel>().enabled = true;
			GameObject.Find("lblSubTituloTemporada").GetComponent<UILabel>().enabled = true;

			fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacao_checkIndividualClick"), true, true);
			fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacao_checkEquipeClick"), true, true);

			// Defaults to individual when the toggle object isn't found.
			bool isIndividual = true;

			if (GameObject.Find("db_btnClassificacao_checkIndividualClick"))
			{
				isIndividual = GameObject.Find("db_btnClassificacao_checkIndividualClick").GetComponent<UIToggle>().value;
			}

			if (isIndividual)
			{
				GameObject.Find("panelClassificacaoIndividualTemporada").GetComponent<UIPanel>().enabled = true;
				GameObject.Find("btnClipDrag_IndividualTemporada").GetComponent<BoxCollider>().enabled = true;
				fug.ativarDesativarPanel(GameObject.Find("clipClassificacaoIndividualTemporada"), true, true);
				fug.ativarDesativarBotao(GameObject.Find("scrollBarClassificacaoIndividualTemporada"), true, true);
				recuperarClassificacao("2", "u", 0, false);
			}
			else
			{
				GameObject.Find("panelClassificacaoEquipeTemporada").GetComponent<UIPanel>().enabled = true;
				GameObject.Find("btnClipDrag_EquipeTemporada").GetComponent<BoxCollider>().enabled = true;
				fug.ativarDesativarPanel(GameObject.Find("clipClassificacaoEquipeTemporada"), true, true);
				fug.ativarDesativarBotao(GameObject.Find("scrollBarClassificacaoEquipeTemporada"), true, true);
				recuperarClassificacao("2", "e", 0, false);
			}

			// Season view enables both arrows, moving to week (1) or past seasons (3).
			fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacaoOpcaoAvancarClick"), true, true);
			fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacaoOpcaoRetrocederrClick"), true, true);
		}
		else if (classifView == 3)
		{
			GameObject.Find("lblTituloOutrasTemporadas").GetComponent<UILabel>().enabled = true;

			// In view 3 forward is turned off and back on, so the arrows keep classificacaoView
			// inside 1..3.
			fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacaoOpcaoAvancarClick"), false, true);
			fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacaoOpcaoRetrocederrClick"), true, true);
		}


	}


	/// <summary>
	/// Returns the screen to a blank state. It zeroes the manager's record counters so a new fetch
	/// starts counting from nothing, and it disables the paging buttons, every header, scrollbar,
	/// drag collider, season-button collider, clip panel and view panel. It also disables the
	/// toggles and view arrows. classificacao() depends on this running first.
	/// </summary>
	void classificacaoReset()
	{
		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoQuantidadeRegistros = 0;
		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoQuantidadeRegistrosRecuperados = 0;

		fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacao_ProximaPaginaClick"), false, false);
		fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacao_PaginaAnteriorClick"), false, false);
		GameObject.Find("panelClassificacao/lblTitulo").GetComponent<UILabel>().enabled = false;
		GameObject.Find("lblTituloOutrasTemporadas").GetComponent<UILabel>().enabled = false;
		GameObject.Find("lblSubTituloSemana").GetComponent<UILabel>().enabled = false;
		GameObject.Find("lblSubTituloTemporada").GetComponent<UILabel>().enabled = false;
		GameObject.Find("lblTitulo3_ClassificacaoNivel").GetComponent<UILabel>().enabled = false;
		GameObject.Find("lblTitulo3_Pontos").GetComponent<UILabel>().enabled = false;
		GameObject.Find("lblTitulo3_VerPerfil").GetComponent<UILabel>().enabled = false;
		GameObject.Find("lblTitulo3_Temporada").GetComponent<UILabel>().enabled = false;
		GameObject.Find("lblTitulo3_ClassificacaoIndividual").GetComponent<UILabel>().enabled = false;
		GameObject.Find("lblTitulo3_ClassificacaoEquipeIndividual").GetComponent<UILabel>().enabled = false;

		fug.ativarDesativarBotao(GameObject.Find("scrollBarClassificacaoEquipeSemana"), false, false);
		fug.ativarDesativarBotao(GameObject.Find("scrollBarClassificacaoEquipeTemporada"), false, false);
		fug.ativarDesativarBotao(GameObject.Find("scrollBarClassificacaoIndividualSemana"), false, false);
		fug.ativarDesativarBotao(GameObject.Find("scrollBarClassificacaoIndividualTemporada"), false, false);
		fug.ativarDesativarBotao(GameObject.Find("scrollBarClassificacaoOutrasTemporadas"), false, false);


		GameObject.Find("btnClipDrag_IndividualSemana").GetComponent<BoxCollider>().enabled = false;
		GameObject.Find("btnClipDrag_EquipeSemana").GetComponent<BoxCollider>().enabled = false;
		GameObject.Find("btnClipDrag_IndividualTemporada").GetComponent<BoxCollider>().enabled = false;
		GameObject.Find("btnClipDrag_EquipeTemporada").GetComponent<BoxCollider>().enabled = false;
		GameObject.Find("clipClassificacaoOutrasTemporadasDrag").GetComponent<BoxCollider>().enabled = false;

		// The loop bound is childCount - 1, so it visits every generated season button, and an
		// empty table skips it.
		for (int i = 0; i <= GameObject.Find("clipClassificacaoOutrasTemporadas/Table").transform.childCount - 1; i++)
		{
			GameObject.Find("clipClassificacaoOutrasTemporadas/Table").transform.GetChild(i).GetComponent<BoxCollider>().enabled = false;
		}

		fug.ativarDesativarPanel(GameObject.Find("clipClassificacaoIndividualSemana"), false, true);
		fug.ativarDesativarPanel(GameObject.Find("clipClassificacaoEquipeSemana"), false, true);
		fug.ativarDesativarPanel(GameObject.Find("clipClassificacaoIndividualTemporada"), false, true);
		fug.ativarDesativarPanel(GameObject.Find("clipClassificacaoEquipeTemporada"), false, true);
		fug.ativarDesativarPanel(GameObject.Find("clipClassificacaoOutrasTemporadas"), false, true);

		GameObject.Find("panelClassificacaoEquipeSemana").GetComponent<UIPanel>().enabled = false;
		GameObject.Find("panelClassificacaoIndividualSemana").GetComponent<UIPanel>().enabled = false;
		GameObject.Find("panelClassificacaoEquipeTemporada").GetComponent<UIPanel>().enabled = false;
		GameObject.Find("panelClassificacaoIndividualTemporada").GetComponent<UIPanel>().enabled = false;

		fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacao_checkIndividualClick"), false, false);
		fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacao_checkEquipeClick"), false, false);

		fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacaoOpcaoAvancarClick"), false, true);
		fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacaoOpcaoRetrocederrClick"), false, true);


	}


	/// <summary>
	/// Runs on one of the cloned season buttons, whose script_text.texto holds its season number as
	/// a string.
	/// </summary>
	void db_btnClassificacao_SelecaoTemporadaClick()
	{
		script_gerenciadorGameShow gGameShow = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>();
		// When a different season is picked, the rows already built for the season views are
		// destroyed, so rows from the previous season don't remain under the new one. Picking the
		// same season again keeps them.
		if (gGameShow.temporadaClassificacaoView != gameObject.GetComponent<script_text>().texto)
		{
			fug.eliminarChildren(GameObject.Find("clipClassificacaoIndividualTemporada").transform);
			fug.eliminarChildren(GameObject.Find("clipClassificacaoEquipeTemporada").transform);

			gGameShow.temporadaClassificacaoView = gameObject.GetComponent<script_text>().texto;
		}

		// Always opens the season view for the stored season.
		gGameShow.classificacaoView = 2;
		classificacao();
	}


	/// <summary>
	/// Entry point from the main menu. The season to view starts as the player's current season,
	/// and the panels are swapped before the view is built.
	/// </summary>
	void db_btnClassificacaoClick()
	{
			
		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().temporadaClassificacaoView = Usuario.temporada.ToString();
		panel.abrir("panelClassificacao", 1);
		panel.abrir("panelBgPadrao", 4);
		panel.fechar("panelMenuInicial2", 4);

		// The season buttons are generated only once, while the table has no children, so
		// reopening the screen doesn't add duplicates.
		if (GameObject.Find("clipClassificacaoOutrasTemporadas/Table").transform.childCount == 0)
		{
			int temporadaAtual = Usuario.temporada;
			Transform btnRef = GameObject.Find("db_btnClassificacao_SelecaoTemporadaClick").transform;
			// One button per season from 1 to the current one. With Usuario.temporada = 3 this
			// creates buttons labelled with the season word and 2015, 2016 and 2017, whose texto
			// values are "1", "2" and "3".
			for (int i = 1; i <= temporadaAtual; i++)
			{
				string iString = i.ToString();
				Transform tr = Instantiate(btnRef, btnRef.position, btnRef.rotation) as Transform;
				tr.parent = GameObject.Find("clipClassificacaoOutrasTemporadas/Table").transform;
				tr.localScale = btnRef.localScale;
				// Clones keep the handler's name, because the name appears to select the click
				// handler, as the db_ prefix of the methods here suggests.
				tr.name = "db_btnClassificacao_SelecaoTemporadaClick";
				tr.Find("Label").GetComponent<UILabel>().text = GameObject.Find("txtTemporada").GetComponent<script_text>().texto + " " + (i + 2014);
				tr.GetComponent<script_text>().texto = iString;

			}
			// After the clones exist, the reference object is destroyed, the table is repositioned
			// and the scrollbars are refreshed to fit the new list length.
			Destroy(GameObject.Find("clipClassificacaoOutrasTemporadasRef"));
			GameObject.Find("clipClassificacaoOutrasTemporadas/Table").GetComponent<UITable>().repositionNow = true;
			GameObject.Find("clipClassificacaoOutrasTemporadas").GetComponent<UIScrollView>().UpdateScrollbars();
		}

		GameObject.Find("clipClassificacaoIndividualRef").GetComponent<UIPanel>().enabled = false;
		GameObject.Find("clipClassificacaoEquipeRef").GetComponent<UIPanel>().enabled = false;

		// Every opening of the screen starts on the week view.
		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoView = 1;//1=semana, 2=temporada, 3=temporadas anteriores
		classificacao();
		// Started after classificacao(), which has already called StopAllCoroutines through
		// recuperarClassificacao().
		StartCoroutine(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().musicaJazz());
		
		
	}
	/// <summary>
	/// Switching between individual and team just rebuilds the current view, which resets it and
	/// fetches page 0 for the new mode.
	/// </summary>
	void db_btnClassificacao_checkIndividualClick()
	{
		classificacao();
	}
	void db_btnClassificacao_checkEquipeClick()
	{
		classificacao();
	}
	void db_btnClassificacaoOpcaoAvancarClick()
	{
		// Ignored while the classificacaoAguarde sprite is enabled. No bounds check is done here,
		// because classificacao() enables only the arrows that keep the view within 1..3.
		if (GameObject.Find("classificacaoAguarde").GetComponent<UISprite>().enabled)
			return;

		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoView++;

		classificacao();
	}
	void db_btnClassificacaoOpcaoRetrocederrClick()
	{
		if (GameObject.Find("classificacaoAguarde").GetComponent<UISprite>().enabled)
			return;

		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoView--;
		classificacao();
	}

	/// <summary>
	/// Leaves the screen: disables the clip panels, swaps back to the main menu panels and switches
	/// the music back.
	/// </summary>
	void db_btnClassificacao_VoltarClick()
	{
		GameObject.Find("clipClassificacaoIndividualSemana").GetComponent<UIPanel>().enabled = false;
		GameObject.Find("clipClassificacaoEquipeSemana").GetComponent<UIPanel>().enabled = false;
		GameObject.Find("clipClassificacaoIndividualTemporada").GetComponent<UIPanel>().enabled = false;
		GameObject.Find("clipClassificacaoEquipeTemporada").GetComponent<UIPanel>().enabled = false;
		GameObject.Find("clipClassificacaoOutrasTemporadas").GetComponent<UIPanel>().enabled = false;
		panel.abrir("panelMenuInicial2", 1);

		panel.fechar("panelClassificacao", 1);
		panel.fechar("panelBgPadrao", 4);
		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().musicaAbertura();
	}

	/// <summary>
	/// Steps one page back. The retrieved-record count is reduced by the number of rows in the
	/// panel now shown, so 40 retrieved with 20 rows displayed leaves 20.
	/// </summary>
	void db_btnClassificacao_PaginaAnteriorClick()
	{
		if (GameObject.Find("classificacaoAguarde").GetComponent<UISprite>().enabled)
			return;

		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoPagina--;
		print(GameObject.Find(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().recuperarPanelClassificacao()).transform.childCount);
		print(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoQuantidadeRegistrosRecuperados);
		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoQuantidadeRegistrosRecuperados = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoQuantidadeRegistrosRecuperados - GameObject.Find(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().recuperarPanelClassificacao()).transform.childCount;
		print(GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoQuantidadeRegistrosRecuperados);

		string modo = string.Empty;
		string modo2 = string.Empty;
		int paginaAtual = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoPagina;
		print(paginaAtual);
		bool isIndividual = GameObject.Find("db_btnClassificacao_checkIndividualClick").GetComponent<UIToggle>().value;

		if (isIndividual)
		{
			modo2 = "u";
		}
		else
		{
			modo2 = "e";
		}
		// The mode string is the current view number, so "1" is week and "2" is season, matching
		// the calls in classificacao().
		modo = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoView.ToString();

		// Going back always leaves a page ahead, so next is enabled again.
		fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacao_ProximaPaginaClick"), true, true);

		// Page 0 is fetched with a cut-off of 0, as when the view is first opened, and the
		// previous button is disabled because there is nothing before it.
		if (paginaAtual == 0)
		{
			fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacao_PaginaAnteriorClick"), false, true);

			recuperarClassificacao(modo, modo2, 0, false);
		}
		else
		{

			// Page n is fetched with the break score saved when moving from page n-1 to n, which
			// sits at index n-1. Page 2 reads index 1.
			int pontuacaoMenorQue = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoUltimaPontuacoesQuebra[paginaAtual - 1];
			recuperarClassificacao(modo, modo2, pontuacaoMenorQue, false);
		}



	}

	/// <summary>
	/// Steps one page forward, using the last score currently shown as the cut-off for the next
	/// fetch.
	/// </summary>
	void db_btnClassificacao_ProximaPaginaClick()
	{
		if (GameObject.Find("classificacaoAguarde").GetComponent<UISprite>().enabled)
			return;

		GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoPagina++;
		int ultimaPontuacao = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().recuperarUltimaPontuacaoClassificacao();

		// The break score is appended only when the list is shorter than the new page number, so
		// every page gets one entry the first time it is reached. Going 0→1 adds index 0, while
		// going 0→1 again after stepping back finds Count 1, which is not < 1, and keeps the first
		// value.
		if (GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoUltimaPontuacoesQuebra.Count < GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoPagina)
			GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoUltimaPontuacoesQuebra.Add(ultimaPontuacao);

		fug.ativarDesativarBotao(GameObject.Find("db_btnClassificacao_PaginaAnteriorClick"), true, true);

		string modo = string.Empty;
		string modo2 = string.Empty;

		bool isIndividual = GameObject.Find("db_btnClassificacao_checkIndividualClick").GetComponent<UIToggle>().value;

		if (isIndividual)
			modo2 = "u";
		else
			modo2 = "e";

		modo = GameObject.Find("_gerenciadorGameShow").GetComponent<script_gerenciadorGameShow>().classificacaoView.ToString();
		print(ultimaPontuacao);
		// navegarParaFrente is true only here; every other caller passes false.
		recuperarClassificacao(modo, modo2, ultimaPontuacao, true);


	}

	/// <summary>
	/// Single entry point for fetching ranking data. The arguments are passed unchanged to
	/// recuperarClassificacaoCoroutine.
	/// </summary>
	void recuperarClassificacao(string modo, string modo2, int pontuacaoMenorQue, bool navegarParaFrente)
	{
		// Stops every coroutine started on this component, including a fetch still running and any
		// other coroutine this class started here, so only the newest request can finish and fill
		// the lists.
		StopAllCoroutines();

		StartCoroutine(recuperarClassificacaoCoroutine(modo, modo2, pontuacaoMenorQue, navegarParaFrente));

	}


}
