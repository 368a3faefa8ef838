using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Xunit;

// The engine stand-in runs the game's own scripts as Unity does: coroutines on scaled time, Instantiate's
// reference remapping, box physics and rays (the jump), played through Jogo's scenes.
public class MotorTestes
{
	const BindingFlags Todos = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>A field or property of an object of the isolated game (read by reflection).</summary>
	static object Ler(object o, string nome)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(nome, Todos | BindingFlags.DeclaredOnly);
			if (f != null) return f.GetValue(o);
			PropertyInfo p = t.GetProperty(nome, Todos | BindingFlags.DeclaredOnly);
			if (p != null) return p.GetValue(o);
		}
		throw new MissingMemberException(o.GetType().Name, nome);
	}

	static object Chamar(object o, string metodo) => o.GetType().GetMethod(metodo, Type.EmptyTypes).Invoke(o, null);

	/// <summary>GetComponent with a type looked up among the isolated game's assemblies.</summary>
	static object Componente(object g, string tipo)
	{
		Type t = System.Runtime.Loader.AssemblyLoadContext.GetLoadContext(g.GetType().Assembly).Assemblies
			.Select(a => a.GetType(tipo)).First(x => x != null);
		return g.GetType().GetMethod("GetComponent", new[] { typeof(Type) }).Invoke(g, new object[] { t });
	}

	static float Eixo(object vetor, string eixo) => (float)Ler(vetor, eixo);

	static object Posicao(object componenteOuObjeto) => Ler(Ler(componenteOuObjeto, "transform"), "position");

	[Fact]
	public void AumentarVelocidadeSobeMeioACada35SegundosSemPausa()
	{
		using var jogo = new JogoIsolado();
		jogo.Rodar("esperar 3");
		object gm = jogo.Chamar("GameManager", "GetGameManager");
		float v0 = (float)Ler(gm, "velocidadeJogador");
		Chamar(gm, "RetomarAceleracao");
		gm.GetType().GetMethod("StartCoroutine", new[] { typeof(IEnumerator) }).Invoke(gm, new[] { Chamar(gm, "AumentarVelocidade") });
		jogo.Rodar("esperar 30");
		Chamar(gm, "SuspenderAceleracao"); // as while dying or mounting a new vehicle
		jogo.Rodar("esperar 10");
		Chamar(gm, "RetomarAceleracao");
		jogo.Rodar("esperar 4.5");
		Assert.Equal(v0, (float)Ler(gm, "velocidadeJogador"));
		jogo.Definir("UnityEngine.Time", "timeScale", 0.0000001f); // the pause menu's time scale
		jogo.Rodar("esperar 5");
		Assert.Equal(v0, (float)Ler(gm, "velocidadeJogador"));
		jogo.Definir("UnityEngine.Time", "timeScale", 1f);
		jogo.Rodar("esperar 1");
		Assert.Equal(v0 + 0.5f, (float)Ler(gm, "velocidadeJogador"));
	}

	[Fact]
	public void ObstaculosCaemNosSlotsDoProprioCenarioClonado()
	{
		using var jogo = new JogoIsolado();
		jogo.Rodar("esperar 3", "clicar 360 700", "esperar 4");
		var cenarios = ((Array)jogo.Chamar("UnityEngine.GameObject", "FindGameObjectsWithTag", "Cenario")).Cast<object>()
			.Select(g => Componente(g, "Cenario")).Where(c => c != null).ToList();
		Assert.True(cenarios.Count >= 2);
		var slots = cenarios.SelectMany(c => ((Array)Chamar(c, "GetSlotObstaculos")).Cast<object>().Select(t => (c, t))).ToList();
		foreach (var (c, t) in slots)
			Assert.Same(Ler(c, "transform"), Ler(t, "root")); // each clone's slots are its own children
		var obstaculos = ((Array)jogo.Chamar("UnityEngine.GameObject", "FindGameObjectsWithTag", "Obstaculo")).Cast<object>().ToList();
		Assert.Contains(obstaculos, o => Eixo(Posicao(o), "x") > 100f); // on the second piece, not the prefab's slots
		foreach (object o in obstaculos)
			Assert.Contains(slots, s => Posicao(s.t).Equals(Posicao(o)));
	}

	[Fact]
	public void PulaSoQuandoEstaNoChao()
	{
		using var jogo = new JogoIsolado();
		jogo.Rodar("esperar 3", "clicar 360 700", "esperar 6.2"); // opening, then control after the default vehicle
		object jogador = Ler(jogo.Chamar("PlayerStatus", "GetInstance"), "gameObject");
		object corpo = Componente(jogador, "UnityEngine.Rigidbody");
		float Y() => Eixo(Posicao(jogador), "y");
		float Vy() => Eixo(Ler(corpo, "velocity"), "y");
		float chao = Y();
		Assert.Equal(0f, Vy());
		jogo.Rodar("tecla UpArrow", "esperar 0.2");
		float vNoAr = Vy();
		Assert.True(Y() > chao + 0.3f && vNoAr > 1f, "pulou do chão");
		jogo.Rodar("tecla UpArrow", "esperar 0.05");
		Assert.True(Vy() < vNoAr, "no ar não pula de novo"); // only gravity acts
		jogo.Rodar("esperar 1.2");
		Assert.Equal(chao, Y(), 2); // landed on the floor box, not through it
		jogo.Rodar("botao Back", "esperar 0.1", "tecla UpArrow", "esperar 0.2"); // Back closes the jump tip that paused the run
		Assert.True(Vy() > 1f, "pula de novo depois de pousar");
	}
}
