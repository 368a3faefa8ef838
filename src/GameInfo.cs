/*
 * Holds platform settings as statics so other classes can query them without a reference: Awake
 * copies the inspector's _tipoAndroid into the static field and marks OUYA as gamepad-driven.
 */
using UnityEngine;

[System.Serializable]
public class GameInfo : MonoBehaviour {
	public TipoAndroid _tipoAndroid;
	[System.NonSerialized]
	private static TipoAndroid tipoAndroid;
	public GameObject screenHelper;
	
	[System.NonSerialized]
	private static bool utilizandoGamepad;
	[System.NonSerialized]
	private static bool temTouchscreen = true;
	[System.NonSerialized]
	private static bool beta;
	
	public static bool EmBeta(){
		return beta;	
	}
	
	public virtual void Awake () {
		tipoAndroid = _tipoAndroid;
		
		// utilizandoGamepad is only ever set to true here; other platform values leave it
		// unchanged.
		if( tipoAndroid == TipoAndroid.OUYA){
			utilizandoGamepad = true;	
		}
	}
	
	public static TipoAndroid GetTipoAndroid(){
		return tipoAndroid;	
	}
	
	public static bool UtilizandoGamepad(){
		return utilizandoGamepad;	
	}
	
	public static bool TemTouchscreen(){
		return temTouchscreen;	
	}
}
