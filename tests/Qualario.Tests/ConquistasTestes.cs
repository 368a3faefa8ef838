/*
 * Plays the isolated game through JogoIsolado.Rodar commands (waits, clicks, drags, named buttons
 * and tela dumps of the drawn controls) to check the achievements list and the score screen's
 * achievements page. It then drives SistemaConquistas directly through reflection and dynamic
 * calls. Jogador writes a saved player into the game's prefs folder before any Rodar call, and
 * Salvo reads that same record back after a run, so the save is both the input and the checked
 * result. Sistema attaches a fresh SistemaConquistas to a new GameObject, and Totais moves the
 * non-public lifetime totals on PlayerInfo across each threshold.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Xunit;

// The achievements screen, the score screen's achievements page and SistemaConquistas' rules.
public class ConquistasTestes
{
	// A saved player (tips already seen) with these achievements, coins and lifetime totals.
	static JogoIsolado Jogador(string ca, int m, int dt, int pt)
	{
		var jogo = new JogoIsolado();
		// The record is built by string concatenation, so ca must not contain quotes, and its
		// codes go in joined with no separator, as "CQ01CQ03".
		string pij = "{\"pi\":{\"lt\":0,\"et\":0,\"mt\":0,\"pt\":" + pt + ",\"dt\":" + dt + ",\"mm\":0,\"ml\":0,\"me\":0,\"md\":0,\"mp\":0,\"m\":" + m
			+ ",\"e\":0,\"ta\":\"\",\"ca\":\"" + ca + "\",\"v\":\"1.0\",\"nv\":1,\"dr\":\"DI001DI002\"},\"tp\":{\"c\":\"\"}}";
		// The prefs file keeps string prefs under strings, and the record is stored there as a
		// JSON string, which is why Salvo has to parse twice.
		File.WriteAllText(Path.Combine(jogo.PastaPrefs, "PlayerPrefs.json"),
			JsonSerializer.Serialize(new { strings = new Dictionary<string, string> { ["pij"] = pij } }));
		return jogo;
	}

	static JsonElement Salvo(JogoIsolado jogo)
	{
		using var prefs = JsonDocument.Parse(File.ReadAllText(Path.Combine(jogo.PastaPrefs, "PlayerPrefs.json")));
		// The second parse reads the pij string held inside the prefs file, and only its pi object
		// is returned.
		return JsonDocument.Parse(prefs.RootElement.GetProperty("strings").GetProperty("pij").GetString()).RootElement.GetProperty("pi");
	}

	// Text of the label drawn right after the one titled `rotulo` (its value).
	static int Valor(string tela, string rotulo) =>
		int.Parse(tela.Split('\n').SkipWhile(l => !l.StartsWith("Label \"" + rotulo + "\"")).Skip(1).First().Split('"')[1]);

	[Fact]
	public void TelaDeConquistasMostraLinhasRolaPorArrastoEVolta()
	{
		// Only CQ01 and CQ03 are reached, so the list shows reached, not-reached and hidden rows
		// side by side.
		using var jogo = Jogador("CQ01CQ03", 0, 0, 0);
		// The click at (530,1240) is the one that opens the list, as the later check from the menu
		// repeats it.
		string lista = jogo.Rodar("esperar 3", "clicar 360 1260", "esperar 1", "clicar 530 1240", "esperar 1", "tela");
		Assert.Contains("Label \"First steps\"", lista);                               // reached
		Assert.Contains("Label \"Into the cave\"", lista);                             // reached, hidden: in full
		Assert.Contains("Label \"<color='silver'>Desert runner</color>\"", lista);    // not reached
		Assert.DoesNotContain("Shiny!", lista);                                        // hidden, not reached:
		Assert.Contains("Label \"<color='silver'>Unknown</color>\"", lista);          // placeholders only
		Assert.Contains("<color='silver'>Secret achievement. Keep running to find it!</color>", lista);
		Assert.Contains("Label \"<color='silver'>?????</color>\"", lista);
		Assert.DoesNotContain("Living legend", lista);                                 // last row below the view

		// The drag scrolls far enough that the first row leaves the view and the last one enters
		// it.
		string rolada = jogo.Rodar("arrastar 360 700 20 10", "esperar 1", "tela");
		Assert.Contains("Living legend", rolada);
		Assert.DoesNotContain("First steps", rolada);

		// botao presses a button by its label rather than by coordinates.
		string menu = jogo.Rodar("botao Back", "esperar 1", "tela");
		Assert.DoesNotContain("Living legend", menu);
		Assert.Contains("Button \"Achievements\"", menu);
		Assert.Contains("First steps", jogo.Rodar("clicar 530 1240", "esperar 1", "tela"));
		// A click at (660,50) closes the list too, since First steps is gone afterwards.
		Assert.DoesNotContain("First steps", jogo.Rodar("clicar 660 50", "esperar 1", "tela"));
	}

	[Fact]
	public void PaginaDeConquistasDaPontuacaoMostraEPagaAsNovas()
	{
		// Any run reaches the totals CQ08 (10000 m) and CQ10 (250000 points) from here; 300 coins and an
		// emerald picked up (PlayerStatus' pickups) add CQ04, CQ05 and CQ06: five rows, more than the list shows.
		using var jogo = Jogador("", 100, 9999, 249999);
		// There is no tela command here, so this text only seeds the loop below, which refreshes
		// it once per second.
		string placar = jogo.Rodar("esperar 3", "clicar 360 800");
		dynamic status = jogo.Chamar("PlayerStatus", "GetInstance");
		for (int i = 0; i < 300; i++)
			status.AddMoeda();
		status.AddEsmeralda();
		for (int i = 0; i < 60 && !placar.Contains("Button \">>\""); i++)   // until it crashes and the score shows
			placar = jogo.Rodar("esperar 1", "tela");
		Assert.Contains("Button \">>\"", placar);
		// (362,1077) switches the score screen to its achievements page, and (122,1077) at the end
		// switches back to the page showing Distance.
		string pagina = jogo.Rodar("clicar 362 1077", "esperar 0.1", "tela");
		Assert.Contains("Label \"Pocket money\" [textoNormalEsquerda] at (209,362)", pagina);
		Assert.Contains("Label \"Marathon\"", pagina);
		Assert.Contains("Label \"Living legend\"", pagina);
		Assert.DoesNotContain("Distance", pagina);
		// The assertion only bounds the reward from below: the five new rows pay at least 700
		// together.
		int recompensa = Valor(pagina, "Reward:");
		Assert.True(recompensa >= 700);
		JsonElement salvo = Salvo(jogo);
		Assert.Contains("CQ08", salvo.GetProperty("ca").GetString());
		Assert.Contains("CQ10", salvo.GetProperty("ca").GetString());
		// 100 saved coins, plus the run's coins shown on the score, plus the reward must equal the
		// saved balance, so the reward is paid into the save exactly once.
		Assert.Equal(100 + Valor(placar, "Coins") + recompensa, salvo.GetProperty("m").GetInt32());

		// A drag on the list scrolls it to its end (600 of content in a 510 view): the rows go up by 90.
		string rolada = jogo.Rodar("arrastar 360 700 20 10", "esperar 0.1", "tela");
		Assert.Contains("ScrollView \"90\"", rolada);
		Assert.Contains("Label \"Pocket money\" [textoNormalEsquerda] at (209,272)", rolada);

		Assert.Contains("Distance", jogo.Rodar("clicar 122 1077", "esperar 0.1", "tela"));
	}

	// SistemaConquistas on a new object of the isolated game, and its PlayerInfo.
	static (dynamic sistema, dynamic info) Sistema(JogoIsolado jogo)
	{
		object info = jogo.Chamar("PlayerInfo", "GetPlayerInfo");
		Type tipo = info.GetType().Assembly.GetType("SistemaConquistas");
		// GameObject is found through the assembly that declares SistemaConquistas' base type, and
		// is built with the name "conquistas".
		object objeto = Activator.CreateInstance(tipo.BaseType.Assembly.GetType("UnityEngine.GameObject"), "conquistas");
		// AddComponent(Type) is invoked by reflection, and the new component is returned as
		// dynamic beside the PlayerInfo.
		return (objeto.GetType().GetMethod("AddComponent", new[] { typeof(Type) }).Invoke(objeto, new object[] { tipo }), info);
	}

	static void Totais(object info, int distancia, int moedas, int pontos)
	{
		// The three totals are non-public instance fields, so they are set by reflection; a field
		// that is not found makes GetField return null and this line throw.
		foreach (var (campo, valor) in new[] { ("distanciaTotal", distancia), ("moedasTotais", moedas), ("pontosTotais", pontos) })
			info.GetType().GetField(campo, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(info, valor);
	}

	/// <summary>
	/// A null result stays null; otherwise each element's codigo is joined with spaces, so the
	/// codes and their order compare as one string.
	/// </summary>
	static string Codigos(object novas) => novas == null ? null : string.Join(" ", ((Array)novas).Cast<dynamic>().Select(c => (string)c.codigo));

	/// <summary>
	/// Checks each threshold from one below it to exactly on it, and that a reached code is
	/// reported only once.
	/// </summary>
	[Fact]
	public void CadaTipoSeAlcancaNoSeuValorEUmaVezSo()
	{
		using var jogo = new JogoIsolado();
		var (sistema, info) = Sistema(jogo);
		info.distancia = 499; info.moedasColetadas = 49; info.esmeraldasColetadas = 0; info.pontos = 9999;
		Totais(info, 9999, 999, 249999);
		// Every value sits one below its threshold, so nothing is reached, and null rather than an
		// empty array is expected.
		Assert.Null(Codigos(sistema.ChecarSeConquistou()));

		info.distancia = 500; info.moedasColetadas = 50; info.esmeraldasColetadas = 1; info.pontos = 10000;
		Totais(info, 10000, 1000, 250000);
		// Raising each value by one reaches seven codes in one check, returned in code order;
		// CQ02, CQ03 and CQ05 stay out.
		Assert.Equal("CQ01 CQ04 CQ06 CQ07 CQ08 CQ09 CQ10", Codigos(sistema.ChecarSeConquistou()));
		// The reached codes are also appended to the player's conquistas string with no separator.
		Assert.Equal("CQ01CQ04CQ06CQ07CQ08CQ09CQ10", (string)info.conquistas);
		// With the same values a second check returns null, because codes already in conquistas
		// are not reported again.
		Assert.Null(Codigos(sistema.ChecarSeConquistou()));

		info.distancia = 7500;
		// Distance alone going to 7500 adds CQ02 and CQ03 in one check, so both thresholds are
		// above 500, where they were missing, and at most 7500.
		Assert.Equal("CQ02 CQ03", Codigos(sistema.ChecarSeConquistou()));
		// After that, CQ05 is the only code GetConquistas still marks as not reached.
		Assert.Equal("CQ05", ((Array)sistema.GetConquistas()).Cast<dynamic>().Single(c => !(bool)c.conquistada).codigo);
	}

	/// <summary>
	/// Codes synced from the platform count as reached without being returned, and reports go to
	/// the platform only while signed in.
	/// </summary>
	[Fact]
	public void PlataformaMarcaAsSuasEReceberSoAsNovasQuandoLogado()
	{
		using var jogo = new JogoIsolado();
		var (sistema, info) = Sistema(jogo);
		// Platform ids of the form qualario_cq02 mark the matching upper-case codes as reached in
		// conquistas.
		jogo.Chamar("SistemaConquistas", "SincronizarConquistas", "qualario_cq02,qualario_cq05");
		Assert.Equal("CQ02CQ05", (string)info.conquistas);

		info.distancia = 3000; info.moedasColetadas = 300;
		Assert.Equal("CQ01 CQ04", Codigos(sistema.ChecarSeConquistou()));   // signed out: not reported
		jogo.Chamar("PlataformasSociais", "SignIn");
		info.pontos = 10000;
		// After SignIn, only the newly reached CQ07 is returned.
		Assert.Equal("CQ07", Codigos(sistema.ChecarSeConquistou()));
		jogo.Chamar("PlataformasSociais", "MostrarAchievements");
		var log = ((IEnumerable<string>)jogo.Chamar("UnityEngine.Hosting.Host", "Log")).Where(l => l.StartsWith("Social: conquista"));
		// The filter keeps only the platform's achievement lines, and the expected pair shows CQ07
		// alone was reported; CQ01 and CQ04, reached while signed out, never appear there.
		Assert.Equal(new[] { "Social: conquistas (1)", "Social: conquista qualario_cq07" }, log);
	}
}
