using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The run, its controls and pickups, played through Jogo's "Jogo" scene, then the lane and obstacle rules.
public class CorridaTestes
{
	// Menu; tips off (they would pause the run); `antes` sets the player up; tap on Qualario.
	static JogoIsolado Comecar(Action<JogoIsolado> antes = null)
	{
		var jogo = new JogoIsolado();
		jogo.Rodar("esperar 4");
		((dynamic)jogo.Chamar("Opcoes", "GetOpcoes")).SetDicas(false);
		antes?.Invoke(jogo);
		jogo.Rodar("clicar 360 700");
		return jogo;
	}

	static dynamic Status(JogoIsolado j) => j.Chamar("PlayerStatus", "GetInstance");
	static dynamic Gm(JogoIsolado j) => j.Chamar("GameManager", "GetGameManager");
	static dynamic Pos(JogoIsolado j) => Status(j).transform.position;
	static string Controlador(JogoIsolado j) => Status(j).GetPlayerController().GetType().Name;
	static bool Controlavel(JogoIsolado j) => Status(j).GetPlayerController().Controlavel();

	static object V(JogoIsolado j, float x, float y, float z) =>
		Activator.CreateInstance(((object)Pos(j)).GetType(), x, y, z);

	// Runs frames (one `passo` at a time) until the player passes x; the bound ends a stuck run.
	static void AteX(JogoIsolado j, float x, string passo = "esperar 0.05")
	{
		for (int i = 0; i < 5000 && Pos(j).x < x; i++)
			j.Rodar(passo);
	}

	static dynamic[] ComTag(JogoIsolado j, string tag) =>
		((object[])j.Chamar("UnityEngine.GameObject", "FindGameObjectsWithTag", tag)).Cast<dynamic>().ToArray();

	[Fact]
	public void TocarNoQualarioAbreACorridaSemFimAteODesertoEACaverna()
	{
		// The mounted vehicle is the camel; scenery thresholds, speed and speed-up interval are shortened.
		using var jogo = Comecar(j => ((dynamic)j.Chamar("PlayerInfo", "GetPlayerInfo"))
			.SetTransportePadrao((dynamic)j.Chamar("Transporte", "GetTransportePorCodigo", "T01")));
		dynamic gm = Gm(jogo);
		Assert.True(gm.IniciouJogo());
		gm.distanciaDeserto = 250f; gm.distanciaCaverna = 450f;
		gm.velocidadeJogador = 40f; gm.intervaloEntreAumentoDeVelocidade = 5f;

		jogo.Rodar("esperar 3.6");
		Assert.True(gm.cameraPartida.enabled);
		Assert.True(gm.cameraMenu == null);
		Assert.Equal("QualarioController", Controlador(jogo));
		Assert.False(Controlavel(jogo));
		jogo.Rodar("esperar 1");
		Assert.Equal("CameloController", Controlador(jogo));
		Assert.False(Controlavel(jogo));
		jogo.Rodar("esperar 1");
		Assert.True(Controlavel(jogo));
		Assert.True(gm.tutorial.esquerda.gameObject.activeSelf);

		var vistos = new List<string>();
		for (int k = 1; k <= 6; k++)
		{
			// Every piece has obstacles at +30 (z -1.5), +55 (z 0) and +80 (z 1.5): dodge the middle one.
			AteX(jogo, 100 * k + 38);
			jogo.Rodar("tecla LeftArrow");
			AteX(jogo, 100 * k + 61);
			jogo.Rodar("tecla RightArrow");
			string[] cenarios = ComTag(jogo, "Cenario").Select(c => (string)c.name).ToArray();
			if (k == 2)
				Assert.DoesNotContain(cenarios, c => c.Contains("Deserto"));
			vistos.AddRange(cenarios);
			foreach (dynamic o in ComTag(jogo, "Obstaculo"))
			{
				Assert.Equal("Grupo Obstaculos", (string)o.transform.parent.name);
				Assert.Contains((float)Math.Round(o.transform.position.x % 100f), new[] { 30f, 55f, 80f });
			}
			Assert.Contains(ComTag(jogo, "Moeda"), m => m.transform.position.x > Pos(jogo).x && m.transform.position.y >= 1f);
		}
		AteX(jogo, 630);
		Assert.False(Status(jogo).Morrendo());
		Assert.Equal(new[] { "Deserto_conexao(Clone)", "Deserto(Clone)", "Caverna_conexao(Clone)", "Caverna(Clone)" },
			vistos.Distinct().Where(n => !n.StartsWith("Ruinas")));
		// The fog blends to the cave colour (the blend's last step stops just short of it).
		Assert.InRange((float)((dynamic)jogo.Chamar("UnityEngine.RenderSettings", "fogColor")).r, gm.corBgCaverna.r - 0.05f, gm.corBgCaverna.r + 0.05f);
		Assert.True(gm.velocidadeJogador > 40f);
		Assert.True(gm.tutorial == null);

		string tela = jogo.Rodar("tela");
		Assert.Contains("uGUI Moedas: " + Status(jogo).GetMoedas(), tela);
		Assert.Contains("uGUI Esmeraldas: " + Status(jogo).GetEsmeraldas(), tela);
		Assert.Contains("uGUI Distancia: " + Status(jogo).GetDistanciaPercorridaEmInt() + " m", tela);
	}

	[Fact]
	public void SetasEDeslizesTrocamDeFaixaPulamRebatemEBatem()
	{
		using var jogo = Comecar();
		AteX(jogo, 30);
		Assert.True(Controlavel(jogo));
		// Left adds 1.5 up to 1.5, right takes 1.5 down to -1.5; a move past the last lane does nothing.
		foreach (var (comando, z) in new[] { ("tecla LeftArrow", 1.5f), ("tecla LeftArrow", 1.5f), ("tecla RightArrow", 0f),
			("deslizar direita", -1.5f), ("deslizar direita", -1.5f), ("deslizar esquerda", 0f) })
		{
			jogo.Rodar(comando, "esperar 0.6");
			Assert.Equal(z, (float)Pos(jogo).z, 2);
		}
		// Up jumps from the ground; pressed again in the air it adds nothing.
		jogo.Rodar("tecla UpArrow", "esperar 0.3");
		Assert.True(Pos(jogo).y > 1.8f);
		float subida = Gm(jogo).rBodyJogador.velocity.y;
		jogo.Rodar("tecla UpArrow");
		Assert.True(Gm(jogo).rBodyJogador.velocity.y < subida);
		jogo.Rodar("esperar 1.5", "deslizar cima", "esperar 0.3");
		Assert.True(Pos(jogo).y > 1.8f);

		Gm(jogo).velocidadeJogador = 20f;
		// Piece 1 (x 100) keeps obstacles at x 155 z 0 and x 180 z 1.5 (Iniciar cleared the first one).
		// From lane 1.5, moving right beside the first hits its side: bounced back to 1.5.
		AteX(jogo, 140f);
		jogo.Rodar("tecla LeftArrow");
		AteX(jogo, 152.6f, "esperar 0.016");
		jogo.Rodar("tecla RightArrow", "esperar 0.6");
		Assert.False(Status(jogo).Morrendo());
		Assert.Equal(1.5f, (float)Pos(jogo).z, 2);
		dynamic gm = Gm(jogo);
		Assert.True(gm.meshFanaticos.activeSelf);
		Assert.True(Pos(jogo).x - gm.fanaticos.transform.position.x < 6.5f);
		// Head-on into the middle one: a crash.
		AteX(jogo, 179f);
		jogo.Rodar("esperar 0.5");
		Assert.True(Status(jogo).Morrendo());
		Assert.False(Controlavel(jogo));
	}

	// Puts the item's coin 12 ahead in the player's lane, lets GameManager.SpawnItem place the item, and steers onto it.
	static dynamic Pegar(JogoIsolado j, Func<dynamic, dynamic> item, bool instanciar)
	{
		dynamic gm = Gm(j);
		dynamic moeda = gm.ColocarMoeda((dynamic)V(j, Pos(j).x + 12f, 1f, Pos(j).z));
		Assert.True(gm.SpawnItem(item(gm), 1, instanciar, moeda));
		dynamic alvo = instanciar ? j.Chamar("UnityEngine.Object", "FindObjectOfType", ((object)gm).GetType().Assembly.GetType("Ima")) : item(gm);
		float z = alvo.transform.position.z;
		for (int i = 0; i < 2 && Math.Abs(Pos(j).z - z) > 0.1f; i++)
			j.Rodar(z > Pos(j).z ? "tecla LeftArrow" : "tecla RightArrow", "esperar 0.5");
		AteX(j, (float)alvo.transform.position.x - 1f);
		j.Rodar("esperar 0.1");
		return alvo;
	}

	[Fact]
	public void MoedaEsmeraldaImaECaixaSurpresaSaoPegos()
	{
		using var jogo = Comecar();
		AteX(jogo, 26f);
		dynamic ps = Status(jogo);
		dynamic gm = Gm(jogo);

		dynamic moeda = gm.ColocarMoeda((dynamic)V(jogo, Pos(jogo).x + 6f, 1f, 0f));
		jogo.Rodar("esperar 1");
		Assert.Equal(1, (int)ps.GetMoedas());
		Assert.False(moeda.activeSelf);

		Assert.False((bool)jogo.Chamar("FalasQualario", "Falando"));
		dynamic esmeralda = Pegar(jogo, g => g.esmeralda, false);
		Assert.Equal(1, (int)ps.GetEsmeraldas());
		Assert.False(esmeralda.activeSelf);
		Assert.True((bool)jogo.Chamar("FalasQualario", "Falando"));

		// The magnet pulls a coin from another lane for its time (shortened to 1.5 s), then ends.
		gm.ima.GetComponent(((object)gm).GetType().Assembly.GetType("Ima")).tempoDeAtracao = 1.5f;
		int moedas = ps.GetMoedas();
		Pegar(jogo, g => g.ima, true);
		Assert.True(ps.TemIma());
		dynamic puxada = gm.ColocarMoeda((dynamic)V(jogo, Pos(jogo).x + 4f, 1f, Pos(jogo).z > 0f ? -1.5f : 1.5f));
		jogo.Rodar("esperar 1");
		Assert.False(puxada.activeSelf);
		Assert.True(ps.GetMoedas() > moedas);
		jogo.Rodar("esperar 1");
		Assert.False(ps.TemIma());
		jogo.Rodar("esperar 2");
		Assert.Null(jogo.Chamar("UnityEngine.Object", "FindObjectOfType", ((object)gm).GetType().Assembly.GetType("Ima")));

		// The box (on foot, past x 30) mounts a vehicle of XML/transportes, pausing for its sign, then resumes.
		Pegar(jogo, g => g.item, false);
		Assert.Contains(Controlador(jogo), new[] { "CameloController", "TapeteVoadorController", "NuvemController", "KibeTunadoController", "SkateVoadorController" });
		Assert.False(Controlavel(jogo));
		jogo.Rodar("esperar 0.4");
		Assert.Matches("uGUI Texto: [A-Z]", jogo.Rodar("tela"));
		jogo.Rodar("esperar 1.5");
		Assert.True(Controlavel(jogo));
		float x = Pos(jogo).x;
		jogo.Rodar("esperar 0.5");
		Assert.True(Pos(jogo).x > x + 3f);
	}

	static float ZDestino() =>
		(float)typeof(PlayerController).GetField("zDestino", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);

	[Fact]
	public void RebaterLevaAoMeioOuParaLongeDoContatoEForaDasFaixasVoltaAoLimite()
	{
		PlayerController.Resetar();
		var pc = new GameObject("jogador").AddComponent<PlayerController>();
		pc.SetNovoZ(-1.5f);
		pc.Rebater(Vector3.zero);
		Assert.Equal(0f, ZDestino());
		pc.SetNovoZ(1.5f);
		pc.Rebater(Vector3.zero);
		Assert.Equal(1.5f, ZDestino()); // a bounce still under way ignores the next hit
		foreach (var (z, contato, destino) in new[] { (1.5f, 0f, 0f), (-0.5f, 0f, -1.5f), (-0.5f, -1f, 0f), (0.5f, 0f, 1.5f), (0.5f, 1f, 0f) })
		{
			PlayerController.Resetar();
			pc.SetNovoZ(z > 1f ? 1.5f : 0f);
			pc.transform.position = new Vector3(0f, 1f, z);
			pc.Rebater(new Vector3(0f, 1f, contato));
			Assert.Equal(destino, ZDestino());
		}
		foreach (var (z, destino) in new[] { (1.6f, 1.5f), (-1.6f, -1.5f), (1.5f, 0f) })
		{
			PlayerController.Resetar();
			pc.transform.position = new Vector3(0f, 1f, z);
			pc.Update();
			Assert.Equal(destino, ZDestino());
		}
	}

	[Fact]
	public void ObstaculoDaOSlotDaFaixaContaUmaBatidaEVoltaSolidoAoPool()
	{
		var go = new GameObject("obstaculo");
		go.transform.position = new Vector3(10f, 0f, 1.5f);
		BoxCollider caixa = go.AddComponent<BoxCollider>();
		Obstaculo obs = go.AddComponent<Obstaculo>();
		Assert.Null(obs.GetSlotDeItem(1.5f));
		var slot = new GameObject("slot");
		slot.transform.parent = go.transform;
		slot.transform.localPosition = new Vector3(0f, 2f, 0f);
		obs.slotsDeItem = new[] { slot.transform };
		Assert.Same(slot.transform, obs.GetSlotDeItem(1.5f));
		Assert.Same(slot.transform, obs.GetSlotDeItem(1f));
		Assert.Null(obs.GetSlotDeItem(0f));

		Assert.True(obs.Colidiu());
		Assert.False(obs.Colidiu());
		caixa.isTrigger = true; // as a crash leaves it
		obs.Desativar();
		Assert.False(caixa.isTrigger);
		Assert.False(go.activeSelf);
		go.SetActive(true); // taken from the pool again
		Assert.True(obs.Colidiu());
	}
}
