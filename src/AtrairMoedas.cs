/*
 * Pulls coins toward a target for a limited time, then destroys its own object. Iniciar arms it
 * and widens the item's sphere trigger; OnTriggerEnter starts one Atrair coroutine per coin tagged
 * "Moeda", which records the coin in a 100-slot ring and moves it every frame until it is
 * deactivated. Update counts the timer down and then hands off to PararDeAtrairEDestruir.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AtrairMoedas : MonoBehaviour {

	protected int indiceObjetos = 0;
	public GameObject[] objetosAtraidos;
	protected GameObject alvo;
	protected bool atrair = false;
	private bool tocarSom;
	protected float tempo;
	protected float tempoTotal;
	
	protected FalasQualario falasQualario;
	
	public virtual void Awake(){
		tocarSom = true;
		falasQualario = FalasQualario.GetInstance();	
	}

	public virtual void Iniciar( float t, GameObject _alvo , GameObject _item  ){
		tempo = t;
		tempoTotal = tempo;
		alvo = _alvo;
		SphereCollider spc = (SphereCollider)_item.GetComponent(typeof(SphereCollider));
		spc.radius = 8;
		objetosAtraidos = new GameObject[100] ;
		indiceObjetos = 0;
		atrair = true;
	}
	
	public virtual void Update(){
		
		if( atrair ){
			// PararDeAtrairEDestruir clears atrair before its first yield, so this branch starts
			// that coroutine only once.
			if (tempo <= 0 ){
				StartCoroutine ( PararDeAtrairEDestruir() );
			}else{
				tempo -= Time.deltaTime;
			}
		}
	}
	
	public virtual IEnumerator PararDeAtrairEDestruir(){
		atrair = false;
		yield return new WaitForSeconds(2);
		Destroy (this.gameObject);
	}
	
	public virtual void OnTriggerEnter( Collider c ){
		if( atrair &&  c.gameObject.tag == "Moeda" ) {
			StartCoroutine( Atrair(c.gameObject) );
			// Atrair runs synchronously up to its first yield, so indiceObjetos already counts
			// this coin; the 36th coin brings it to 36 and can start the voice line, which
			// TocarSom then disables for good.
			if(indiceObjetos > 35 ){
				if(tocarSom){
					StartCoroutine( TocarSom() );	
				}
			}	
		}
	}
	
	public virtual IEnumerator Atrair(GameObject obj){
		
		if( !Atraindo( obj ) ){
			int i = indiceObjetos;
			indiceObjetos += 1;
			// Slots are reused after 100 entries, and the reset index also restarts the count
			// checked in OnTriggerEnter.
			if( indiceObjetos >= objetosAtraidos.Length) indiceObjetos = 0;
			objetosAtraidos[i] = obj;
			
			while(obj.activeInHierarchy){
				// Step speed is half the target's x velocity, quadrupled when the coin lags behind
				// it: at velocity 10 a coin ahead moves 5 units/s and one behind moves 20.
				float vel = alvo.GetComponent<Rigidbody>().velocity.x/2;
				if( obj.transform.position.x < alvo.transform.position.x)	vel*= 4;
				obj.transform.position = Vector3.MoveTowards(obj.transform.position, alvo.transform.position, Time.deltaTime*vel );
				yield return null;
			}
			objetosAtraidos[i] = null;
		}
		
	}
	
	public virtual bool Atraindo( GameObject obj ){
		
		bool bRet = false;
		
		foreach( GameObject atraido in objetosAtraidos)
			if( atraido == obj)
				bRet = true;
				
		return bRet;
	}
	
	public virtual IEnumerator TocarSom(){
		tocarSom = false;
		yield return new WaitForSeconds(Random.Range(0, 4));
		if(this.gameObject && falasQualario) falasQualario.Falar(TipoDeFalaQualario.PEGANDO_MOEDAS);
	}
	
}
