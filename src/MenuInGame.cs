using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[System.Serializable]
public partial class MenuInGame : MonoBehaviour {
	
	public Button botaoPause;
	
	/**
	 * Pausado é estatico para que possa ser acessado 
	 * por outros scripts que não tenham referencia a esse
	 */
	[System.NonSerialized]
	protected static bool pausado;
	
	/**
	 * Para saber se esta pausado por vinte mais (recebeu ligação, ou volto ao jogo) 
	 * ou se foi por algum evento do proprio jogo
	 */
	[System.NonSerialized]
	static bool pauseExterno;
	
	
	protected Opcoes opcoes;
	protected bool desistindo = false;
	protected bool desistiu = false;
	
	[System.NonSerialized]
	static MenuInGame menuInGame;
	AudioSource somDePausa;
	
	bool inicializado;
	
	/*função estática que retorna se o jogo esta pausado ou não*/
	public static bool Pausado(){
		// An external pause reports as not paused, so callers that gate game logic on Pausado()
		// keep running while the app is in the background.
		if (pauseExterno)
			return false;
		else
			return pausado;
	}
	
	public static void Pausar(){
		// Only pauses from the running state. The external flag is set before the toggle so the
		// pause sound and listener pause are skipped.
		if (menuInGame && !pausado) {
			pauseExterno = true;
			menuInGame.PauseToggle();
		}
	}
	
	public static void Retomar(){
		if (pausado)
			menuInGame.PauseToggle();
	}
	
	public virtual void GerenciaUI(){
		
	}
	
	/**
	 * pausa o jogo
	 **/
	public virtual void PauseToggle(){
		if (!inicializado)
			return;
		
		// The toggle has no direction argument, so every caller must check pausado first or it
		// will invert the state.
		pausado = !pausado;
		if(pausado){
			PlayerInfo.GetPlayerController().SetControlavel(false);
			
			if (!pauseExterno){
				//pausar somente se nao estiver assistindo aos anuncios
				AudioListener.pause = true;
				if (somDePausa){
					somDePausa.ignoreListenerPause = true;
					somDePausa.Play();
				}
			}
			
			// A near-zero time scale stands in for zero. Time still advances by a tiny amount
			// while paused.
			Time.timeScale = 0.0000001f;
		}else{
			AudioListener.pause = false;
			Time.timeScale = 1;
			if (!PlayerInfo.GetPlayerInfo().GetPlayerStatus().Morrendo())
				PlayerInfo.GetPlayerController().SetControlavel(true);
			// Cleared on every resume, so the next pause counts as internal unless Pausar sets it
			// again.
			pauseExterno = false;
			
			if (somDePausa){
				somDePausa.ignoreListenerPause = true;
				somDePausa.Play();
			}
			
			// Shown again here because AbrirLoja hides the pause button while the store is open.
			botaoPause.gameObject.SetActive(true);
		}
		
		GerenciaUI();
	}
	
	/**
	 * Inicia as variaveis do script
	 **/
	public virtual void Start(){
		opcoes = Opcoes.GetOpcoes();
		menuInGame = this;
		somDePausa = GameManager.GetGameManager().GetComponent<AudioSource>();
		desistindo = false;
		desistiu = false;
		
		inicializado = true;
	}
	
	/**
	 * Pega a informação do objeto Opcoes sobre o audio
	 * **/
	public virtual void AudioToggle(){
		opcoes.SetAudio(!opcoes.GetAudio());
	}
	
	public virtual void VibrarToggle(){
		opcoes.SetVibrar(!opcoes.GetVibrar());
	}
	
	public virtual void RecomecarPartida(){
		//foi retirado, esta fichado, botão não existe mais
		
	}
	
	public virtual void Desistir(){
		desistindo = true;
	}
	
	public virtual void CancelarDesistencia(){
		desistindo = false;
	}
	
	public virtual System.Collections.IEnumerator SairDaPartida(){
		// Set before the toggle so anything reacting to the resume can tell it is quitting rather
		// than continuing.
		desistiu = true;
		PauseToggle();
		GameManager.SetTentarDeNovo(false);
		// Waits one frame so the resume and the retry flag are applied before the scene reloads.
		yield return null;
		SceneManager.LoadScene ("Jogo");
	}
	
	public virtual void AbrirLoja(Button botaoLoja){
		if (loja) {
			loja.enabled = true;
		}
		else{
			loja = gameObject.AddComponent<GUILojaInGame>();
			loja.SetMenuInGame(this);
			loja.SetBotaoLoja(botaoLoja);
		}
		
		botaoPause.gameObject.SetActive(false);
	}
	
	public virtual void OnApplicationPause(bool pauseStatus){
		//somente pausa se não estiver paunsado
		
		if(!pausado && RewardedAdsManager.GetResultado() != UnityAdsRewardedResult.ASSISTINDO)
			PauseToggle();
	}
	
}
