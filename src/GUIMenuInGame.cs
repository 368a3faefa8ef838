/*
 * Draws and drives the in-game pause menu with Unity's immediate-mode GUI, on top of the pause
 * state kept by MenuInGame. The pause button listener, the Back input, the on-screen BotaoPause
 * button and the string ids given to AcionarBotao all lead to PauseToggle, Desistir,
 * CancelarDesistencia or SairDaPartida. OnGUI uses the desistindo and desistiu flags to choose
 * between the pause panel and the quit confirmation. Start must run before OnGUI, which reads the
 * skin, layout and texts loaded there.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

[System.Serializable]
public class GUIMenuInGame : MenuInGame {
	private GUIRects guiRects;
	private GUISkin guiSkin;
	private Textos textos;
	public GameObject labelPause, labelPlay, bgPausa;
	
	/// <summary>
	/// Pause toggling is ignored while the rewarded ad result is ASSISTINDO or CONCLUIDO; any other
	/// result lets it through.
	/// </summary>
	public override void BtPausarEvent(){
		if( RewardedAdsManager.GetResultado() != UnityAdsRewardedResult.ASSISTINDO && RewardedAdsManager.GetResultado() != UnityAdsRewardedResult.CONCLUIDO)
			PauseToggle();
	}
	public override void GerenciaUI(){
		if( pausado ) {
			labelPause.SetActive( false );
			labelPlay.SetActive( true );
			bgPausa.SetActive( true );
		} else {
			labelPause.SetActive( true );
			labelPlay.SetActive( false );
			bgPausa.SetActive( false );
		}
	}
	public override void Start () {
		// The inherited setup runs before this class loads its own resources and adds the
		// listener.
		base.Start();
		guiSkin = Resources.Load("Skins/Interface") as GUISkin;
		guiRects = GUIRects.GetInstance();
		textos = Textos.GetInstance();
		AnalyticsHelper.SendScreenView( "In Game" );
		botaoPause.onClick.AddListener( BtPausarEvent );
	}
	public override void OnGUI () {
		// Every control below is drawn through this shared layout matrix, so the rectangles are
		// layout coordinates rather than pixels.
		GUI.matrix = guiRects.matrix;
		if (guiSkin)
			GUI.skin = guiSkin;
		
		if ( Pausado() ) {
			// The confirmation appears only after quitting has been requested and before it has
			// finished; otherwise the normal pause panel is drawn.
			if( desistindo && !desistiu ) {
				GUI.BeginGroup( guiRects.grMenuPause );
					GUI.Label( new Rect( 0, 300, 976, 100 ), textos.GetTexto( TextosEnum.JOGO_EM_PAUSA ), "textoGrandeCentro" );
					// The 500-wide dialog starts at x 238, which centres it in the 976-wide pause
					// group (238 + 500 + 238 = 976).
					GUI.BeginGroup( new Rect( 238, 420, 500, 310 ) );
						GUI.Box( new Rect( 0, 0, 500, 310 ), string.Empty, "boxBgTransparente" );
						GUI.Label( new Rect( 20, 40, 460, 70 ), textos.GetTexto( TextosEnum.FR014 ), "textoNormalCentro" );
						if( GUI.Button( new Rect( 40, 160, 180, 120 ), textos.GetTexto( TextosEnum.SIM ), "botao" ) ) {
							StartCoroutine( SairDaPartida() );
						}
						if( GUI.Button( new Rect( 280, 160, 180, 120 ), textos.GetTexto( TextosEnum.NAO ), "botao" ) )
							CancelarDesistencia();
					GUI.EndGroup();
				GUI.EndGroup();
			} else {
				GUI.BeginGroup( guiRects.grMenuPause );
					GUI.Label( new Rect( 0, 300, 976, 100 ), textos.GetTexto( TextosEnum.JOGO_EM_PAUSA ), "textoGrandeCentro" );
					GUI.BeginGroup( new Rect( 347, 420, 282, 310 ) );
						GUI.Box( new Rect( 0, 0, 282, 310 ), string.Empty, "boxBgTransparente" );
						if( GUI.Button( new Rect( 13, 13, 257, 94 ), textos.GetTexto( TextosEnum.RETOMAR ), "botao" ) )
							PauseToggle();
						if( GUI.Button( new Rect( 13, 109, 257, 94 ), textos.GetTexto( TextosEnum.DESISTIR ), "botao" ) )
							Desistir();
						GUI.BeginGroup( new Rect( 13, 204, 109, 94 ) );
							if( GUI.Button( new Rect( 0, 0, 109, 94 ), string.Empty, "botao" ) )
								AudioToggle();
							if( opcoes.GetAudio() )
								GUI.Label( new Rect( 19, 21, 63, 46 ), string.Empty, "btSomOn" );
							else
								GUI.Label( new Rect( 34, 22, 36, 42 ), string.Empty, "btSomOff" );
						GUI.EndGroup();
						
						// The vibration toggle is offered only on Android and iPhone players.
						if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ) {
							GUI.BeginGroup( new Rect( 161, 204, 109, 94 ) );
								if( GUI.Button( new Rect( 0, 0, 109, 94 ), string.Empty, "botao" ) )
									VibrarToggle();
								if( opcoes.GetVibrar() )
									GUI.Label( new Rect( 22, 25, 60, 38 ), string.Empty, "btVibrarOn" );
								else
									GUI.Label( new Rect( 40, 25, 24, 38 ), string.Empty, "btVibrarOff" );
							GUI.EndGroup();
						}
					GUI.EndGroup();
				GUI.EndGroup();
			}
		}
	}
	
	public override void BotaoPause( string label ){
		// While a gamepad is in use, the on-screen pause button is not drawn at all.
		if( !GameInfo.UtilizandoGamepad() ) {
			GUI.BeginGroup( guiRects.btPausePlay );
				if( GUI.Button( new Rect( 0, 0, 109, 94 ), string.Empty, "botao" ) )
					PauseToggle();
				GUI.Label( new Rect( 32, 18, 40, 50 ), string.Empty, label );
			GUI.EndGroup();
		}
	}

	public override void Update(){
		if( !GameInfo.UtilizandoGamepad() && Input.GetButtonDown("Back") ){
			PauseToggle();
		}
	}
	/// <summary>
	/// Waits one frame before acting on the button id; ids not listed below do nothing.
	/// </summary>
	public override IEnumerator AcionarBotao( string _bt ) {
		yield return null;
		switch( _bt ) {
		case "btSairDaPartida":
			Desistir();
		break;
		case "btContinuarPartida":
			PauseToggle();
		break;
		case "btConfirmarDesistencia":
			StartCoroutine( SairDaPartida() );
		break;
		case "btCancelarDesistencia":
			CancelarDesistencia();
		break;
		}
	}
}
