// Stands in for the project's scene files and Resources folder: the scenes "Splash", "Jogo" and "Anuncios" wired
// as the inspector would, and blank placeholder assets with only the components, children and names the code looks up.
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.Hosting;
using UnityEngine.UI;

/// <summary>
/// Every member is static. Registrar fills the asset fields once, and the scene builders read them
/// each time a scene loads, so Registrar must run before any scene is loaded.
/// </summary>
static class Cenas
{
	/// <summary>
	/// The obstacle prefabs go on this layer, and CenaJogo turns it into the mask 1 &lt;&lt; 8 =
	/// 256 for the player's obstacle line-cast filter and the GameManager's coin check. The prefabs
	/// and the masks stay in step only while both use this constant.
	/// </summary>
	const int camadaObstaculo = 8;
	/// <summary>
	/// Each map piece spans x 0..100 from its origin. The same value becomes gm.blocosOffset, so a
	/// change here also changes the spacing the GameManager uses.
	/// </summary>
	const float comprimentoPedaco = 100f;

	/// <summary>
	/// A 0.5 s mono clip (22050 samples at 44100 Hz). It is the one clip behind every sound slot
	/// that the scenes fill.
	/// </summary>
	static AudioClip somVazio;
	/// <summary>
	/// The prefabs below are created once by CriarAssets and handed by reference to the GameManager
	/// and PlayerStatus in each build of "Jogo".
	/// </summary>
	static GameObject moeda, esmeralda, caixaSurpresa, ima, raioDeReviver, esferaDeReviver;
	static GameObject[] pedacosDeMapa, conexoesDeMapa;
	static VisualDoQualario[] coberturas, roupas, oculos;
	static VisualDoQualario roupaExclusiva;

	/// <summary>
	/// The assets are created before the scenes are registered, so by the time any scene callback
	/// runs, the static fields it reads are already set.
	/// </summary>
	public static void Registrar()
	{
		CriarAssets();
		Host.RegisterScene("Splash", CenaSplash);
		Host.RegisterScene("Jogo", CenaJogo);
		Host.RegisterScene("Anuncios", CenaAnuncios);
	}

	// ---- helpers ----

	static GameObject Filho(GameObject pai, string nome, Vector3 posicaoLocal)
	{
		// The parent is set before the local position, so posicaoLocal is measured from pai and
		// not from the world origin.
		GameObject g = new GameObject(nome);
		g.transform.parent = pai.transform;
		g.transform.localPosition = posicaoLocal;
		return g;
	}

	static BoxCollider Caixa(GameObject g, Vector3 centro, Vector3 tamanho, bool gatilho)
	{
		BoxCollider c = g.AddComponent<BoxCollider>();
		c.center = centro;
		c.size = tamanho;
		c.isTrigger = gatilho;
		return c;
	}

	/// <summary>
	/// Kinematic and without gravity, so the object does not move under physics. The Rigidbody
	/// still lets its trigger report contacts with colliders that have no body of their own, such
	/// as the map pieces.
	/// </summary>
	static Rigidbody CorpoCinematico(GameObject g)
	{
		Rigidbody r = g.AddComponent<Rigidbody>();
		r.isKinematic = true;
		r.useGravity = false;
		return r;
	}

	/// <summary>
	/// Each call builds a new one-element array, so no two components share an array instance,
	/// though all of them hold the same blank clip.
	/// </summary>
	static AudioClip[] Sons() => new[] { somVazio };

	/// <summary>Registers a blank clip for each name under the folder.</summary>
	static void Sons(string pasta, params string[] nomes)
	{
		// The asset name is a plain join, so pasta must end in "/". For example, "Audio/" +
		// "Mudar_Faixa" gives "Audio/Mudar_Faixa".
		foreach (string som in nomes)
			Host.RegisterAsset(pasta + som, AudioClip.Create(som, 22050, 1, 44100, false));
	}

	/// <summary>
	/// The child sits at its parent's origin, and its active state is set before the component is
	/// added. With ativo false, the returned component starts on an inactive object.
	/// </summary>
	static T Ui<T>(GameObject pai, string nome, bool ativo = true) where T : Component
	{
		GameObject g = Filho(pai, nome, Vector3.zero);
		g.SetActive(ativo);
		return g.AddComponent<T>();
	}

	// ---- assets ----

	static void CriarAssets()
	{
		somVazio = AudioClip.Create("vazio", 22050, 1, 44100, false);
		// The GUI skins carry no content beyond the name that the menus use to load them.
		Host.RegisterAsset("Skins/Interface", new GUISkin { name = "Interface" });
		Host.RegisterAsset("Skins/LojaGuiSkin", new GUISkin { name = "LojaGuiSkin" });

		GameObject idioma = Host.Prefab("IdiomaHelper");
		idioma.AddComponent<IdiomaHelper>();
		Host.RegisterAsset("Misc/IdiomaHelper", idioma);

		// The collectibles are trigger boxes told apart by tag: 0.6 wide for the coin and 0.8 for
		// the emerald and the surprise box.
		moeda = Host.Prefab("Moeda");
		moeda.tag = "Moeda";
		Caixa(moeda, Vector3.zero, new Vector3(0.6f, 0.6f, 0.6f), true);
		esmeralda = Host.Prefab("Esmeralda");
		esmeralda.tag = "Esmeralda";
		Caixa(esmeralda, Vector3.zero, new Vector3(0.8f, 0.8f, 0.8f), true);
		caixaSurpresa = Host.Prefab("CaixaSurpresa");
		caixaSurpresa.tag = "CaixaSurpresa";
		Caixa(caixaSurpresa, Vector3.zero, new Vector3(0.8f, 0.8f, 0.8f), true);
		// The magnet's sphere trigger has a radius of 0.5. Its kinematic body lets the Ima
		// component still get trigger calls after its Update moves it along with the player.
		ima = Host.Prefab("Ima");
		ima.tag = "Ima";
		ima.AddComponent<Ima>();
		SphereCollider esfera = ima.AddComponent<SphereCollider>();
		esfera.radius = 0.5f;
		esfera.isTrigger = true;
		CorpoCinematico(ima);
		raioDeReviver = Host.Prefab("RaioDeReviver");
		esferaDeReviver = Host.Prefab("EsferaDeReviver");

		// Four low obstacles: pooled 5 times each, saved inactive so the pool starts unused.
		GameObject[] obstaculos = new GameObject[4];
		for (int i = 0; i < obstaculos.Length; i++)
		{
			// The prefabs are named Obstaculo1..Obstaculo4.
			GameObject o = Host.Prefab("Obstaculo" + (i + 1));
			o.tag = "Obstaculo";
			o.layer = camadaObstaculo;
			// The box is centred at y 0.6 and 1.2 tall, so it spans y 0..1.2 and rests on the
			// floors, whose top is at y 0.
			Caixa(o, new Vector3(0f, 0.6f, 0f), new Vector3(1f, 1.2f, 1.2f), false);
			Obstaculo obs = o.AddComponent<Obstaculo>();
			// There is a single slot, at local z 0 and y 2, above the 1.2 top.
			// Obstaculo.GetSlotDeItem matches a slot within 0.75 in z, so only the obstacle's own
			// lane gets an item.
			obs.slotsDeItem = new[] { Filho(o, "SlotDeItem", new Vector3(0f, 2f, 0f)).transform };
			o.SetActive(false);
			obstaculos[i] = o;
		}

		// Only the ruins piece gets tips: DI001 at x 60, which has semPause set, and DI002 at x
		// 95.
		GameObject ruinas = Pedaco("Ruinas", TipoCenario.RUINAS, TipoCenario.INDEFINIDO, obstaculos, true);
		Dica(ruinas, "Dica1", 60f, CodigoDicas.DI001, true);
		Dica(ruinas, "Dica2", 95f, CodigoDicas.DI002, false);
		// The three sceneries have INDEFINIDO as their parent type.
		pedacosDeMapa = new[] { ruinas,
			Pedaco("Deserto", TipoCenario.DESERTO, TipoCenario.INDEFINIDO, obstaculos, true),
			Pedaco("Caverna", TipoCenario.CAVERNA, TipoCenario.INDEFINIDO, obstaculos, true) };
		// Each connection is of type CONEXAO, carries as its parent the scenery type in its name,
		// and gets no obstacle slots.
		conexoesDeMapa = new[] {
			Pedaco("Deserto_conexao", TipoCenario.CONEXAO, TipoCenario.DESERTO, obstaculos, false),
			Pedaco("Caverna_conexao", TipoCenario.CONEXAO, TipoCenario.CAVERNA, obstaculos, false) };

		// Vehicles: exactly what the controllers and MenuTransportes look up.
		GameObject camelo = Transporte("Camelo", true, false);
		Filho(camelo, "Skeleton_Joint (5)", new Vector3(0f, 2.4f, 0f));
		GameObject kibe = Transporte("KibeTunado", false, true);
		// Both fire trails start disabled. They sit at x -1, one on each side in z (-0.4 and 0.4).
		Filho(kibe, "fogo1", new Vector3(-1f, 0.3f, -0.4f)).AddComponent<TrailRenderer>().enabled = false;
		Filho(kibe, "fogo2", new Vector3(-1f, 0.3f, 0.4f)).AddComponent<TrailRenderer>().enabled = false;
		// The explosion child holds its own AudioSource with the blank clip and a ParticleEmitter.
		GameObject explosao = Filho(kibe, "Explosao", Vector3.zero);
		explosao.AddComponent<AudioSource>().clip = somVazio;
		explosao.AddComponent<ParticleEmitter>();
		GameObject nuvem = Transporte("Nuvem", false, true);
		Filho(nuvem, "Brilho", Vector3.zero);
		Transporte("SkateVoador", true, false);
		Transporte("TapeteVoador", true, true);
		// These names are registered under "Audio/Transportes/". "Mudar_Faixa" and the interface
		// sounds use their own folders.
		Sons("Audio/Transportes/", "AE004_quibe_mudando_faixa", "AE006_hoverboard_mudando_faixa", "AE007_hoverboard_pulando",
			"AE008_camelo_mudando_faixa", "AE009_camelo_pulando", "AE010_nuvem_mudando_faixa", "AE011_nuvem_pulando",
			"AE012_tapete_mudando_faixa", "AE013_tapete_pulando");
		Sons("Audio/", "Mudar_Faixa");
		Sons("Audio/Interface/", "som_de_clique", "som_de_alternar_botoes", "som_de_comprar", "som_de_equipar",
			"som_de_desequipar", "abrir_fechar_menu", "trilha_tela_de_pontos", "camelo_level_up", "camelo_ganhando_xp");
		// One icon per achievement of XML/conquistas.
		foreach (XElement conquista in XDocument.Parse(Resources.Load("XML/conquistas").ToString()).Root.Elements())
		{
			// The code read here is the same one SistemaConquistas.CarregarConquistas joins to
			// "GUI/Conquistas/" when it loads an icon, so each achievement in the file finds a
			// 108×108 texture.
			string codigo = (string)conquista.Attribute("codigo");
			Host.RegisterAsset("GUI/Conquistas/" + codigo, new Texture2D(108, 108) { name = codigo });
		}

		// Accessories: the defaults are free. Names as the Acessorio texts of XML/textos.
		coberturas = new[] {
			Acessorio("c000", "No hat", TipoDeParteQualario.COBERTURA, 0),
			Acessorio("c001", "Fez", TipoDeParteQualario.COBERTURA, 500),
			Acessorio("c002", "Turban", TipoDeParteQualario.COBERTURA, 2000, ocultarOculos: true),
			Acessorio("c003", "Cowboy hat", TipoDeParteQualario.COBERTURA, 1000, tweetavel: true) };
		roupas = new[] {
			Acessorio("r000", "Classic tunic", TipoDeParteQualario.ROUPA, 0),
			Acessorio("r001", "Football shirt", TipoDeParteQualario.ROUPA, 1500),
			Acessorio("r002", "Tuxedo", TipoDeParteQualario.ROUPA, 3000),
			Acessorio("r003", "Superhero suit", TipoDeParteQualario.ROUPA, 5000) };
		// The exclusive outfit is kept outside the roupas array and is given to GUIMenuVisual on
		// its own field.
		roupaExclusiva = Acessorio("r099", "Golden outfit", TipoDeParteQualario.ROUPA, 0);
		oculos = new[] {
			Acessorio("oc000", "No glasses", TipoDeParteQualario.OCULOS, 0),
			Acessorio("oc001", "Sunglasses", TipoDeParteQualario.OCULOS, 800),
			Acessorio("oc002", "Aviator glasses", TipoDeParteQualario.OCULOS, 1200) };
	}

	/// <summary>A map piece comprimentoPedaco long from its origin along +x: the trigger the player enters
	/// (above the destroyer's height), a floor and, except on connections, three obstacle slots.</summary>
	static GameObject Pedaco(string nome, TipoCenario tipo, TipoCenario pai, GameObject[] obstaculos, bool comSlots)
	{
		GameObject p = Host.Prefab(nome);
		p.tag = "Cenario";
		// The trigger box has centre (50, 20.65) and size (100, 38.7, 6), so it spans x 0..100, y
		// 1.3..40 and z -3..3.
		Caixa(p, new Vector3(comprimentoPedaco / 2f, 20.65f, 0f), new Vector3(comprimentoPedaco, 38.7f, 6f), true);
		// The floor spans y -1..0, and it is wider in z (10) than the trigger (6).
		Caixa(Filho(p, "Chao", Vector3.zero), new Vector3(comprimentoPedaco / 2f, -0.5f, 0f), new Vector3(comprimentoPedaco, 1f, 10f), false);
		Cenario c = p.AddComponent<Cenario>();
		c.tipoDoCenario = tipo;
		c.tipoDoCenarioPai = pai;
		c.obstaculosBaixos = obstaculos;
		// Empty arrays rather than null, so the Cenario code can loop over them without checking.
		c.objetosVariaveis = new GameObject[0];
		c.partesVariaveis = new GameObject[0];
		// One slot per lane, at z -1.5, 0 and 1.5, spread along x at 30, 55 and 80.
		c.slotsObstaculos = comSlots
			? new[] {
				Filho(p, "SlotObstaculo1", new Vector3(30f, 0f, -1.5f)).transform,
				Filho(p, "SlotObstaculo2", new Vector3(55f, 0f, 0f)).transform,
				Filho(p, "SlotObstaculo3", new Vector3(80f, 0f, 1.5f)).transform }
			: new Transform[0];
		return p;
	}

	static void Dica(GameObject pedaco, string nome, float x, CodigoDicas codigo, bool semPause)
	{
		// The tip sits 1.5 above the piece's floor at the given x. A MeshRenderer is added
		// alongside the Dicas component.
		GameObject d = Filho(pedaco, nome, new Vector3(x, 1.5f, 0f));
		d.AddComponent<MeshRenderer>();
		Dicas dica = d.AddComponent<Dicas>();
		dica.codigo = codigo;
		dica.semPause = semPause;
	}

	static GameObject Transporte(string nome, bool animacao, bool audio)
	{
		// animacao adds an Animation and audio adds an AudioSource with the blank clip. Every
		// vehicle gets a SonsPontuais holding one clip and is registered as "Transportes/" + nome.
		GameObject t = Host.Prefab(nome);
		if (animacao)
			t.AddComponent<Animation>();
		if (audio)
			t.AddComponent<AudioSource>().clip = somVazio;
		t.AddComponent<SonsPontuais>().sons = Sons();
		Host.RegisterAsset("Transportes/" + nome, t);
		return t;
	}

	static VisualDoQualario Acessorio(string codigo, string nome, TipoDeParteQualario tipo, int preco, bool ocultarOculos = false, bool tweetavel = false)
	{
		GameObject g = Host.Prefab(codigo);
		VisualDoQualario v = g.AddComponent<VisualDoQualario>();
		v.codigo = codigo;
		v.nome = nome;
		v.tipo = tipo;
		v.preco = preco;
		v.ocultarOculos = ocultarOculos;
		v.tweetavel = tweetavel;
		// The Twitter name is the display name only when tweetavel is true, and an empty string
		// otherwise.
		v.nomeTwitter = tweetavel ? nome : string.Empty;
		v.textura = new Texture2D(4, 4) { name = codigo };
		v.texturaAO = new Texture2D(4, 4) { name = codigo + "_AO" };
		// Any type other than COBERTURA or ROUPA falls into "Oculos". For example, oc001 is
		// registered as "PartesQualario/Oculos/oc001".
		string pasta = tipo == TipoDeParteQualario.COBERTURA ? "Coberturas" : tipo == TipoDeParteQualario.ROUPA ? "Roupas" : "Oculos";
		Host.RegisterAsset("PartesQualario/" + pasta + "/" + codigo, g);
		return v;
	}

	// ---- scenes ----

	/// <summary>Builds the scene's objects under one inactive holder, so that every object exists when the
	/// first Awake runs (as in a loaded Unity scene); then the holder is switched on and its children become roots.</summary>
	static void Montar(System.Action<GameObject> montar)
	{
		GameObject cena = new GameObject("cena");
		cena.SetActive(false);
		montar(cena);
		cena.SetActive(true);
		foreach (Transform raiz in cena.transform)
			raiz.SetParent(null);
		Object.DestroyImmediate(cena);
	}

	static void CenaSplash()
	{
		Montar(cena =>
		{
			// The logo image starts inactive.
			GameObject splash = Filho(cena, "SplashScreen", Vector3.zero);
			GUISplashScreen s = splash.AddComponent<GUISplashScreen>();
			s.logoQualario = Ui<Image>(splash, "LogoQualario", false).gameObject;

			GameObject analytics = Filho(cena, "AnalyticsHelper", Vector3.zero);
			// The AnalyticsHelper and the GoogleAnalyticsV4 it points to live on the same object.
			analytics.AddComponent<AnalyticsHelper>().analytics = analytics.AddComponent<GoogleAnalyticsV4>();
			Filho(cena, "Anuncios", Vector3.zero).AddComponent<Anuncios>();
			Filho(cena, "GameInfo", Vector3.zero).AddComponent<GameInfo>()._tipoAndroid = TipoAndroid.GOOGLE_PLAY;
		});
	}

	static void CenaAnuncios()
	{
		Montar(cena =>
		{
			GameObject loading = Filho(cena, "TelaDeLoading", Vector3.zero);
			GUITelaDeLoading t = loading.AddComponent<GUITelaDeLoading>();
			// The loading screen's only reference is its Text.
			t.textoGUI = Ui<Text>(loading, "Texto");
		});
	}

	static void CenaJogo()
	{
		Montar(cena =>
		{
			// Ground under the player in the menu (GameManager destroys it once the run is on the track).
			GameObject cenarioMenu = Filho(cena, "CenarioMenu", Vector3.zero);
			// The box is centred at (-10, -0.5) and 60×1×10, so it spans x -40..20 with its top at
			// y 0, level with the pieces' floors.
			Caixa(cenarioMenu, new Vector3(-10f, -0.5f, 0f), new Vector3(60f, 1f, 10f), false);

			// The crowd stands 7 units behind the player on x, and the GameManager gets it
			// together with its Poeira and Multidao children.
			GameObject fanaticos = Filho(cena, "Fanaticos", new Vector3(-7f, 0f, 0f));
			Fanaticos f = fanaticos.AddComponent<Fanaticos>();
			f.audioSrc = fanaticos.AddComponent<AudioSource>();
			f.inicioPartida = Sons();
			f.alcancando = Sons();
			f.fimPartida = Sons();
			GameObject poeira = Filho(fanaticos, "Poeira", Vector3.zero);
			GameObject multidao = Filho(fanaticos, "Multidao", Vector3.zero);

			// Follows the player 50 units behind, between the floors (top at y 0) and the pieces' triggers (from y 1.3).
			GameObject destruidor = Filho(cena, "Destruidor", new Vector3(-100f, 0.725f, 0f));
			destruidor.AddComponent<Destruidor>().destruirCenario = true;
			// Centred at y 0.725 and 1.05 tall, the box spans y 0.2..1.25. Its 8-unit depth covers
			// the pieces' 6-unit trigger depth.
			Caixa(destruidor, Vector3.zero, new Vector3(1f, 1.05f, 8f), true);
			CorpoCinematico(destruidor);

			Camera cameraPartida = Filho(cena, "CameraPartida", new Vector3(-6f, 4f, 0f)).AddComponent<Camera>();
			cameraPartida.transform.rotation = Quaternion.Euler(18f, 90f, 0f);
			// The run camera starts disabled. The same Camera goes to both PlayerStatus.cameraJogo
			// and gm.cameraPartida.
			cameraPartida.enabled = false;

			// The player, facing the menu camera.
			GameObject jogador = Filho(cena, "Jogador", new Vector3(0f, 1.06f, 0f));
			// The "Player" tag is what Ima.OnTriggerEnter checks before it starts pulling coins.
			jogador.tag = "Player";
			jogador.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
			Rigidbody corpo = jogador.AddComponent<Rigidbody>();
			corpo.mass = 4f;
			CapsuleCollider capsula = jogador.AddComponent<CapsuleCollider>();
			// The capsule's bottom is 1.06 - 0.18 - 1.75/2 = 0.005, just above the floor top at y
			// 0.
			capsula.center = new Vector3(0.16f, -0.18f, 0f);
			capsula.radius = 0.26f;
			capsula.height = 1.75f;
			jogador.AddComponent<AudioSource>();
			FalasQualario falas = jogador.AddComponent<FalasQualario>();
			falas.pisouNoObstaculo = Sons(); falas.fimDeJogo = Sons(); falas.morrendo = Sons(); falas.bater = Sons();
			falas.pegarEsmeraldas = Sons(); falas.pular = Sons(); falas.pegandoMoedas = Sons(); falas.reviver = Sons();
			falas.colisaoHorizontal = Sons(); falas.inicioPartida = Sons(); falas.chegouDeserto = Sons(); falas.chegouCaverna = Sons(); falas.rimas = Sons();
			PlayerStatus status = jogador.AddComponent<PlayerStatus>();
			PlayerHUD hud = jogador.AddComponent<PlayerHUD>();
			// The HUD component starts disabled, and its canvas (below) starts inactive.
			hud.enabled = false;
			GameObject qualario = Filho(jogador, "qualario", Vector3.zero);
			Animation animacao = qualario.AddComponent<Animation>();
			qualario.AddComponent<AudioSource>();
			PlayerVisual visual = qualario.AddComponent<PlayerVisual>();
			visual.cabeca = Filho(qualario, "cabeca", new Vector3(0f, 0.7f, 0f)).transform;
			visual.mesh = Filho(qualario, "corpo", Vector3.zero).AddComponent<SkinnedMeshRenderer>();
			// The material is named "Qualario" and has no shader behind it.
			visual.mesh.sharedMaterial = new Material("Qualario");
			status.playerHUD = hud;
			status.visual = visual;
			status.cameraJogo = cameraPartida;
			// 1 << 8 = 256, which selects only the obstacle layer.
			status.filtroLineCastObs = 1 << camadaObstaculo;
			status.raioDeReviver = raioDeReviver;
			status.esferaDeReviver = esferaDeReviver;

			// In-run interface (uGUI): HUD canvas, vehicle sign, tutorial.
			GameObject canvas = Filho(cena, "CanvasHUD", Vector3.zero);
			canvas.SetActive(false);
			hud.canvasGO = canvas;
			hud.moedasText = Ui<Text>(canvas, "Moedas");
			hud.esmeraldasText = Ui<Text>(canvas, "Esmeraldas");
			hud.distanciaText = Ui<Text>(canvas, "Distancia");
			hud.botaoLoja = Ui<Button>(canvas, "botaoLoja");
			Button botaoPause = Ui<Button>(canvas, "botaoPause");
			GameObject labelPause = Filho(botaoPause.gameObject, "labelPause", Vector3.zero);
			GameObject labelPlay = Filho(botaoPause.gameObject, "labelPlay", Vector3.zero);
			// Only the pause label shows at first, and the play label stays hidden.
			labelPlay.SetActive(false);
			GameObject bgPausa = Ui<Image>(canvas, "bgPausa", false).gameObject;

			GameObject letreiro = Filho(cena, "LetreiroTransporte", Vector3.zero);
			LetreiroTransporte l = letreiro.AddComponent<LetreiroTransporte>();
			l.fundao = Ui<Image>(letreiro, "Fundao");
			l.fundo = Ui<Image>(letreiro, "Fundo");
			l.texto = Ui<Text>(letreiro, "Texto");

			GameObject tutorialGO = Filho(cena, "Tutorial", Vector3.zero);
			Tutorial tutorial = tutorialGO.AddComponent<Tutorial>();
			tutorial.esquerda = Ui<Image>(tutorialGO, "Esquerda");
			// Of the three tutorial arrows, only Esquerda starts active.
			tutorial.direita = Ui<Image>(tutorialGO, "Direita", false);
			tutorial.cima = Ui<Image>(tutorialGO, "Cima", false);

			GameObject menuInGameGO = Filho(cena, "MenuInGame", Vector3.zero);
			GUIMenuInGame menuInGame = menuInGameGO.AddComponent<GUIMenuInGame>();
			// The in-game menu starts disabled, and the HUD reaches it through hud.guiMenuInGame.
			menuInGame.enabled = false;
			menuInGame.botaoPause = botaoPause;
			menuInGame.labelPause = labelPause;
			menuInGame.labelPlay = labelPlay;
			menuInGame.bgPausa = bgPausa;
			hud.guiMenuInGame = menuInGame;

			GameObject gmGO = Filho(cena, "GameManager", Vector3.zero);
			gmGO.AddComponent<AudioSource>().clip = somVazio;
			GameManager gm = gmGO.AddComponent<GameManager>();
			AudioSource musica = Filho(gmGO, "Musica", Vector3.zero).AddComponent<AudioSource>();
			musica.clip = somVazio;
			musica.loop = true;
			gm.musica = musica;
			gm.musicaInGame = AudioClip.Create("musicaInGame", 22050, 1, 44100, false);
			gm.cameraPartida = cameraPartida;
			gm.offSetNovaCamera = 6f;
			gm.cenarioMenu = cenarioMenu;
			gm.fanaticos = fanaticos;
			gm.poeiraFanaticos = poeira;
			gm.meshFanaticos = multidao;
			// Shallow copies. The GameManager gets its own arrays, so changes to them do not reach
			// the static arrays used by the next build of the scene, but the prefabs inside are
			// shared.
			gm.pedacosDeMapa = (GameObject[])pedacosDeMapa.Clone();
			gm.conexoesDeMapa = (GameObject[])conexoesDeMapa.Clone();
			gm.destruidor = destruidor.transform;
			gm.moeda = moeda;
			gm.esmeralda = esmeralda;
			gm.item = caixaSurpresa;
			gm.ima = ima;
			gm.jogador = jogador;
			gm.rBodyJogador = corpo;
			gm.animacoesQualario = animacao;
			gm.layersCheckMoeda = 1 << camadaObstaculo;
			// Matches the 100-unit piece length used by Pedaco.
			gm.blocosOffset = comprimentoPedaco;
			gm.tutorial = tutorial;
			gm.corBgDefault = new Color(0.75f, 0.85f, 0.95f, 1f);
			gm.corBgCaverna = new Color(0.15f, 0.1f, 0.1f, 1f);

			// The main menu comes before its screens and the store, so its Update sees Back while one of them is
			// still open (and leaves it to them) instead of after they closed in the same frame.
			GameObject menuGO = Filho(cena, "MenuPrincipal", Vector3.zero);
			GUIMenuPrincipal menu = menuGO.AddComponent<GUIMenuPrincipal>();
			menu.versaoDoJogo = "1.0";
			menu.numeroDaVersao = 1;
			menu.setaCima = new Texture2D(50, 40) { name = "setaCima" };
			menu.setaBaixo = new Texture2D(50, 40) { name = "setaBaixo" };
			menu.btOpcoes = new Texture2D(54, 54) { name = "btOpcoes" };
			// Menu camera: looks at the player's face; the customise screen moves it.
			GameObject cameraMenuGO = Filho(cena, "CameraMenu", new Vector3(-0.9f, 1.5f, -4.5f));
			cameraMenuGO.transform.rotation = Quaternion.Euler(5f, 12f, 0f);
			gm.cameraMenu = cameraMenuGO.AddComponent<Camera>();
			GUIMenuVisual menuVisual = cameraMenuGO.AddComponent<GUIMenuVisual>();
			// The customise screen starts disabled. It works on the menu camera it is attached to.
			menuVisual.enabled = false;
			// As with the map arrays, each build gets its own copies of the accessory lists, while
			// the prefabs are shared.
			menuVisual.coberturas = (VisualDoQualario[])coberturas.Clone();
			menuVisual.roupas = (VisualDoQualario[])roupas.Clone();
			menuVisual.oculos = (VisualDoQualario[])oculos.Clone();
			menuVisual.roupaExclusiva = roupaExclusiva;
			// The head transform, skinned mesh and Animation given here are the player's own, so
			// changes made in the menu show on the model used in the run.
			menuVisual.cabecaDoQualario = visual.cabeca;
			menuVisual.meshDoQualario = visual.mesh;
			menuVisual.animacoesQualario = animacao;
			menuVisual.btCoberturas = new Texture2D(54, 29) { name = "btCoberturas" };
			menuVisual.btRoupas = new Texture2D(52, 41) { name = "btRoupas" };
			menuVisual.btOculos = new Texture2D(60, 47) { name = "btOculos" };

			GameObject transportesGO = Filho(cena, "MenuTransportes", Vector3.zero);
			GUITransportes transportes = transportesGO.AddComponent<GUITransportes>();
			// This camera sits near the vehicle group, which is placed 10 below the play area (y
			// -10), and it starts disabled.
			GameObject cameraTransportes = Filho(transportesGO, "CameraTransportes", new Vector3(-10f, -8.5f, -4f));
			transportes.cameraTransportes = cameraTransportes.AddComponent<Camera>();
			transportes.cameraTransportes.enabled = false;
			// The vehicle group is made a scene root, not a child of MenuTransportes.
			transportes.grupoTransportes = Filho(cena, "GrupoTransportes", new Vector3(0f, -10f, 0f));

			GameObject lojaGO = Filho(cena, "Loja", Vector3.zero);
			GUILoja loja = lojaGO.AddComponent<GUILoja>();
			loja.enabled = false;

			// The GUILoja goes into MenuPrincipal's MenuLoja field. The main menu is added before
			// the store, which sets the Update order described above.
			menu.loja = loja;
		});
	}
}
