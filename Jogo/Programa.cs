// The start: does Unity's host part (scenes from Cenas, input and screen from the commands below); no game logic.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.Hosting;

public static class Programa
{
	static bool iniciado;
	static int urlsMostradas, logMostrado;

	/// <summary>Arguments: the command file and/or a platform name (RuntimePlatform, default Android).
	/// The system language follows the machine's UI culture.</summary>
	public static int Main(string[] args)
	{
		Host.SystemLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "pt" ? SystemLanguage.Portuguese : SystemLanguage.English;
		string arquivo = null;
		foreach (string a in args)
			if (!char.IsDigit(a[0]) && Enum.TryParse(a, true, out RuntimePlatform plataforma))
				Host.Platform = plataforma;
			else
				arquivo = a;
		using (TextReader comandos = arquivo != null ? File.OpenText(arquivo) : Console.In)
			Executar(comandos, Console.Out);
		return 0;
	}

	/// <summary>Prints what the game handed to the platform since the last call: opened addresses and log lines.</summary>
	static void MostrarPlataforma(TextWriter saida)
	{
		for (; urlsMostradas < Host.OpenedURLs.Count; urlsMostradas++)
			saida.WriteLine("abriu: " + Host.OpenedURLs[urlsMostradas]);
		for (; logMostrado < Host.Log.Count; logMostrado++)
			saida.WriteLine("log: " + Host.Log[logMostrado]);
	}

	/// <summary>
	/// The first call registers the scenes and assets and loads "Splash"; later calls in the same
	/// process go on with the same game. Reads one command a line until the end, `sair` or Application.Quit.
	/// </summary>
	public static void Executar(TextReader comandos, TextWriter saida)
	{
		if (!iniciado)
		{
			iniciado = true;
			Cenas.Registrar();
			Host.LoadScene("Splash");
			Host.Frame();
			MostrarPlataforma(saida);
		}
		string linha;
		while (!Host.QuitRequested && (linha = comandos.ReadLine()) != null)
		{
			string[] p = linha.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (p.Length == 0)
				continue;
			if (p[0] == "sair")
				break;
			try
			{
				if (!Comando(p, saida))
					saida.WriteLine("comando desconhecido: " + linha);
			}
			catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
			{
				saida.WriteLine("comando mal formado: " + linha);
			}
			MostrarPlataforma(saida);
		}
		// Unity writes PlayerPrefs when the application quits.
		PlayerPrefs.Save();
		if (Host.QuitRequested)
			saida.WriteLine("o jogo saiu (Application.Quit)");
	}

	static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	static bool Comando(string[] p, TextWriter saida)
	{
		switch (p[0])
		{
			case "esperar":
				Host.Seconds(F(p[1]));
				return true;
			case "clicar":
				Host.Click(F(p[1]), F(p[2]));
				return true;
			case "arrastar":
				Host.Drag(F(p[1]), F(p[2]), F(p[3]), int.Parse(p[4], CultureInfo.InvariantCulture));
				return true;
			case "tecla":
				Host.Key(Enum.Parse<KeyCode>(p[1], true));
				Host.Frame();
				return true;
			case "botao":
				Host.Button(p[1], p.Length > 2 ? F(p[2]) : 0f);
				Host.Frame();
				return true;
			case "deslizar":
				switch (p[1])
				{
					case "esquerda": Host.Swipe(-200f, 0f); break;
					case "direita": Host.Swipe(200f, 0f); break;
					case "cima": Host.Swipe(0f, 200f); break;
					case "baixo": Host.Swipe(0f, -200f); break;
					default: throw new FormatException();
				}
				return true;
			case "ui":
				if (!Host.ClickUI(p[1]))
					saida.WriteLine("botão não encontrado: " + p[1]);
				Host.Frame();
				return true;
			case "push":
				TipoDeBrinde tipo = p[1] == "moedas" ? TipoDeBrinde.MOEDAS
					: p[1] == "esmeraldas" ? TipoDeBrinde.ESMERALDAS : throw new FormatException();
				PushNotificationsHelper.ReceberNotificacao(tipo, int.Parse(p[2], CultureInfo.InvariantCulture), string.Join(" ", p, 3, p.Length - 3));
				return true;
			case "segundoplano":
				Host.ApplicationPause(true);
				Host.ApplicationPause(false);
				Host.Frame();
				return true;
			case "tela":
				foreach (DrawnControl c in Host.Screen)
					saida.WriteLine(c);
				foreach (string t in Host.UITexts)
					saida.WriteLine("uGUI " + t);
				return true;
		}
		return false;
	}
}
