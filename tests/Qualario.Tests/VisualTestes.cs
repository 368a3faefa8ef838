using System.Linq;
using System.Reflection;
using Xunit;

// Customising Qualario: the Visual screen (GUIMenuVisual on the menu camera), its accessories and PlayerVisual.
public class VisualTestes
{
	// Menu bar arrow, then Visual.
	static readonly string[] abrirVisual = { "clicar 360 1260", "esperar 1", "clicar 215 1238", "esperar 3" };
	const string proxima = "clicar 482 1197", acao = "clicar 362 1060";
	const string abaRoupas = "clicar 300 830", abaOculos = "clicar 385 830", voltar = "clicar 660 50";

	static string Abrir(JogoIsolado jogo, params string[] depois) => jogo.Rodar(abrirVisual.Concat(depois).ToArray());

	/// <summary>A new player on the menu.</summary>
	static JogoIsolado NoMenu()
	{
		var jogo = new JogoIsolado();
		jogo.Rodar("esperar 4");
		return jogo;
	}

	static dynamic Info(JogoIsolado jogo) => jogo.Chamar("PlayerInfo", "GetPlayerInfo");

	/// <summary>Coins through PlayerInfo's own methods, then the status reloads them (as a store purchase does).</summary>
	static void DarMoedas(JogoIsolado jogo, int qtd)
	{
		dynamic info = Info(jogo);
		info.AddMoedas(qtd);
		info.GetPlayerStatus().CarregarDados();
	}

	static dynamic Camera(JogoIsolado jogo) => ((dynamic)jogo.Chamar("UnityEngine.GameObject", "Find", "CameraMenu")).transform.position;

	/// <summary>Steps the screen's own protected navigation (the arrows are inactive at the ends).</summary>
	static void Navegar(JogoIsolado jogo, string metodo)
	{
		System.Type tipo = ((object)Info(jogo)).GetType().Assembly.GetType("GUIMenuVisual");
		object tela = ((dynamic)jogo.Chamar("UnityEngine.GameObject", "Find", "CameraMenu")).GetComponent(tipo);
		tela.GetType().GetMethod(metodo, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tela, null);
	}

	[Fact]
	public void PersonalizaCompraVesteEVoltaComOVisualSalvo()
	{
		using var jogo = NoMenu();
		// Back while the camera still moves in waits for it: the screen opens.
		string tela = jogo.Rodar("clicar 360 1260", "esperar 1", "clicar 215 1238", "esperar 0.2", "botao Back", "esperar 3", "tela");
		Assert.Contains("Label \"1/4\"", tela);
		Assert.Contains("Label \"No hat\"", tela);
		Assert.Contains("Label \"Wearing\"", tela);
		Assert.Equal(-1.82f, (float)Camera(jogo).z, 2);

		// Fez costs 500: without coins a get-coins button; the HUD's store opens over the screen and Back closes only it.
		tela = jogo.Rodar(proxima, "esperar 0.2", "tela");
		Assert.Contains("Label \"500\" [botaoDeMoedaInativo]", tela);
		Assert.Contains("Button \"Get coins\"", tela);
		jogo.Rodar("clicar 50 50", "esperar 0.5");
		Assert.True((bool)jogo.Chamar("MenuLoja", "LojaAberta"));
		tela = jogo.Rodar("botao Back", "esperar 0.5", "tela");
		Assert.False((bool)jogo.Chamar("MenuLoja", "LojaAberta"));
		Assert.Contains("Label \"2/4\"", tela);

		DarMoedas(jogo, 600);
		tela = jogo.Rodar("esperar 0.2", acao, "esperar 0.2", "tela");
		Assert.Contains("Button \"Wear\"", tela);
		Assert.Equal(100, (int)Info(jogo).GetPlayerStatus().GetMoedas());
		string salvo = System.IO.File.ReadAllText(System.IO.Path.Combine(jogo.PastaPrefs, "PlayerPrefs.json"));
		Assert.Contains("c001", salvo);
		tela = jogo.Rodar(acao, "esperar 0.2", "tela");
		Assert.Contains("Label \"Wearing\"", tela);
		Assert.Contains("\"cp\":\"c001\"", (string)jogo.Chamar("UnityEngine.PlayerPrefs", "GetString", "pij", ""));

		// Turban is previewed, not bought: leaving restores the saved Fez and the camera, and closes.
		tela = jogo.Rodar(proxima, "esperar 0.2", proxima, "esperar 0.2", voltar, "esperar 3", "tela");
		Assert.Contains("Button \"Visual\"", tela);
		Assert.DoesNotContain("1/4", tela);
		Assert.Equal(-4.5f, (float)Camera(jogo).z, 2);
		dynamic cabeca = ((dynamic)jogo.Chamar("PlayerVisual", "GetInstance")).cabeca;
		Assert.NotNull(cabeca.Find("c001(Clone)"));
		Assert.Null(cabeca.Find("c002(Clone)"));

		// Opened again, the previewed glasses show again.
		jogo.Rodar("clicar 215 1238", "esperar 3", abaOculos, "esperar 1");
		Assert.NotNull(jogo.Chamar("UnityEngine.GameObject", "Find", "oc000(Clone)"));
	}

	/// <summary>Sets an active part through PlayerInfo, as a cloud save of an older build does.</summary>
	static void Vestir(JogoIsolado jogo, string codigo, string tipo)
	{
		object info = Info(jogo);
		MethodInfo metodo = info.GetType().GetMethod("SetVisualAtivo");
		metodo.Invoke(info, new[] { codigo, System.Enum.Parse(metodo.GetParameters()[1].ParameterType, tipo) });
	}

	[Fact]
	public void SemChapeuOuOculosAtivosOVisualCarregaEMostraOsMaisBaratos()
	{
		using (var jogo = new JogoIsolado())
		{
			jogo.Rodar("esperar 0.1");
			Vestir(jogo, "", "COBERTURA");
			Vestir(jogo, "", "OCULOS");
			Assert.DoesNotContain("Exception", jogo.Rodar("esperar 4"));
			Assert.Contains("Label \"No hat\"", Abrir(jogo, "tela"));
			Assert.Contains("Label \"No glasses\"", jogo.Rodar(abaOculos, "esperar 1", "tela"));
		}
		// A hat that hides glasses, with no glasses.
		using (var jogo = new JogoIsolado())
		{
			jogo.Rodar("esperar 0.1");
			Vestir(jogo, "c002", "COBERTURA");
			Vestir(jogo, "", "OCULOS");
			Assert.DoesNotContain("Exception", jogo.Rodar("esperar 4"));
			Assert.NotNull(((dynamic)jogo.Chamar("PlayerVisual", "GetInstance")).cabeca.Find("c002(Clone)"));
		}
	}

	[Fact]
	public void PartesEmOrdemDePrecoDaoAVoltaEChapeuQueEscondeDesativaOculos()
	{
		using var jogo = NoMenu();
		string tela = Abrir(jogo, abaRoupas, "esperar 1", "tela");
		Assert.Contains("Label \"Classic tunic\"", tela);
		Assert.Contains("Label \"1/4\"", tela);
		Assert.Equal(-2.05f, (float)Camera(jogo).z, 2);
		string[] nomes = new string[3];
		for (int i = 0; i < 3; i++)
			nomes[i] = jogo.Rodar(proxima, "esperar 0.2", "tela");
		Assert.Contains("Label \"Football shirt\"", nomes[0]);
		Assert.Contains("Label \"Tuxedo\"", nomes[1]);
		Assert.Contains("Label \"Superhero suit\"", nomes[2]);
		Assert.Contains("Label \">>\" [botaoInativo]", nomes[2]);

		Navegar(jogo, "ProximaParte");
		tela = jogo.Rodar("esperar 0.1", "tela");
		Assert.Contains("Label \"1/4\"", tela);
		Assert.Contains("Label \"Classic tunic\"", tela);
		Navegar(jogo, "ParteAnterior");
		Assert.Contains("Label \"4/4\"", jogo.Rodar("esperar 0.1", "tela"));

		// Glasses: a tab of their own until a hiding hat (Turban, the dearest) is shown.
		tela = jogo.Rodar(abaOculos, "esperar 1", "tela");
		Assert.Contains("Label \"No glasses\"", tela);
		jogo.Rodar("clicar 215 830", "esperar 1");
		Navegar(jogo, "ParteAnterior");
		tela = jogo.Rodar("esperar 0.1", "tela");
		Assert.Contains("Label \"Turban\"", tela);
		Assert.Contains("Label \"\" [botaoInativo] at (346,790)", tela);
	}

	[Fact]
	public void CompraSoComMoedasSuficientesEOItemGratisSoUmaVez()
	{
		using var jogo = NoMenu();
		DarMoedas(jogo, 499);
		string tela = Abrir(jogo, proxima, "esperar 0.2", acao, "esperar 0.2", "tela");
		Assert.Contains("Label \"500\" [botaoDeMoedaInativo]", tela);
		Assert.DoesNotContain("c001", (string)Info(jogo).GetVisualAdquirido());
		DarMoedas(jogo, 1);
		tela = jogo.Rodar("esperar 0.2", "tela");
		Assert.Contains("Button \"500\" [botaoDeMoeda]", tela);

		// Cowboy hat: No keeps it unowned; Yes opens the intent and grants it after a second.
		jogo.Rodar(proxima, "esperar 0.2", acao, "esperar 0.1", "clicar 700 540", "esperar 1.5");
		Assert.DoesNotContain("c003", (string)Info(jogo).GetVisualAdquirido());
		tela = jogo.Rodar(acao, "esperar 0.1", "clicar 280 540", "esperar 1.5", "tela");
		var urls = (System.Collections.Generic.IReadOnlyList<string>)jogo.Chamar("UnityEngine.Hosting.Host", "OpenedURLs");
		Assert.Equal("https://twitter.com/intent/tweet?text=Look%20at%20my%20Qualario%27s%20new%20hat%3A%20Cowboy%20hat%21%20%23Qualario3DRun", Assert.Single(urls));
		Assert.Contains("Button \"Wear\"", tela);
		Assert.True((bool)Info(jogo).JaPegouGratis());
		Assert.Contains("\"ig\":true", (string)jogo.Chamar("UnityEngine.PlayerPrefs", "GetString", "pij", ""));
	}

	[Fact]
	public void JaPegouGratisTiraOBotaoDeTweet()
	{
		using var jogo = NoMenu();
		Info(jogo).PegouGratis();
		string tela = Abrir(jogo, proxima, "esperar 0.2", proxima, "esperar 0.2", "tela");
		Assert.Contains("Label \"Cowboy hat\"", tela);
		Assert.DoesNotContain("Tweet", tela);
		Assert.Contains("Label \"1000\" [botaoDeMoedaInativo]", tela);
	}
}
