/*
 * Shows a one-shot banner naming a newly entered vehicle, then hands control back to the game.
 * Awake registers the component as the shared instance, and Start hides it and adds the text
 * lookup component. MostrarLetreiro runs as a coroutine: it picks the name from the controller
 * type name, animates the background and text, and finally calls
 * GameManager.FinalizaPausaDeTransporteNovo.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[System.Serializable]
public class LetreiroTransporte : MonoBehaviour{

	public Image fundo;
	public Image fundao;
	public Text texto;
	public float velocidadeAnim = 5;

	[System.NonSerialized]
	public static LetreiroTransporte instancia;

	private TextosTransportes textos;

	public static LetreiroTransporte GetInstance(){
		return instancia;
	}

	public virtual void Awake(){
		instancia = this;
	}

	public virtual void Start(){
		SetActiveUI(false);
		gameObject.SetActive(false);
		textos = (TextosTransportes) 
			gameObject.AddComponent(typeof(TextosTransportes));
	}

	public virtual IEnumerator MostrarLetreiro(string pc){
		gameObject.SetActive(true);
		// Kept as is for any controller name not matched below.
		string msg = "teste";

		switch(pc){
			case "CameloController":
				msg = textos.GetNome("T01");
				break;
			case "TapeteVoadorController":
				msg = textos.GetNome("T02");		
				break;
			case "KibeTunadoController":
				msg = textos.GetNome("T04");
				break;
			case "NuvemController":
				msg = textos.GetNome("T03");
				break;
			case "SkateVoadorController":
				msg = textos.GetNome("T07");
				break;
		}

		texto.text = msg;
		texto.rectTransform.anchoredPosition = new Vector2(-1000,texto.rectTransform.anchoredPosition.y);
		fundo.rectTransform.sizeDelta = new Vector2(fundo.rectTransform.sizeDelta.x,1400);

		SetActiveUI(true);
		// At velocidadeAnim 5 the bar loses 7000 units per second, so shrinking from 1400 to 200
		// takes about 0.17 s. The last step overshoots, hence the snap to 200 afterwards.
		while(fundo.rectTransform.rect.height > 200){
			fundo.rectTransform.sizeDelta = new Vector2(fundo.rectTransform.sizeDelta.x,
				fundo.rectTransform.sizeDelta.y-(1400*(Time.deltaTime*velocidadeAnim)));
			yield return null;
		}

		fundo.rectTransform.sizeDelta = new Vector2(fundo.rectTransform.sizeDelta.x,200);

		// At the default speed the text moves 10000 units per second, crossing from -1000 to the
		// centre in about 0.1 s. It is then snapped to exactly 0.
		while(texto.rectTransform.anchoredPosition.x < 0){
			texto.rectTransform.anchoredPosition = new Vector2(
				texto.rectTransform.anchoredPosition.x + (2000*(Time.deltaTime*velocidadeAnim)),
				texto.rectTransform.anchoredPosition.y);
			yield return null;
		}

		texto.rectTransform.anchoredPosition = new Vector2(0,texto.rectTransform.anchoredPosition.y);
		yield return new WaitForSeconds(0.5f);

		while(texto.rectTransform.anchoredPosition.x < 1000){
			texto.rectTransform.anchoredPosition = new Vector2(
				texto.rectTransform.anchoredPosition.x +(2000*(Time.deltaTime*velocidadeAnim)),
				texto.rectTransform.anchoredPosition.y);
			yield return null;
		}

		while(fundo.rectTransform.rect.height > 0){
			fundo.rectTransform.sizeDelta = new Vector2(fundo.rectTransform.sizeDelta.x,
				fundo.rectTransform.sizeDelta.y-(200*(Time.deltaTime*velocidadeAnim)));
			yield return null;
		}
		SetActiveUI(false);
		GameManager.GetGameManager().FinalizaPausaDeTransporteNovo();
	}

	public virtual void SetActiveUI(bool vl){
		// Each reference is checked because an unassigned or destroyed Unity object converts to
		// false, and using it here would throw.
		if (fundo)
			fundo.gameObject.SetActive (vl);
		if (texto)
			texto.gameObject.SetActive (vl);
		if (fundao)
			fundao.gameObject.SetActive (vl);
	}

}
