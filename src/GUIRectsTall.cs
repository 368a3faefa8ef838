/*
 * Builds the portrait layout: a 720x1280 design canvas fitted to the screen, plus constant widget
 * rectangles in that canvas's units. The constructor first computes the base canvas size and
 * matrix. If a factor was saved under "ajusteTela", it then rebuilds the matrix through the
 * inherited AtualizarMatriz. Finally it fills the rectangle fields and the gamepad legend
 * position.
 */
using UnityEngine;

[System.Serializable]
public class GUIRectsTall : GUIRects{

	public GUIRectsTall(){

		widthFixo = 720;
		heightFixo = 1280;

		// The canvas keeps the fixed 9:16 ratio and is bounded by the screen height. On a
		// 1080x1920 screen w=1080; on a wider screen it stays height-based and leaves side bars.
		w = Screen.height * (widthFixo / heightFixo);
		// On screens narrower than 9:16 the width is clamped, so the scale becomes non-uniform.
		// For example, 1080x2400 gives w=1080 and h=2400, a scale of 1.5 horizontally and 1.875
		// vertically.
		if(w > Screen.width)
			w = Screen.width;
		h = Screen.height;
		offset = Vector3.zero;
		offset.x = (Screen.width - w)/2;
		// Always zero here, because h equals the screen height; only an adjustment factor other
		// than 1 moves the canvas vertically.
		offset.y = (Screen.height - h)/2;

		matrix = Matrix4x4.TRS (offset, Quaternion.identity, 
			new Vector3(w/widthFixo,h/heightFixo,1));

		// The saved factor replaces the matrix just built. w and h keep their computed values, so
		// the factor applies to the unadjusted canvas.
		if(PlayerPrefs.HasKey("ajusteTela"))
			AtualizarMatriz(PlayerPrefs.GetFloat("ajusteTela"));

		grBoxDicas = new Rect (30, 92, 962, 594);
		bgBoxMenus = new Rect (158, 120, 658, 1106);
		lbTituloMenus = new Rect (0,166,976,100);
		btVoltar = new Rect (606,8,109,94);
		grLoja = new Rect(-128,180,976,1080);
		grCreditos = new Rect (-128,480,976,800);
		grStats = new Rect (-128,-20,976,1280);
		grOpcoes = new Rect (-128,-20,976,1280);
		grTransportes = new Rect (-128,-20,976,1280);
		grCustomizarCamelo = new Rect (-128,-20,976,1280);
		grTelaDePontos = new Rect (-128,-70,976,1280);
		btSocial = new Rect (170, 22, 100, 100);

		xLegendaGamepad = 824;
		yLegendaGamepad = 710;

		bgBoxMsgSair = new Rect (-138,-66,1300,900);
		grBoxMsgSair = new Rect (0, 0, 720,1280);
		grMenuPrincipal = new Rect (-240, 1115, 1200,2000);

		btCreditos = new Rect (240, 76, 109, 94);
		btStats = new Rect (240, 76, 150, 94);
		btVisual = new Rect (380, 76, 150, 94);
		btTransportes = new Rect (520, 76, 160, 94);
		btConquistas = new Rect (670, 76,200, 94);
		btOpcoes = new Rect (858, 76, 109, 94);
		btMaisJogos = new Rect (522, 10, 200, 94);
		lbToqueNoQualario = new Rect (0, 990, 720, 50);
		btJogar = new Rect (243, 570, 234, 500);
		grPressioneParaJogar = new Rect (0, 640, 1024, 60);
		lbLogo = new Rect (32, 270, 657, 252);

		btAvaliarJogo = new Rect (240, 0, 160, 74);
		btRemoverAnuncios = new Rect (690, 0, 270, 74);

		lbCarregandoDados = new Rect( 0, 150, 1024, 100);
		btPausePlay = new Rect (586,8,109,94);
		grMenuPause = new Rect (-128,20,976,1312);
		bgMenuPause = new Rect (-138,-66,996,1412);
		grSalvarJogador = new Rect (145,400,430,300);
		telaBranca = new Rect (-238, -100, 1196,1512);
		grIma = new Rect (22, 240, 280, 80);
		grResistencia = new Rect (12, 690, 500, 80);
		grAtaque = new Rect (282, 690, 500, 80);
		grAssistirVideoAd = new Rect (10,400,700,400);

		btJogarDeNovo = new Rect (326, 1100, 100, 94);
		btVoltarAoMenu = new Rect (440, 1100, 100, 94);

		btTwitter = new Rect (552,1100, 100, 94);
		// Uses the same rectangle as btVoltarAoMenu, and btAchievements below uses the same one as
		// btTwitter.
		btAvancar = new Rect (440,1100, 100, 94);
		btRanking = new Rect (664,1100, 100, 94);
		btAchievements = new Rect (552,1100, 100, 94);

		bgBoxConquistas = new Rect (158, 120, 658, 1106);
	}
}
