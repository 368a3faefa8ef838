using System;
using System.Collections;
using System.Reflection;
using Xunit;

// The run's speed-up: GameManager.AumentarVelocidade, a coroutine on scaled time, suspended while dying or
// mounting and held by the pause menu's time scale.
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
}
