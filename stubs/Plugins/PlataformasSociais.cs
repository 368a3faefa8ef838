// Stand-in for the social platform plugin (PlataformasSociais): sign-in, leaderboards, achievements and cloud save kept in memory.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps sign-in, best scores, achievements and the cloud save only in static memory, and drops
/// writes while signed out. The sync that Conectar runs on ExecutorDePlugins hands MenuPrincipal
/// one board at a time and waits for SincronizarProximoPlacar between boards. It then sends the
/// achievements, and last it loads the cloud save into PlayerInfo.
/// </summary>
public class PlataformasSociais
{
	private const int QuadrosDeEspera = 3;

	private static bool logado;
	private static bool trabalhando;
	private static bool proximoPlacar;
	// Best score per leaderboard code, in the order the boards were first posted.
	private static readonly Dictionary<string, int> placares = new Dictionary<string, int>();
	private static readonly List<string> conquistas = new List<string>();
	private static string saveNaNuvem;

	public static void Setup(bool social)
	{
		if (social)
			SignIn();
	}

	public static void SignIn()
	{
		logado = true;
		Debug.Log("Social: conectado");
	}

	public static void SignOut()
	{
		logado = false;
		Debug.Log("Social: desconectado");
	}

	public static bool Logado()
	{
		return logado;
	}

	public static bool Trabalhando()
	{
		return trabalhando;
	}

	public static void AtualizarLeaderboard(string codigo, int valor)
	{
		if (!logado)
			return;
		int atual;
		if (!placares.TryGetValue(codigo, out atual) || valor > atual)
			placares[codigo] = valor;
	}

	public static void DesbloquearConquista(string codigoSocial)
	{
		if (logado && !conquistas.Contains(codigoSocial))
			conquistas.Add(codigoSocial);
	}

	public static void SaveGame(string dados)
	{
		if (logado)
			saveNaNuvem = dados;
	}

	/// <summary>
	/// Starts a sync over frames: each board with a score goes to MenuPrincipal.RecebeuLeaderboard,
	/// the next only after SincronizarProximoPlacar; then the achievements; then the cloud save.
	/// </summary>
	public static void Conectar()
	{
		if (!logado || trabalhando)
			return;
		trabalhando = true;
		ExecutorDePlugins.Executar(Sincronizar());
	}

	public static void SincronizarProximoPlacar()
	{
		proximoPlacar = true;
	}

	private static IEnumerator Sincronizar()
	{
		for (int i = 0; i < QuadrosDeEspera; i++)
			yield return null;

		// A copy: the menu posts scores back while it receives them.
		List<KeyValuePair<string, int>> lista = new List<KeyValuePair<string, int>>(placares);
		if (lista.Count == 0 && MenuPrincipal.GetInstance())
			MenuPrincipal.GetInstance().NaoRecebeuLeaderboard("sem placares");
		foreach (KeyValuePair<string, int> placar in lista)
		{
			if (!logado || !MenuPrincipal.GetInstance())
			{
				trabalhando = false;
				yield break;
			}
			proximoPlacar = false;
			MenuPrincipal.GetInstance().RecebeuLeaderboard(placar.Key, placar.Value);
			while (!proximoPlacar)
			{
				yield return null;
				if (!logado || !MenuPrincipal.GetInstance())
				{
					trabalhando = false;
					yield break;
				}
			}
			for (int i = 0; i < QuadrosDeEspera; i++)
				yield return null;
		}

		if (logado && MenuPrincipal.GetInstance())
		{
			if (conquistas.Count > 0)
				MenuPrincipal.GetInstance().RecebeuAchievements(string.Join(",", conquistas));
			else
				MenuPrincipal.GetInstance().NaoRecebeuAchievements("sem conquistas");
		}

		for (int i = 0; i < QuadrosDeEspera; i++)
			yield return null;

		if (logado && saveNaNuvem != null)
			PlayerInfo.GetPlayerInfo().CarregarDadosExternos(saveNaNuvem);

		trabalhando = false;
	}

	public static void MostrarLeaderboards()
	{
		if (!logado)
		{
			Debug.Log("Social: entre para ver os placares");
			return;
		}
		Debug.Log("Social: placares (" + placares.Count + ")");
		foreach (KeyValuePair<string, int> placar in placares)
			Debug.Log("Social: placar " + placar.Key + " = " + placar.Value);
	}

	public static void MostrarAchievements()
	{
		if (!logado)
		{
			Debug.Log("Social: entre para ver as conquistas");
			return;
		}
		Debug.Log("Social: conquistas (" + conquistas.Count + ")");
		foreach (string codigo in conquistas)
			Debug.Log("Social: conquista " + codigo);
	}
}
