/*
 * Dresses the player model from the choices stored in PlayerInfo: for hat, outfit and glasses it
 * loads every prefab in that part's Resources folder and uses those whose VisualDoQualario code
 * matches the active one. Hats and glasses are instantiated under the head at the prefab's local
 * position and rotation, and their blend textures, like the outfit texture, are set on the skinned
 * mesh's shared material. Awake sets the static instance and Start builds the visual; Desativar
 * and Ativar hide and restore the attachments.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerVisual : MonoBehaviour {

	[NonSerialized] private static PlayerVisual instancia;
	public Transform cabeca;
	private GameObject cobertura;
	private GameObject oculos;
	public SkinnedMeshRenderer mesh;

	public static PlayerVisual GetInstance( ) {
		return instancia;
	}

	public void Awake( ) {
		instancia = this;
	}

	public void Start( ) {
		CarregarVisual( );

	}

	/// <summary>
	/// Destroys the previous attachments first, so the method can be called again after a choice
	/// changes.
	/// </summary>
	public void CarregarVisual( ) {

		//remove as capas antigas
		if( cobertura )
			Destroy( cobertura );

		if( oculos )
			Destroy( oculos );

		string cod = PlayerInfo.GetPlayerInfo( ).GetVisualAtivo( TipoDeParteQualario.COBERTURA );

		object[] visuais = Resources.LoadAll( "PartesQualario/Coberturas" ); 
		object o = null;
		GameObject go = null;
		VisualDoQualario visual = null;

		for ( int i = 0; i < visuais.Length; i++) {
			o = visuais[i];
			if( o.GetType( ) == typeof( GameObject ) ) {
				go = o as GameObject;
				visual = (VisualDoQualario)go.GetComponent( typeof( VisualDoQualario ) );
				if( visual && visual.codigo == cod ) {
					cobertura = Instantiate( visual.gameObject, this.cabeca.position, this.cabeca.rotation );
					cobertura.transform.parent = this.cabeca;
					cobertura.transform.localPosition = visual.posicao;
					Quaternion rotCobertura = cobertura.transform.localRotation;
					rotCobertura.eulerAngles = visual.rotacao;
					cobertura.transform.localRotation = rotCobertura;

					// Sets the texture on the shared material, so the change reaches every
					// renderer that uses that material.
					mesh.sharedMaterial.SetTexture( "_ChapeuBlendTex", visual.texturaAO );
				}
			}
		}
		
		cod = PlayerInfo.GetPlayerInfo( ).GetVisualAtivo( TipoDeParteQualario.ROUPA );
		visuais = Resources.LoadAll( "PartesQualario/Roupas" ); 

		foreach ( var roupa in visuais) {
			if( roupa.GetType( ) == typeof( GameObject ) ) {
				go = roupa as GameObject;
				visual = (VisualDoQualario)go.GetComponent( typeof( VisualDoQualario ) );
				if( visual && visual.codigo == cod )
					mesh.sharedMaterial.SetTexture( "_MainTex", visual.textura );
			}
		}

		cod = PlayerInfo.GetPlayerInfo( ).GetVisualAtivo( TipoDeParteQualario.OCULOS );
		visuais = Resources.LoadAll( "PartesQualario/Oculos" ); 
		
		foreach ( var itm in visuais) {
			if( itm.GetType( ) == typeof( GameObject ) ) {
				go = itm as GameObject;
				visual = (VisualDoQualario)go.GetComponent( typeof( VisualDoQualario ) );
				if( visual && visual.codigo == cod ) {
					oculos = Instantiate( visual.gameObject, this.cabeca.position, this.cabeca.rotation );
					oculos.transform.parent = this.cabeca;
					oculos.transform.localPosition = visual.posicao;
					
					Quaternion rotOculos = oculos.transform.localRotation;
					rotOculos.eulerAngles = visual.rotacao;
					oculos.transform.localRotation = rotOculos;
					
					mesh.sharedMaterial.SetTexture( "_OculosBlendTex", visual.texturaAO );
				}
			}
		}

		// Runs after both parts exist, so the hat's hide rule can act on the new glasses.
		VerificarSeOcultaOculos( );

		visuais = null;

	}

	/// <summary>
	/// The hat may ask for the glasses to be hidden; nothing changes while either part is missing.
	/// </summary>
	public void VerificarSeOcultaOculos( ) {
		VisualDoQualario visual = null;
		if( cobertura )
			visual = (VisualDoQualario)cobertura.GetComponent( typeof( VisualDoQualario ) );
		if( visual && oculos ) {
			if( visual.ocultarOculos )
				this.oculos.SetActive( false );
			else
				this.oculos.SetActive( true );
		}
	}

	public void Desativar( ) {
		if( cobertura )
			cobertura.SetActive( false );
		if( oculos )
			oculos.SetActive( false );
	}

	public void Ativar( ) {
		if( cobertura )
			cobertura.SetActive( true );
		if( oculos )
			this.VerificarSeOcultaOculos( );
	}

}
