using UnityEngine;
using System.Collections;

// The store part of MenuInGame, and the screen methods that GUIMenuInGame draws and overrides.
public partial class MenuInGame {

	public MenuLoja loja;

	public virtual void BtPausarEvent(){
	}

	public virtual void OnGUI(){
	}

	public virtual void BotaoPause(string label){
	}

	public virtual void Update(){
	}

	public virtual IEnumerator AcionarBotao(string _bt){
		yield break;
	}

}
