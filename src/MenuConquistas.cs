/*
 * Achievements submenu. Each time it is enabled, it reuses or adds a SistemaConquistas component
 * and loads that component's achievement list and texts. Closing disables both before the base
 * close, destroying the menu destroys the component, and AbrirSocial opens the platform
 * achievements view.
 */
using UnityEngine;

[System.Serializable]
public class MenuConquistas : SubMenuPrincipal{

	private SistemaConquistas sisConquistas;
	protected TextosConquistas textosConquistas;
	protected Conquista[] conquistas;

	public override void OnEnable(){
		base.OnEnable();
		if(sisConquistas)
			sisConquistas.enabled = true;
		else
			sisConquistas = (SistemaConquistas) gameObject.AddComponent(typeof(SistemaConquistas));

		conquistas = sisConquistas.GetConquistas();
		textosConquistas = sisConquistas.GetTextosConquistas();
		textosConquistas.enabled = true;
	}

	public override void Fechar(){
		sisConquistas.enabled = false;
		textosConquistas.enabled = false;
		base.Fechar();
	}

	public virtual void OnDestroy(){
		Destroy (sisConquistas);
	}

	protected virtual void AbrirSocial(){
		PlataformasSociais.MostrarAchievements();
	}
}
