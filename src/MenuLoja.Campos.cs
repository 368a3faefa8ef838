using UnityEngine;
using UnityEngine.UI;

// The fields of MenuLoja, and the in-game store hooks that GUILojaInGame overrides.
public partial class MenuLoja {

	// Tab of the coin/gem view (0 coins, 1 gems); kept static so the death screen can pick it
	// before the store exists.
	[System.NonSerialized]
	protected static int tipoItens;

	// View: 0 coin and gem packs, 1 ad removal and restore, 3 free gift.
	protected int tipoLoja;
	protected EstadoLoja estadoDaLoja;
	protected EstadoLoja ultimoEstado;
	protected bool ocupada;

	[System.NonSerialized]
	protected static bool lojaAberta;

	protected Produto[] produtos;
	protected string tagAnalytics;

	protected GUISkin guiSkin;
	public GUISkin lojaGuiSkin;
	protected GUIRects guiRects;
	protected Textos textos;
	protected bool usarGUIAntigo;
	protected UnityScript.Lang.Array arrayBotoes;

	protected Button botaoLoja;
	protected MenuInGame menuInGame;

	public virtual void SetBotaoLoja(Button bt){
		botaoLoja = bt;
	}

	public virtual void SetMenuInGame(MenuInGame m){
		menuInGame = m;
	}

	// Only the in-game store pauses the run.
	public virtual void PausarJogo(){
	}

}
