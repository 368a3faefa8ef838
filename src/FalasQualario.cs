/*
 * Plays the character's voice lines through the AudioSource on this GameObject, picking a random
 * clip from the inspector-filled array that matches each TipoDeFalaQualario. Awake stores the
 * instance in a static field, so GetInstance, Falando and Rimar act on whichever instance awoke
 * last. Falar only speaks when the source is idle, FalarImediatamente cuts in unless
 * naoInterromper is set, and FalarSemInterrupcoes sets that flag for five seconds. Every call that
 * plays something ends in ExecutarSom or ExecutarSomEspecifico, which stop the source before
 * swapping its clip.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FalasQualario : MonoBehaviour {
 
	public AudioClip[] pisouNoObstaculo;
	public AudioClip[] fimDeJogo;
	public AudioClip[] morrendo;
	public AudioClip[] bater;
	public AudioClip[] pegarEsmeraldas;
	public AudioClip[] pular;
	public AudioClip[] pegandoMoedas;
    public AudioClip[] reviver;
	public AudioClip[] colisaoHorizontal;
    public AudioClip[] inicioPartida;
	public AudioClip[] chegouDeserto;
	public AudioClip[] chegouCaverna;
	public AudioClip[] rimas;
	/// <summary>
	/// Set only while FalarSemInterrupcoes is waiting; it blocks both FalarImediatamente methods
	/// but not Falar, which checks isPlaying instead.
	/// </summary>
	private bool naoInterromper;
	
	private static FalasQualario falasQualario = null;
	
	public static FalasQualario GetInstance(){
		return falasQualario;
	}
	
	/// <summary>
	/// Reads isPlaying from the stored instance's AudioSource, so Awake must have run before this
	/// is called.
	/// </summary>
	public static bool Falando(){
		return falasQualario.gameObject.GetComponent<AudioSource>().isPlaying;
	}
	
	public void Awake () {
		falasQualario = this;
	}

	public void FalarImediatamenteSomEspecifico(AudioClip som){
		if (this.naoInterromper){ return; }
		this.ExecutarSomEspecifico(som);
	}
	
	public void FalarImediatamente(TipoDeFalaQualario tipoFala){
		if (this.naoInterromper){ return; }
		this.ExecutarSom(tipoFala, 1);
	}
	
	/// <summary>
	/// Must be started with StartCoroutine, since the flag is cleared only after the yield. The
	/// line goes through Falar, so if something is already playing nothing new starts, yet
	/// interruptions stay blocked for the full five seconds.
	/// </summary>
	public IEnumerator FalarSemInterrupcoes(TipoDeFalaQualario tipoFala){
		this.naoInterromper = true;
		this.Falar(tipoFala);
		yield return new WaitForSeconds(5); /*Tempo para garantir que esta fala n vai ser bloqueada*/
		this.naoInterromper = false;
	}
	
	public void Falar(TipoDeFalaQualario tipoFala){
		this.Falar(tipoFala, 1);
	}
	
	/// <summary>
	/// When the source is busy the request is dropped, not queued.
	/// </summary>
	public void Falar(TipoDeFalaQualario tipoFala, float volume){
		if (!GetComponent<AudioSource>().isPlaying){
			this.ExecutarSom(tipoFala, volume);
		}
	}
	
	/// <summary>
	/// Does nothing when no instance is stored or it has been destroyed, since the Unity object
	/// test is false in both cases.
	/// </summary>
	public static void Rimar(){
		if (falasQualario) {
			// Random.Range(0,2) gives 0 or 1, so on a KibeTunado, TapeteVoador or SkateVoador
			// controller the rhyme is dropped about half the time; on other controllers it goes on
			// to Falar, which still skips it if a line is playing.
			if (Random.Range(0,2) == 1){
				if (PlayerInfo.GetPlayerInfo().GetPlayerStatus().GetPlayerController().GetType() == typeof(KibeTunadoController)){ return; }
				if (PlayerInfo.GetPlayerInfo().GetPlayerStatus().GetPlayerController().GetType() == typeof(TapeteVoadorController)){ return; }
				if (PlayerInfo.GetPlayerInfo().GetPlayerStatus().GetPlayerController().GetType() == typeof(SkateVoadorController)){ return; }
			}
			falasQualario.Falar(TipoDeFalaQualario.RIMAR);
		}
	}
	
	/// <summary>
	/// Unlike ExecutarSom it leaves volume alone, so the clip plays at whatever volume the last
	/// ExecutarSom call set.
	/// </summary>
	public void ExecutarSomEspecifico(AudioClip som){
		this.GetComponent<AudioSource>().Stop();
		this.GetComponent<AudioSource>().clip = som;
		this.GetComponent<AudioSource>().Play();
	}

	public void ExecutarSom(TipoDeFalaQualario tipoFala, float volume){
		AudioClip fala = null;
		
		// The stop happens before the switch, so even when no clip is chosen the line already
		// playing is cut off.
		GetComponent<AudioSource>().Stop();
		GetComponent<AudioSource>().volume = volume;
		
		switch(tipoFala){
			case TipoDeFalaQualario.PULAR:
				fala = SorteiaFala(pular);
			break;
			case TipoDeFalaQualario.COLISAO_HORIZONTAL:
				fala = SorteiaFala(colisaoHorizontal);
			break;
			case TipoDeFalaQualario.PISOU_OBSTACULO:
				// Range(0,4) yields 0 to 3 and only 1 picks a clip; the other three values leave
				// fala null.
				int aleatorio = Random.Range(0, 4);
				if (aleatorio == 1)
					fala = SorteiaFala(pisouNoObstaculo);
				/*o som de pisar no obstaculo sera tocado apenas 1/4 de chance*/
			break;
			case TipoDeFalaQualario.BATER:
				fala = SorteiaFala(bater);
			break;
			case TipoDeFalaQualario.PEGANDO_MOEDAS:
				fala = SorteiaFala(pegandoMoedas);
			break;
			case TipoDeFalaQualario.REVIVER:
				fala = SorteiaFala(reviver);
			break;
			case TipoDeFalaQualario.MORRENDO:
				fala = SorteiaFala(morrendo);
			break;
			case TipoDeFalaQualario.FIM_DE_JOGO:
				fala = SorteiaFala(fimDeJogo);
			break;
			case TipoDeFalaQualario.ESMERALDAS:
				fala = SorteiaFala(pegarEsmeraldas);
			break;
			case TipoDeFalaQualario.RIMAR:
				fala = SorteiaFala(rimas);
			break;
			case TipoDeFalaQualario.RIMAR_CHEGANDO_DESERTO:
				fala = SorteiaFala(chegouDeserto);
			break;
			case TipoDeFalaQualario.RIMAR_CHEGANDO_CAVERNA:
				fala = SorteiaFala(chegouCaverna);
			break;
			case TipoDeFalaQualario.RIMAR_CHEGANDO_RUINAS:
			break;
			case TipoDeFalaQualario.INICIO_PARTIDA:
				fala = SorteiaFala(inicioPartida);
			break;
		}
		GetComponent<AudioSource>().clip = fala;
		GetComponent<AudioSource>().Play();
	}
	
	/// <summary>
	/// The int overload of Random.Range excludes the upper bound, so any index from 0 to Length-1
	/// can come out; an empty array gives index 0 and the access throws.
	/// </summary>
	private AudioClip SorteiaFala(AudioClip[] falas){
		return falas[Random.Range(0, falas.Length)];
	}
}
