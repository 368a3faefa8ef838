/*
 * Shows the player's stats screen with Unity's immediate-mode GUI: best values for coins,
 * emeralds, distance and score, then lifetime totals of the same four, read from playerInfo every
 * frame. Start loads the skin and the shared rects, while OnEnable resets the scroll state,
 * fetches the text lookup and reports a screen view each time the menu opens. Both the on-screen
 * back button and the Back input call Fechar.
 */
using UnityEngine;

[System.Serializable]
public class GUIMenuStats : MenuStats
{   
    private GUIRects guiRects;

    private GUISkin guiSkin;


    /// <summary>
    /// Scroll state is zeroed in OnEnable so each opening starts at the top.
    /// </summary>
    private Vector2 posicaoDoScroll = Vector3.zero;
    private float deltaScroll;

	/// <summary>
	/// Fetched in OnEnable rather than Start; Unity calls OnEnable first when the object is
	/// activated, so OnGUI has it from the first frame.
	/// </summary>
	Textos textos;
    
    public override void Start ()
	{
		guiSkin = Resources.Load("Skins/Interface") as GUISkin;
		guiRects = GUIRects.GetInstance();
	}
	
	public override void OnEnable(){
		base.OnEnable();
		
		AnalyticsHelper.SendScreenView("Menu Status");
		posicaoDoScroll.y = 0;
        deltaScroll = 0;

		textos = Textos.GetInstance();
	}
	
    public override void OnGUI ()
	{
		GUI.matrix = guiRects.matrix;
		
		if (guiSkin)
			GUI.skin = guiSkin;
			
		
		GUI.BeginGroup(guiRects.grStats);
		{
		
		 	GUI.Box(guiRects.bgBoxMenus, string.Empty, "boxBgTransparente");
		
			GUI.Label (guiRects.lbTituloMenus,textos.GetTexto(TextosEnum.STATUS), "textoGrandeCentro");
			GUI.Label(new Rect(271,246,434,4),"","4x4branco");


			// The leaderboard button appears only while the social layer reports a logged-in
			// player.
			if(SocialHelper.Logado())
			{
				GUI.BeginGroup(guiRects.btSocial);
					if(GUI.Button(new Rect(0,0,100,100),string.Empty,"botao"))
						base.AbrirSocial();
						
					GUI.Label(new Rect(18,22,57,45),"","btLeaderboards");
				GUI.EndGroup();
			}

		
			GUI.BeginGroup(new Rect(204,300,630,1000));
			{
				GUI.Label(new Rect(0,5,570,50),textos.GetTexto(TextosEnum.RECORDES), "textoMedioGrandeCentro");
				GUI.Label(new Rect(0,56,570,2),"", "tracejado");
				
				
				GUI.Label(new Rect(0,70,270,50),textos.GetTexto(TextosEnum.MOEDAS), "textoMedioGrandeEsquerda");
				GUI.Label(new Rect(270,70,300,50),""+playerInfo.GetMaxMoedas(), "textoMedioGrandeDireita");
				
				GUI.Label(new Rect(0,116,570,2),"", "tracejado");
				
				
				GUI.Label(new Rect(0,130,270,50),textos.GetTexto(TextosEnum.ESMERALDAS), "textoMedioGrandeEsquerda");
				GUI.Label(new Rect(270,130,300,50),""+playerInfo.GetMaxEsmeraldas(), "textoMedioGrandeDireita");
				
				GUI.Label(new Rect(0,176,570,2),"", "tracejado");
				
				
				GUI.Label(new Rect(0,190,270,50), textos.GetTexto(TextosEnum.DISTANCIA), "textoMedioGrandeEsquerda");
				// Distance values get an "m" suffix; the other values are shown as plain numbers.
				GUI.Label(new Rect(270,190,300,50),playerInfo.GetMaxDistancia()+ " m", "textoMedioGrandeDireita");
				
				GUI.Label(new Rect(0,236,570,2),"", "tracejado");
				
				
				GUI.Label(new Rect(0,250,270,50),textos.GetTexto(TextosEnum.PONTUACAO), "textoMedioGrandeEsquerda");
				GUI.Label(new Rect(270,250,300,50), ""+playerInfo.GetMaxPontos(), "textoMedioGrandeDireita");
				
				GUI.Label(new Rect(0,296,570,2),"", "tracejado");

				// After a gap, the history block starts at 420 and repeats the same row pattern,
				// with totals in place of the best values.
				GUI.Label(new Rect(0,420,570,50),textos.GetTexto(TextosEnum.HISTORICO), "textoMedioGrandeCentro");
				GUI.Label(new Rect(0,466,570,2),"", "tracejado");
				
				
				GUI.Label(new Rect(0,480,270,50),textos.GetTexto(TextosEnum.MOEDAS), "textoMedioGrandeEsquerda");
				GUI.Label(new Rect(270,480,300,50),""+playerInfo.GetMoedasTotais(), "textoMedioGrandeDireita");
				
				GUI.Label(new Rect(0,526,570,2),"", "tracejado");
				
				
				GUI.Label(new Rect(0,540,270,50),textos.GetTexto(TextosEnum.ESMERALDAS), "textoMedioGrandeEsquerda");
				GUI.Label(new Rect(270,540,300,50),""+playerInfo.GetEsmeraldasTotais(), "textoMedioGrandeDireita");
				
				GUI.Label(new Rect(0,586,570,2),"", "tracejado");
				
				
				GUI.Label(new Rect(0,600,270,50), textos.GetTexto(TextosEnum.DISTANCIA), "textoMedioGrandeEsquerda");
				GUI.Label(new Rect(270,600,300,50),playerInfo.GetDistanciaTotal() + " m", "textoMedioGrandeDireita");
				
				GUI.Label(new Rect(0,646,570,2),"", "tracejado");
				
				
				GUI.Label(new Rect(0,660,270,50),textos.GetTexto(TextosEnum.PONTUACAO), "textoMedioGrandeEsquerda");
				GUI.Label(new Rect(270,660,300,50), ""+playerInfo.GetPontosTotais()  , "textoMedioGrandeDireita");
				
				GUI.Label(new Rect(0,706,570,2),"", "tracejado");
			}GUI.EndGroup();
		}GUI.EndGroup();
	
		// The back button is placed by its own rect, outside the stats group.
		GUI.BeginGroup(guiRects.btVoltar);
		{
			if(GUI.Button(new Rect(0,0,109,94),string.Empty,"botao"))
				Fechar();
				
			GUI.Label(new Rect(24,24,54,40),"","setaParaEsquerda");
		}GUI.EndGroup();

    }
    
    public override void Update(){
    	// The hardware Back button closes the screen just as the on-screen button does.
    	if (Input.GetButtonDown("Back"))
			Fechar();
    }
}
