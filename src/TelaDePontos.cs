/*
 * Runs the end-of-run score screen, with up to three panels: scoreboards, achievements and
 * armored-camel progress. Awake adds the achievement system, loads the final scoreboards and picks
 * up the music source. The Start coroutine pays out the prizes for new achievements, saves the
 * player data, swaps in the score-screen track, and shows the interface after one second.
 * ProximaTela and TelaAnterior step between panels and skip any panel that has nothing to show.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.SceneManagement;

[Serializable]
public class TelaDePontos : MonoBehaviour
{
	protected TelasFimDeJogo telaAtiva;
	protected bool temProgressoCamelo;
	
	// progresso do camelo
	bool animandoProgresso;
	bool animouProgresso;
	int distanciaCorridaPeloCameloBlindado;
	protected float experienciaCamelo;
	protected int nvCamelo;
	
	// placares
	protected Placar[] placar;
	
	// conquistas
	protected SistemaConquistas sistemaConquistas;
	protected Conquista[] conquistas;
	protected TextosConquistas textosConquistas;
	protected int recompensa;
	/// <summary>
	/// Counts the panels still left to view after the scoreboards. It rises by one when there are
	/// achievements and drops on each forward step.
	/// </summary>
	protected int iTelas;
	
	// player info
	protected PlayerInfo playerInfo;
	
	// audio
	AudioClip audioProgressoDoCamelo;
	AudioClip audioCameloLevelUp;
	AudioSource trilhaSonora;
	
	protected bool mostrarInterface;
	
	// analytics
	protected string analyticsTag = "Tela de pontos";
	
	public virtual void Awake ()
	{	
		sistemaConquistas = gameObject.AddComponent(typeof(SistemaConquistas)) as SistemaConquistas;
		textosConquistas = sistemaConquistas.GetTextosConquistas();
		
		// carrega os placares
		placar = Placar.GetPlacarFinal();
		
		telaAtiva = TelasFimDeJogo.PLACARES;
		
		// carrega os componentes
		trilhaSonora = GameManager.GetGameManager().musica;
	}
	
	public virtual IEnumerator Start ()
	{
		// Conquistas
		// some as conquistas alcançadas para ganhar suas recompensas
		conquistas = sistemaConquistas.ChecarSeConquistou();
		// A null result means no achievement was earned, so no coins are added and no extra panel
		// is counted.
		if(conquistas != null){
			for(int i = 0; i < conquistas.Length; i++)
				recompensa += conquistas[i].premio;
			
			iTelas++;	// '+1 por ter conquistas
			
			// adiciona as moedas
			PlayerInfo.GetPlayerInfo().AddMoedas(recompensa);
		}
		
		// progresso camelo
		audioProgressoDoCamelo = Resources.Load("Audio/Interface/camelo_ganhando_xp") as AudioClip;
		audioCameloLevelUp = Resources.Load("Audio/Interface/camelo_level_up") as AudioClip;
		
		
		// Called only after the coins are added, so the reward is part of what gets saved.
		PlayerInfo.GetPlayerInfo().Salvar(true, true);
		
		// trilha sonora
		if(trilhaSonora){
			trilhaSonora.Stop();
			trilhaSonora.clip = Resources.Load("Audio/Interface/trilha_tela_de_pontos") as AudioClip;
			trilhaSonora.volume = 0.6f;
			trilhaSonora.pitch = 1;
			// The score-screen track plays once instead of looping.
			trilhaSonora.loop = false;
			trilhaSonora.Play();
		}
		
		yield return new WaitForSeconds(1f);
		mostrarInterface = true;
	}
	
	public virtual void ProximaTela()
	{
		if(telaAtiva == TelasFimDeJogo.PLACARES){
			if(conquistas != null) telaAtiva = TelasFimDeJogo.CONQUISTAS;
			else if(temProgressoCamelo) telaAtiva = TelasFimDeJogo.CAMELO_BLINDADO;
			else return;
		}
		else if(telaAtiva == TelasFimDeJogo.CONQUISTAS){
			if(temProgressoCamelo) telaAtiva = TelasFimDeJogo.CAMELO_BLINDADO;
			else return;
		}
		else return;
		
		Utilidades.SomDeClique();
		// Kept from going below zero.
		if(iTelas > 0) iTelas--;
	}
	
	public virtual void TelaAnterior()
	{
		if(telaAtiva == TelasFimDeJogo.CAMELO_BLINDADO){
			if(conquistas != null) telaAtiva = TelasFimDeJogo.CONQUISTAS;
			else telaAtiva = TelasFimDeJogo.PLACARES; 
		}
		else if(telaAtiva == TelasFimDeJogo.CONQUISTAS){
			telaAtiva = TelasFimDeJogo.PLACARES;
		}
		else
			return;
		
		Utilidades.SomDeClique();
	}
	
	public virtual void TentarDeNovo(){
		Utilidades.SomDeClique();	
		GameManager.SetTentarDeNovo(true);
		
		// Both this and VoltarAoMenu load the same scene; this one first sets the retry flag on
		// GameManager.
		SceneManager.LoadScene("Anuncios");
	}
	
	public virtual void VoltarAoMenu(){
		Utilidades.SomDeClique();
		SceneManager.LoadScene("Anuncios");
	}
}
