using System;
using System.Text.RegularExpressions;
using Xunit;

// Death and revive, the score screen, the pause menu and the tips in the track, played through Jogo's scenes.
public class FimDeJogoTestes
{
	/// <summary>A new player (seeded draws) on the splash, with emeralds given through PlayerInfo and the tips option.</summary>
	static JogoIsolado Novo(int esmeraldas = 0, bool dicas = false)
	{
		var jogo = new JogoIsolado();
		jogo.Chamar("UnityEngine.Random", "InitState", 1);
		jogo.Rodar("esperar 0.1");
		((dynamic)jogo.Chamar("PlayerInfo", "GetPlayerInfo")).AddEsmeraldas(esmeraldas);
		((dynamic)jogo.Chamar("Opcoes", "GetOpcoes")).SetDicas(dicas);
		jogo.Rodar("esperar 3", "clicar 360 700");
		return jogo;
	}

	static string Ate(JogoIsolado jogo, string texto, float max = 40f)
	{
		for (float t = 0; t < max; t += 0.5f)
		{
			string tela = jogo.Rodar("esperar 0.5", "tela");
			if (tela.Contains(texto))
				return tela;
		}
		throw new Xunit.Sdk.XunitException("não apareceu: " + texto);
	}

	/// <summary>Clicks inside the control whose label has this style.</summary>
	static void Clicar(JogoIsolado jogo, string tela, string estilo)
	{
		Match m = Regex.Match(tela, @"\[" + estilo + @"\] at \((-?\d+),(-?\d+)\)");
		Assert.True(m.Success, estilo);
		jogo.Rodar("clicar " + (int.Parse(m.Groups[1].Value) + 5) + " " + (int.Parse(m.Groups[2].Value) + 5));
	}

	static float Escala(JogoIsolado jogo) => (float)jogo.Chamar("UnityEngine.Time", "timeScale");
	static string Cena(JogoIsolado jogo) => (string)jogo.Chamar("UnityEngine.Hosting.Host", "CurrentScene");
	static bool Controlavel(JogoIsolado jogo) => ((dynamic)jogo.Chamar("PlayerInfo", "GetPlayerController")).Controlavel();

	[Fact]
	public void MorteReviveComEsmeraldaCustoDobraLojaDeGemasEFimDoTempo()
	{
		using var jogo = Novo(esmeraldas: 1);
		string tela = Ate(jogo, "x 1");
		Assert.Contains("Button \"Revive\"", tela);
		jogo.Rodar("clicar 362 637");
		Assert.Contains("uGUI Esmeraldas: 0", jogo.Rodar("esperar 0.1", "tela"));

		// Second death: the cost doubled and, without emeralds, the button buys them in the gem tab.
		tela = Ate(jogo, "x 2");
		Assert.DoesNotContain("\"Revive\"", tela);
		jogo.Rodar("clicar 362 640");
		tela = jogo.Rodar("esperar 0.2", "tela");
		Assert.Contains("[bgBoxEsmeraldas]", tela);
		Assert.Contains("US$ 0.99", tela);
		Assert.True(Escala(jogo) < 0.001f);

		// Closing the store restarts the bar; when it runs out the crowd comes and the score screen shows.
		jogo.Rodar("clicar 660 55");
		Assert.Contains("x 2", jogo.Rodar("esperar 1.5", "tela"));
		Ate(jogo, "Game over", 5f);
		Assert.True((bool)((dynamic)jogo.Chamar("PlayerStatus", "GetInstance")).EstaMorto());
		Assert.NotNull(jogo.Chamar("UnityEngine.GameObject", "Find", "Multidao"));
	}

	[Fact]
	public void TelaDePontosComRecordesTwitterJogarDeNovoEVoltarAoMenu()
	{
		using var jogo = Novo();
		string tela = Ate(jogo, "Game over");
		dynamic info = jogo.Chamar("PlayerInfo", "GetPlayerInfo");
		Assert.True(info.distancia > 100);
		Assert.Contains("\"" + info.distancia + " m\"", tela);
		Assert.Contains("\"" + info.pontos + "\" [textoGrandeCentro]", tela);
		// A first run beats every record it has: distance and score always, coins if any, emeralds (none) never.
		Assert.Equal(info.moedasColetadas > 0 ? 2 : 1, Regex.Matches(tela, @"\[trofeu\]").Count);
		Assert.Contains("New record!!!", tela);

		Clicar(jogo, tela, "btTwitter");
		string texto = ((dynamic)jogo.Chamar("Textos", "GetInstance")).GetTextoTwitter(info.distancia, info.latifas, info.pontos);
		string url = ((dynamic)jogo.Chamar("UnityEngine.Hosting.Host", "OpenedURLs"))[0];
		Assert.StartsWith("https://twitter.com/intent/tweet?text=" + jogo.Chamar("UnityEngine.WWW", "EscapeURL", texto) + "&hashtags=Qualario3DRun,", url);
		Assert.DoesNotContain(" ", url);

		// Retry: the loading scene, then the game starting the run without a tap.
		Clicar(jogo, tela, "btJogarDeNovo");
		Assert.Equal("Anuncios", Cena(jogo));
		jogo.Rodar("esperar 4");
		Assert.Equal("Jogo", Cena(jogo));
		Assert.True((bool)((dynamic)jogo.Chamar("GameManager", "GetGameManager")).IniciouJogo());

		tela = Ate(jogo, "Game over");
		Clicar(jogo, tela, "btMenu");
		Assert.Equal("Anuncios", Cena(jogo));
		Assert.Contains("Tap Qualario to play", Ate(jogo, "Tap Qualario", 4f));
		Assert.False((bool)((dynamic)jogo.Chamar("GameManager", "GetGameManager")).IniciouJogo());
	}

	[Fact]
	public void PausaPorBotaoEVoltarOpcoesEDesistirComConfirmacao()
	{
		using var jogo = Novo();
		jogo.Rodar("esperar 6", "ui botaoPause");
		Assert.True(Escala(jogo) < 0.001f);
		Assert.False(Controlavel(jogo));
		Assert.Contains("Game paused", jogo.Rodar("tela"));
		jogo.Rodar("clicar 286 690", "clicar 434 690");
		dynamic opcoes = jogo.Chamar("Opcoes", "GetOpcoes");
		Assert.False(opcoes.GetAudio());
		Assert.False(opcoes.GetVibrar());
		Assert.Contains("[btSomOff]", jogo.Rodar("tela"));
		jogo.Rodar("clicar 360 500");
		Assert.Equal(1f, Escala(jogo));
		Assert.True(Controlavel(jogo));

		jogo.Rodar("botao Back");
		Assert.True(Escala(jogo) < 0.001f);
		jogo.Rodar("clicar 360 596");
		Assert.Contains("Do you really want to give up this run?", jogo.Rodar("esperar 0.1", "tela"));
		jogo.Rodar("clicar 480 660");
		Assert.Contains("\"Resume\"", jogo.Rodar("esperar 0.1", "tela"));
		jogo.Rodar("clicar 360 596", "clicar 240 660", "esperar 0.5");
		Assert.Equal(1f, Escala(jogo));
		Assert.Contains("Tap Qualario to play", jogo.Rodar("tela"));
		Assert.False((bool)((dynamic)jogo.Chamar("GameManager", "GetGameManager")).IniciouJogo());
	}

	[Fact]
	public void PausaDoAplicativoSoPausaEBackRetoma()
	{
		using var jogo = Novo();
		jogo.Rodar("esperar 6", "segundoplano", "esperar 0.1");
		Assert.True(Escala(jogo) < 0.001f);
		// Already paused: going to the background again must not toggle it back.
		jogo.Rodar("segundoplano", "esperar 0.1");
		Assert.True(Escala(jogo) < 0.001f);
		Assert.Contains("Game paused", jogo.Rodar("tela"));
		jogo.Rodar("botao Back");
		Assert.Equal(1f, Escala(jogo));
		Assert.DoesNotContain("Game paused", jogo.Rodar("esperar 0.1", "tela"));
	}

	[Fact]
	public void DicaComPausaMostraTituloETextoEOkRetoma()
	{
		using var jogo = Novo(dicas: true);
		Ate(jogo, "Swipe left or right to dodge", 12f);
		Assert.Equal(1f, Escala(jogo));
		string tela = Ate(jogo, "\"OK\"", 10f);
		Assert.Contains("\"Jump\" [textoGrandeCentro]", tela);
		Assert.Contains("Swipe up to jump over the obstacles.", tela);
		Assert.True(Escala(jogo) < 0.001f);
		// The app going to the background and back leaves the tip holding the game, without the pause menu.
		tela = jogo.Rodar("segundoplano", "esperar 0.5", "tela");
		Assert.True(Escala(jogo) < 0.001f);
		Assert.Contains("\"OK\"", tela);
		Assert.DoesNotContain("Game paused", tela);
		jogo.Rodar("clicar 500 600", "esperar 0.1");
		Assert.Equal(1f, Escala(jogo));
		Assert.DoesNotContain("Jump", jogo.Rodar("tela"));
		Assert.Equal("DI001DI002", ((dynamic)jogo.Chamar("PlayerInfo", "GetPlayerInfo")).GetDicasRecebidas());
	}

	[Fact]
	public void DicaTemporizadaFechaSozinhaCadaDicaUmaVezENenhumaSemDicas()
	{
		// A player who already had the jump tip: only the timed one shows, and it goes by itself.
		using (var jogo = new JogoIsolado())
		{
			jogo.Chamar("UnityEngine.Random", "InitState", 1);
			jogo.Rodar("esperar 0.1");
			object info = jogo.Chamar("PlayerInfo", "GetPlayerInfo");
			var adicionar = info.GetType().GetMethod("AddDicaRecebida");
			adicionar.Invoke(info, new[] { Enum.Parse(adicionar.GetParameters()[0].ParameterType, "DI002") });
			jogo.Rodar("esperar 3", "clicar 360 700");
			Ate(jogo, "Swipe left or right to dodge", 12f);
			for (int i = 0; i < 8; i++)
				Assert.DoesNotContain("\"OK\"", jogo.Rodar("esperar 0.5", "tela"));
			Assert.DoesNotContain("Swipe", jogo.Rodar("tela"));
			Assert.Equal(1f, Escala(jogo));
		}
		using (var jogo = Novo(dicas: false))
		{
			for (int i = 0; i < 20; i++)
				Assert.DoesNotContain("Swipe", jogo.Rodar("esperar 0.5", "tela"));
			Assert.Equal("", ((dynamic)jogo.Chamar("PlayerInfo", "GetPlayerInfo")).GetDicasRecebidas() ?? "");
		}
	}
}
