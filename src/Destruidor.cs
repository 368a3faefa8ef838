/*
 * Trigger that cleans up whatever passes it: pickups are deactivated, obstacles or children of
 * obstacle-tagged parents are told to Desativar, scenery is destroyed only when destruirCenario is
 * set, and other parentless objects are destroyed.
 */
using UnityEngine;

[System.Serializable]
public class Destruidor : MonoBehaviour {

	public bool destruirCenario;
	private Obstaculo obstaculo;

	public virtual void OnTriggerEnter( Collider c){
		
		if(c.gameObject.tag == "Cenario" ){
			if(destruirCenario) DestruirObjetos( c.gameObject );
		}else if(c.gameObject.tag == "Moeda" 
		         || c.gameObject.tag == "Esmeralda"
		         || c.gameObject.tag == "CaixaSurpresa"
		         || c.gameObject.tag == "Latifa"	){
			
			c.gameObject.SetActive(false);
		}else if(c.gameObject.tag == "Obstaculo" ){
			obstaculo = (Obstaculo)c.gameObject.GetComponent( typeof(Obstaculo) );
			if(obstaculo) obstaculo.Desativar();
			
		}else if(c.gameObject.transform.parent){
			if( c.gameObject.transform.parent.gameObject.tag == "Obstaculo" ){
				obstaculo = (Obstaculo)c.gameObject.transform.parent.gameObject.GetComponent( typeof(Obstaculo) );
				if(obstaculo) obstaculo.Desativar();
			}
		}else{
			DestruirObjetos( c.gameObject );	
		}
	}
	
	public virtual void DestruirObjetos( GameObject go ){
		// Only one level up: a grandchild destroys its parent, not the whole tree.
		Transform pai = go.transform.parent;
		if(pai){
			Destroy( pai.gameObject );
		}else{
			Destroy( go );	
		}
	}
}
