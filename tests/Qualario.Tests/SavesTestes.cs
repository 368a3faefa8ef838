/*
 * Each test plays through one JogoIsolado and then starts another on the same prefs folder, so the
 * second game reads only what the first saved. Info and Opcao pass the PlayerInfo or Opcoes
 * singleton and a getter name to Ler, and Rotulos joins the screen's labels with "|".
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static TextosTestes;

// Saves: PlayerInfo.Salvar writes the prefs file, the next start reads it back through GetPlayerInfo.
public class SavesTestes
{
	static object Info(JogoIsolado jogo, string metodo) => Ler(jogo.Chamar("PlayerInfo", "GetPlayerInfo"), metodo);
	static object Opcao(JogoIsolado jogo, string metodo) => Ler(jogo.Chamar("Opcoes", "GetOpcoes"), metodo);

	[Fact]
	public void ProgressoEOpcoesSobrevivemAoReinicio()
	{
		string pasta;
		int distancia, moedas;
		using (var jogo = new JogoIsolado())
		{
			pasta = jogo.PastaPrefs;
			// A run: OK on the jump tip, then run until the crash ends it (revive time runs out).
			string tela = jogo.Rodar("esperar 4", "clicar 360 700", "esperar 9", "clicar 514 622", "esperar 20", "tela");
			// Polls for up to ten more passes of 5 s until the score screen is up.
			for (int i = 0; i < 10 && !tela.Contains("\"Game over\""); i++)
				tela = jogo.Rodar("esperar 5", "tela");
			// The labels come in order, for example "Distance|123 m|Coins|4|" gives 123 and 4.
			Match fim = Regex.Match(Rotulos(tela), @"Distance\|(\d+) m\|Coins\|(\d+)\|");
			Assert.True(fim.Success, tela);
			distancia = int.Parse(fim.Groups[1].Value);
			moedas = int.Parse(fim.Groups[2].Value);
			Assert.True(distancia > 0, tela);
			// Back to the menu, then Options: audio off, language Portuguese, close (saves).
			jogo.Rodar("clicar 362 1077", "esperar 4", "clicar 360 1260", "esperar 1", "clicar 670 1230", "esperar 1",
				"clicar 540 385", "clicar 348 593", "clicar 660 55", "esperar 1");
		}
		using (var jogo = new JogoIsolado(pasta))
		{
			string menu = Rotulos(jogo.Rodar("esperar 4", "tela"));
			// The restored menu's labels begin with the coins carried over, followed by 0.
			Assert.StartsWith(moedas + "|0|", menu);
			Assert.Contains("Toque no Qualario para jogar", menu);
			// A single run makes the best distance and the total distance the same number.
			Assert.Equal(distancia, Info(jogo, "GetMaxDistancia"));
			Assert.Equal(distancia, Info(jogo, "GetDistanciaTotal"));
			Assert.Equal(moedas, Info(jogo, "GetMoedasTotais"));
			Assert.Equal(false, Opcao(jogo, "GetAudio"));
			// With audio saved off, the restart also leaves the listener volume at 0.
			Assert.Equal(0f, jogo.Chamar("UnityEngine.AudioListener", "volume"));
			// Both tips were recorded during the first game and survive the restart.
			Assert.Equal("DI001DI002", Info(jogo, "GetDicasRecebidas"));
		}
	}

	[Fact]
	public void JogadorNovoTemOsPadroesEOIdiomaDoSistemaMasOSalvoVale()
	{
		using (var jogo = new JogoIsolado())
		{
			// Set before the first command, so the new player's default language comes from the
			// system.
			jogo.Definir("UnityEngine.Hosting.Host", "SystemLanguage", "Portuguese");
			Assert.Contains("Toque no Qualario para jogar", jogo.Rodar("esperar 4", "tela"));
			Assert.Equal("PORTUGUESE", Opcao(jogo, "GetIdioma").ToString());
			foreach (string ligada in new[] { "GetAudio", "GetVibrar", "GetDicas" })
				Assert.Equal(true, Opcao(jogo, ligada));
			Assert.Equal(false, Opcao(jogo, "GetModoEconomico"));
			Assert.Equal(false, Opcao(jogo, "GetSocial"));
			Assert.Equal(0, Info(jogo, "GetMaxPontos"));
			Assert.Equal("c000r000oc000", Info(jogo, "GetVisualAdquirido"));
			Assert.Equal("", Info(jogo, "GetDicasRecebidas"));
		}
		string pasta;
		using (var jogo = new JogoIsolado())
		{
			pasta = jogo.PastaPrefs;
			Assert.Contains("Tap Qualario to play", jogo.Rodar("esperar 4", "tela"));
			// Opening and closing Options saves the options, English included, into this prefs
			// folder.
			jogo.Rodar(abrirOpcoes);
			jogo.Rodar("clicar 660 55", "esperar 1");
		}
		// The saved English wins over a Portuguese system.
		using (var jogo = new JogoIsolado(pasta))
		{
			jogo.Definir("UnityEngine.Hosting.Host", "SystemLanguage", "Portuguese");
			Assert.Contains("Tap Qualario to play", jogo.Rodar("esperar 4", "tela"));
		}
	}
}
