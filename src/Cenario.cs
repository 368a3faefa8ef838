/*
 * Scenery piece that randomizes its contents on Start and asks the GameManager for more map when
 * the player enters its trigger. A static cenarioAtual tracks the latest piece whose type differs
 * from the previous one, and connection pieces report, and transition to, their parent type.
 */
using UnityEngine;

[System.Serializable]
public class Cenario : MonoBehaviour {
	public TipoCenario tipoDoCenario;
	public TipoCenario tipoDoCenarioPai;
	[System.NonSerialized]
	private static Cenario cenarioAtual = null;
	public GameObject[] objetosVariaveis;
	public bool variarRotacao;
	public int maxSorteio = 2;
	public GameObject[] obstaculosBaixos;
	public GameObject[] partesVariaveis;
	public Transform[] slotsObstaculos;

	
	public static Cenario GetCenarioAtual(){
		return cenarioAtual;	
	}

	public virtual TipoCenario GetTipoDeCenario(){
		return tipoDoCenario == TipoCenario.CONEXAO ? tipoDoCenarioPai : tipoDoCenario;	
	}
	
	public virtual void Awake () {
		// The first piece becomes current; later ones replace it only when their own type differs,
		// so consecutive pieces of one type keep the first.
		if( cenarioAtual == null ){
			cenarioAtual = this;
		}else if(tipoDoCenario != cenarioAtual.tipoDoCenario){
			cenarioAtual = this;
		}
	}
	
	public virtual void Start(){
		if(tipoDoCenario == TipoCenario.INDEFINIDO) Debug.LogError( "Tipo de cenario indefinido" );
		this.Resetar();
	}
	
	public virtual void Resetar(){
		
		this.VariarObjetos();
		// With one part or none there is nothing to choose between, so parts keep their authored
		// active state.
		if( partesVariaveis.Length > 1) this.VariarParte();
	}
	
	public virtual void VariarParte(){
		foreach( GameObject parte in partesVariaveis ){
			parte.SetActive(false);
		}
		int sorteada = Random.Range(0, partesVariaveis.Length );
		partesVariaveis[sorteada].SetActive(true);
	}
	
	public virtual void VariarObjetos () {
		
		if( objetosVariaveis != null){
			//Sorteando os itens que ficarao ativos
			int sorteio;
			foreach(GameObject objeto in objetosVariaveis ){
				// Random.Range with ints excludes the max, so each object shows with chance
				// 1/maxSorteio: 2 gives 50%, 3 about 33%; at 1 sorteio is always 0 and every
				// object is hidden.
				sorteio = Random.Range(0,maxSorteio);				
				if( sorteio == 1 ){
					if( variarRotacao == true){
						Quaternion r = objeto.transform.rotation;
						Vector3 ev = r.eulerAngles;
						// Integer yaw from 0 to 359; the x and z rotation are kept.
						ev.y = Random.Range(0,360);
						r.eulerAngles = ev;
						objeto.transform.rotation = r;
					}
					objeto.SetActive(true);
				}else{
					objeto.SetActive(false);
				}
			}
		}
	}
	
	public virtual void OnTriggerEnter( Collider c){
		if( c.gameObject.tag.Equals( "Player" ) ){
			GameManager.GetGameManager().GerarMapa();
			if(tipoDoCenario == TipoCenario.CONEXAO) StartCoroutine( GameManager.GetGameManager().AtivarEfeitoDeTransicao( tipoDoCenarioPai ) );
		}
	}
	
	public virtual Transform[] GetSlotObstaculos(){
		return slotsObstaculos;
	}
}
