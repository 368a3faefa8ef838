/*
 * Draws the options screen with Unity's immediate-mode GUI and writes its controls back into state
 * kept by MenuOptions: audio, vibration, economy-mode and social sliders, the language selector
 * and the back button. While SocialHelper reports work in progress, OnGUI shows only a waiting
 * message and Update skips both the base update and the Back input, so the screen cannot be closed
 * then. MudarValorSlider sets the same values from button ids and ends with VerificarValores.
 * Start must run before OnGUI, which reads the skin, layout and texts loaded there.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class GUIMenuOptions : MenuOptions {
	private GUIRects guiRects;
	private GUISkin guiSkin;
	private Textos textos;
	private UnityScript.Lang.Array arrayBotoesMenu;
	private string cabecalho, rodape;
		
	public override void Start(){
		guiSkin = Resources.Load("Skins/Interface") as GUISkin;
		guiRects = GUIRects.GetInstance();
		textos = Textos.GetInstance();
	}
	
	public override void OnEnable(){
		base.OnEnable();
		AnalyticsHelper.SendScreenView( "Menu Opções" );
	}
	
	public override void OnGUI(){
		GUI.matrix = guiRects.matrix;
		if( guiSkin ) GUI.skin = guiSkin;
		
		if (SocialHelper.Trabalhando()) {
			// The localized waiting text gets an ellipsis appended; no settings are drawn until
			// the social work ends.
			GUI.Label( new Rect( 0, 150, 1280, 100 ), textos.GetTexto(TextosEnum.FR024)+"...", "textoMedioGrandeCentro" );
		} else {
			arrayBotoesMenu = new UnityScript.Lang.Array();
			// OPCOES
			GUI.BeginGroup( guiRects.grOpcoes );
				GUI.Box( guiRects.bgBoxMenus, string.Empty, "boxBgTransparente" );
				GUI.Label( guiRects.lbTituloMenus, textos.GetTexto(TextosEnum.CONFIGURACOES), "textoGrandeCentro" );
				GUI.Label( new Rect( 271, 246, 434, 4 ), string.Empty, "4x4branco" );
				
				// Header above the slider column, reading off then on from left to right, matching
				// the 0 to 1 slider range.
				GUI.Label( new Rect( 380, 328, 372, 50 ), textos.GetTexto( TextosEnum.DESLIGADO ) + "/" + textos.GetTexto( TextosEnum.LIGADO ), "textoMedioGrandeDireita" );
				
				GUI.Label( new Rect( 215, 382, 534, 2 ), string.Empty, "tracejado" );
				GUI.Label( new Rect( 214, 397, 300, 50 ), textos.GetTexto(TextosEnum.AUDIO), "textoMedioGrandeEsquerda" );
				// A value above 0.5 draws the btSlider thumb; 0.5 or below, including exactly 0.5,
				// draws btSliderDesligado. The same rule repeats for every slider below.
				if( audioSlider > 0.5f )
					audioSlider = GUI.HorizontalSlider( new Rect( 658, 386, 106, 39 ), audioSlider, 0f, 1f, "bgSlider", "btSlider" );
				else
					audioSlider = GUI.HorizontalSlider( new Rect( 658, 386, 106, 39 ), audioSlider, 0f, 1f, "bgSlider", "btSliderDesligado" );
				
				GUI.Label( new Rect( 215, 446, 534, 2 ), string.Empty, "tracejado" );
				GUI.Label( new Rect( 214, 460, 300, 50 ), textos.GetTexto(TextosEnum.VIBRAR), "textoMedioGrandeEsquerda" );
				
				if( vibrarSlider > 0.5f )
					vibrarSlider = GUI.HorizontalSlider( new Rect( 658, 450, 106, 39 ), vibrarSlider, 0f, 1f, "bgSlider", "btSlider" );
				else
					vibrarSlider = GUI.HorizontalSlider( new Rect( 658, 450, 106, 39 ), vibrarSlider, 0f, 1f, "bgSlider", "btSliderDesligado" );
				
				GUI.Label( new Rect( 215, 510, 534, 2 ), string.Empty, "tracejado" );
				GUI.Label( new Rect( 214, 523, 300, 50 ), textos.GetTexto(TextosEnum.MODO_ECONOMICO), "textoMedioGrandeEsquerda" );
				if( modoEconomicoSlider > 0.5f )
					modoEconomicoSlider = GUI.HorizontalSlider( new Rect( 658, 514, 106, 39 ), modoEconomicoSlider, 0f, 1f, "bgSlider", "btSlider" );
				else
					modoEconomicoSlider = GUI.HorizontalSlider( new Rect( 658, 514, 106, 39 ), modoEconomicoSlider, 0f, 1f, "bgSlider", "btSliderDesligado" );
				
				GUI.Label( new Rect( 215, 574, 534, 2 ), string.Empty, "tracejado" );
				GUI.Label( new Rect( 214, 592, 300, 50 ), textos.GetTexto(TextosEnum.IDIOMA), "textoMedioGrandeEsquerda" );
				GUI.Label( new Rect( 480, 578, 244, 64 ), string.Empty, "bgSelecaoIdioma" );
				// The arrows step the language back or forward by one, and idiomaStr between them
				// shows the current choice.
				if( GUI.Button( new Rect( 436, 573, 80, 80 ), "<<", "botao" ) )
					TrocarIdioma(-1);
				GUI.Label( new Rect( 498, 598, 202, 30 ), idiomaStr, "textoComum30centro" );
				if( GUI.Button( new Rect( 688, 573, 80, 80 ), ">>", "botao" ) )
					TrocarIdioma(1);
				
				GUI.Label( new Rect( 215, 646, 534, 2 ), string.Empty, "tracejado" );
				GUI.Label( new Rect( 214, 660, 300, 50 ), textos.GetTexto(TextosEnum.SOCIAL), "textoMedioGrandeEsquerda" );
				if( socialSlider > 0.5f )
					socialSlider = GUI.HorizontalSlider( new Rect( 658, 650, 106, 39 ), socialSlider, 0f, 1f, "bgSlider", "btSlider" );
				else
					socialSlider = GUI.HorizontalSlider( new Rect( 658, 650, 106, 39 ), socialSlider, 0f, 1f, "bgSlider", "btSliderDesligado" );
				
				GUI.Label( new Rect( 215, 710, 534, 2 ), string.Empty, "tracejado" );
			GUI.EndGroup();
			
			GUI.BeginGroup( guiRects.grCreditos );
				// The version line is built from menuPrincipal.versaoDoJogo.
				GUI.Label( new Rect( 0, 380, 976, 200 ), "Qualario: 3D Run\nv "+menuPrincipal.versaoDoJogo, "textoMedioGrandeCentro" );
				GUI.Label( new Rect( 0, 530, 976, 108 ), "Renrania Interactive Ltda - Me\n2017 "+textos.GetTexto(TextosEnum.FR004)+"\nwww.renrania.example", "textoComum30centro" );
			GUI.EndGroup();
			
			GUI.BeginGroup( guiRects.btVoltar );
				if( GUI.Button( new Rect( 0, 0, 109, 94 ), string.Empty, "botao" ) )
					Fechar();
				GUI.Label( new Rect( 24, 24, 54, 40 ), string.Empty, "setaParaEsquerda" );
			GUI.EndGroup();
		}
	}
	
	public override void Update(){
		if (SocialHelper.Trabalhando()){
			return;
		}
		
		base.Update();
		// Back closes the options, but this is reached only when the early return above has not
		// fired.
		if( Input.GetButtonDown("Back") ){
			Fechar();
		}
	}
	
	public virtual IEnumerator MudarValorSlider( float sentido, string _bt ) {
		yield return null;
		// Any sentido above zero gives 1, while zero or negative gives 0; for example, -0.3 turns
		// a slider off and 0.7 turns it on.
		int vl = 0;
		if( sentido > 0 )
			vl = 1;
		switch( _bt ) {
		case "slAudio":
			audioSlider = vl;
		break;
		case "slVibrar":
			vibrarSlider = vl;
		break;
		case "slDicas":
			dicasSlider = vl;
		break;
		// For the language, vl only picks the direction: 1 steps forward and 0 steps back.
		case "idioma":
			if( vl > 0 )
				TrocarIdioma( 1 );
			else
				TrocarIdioma( -1 );
		break;
		}
		// Runs for every id, including unknown ones that changed nothing.
		VerificarValores();
	}
}
