// Stand-in for the in-app billing plugin (ComprasPlugin): a store that answers unpaid unless a test approved the payment.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public class ComprasPlugin
{
	private const int QuadrosDeResposta = 5;

	private static GameObject respGO;
	private static Produto[] produtosDaLoja;
	private static bool conectado;
	// Bumped by every Inicializar and Encerrar, so answers of a closed session are dropped.
	private static int sessao;
	private static bool pagamentoAprovado;
	// Codes of the non-consumables bought, as the store's account keeps them.
	private static readonly List<string> comprados = new List<string>();

	/// <summary>
	/// Test hook, called only by tests: the next Comprar is paid. Nothing else approves a payment.
	/// </summary>
	public static void AprovarPagamento()
	{
		pagamentoAprovado = true;
	}

	public static void Inicializar(GameObject go, Produto[] produtos)
	{
		respGO = go;
		produtosDaLoja = produtos;
		conectado = false;
		int s = ++sessao;
		ExecutorDePlugins.Executar(Responder(s, delegate
		{
			conectado = true;
			respGO.SendMessage("ConectouAoServico", "ok");
		}));
	}

	public static bool Inicializado()
	{
		return conectado;
	}

	public static void Encerrar()
	{
		conectado = false;
		respGO = null;
		sessao++;
	}

	/// <summary>The products given to Inicializar, with price, name and description from the store's catalog.</summary>
	public static Produto[] GetProdutosDisponiveis()
	{
		string caminho = Path.Combine(System.AppContext.BaseDirectory, "Plugins", "catalogo-compras.json");
		using (JsonDocument catalogo = JsonDocument.Parse(File.ReadAllText(caminho)))
		{
			foreach (Produto p in produtosDaLoja)
			{
				JsonElement item;
				if (catalogo.RootElement.TryGetProperty(p.codigo, out item))
				{
					p.preco = item.GetProperty("preco").GetString();
					p.nome = item.GetProperty("nome").GetString();
					p.descricao = item.GetProperty("descricao").GetString();
				}
			}
		}
		return produtosDaLoja;
	}

	public static void Comprar(Produto produto)
	{
		int s = sessao;
		ExecutorDePlugins.Executar(Responder(s, delegate
		{
			if (!conectado)
				respGO.SendMessage("FalhouNaCompra", "servico desconectado");
			else if (!produto.consumoImediato && comprados.Contains(produto.codigo))
				respGO.SendMessage("ProdutoJaAdquirido", produto.codigo);
			else if (!pagamentoAprovado)
				respGO.SendMessage("FalhouNaCompra", "pagamento recusado");
			else
			{
				pagamentoAprovado = false;
				if (!produto.consumoImediato)
					comprados.Add(produto.codigo);
				respGO.SendMessage("SucessoNaCompra", produto.codigo);
			}
		}));
	}

	public static void GetProdutosComprados()
	{
		int s = sessao;
		ExecutorDePlugins.Executar(Responder(s, delegate
		{
			if (comprados.Count == 0)
			{
				respGO.SendMessage("NaoRecebeuComprados", "ok");
				return;
			}
			foreach (string codigo in comprados)
				respGO.SendMessage("SucessoNaCompra", codigo);
			respGO.SendMessage("ComprasResgatadas", "ok");
		}));
	}

	// Waits a few frames (never seconds: the in-game store runs at timeScale 1e-7), then answers
	// unless the session was closed meanwhile.
	private static IEnumerator Responder(int s, System.Action resposta)
	{
		for (int i = 0; i < QuadrosDeResposta; i++)
			yield return null;
		if (s == sessao && respGO)
			resposta();
	}
}
