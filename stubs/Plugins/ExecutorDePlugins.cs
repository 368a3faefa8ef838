// Stand-in for the native side of the plugins: a hidden object that runs their delayed work frame by frame.
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs the plugin stand-ins' coroutines on a hidden GameObject kept across scene loads. Waits are
/// counted in frames, never in seconds, because the game may run with Time.timeScale 1e-7.
/// </summary>
public class ExecutorDePlugins : MonoBehaviour
{
	private static ExecutorDePlugins instancia;

	public static void Executar(IEnumerator rotina)
	{
		// A destroyed runner compares equal to null, so a reset host gets a fresh one.
		if (!instancia)
		{
			GameObject go = new GameObject("ExecutorDePlugins");
			Object.DontDestroyOnLoad(go);
			instancia = go.AddComponent<ExecutorDePlugins>();
		}
		instancia.StartCoroutine(rotina);
	}
}
