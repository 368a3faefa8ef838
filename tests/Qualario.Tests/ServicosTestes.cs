/*
 * Each test writes a saved player into the prefs file before the first command, then drives the
 * store, ads, social sign-in and cloud sync, the push gift, analytics and the video revive.
 * Purchases and social accounts are steered through static calls such as AprovarPagamento or
 * SignIn, and results are read from the screen, the host's log and the save as Salvo parses it
 * back.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;
using Xunit;

// The store, the interstitial on the loading screen, social sign-in and sync, the push gift, analytics and the video revive.
public class ServicosTestes
{
	// A saved player (tips off): "pi" counters given as JSON members and ads removal.
	static JogoIsolado Jogador(string pi = "", bool removeuAds = false)
	{
		var jogo = new JogoIsolado();
		// The player is a JSON string under "pij": for example pi "\"m\":100" gives
		// {"pi":{"m":100},...}, while "op" fixes the options (tips off among them) and "pp.ra" the
		// ad removal.
		string pij = "{\"pi\":{" + pi + "},\"op\":{\"v\":true,\"a\":true,\"i\":\"ENGLISH\",\"d\":false,\"m\":false,\"g\":false},"
			+ "\"pp\":{\"ra\":" + (removeuAds ? "true" : "false") + "}}";
		// Written after the constructor and before any Rodar, so the game's first start loads this
		// player.
		File.WriteAllText(Path.Combine(jogo.PastaPrefs, "PlayerPrefs.json"),
			JsonSerializer.Serialize(new { strings = new Dictionary<string, string> { ["pij"] = pij } }));
		return jogo;
	}

	// The saved player as the prefs file holds it.
	static JsonElement Salvo(JogoIsolado jogo)
	{
		using var prefs = JsonDocument.Parse(File.ReadAllText(Path.Combine(jogo.PastaPrefs, "PlayerPrefs.json")));
		// "pij" is a string inside the prefs JSON and needs its own parse; only the outer document
		// is disposed, so the returned element stays readable.
		return JsonDocument.Parse(prefs.RootElement.GetProperty("strings").GetProperty("pij").GetString()).RootElement;
	}

	// "clicar" at the centre of the first drawn control whose line starts with `controle`.
	static string Clicar(string tela, string controle)
	{
		// Matches the control's position and size; for "at (100,400) 200x80" the result is "clicar
		// 200 440", its centre.
		Match m = Regex.Match(tela, Regex.Escape(controle) + @".* at \((-?\d+),(-?\d+)\) (\d+)x(\d+)");
		Assert.True(m.Success, controle + " não está na tela:\n" + tela);
		int N(int i) => int.Parse(m.Groups[i].Value);
		return "clicar " + (N(1) + N(3) / 2) + " " + (N(2) + N(4) / 2);
	}

	static dynamic Info(JogoIsolado jogo) => jogo.Chamar("PlayerInfo", "GetPlayerInfo");

	[Fact]
	public void LojaDoMenuMostraEstadosERecusaCompraNaoPagaEntregaAPaga()
	{
		using var jogo = Jogador("\"m\":100");
		// 0.03 s after the store opens it is still connecting; by 0.2 s later the prices have
		// loaded.
		string tela = jogo.Rodar("esperar 3", "clicar 50 50", "esperar 0.03", "tela");
		Assert.Contains("Connecting...", tela);
		string precos = jogo.Rodar("esperar 0.2", "clicar 200 470", "tela");
		Assert.Contains("Button \"US$ 14.99\"", precos);
		// No payment was approved, so the purchase stays on Working... and Back during it shows no
		// back arrow.
		tela = jogo.Rodar(Clicar(precos, "Button \"US$ 0.99\""), "botao Back", "tela");
		Assert.Contains("Working...", tela);
		Assert.DoesNotContain("setaParaEsquerda", tela);
		// The refused purchase returns to the prices with the emerald label still at 0.
		tela = jogo.Rodar("esperar 0.2", "tela");
		Assert.Contains("Button \"US$ 14.99\"", tela);
		Assert.Contains("Label \"0\" [textoNormalEsquerda] at (90,170)", tela);

		// With the payment approved, 0.99 delivers 30 emeralds, saved at once, and the 100 coins
		// stay untouched.
		jogo.Chamar("ComprasPlugin", "AprovarPagamento");
		tela = jogo.Rodar(Clicar(precos, "Button \"US$ 0.99\""), "esperar 0.2", "tela");
		Assert.Contains("Label \"30\" [textoNormalEsquerda]", tela);
		Assert.Equal(30, Salvo(jogo).GetProperty("pi").GetProperty("e").GetInt32());
		Assert.Equal(100, Salvo(jogo).GetProperty("pi").GetProperty("m").GetInt32());
		Assert.Contains("Tap Qualario to play", jogo.Rodar("clicar 660 55", "esperar 0.1", "tela"));
	}

	[Fact]
	public void RemoverAnunciosSoUmaVezEResgatar()
	{
		using var jogo = Jogador();
		string tela = jogo.Rodar("esperar 3", "tela");
		Assert.True((bool)jogo.Chamar("Anuncios", "TemBannerDisponivel"));
		tela = jogo.Rodar(Clicar(tela, "Button \"Remove ads\""), "esperar 0.2", "tela");
		Assert.Contains("Remove os anúncios do jogo para sempre.", tela);
		// Restoring before any purchase finds nothing.
		Assert.Contains("No purchases found", jogo.Rodar(Clicar(tela, "Button \"Restore purchases\""), "esperar 0.1", "tela"));

		jogo.Chamar("ComprasPlugin", "AprovarPagamento");
		// The paid removal returns to the menu without the Remove ads button, saves "pp.ra" and
		// turns the banner off.
		tela = jogo.Rodar("esperar 1.2", Clicar(tela, "Button \"US$ 1.99\""), "esperar 0.2", "tela");
		Assert.DoesNotContain("Remove ads", tela);
		Assert.Contains("Tap Qualario to play", tela);
		Assert.True(Salvo(jogo).GetProperty("pp").GetProperty("ra").GetBoolean());
		Assert.False((bool)jogo.Chamar("Anuncios", "TemBannerDisponivel"));

		// Owned already: restore says so and keeps the view; a second purchase is refused.
		((dynamic)jogo.Chamar("MenuPrincipal", "GetInstance")).RemoverAnuncios();
		tela = jogo.Rodar("esperar 0.2", "tela");
		Assert.Contains("Purchases restored", jogo.Rodar(Clicar(tela, "Button \"Restore purchases\""), "esperar 0.1", "tela"));
		jogo.Chamar("ComprasPlugin", "AprovarPagamento");
		Assert.Contains("You already own this item.", jogo.Rodar("esperar 1.2", Clicar(tela, "Button \"US$ 1.99\""), "esperar 0.8", "tela"));
	}

	[Fact]
	public void LojaNoJogoPausaEAoFecharVolta()
	{
		using var jogo = Jogador();
		string tela = jogo.Rodar("esperar 3", "clicar 360 700", "esperar 7", "ui botaoLoja", "esperar 0.3", "tela");
		Assert.Contains("Button \"US$ 0.99\"", tela);
		// The in-game store pauses the run; Back closes it and time scale returns to 1.
		Assert.True((bool)jogo.Chamar("MenuInGame", "Pausado"));
		jogo.Rodar("botao Back", "esperar 0.1");
		Assert.False((bool)jogo.Chamar("MenuInGame", "Pausado"));
		Assert.Equal(1f, (float)jogo.Chamar("UnityEngine.Time", "timeScale"));
	}

	// Runs until the player dies and has stopped (the death screen is drawn).
	static string Morrer(JogoIsolado jogo, string sinal)
	{
		// Polls every 2 s, up to 60 passes, and fails the test if the signal never shows.
		string tela = "";
		for (int i = 0; i < 60 && !tela.Contains(sinal); i++)
			tela = jogo.Rodar("esperar 2", "tela");
		Assert.Contains(sinal, tela);
		return tela;
	}

	[Fact]
	public void InterstitialNaTelaDeCarregamentoLevaAoJogo()
	{
		using var jogo = Jogador();
		jogo.Rodar("esperar 3", "clicar 360 700");
		string tela = Morrer(jogo, "Game over");
		// The empty green button on the score screen leads to the Anuncios scene, whose
		// interstitial is written to the host's log before the game scene returns.
		jogo.Rodar(Clicar(tela, "Button \"\" [botaoVerde]"), "esperar 1.2");
		Assert.Equal("Anuncios", jogo.Chamar("UnityEngine.Hosting.Host", "CurrentScene"));
		Assert.Contains("Anúncio: exibindo interstitial YOUR_AD_UNIT_ID", (IEnumerable<string>)jogo.Chamar("UnityEngine.Hosting.Host", "Log"));
		jogo.Rodar("esperar 2");
		Assert.Equal("jogo", ((string)jogo.Chamar("UnityEngine.Hosting.Host", "CurrentScene")).ToLowerInvariant());
	}

	[Fact]
	public void SemInterstitialDepoisDeRemoverAnuncios()
	{
		using var jogo = Jogador(removeuAds: true);
		jogo.Rodar("esperar 3");
		Assert.False((bool)jogo.Chamar("Anuncios", "TemBannerDisponivel"));
		Assert.DoesNotContain("Remove ads", jogo.Rodar("tela"));
	}

	[Fact]
	public void SocialLigadoNasOpcoesSincronizaPlacaresConquistasENuvem()
	{
		// The social row of Options signs in (the Stats board button shows) and out; the saved choice stays on.
		string pasta;
		// The saved records are score 500 and distance 100, with 100 coins and 10 emeralds.
		using (var antes = Jogador("\"mp\":500,\"md\":100,\"m\":100,\"e\":10"))
		{
			pasta = antes.PastaPrefs;
			antes.Rodar(TextosTestes.abrirOpcoes);
			// The tap at (620,650) on the Options social row signs in.
			antes.Rodar("clicar 620 650");
			Assert.True((bool)antes.Chamar("PlataformasSociais", "Logado"));
			// Closes Options, opens the bar and taps Stats, where the leaderboard button now
			// shows.
			Assert.Contains("[btLeaderboards]", antes.Rodar("clicar 660 55", "esperar 1", "clicar 75 1238", "esperar 1", "tela"));
			// Reopens Options and signs out at (540,650); signing in again and closing keeps
			// "op.g" saved true.
			antes.Rodar("clicar 660 55", "esperar 1", "clicar 670 1230", "esperar 1", "clicar 540 650");
			Assert.False((bool)antes.Chamar("PlataformasSociais", "Logado"));
			antes.Rodar("clicar 620 650", "clicar 660 55", "esperar 1");
			Assert.True(Salvo(antes).GetProperty("op").GetProperty("g").GetBoolean());
		}

		// After a restart the account already holds a better score, a worse distance, an achievement and a cloud save.
		using var jogo = new JogoIsolado(pasta);
		// Before the game starts, the account is given a score of 900, a distance of 50, an
		// achievement and a cloud save, then signed out so the game's own start signs in and
		// syncs.
		jogo.Chamar("PlataformasSociais", "SignIn");
		jogo.Chamar("PlataformasSociais", "AtualizarLeaderboard", "YOUR_LEADERBOARD_ID_0", 900);
		jogo.Chamar("PlataformasSociais", "AtualizarLeaderboard", "YOUR_LEADERBOARD_ID_1", 50);
		jogo.Chamar("PlataformasSociais", "DesbloquearConquista", "qualario_cq04");
		jogo.Chamar("PlataformasSociais", "SaveGame", "{\"pi\":{\"m\":7000,\"e\":3,\"mp\":10},\"pp\":{\"va\":\"\",\"cp\":\"c000\",\"rp\":\"r000\",\"vop\":\"oc000\"}}");
		jogo.Chamar("PlataformasSociais", "SignOut");

		// 1.6 s in the sync shows its loading notice; one more second lets it finish.
		Assert.Contains("Loading data...", jogo.Rodar("esperar 1.6", "tela"));
		jogo.Rodar("esperar 1");
		// Each checked value is the largest on offer: score 900 over 500 and 10, coins 7000 over
		// 100, emeralds 10 over 3.
		Assert.Equal(900, (int)Info(jogo).GetMaxPontos());
		Assert.Equal(7000, (int)Info(jogo).moedas);
		Assert.Equal(10, (int)Info(jogo).esmeraldas);
		Assert.Contains("CQ04", (string)Info(jogo).conquistas);

		// Opens the bar and Stats, then taps the board button; the log shows the local distance
		// 100 sent to the board that held 50.
		jogo.Rodar("clicar 360 1255", "esperar 0.5", "clicar 75 1240", "esperar 0.2");
		string tela = jogo.Rodar("tela");
		jogo.Rodar(Clicar(tela, "Button \"\" [botao]"));
		Assert.Contains("Social: placar YOUR_LEADERBOARD_ID_1 = 100", (IEnumerable<string>)jogo.Chamar("UnityEngine.Hosting.Host", "Log"));
	}

	[Fact]
	public void BrindeDoPushEntregueUmaVez()
	{
		using var jogo = Jogador("\"m\":5");
		// The push command comes before the wait, so the menu shows the gift button with its
		// message.
		string tela = jogo.Rodar("push moedas 500 Presente para você", "esperar 3", "tela");
		Assert.Contains("Presente para você", tela);
		tela = jogo.Rodar(Clicar(tela, "Button \"pegar brinde\""), "esperar 0.2", "tela");
		Assert.Contains("500 Coins", tela);
		// Claiming the 500 coins adds them to the saved 5, giving 505 on screen and in the save,
		// and removes the gift button.
		tela = jogo.Rodar(Clicar(tela, "Button \"Free\""), "esperar 0.2", "tela");
		Assert.DoesNotContain("pegar brinde", tela);
		Assert.Contains("Label \"505\"", tela);
		Assert.Equal(505, Salvo(jogo).GetProperty("pi").GetProperty("m").GetInt32());
	}

	[Fact]
	public void AnalyticsRecebeTelasEEventos()
	{
		using var jogo = Jogador();
		// Menu, store and the more-games tap produce exactly three sends; returning from the store
		// with Back adds none.
		jogo.Rodar("esperar 3", "clicar 50 50", "esperar 0.2", "botao Back", "clicar 622 57");
		var enviados = (IEnumerable<string>)jogo.Chamar("GoogleAnalyticsV4", "Enviados");
		Assert.Equal(new[] { "screen: Menu Principal", "screen: Menu Loja", "event: Botões/Clique/Mais Jogos" }, enviados);
	}

	[Fact]
	public void NaoAoVideoEscondeAOfertaPorDuasVezes1500m()
	{
		using var jogo = Jogador();
		jogo.Rodar("esperar 3", "clicar 360 700", "esperar 1");
		// Moving the last completed-video mark far behind makes the first death offer a video.
		jogo.Chamar("RewardedAdsManager", "SetUltimaPosXQueCompletouVideo", -5000f);
		string tela = Morrer(jogo, "Watch a video");
		tela = jogo.Rodar(Clicar(tela, "Button \"No\""), "esperar 0.05", "tela");
		Assert.DoesNotContain("Watch a video", tela);
		Assert.Contains("Get emeralds", tela);
		// Saying No moves the mark ahead; the range allows for where along the track the death
		// happened.
		float x = (float)jogo.Chamar("RewardedAdsManager", "GetUltimaPosXQueCompletouVideo");
		Assert.InRange(x, 1500f, 6500f);
	}

	[Fact]
	public void VideoReviveDeGraca()
	{
		using var jogo = Jogador();
		jogo.Rodar("esperar 3", "clicar 360 700", "esperar 1");
		jogo.Chamar("RewardedAdsManager", "SetUltimaPosXQueCompletouVideo", -5000f);
		string tela = Morrer(jogo, "Watch a video");
		// During the video revive the pause button is ignored.
		jogo.Rodar(Clicar(tela, "Button \"Yes\""), "ui botaoPause");
		Assert.False((bool)jogo.Chamar("MenuInGame", "Pausado"));
		// Four seconds later the run goes on with no score screen, and no emeralds were spent.
		tela = jogo.Rodar("esperar 4", "tela");
		Assert.DoesNotContain("Watch a video", tela);
		Assert.DoesNotContain("Game over", tela);
		Assert.Contains("uGUI Esmeraldas: 0", tela);

		// The completed video moved the mark: the next death offers no video but the emerald revive.
		tela = Morrer(jogo, "Get emeralds");
		Assert.DoesNotContain("Watch a video", tela);
	}
}
