/*
 * One-time hint shown when its object first becomes visible. Awake drops hints with no code or
 * already recorded in PlayerInfo; OnBecameVisible records the code and either shows a timed banner
 * (semPause) or pauses the game via MenuInGame and stores itself in the static temDicaBox. OnGUI
 * draws it, and Fechar resumes the game and destroys the object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Dicas : MonoBehaviour {
	
	[System.NonSerialized]
	private static Dicas temDicaBox = null;
	
	public CodigoDicas codigo;
	public bool destruirObstaculos = true;
	private bool mostrar;
	
	private GUIRects guiRects;
	private GUISkin guiSkin;
	public bool semPause;
	private float duracao = 2.0f;
	
	private TextosDicas textosDicas;
	
	
	
	private Textos textos;
	
	private Texture2D btGamepad;
	
	public static bool TemDica(){
		return temDicaBox != null;
	}
	
	public virtual void Awake () {
		if( codigo == CodigoDicas.DI000 ){
			Debug.Log( "Defina um codigo para a dica" );
			// Destroy is deferred to the end of the frame, so Awake keeps running into the
			// following check.
			Destroy(this.gameObject);	
		}
			
		if( JaFoiEnviada() ){
			Destroy(this.gameObject);
		}else{
			transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			textosDicas = (TextosDicas)gameObject.AddComponent( typeof(TextosDicas));
			
			textos = Textos.GetInstance();
			guiSkin = Resources.Load("Skins/Interface") as GUISkin;
			guiRects = GUIRects.GetInstance();
		}
	}
	
	public virtual void Start(){
		if( GameInfo.GetTipoAndroid() == TipoAndroid.OUYA ) btGamepad = Resources.Load("GUI/Ouya/OUYA_A") as Texture2D;
	}
	
	public virtual IEnumerator OnBecameVisible () {
		
		if( !Opcoes.GetOpcoes().GetDicas() ){
			Destroy( this.gameObject );
			yield break;
		}
		if( !JaFoiEnviada() ){
		
			// Reading time grows with text length at 0.07 s per character: 50 characters give 3.5
			// s.
			duracao = textosDicas.GetTexto(codigo).Length * 0.07f;
			mostrar = true;
			
			gameObject.GetComponent<Renderer>().enabled = false;
			if( destruirObstaculos ) GameManager.GetGameManager().DestruirObstaculoAFrente();
			// One frame passes after hiding the renderer and clearing the obstacle before the hint
			// is recorded as received.
			yield return null;
			PlayerInfo.GetPlayerInfo().AddDicaRecebida( codigo );
			
			if( semPause ){
				yield return new WaitForSeconds( duracao );
				Fechar();
			}else{
				Dicas.temDicaBox = this;
				MenuInGame.Pausar();	
			}
			
		}else{
			Destroy( this.gameObject );
			yield break;
		}
	}
	
	public virtual void OnGUI () {
		
		if( mostrar ){
			
			if( semPause && MenuInGame.Pausado() ) return;
			
			GUI.matrix = guiRects.matrix;
			if( guiSkin ) GUI.skin = guiSkin;
			GUI.BeginGroup( guiRects.grBoxDicas );
				if( !semPause ){
					GUI.Box(new Rect(0,0,guiRects.grBoxDicas.width, guiRects.grBoxDicas.height), string.Empty, "boxBgTransparente" );
					GUI.Label(new Rect(0,40,962,100 ), textosDicas.GetTitulo(codigo), "textoGrandeCentro" );
					if( GameInfo.GetTipoAndroid() == TipoAndroid.OUYA ){
						GUI.Label( new Rect( 130, 490, 300, 30), textos.GetTexto(TextosEnum.PRESSIONE), "textoNormalDireita" );
						if(btGamepad ) GUI.Label( new Rect( 440, 478, 48, 48), btGamepad, GUIStyle.none ); 
						if( guiSkin ) GUI.skin = guiSkin;
						GUI.Label( new Rect( 500, 490, 300, 30), textos.GetTexto(TextosEnum.PARA_FECHAR), "textoNormalEsquerda" );
					}else
						if(GUI.Button(new Rect(384, 470, 200, 120), "OK", "botao") ) Fechar();
					
				}else{
					// Drawn 2 px right and down in black under the same text drawn below, giving
					// the banner a drop shadow.
					GUI.Label(new Rect( 32, 152, 902, 300), "<color='black'>"+textosDicas.GetTexto(codigo)+"</color>",  "textoMedioGrandeCentro" );
				}
				GUI.Label(new Rect(30,150,902,300), textosDicas.GetTexto(codigo ), "textoMedioGrandeCentro" );
			GUI.EndGroup();
		}
	}
	
	public virtual bool JaFoiEnviada(){
		// Matches by the enum name, since received hints are looked up as strings.
		return PlayerInfo.GetPlayerInfo().GetDicasRecebidas().Contains( codigo.ToString() );	
	}
	
	public virtual void Update () {
		if( mostrar ){
			if( Input.GetButtonDown("Back")  && !semPause) Fechar();
			// A timed banner removes itself as soon as a pausing hint has been registered in
			// temDicaBox.
			if( temDicaBox != null && semPause) Destroy( this.gameObject );
		}
	}
	
	public virtual void Fechar(){
		MenuInGame.Retomar();
		Destroy( this.gameObject );
	}
}
