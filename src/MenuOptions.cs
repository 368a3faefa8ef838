/*
 * Options screen that keeps each on/off setting as a float slider value, loads those values from
 * the stored options when enabled, and on each mouse release snaps them to 0 or 1 and writes back
 * only the ones that changed. Language is cycled separately through TrocarIdioma, and closing the
 * screen saves the player data before the base class disables it.
 */
using UnityEngine;

[System.Serializable]
public class MenuOptions : SubMenuPrincipal {
	
	protected float audioSlider;
	protected float vibrarSlider;
	protected float dicasSlider;
	protected float modoEconomicoSlider;
	protected float socialSlider;
	
	protected Idioma idioma;
	Opcoes opcoes;
	int numeroDeIdiomas;
	protected string idiomaStr;
	
	
	protected string analyticsTag;
	
	public MenuOptions(){
		// Count of Idioma values, used by TrocarIdioma as the wrap limit; the wrap only lines up
		// while the enum values run from 0 to count-1.
		numeroDeIdiomas = System.Enum.GetValues(typeof(Idioma)).Length;
		analyticsTag = "Menu Opções";
	}
	
	public override void OnEnable(){
		base.OnEnable();
		opcoes = playerInfo.GetOpcoes();
		
		// Sliders start at exactly 0 or 1 from the stored booleans, so VerificarValores sees no
		// change until the user moves one across the 0.5 midpoint.
		audioSlider = Utilidades.BooleanToInt(opcoes.GetAudio());
		vibrarSlider = Utilidades.BooleanToInt(opcoes.GetVibrar());
		dicasSlider = Utilidades.BooleanToInt(opcoes.GetDicas());
		modoEconomicoSlider = Utilidades.BooleanToInt(opcoes.GetModoEconomico());
		socialSlider = opcoes.GetSocialEmInt();
		
		idioma = opcoes.GetIdioma();
		idiomaStr = GetIdiomaString(idioma);
	}
	
	public override void Update(){
		// Values are committed only when the left button is released, not while a slider moves.
		if (Input.GetMouseButtonUp(0)){
			VerificarValores();
		}
	}
	
	protected virtual void VerificarValores(){
		
		// A slider at 0.7 snaps to 1 and one at 0.5 snaps to 0; the snapped value is compared with
		// the stored setting so the setter and click sound run only on a real change.
		if(audioSlider > 0.5f)
			audioSlider = 1;
		else
			audioSlider = 0;
		
		if (audioSlider != (opcoes.GetAudioEmInt())){
			opcoes.SetAudio(Utilidades.FloatToBoolean(audioSlider));
			
			Utilidades.SomDeClique();
		}
		
		if(vibrarSlider > 0.5f)
			vibrarSlider = 1;
		else
			vibrarSlider = 0;
		
		if (vibrarSlider != (opcoes.GetVibrarEmInt())){
			opcoes.SetVibrar(Utilidades.FloatToBoolean(vibrarSlider));
			
			Utilidades.SomDeClique();
		}
		
		if(dicasSlider > 0.5f)
			dicasSlider = 1;
		else
			dicasSlider = 0;
		
		if (dicasSlider != (opcoes.GetDicasEmInt())){
			opcoes.SetDicas(Utilidades.FloatToBoolean(dicasSlider));
			
			Utilidades.SomDeClique();
		}
		
		if(modoEconomicoSlider > 0.5f)
			modoEconomicoSlider = 1;
		else
			modoEconomicoSlider = 0;
		
		if (modoEconomicoSlider != (opcoes.GetModoEconomicoEmInt())){
			opcoes.SetModoEconomico(Utilidades.FloatToBoolean(modoEconomicoSlider));
			
			Utilidades.SomDeClique();
		}
		
		if(socialSlider > 0.5f)
			socialSlider = 1;
		else
			socialSlider = 0;
		
		// Unlike the other toggles, social has no plain setter here: the change goes through
		// LogarNoSocial or DeslogarDoSocial, which set the flag and sign in or out.
		if (socialSlider != (opcoes.GetSocialEmInt())){
			if (socialSlider == 1)
				LogarNoSocial();
			else
				DeslogarDoSocial();
			
			Utilidades.SomDeClique();
		}
		
	}
	
	protected virtual void LogarNoSocial(){
		AnalyticsHelper.SendEvent(analyticsTag, "Google Games", "Clique", "Sign in");
		opcoes.SetSocial(true);
		PlataformasSociais.SignIn();
	}
	
	protected virtual void DeslogarDoSocial(){
		AnalyticsHelper.SendEvent(analyticsTag, "Google Games", "Clique", "Sign out");
		opcoes.SetSocial(false);
		PlataformasSociais.SignOut();
	}
	
	protected virtual void BaixarDadosDoICloud(){
	}
	
	public virtual void TrocarIdioma(int sentido){
		// Step by sentido and wrap: if there are two languages, +1 from index 1 gives 2, equal to
		// the count, so it resets to ENGLISH; -1 from 0 gives the last index.
		idioma = (Idioma)( (int)idioma + sentido);
		if ((int)idioma == numeroDeIdiomas)
			idioma = Idioma.ENGLISH;
		else if ((int)idioma < 0)
			idioma = (Idioma)(numeroDeIdiomas-1);
		Textos.TrocarIdioma(idioma);
		idiomaStr = GetIdiomaString(idioma);
		
		opcoes.SetIdioma(idioma);
		Utilidades.SomDeClique();
	}
	
	string GetIdiomaString(Idioma i){
		string idiomaStr = null;
		
		// Any value without a case here yields null.
		switch (i){
		case Idioma.ENGLISH:
			idiomaStr = "English";
			break;
		case Idioma.PORTUGUESE:
			idiomaStr = "Português";
			break;
		}
		
		return idiomaStr;
	}
	
	public override void Fechar(){
		// Options are saved before the base class disables this screen and tells the main menu the
		// submenu closed.
		playerInfo.Salvar(true, false);
		base.Fechar();
	}
}
