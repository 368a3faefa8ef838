using UnityEngine;

[System.Serializable]
public class SubMenuPrincipal : MonoBehaviour {
	
	protected MenuPrincipal menuPrincipal;
	protected PlayerInfo playerInfo;
	protected PlayerStatus playerStatus;
	
	public virtual void Awake(){
		menuPrincipal = (MenuPrincipal)GetComponent(typeof(MenuPrincipal));
		
		// Prefers a MenuPrincipal on the same object and falls back to a scene-wide search.
		if (!menuPrincipal) {
			menuPrincipal = (MenuPrincipal)FindObjectOfType(typeof(MenuPrincipal));
		}
		
		playerInfo = PlayerInfo.GetPlayerInfo();
		playerStatus = playerInfo.GetPlayerStatus();
	}
	
	//chamado tambem quando reativa alguma tela, ai o player info pode ser null (por n ter funcao estatica)
	public virtual void OnEnable(){
		// Fills in references again, because OnEnable can run on re-enable with playerInfo unset.
		if(playerInfo == null){
			playerInfo = PlayerInfo.GetPlayerInfo();
		}
		if(playerStatus == null){
			playerStatus = playerInfo.GetPlayerStatus();
		}
	}
	
	public virtual void Start(){}
	public virtual void OnGUI(){}
	public virtual void Update(){}
	public virtual void Fechar(){
		//desativar esse componente (tela) ao inves de destruir
		this.enabled = false;
		menuPrincipal.FecharSubMenu();
	}
	
}
