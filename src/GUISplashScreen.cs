/*
 * Runs the startup scene. It fixes the frame rate, keeps the screen awake, sets up analytics and
 * loads the "Jogo" scene half a second after showing the logo. ConfigurarTela turns on a
 * screen-fit mode: Update reads input to change a scale factor, OnGUI draws a guide texture at
 * that scale, and confirming saves the factor and loads the game.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class GUISplashScreen : MonoBehaviour{

	public GameObject logos;
	public GameObject logoQualario;
	public GameObject msg;
	public GameObject msgAjuste;

	private Texture2D figuraAjusteTela;
	private GUIStyle estiloAjusteTela;
	private bool ajustarTela;
	private float vlAjusteTela = 1f;

	public virtual void Awake(){
		Application.targetFrameRate = 60;
		// In Unity, -1 is the never-sleep timeout.
		Screen.sleepTimeout = -1;

	}

	public virtual void Start(){
		AnalyticsHelper.Setup();
		StartCoroutine(CarregarJogo());
	}

	public virtual IEnumerator CarregarJogo(){
		logoQualario.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		UnityEngine.SceneManagement.SceneManager.LoadScene("Jogo");
	}

	public virtual void ConfigurarTela(){
		figuraAjusteTela = Resources.Load("GUI/ajuste_de_tela") 
			as Texture2D;
		estiloAjusteTela = new GUIStyle();
		estiloAjusteTela.normal.background = figuraAjusteTela;
		msgAjuste.SetActive(true);
		ajustarTela = true;
	}

	public virtual void OnGUI(){
		if(ajustarTela){
			float w = Screen.width * vlAjusteTela, h = Screen.height * vlAjusteTela;
			Vector3 offset = Vector3.zero;
			offset.x = (Screen.width - w)/2;
			offset.y = (Screen.height - h)/2;
			GUI.matrix = Matrix4x4.TRS (offset, Quaternion.identity, 
					new Vector3(w/Screen.width,h/Screen.height,1));
			GUI.Label(new Rect(0,0,Screen.width,Screen.height),
				string.Empty,estiloAjusteTela);
		}
	}

	public virtual void Update(){
		if(ajustarTela){
			if(Input.GetButton("Vertical"))
				AjustarTela(Input.GetAxis("Vertical"));
			if(Input.GetButtonDown("Jump"))
				StartCoroutine(SalvarAjusteTela());
		}
	}

	public virtual void AjustarTela(float vl){
		int signal = 0;
		if(vl > 0) signal = 1;
		else if(vl < 0) signal = -1;
		else return;

		// Only the sign of the axis matters, at a rate of 0.1 per second. Holding up for 2 seconds
		// takes the factor from 1.0 to 1.2 at any frame rate, and the shared GUIRects matrix
		// follows live.
		vlAjusteTela += 0.1f * Time.deltaTime * signal;
		GUIRects.GetInstance().AtualizarMatriz(vlAjusteTela);
	}

	public virtual IEnumerator SalvarAjusteTela(){
		// Cleared first so that Update stops handling input and a further Jump press can't start a
		// second save.
		ajustarTela = false;
		PlayerPrefs.SetFloat("ajusteTela",vlAjusteTela);
		yield return null;
		StartCoroutine(CarregarJogo());
	}
}
