/*
 * Draws and drives the main menu with Unity's immediate-mode GUI, on top of the MenuPrincipal base
 * it extends. Start sets up the skin, the shared rects and the text lookup, then starts a fade
 * from black. OnGUI redraws every frame and picks one screen: nothing but the cover once a run has
 * begun, a loading label while the social layer works, a gift prompt, the exit prompt, or the main
 * menu. The lower button bar slides between yMenu 100 (hidden) and 0 (shown) through the
 * MostrarMenu and EsconderMenu coroutines, which also set menuVisivel and the arrow. Update
 * handles the Back button, and AcionarBotao runs a button picked by control name.
 */
using UnityEngine;
using System.Collections;
using System;

[Serializable]
public class GUIMenuPrincipal : MenuPrincipal
{
	//GUIMenuPrincipal
	private GUIRects guiRects;
	private GUISkin guiSkin;
	private GUISkin ouyaSkin;

	private int gpOpcaoAnterior = 0;

	/// <summary>
	/// Opacity of the black cover drawn over the menu; it starts fully opaque, FadeOut brings it to
	/// 0, and from then on the cover is no longer drawn.
	/// </summary>
	private float guiAlfa = 1;
	
	/// <summary>
	/// Vertical offset of the button bar inside its group: 100 keeps it pushed down out of view, 0
	/// shows it fully.
	/// </summary>
	int yMenu;
	bool menuVisivel;
	/// <summary>
	/// Arrow drawn on the bar's toggle button, swapped between setaCima and setaBaixo when a slide
	/// finishes.
	/// </summary>
	Texture2D seta;

	public Texture2D setaCima;
	public Texture2D setaBaixo;

	public Texture2D btOpcoes;

	public Texture2D btCreditos;

	Textos textos;
	
    public override void Start ()
	{
		base.Start();
		guiSkin = Resources.Load("Skins/Interface") as GUISkin;
		
		guiRects = GUIRects.GetInstance();
		
		// Start with the bar hidden, matching menuVisivel being false and the up arrow.
		yMenu = 100;
		seta = setaCima;
		textos = Textos.GetInstance();
		
		StartCoroutine (FadeOut (1));

	}

	public override IEnumerator FadeOut (float delay)
	{
		yield return new WaitForSeconds (delay);
		while (guiAlfa > 0) {
						// Alpha drops by one per second of frame time, so after the one-second
						// delay given in Start the cover is gone in about one more second.
						guiAlfa -= 1 * Time.deltaTime;
						yield return null;
				}
	}
	
    public override void OnGUI ()
	{
		// Once a run has started, the menu draws only the fading cover, and only when TentouDeNovo
		// is true; the return below is reached either way.
		if (gameManager.IniciouJogo ()) {
						if (GameManager.TentouDeNovo ()) {
							
				GUI.matrix = guiRects.matrix;
				
						if (guiSkin)
								GUI.skin = guiSkin;
								
						if (guiAlfa > 0) {
								Color c = GUI.color;
								c.a = guiAlfa;
								GUI.color = c;
								// The rect reaches past the layout on every side so nothing shows
								// through at the edges while the cover fades.
								GUI.Box (new Rect (-200, -110, 1196, 1712), string.Empty, "preto");
								// Alpha goes back to 1 so the rest of this frame's GUI is not
								// drawn faded.
								Color c2 = GUI.color;
								c2.a = 1;
								GUI.color = c2;
						}

				}

				
						return;
				}
		
		GUI.matrix = guiRects.matrix;
		
		// A submenu or the shop draws its own GUI, so the main menu draws nothing else while
		// either is open.
		if (subMenuAberto)
			return;
		
		if (MenuLoja.LojaAberta ())
			return;
		
		if (guiSkin)
			GUI.skin = guiSkin;
			
		
		if (SocialHelper.Trabalhando()){
        	GUI.Label(guiRects.lbCarregandoDados, textos.GetTexto(TextosEnum.FR024) + "...", "textoMedioGrandeCentro");
		}

		else
		{

			// The compact HUD shows the player's coins and emeralds; a true result opens the shop.
			if(PlayerHUD.HUDCompacto(playerStatus.GetMoedas(),playerStatus.GetEsmeraldas()))
				base.AbrirLoja();
			
			// Only one of these shows at a time: a pending gift wins over the exit prompt, which
			// in turn replaces the main menu.
			if(PushNotificationsHelper.TemBrinde())
			{
				
				GUI.BeginGroup(guiRects.grBoxMsgSair);
				
					GUI.BeginGroup(new Rect(0,400,720,500));
						
						GUI.Box(new Rect(0,0,720,372),"","boxBgTransparente");
						
						GUI.Label(new Rect(0,90,720,70),PushNotificationsHelper.GetMensagem(),"textoMedioGrandeCentro");
						
						if(GUI.Button(new Rect(220,250,280,80),"pegar brinde","botao"))
							PegarBrinde();
							
					GUI.EndGroup();

				
				GUI.EndGroup();				
			}
			
			
			
				else if(msgDeSair){

					GUI.Box(guiRects.bgBoxMsgSair,"");
					
					// The prompt's rects are centred on a 1280-wide frame: shifted so it sits on the 720-wide screen.
					GUI.BeginGroup(new Rect(-280,0,1280,1280));
							GUI.Box(new Rect(280,216,724,372),"","boxBgTransparente");
							
						
							if(saindo)
								GUI.Label(new Rect(280,360,724,70),textos.GetTexto(TextosEnum.SAINDO) + "...", "textoMedioGrandeCentro");
		
							else
							{
									GUI.Label(new Rect(392,290,500,70),textos.GetTexto(TextosEnum.FR001),"textoMedioGrandeCentro");
								// These control names let AcionarBotao run the same actions as the
								// buttons.
								GUI.SetNextControlName("sairBtSim");
								if(GUI.Button(new Rect(382,410,180,120),textos.GetTexto(TextosEnum.SIM),"botao"))
									StartCoroutine(SairDoJogoImediatamente());
								GUI.SetNextControlName("sairBtNao");
								if(GUI.Button(new Rect(718,410,180,120),textos.GetTexto(TextosEnum.NAO),"botao"))
									NaoSairDoJogo();
							}
								
					GUI.EndGroup();
						
				}
			
				else
				{
			
					GUI.Label(guiRects.lbLogo,"","logo");
					
					// Tapping the play area while the bar is shown only hides the bar; the game
					// starts only from the hidden state.
					if(GUI.Button(guiRects.btJogar,"",GUIStyle.none))
							if(menuVisivel)
								StartCoroutine(EsconderMenu());
							else
									IniciarJogo();
					
					if(!menuVisivel)
					{
						Color c = GUI.color;
						// PingPong makes the prompt pulse, its alpha rising from 0 to 1 and back
						// every two seconds.
						c.a = Mathf.PingPong(Time.time,1);
						GUI.color = c;
						
						GUI.Label(guiRects.lbToqueNoQualario,textos.GetTexto(TextosEnum.FR002),"textoGrandeCentro");
						Color c1 = GUI.color;
						c1.a = 1;
						GUI.color = c1;
					}

					//MaisJogos
					if(Application.platform == RuntimePlatform.IPhonePlayer || 
							GameInfo.GetTipoAndroid () == TipoAndroid.GOOGLE_PLAY || 
							Application.platform == RuntimePlatform.MetroPlayerARM ||
							Application.platform == RuntimePlatform.MetroPlayerX64 ||
							Application.platform == RuntimePlatform.MetroPlayerX86){
							   		GUI.SetNextControlName("btMaisJogos");
							   		if(GUI.Button(guiRects.btMaisJogos,textos.GetTexto(TextosEnum.MAIS_JOGOS),"botao"))
							   			MaisJogos();
					   }					
					
					GUI.BeginGroup(guiRects.grMenuPrincipal);
					Rect r = new Rect(0,0,guiRects.grMenuPrincipal.width,guiRects.grMenuPrincipal.height);
					// Shifting the inner group down by yMenu is what moves the whole bar during
					// the slide.
					r.y = yMenu;
					GUI.BeginGroup(r);
					
						GUI.Box(new Rect(0,70,1500,100),string.Empty,"boxBgTransparente");

						if (GameInfo.GetTipoAndroid () != TipoAndroid.OUYA) {
								GUI.BeginGroup (new Rect (546, 0, 109, 70));

								if (!menuVisivel) {
										if (GUI.Button (new Rect (0, 0, 109, 94), string.Empty, "botao")){
												StartCoroutine (MostrarMenu ());
										}
								} else {
										// With menuVisivel set, the toggle is live only at yMenu
										// 0; during the hide slide it is drawn as a label, so taps
										// cannot start another coroutine then.
										if (yMenu == 0) {
												if (GUI.Button (new Rect (0, 0, 109, 94), string.Empty, "botao")){
														StartCoroutine (EsconderMenu ());
												}
										} else
												GUI.Label (new Rect (0, 0, 109, 94), string.Empty, "botao");
			
								}
			
								GUI.Label (new Rect (29, 21, 50, 40), seta);
			
								GUI.EndGroup ();
						}
				
				 		if (GameInfo.GetTipoAndroid () != TipoAndroid.OUYA) {
								// The rate and remove-ads buttons stay off on OUYA and vanish once
								// the player info records the game as rated or the ads as removed.
								if (!PlayerInfo.GetPlayerInfo ().jogoAvaliado)
										if (GUI.Button (guiRects.btAvaliarJogo, textos.GetTexto (TextosEnum.AVALIAR), "botao"))
												StartCoroutine (AvaliarJogo ());
					
								if (!PlayerInfo.GetPlayerInfo ().removeuAds)
										if (GUI.Button (guiRects.btRemoverAnuncios, textos.GetTexto (TextosEnum.REMOVER_ADS), "botao"))
												RemoverAnuncios ();
						}
				
						GUI.SetNextControlName("btStats");
						if (GUI.Button (guiRects.btStats, textos.GetTexto (TextosEnum.STATUS), "botao"))
								AbrirSubMenu ("MenuStats");
				
						GUI.SetNextControlName("btVisual");
						if (GUI.Button (guiRects.btVisual, textos.GetTexto (TextosEnum.VISUAL), "botao"))
								AbrirSubMenu ("MenuVisual");
				
						GUI.SetNextControlName("btTransportes");
						if (GUI.Button (guiRects.btTransportes, textos.GetTexto (TextosEnum.MONTARIA), "botao"))
								AbrirSubMenu ("MenuTransportes");
				
						GUI.SetNextControlName("btConquistas");
						if (GUI.Button (guiRects.btConquistas, textos.GetTexto (TextosEnum.CONQUISTAS), "botao"))
								AbrirSubMenu ("MenuConquistas");

						GUI.BeginGroup (guiRects.btOpcoes);
						GUI.SetNextControlName("btOptions");
						if (GUI.Button (new Rect (0, 0, 109, 94), string.Empty, "botao"))
								AbrirSubMenu ("MenuOptions");
			
						GUI.Label (new Rect (27, 16, 54, 54), btOpcoes);
			
						GUI.EndGroup ();
			
						if (!menuVisivel)
								GUI.Button (new Rect (0, 70, 1500, 100), string.Empty, GUIStyle.none);

					GUI.EndGroup();
					
				GUI.EndGroup();
					
					// The cover is drawn last so it sits above the whole menu.
					if (guiAlfa > 0)
					{
						Color c = GUI.color;
						c.a = guiAlfa;
						GUI.color = c;
						GUI.Box (new Rect (-200, -110, 1196, 1712), string.Empty, "preto");
						Color c2 = GUI.color;
						c2.a = 1;
						GUI.color = c2;
					}			
				}
			
				

			
		}
		
		
	}
	
	public override void Update ()
	{

		// Back is ignored while a run, a submenu, the shop, a social message or social work is
		// active.
		if(gameManager.IniciouJogo())
			return;
	
		if(subMenuAberto)
			return;
		
		if(loja.enabled)
			return;
		
		if(msgSocial)
			return;
		
		if(SocialHelper.Trabalhando())
			return;
		
		// With the bar hidden, Back exits at once on Android and elsewhere toggles the exit
		// prompt; with the bar shown it only hides the bar.
		if (Input.GetButtonDown("Back"))
			if(!menuVisivel)
				if(Application.platform == RuntimePlatform.Android)
					StartCoroutine(SairDoJogoImediatamente());
		
				else
				{
					if(msgDeSair)	
						NaoSairDoJogo();

					else
						SairDoJogo();

							
				}		
			else
				StartCoroutine(EsconderMenu());					


	}
	
	public override IEnumerator AcionarBotao (string _bt)
	{
		
		yield return null;
		
		// Cases match the names given with GUI.SetNextControlName; an unknown name does nothing.
		switch(_bt)
		{
			case "sairBtSim":
				StartCoroutine(SairDoJogoImediatamente());
			break;
			case "sairBtNao":
				NaoSairDoJogo();
			break;
			case "btStats":
				AbrirSubMenu("MenuStats");
			break;
			case "btTransportes":
				AbrirSubMenu("MenuTransportes");
			break;
			case "btOptions":
				AbrirSubMenu("MenuOptions");
			break;
			case "btCreditos":
				AbrirSubMenu("MenuCreditos");
			break;
			case "btConquistas":
				AbrirSubMenu("MenuConquistas");
			break;
			case "btMaisJogos":
				MaisJogos();
			break;
			case "btVisual":
				AbrirSubMenu("MenuVisual");
			break;
		}
	}
	
	public override IEnumerator MostrarMenu()
	{
		//sound
		Utilidades.SomDeAbrirFecharMenu();
		
		while (yMenu > 0)
		{
			yield return null;
			// Moves 500 units per second, truncated to int each frame: at 60 fps, 100 becomes 91,
			// then 82, reaching 0 or below in about a dozen frames.
			yMenu = (int)(yMenu - 500 * Time.deltaTime);
		}
		seta = setaBaixo;
		// Any overshoot below 0 is clamped, so the bar rests exactly at 0, the value the toggle
		// check compares against.
		yMenu = 0;
		menuVisivel = true;		
	}
	
	public override IEnumerator EsconderMenu()
	{
		//sound
		Utilidades.SomDeAbrirFecharMenu();
		
		while (yMenu < 100)
		{
			yield return null;
			yMenu = (int)(yMenu + 500 * Time.deltaTime);
		}
		seta = setaCima;
		// Same clamp on the way down, back to the hidden offset of 100.
		yMenu = 100;
		menuVisivel = false;		
	}

	public override void FecharSubMenu(){
	base.FecharSubMenu();
	}
}
