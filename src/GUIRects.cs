/*
 * Holds one shared screen layout: a matrix that scales and offsets a fixed design canvas onto the
 * real screen, plus named rectangles for menu and in-game widgets. GetInstance builds it lazily
 * through NewInstance, which always creates the tall layout subclass. That subclass supplies the
 * canvas size and rectangle values, and AtualizarMatriz here lets an adjustment factor grow or
 * shrink the canvas around the screen centre.
 */
using UnityEngine;

[System.Serializable]
public class GUIRects{

	[System.NonSerialized]
	private static float screenRatio;
	[System.NonSerialized]
	private static GUIRects instance;

	protected Vector3 offset;
	protected float w,h,heightFixo,widthFixo;

	public Matrix4x4 matrix;

	public Rect grBoxDicas;
	public Rect bgBoxMenus;
	public Rect lbTituloMenus;
	public Rect btVoltar;
	public Rect grLoja;
	public Rect grCreditos;
	public Rect grStats;
	public Rect grOpcoes;
	public Rect grTransportes;
	public Rect grCustomizarCamelo;
	public Rect grTelaDePontos;
	public Rect btSocial;

	public int xLegendaGamepad;
	public int yLegendaGamepad;

	public Rect bgBoxMsgSair;
	public Rect grBoxMsgSair;
	public Rect grMenuPrincipal;

	public Rect btCreditos;
	public Rect btOpcoes;
	public Rect btStats;
	public Rect btTransportes;
	public Rect btConquistas;
	public Rect btMaisJogos;
	public Rect lbToqueNoQualario;
	public Rect btJogar;
	public Rect grPressioneParaJogar;
	public Rect lbLogo;

	public Rect btAvaliarJogo;
	public Rect btRemoverAnuncios;

	public Rect btVisual;

	public Rect lbCarregandoDados;
	public Rect btPausePlay;
	public Rect grMenuPause;
	public Rect bgMenuPause;
	public Rect grSalvarJogador;
	public Rect telaBranca;
	public Rect grIma;
	public Rect grResistencia;
	public Rect grAtaque;
	public Rect grAssistirVideoAd;

	public Rect btJogarDeNovo;
	public Rect btVoltarAoMenu;

	public Rect btTwitter;
	public Rect btAvancar;
	public Rect btRanking;
	public Rect btAchievements;

	public Rect bgBoxConquistas;

	public static void NewInstance(){
		// Reset first so that GetRatio recomputes for the current screen size instead of returning
		// the cached value.
		screenRatio = 0;
		screenRatio = GetRatio();
		instance = new GUIRectsTall();
	}

	public static GUIRects GetInstance(){
		if(instance == null)
			NewInstance();
		return instance;
	}

	public static float GetRatio(){
		if(screenRatio < 1){
			float f1 = Screen.width, f2 = Screen.height;

			float f = f1 / f2;
			// A portrait 1080x1920 screen gives 0.5625, which is inverted to about 1.78, so the
			// result is the same in either orientation.
			if(f < 1)
				f = 1 / f;

			screenRatio = f;
		}
		return screenRatio;
	}

	public virtual void AtualizarMatriz(float vl){
		// Scales the base canvas rather than the last result, so repeated calls don't compound.
		// With w=1080, h=1920 and vl=0.9 this gives 972x1728, an offset of (54,96) and a scale of
		// 1.35 on both axes.
		float w1 = w * vl, h1 = h * vl;

		offset = Vector3.zero;
		offset.x = (Screen.width - w1)/2;
		offset.y = (Screen.height - h1)/2;

		matrix = Matrix4x4.TRS (offset, Quaternion.identity, 
				new Vector3(w1/widthFixo,h1/heightFixo,1));
	}

}
