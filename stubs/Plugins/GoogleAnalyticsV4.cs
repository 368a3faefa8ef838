// Stand-in for the Google Analytics V4 plugin (GoogleAnalyticsV4 component, EventHitBuilder): records and logs what it is sent.
using System.Collections.Generic;
using UnityEngine;

public class EventHitBuilder
{
	private string categoria = string.Empty, acao = string.Empty, rotulo = string.Empty;

	public EventHitBuilder SetEventCategory(string eventCategory) { categoria = eventCategory; return this; }

	public EventHitBuilder SetEventAction(string eventAction) { acao = eventAction; return this; }

	public EventHitBuilder SetEventLabel(string eventLabel) { rotulo = eventLabel; return this; }

	public string GetEventCategory() { return categoria; }

	public string GetEventAction() { return acao; }

	public string GetEventLabel() { return rotulo; }
}

public class GoogleAnalyticsV4 : MonoBehaviour
{
	/// <summary>Every hit sent, in order: "screen: name" or "event: category/action/label".</summary>
	public static readonly List<string> Enviados = new List<string>();

	public void LogScreen(string title)
	{
		Registrar("screen: " + title);
	}

	public void LogEvent(EventHitBuilder builder)
	{
		Registrar("event: " + builder.GetEventCategory() + "/" + builder.GetEventAction() + "/" + builder.GetEventLabel());
	}

	private static void Registrar(string linha)
	{
		Enviados.Add(linha);
		Debug.Log("Analytics " + linha);
	}
}
