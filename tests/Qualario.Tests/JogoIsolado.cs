// One game for one test: fresh copies of UnityEngine.dll, Qualario.dll and Jogo.dll in their own
// collectible load context, so the game's static state never leaks between tests.
using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;

public sealed class JogoIsolado : IDisposable
{
	static readonly string[] assembliesDoJogo = { "UnityEngine", "Qualario", "Jogo" };

	sealed class Contexto : AssemblyLoadContext
	{
		public Contexto() : base("JogoIsolado", isCollectible: true) { }

		protected override Assembly Load(AssemblyName nome)
		{
			if (Array.IndexOf(assembliesDoJogo, nome.Name) < 0)
				return null;
			return LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, nome.Name + ".dll"));
		}
	}

	readonly Contexto contexto = new Contexto();

	/// <summary>Folder of the PlayerPrefs file; pass it to a later JogoIsolado to play a restart.</summary>
	public string PastaPrefs { get; }

	public JogoIsolado(string pastaPrefs = null)
	{
		PastaPrefs = pastaPrefs ?? Directory.CreateTempSubdirectory("qualario-").FullName;
		Definir("UnityEngine.Hosting.Host", "PrefsPath", Path.Combine(PastaPrefs, "PlayerPrefs.json"));
	}

	/// <summary>Runs the program's commands (one per string) and returns what it printed.</summary>
	public string Rodar(params string[] comandos)
	{
		var saida = new StringWriter();
		Chamar("Programa", "Executar", new StringReader(string.Join("\n", comandos)), saida);
		return saida.ToString();
	}

	/// <summary>Calls a static method (or reads a static property/field when there is no such method).</summary>
	public object Chamar(string tipo, string metodo, params object[] args)
	{
		Type t = Tipo(tipo);
		foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
		{
			ParameterInfo[] ps = m.GetParameters();
			if (m.Name != metodo || ps.Length != args.Length)
				continue;
			object[] convertidos = new object[args.Length];
			bool serve = true;
			for (int i = 0; i < args.Length && serve; i++)
				serve = Converter(args[i], ps[i].ParameterType, out convertidos[i]);
			if (serve)
				return Invocar(() => m.Invoke(null, convertidos));
		}
		if (args.Length == 0)
		{
			PropertyInfo p = t.GetProperty(metodo, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (p != null)
				return Invocar(() => p.GetValue(null));
			FieldInfo f = t.GetField(metodo, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null)
				return f.GetValue(null);
		}
		throw new MissingMethodException(tipo, metodo);
	}

	/// <summary>Sets a static property or field; enums may be given as their names.</summary>
	public void Definir(string tipo, string propriedade, object valor)
	{
		Type t = Tipo(tipo);
		PropertyInfo p = t.GetProperty(propriedade, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
		if (p != null)
		{
			Converter(valor, p.PropertyType, out object v);
			Invocar(() => { p.SetValue(null, v); return null; });
			return;
		}
		FieldInfo f = t.GetField(propriedade, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
			?? throw new MissingMemberException(tipo, propriedade);
		Converter(valor, f.FieldType, out object w);
		f.SetValue(null, w);
	}

	Type Tipo(string nome)
	{
		foreach (string a in assembliesDoJogo)
		{
			Type t = contexto.LoadFromAssemblyName(new AssemblyName(a)).GetType(nome);
			if (t != null)
				return t;
		}
		throw new TypeLoadException("tipo não encontrado: " + nome);
	}

	static bool Converter(object valor, Type tipo, out object convertido)
	{
		convertido = valor;
		if (valor == null)
			return !tipo.IsValueType;
		if (tipo.IsInstanceOfType(valor))
			return true;
		if (tipo.IsEnum && valor is string s)
		{
			if (!Enum.TryParse(tipo, s, true, out convertido))
				return false;
			return true;
		}
		if (tipo.IsEnum && valor is int n)
		{
			convertido = Enum.ToObject(tipo, n);
			return true;
		}
		if (valor is IConvertible && typeof(IConvertible).IsAssignableFrom(tipo) && !tipo.IsEnum)
		{
			try { convertido = Convert.ChangeType(valor, tipo, System.Globalization.CultureInfo.InvariantCulture); return true; }
			catch (Exception e) when (e is FormatException || e is InvalidCastException) { return false; }
		}
		return false;
	}

	/// <summary>Reflection wraps the game's exceptions; the test should see the game's own.</summary>
	static object Invocar(Func<object> f)
	{
		try { return f(); }
		catch (TargetInvocationException e) when (e.InnerException != null)
		{
			System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			throw;
		}
	}

	public void Dispose()
	{
		contexto.Unload();
	}
}
