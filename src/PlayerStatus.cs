/*
 * Holds the runner's per-run tally and life cycle: coins, emeralds and latifas collected, distance
 * from the start point, and the dying and reviving state. Awake registers a static instance, links
 * it to PlayerInfo and loads saved totals and records. Iniciar first installs the on-foot
 * controller, then the default vehicle one second later, and gives control after another second.
 * Obstacle hits either bounce the player, drop the vehicle back to on-foot, or run Colidiu, which
 * waits while morrendo is true. SalvarJogador clears that flag to revive; NaoSalvar clears it so
 * the run ends through Morreu, which writes the results back to PlayerInfo.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class PlayerStatus : MonoBehaviour {

	/// <summary>
	/// Set by each Awake, so the most recently awakened component is the one GetInstance returns.
	/// </summary>
	[NonSerialized] private static PlayerStatus instance;
	
	/// <summary>
	/// Saved balance minus the revive costs paid; GetEsmeraldas adds esmeraldasColetadas, the count
	/// picked up in this run.
	/// </summary>
	private int esmeraldas;
	private int esmeraldasColetadas;
	private int maxEsmeraldas, maxMoedas, maxLatifas, maxDistancia;
	private int itensColetados;
	private int moedas;
	private int moedasColetadas;
	private int latifas;
	private Vector3 posInicial;
	/// <summary>
	/// Starts at posInicial and moves to the spot of each revival, so distanciaSemReviver counts
	/// only the stretch since the last revive.
	/// </summary>
	private Vector3 posQueReviveu;
	public PlayerHUD playerHUD;
	private PlayerController playerController;
	private GameManager gameManager;
	private bool morreu;
	private bool morrendo;
	private bool revivendo;
	private bool aguardandoReviver;
	/// <summary>
	/// Doubles after each revive paid with emeralds: 1, then 2, then 4.
	/// </summary>
	private int custoParaSalvar;
	private bool foiSalvo;
	private PlayerInfo playerInfo;
	private bool ignorarObstaculos;
	private bool temIma;
	private FalasQualario falasQualario;
	/// <summary>
	/// Running total of emeralds spent on revives; CarregarDados subtracts it so a reload keeps the
	/// deduction.
	/// </summary>
	private int  esmeraldasDescontadas;

	public AudioClip somDeReviver;
	public GameObject raioDeReviver;
	public GameObject esferaDeReviver;
	public LayerMask filtroLineCastObs;
	public PlayerVisual visual;
	public Camera cameraJogo;

	public int GetEsmeraldasDescontadas( ) {
		return esmeraldasDescontadas;
	}

	public void SetTemIma( bool vl ) {
		this.temIma = vl;
		// Needs playerController to be set already, since Animar is called on it directly.
		this.playerController.Animar( );
	}

	public bool TemIma( ) {
		return this.temIma;
	}

	public static PlayerStatus GetInstance( ) {
		return instance;
	}

	public void Awake( ) {
		instance = this;
		this.aguardandoReviver = false;
		this.playerInfo = PlayerInfo.GetPlayerInfo( );
		// Registers itself with PlayerInfo only when no status is registered yet.
		if( this.playerInfo.GetPlayerStatus( ) == null )
			this.playerInfo.SetPlayerStatus( this );
		CarregarDados( );
		this.custoParaSalvar = 1;
	}

	public void Start( ) {
		this.posInicial = this.transform.position;
		this.posQueReviveu = this.posInicial;
		this.falasQualario = FalasQualario.GetInstance( );
	}

	public void CarregarDados( ) {
		// Example: 10 saved emeralds with 3 already spent on revives loads as 7.
		this.esmeraldas = playerInfo.esmeraldas - esmeraldasDescontadas;
		this.moedas = playerInfo.moedas;
		this.maxEsmeraldas = playerInfo.GetMaxEsmeraldas( );
		this.maxDistancia = playerInfo.GetMaxDistancia( );
		this.maxMoedas = playerInfo.GetMaxMoedas( );
		this.maxLatifas = playerInfo.GetMaxLatifas( );
	}

	/// <summary>
	/// Maps a one-letter code to a stored record: l latifas, d distance, m coins, e emeralds; any
	/// other code returns 0.
	/// </summary>
	public int GetMelhores( string tipo ) {
		int ret = 0;
		switch( tipo ) {
			case "l":
				ret = this.maxLatifas;
				break;
			case "d":
				ret = this.maxDistancia;
				break;
			case "m":
				ret = this.maxMoedas;
				break;
			case "e":
				ret = this.maxEsmeraldas;
				break;
		}
		return ret;
	}

	/// <summary>
	/// Needs SetGameManager to have run, because passing true makes SetPlayerController call the
	/// game manager to clear obstacles.
	/// </summary>
	public void Iniciar( ) {
		SetPlayerController( "QualarioController", true );
		this.playerController.SetControlavel( false );
		StartCoroutine( DelayInicial( ) );
	}

	public IEnumerator DelayInicial( ) {
		yield return new WaitForSeconds( 1 );
		// Loads the default vehicle without clearing obstacles and keeps it uncontrollable until
		// the second wait ends.
		SetPlayerController( playerInfo.GetTransportePadrao( ).controlador, false );
		this.playerController.SetControlavel( false );
		this.playerHUD.enabled = true;
		yield return new WaitForSeconds( 1 );
		this.playerController.SetControlavel( true );

	}

	public void SetGameManager( GameManager gm ) {
		this.gameManager = gm;
	}

	/// <summary>
	/// Replaces the controller component with one looked up by type name, so pc must be a name
	/// Type.GetType can resolve.
	/// </summary>
	public void SetPlayerController( string pc, bool destruirObstaculos ) {
		if( this.playerController != null )
			Destroy( this.playerController );

		this.playerController = (PlayerController)gameObject.AddComponent( Type.GetType( pc ) );

		if( destruirObstaculos )
			this.gameManager.DestruirObstaculoAbaixoOuAFrente( );

		// Past x = 30, a new vehicle pauses the game and shows its sign instead of getting control
		// at once; the on-foot controller, or any switch near the start, is controllable
		// immediately.
		if( this.gameObject.transform.position.x > 30 && !pc.Equals( "QualarioController" ) ) {
			GameManager.GetGameManager().PausaDeTransporteNovo();

			StartCoroutine( LetreiroTransporte.GetInstance( ).MostrarLetreiro( pc ) );

		} else {
			this.playerController.SetControlavel( true );
		}
	}

	public void SetPlayerController( Type pc, bool destruirObstaculos ) {
		this.SetPlayerController( pc.FullName, destruirObstaculos );
	}

	public PlayerController GetPlayerController( ) {
		return this.playerController;
	}

	/// <summary>
	/// Straight-line distance from the start point, not the length of the path actually run.
	/// </summary>
	public float GetDistanciaPercorrida( ) {
		return Vector3.Distance( this.posInicial, this.transform.position );
	}

	public int GetDistanciaPercorridaEmInt( ) {
		return (int)this.GetDistanciaPercorrida( );
	}

	public int GetDistanciaPercorridaSemReviver( ) {
		float distancia = Vector3.Distance( this.posQueReviveu, this.transform.position );
		return (int)distancia;
	}

	public int GetMoedas( ) {
		return moedasColetadas + moedas;
	}

	public void AddMoeda( ) {
		this.moedasColetadas++;
	}

	public int GetLatifas( ) {
		return latifas;
	}

	public void AddLatifa( ) {
		this.latifas++;
	}

	public int GetEsmeraldas( ) {
		return this.esmeraldasColetadas + this.esmeraldas;
	}

	public void AddEsmeralda( ) {
		this.esmeraldasColetadas ++;
	}
	
	/// <summary>
	/// Copies the run's results into PlayerInfo; totals are computed before the record check, which
	/// feeds the final scoreboard, and the data is then saved.
	/// </summary>
	public void ProcessarDados( ) {
		this.playerInfo.pontos = this.CalcularPontos( );
		this.playerInfo.moedas = this.GetMoedas( );
		this.playerInfo.distancia = (int)this.GetDistanciaPercorrida( );
		this.playerInfo.esmeraldas = this.GetEsmeraldas( );
		this.playerInfo.moedasColetadas = this.moedasColetadas;
		this.playerInfo.esmeraldasColetadas = this.esmeraldasColetadas;
		this.playerInfo.distanciaSemReviver = this.GetDistanciaPercorridaSemReviver( );

		this.playerInfo.CalcularTotais( );
		Placar.SetPlacarFinal( this.playerInfo.VerificarRecordes( ) );
		this.playerInfo.Salvar( true, false );
	}

	/// <summary>
	/// Example: 100 units run, 3 coins, 2 items and 1 latifa give 1000 + 60 + 10 + 65 = 1135
	/// points. itensColetados counts emeralds and surprise boxes opened on foot.
	/// </summary>
	public int CalcularPontos( ) {
		int pts = 0;
		pts += (int)( this.GetDistanciaPercorrida( ) * 10 );
		pts += this.moedasColetadas * 20;
		pts += this.itensColetados * 5;
		pts += this.latifas * 65;
		return pts;
	}

	public void SetIgnorarObstaculos( bool vl ) {
		this.ignorarObstaculos = vl;
	}

	/// <summary>
	/// Classifies an obstacle hit by the first contact normal: from above it is only a spoken line,
	/// from the side it may bounce, and anything else counts as a crash.
	/// </summary>
	public void OnCollisionEnter( Collision c ) {
		if( ignorarObstaculos )
			return;

		if( c.gameObject.tag == "Obstaculo" ) {
			Vector3 direcaoBati = c.contacts[0].normal;

			Obstaculo obs = (Obstaculo)c.gameObject.GetComponent( typeof( Obstaculo ) );

			if( direcaoBati.y > 0 && direcaoBati.x >= 0 ) {
				falasQualario.Falar( TipoDeFalaQualario.PISOU_OBSTACULO );
			} else {
				// For a side hit, a 5-unit linecast along z, opposite in sign to the normal's z,
				// checks the filtered layers; if it hits something, the player bounces back, the
				// fanatics advance and no damage is taken.
				if( ( direcaoBati.z > 0 || direcaoBati.z < 0 ) && direcaoBati.x >= 0 ) {
					Vector3 direcaoLineCast = new Vector3( );
					if( direcaoBati.z > 0 )
						direcaoLineCast = new Vector3( 0, 0, -5 );
					else
						direcaoLineCast = new Vector3( 0, 0, 5 );

					if( Physics.Linecast(this.transform.position, this.transform.position + direcaoLineCast, filtroLineCastObs.value ) ) {
						playerController.Rebater( c.contacts[0].point );
						falasQualario.Falar( TipoDeFalaQualario.COLISAO_HORIZONTAL );
						StartCoroutine( this.gameManager.AvancarFanaticos( ) );
						return;
					}
				}
				// Turns the obstacle into a trigger so the player passes through it while Colidiu
				// decides the outcome.
				c.collider.isTrigger = true;
				StartCoroutine( Colidiu( c.gameObject ) );
			}
		}
	}

	/// <summary>
	/// Does nothing once dead, and only acts if the obstacle's own Colidiu reports a hit.
	/// </summary>
	public IEnumerator Colidiu( GameObject obstaculo ) {
		if( this.morreu  )
			yield break;

		bool colidiu = false;

		Obstaculo obsScript = (Obstaculo)obstaculo.GetComponent( typeof( Obstaculo ) );
		if( obsScript )
			colidiu = obsScript.Colidiu();


		if (colidiu)
		{
			if( playerInfo.GetOpcoes( ).GetVibrar( ) )
				Handheld.Vibrate( );

			// On a vehicle, the hit only costs the vehicle: the player is put back on foot and the
			// fanatics advance.
			if( this.playerController.GetType( ) != typeof( QualarioController ) ) {
				falasQualario.FalarImediatamente( TipoDeFalaQualario.BATER );
				this.playerController.Morrer( );
				this.SetPlayerController( typeof( QualarioController ), false );
				StartCoroutine( this.gameManager.AvancarFanaticos( ) );
			} else {
				if( this.temIma ) {
					Ima ima = (Ima)FindObjectOfType( typeof( Ima ) );
					if( ima )
						StartCoroutine( ima.PararDeAtrairEDestruir( ) );
				}

				this.playerController.SetControlavel( false );
				this.playerController.Morrer( );
				this.playerController.enabled = false;
				falasQualario.FalarImediatamente( TipoDeFalaQualario.MORRENDO );
				this.morrendo = true;
				// The player is now dying on foot: the magnet stops, control and acceleration
				// halt, and the coroutine polls each frame until morrendo is cleared.
				this.aguardandoReviver = true;
				this.gameManager.SuspenderAceleracao( );

				yield return new WaitForSeconds( 1 );

				GameManager.trilhaSonora.Stop( );

				while( this.Morrendo( ) )
					yield return null;

				// foiSalvo tells a revival apart from NaoSalvar, which also clears morrendo; only
				// the latter reaches Morreu.
				if( foiSalvo ) {
					foiSalvo = false;
					yield break;
				}

				this.Morreu( );
			}
		}
	}

	/// <summary>
	/// Pickups: a coin counts, an emerald counts with its speech, and the surprise box gives a
	/// random vehicle of XML/transportes while on foot. The magnet (Ima) starts itself.
	/// </summary>
	public void OnTriggerEnter( Collider c ) {
		if( c.gameObject.tag == "Moeda" ) {
			AddMoeda( );
			c.gameObject.SetActive( false );
		} else if( c.gameObject.tag == "Esmeralda" ) {
			AddEsmeralda( );
			this.itensColetados++;
			falasQualario.Falar( TipoDeFalaQualario.ESMERALDAS );
			c.gameObject.SetActive( false );
		} else if( c.gameObject.tag == "CaixaSurpresa" ) {
			c.gameObject.SetActive( false );
			if( this.playerController.GetType( ) == typeof( QualarioController ) ) {
				this.itensColetados++;
				List<string> controladores = new List<string>( );
				TextAsset xml = Resources.Load( "XML/transportes" ) as TextAsset;
				// With XmlResolver null, no external resources referenced by the XML are resolved.
				System.Xml.XmlTextReader reader = new System.Xml.XmlTextReader( new System.IO.StringReader( xml.text ) );
				reader.XmlResolver = null;
				while( reader.Read( ) )
					if( reader.Name == "Transporte" )
						controladores.Add( reader.GetAttribute( "controlador" ) );
				// The integer Random.Range excludes its upper bound, so each listed controller has
				// the same chance.
				SetPlayerController( controladores[ UnityEngine.Random.Range( 0, controladores.Count ) ], true );
			}
		}
	}

	public bool EstaMorto( ) {
		return this.morreu;
	}

	/// <summary>
	/// morreu is set first so any later Colidiu call exits at once.
	/// </summary>
	public void Morreu( ) {

		this.morreu = true;
		this.ProcessarDados( );

		Destroy( playerHUD );

		StartCoroutine( gameManager.FimDeJogo( ) );
	}

	public bool Morrendo( ) {
		return this.morrendo;
	}

	/// <summary>
	/// foiSalvo is set before morrendo is cleared, so the waiting Colidiu sees the revival when its
	/// loop ends.
	/// </summary>
	public IEnumerator SalvarJogador( bool comEsmeralda ) {
		foiSalvo = true;
		this.morrendo = false;
		this.aguardandoReviver = false;
		this.revivendo = true;
		this.posQueReviveu = this.transform.position;

		StartCoroutine( this.playerHUD.EfeitoReviver( ) );

		if( comEsmeralda ) {
			// Example: with custoParaSalvar at 2, the balance drops by 2, esmeraldasDescontadas
			// grows by 2 and the next revive costs 4.
			this.esmeraldas -= this.custoParaSalvar;
			this.esmeraldasDescontadas += this.custoParaSalvar;
			this.custoParaSalvar *= 2;
		}

		gameManager.DestruirObstaculoAFrente( );

		// Gravity is off while the player is lifted, so the climb is not undone by falling.
		this.GetComponent<Rigidbody>( ).useGravity = false;
		
		this.playerController.enabled = true;
		this.playerController.Reviver( );
		
		if( this.somDeReviver )
			AudioSource.PlayClipAtPoint( this.somDeReviver, cameraJogo.transform.position, 0.8f );

		GameObject raio = null;
		if( this.raioDeReviver )
			raio = Instantiate( this.raioDeReviver, this.transform.position + new Vector3( 0, 4, 0 ), Quaternion.identity );

		// Lifts the player 2 units per second for about 2 seconds, roughly 4 units in all,
		// independent of frame rate.
		float tempoSubindo = 2;
		while( tempoSubindo > 0 ) {
			this.gameObject.transform.position = new Vector3( this.gameObject.transform.position.x, this.gameObject.transform.position.y + 2 * Time.deltaTime, this.gameObject.transform.position.z );
			tempoSubindo -= Time.deltaTime;
			yield return null;
		}

		Destroy( raio );

		yield return new WaitForSeconds( 0.75f );

		GameObject esfera = Instantiate( this.esferaDeReviver, this.transform.position, Quaternion.identity );
		esfera.transform.localScale = new Vector3( 0.2f, 0.2f, 0.2f );

		falasQualario.Falar( TipoDeFalaQualario.REVIVER );
		
		yield return new WaitForSeconds( 0.25f );
		
		Destroy( esfera );

		// Restores gravity, acceleration, control and music only after the full sequence of about
		// 3 seconds.
		this.GetComponent<Rigidbody>( ).useGravity = true;
		this.gameManager.RetomarAceleracao( );
		this.playerController.SetControlavel( true );
		this.playerController.Animar( );

		GameManager.trilhaSonora.Play( );
		
		this.revivendo = false;
	}

	/// <summary>
	/// Ends the wait in Colidiu without setting foiSalvo, so the run finishes through Morreu.
	/// </summary>
	public void NaoSalvar( ) {
		this.morrendo = false;
	}

	public bool Revivendo( ) {
		return this.revivendo;
	}

	public int GetCustoParaSalvar( ) {
		return this.custoParaSalvar;
	}
}
