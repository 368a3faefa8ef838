/*
 * Runs one play session of a runner where the player moves forward along x at a speed that rises
 * over time, while map blocks are laid ahead of the player. A single static instance, set in Awake
 * and returned by GetGameManager, is the shared entry point. Iniciar lays the first block and
 * starts IniciarFaseDois, which turns the menu camera into the match camera and then starts
 * IniciarFaseTres for music, speed-up and tutorial. GerarMapa recycles a short queue of blocks.
 * Each block takes obstacles from a pool rebuilt on scenery change, then gets coin trails from a
 * fixed ring of pooled coins, and one coin may be swapped for an item. Update keeps the destroyer,
 * camera and fanaticos object on the player's x and picks the map kind from distance travelled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Set to musica in Awake; AcelerarMusica raises its pitch during the match.
	/// </summary>
	[NonSerialized]
	public static AudioSource trilhaSonora;
	/// <summary>
	/// Static, so it outlives this component. When set, Start skips the menu music and
	/// IniciarFaseDois stops music before waiting. It is cleared at the end of IniciarFaseDois.
	/// </summary>
	[NonSerialized]
	private static bool tentarDeNovo;
	[NonSerialized]
	private static Camera cameraPrincipal;
	public Camera cameraPartida;
	public Camera cameraMenu;
	/// <summary>
	/// The match camera's x is held this far behind the player's x each frame.
	/// </summary>
	public float offSetNovaCamera = 0f;
	public GameObject cenarioMenu;
	public GameObject fanaticos;
	public GameObject poeiraFanaticos;
	public GameObject meshFanaticos;
	/// <summary>
	/// Stays null when fanaticos is not assigned, and each use checks it first.
	/// </summary>
	private Fanaticos somFanaticos;
	/// <summary>
	/// Indexed by indiceMapas (0, 1 or 2); conexoesDeMapa is indexed by indiceMapas - 1, so its
	/// entry 0 is the piece placed when entering kind 1.
	/// </summary>
	public GameObject[] pedacosDeMapa;
	public GameObject[] conexoesDeMapa;
	/// <summary>
	/// Set in Update from distance travelled: 0 at the start, 1 past distanciaDeserto, 2 past
	/// distanciaCaverna.
	/// </summary>
	private int indiceMapas;
	public Transform destruidor;
	/// <summary>
	/// Pool of obstacle copies shared by all blocks; it is null while CriarPoolDeObstaculos
	/// replaces it.
	/// </summary>
	private GameObject[] obstaculosBaixos;
	private GameObject grupoObstaculos;
	/// <summary>
	/// The pool is only rebuilt when the requested scenery type differs from this one.
	/// </summary>
	private TipoCenario tipoCenarioPaiObstaculos;
	public int maxMoedas = 15;
	public int maxTrilhasDeMoedas = 3;
	public float distanciaEntreMoedas = 5f;
	public GameObject moeda;
	private int indiceMoedas;
	private GameObject[] moedas;
	/// <summary>
	/// Size of the coin ring; with the defaults 15 * 3 * 5 = 225, five times the 45 coins one block
	/// can take.
	/// </summary>
	private int maxNumeroDeMoedas;
	public GameObject esmeralda;
	public GameObject item;
	public GameObject ima;
	public AudioSource musica;
	public AudioClip musicaInGame;
	private bool iniciouJogo;
	private bool finalizouInicioPartida;
	private bool acabouJogo;
	private bool afastouCamera;
	public Vector3 cameraOffset;
	private GameObject pedacoAnterior;
	public Vector3 posicaoProximoPedaco = new Vector3(0, 0, 0);
	private PlayerStatus playerStatus;
	public GameObject jogador;
	public CapsuleCollider jogadorCollider;
	public Rigidbody rBodyJogador;
	public float velocidadeJogador = 10;
	public float intervaloEntreAumentoDeVelocidade = 35;
	public float incrementaVelocidade = 0.5f;
	public float blocosOffset = 10;
	public int destruidorOffset = 50;
	private bool suspenderAceleracao;
	private int nBlocosCenario;
	public Animation animacoesQualario;
	/// <summary>
	/// Queue of live blocks, oldest first. Once it holds 4, GerarMapa shifts one out for each one
	/// it pushes, so it stays at 4.
	/// </summary>
	public Array blocosInstanciados;
	private bool caverna;
	private bool ruinas;
	[NonSerialized]
	private static GameManager gm;
	public LayerMask layersCheckMoeda;
	public float distanciaDeserto = 3000;
	public float distanciaCaverna = 7500;
	public float distanciaRuinas = 9500;
	private bool inicializado;
	private bool renovandoPoolDeObstaculos;
	/// <summary>
	/// How far behind the player's x the fanaticos object sits; raised back toward 7 in Update and
	/// lowered toward 4 by AvancarFanaticos.
	/// </summary>
	private float offsetFanaticos;
	private bool avancandoFanaticos;
	private bool acelerandoMusica;
	public Color corBgDefault;
	public Color corBgCaverna;
	public Tutorial tutorial;
	[Tooltip("As chances são de 1 em X")]
	public float chanceTransporte = 5;
	[Tooltip("As chances são de 1 em X")]
	public float chanceIma = 5;
	[Tooltip("As chances são de 1 em X")]
	public float chanceEsmeralda = 5;

	public static GameManager GetGameManager()
	{
		return gm;
	}

	public static bool TentouDeNovo()
	{
		return tentarDeNovo;
	}

	/// <summary>
	/// Read-and-clear, so only the first caller sees a set flag.
	/// </summary>
	public static bool GetAndResetTentarDeNovo()
	{
		bool result = tentarDeNovo;
		tentarDeNovo = false;
		return result;
	}

	public static void SetTentarDeNovo(bool vl)
	{
		tentarDeNovo = vl;
	}

	/// <summary>
	/// Rebuilds the obstacle pool only when the scenery type changes. While it works,
	/// renovandoPoolDeObstaculos makes GerarObstaculos wait.
	/// </summary>
	private IEnumerator CriarPoolDeObstaculos(GameObject[] baixos, TipoCenario tipoCenarioPai)
	{
		if (tipoCenarioPaiObstaculos != tipoCenarioPai)
		{
			tipoCenarioPaiObstaculos = tipoCenarioPai;
			renovandoPoolDeObstaculos = true;
			if (grupoObstaculos != null)
			{
				// The old group is kept for two seconds before it is destroyed. It parents every
				// old copy, including ones already placed on blocks.
				yield return new WaitForSeconds(2f);
				obstaculosBaixos = null;
				UnityEngine.Object.Destroy(grupoObstaculos);
			}
			grupoObstaculos = new GameObject("Grupo Obstaculos");
			Array copias = new Array();
			GameObject copia;
			// Five copies of each prefab; for example, 4 prefabs give a pool of 20 obstacles.
			int copiasPorObstaculo = 5;
			for (int i = 0; i < baixos.Length; i++)
			{
				for (int j = 0; j < copiasPorObstaculo; j++)
				{
					copia = UnityEngine.Object.Instantiate(baixos[i], new Vector3(0f, -200f, 0f), Quaternion.identity);
					copia.transform.parent = grupoObstaculos.transform;
					copias.Push(copia);
				}
			}
			// Converts the UnityScript Array into the GameObject[] that GerarObstaculos draws
			// from.
			obstaculosBaixos = copias.ToBuiltin(typeof(GameObject)) as GameObject[];
			renovandoPoolDeObstaculos = false;
		}
	}

	public static Camera GetCamera()
	{
		return cameraPrincipal;
	}

	/// <summary>
	/// Must run before anything calls GetGameManager or GetCamera, since it sets both statics.
	/// </summary>
	public virtual void Awake()
	{
		Resources.UnloadUnusedAssets();
		gm = this;
		cameraPrincipal = cameraPartida;
		PlayerController.Resetar();
		suspenderAceleracao = true;
		playerStatus = (PlayerStatus)jogador.GetComponent(typeof(PlayerStatus));
		playerStatus.SetGameManager(this);
		// Narrower ratios pull the offset further back: at most 1.4 gives z - 3 and y + 0.5. Up to
		// 1.55 gives z - 2, y + 0.25 and x + 1. Above that the offset stays unchanged.
		if (GUIRects.GetRatio() <= 1.4f)
		{
			cameraOffset.z -= 3f;
			cameraOffset.y += 0.5f;
		}
		else if (GUIRects.GetRatio() <= 1.55f)
		{
			cameraOffset.z -= 2f;
			cameraOffset.y += 0.25f;
			cameraOffset.x += 1f;
		}
		GameManager.trilhaSonora = musica;
		indiceMoedas = 0;
		// Five blocks' worth of coins, so ColocarMoeda overwrites a coin only after that many more
		// are placed.
		maxNumeroDeMoedas = maxMoedas * maxTrilhasDeMoedas * 5;
		if (fanaticos)
		{
			somFanaticos = (Fanaticos)fanaticos.GetComponent(typeof(Fanaticos));
		}
	}

	/// <summary>
	/// The esmeralda and item fields are overwritten with single scene copies parked at y -100.
	/// Later code toggles these copies instead of spawning prefabs.
	/// </summary>
	public virtual void Start()
	{
		esmeralda = UnityEngine.Object.Instantiate(esmeralda, new Vector3(0f, -100f, 0f), Quaternion.identity);
		esmeralda.SetActive(false);
		item = UnityEngine.Object.Instantiate(item, new Vector3(0f, -100f, 0f), Quaternion.identity);
		item.SetActive(false);
		GameObject grupoMoedas = new GameObject("Grupo Moedas");
		moedas = new GameObject[maxNumeroDeMoedas];
		for (int i = 0; i < maxNumeroDeMoedas; i++)
		{
			moedas[i] = UnityEngine.Object.Instantiate(moeda, new Vector3(0f, -100f, 0f), Quaternion.identity);
			moedas[i].transform.parent = grupoMoedas.transform;
			moedas[i].SetActive(false);
		}
		if (!TentouDeNovo())
		{
			musica.Play();
		}
	}

	/// <summary>
	/// blocosInstanciados must exist before GerarMapa, which pushes into it. This first call takes
	/// the uninitialized branch and lays only block 0.
	/// </summary>
	public virtual void Iniciar()
	{
		iniciouJogo = true;
		blocosInstanciados = new Array();
		GerarMapa();
		RewardedAdsManager.ZerarVideosAssistidosNaPartida();
		if (somFanaticos)
		{
			somFanaticos.TocarSomInicio();
		}
		StartCoroutine(IniciarFaseDois());
	}

	/// <summary>
	/// First lerp: t grows by 2 per second, so it takes about half a second. It turns the menu
	/// camera to yaw -68.5, pitch 4 and field of view 40, one Euler axis at a time.
	/// </summary>
	public virtual IEnumerator IniciarFaseDois()
	{
		// On a normal start the menu music plays half a second longer; on a retry it was never
		// started in Start, so it is stopped at once.
		if (!TentouDeNovo())
		{
			yield return new WaitForSeconds(0.5f);
			musica.Stop();
		}
		else
		{
			musica.Stop();
			yield return new WaitForSeconds(0.5f);
		}
		float t = 0f;
		float rotacaoInicialCamMenu = cameraMenu.transform.rotation.eulerAngles.y;
		float inclinacaoInicialCamMenu = cameraMenu.transform.rotation.eulerAngles.x;
		float fov = cameraMenu.fieldOfView;
		while (t < 1f)
		{
			t += 2f * Time.deltaTime;
			Quaternion rotacaoY = cameraMenu.transform.rotation;
			Vector3 angulosY = rotacaoY.eulerAngles;
			angulosY.y = Mathf.Lerp(rotacaoInicialCamMenu, -68.5f, t);
			rotacaoY.eulerAngles = angulosY;
			cameraMenu.transform.rotation = rotacaoY;
			Quaternion rotacaoX = cameraMenu.transform.rotation;
			Vector3 angulosX = rotacaoX.eulerAngles;
			angulosX.x = Mathf.Lerp(inclinacaoInicialCamMenu, 4f, t);
			rotacaoX.eulerAngles = angulosX;
			cameraMenu.transform.rotation = rotacaoX;
			cameraMenu.fieldOfView = Mathf.Lerp(fov, 40f, t);
			yield return null;
		}
		yield return new WaitForSeconds(1.25f);
		StartCoroutine(FalasQualario.GetInstance().FalarSemInterrupcoes(TipoDeFalaQualario.INICIO_PARTIDA));
		yield return new WaitForSeconds(0.75f);
		t = 0f;
		Vector3 posIniCamMenu = cameraMenu.transform.position;
		Quaternion rotIniCamMenu = cameraMenu.transform.rotation;
		float yIniJogador = jogador.transform.rotation.eulerAngles.y;
		fov = cameraMenu.fieldOfView;
		// Second half-second lerp moves the menu camera onto the match camera's pose and field of
		// view 60, while turning the player's yaw to 0.
		while (t < 1f)
		{
			t += 2f * Time.deltaTime;
			cameraMenu.transform.position = Vector3.Lerp(posIniCamMenu, cameraPartida.transform.position, t);
			cameraMenu.transform.rotation = Quaternion.Lerp(rotIniCamMenu, cameraPartida.transform.rotation, t);
			Quaternion rotacaoJogador = jogador.transform.rotation;
			Vector3 angulosJogador = rotacaoJogador.eulerAngles;
			angulosJogador.y = Mathf.Lerp(yIniJogador, 0f, t);
			rotacaoJogador.eulerAngles = angulosJogador;
			jogador.transform.rotation = rotacaoJogador;
			cameraMenu.fieldOfView = Mathf.Lerp(fov, 60f, t);
			yield return null;
		}
		Quaternion rotacaoFinal = jogador.transform.rotation;
		Vector3 angulosFinais = rotacaoFinal.eulerAngles;
		angulosFinais.y = 0f;
		rotacaoFinal.eulerAngles = angulosFinais;
		jogador.transform.rotation = rotacaoFinal;
		// Hands over to the match camera and releases acceleration. Offset 7 matches the resting
		// value Update aims for.
		cameraPartida.enabled = true;
		UnityEngine.Object.Destroy(cameraMenu.gameObject);
		afastouCamera = true;
		poeiraFanaticos.SetActive(false);
		meshFanaticos.SetActive(false);
		offsetFanaticos = 7f;
		suspenderAceleracao = false;
		SetTentarDeNovo(false);
		StartCoroutine(IniciarFaseTres());
	}

	/// <summary>
	/// Starts the speed-up coroutine, which runs for the rest of the session.
	/// </summary>
	public virtual IEnumerator IniciarFaseTres()
	{
		playerStatus.Iniciar();
		musica.pitch = 1f;
		musica.volume = 0.6f;
		musica.clip = musicaInGame;
		musica.Play();
		StartCoroutine(AumentarVelocidade());
		finalizouInicioPartida = true;
		// The tutorial runs only while GetMelhores("d") is below 250.
		if (tutorial && playerStatus.GetMelhores("d") < 250)
		{
			StartCoroutine(tutorial.Iniciar());
		}
		yield return new WaitForSeconds(5f);
		if (cenarioMenu)
		{
			UnityEngine.Object.Destroy(cenarioMenu);
		}
	}

	public virtual bool IniciouJogo()
	{
		return iniciouJogo;
	}

	/// <summary>
	/// acelerandoMusica blocks a second start for one second. Update's check stays true on every
	/// frame while the integer distance sits on a multiple of 400.
	/// </summary>
	public virtual IEnumerator AcelerarMusica()
	{
		acelerandoMusica = true;
		trilhaSonora.pitch += 0.01f;
		yield return new WaitForSeconds(1f);
		acelerandoMusica = false;
	}

	public virtual void Update()
	{
		if (afastouCamera)
		{
			// The destroyer follows only after the camera handover, staying destruidorOffset units
			// behind the player.
			Vector3 posicaoDestruidor = destruidor.position;
			posicaoDestruidor.x = jogador.transform.position.x - destruidorOffset;
			destruidor.position = posicaoDestruidor;
		}
		if (cameraPartida)
		{
			Vector3 posicaoCamera = cameraPartida.gameObject.transform.position;
			posicaoCamera.x = jogador.transform.position.x - offSetNovaCamera;
			cameraPartida.gameObject.transform.position = posicaoCamera;
		}
		if (!playerStatus.EstaMorto())
		{
			// Keeps the player between heights 0 and 11.5: below 0 it snaps to 1.5, above 11.5 to
			// 9.
			if (playerStatus.gameObject.transform.position.y < 0f)
			{
				Vector3 posicaoJogador = playerStatus.gameObject.transform.position;
				posicaoJogador.y = 1.5f;
				playerStatus.gameObject.transform.position = posicaoJogador;
			}
			else if (playerStatus.gameObject.transform.position.y > 11.5f)
			{
				Vector3 posicaoJogador = playerStatus.gameObject.transform.position;
				posicaoJogador.y = 9f;
				playerStatus.gameObject.transform.position = posicaoJogador;
			}
			// Raises pitch by 0.01 at 400, 800, 1200 and so on. The check for more than 10
			// excludes distance 0.
			if (playerStatus.GetDistanciaPercorridaEmInt() % 400 == 0 && playerStatus.GetDistanciaPercorridaEmInt() > 10 && !acelerandoMusica)
			{
				StartCoroutine(AcelerarMusica());
			}
		}
		if (!playerStatus.Morrendo() && !playerStatus.EstaMorto())
		{
			// The cave threshold is tested first, so with the defaults a distance of 8000 gives
			// kind 2, not 1.
			if (playerStatus.GetDistanciaPercorrida() > distanciaCaverna)
			{
				indiceMapas = 2;
				if (!caverna)
				{
					ConfigurarCaverna();
				}
			}
			else if (playerStatus.GetDistanciaPercorrida() > distanciaDeserto)
			{
				indiceMapas = 1;
			}
			if (finalizouInicioPartida && meshFanaticos.activeInHierarchy)
			{
				// The offset recovers at 7 per second; from 4 it takes about 0.43 seconds to pass
				// 7, after which the object is hidden unless it is advancing.
				if (offsetFanaticos < 7f && !avancandoFanaticos)
				{
					offsetFanaticos += 7f * Time.deltaTime;
				}
				else if (!avancandoFanaticos)
				{
					poeiraFanaticos.SetActive(false);
					meshFanaticos.SetActive(false);
				}
				fanaticos.transform.position = new Vector3(jogador.transform.position.x - offsetFanaticos, 0f, jogador.transform.position.z);
			}
		}
	}

	/// <summary>
	/// Only velocity x is overwritten, so y and z from other movement are kept. While suspended the
	/// body is stopped, except while dying.
	/// </summary>
	public virtual void FixedUpdate()
	{
		if (iniciouJogo)
		{
			if (!suspenderAceleracao)
			{
				Vector3 velocity = rBodyJogador.velocity;
				velocity.x = velocidadeJogador;
				rBodyJogador.velocity = velocity;
			}
			else if (!playerStatus.Morrendo())
			{
				rBodyJogador.velocity = Vector3.zero;
			}
		}
	}

	public virtual void PausaDeTransporteNovo()
	{
		SuspenderAceleracao();
	}

	/// <summary>
	/// Gives control back before the forward push resumes.
	/// </summary>
	public virtual void FinalizaPausaDeTransporteNovo()
	{
		PlayerStatus.GetInstance().GetPlayerController().SetControlavel(true);
		RetomarAceleracao();
	}

	public virtual void SuspenderAceleracao()
	{
		suspenderAceleracao = true;
	}

	public virtual void RetomarAceleracao()
	{
		suspenderAceleracao = false;
	}

	/// <summary>
	/// Stops the forward push and adds GUITelaDePontos, then shows the fanaticos object and lines
	/// it up with the player's z. It slides onto the player's x over one second before the end
	/// sound and speech.
	/// </summary>
	public virtual IEnumerator FimDeJogo()
	{
		suspenderAceleracao = true;
		gameObject.AddComponent(typeof(GUITelaDePontos));
		poeiraFanaticos.SetActive(true);
		meshFanaticos.SetActive(true);
		yield return null;
		Vector3 position = fanaticos.transform.position;
		position.z = jogador.transform.position.z;
		fanaticos.transform.position = position;
		float t = 0f;
		float xFanaticos = fanaticos.transform.position.x;
		yield return null;
		while (t < 1f)
		{
			t += Time.deltaTime;
			Vector3 posicaoFanaticos = fanaticos.transform.position;
			posicaoFanaticos.x = Mathf.Lerp(xFanaticos, jogador.transform.position.x, t);
			fanaticos.transform.position = posicaoFanaticos;
			yield return null;
		}
		if (somFanaticos)
		{
			somFanaticos.TocarSomFim();
		}
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(FalasQualario.GetInstance().FalarSemInterrupcoes(TipoDeFalaQualario.FIM_DE_JOGO));
	}

	/// <summary>
	/// The counter advances only while acceleration is not suspended; with the defaults, 10 rises
	/// to 10.5 after 35 unpaused seconds.
	/// </summary>
	public virtual IEnumerator AumentarVelocidade()
	{
		float contador = 0f;
		while (true)
		{
			if (!suspenderAceleracao)
			{
				if (contador >= intervaloEntreAumentoDeVelocidade)
				{
					velocidadeJogador += incrementaVelocidade;
					contador = 0f;
				}
				contador += Time.deltaTime;
			}
			yield return null;
		}
	}

	/// <summary>
	/// Picks the nearest active Obstaculo more than 1 unit ahead on x, by full 3D distance, and
	/// deactivates it, which returns a pooled one to the pool.
	/// </summary>
	public virtual void DestruirObstaculoAFrente()
	{
		GameObject[] obstaculos = GameObject.FindGameObjectsWithTag("Obstaculo");
		GameObject maisProximo = null;
		for (int i = 0; i < obstaculos.Length; i++)
		{
			if (obstaculos[i].transform.position.x > playerStatus.gameObject.transform.position.x + 1f)
			{
				if (maisProximo == null)
				{
					maisProximo = obstaculos[i];
				}
				else if (Vector3.Distance(obstaculos[i].transform.position, playerStatus.gameObject.transform.position) < Vector3.Distance(maisProximo.transform.position, playerStatus.gameObject.transform.position))
				{
					maisProximo = obstaculos[i];
				}
			}
		}
		if (maisProximo)
		{
			maisProximo.SetActive(false);
		}
	}

	/// <summary>
	/// Same search, but obstacles down to 3 units behind the player also qualify.
	/// </summary>
	public virtual void DestruirObstaculoAbaixoOuAFrente()
	{
		GameObject[] obstaculos = GameObject.FindGameObjectsWithTag("Obstaculo");
		GameObject maisProximo = null;
		for (int i = 0; i < obstaculos.Length; i++)
		{
			if (obstaculos[i].transform.position.x > playerStatus.gameObject.transform.position.x - 3f)
			{
				if (maisProximo == null)
				{
					maisProximo = obstaculos[i];
				}
				else if (Vector3.Distance(obstaculos[i].transform.position, playerStatus.gameObject.transform.position) < Vector3.Distance(maisProximo.transform.position, playerStatus.gameObject.transform.position))
				{
					maisProximo = obstaculos[i];
				}
			}
		}
		if (maisProximo)
		{
			maisProximo.SetActive(false);
		}
	}

	/// <summary>
	/// Lays one block at posicaoProximoPedaco and advances it by blocosOffset. The first call only
	/// lays block 0 and asks for its pool. Later calls add blocks until there are 4, then recycle
	/// the oldest.
	/// </summary>
	public virtual void GerarMapa()
	{
		Cenario cenario = null;
		if (!inicializado)
		{
			pedacoAnterior = UnityEngine.Object.Instantiate(pedacosDeMapa[0], posicaoProximoPedaco, Quaternion.identity);
			cenario = (Cenario)pedacoAnterior.GetComponent(typeof(Cenario));
			blocosInstanciados.Push(pedacoAnterior);
			nBlocosCenario++;
			posicaoProximoPedaco.x += blocosOffset;
			StartCoroutine(CriarPoolDeObstaculos(Cenario.GetCenarioAtual().obstaculosBaixos, Cenario.GetCenarioAtual().tipoDoCenario));
			inicializado = true;
			return;
		}
		if (blocosInstanciados.length < 4)
		{
			pedacoAnterior = UnityEngine.Object.Instantiate(pedacosDeMapa[indiceMapas], posicaoProximoPedaco, Quaternion.identity);
			blocosInstanciados.Push(pedacoAnterior);
		}
		else
		{
			// The last block's name no longer contains the current kind's prefab name, so the kind
			// changed. The oldest block is destroyed and a connection piece for the new kind is
			// laid.
			if (!pedacoAnterior.name.Contains(pedacosDeMapa[indiceMapas].name))
			{
				pedacoAnterior = (GameObject)blocosInstanciados.Shift();
				UnityEngine.Object.Destroy(pedacoAnterior.gameObject);
				pedacoAnterior = UnityEngine.Object.Instantiate(conexoesDeMapa[indiceMapas - 1], posicaoProximoPedaco, Quaternion.identity);
			}
			else
			{
				pedacoAnterior = (GameObject)blocosInstanciados.Shift();
				// The oldest block is reused as is when it already belongs to the current kind and
				// is not a connection. Otherwise it is replaced with a fresh current piece, and
				// the pool is requested for the current scenery.
				if (!pedacoAnterior.name.Contains(pedacosDeMapa[indiceMapas].name) || pedacoAnterior.name.Contains(pedacosDeMapa[indiceMapas].name + "_conexao"))
				{
					UnityEngine.Object.Destroy(pedacoAnterior.gameObject);
					pedacoAnterior = UnityEngine.Object.Instantiate(pedacosDeMapa[indiceMapas], posicaoProximoPedaco, Quaternion.identity);
					StartCoroutine(CriarPoolDeObstaculos(Cenario.GetCenarioAtual().obstaculosBaixos, Cenario.GetCenarioAtual().GetTipoDeCenario()));
				}
			}
			// A reused block keeps its y and z and only moves to the next x.
			Vector3 position = pedacoAnterior.transform.position;
			position.x = posicaoProximoPedaco.x;
			pedacoAnterior.transform.position = position;
			blocosInstanciados.Push(pedacoAnterior);
		}
		cenario = (Cenario)pedacoAnterior.GetComponent(typeof(Cenario));
		if (cenario)
		{
			cenario.Resetar();
		}
		nBlocosCenario++;
		// Connection pieces get coins only; other blocks get obstacles, which then place the
		// coins.
		if (!pedacoAnterior.name.Contains("conexao"))
		{
			StartCoroutine(GerarObstaculos(cenario));
		}
		else
		{
			GerarMoedas(cenario.transform.position);
		}
		posicaoProximoPedaco.x += blocosOffset;
	}

	/// <summary>
	/// Waits out any pool rebuild, fills each obstacle slot with a random pooled obstacle, then
	/// lays coins.
	/// </summary>
	public virtual IEnumerator GerarObstaculos(Cenario cenario)
	{
		while (renovandoPoolDeObstaculos)
		{
			yield return null;
		}
		int n = 0;
		Transform[] slotObstaculos = cenario.GetSlotObstaculos();
		if (slotObstaculos != null && obstaculosBaixos != null)
		{
			for (; n < slotObstaculos.Length; n++)
			{
				GameObject obstaculo = null;
				if (obstaculosBaixos.Length > 0)
				{
					obstaculo = obstaculosBaixos[UnityEngine.Random.Range(0, obstaculosBaixos.Length)];
				}
				if (obstaculo != null)
				{
					// Draws again until it finds an inactive obstacle. If every pooled obstacle is
					// active it waits a frame between draws until one comes back to the pool.
					while (obstaculo.activeInHierarchy)
					{
						yield return null;
						obstaculo = obstaculosBaixos[UnityEngine.Random.Range(0, obstaculosBaixos.Length)];
					}
					obstaculo.transform.position = slotObstaculos[n].position;
					obstaculo.SetActive(true);
				}
			}
		}
		// Coins come a frame after the obstacles, because GerarMoedas' linecasts look for these
		// obstacles.
		yield return null;
		GerarMoedas(cenario.gameObject.transform.position);
	}

	/// <summary>
	/// Lays maxTrilhasDeMoedas trails of maxMoedas coins end to end along x, each in a random lane.
	/// With the defaults that is 3 trails of 15 coins 5 apart, 75 units each.
	/// </summary>
	public virtual void GerarMoedas(Vector3 posicaoDoCenario)
	{
		float x = posicaoDoCenario.x;
		Array moedasColocadas = new Array();
		GameObject ultimaMoeda = null;
		bool ultimaSobreObstaculo = false;
		for (int i = 0; i < maxTrilhasDeMoedas; i++)
		{
			int numeroDeMoedas = maxMoedas;
			int alturaMoeda = 1;
			float[] faixas = new float[3] { -1.5f, 0f, 1.5f };
			float faixa = faixas[UnityEngine.Random.Range(0, faixas.Length)];
			for (int j = 0; j < numeroDeMoedas; j++)
			{
				Vector3 posicaoMoeda = new Vector3(x + distanciaEntreMoedas * j, alturaMoeda, faixa);
				RaycastHit hitInfo;
				// Casts down from 10 units above the coin. A hit on an Obstaculo with a slot for
				// this lane lifts the coin to the slot height, and any other hit places no coin.
				if (Physics.Linecast(posicaoMoeda + new Vector3(0f, 10f, 0f), posicaoMoeda, out hitInfo, layersCheckMoeda))
				{
					if (hitInfo.collider.gameObject.tag.Equals("Obstaculo"))
					{
						Obstaculo obstaculo = (Obstaculo)hitInfo.collider.gameObject.GetComponent(typeof(Obstaculo));
						if (obstaculo)
						{
							Transform slotDeItem = obstaculo.GetSlotDeItem(posicaoMoeda.z);
							if (slotDeItem)
							{
								Vector3 posicaoNoSlot = new Vector3(posicaoMoeda.x, slotDeItem.position.y, posicaoMoeda.z);
								// Stepping onto an obstacle in the same lane lifts the previous
								// ground coin halfway; for example, ground 1 and slot 3 move it to
								// 2.
								if (ultimaMoeda && !ultimaSobreObstaculo && ultimaMoeda.transform.position.z == posicaoNoSlot.z)
								{
									float alturaMedia = (ultimaMoeda.transform.position.y + posicaoNoSlot.y) / 2f;
									Vector3 posicaoUltima = ultimaMoeda.transform.position;
									posicaoUltima.y = alturaMedia;
									ultimaMoeda.transform.position = posicaoUltima;
								}
								ultimaMoeda = ColocarMoeda(posicaoNoSlot);
								// The last coin of each trail is never a candidate for the item
								// swap in GerarItens.
								if (j < numeroDeMoedas - 1)
								{
									moedasColocadas.Push(ultimaMoeda);
								}
								ultimaSobreObstaculo = true;
							}
						}
					}
				}
				else
				{
					if (ultimaSobreObstaculo && ultimaMoeda)
					{
						// Stepping off an obstacle lowers the new coin halfway between ground
						// height 1 and the last coin.
						posicaoMoeda.y = (posicaoMoeda.y + ultimaMoeda.transform.position.y) / 2f;
					}
					ultimaMoeda = ColocarMoeda(posicaoMoeda);
					if (j < numeroDeMoedas - 1)
					{
						moedasColocadas.Push(ultimaMoeda);
					}
					ultimaSobreObstaculo = false;
				}
			}
			x += numeroDeMoedas * distanciaEntreMoedas;
		}
		if (moedasColocadas.length > 0)
		{
			GerarItens((GameObject)moedasColocadas[UnityEngine.Random.Range(0, moedasColocadas.length)]);
		}
	}

	/// <summary>
	/// Takes the next coin in the ring, so with 225 coins, index 224 wraps to 0 and the oldest coin
	/// is moved.
	/// </summary>
	public virtual GameObject ColocarMoeda(Vector3 pos)
	{
		GameObject result = moedas[indiceMoedas];
		moedas[indiceMoedas].SetActive(true);
		moedas[indiceMoedas].transform.position = pos;
		indiceMoedas++;
		if (indiceMoedas > maxNumeroDeMoedas - 1)
		{
			indiceMoedas = 0;
		}
		return result;
	}

	public virtual void GerarItens(GameObject moeda)
	{
		bool gerouItem = false;
		// The exact type check means only a QualarioController, not a subclass, allows the
		// transport item.
		PlayerController playerController = (PlayerController)jogador.GetComponent(typeof(PlayerController));
		// Tries the items in priority order: transport, then magnet, then gem. At most one is
		// spawned per call. Transport needs a QualarioController, a free item and more than 200
		// distance. The magnet needs no active AtrairMoedas and more than 100. The gem needs more
		// than 300.
		if (playerController && playerController.GetType() == typeof(QualarioController) && !item.activeInHierarchy && playerStatus.GetDistanciaPercorrida() > 200f)
		{
			gerouItem = SpawnItem(item, (int)chanceTransporte, false, moeda);
		}
		if (!gerouItem)
		{
			// A live AtrairMoedas blocks a new magnet, so only one magnet is active at a time.
			AtrairMoedas atrairMoedas = (AtrairMoedas)UnityEngine.Object.FindObjectOfType(typeof(AtrairMoedas));
			if (atrairMoedas == null && playerStatus.GetDistanciaPercorrida() > 100f)
			{
				gerouItem = SpawnItem(ima, (int)chanceIma, true, moeda);
			}
		}
		if (!gerouItem && !esmeralda.activeInHierarchy && playerStatus.GetDistanciaPercorrida() > 300f)
		{
			gerouItem = SpawnItem(esmeralda, (int)chanceEsmeralda, false, moeda);
		}
	}

	/// <summary>
	/// Random.Range with ints excludes the top, so with chance 5 the draw is 0 to 4 and only 4
	/// succeeds, 1 in 5. A chance of 1 always succeeds.
	/// </summary>
	public virtual bool SpawnItem(GameObject _item, int chance, bool instanciar, GameObject moeda)
	{
		int sorteio = UnityEngine.Random.Range(0, chance);
		Vector3 posicao = new Vector3(moeda.transform.position.x, 1.5f, 0f);
		float[] faixas = new float[3] { -1.5f, 0f, 1.5f };
		posicao.z = faixas[UnityEngine.Random.Range(0, faixas.Length)];
		if (sorteio != chance - 1)
		{
			return false;
		}
		// The magnet is spawned as a new copy; the transport item and gem reuse their single scene
		// copy.
		if (instanciar)
		{
			_item = UnityEngine.Object.Instantiate(_item, posicao, Quaternion.identity);
		}
		else
		{
			_item.SetActive(true);
			_item.transform.position = posicao;
		}
		// In the coin's lane the item takes the coin's spot and the coin is hidden.
		if (posicao.z == moeda.transform.position.z)
		{
			_item.transform.position = moeda.transform.position;
			moeda.SetActive(false);
		}
		else
		{
			RaycastHit hitInfo;
			// In another lane the item keeps height 1.5 unless the cast hits an Obstaculo. Then it
			// goes to that lane's slot height, or is hidden and the spawn fails when there is no
			// slot.
			if (Physics.Linecast(new Vector3(posicao.x, 0f, posicao.z) + new Vector3(0f, 10f, 0f), new Vector3(posicao.x, 0f, posicao.z), out hitInfo) && hitInfo.collider.gameObject.tag.Equals("Obstaculo"))
			{
				Obstaculo obstaculo = (Obstaculo)hitInfo.collider.gameObject.GetComponent(typeof(Obstaculo));
				if (obstaculo)
				{
					Transform slotDeItem = obstaculo.GetSlotDeItem(posicao.z);
					if (slotDeItem)
					{
						Vector3 posicaoItem = _item.transform.position;
						posicaoItem.y = slotDeItem.position.y;
						_item.transform.position = posicaoItem;
					}
					else
					{
						_item.SetActive(false);
						return false;
					}
				}
				else
				{
					_item.SetActive(false);
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Update calls this only while caverna is false, so it runs once.
	/// </summary>
	public virtual void ConfigurarCaverna()
	{
		caverna = true;
	}

	/// <summary>
	/// Sets the ruins flag, then after 10 seconds advances t from 0 to 1 over about 4 seconds, one
	/// frame at a time.
	/// </summary>
	public virtual IEnumerator ConfigurarRuinas()
	{
		ruinas = true;
		yield return new WaitForSeconds(10f);
		float t = 0f;
		while (t < 1f)
		{
			t += Time.deltaTime / 4f;
			yield return null;
		}
	}

	/// <summary>
	/// A second call while one is running exits at once. The offset shrinks by 2 per second to 4,
	/// so from 7 this takes 1.5 seconds; Update then lets it grow back.
	/// </summary>
	public virtual IEnumerator AvancarFanaticos()
	{
		if (avancandoFanaticos)
		{
			yield break;
		}
		poeiraFanaticos.SetActive(true);
		meshFanaticos.SetActive(true);
		if (somFanaticos)
		{
			somFanaticos.TocarSomAlcancando();
		}
		avancandoFanaticos = true;
		while (offsetFanaticos > 4f)
		{
			offsetFanaticos -= 2f * Time.deltaTime;
			yield return null;
		}
		avancandoFanaticos = false;
	}

	/// <summary>
	/// Desert waits one second, then plays its speech. Cave plays its speech and fades the fog
	/// colour, and the camera background with it, from corBgDefault to corBgCaverna over about one
	/// second. Other types do nothing.
	/// </summary>
	public virtual IEnumerator AtivarEfeitoDeTransicao(TipoCenario tipoCenario)
	{
		float t = 0f;
		FalasQualario falasQualario = FalasQualario.GetInstance();
		if (tipoCenario == TipoCenario.DESERTO)
		{
			yield return new WaitForSeconds(1f);
			StartCoroutine(falasQualario.FalarSemInterrupcoes(TipoDeFalaQualario.RIMAR_CHEGANDO_DESERTO));
		}
		else if (tipoCenario == TipoCenario.CAVERNA)
		{
			StartCoroutine(falasQualario.FalarSemInterrupcoes(TipoDeFalaQualario.RIMAR_CHEGANDO_CAVERNA));
			while (t < 1f)
			{
				RenderSettings.fogColor = Color.Lerp(corBgDefault, corBgCaverna, t);
				cameraPartida.backgroundColor = RenderSettings.fogColor;
				t += Time.deltaTime;
				yield return null;
			}
		}
	}
}
