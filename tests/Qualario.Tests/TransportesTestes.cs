/*
 * Tests the vehicles (Montaria) menu and riding each vehicle, all through a JogoIsolado driven by
 * scripted clicks, buttons and waits. DarMoedas funds the player through the game's push gift, and
 * Correr turns tips off and taps to start a run. Achar, Comp and Controlador reach live objects
 * through dynamic calls. One test checks menu order, prices and camera per vehicle, and another
 * checks that buying needs enough coins and that the vehicle stays mounted after a restart on the
 * same prefs folder. A theory rides each vehicle through a lane change, a jump and a crash that
 * leaves the player on foot.
 */
using System;
using System.IO;
using Xunit;

// Riding the five vehicles and the vehicles menu, with the rules they rest on.
public class TransportesTestes
{
	// Menu bar → Montaria; buttons of GUITransportes (screen points).
	static readonly string[] abrirMontarias = { "clicar 360 1240", "esperar 1", "clicar 360 1238", "esperar 1" };
	/// <summary>
	/// Screen points of the vehicle screen's arrows, its buy-or-mount button, its get-coins button
	/// and the close button.
	/// </summary>
	const string anterior = "clicar 94 1007", proximo = "clicar 615 1007", comprarOuMontar = "clicar 348 1200",
		adquirirMoedas = "clicar 573 1200", voltar = "clicar 660 55";

	/// <summary>Coins through the game's own push gift: menu gift box → store's free gift.</summary>
	static void DarMoedas(JogoIsolado jogo, int qtd) =>
		jogo.Rodar("esperar 4", "push moedas " + qtd + " Presente", "esperar 0.5", "clicar 360 690", "esperar 0.5", "clicar 371 912", "esperar 0.5");

	/// <summary>
	/// Tips are turned off first so no tip screen waits for input; the two taps half a second apart
	/// start the run.
	/// </summary>
	static void Correr(JogoIsolado jogo)
	{
		((dynamic)jogo.Chamar("Opcoes", "GetOpcoes")).SetDicas(false);
		jogo.Rodar("clicar 360 700", "esperar 0.5", "clicar 360 700");
	}

	/// <summary>
	/// Unity's GameObject.Find by name; it gives null when no active object has that name.
	/// </summary>
	static dynamic Achar(JogoIsolado jogo, string nome) => jogo.Chamar("UnityEngine.GameObject", "Find", nome);
	/// <summary>
	/// Resolves "UnityEngine." plus the name in the assembly that defines the object's transform,
	/// so the type matches the one the game side uses.
	/// </summary>
	static dynamic Comp(dynamic o, string tipo) => o.GetComponent(((object)o.transform).GetType().Assembly.GetType("UnityEngine." + tipo));
	/// <summary>
	/// Null when the player has no controller, otherwise the controller's class name, e.g.
	/// "CameloController".
	/// </summary>
	static string Controlador(dynamic ps) => ps.GetPlayerController()?.GetType().Name;
	static string Prefs(JogoIsolado jogo) => File.ReadAllText(Path.Combine(jogo.PastaPrefs, "PlayerPrefs.json"));

	[Fact]
	public void MenuMostraAsMontariasEmOrdemDePrecoComACameraEmCadaUma()
	{
		using var jogo = new JogoIsolado();
		jogo.Rodar("esperar 4");
		string tela = jogo.Rodar(abrirMontarias[0], abrirMontarias[1], abrirMontarias[2], abrirMontarias[3], "tela");
		string[] nomes = { "Camel", "Flying Carpet", "Cloud", "Tuned Kibe", "Hoverboard" };
		int[] evasoes = { 15, 30, 50, 65, 70 }, precos = { 5000, 15000, 30000, 60000, 100000 };
		for (int i = 0; i < nomes.Length; i++)
		{
			if (i > 0)
				tela = jogo.Rodar(i % 2 == 0 ? proximo : "botao Horizontal 1", "esperar 0.2", "tela");
			Assert.Contains("Label \"" + nomes[i], tela);
			Assert.Contains("\"Evasion: +" + evasoes[i] + "%\"", tela);
			Assert.Contains("Label \"" + precos[i] + "\" [botaoDeMoedaInativo]", tela);
			// Each vehicle has its own camera spot 20 apart: i 0 gives x -10, and i 4 gives 70.
			Assert.Equal(-10f + 20f * i, (float)Achar(jogo, "CameraTransportes").transform.position.x);
		}
		// On the last vehicle the next arrow is drawn as an inactive label.
		Assert.Contains("Label \">>\" [botaoInativo]", tela);
		// One axis step back and one arrow click back go from Hoverboard (index 4) to Cloud (index
		// 2).
		Assert.Contains("Label \"Cloud", jogo.Rodar("botao Horizontal -1", anterior, "esperar 0.2", "tela"));
		Assert.DoesNotContain("Evasion", jogo.Rodar("botao Back", "esperar 1", "tela"));
		Assert.Contains("Label \"Camel", jogo.Rodar(abrirMontarias[0], abrirMontarias[1], abrirMontarias[2], abrirMontarias[3], anterior, anterior, "tela"));
		Assert.DoesNotContain("Evasion", jogo.Rodar(voltar, "esperar 0.2", "tela"));

		// XML/transportes by code: the mount's data, or null for an unknown code.
		dynamic kibe = jogo.Chamar("Transporte", "GetTransportePorCodigo", "T04");
		// A mount's data holds its controller class name, its price, its prefab path and its
		// evasion as text ("65" matches "+65%").
		Assert.Equal("KibeTunadoController", kibe.GetNomeClasseControlador());
		Assert.Equal(60000, kibe.preco);
		Assert.Equal("Transportes/KibeTunado", kibe.prefab);
		Assert.Equal("65", kibe.mEvasaoString);
		Assert.Null(jogo.Chamar("Transporte", "GetTransportePorCodigo", "T05"));
	}

	[Fact]
	public void CompraSoComMoedasSuficientesEAMontadaFicaDepoisDeReiniciar()
	{
		string pasta;
		using (var jogo = new JogoIsolado())
		{
			pasta = jogo.PastaPrefs;
			DarMoedas(jogo, 5000);
			jogo.Rodar(abrirMontarias);
			// 15000 > 5000: the price is only a label, clicking it buys nothing; "Get coins" opens the store.
			string tela = jogo.Rodar(proximo, "esperar 0.2", comprarOuMontar, "esperar 0.2", "tela");
			Assert.Contains("Label \"15000\" [botaoDeMoedaInativo]", tela);
			Assert.Contains("Label \"5000\" [textoNormalEsquerda]", tela);
			Assert.DoesNotContain("Evasion", jogo.Rodar(adquirirMoedas, "esperar 0.5", "tela"));
			// The analytics stub lists sent hits; opening the store sends its screen name.
			Assert.Contains("screen: Menu Loja", (System.Collections.Generic.IEnumerable<string>)jogo.Chamar("GoogleAnalyticsV4", "Enviados"));
			// 5000 >= 5000: bought, the coins leave, it is owned and saved.
			tela = jogo.Rodar("botao Back", "esperar 0.5", anterior, "esperar 0.2", "tela");
			Assert.Contains("Button \"5000\" [botaoDeMoeda]", tela);
			tela = jogo.Rodar(comprarOuMontar, "esperar 0.2", "tela");
			Assert.Contains("Button \"Mount\"", tela);
			// 5000 minus 5000 leaves the counter at 0, and the owned list saved under "ta" now
			// holds T01.
			Assert.Contains("Label \"0\" [textoNormalEsquerda] at (90,108)", tela);
			Assert.Contains("\\u0022ta\\u0022:\\u0022T01", Prefs(jogo));
			Assert.Contains("Button \"Dismount\"", jogo.Rodar(comprarOuMontar, "esperar 0.2", "tela"));
			// Close the menu, hide the bar, and Back quits on Android.
			jogo.Rodar(voltar, "esperar 0.5", "botao Back", "esperar 1", "botao Back", "esperar 0.2");
			Assert.True((bool)jogo.Chamar("UnityEngine.Hosting.Host", "QuitRequested"));
		}
		// A second instance on the same prefs folder checks that the mounted Camel was saved.
		using (var jogo = new JogoIsolado(pasta))
		{
			jogo.Rodar("esperar 4");
			Assert.Equal("CameloController", ((dynamic)jogo.Chamar("PlayerInfo", "GetPlayerInfo")).GetTransportePadrao().controlador);
			Assert.Contains("Button \"Dismount\"", jogo.Rodar(abrirMontarias[0], abrirMontarias[1], abrirMontarias[2], abrirMontarias[3], "tela"));
			Assert.Contains("Button \"Mount\"", jogo.Rodar(comprarOuMontar, "esperar 0.2", "tela"));
			jogo.Rodar(voltar, "esperar 0.5");
			Correr(jogo);
			jogo.Rodar("esperar 5");
			// After dismounting, the run starts on foot with the plain controller.
			Assert.Equal("QualarioController", Controlador(jogo.Chamar("PlayerStatus", "GetInstance")));
		}
	}

	[Theory]
	[InlineData(0, "Camelo", "no_camelo", 1.15f, "AE008_camelo_mudando_faixa")]
	[InlineData(1, "TapeteVoador", "no_tapete", 1.3f, "AE012_tapete_mudando_faixa")]
	[InlineData(2, "Nuvem", "na_nuvem", 1.5f, "AE010_nuvem_mudando_faixa")]
	[InlineData(3, "KibeTunado", "no_kibe_tunado", 1.65f, "AE004_quibe_mudando_faixa")]
	[InlineData(4, "SkateVoador", "no_tapete", 1.7f, "AE006_hoverboard_mudando_faixa")]
	public void CadaMontariaDesviaPulaEBateVoltandoAPe(int indice, string prefab, string animacao, float evasao, string somDaFaixa)
	{
		using var jogo = new JogoIsolado();
		// 250000 covers any single vehicle, the dearest being 100000.
		DarMoedas(jogo, 250000);
		jogo.Rodar(abrirMontarias);
		for (int i = 0; i < indice; i++)
			jogo.Rodar(proximo);
		// The first press buys the vehicle and the second mounts it.
		jogo.Rodar(comprarOuMontar, "esperar 0.2", comprarOuMontar, "esperar 0.2", voltar, "esperar 0.5");
		Correr(jogo);
		dynamic ps = jogo.Chamar("PlayerStatus", "GetInstance");
		// Waits at most 600 steps of 0.01 s until the mounted controller accepts input.
		for (int f = 0; f < 600 && !(ps.GetPlayerController()?.Controlavel() ?? false); f++)
			jogo.Rodar("esperar 0.01");
		Assert.Equal(prefab + "Controller", Controlador(ps));
		Assert.True(Comp(Achar(jogo, "qualario"), "Animation").IsPlaying(animacao));
		Assert.NotNull(Achar(jogo, prefab + "(Clone)"));

		// Lane change: each frame adds 2 × evasion × deltaTime to the move's progress, up to the lane at z 1.5.
		jogo.Rodar("tecla LeftArrow");
		// One frame at 1/60 s: the Camel's 1.15 gives 2 × 1.15 / 60 ≈ 0.0383.
		Assert.Equal(2 * evasao / 60, (float)jogo.Chamar("PlayerController", "interpolacaoFaixa"), 4);
		jogo.Rodar("esperar 0.5");
		Assert.Equal(1.5f, (float)ps.transform.position.z);
		Assert.Contains(somDaFaixa, (System.Collections.Generic.IEnumerable<string>)jogo.Chamar("UnityEngine.AudioSource", "tocadosNoPonto"));

		// Jump from near the ground (the floating ones bob; each checks the ground by its own ray).
		for (int f = 0; f < 120 && (float)ps.transform.position.y > 1.9f && Math.Abs((float)Comp(ps, "Rigidbody").velocity.y) > 0.01f; f++)
			jogo.Rodar("esperar 0.01");
		float vy0 = Comp(ps, "Rigidbody").velocity.y;
		jogo.Rodar("tecla UpArrow", "esperar 0.02");
		float vy = Comp(ps, "Rigidbody").velocity.y;
		// The jump must add more than 4.5 to the vertical speed within 0.02 s.
		Assert.True(vy > vy0 + 4.5f, "pulo " + vy0 + " → " + vy);
		jogo.Rodar("esperar 1.5");

		// Steer into the nearest obstacle ahead: the crash ends the ride, the player goes on foot.
		float px = ps.transform.position.x, alvo = float.MaxValue, zAlvo = 0;
		// Picks the obstacle with the smallest x that is more than 10 ahead of the player, and
		// keeps its lane z.
		foreach (dynamic o in (Array)jogo.Chamar("UnityEngine.GameObject", "FindGameObjectsWithTag", "Obstaculo"))
			if ((float)o.transform.position.x > px + 10 && (float)o.transform.position.x < alvo) { alvo = o.transform.position.x; zAlvo = o.transform.position.z; }
		// Each right press moves one lane of 1.5: for a z of -1.5 it presses at 1.5 and at 0, then
		// stops.
		for (float z = 1.5f; z > zAlvo; z -= 1.5f)
			jogo.Rodar("tecla RightArrow", "esperar 0.6");
		// Waits up to 300 steps of 0.1 s for the crash to swap in the on-foot controller.
		for (int f = 0; f < 300 && Controlador(ps) != "QualarioController"; f++)
			jogo.Rodar("esperar 0.1");
		Assert.Equal("QualarioController", Controlador(ps));
		jogo.Rodar("esperar 0.1");
		// A crash while riding only dismounts, so the player is neither dying nor dead.
		Assert.False(ps.Morrendo() || ps.EstaMorto());
		Assert.Null(Achar(jogo, prefab + "(Clone)"));
		// Each vehicle's Morrer: the rider leaves the camel's joint, the kibe's explosion and the cloud's glow stay behind.
		Assert.Equal("Jogador", (string)Achar(jogo, "qualario").transform.parent.name);
		if (prefab == "KibeTunado")
			Assert.Equal(1, Comp(Achar(jogo, "Explosao"), "ParticleEmitter").particleCount);
		if (prefab == "Nuvem")
			Assert.Null(Achar(jogo, "Brilho").transform.parent);
	}
}
