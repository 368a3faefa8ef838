using UnityEngine;
using System.Collections;

// The store part of MenuPrincipal, and the screen methods that GUIMenuPrincipal draws and overrides.
public partial class MenuPrincipal {

	public MenuLoja loja;

	public virtual IEnumerator FadeOut(float delay){
		yield break;
	}

	public virtual void OnGUI(){
	}

	public virtual void Update(){
	}

	public virtual IEnumerator AcionarBotao(string _bt){
		yield break;
	}

	public virtual IEnumerator MostrarMenu(){
		yield break;
	}

	public virtual IEnumerator EsconderMenu(){
		yield break;
	}

}
