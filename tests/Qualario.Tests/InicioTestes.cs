/*
 * Each test plays the start of the game in a fresh JogoIsolado: "esperar" advances game time,
 * "clicar" and "botao" act on the screen, and "tela" prints the drawn controls with their
 * positions. Assertions read that printout and the host's static state (current scene, opened
 * URLs, quit request), so nothing depends on the order the tests run in.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The start (Jogo/): splash → "Jogo" → main menu, the menu bar, exit and the store links, played through Jogo's scenes.
public class InicioTestes
{
	/// <summary>
	/// Copies the host's opened URLs into a list so Assert.Equal compares them element by element
	/// and Last can pick the newest.
	/// </summary>
	static List<string> Urls(JogoIsolado jogo) =>
		((IEnumerable<string>)jogo.Chamar("UnityEngine.Hosting.Host", "OpenedURLs")).ToList();

	/// <summary>
	/// True once the game has asked the host to quit; the test process itself keeps running.
	/// </summary>
	static bool Saiu(JogoIsolado jogo) => (bool)jogo.Chamar("UnityEngine.Hosting.Host", "QuitRequested");

	[Fact]
	public void SplashLevaAoMenuComLogoDicaHudEFade()
	{
		using var jogo = new JogoIsolado();
		// With no commands the game starts but time does not move, so the next check still finds
		// the Splash scene.
		jogo.Rodar();
		Assert.Equal("Splash", jogo.Chamar("UnityEngine.Hosting.Host", "CurrentScene"));
		string inicio = jogo.Rodar("esperar 1.5", "tela");
		Assert.Equal("Jogo", jogo.Chamar("UnityEngine.Hosting.Host", "CurrentScene"));
		Assert.Contains("[logo]", inicio);
		Assert.Contains("Label \"Tap Qualario to play\"", inicio);
		Assert.Contains("[hud]", inicio);
		Assert.Contains("Button \"\" [botaoLoja]", inicio);
		Assert.Contains("[preto]", inicio); // the black cover is still fading out
		// Two more seconds, 3.5 in all: the cover has finished fading while the logo stays.
		string depois = jogo.Rodar("esperar 2", "tela");
		Assert.DoesNotContain("[preto]", depois);
		Assert.Contains("[logo]", depois);
	}

	[Fact]
	public void SetaMostraEEscondeABarraEBackEsconde()
	{
		using var jogo = new JogoIsolado();
		string escondida = jogo.Rodar("esperar 3", "tela");
		Assert.Contains("Button \"Stats\" [botao] at (0,1291)", escondida); // below the screen
		// The arrow tap raises the bar: after the 1 s move Stats sits at y 1191, 100 above its
		// hidden 1291.
		string aberta = jogo.Rodar("clicar 360 1250", "esperar 1", "tela");
		foreach (string b in new[] { "Stats", "Visual", "Mounts", "Achievements", "Rate", "Remove ads" })
			Assert.Contains("Button \"" + b + "\"", aberta);
		Assert.Contains("Button \"Stats\" [botao] at (0,1191)", aberta);
		Assert.Contains("setaBaixo", aberta);
		Assert.DoesNotContain("Tap Qualario to play", aberta);
		// The arrow moved up with the bar, so closing it takes a tap at y 1150 instead of 1250.
		string fechada = jogo.Rodar("clicar 360 1150", "esperar 1", "tela");
		Assert.Contains("Button \"Stats\" [botao] at (0,1291)", fechada);
		Assert.Contains("setaCima", fechada);
		string deNovo = jogo.Rodar("clicar 360 1250", "esperar 1", "botao Back", "esperar 1", "tela");
		Assert.Contains("Button \"Stats\" [botao] at (0,1291)", deNovo);
		Assert.False(Saiu(jogo)); // Back with the bar up only hides it
	}

	[Fact]
	public void BackNoAndroidSaiNaHora()
	{
		using var jogo = new JogoIsolado();
		// No platform is set here, so Back on the menu quits without the question.
		string saida = jogo.Rodar("esperar 3", "botao Back", "esperar 1", "tela");
		Assert.True(Saiu(jogo));
		Assert.Contains("o jogo saiu", saida);
		Assert.DoesNotContain("Do you really want to exit", saida);
	}

	[Fact]
	public void ForaDoAndroidBackPerguntaNaoVoltaSimSai()
	{
		using var jogo = new JogoIsolado();
		// Definir takes the enum member by name and converts it for the static property.
		jogo.Definir("UnityEngine.Hosting.Host", "Platform", "IPhonePlayer");
		string pergunta = jogo.Rodar("esperar 3", "botao Back", "tela");
		Assert.Contains("Label \"Do you really want to exit the game?\"", pergunta);
		Assert.Contains("Button \"No\" [botao] at (438,410)", pergunta); // on the 720-wide screen
		Assert.DoesNotContain("[logo]", pergunta);
		// 528,470 lies inside the No button at (438,410): 90 right of and 60 below its corner.
		string voltou = jogo.Rodar("clicar 528 470", "esperar 0.5", "tela"); // Não
		Assert.False(Saiu(jogo));
		Assert.Contains("[logo]", voltou);
		Assert.DoesNotContain("Do you really want", voltou);
		// Back opens the question again and the tap at 192,470 answers Yes.
		string saida = jogo.Rodar("botao Back", "clicar 192 470", "esperar 1", "tela"); // Sim
		Assert.True(Saiu(jogo));
		Assert.Contains("o jogo saiu", saida);
	}

	[Fact]
	public void AvaliarEMaisJogosAbremOsEnderecos()
	{
		using var jogo = new JogoIsolado();
		// The single-element check shows this tap opens only the more-games link.
		jogo.Rodar("esperar 3", "clicar 620 50");
		Assert.Equal(new[] { "market://search?q=pub:Example Studio" }, Urls(jogo));
		string depois = jogo.Rodar("clicar 80 1250", "esperar 0.5", "tela");
		Assert.Equal("market://details?id=YOUR_APP_ID", Urls(jogo).Last());
		Assert.DoesNotContain("Button \"Rate\"", depois);
		Assert.Contains("Button \"Remove ads\"", depois);
		Assert.Contains("\\u0022av\\u0022:true", File.ReadAllText(Path.Combine(jogo.PastaPrefs, "PlayerPrefs.json")));
	}
}
