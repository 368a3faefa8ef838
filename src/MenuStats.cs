/*
 * Stats submenu whose only added behavior is showing the social platform leaderboards.
 */
using UnityEngine;

[System.Serializable]
public class MenuStats : SubMenuPrincipal {
	
	protected virtual void AbrirSocial(){
		PlataformasSociais.MostrarLeaderboards();
	}
	
}
