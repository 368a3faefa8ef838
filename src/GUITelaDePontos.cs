/*
 * Draws the end-of-game results screen with Unity's immediate-mode GUI. The screen state
 * (telaAtiva, iTelas, placar, conquistas, recompensa) and the navigation and menu actions are
 * inherited from TelaDePontos. Start caches the skin, layout rects and text provider, then
 * launches the base start coroutine. On every GUI event OnGUI reads that state and renders either
 * the scoreboard or the achievements list, calling back into the base class when a button is
 * pressed. Touch dragging over the achievements list is handled inside OnGUI through
 * posicaoDoScroll and deltaScroll, which Start resets.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GUITelaDePontos : TelaDePontos
{
	GUIRects guiRects;
	GUISkin guiSkin;
	/// <summary>
	/// Scroll offset of the achievements list; touch code changes only y, and GUI.BeginScrollView
	/// writes the value back on each call.
	/// </summary>
	Vector2 posicaoDoScroll = Vector3.zero;
	/// <summary>
	/// Last vertical touch movement, kept so the list keeps gliding after the finger lifts; see the
	/// decay step in OnGUI.
	/// </summary>
	float deltaScroll;
	Textos textos;

	Texture2D btGamepadVoltar;
	Texture2D btGamepadAvancar;
	
	/// <summary>
	/// Resets the scroll so a new results screen opens at the top of the list and fills the cached
	/// references before base.Start runs. It then hands base.Start to StartCoroutine and returns an
	/// empty enumerator, so this coroutine ends at once while the base one continues.
	/// </summary>
	override public IEnumerator Start ()
	{
		AnalyticsHelper.SendScreenView("Tela de pontos");
		posicaoDoScroll.y = 0;
		deltaScroll = 0;
		playerInfo = PlayerInfo.GetPlayerInfo();
		guiSkin = Resources.Load("Skins/Interface") as GUISkin;
		guiRects = GUIRects.GetInstance();
		textos = Textos.GetInstance();

		StartCoroutine(base.Start());
		return new object[0].GetEnumerator();
	}

	virtual public void OnGUI ()
	{
		// Nothing is drawn or processed, touch scrolling included, while mostrarInterface is
		// false.
		if(!mostrarInterface) return;
		
		// All rects below are in the coordinate space set by guiRects.matrix.
		GUI.matrix = guiRects.matrix;
		if(guiSkin) GUI.skin = guiSkin;
		
		GUI.BeginGroup(guiRects.grTelaDePontos);
			GUI.BeginGroup(new Rect(236, 234, 504f, 100f));
				GUI.Box(new Rect(0, 0, 504, 140), "", "boxBgTransparente");
				GUI.Label(new Rect(0, 8, 504, 100), textos.GetTexto(TextosEnum.FIM_DE_JOGO), "textoMedioGrandeCentro");
			GUI.EndGroup();

			GUI.Box(new Rect(205f, 330f, 566f, 702), "", "boxBgTransparente");

			if(iTelas == 0) // Primeira tela (com botões de home e jogar denovo)
			{
				// Arrows between screens appear only when there is something beyond the
				// scoreboard: achievements, or progress flagged by temProgressoCamelo. PLACARES is
				// first (left arrow inactive), CONQUISTAS is in the middle (right arrow live only
				// with temProgressoCamelo), and any other screen is last (right arrow inactive).
				// With a gamepad no arrows are drawn.
				if(conquistas != null || temProgressoCamelo)
				{
					if(telaAtiva == TelasFimDeJogo.PLACARES)
					{
						if(!GameInfo.UtilizandoGamepad())
						{
							GUI.Label(new Rect(200f, guiRects.btAvancar.y, 100f, 94f), "<<", "botaoInativo");
							if(GUI.Button(new Rect(678f, guiRects.btAvancar.y, 100f, 94f), ">>", "botao")) ProximaTela();
						}
					}
					else if(telaAtiva == TelasFimDeJogo.CONQUISTAS) 
					{
						if(!GameInfo.UtilizandoGamepad())
						{
							if(GUI.Button(new Rect(200f, guiRects.btAvancar.y, 100f, 94f), "<<", "botao")) TelaAnterior();
	                    		
							if(temProgressoCamelo)
							{
								if(GUI.Button(new Rect(678f, guiRects.btAvancar.y, 100f, 94f), ">>", "botao")) ProximaTela();
							}
							else
							{
								GUI.Label(new Rect(678f, guiRects.btAvancar.y, 100f, 94f), ">>", "botaoInativo");
							}
						}
					}
					else
					{
						if(!GameInfo.UtilizandoGamepad())
						{
							if(GUI.Button(new Rect(200f, guiRects.btAvancar.y, 100f, 94f), "<<", "botao")) TelaAnterior();
							GUI.Label(new Rect(678f, guiRects.btAvancar.y, 100f, 94f), ">>", "botaoInativo");
						}
					}
				}
		
				// The home and retry buttons are for touch or mouse only; each logs an analytics
				// event before calling the inherited action.
				if(!GameInfo.UtilizandoGamepad())
				{
					GUI.BeginGroup(guiRects.btVoltarAoMenu);
						if(GUI.Button(new Rect(0f, 0f, 100f, 94f), "", "botao"))
						{
							AnalyticsHelper.SendEvent(analyticsTag, "Botões", "Clique", "Voltar ao Menu");
							VoltarAoMenu();
						}
						
						GUI.Label(new Rect(15f, 12f, 64f, 64f), "", "btMenu"); //Botão Home
					GUI.EndGroup();
					
					GUI.BeginGroup(guiRects.btJogarDeNovo);
						if(GUI.Button(new Rect(0f, 0f, 100f, 94f), "", "botaoVerde"))
						{
							AnalyticsHelper.SendEvent(analyticsTag, "Botões", "Clique", "Jogar de Novo");
							TentarDeNovo();
						}
						GUI.Label(new Rect(15f, 12f, 64f, 64f), "", "btJogarDeNovo");
					GUI.EndGroup();
				}
			}
			else
			{
				// On later screens the only control is the advance arrow, again hidden when a
				// gamepad is in use.
				if(!GameInfo.UtilizandoGamepad())
					if(GUI.Button(guiRects.btAvancar, ">>", "botao")) ProximaTela();
			}
			
			// Each placar slot drives one trophy: index 1 is distance, 2 coins, 3 emeralds, and 0
			// the total score, which shows the new-record line instead of a trophy.
			if(telaAtiva == TelasFimDeJogo.PLACARES)
			{
				GUI.Label(new Rect(266f, 406f, 320f, 50f), textos.GetTexto(TextosEnum.DISTANCIA), "textoMedioGrandeEsquerda");
				//Distancia
				GUI.Label(new Rect(481f, 406f, 224f, 50f), playerInfo.distancia+" m", "textoMedioGrandeDireita");
				if(placar[1].Highscore()) GUI.Label(new Rect(714f, 412f, 40f, 37), "", "trofeu"); //TROFEU
				GUI.Label(new Rect(254f, 467f, 460f, 2f), "", "tracejado"); //Tracejado
				
				//Moedas
				GUI.Label(new Rect(266f, 493f, 320f, 50f), textos.GetTexto(TextosEnum.MOEDAS), "textoMedioGrandeEsquerda");
				GUI.Label(new Rect(481f, 493f, 224f, 50f), playerInfo.GetMoedasColetadas().ToString(), "textoMedioGrandeDireita");
				if(placar[2].Highscore()) GUI.Label(new Rect(714f, 500f, 40f, 37), "", "trofeu"); //TROFEU
				GUI.Label(new Rect(254f, 557f, 460f, 2f), "", "tracejado"); //Tracejado
				
				//Esmeraldas
				GUI.Label(new Rect(266f, 583f, 320f, 50f), textos.GetTexto(TextosEnum.ESMERALDAS), "textoMedioGrandeEsquerda");
				GUI.Label(new Rect(481f, 583f, 224f, 50f), playerInfo.GetEsmeraldasColetadas().ToString(), "textoMedioGrandeDireita");
				if(placar[3].Highscore()) GUI.Label(new Rect(714f, 590f, 40f, 37), "", "trofeu"); //TROFEU
				GUI.Label(new Rect(254f, 647f, 460f, 2f), "", "tracejado"); 

				//Pontuação
				GUI.Label(new Rect(205f, 700, 566, 100f), textos.GetTexto(TextosEnum.PONTUACAO), "textoGrandeCentro");
				GUI.Label(new Rect(205f, 800, 566, 100f), playerInfo.pontos.ToString(), "textoGrandeCentro");
				if(placar[0].Highscore()) GUI.Label(new Rect(205f, 880, 566, 30), textos.GetTexto(TextosEnum.NOVO_RECORDE) + "!!!", "textoNormalCentro");
				

				GUI.BeginGroup(guiRects.btTwitter);
					if(GUI.Button(new Rect(0f, 0f, 100f, 94f), "", "botao"))
					{
						AnalyticsHelper.SendEvent(analyticsTag, "Botões", "Clique", "Twittar Placar");
						CompartilharNoTwitter();
					}
					GUI.Label(new Rect(15f, 14f, 64f, 64f), "", "btTwitter");
				GUI.EndGroup();
				
				// The leaderboard button is shown only while SocialHelper reports a signed-in
				// user.
				if(SocialHelper.Logado())
				{
					GUI.BeginGroup(guiRects.btRanking);
						if(GUI.Button(new Rect(0f, 0f, 100f, 94f), "", "botao"))
						{
							AnalyticsHelper.SendEvent(analyticsTag, "Botões", "Clique", "Mostrar Placares");
							PlataformasSociais.MostrarLeaderboards();
						}
						GUI.Label(new Rect(18f, 22f, 57f, 45f), "", "btLeaderboards");
					GUI.EndGroup();
				}
			}
			else if(telaAtiva == TelasFimDeJogo.CONQUISTAS)
			{
				GUI.Label(new Rect(214f, 338, 556, 100f), textos.GetTexto(TextosEnum.CONQUISTAS_ALCANCADAS), "textoMedioGrandeCentro");
				
				var i = 0;
				// Content height is 120 units per achievement against a 510-unit view, so 6
				// achievements give 720 and leave 210 to scroll. conquistas is read here without a
				// null check, so it must be set whenever CONQUISTAS is shown.
				var tamanhoDoScroll = 120 * conquistas.Length;

				posicaoDoScroll = GUI.BeginScrollView(new Rect(209f, 424f, 606f, 510f), posicaoDoScroll, new Rect(0, 0, 436f, tamanhoDoScroll));

				foreach(Conquista conquista in conquistas)
				{
					// Each row is placed by its index i, so rows stack 120 units apart in list
					// order.
					GUI.BeginGroup(new Rect(0, i*120, 558f, 120f));
					GUI.Box(new Rect(0, 0, 558f, 120f), "", "bgFaixaHorizontal");
					GUI.Label(new Rect(4f, 4f, 108f, 108f), conquista.img, GUIStyle.none);
					GUI.Label(new Rect(128f, 8f, 280f, 50f), textosConquistas.GetNome(conquista.codigo), "textoNormalEsquerda");
					GUI.Label(new Rect(128f, 58f, 280f, 64f), textosConquistas.GetDescricaoReplace(conquista.codigo, conquista.valor), "textoMenorEsquerda");
					GUI.Label(new Rect(470f, 10, 50, 50), "", "moeda");
					GUI.Label(new Rect(112f, 56f, 322f, 4f), "", "4x4branco"); //Traço da conquista
					GUI.Label(new Rect(432f, 0f, 4f, 120f), "", "4x4branco"); //Divisória
					// The "0,0" format groups thousands with the current culture's separator and
					// pads to two digits, e.g. 1500 becomes 1,500 and 5 becomes 05 under an
					// English culture.
					GUI.Label(new Rect(434f, 80f, 122f, 30), conquista.premio.ToString("0,0"), "textoNormalCentro");
					GUI.EndGroup();
					
					i++;
				}
				
				GUI.EndScrollView();
				
				GUI.Label(new Rect(209f, 420f, 558f, 4f), "", "4x4branco"); //Cabeçalho do Scroll
				GUI.Label(new Rect(209f, 930f, 558f, 4f), "", "4x4branco"); //Rodapé do Scroll

				//Total ganho em prêmios
				GUI.Label(new Rect(234f, 934f, 650f, 100), textos.GetTexto(TextosEnum.RECOMPENSA)+":", "textoMedioGrandeEsquerda");
				GUI.Label(new Rect(480f, 934f, 260f, 100), recompensa.ToString(), "textoMedioGrandeDireita");

				// An invisible RepeatButton over the same rect as the scroll view returns true
				// while held. During that time a moving first touch adds its vertical delta
				// straight to the scroll offset.
				if(GUI.RepeatButton(new Rect(209f, 424f, 606f, 510f), "", GUIStyle.none))
				{
					Touch touch;
					if(Input.touchCount > 0)
					{
						touch = Input.GetTouch(0);
						if(touch.phase == TouchPhase.Moved)
						{
							deltaScroll = touch.deltaPosition.y;
							posicaoDoScroll.y += deltaScroll;
						}
					}

				}
				else
				{
					// After release the last delta shrinks by five times its size per second and
					// is still applied, giving a glide that slows down: at deltaTime 0.02 a delta
					// of 10 becomes 9, then 8.1.
					if(deltaScroll != 0)
					{
						deltaScroll -= (deltaScroll*5)*Time.deltaTime;
						posicaoDoScroll.y += deltaScroll;
					}
				}
				
				// The achievements button reuses the btTwitter rect, which is free on this screen
				// because the Twitter button belongs to the scoreboard. It is shown only when the
				// social option is on.
				if(Opcoes.GetOpcoes().GetSocial())
				{
					GUI.BeginGroup(guiRects.btTwitter);
						if(GUI.Button(new Rect(0f, 0f, 100f, 94f), "", "botao"))
						{
							AnalyticsHelper.SendEvent(analyticsTag, "Botões", "Clique", "Mostrar Conquistas");
							PlataformasSociais.MostrarAchievements();
						}
						GUI.Label(new Rect(27f, 17f, 41f, 61f), "", "btAchievements");
					GUI.EndGroup();
				}
			}
		GUI.EndGroup();
	}
	
	virtual public void Update ()
	{

	}

	/// <summary>
	/// Builds the share text from distance, latifas and score and URL-escapes it so spaces and
	/// symbols survive the query string. It then opens the web tweet intent with fixed hashtags
	/// plus one that Utilidades picks per platform.
	/// </summary>
	virtual public void CompartilharNoTwitter ()
	{
		string texto = textos.GetTextoTwitter(playerInfo.distancia, playerInfo.latifas, playerInfo.pontos);
		texto = WWW.EscapeURL(texto);
		Application.OpenURL("https://twitter.com/intent/tweet?text="+texto+"&hashtags=Qualario3DRun,"+Utilidades.GetHashtagDaPlataforma());
	}
}
