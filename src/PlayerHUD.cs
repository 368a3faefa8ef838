/*
 * Shows the in-run HUD and drives the revive flow after the player dies. Update copies coins,
 * emeralds and distance into uGUI Text fields each frame and, once the dying body has nearly
 * stopped, either pauses for a rewarded-video offer or runs a countdown that ends the chance to be
 * saved. OnGUI draws the matching immediate-mode panels: the video offer, the emerald cost with a
 * countdown bar and a revive or buy button, plus the white fade that EfeitoReviver animates.
 * contandoTempo is shared by both, and the buttons and AbrirLoja reset it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;

public class PlayerHUD : MonoBehaviour {
	
	private PlayerStatus playerStatus;
	public GUIMenuInGame guiMenuInGame;
	private GUIRects guiRects;
	private GUISkin guiSkin;
	/// <summary>
	/// Seconds the save panel stays open; Update calls NaoSalvar once contandoTempo reaches it, and
	/// OnGUI sizes the bar by their ratio.
	/// </summary>
	private float tempoParaSalvar = 2;
	private float contandoTempo;
	/// <summary>
	/// Set when the player declines the video; EfeitoReviver clears it so a later death can offer
	/// the video again.
	/// </summary>
	private bool pulouRewardedAd;
	private bool revivendo;
	private float alfaRevivendo = 1;
	private Textos textos;
	/// <summary>
	/// Distance in x the player must pass beyond the last recorded video position before another
	/// video is offered.
	/// </summary>
	private float offsetEntreVideoAds = 1500;
	
	//UI Elements
	public GameObject canvasGO;
	public Text moedasText;
	public Text esmeraldasText;
	public Button botaoLoja;
	public Text distanciaText;

	
	/// <summary>
	/// These static helpers make IMGUI calls, so they only work when called from an OnGUI method;
	/// every rect inside the group is relative to its corner at (12,12).
	/// </summary>
	public static void HUDSemBotaoLoja(int _moedas, int _esmeraldas){
		
		//Moedas, Esmeraldas e Latifas		
		GUI.BeginGroup(new Rect(12, 12, 392, 230));
		GUI.Label(new Rect(0, 0, 230, 230), "", "hud");
		GUI.Label(new Rect(78, 96, 120, 40), _moedas.ToString(), "textoNormalEsquerda");
		GUI.Label(new Rect(78, 158, 120, 40), _esmeraldas.ToString(), "textoNormalEsquerda");
		GUI.Label(new Rect(0,0,79,79), "", "botaoLojaInativo");
		GUI.EndGroup();
		
	}
	
	/// <summary>
	/// Returns true only for the GUI event in which the shop button is clicked.
	/// </summary>
	public static bool HUDCompacto (int _moedas, int _esmeraldas){
		
		bool botaoLojaApertado = false;
		
		//Moedas, Esmeraldas e Latifas		
		GUI.BeginGroup(new Rect(12, 12, 392, 230));
		GUI.Label(new Rect(0, 0, 230, 230), "", "hud");
		GUI.Label(new Rect(78, 96, 120, 40), _moedas.ToString(), "textoNormalEsquerda");
		GUI.Label(new Rect(78, 158, 120, 40), _esmeraldas.ToString(), "textoNormalEsquerda");
		if (GUI.Button(new Rect(0,0,79,79), "", "botaoLoja")){ botaoLojaApertado = true;}
		GUI.EndGroup();
		
		return botaoLojaApertado;
	}
	
	/// <summary>
	/// Same layout as HUDCompacto in a wider 667-pixel group, which leaves room for the distance
	/// label to its right.
	/// </summary>
	public static bool HUDCompleto (int _moedas, int _esmeraldas, int _latifas, int _distancia){
		
		bool botaoLojaApertado = false;
		
		//Moedas, Esmeraldas e Latifas		
		GUI.BeginGroup(new Rect(12, 12, 667, 230));
		GUI.Box(new Rect(0, 0, 230, 230), "", "hud");
		GUI.Label(new Rect(78, 96, 120, 40), _moedas.ToString(), "textoNormalEsquerda");
		GUI.Label(new Rect(78, 158, 120, 40), _esmeraldas.ToString(), "textoNormalEsquerda");
		if (GUI.Button(new Rect(0, 0, 79, 79), "", "botaoLoja")){ botaoLojaApertado = true;}

		GUI.Label(new Rect(223, 18, 250, 40), _distancia + " m", "textoGrandeCentro");
		
		
		GUI.EndGroup();
		
		return botaoLojaApertado;
		
	}//Fim da rotina HUDCompleto

	public void OnEnable(){
		// PlayerStatus and the Rigidbody read by Update and OnGUI must sit on this same
		// GameObject.
		playerStatus = GetComponent<PlayerStatus>();
		guiMenuInGame.enabled = true;
	}

	public void Start () {
		
		this.guiSkin = Resources.Load ("Skins/Interface") as GUISkin;
		this.guiRects = GUIRects.GetInstance();
		this.contandoTempo = 0;
		this.pulouRewardedAd = false;
		this.textos = Textos.GetInstance();
		
		canvasGO.SetActive(true);
		botaoLoja.onClick.AddListener(AbrirLoja);
	}
	
	public void AbrirLoja () {
		guiMenuInGame.AbrirLoja(botaoLoja);
		// While dying, opening the shop restarts the countdown so the save chance doesn't run out
		// while the player shops.
		if (playerStatus.Morrendo()){
			this.contandoTempo = 0;
		}
		
	}
	
	public void Update () {
		if (playerStatus.Morrendo()){
			// Speed under 1 marks the end of the death tumble; before that neither the countdown
			// nor the panels appear.
			if (this.GetComponent<Rigidbody>().velocity.magnitude < 1){
				UnityAdsRewardedResult resultado = RewardedAdsManager.GetResultado();
				// The countdown pauses while a video is on offer. With offset 1500: last video at
				// x 1000 and death at x 3000 gives 3000 > 2500, so the offer shows and the time
				// stands still; death at x 2000 fails the test and the countdown runs. It also
				// pauses while the ad result is ASSISTINDO or CONCLUIDO.
				if (!(RewardedAdsManager.TemVideo() && !pulouRewardedAd && playerStatus.gameObject.transform.position.x > RewardedAdsManager.GetUltimaPosXQueCompletouVideo() + offsetEntreVideoAds)){
					switch (resultado){
						case UnityAdsRewardedResult.ASSISTINDO:
						case UnityAdsRewardedResult.CONCLUIDO:
						break;
						default:
							// The check comes before the increment, so NaoSalvar first runs on the
							// frame after the time is reached and again on every later frame this
							// branch runs.
							if (contandoTempo >= tempoParaSalvar){
								playerStatus.NaoSalvar();
							}
							contandoTempo += Time.deltaTime;
						break;
					}
				}
				// A finished video records the current x, which moves the next offer 1500 further
				// on, and revives with false, where the paid button passes true.
				if (resultado == UnityAdsRewardedResult.CONCLUIDO){
					RewardedAdsManager.SetUltimaPosXQueCompletouVideo(playerStatus.gameObject.transform.position.x);
					StartCoroutine(playerStatus.SalvarJogador(false));
				}
			}
		}
		moedasText.text = playerStatus.GetMoedas().ToString();
		esmeraldasText.text = playerStatus.GetEsmeraldas().ToString();
		distanciaText.text = playerStatus.GetDistanciaPercorridaEmInt() + " m";
	}
	
	public void OnGUI () {
		// Every rect below is in the virtual coordinates that guiRects.matrix scales to the
		// screen.
		GUI.matrix = guiRects.matrix;
		if (guiSkin){ GUI.skin = guiSkin; }
		
		if (MenuLoja.LojaAberta()){ return; }
		
		if (revivendo){
			Color guiColor = GUI.color;
			guiColor.a = alfaRevivendo;
			GUI.color = guiColor;
			GUI.Box (guiRects.telaBranca, "", "4x4branco");
			// Alpha goes back to 1 so the panels drawn after the fade are opaque.
			guiColor.a = 1;
			GUI.color = guiColor;
		}
		
		if (playerStatus.Morrendo() && this.GetComponent<Rigidbody>().velocity.magnitude < 1 && !MenuInGame.Pausado()){
			
			if (RewardedAdsManager.TemVideo() && !pulouRewardedAd){
				if (playerStatus.gameObject.transform.position.x > RewardedAdsManager.GetUltimaPosXQueCompletouVideo() + offsetEntreVideoAds){
					GUI.BeginGroup (guiRects.grAssistirVideoAd);
					GUI.Label(new Rect(0, 0, 700, 400), "", "boxBgTransparente");
					GUI.Label(new Rect(10, 50, 680, 200), textos.GetTexto(TextosEnum.FR035), "textoMedioGrandeCentro");
					if (GUI.Button(new Rect(100, 280, 200, 94), textos.GetTexto(TextosEnum.SIM), "botao")){
						RewardedAdsManager.MostrarVideo();
					}
					if (GUI.Button(new Rect(400, 280, 200, 94), textos.GetTexto(TextosEnum.NAO), "botao")){
						pulouRewardedAd = true;
						// Declining stores x plus the offset, so the next offer needs twice the
						// offset: declining at x 2000 stores 3500, and the offer returns only past
						// x 5000.
						RewardedAdsManager.SetUltimaPosXQueCompletouVideo(playerStatus.gameObject.transform.position.x + offsetEntreVideoAds);
					}
					GUI.EndGroup();
					// Returning here keeps the save panel hidden while the offer is up.
					return;
				}
			}	
			GUI.BeginGroup(guiRects.grSalvarJogador);

			GUI.Label(new Rect(0, 0, 430, 300), "", "boxBgTransparente");
			GUI.Label(new Rect(130, 30, 98, 75), "", "esmeralda");
			GUI.Label(new Rect(232, 50, 110, 62), "x " + playerStatus.GetCustoParaSalvar(), "textoMedioGrandeEsquerda");
			
			/*Barra de tempo*/
			GUI.Label(new Rect(23, 120, 382, 48), "", "boxBgTransparente");
			// The group's width clips the full-width bar: after 1 s of a 2 s countdown it is 374 *
			// 1 / 2 = 187 pixels wide.
			GUI.BeginGroup (new Rect (27, 124, 374 * this.contandoTempo / this.tempoParaSalvar, 40));
			GUI.Label(new Rect(0, 0, 374, 40), "", "barra");
			GUI.EndGroup();
		
			// With enough emeralds the button pays for the save; otherwise it opens the shop on
			// item type 1. Both restart the countdown.
			if (playerStatus.GetEsmeraldas() >= playerStatus.GetCustoParaSalvar()){
				GUI.SetNextControlName("btSalvar");
				if (GUI.Button(new Rect(89, 190, 257, 94), textos.GetTexto(TextosEnum.REVIVER), "botao")){
					this.contandoTempo = 0;
					StartCoroutine(playerStatus.SalvarJogador(true));
				}	
			}
			else{
				GUI.SetNextControlName("btComprar");
				if (GUI.Button(new Rect(64, 190, 300, 100), textos.GetTexto(TextosEnum.ADQUIRIR_ESMERALDAS), "botao")){
					this.contandoTempo = 0;
					MenuLoja.SetTipoItens(1);
					guiMenuInGame.AbrirLoja(botaoLoja);
				}	
			}
			GUI.EndGroup();
		}
	}
	
	/// <summary>
	/// Must be started with StartCoroutine. Alpha drops by one unit per second, so the white screen
	/// fades out in about one second; the reset afterwards leaves alpha at 1 for the next revive
	/// and allows the video offer again.
	/// </summary>
	public IEnumerator EfeitoReviver () {
		this.revivendo = true;
		while (this.alfaRevivendo > 0){
			this.alfaRevivendo -= 1 * Time.deltaTime;
			yield return null;
		}
		this.revivendo = false;
		this.alfaRevivendo = 1;
		this.pulouRewardedAd = false;
		RewardedAdsManager.Aguardar();
	}
	
	public void SalvarJogador() {
		StartCoroutine(playerStatus.SalvarJogador(true));
		this.contandoTempo = 0;
	}
	
	public PlayerStatus GetPlayerStatus(){
		return playerStatus;
	}
	
	/// <summary>
	/// Destroying the HUD also removes its canvas object and the in-game menu component.
	/// </summary>
	public void OnDestroy(){
		Destroy(canvasGO);
		Destroy(guiMenuInGame);
	}
}
