/*
 * Drives an isolated game instance through scripted commands ("esperar" seconds, "clicar" screen
 * points, "tela" screen dump) and checks the control texts that Rotulos pulls from the dump. The
 * first test changes the options and checks the saved file, and the second seeds a prefs file and
 * reads the Stats screen. The third switches the static Textos language through every Idioma and
 * checks that each text exists. It then sets English back, since the language is shared and the
 * other tests match English labels.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using UnityEngine;
using Xunit;

// Texts and languages: the Options and Stats screens, every text in both languages.
public class TextosTestes
{
	/// <summary>
	/// Waits for the menu, opens the menu bar with its arrow, then presses the Options button.
	/// </summary>
	internal static readonly string[] abrirOpcoes = { "esperar 4", "clicar 360 1260", "esperar 1", "clicar 670 1230", "esperar 1" };

	/// <summary>The texts of the drawn controls, in drawing order, empty ones left out.</summary>
	internal static string Rotulos(string tela) =>
		string.Join("|", Regex.Matches(tela, "^(?:Label|Button|Box|Slider) \"([^\"]*)\"", RegexOptions.Multiline)
			.Select(m => m.Groups[1].Value).Where(t => t != ""));

	/// <summary>
	/// Calls a public parameterless method by name and returns its boxed result; an unknown name
	/// gives a null MethodInfo and so an exception.
	/// </summary>
	internal static object Ler(object o, string metodo) => o.GetType().GetMethod(metodo).Invoke(o, null);

	[Fact]
	public void OpcoesAjustamSlidersTrocamOIdiomaESalvamAoFechar()
	{
		// Disposing the instance at the end of the method ends this run and its prefs folder.
		using var jogo = new JogoIsolado();
		jogo.Rodar(abrirOpcoes);
		// Sliders span x 530..636: audio clicked at ≈0.28 snaps off, economy at ≈0.75 snaps on;
		// << from English wraps round to Portuguese.
		string tela = Rotulos(jogo.Rodar("clicar 560 385", "clicar 610 513", "clicar 348 593", "esperar 0.5", "tela"));
		// Expected order: audio off (0), vibrate on (1), economy mode on (1), then the language
		// picker showing Portuguese.
		Assert.Contains("Configurações|Desligado/Ligado|Áudio|0|Vibrar|1|Modo econômico|1|Idioma|<<|Português|>>", tela);
		// The version comes from the game itself, so the check does not depend on a fixed number.
		Assert.Contains("Qualario: 3D Run\nv " + jogo.Chamar("MenuPrincipal", "GetVersaoDoJogo"), tela);
		Assert.Contains("Todos os direitos reservados", tela);

		object opcoes = jogo.Chamar("Opcoes", "GetOpcoes");
		Assert.False((bool)Ler(opcoes, "GetAudio"));
		Assert.True((bool)Ler(opcoes, "GetModoEconomico"));
		// Audio off shows as a zero listener volume, and economy mode as a frame rate of 30.
		Assert.Equal(0f, jogo.Chamar("UnityEngine.AudioListener", "volume"));
		Assert.Equal(30, jogo.Chamar("UnityEngine.Application", "targetFrameRate"));

		// Closing Options returns to the menu, now in Portuguese.
		string menu = Rotulos(jogo.Rodar("clicar 660 55", "esperar 1", "tela"));
		Assert.Contains("Mais jogos|", menu);
		Assert.Contains("|Status|Visual|Montaria|Conquistas", menu);
		string salvo = File.ReadAllText(Path.Combine(jogo.PastaPrefs, "PlayerPrefs.json"));
		Assert.Contains("\\u0022a\\u0022:false,\\u0022i\\u0022:\\u0022PORTUGUESE\\u0022", salvo);
		Assert.Contains("\\u0022m\\u0022:true", salvo);
	}

	[Fact]
	public void StatusMostraRecordesETotaisComSeusRotulos()
	{
		string pasta = Directory.CreateTempSubdirectory("qualario-").FullName;
		// Records and totals, traced to the screen: mm 300, me 3, md 2500 and mp 40000 are the
		// records; mt 1500, et 7, dt 9000 and pt 120000 are the totals.
		string pij = "{\"pi\":{\"lt\":0,\"et\":7,\"mt\":1500,\"pt\":120000,\"dt\":9000,\"mm\":300,\"ml\":0,\"me\":3,\"md\":2500,\"mp\":40000,"
			+ "\"m\":10,\"e\":0,\"ta\":\"\",\"ca\":\"\",\"v\":\"1.0\",\"dr\":\"\"},"
			+ "\"op\":{\"v\":true,\"a\":true,\"i\":\"PORTUGUESE\",\"d\":true,\"m\":false,\"g\":false}}";
		File.WriteAllText(Path.Combine(pasta, "PlayerPrefs.json"),
			System.Text.Json.JsonSerializer.Serialize(new { strings = new Dictionary<string, string> { ["pij"] = pij } }));
		using var jogo = new JogoIsolado(pasta);
		// After the menu bar arrow, the point 75 1238 opens Status.
		string tela = Rotulos(jogo.Rodar("esperar 4", "clicar 360 1260", "esperar 1", "clicar 75 1238", "esperar 1", "tela"));
		Assert.Contains("Status|Recordes|Moedas|300|Esmeraldas|3|Distância|2500 m|Pontuação|40000|"
			+ "Histórico|Moedas|1500|Esmeraldas|7|Distância|9000 m|Pontuação|120000", tela);
	}

	[Fact]
	public void CadaTextoECadaCodigoTemNomeNasDuasLinguas()
	{
		string xml = Path.Combine(AppContext.BaseDirectory, "Resources", "XML");
		// Takes the "codigo" attribute of each child of the root; a child without it yields null.
		string[] Codigos(string arquivo) => XDocument.Load(Path.Combine(xml, arquivo)).Root.Elements()
			.Select(e => (string)e.Attribute("codigo")).ToArray();
		string[] veiculos = Codigos("transportes.xml"), conquistas = Codigos("conquistas.xml");
		string[] acessorios = { "c000", "c001", "c002", "c003", "r000", "r001", "r099", "oc000", "oc001" };
		CodigoDicas[] dicas = { CodigoDicas.DI001, CodigoDicas.DI002 };
		// These counts keep the lists from silently shrinking to nothing.
		Assert.Equal(5, veiculos.Length);
		Assert.Equal(10, conquistas.Length);

		var objeto = new GameObject("textos");
		var textosDicas = objeto.AddComponent<TextosDicas>();
		var textosConquistas = objeto.AddComponent<TextosConquistas>();
		var textosTransportes = objeto.AddComponent<TextosTransportes>();
		var textosAcessorios = objeto.AddComponent<TextosAcessorios>();
		var porIdioma = new List<string[]>();
		foreach (Idioma idioma in Enum.GetValues<Idioma>())
		{
			Textos.TrocarIdioma(idioma);
			// Placeholders are filled with "7" and 77, so any "{0}" left over shows a text that
			// lacks its replacement.
			var pares = Enum.GetValues<TextosEnum>().Select(t => (t.ToString(), Textos.GetInstance().GetTextoReplace(t, "7")))
				.Concat(dicas.SelectMany(d => new[] { (d.ToString(), textosDicas.GetTitulo(d)), (d.ToString(), textosDicas.GetTexto(d)) }))
				.Concat(veiculos.Select(v => (v, textosTransportes.GetNome(v))))
				.Concat(acessorios.Select(a => (a, textosAcessorios.GetNome(a))))
				.Concat(conquistas.SelectMany(c => new[] { (c, textosConquistas.GetNome(c)), (c, textosConquistas.GetDescricaoReplace(c, 77)) }))
				.ToArray();
			foreach (var (codigo, texto) in pares)
				Assert.False(string.IsNullOrEmpty(texto) || texto == codigo || texto.Contains("{0}"), idioma + " sem texto: " + codigo);
			porIdioma.Add(pares.Select(p => p.Item2).ToArray());
		}
		// The languages differ in most texts (a few words, such as "Visual", are the same in both).
		Assert.True(porIdioma[0].Zip(porIdioma[1]).Count(p => p.First != p.Second) > porIdioma[0].Length * 3 / 4);
		Textos.TrocarIdioma(Idioma.ENGLISH);
		UnityEngine.Object.Destroy(objeto);
	}
}
