/*
 * Runs a shop submenu that sells in-app purchases through ComprasPlugin and credits the player
 * with what was bought. Enabling the shop marks it open, starts the plugin with the catalogue and
 * starts a 13-second connection timeout. The plugin reports back through the public callbacks, and
 * each callback moves the shop's state. SetEstadoLoja is where every state change happens. A
 * delivery matches the product code against produtos, which SetupProdutos fills in Awake and
 * ConectouAoServico may replace with the plugin's list.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public partial class MenuLoja : SubMenuPrincipal
{
	/// <summary>
	/// tipoItens is static, so every shop instance shares this value. OnDisable resets it to 0.
	/// </summary>
	public static void SetTipoItens(int tipo)
	{
		tipoItens = tipo;
	}

	/// <summary>
	/// EntregarCompra reads tipoLoja: when it is 1, delivering the ad removal also closes the shop.
	/// OnDisable resets it to 0.
	/// </summary>
	public virtual void SetTipo(int tipo)
	{
		tipoLoja = tipo;
	}

	/// <summary>
	/// Saves the outgoing state in ultimoEstado before overwriting it, so GetUltimoEstadoDaLoja
	/// reports the state from one change earlier. The shop counts as busy (ocupada) in every state
	/// except AGUARDANDO_USUARIO.
	/// </summary>
	protected virtual void SetEstadoLoja(EstadoLoja estado)
	{
		ultimoEstado = estadoDaLoja;
		if (estado == EstadoLoja.AGUARDANDO_USUARIO)
		{
			ocupada = false;
		}
		else
		{
			ocupada = true;
		}
		estadoDaLoja = estado;
	}

	protected virtual EstadoLoja GetEstadoLoja()
	{
		return estadoDaLoja;
	}

	protected virtual EstadoLoja GetUltimoEstadoDaLoja()
	{
		return ultimoEstado;
	}

	/// <summary>
	/// Static, so other code can query it without a reference to the shop. It is true from OnEnable
	/// until OnDisable.
	/// </summary>
	public static bool LojaAberta()
	{
		return lojaAberta;
	}

	/// <summary>
	/// Builds the catalogue here so it exists before OnEnable hands it to the plugin.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		SetupProdutos();
		ultimoEstado = EstadoLoja.INDISPONIVEL;
	}

	public override void OnEnable()
	{
		// Puts the shop in the busy CONECTANDO state before starting the plugin. TimerConexao then
		// works as the connection timeout.
		lojaAberta = true;
		SetEstadoLoja(EstadoLoja.CONECTANDO);
		ComprasPlugin.Inicializar(gameObject, produtos);
		StartCoroutine(TimerConexao());
	}

	public virtual IEnumerator TimerConexao()
	{
		// After 13 seconds, a plugin that still reports not initialized is treated as a failed
		// connection, which makes the shop INDISPONIVEL. If it did initialize, this does nothing.
		yield return new WaitForSeconds(13f);
		if (!ComprasPlugin.Inicializado())
		{
			NaoConectouAoServico("ok");
		}
	}

	public virtual void OnDisable()
	{
		ComprasPlugin.Encerrar();
		tipoLoja = 0;
		tipoItens = 0;
		lojaAberta = false;
	}

	public virtual void SetupProdutos()
	{
		Produto produto = null;
		// Thirteen fixed slots: indices 0 to 5 are coin packs, 6 to 11 are emerald packs, and 12
		// is the ad-removal item that RemoverAds buys by index. Each entry has an internal code,
		// which EntregarCompra matches, plus one code for each store.
		produtos = new Produto[13];
		produto = new Produto();
		produto.quantidade = 10000;
		produto.tipo = TipoProduto.MOEDAS;
		produto.codigo = "p0001";
		produto.codigoGoogleIAB = "mussa3drun_moedas_01";
		produto.codigoAppStore = "com.SolsaRex.QualarioRun.moedas_01";
		produto.consumoImediato = true;
		produtos[0] = produto;
		produto = new Produto();
		produto.quantidade = 50000;
		produto.tipo = TipoProduto.MOEDAS;
		produto.codigo = "p0002";
		produto.codigoGoogleIAB = "mussa3drun_moedas_02";
		produto.codigoAppStore = "com.SolsaRex.QualarioRun.moedas_02";
		produto.consumoImediato = true;
		produtos[1] = produto;
		produto = new Produto();
		produto.quantidade = 130000;
		produto.tipo = TipoProduto.MOEDAS;
		produto.codigo = "p0003";
		produto.codigoGoogleIAB = "mussa3drun_moedas_03";
		produto.codigoAppStore = "com.SolsaRex.QualarioRun.moedas_03";
		produto.consumoImediato = true;
		produtos[2] = produto;
		produto = new Produto();
		produto.quantidade = 300000;
		produto.tipo = TipoProduto.MOEDAS;
		produto.codigo = "p0004";
		produto.codigoGoogleIAB = "mussa3drun_moedas_04";
		produto.codigoAppStore = "com.SolsaRex.QualarioRun.moedas_04";
		produto.consumoImediato = true;
		produtos[3] = produto;
		produto = new Produto();
		produto.quantidade = 1000000;
		produto.tipo = TipoProduto.MOEDAS;
		produto.codigo = "p0005";
		produto.codigoGoogleIAB = "mussa3drun_moedas_05";
		produto.codigoAppStore = "com.SolsaRex.QualarioRun.moedas_05";
		produto.consumoImediato = true;
		produtos[4] = produto;
		produto = new Produto();
		produto.quantidade = 5000000;
		produto.tipo = TipoProduto.MOEDAS;
		produto.codigo = "p0006";
		produto.codigoGoogleIAB = "mussa3drun_moedas_06";
		produto.codigoAppStore = "com.SolsaRex.QualarioRun.moedas_06";
		produto.consumoImediato = true;
		produtos[5] = produto;
		produto = new Produto();
		produto.quantidade = 30;
		produto.tipo = TipoProduto.ESMERALDAS;
		produto.codigo = "p0007";
		produto.codigoGoogleIAB = "mussa3drun_esmeraldas_01";
		produto.codigoAppStore = "com.SolsaRex.QualarioRun.esmeraldas_01";
		produto.consumoImediato = true;
		produtos[6] = produto;
		produto = new Produto();
		produto.quantidade = 150;
		produto.tipo = TipoProduto.ESMERALDAS;
		produto.codigo = "p0008";
		produto.codigoGoogleIAB = "mussa3drun_esmeraldas_02";
		produto.codigoAppStore = "com.SolsaRex.QualarioRun.esmeraldas_02";
		produto.consumoImediato = true;
		produtos[7] = produto;
		produto = new Produto();
		produto.quantidade = 390;
		produto.tipo = TipoProduto.ESMERALDAS;
		produto.codigo = "p0009";
		produto.codigoGoogleIAB = "mussa3drun_esmeraldas_03";
		produto.codigoAppStore = "com.SolsaRex.QualarioRun.esmeraldas_03";
		produto.consumoImediato = true;
		produtos[8] = produto;
		produto = new Produto();
		produto.quantidade = 900;
		produto.tipo = TipoProduto.ESMERALDAS;
		produto.codigo = "p0010";
		produto.codigoGoogleIAB = "mussa3drun_esmeraldas_04";
		produto.codigoAppStore = "com.SolsaRex.QualarioRun.esmeraldas_04";
		produto.consumoImediato = true;
		produtos[9] = produto;
		produto = new Produto();
		produto.quantidade = 3000;
		produto.tipo = TipoProduto.ESMERALDAS;
		produto.codigo = "p0011";
		produto.codigoGoogleIAB = "mussa3drun_esmeraldas_05";
		produto.codigoAppStore = "com.SolsaRex.QualarioRun.esmeraldas_05";
		produto.consumoImediato = true;
		produtos[10] = produto;
		produto = new Produto();
		produto.quantidade = 10000;
		produto.tipo = TipoProduto.ESMERALDAS;
		produto.codigo = "p0012";
		produto.codigoGoogleIAB = "mussa3drun_esmeraldas_06";
		produto.codigoAppStore = "com.SolsaRex.QualarioRun.esmeraldas_06";
		produto.consumoImediato = true;
		produtos[11] = produto;
		produto = new Produto();
		// Unlike the currency packs, this entry sets no quantidade and has consumoImediato false.
		produto.tipo = TipoProduto.ADS;
		produto.codigo = "p0013";
		produto.codigoGoogleIAB = "mussa3drun_remover_anuncios";
		produto.codigoAppStore = "com.SolsaRex.QualarioRun.remover_anuncios";
		produto.consumoImediato = false;
		produtos[12] = produto;
	}

	/// <summary>
	/// Only sets the BUSCANDO_COMPRADOS state and asks the plugin for past purchases. The answer
	/// arrives through RecebeuComprados or NaoRecebeuComprados.
	/// </summary>
	public virtual void ResgatarCompras()
	{
		SetEstadoLoja(EstadoLoja.BUSCANDO_COMPRADOS);
		ComprasPlugin.GetProdutosComprados();
	}

	public virtual void RemoverAds()
	{
		ComprarProduto(produtos[12]);
	}

	/// <summary>
	/// Fetches playerStatus only if it is not already assigned.
	/// </summary>
	public override void Start()
	{
		if (!playerStatus)
		{
			playerStatus = playerInfo.GetPlayerStatus();
		}
	}

	public virtual void ComprarProduto(Produto produto)
	{
		SetEstadoLoja(EstadoLoja.COMPRANDO);
		ComprasPlugin.Comprar(produto);
	}

	/// <summary>
	/// Gifts skip the purchase states entirely. After crediting, the pending gift is reset and the
	/// shop closes.
	/// </summary>
	public virtual void EntregarBrinde(TipoDeBrinde tipo, int qtd)
	{
		if (tipo == TipoDeBrinde.ESMERALDAS)
		{
			EntregarEsmeraldas(qtd);
		}
		if (tipo == TipoDeBrinde.MOEDAS)
		{
			EntregarMoedas(qtd);
		}
		PushNotificationsHelper.ResetarBrinde();
		Fechar();
	}

	/// <summary>
	/// Scans the whole catalogue and delivers every entry whose code matches. For example, "p0008"
	/// credits 150 emeralds. The state always ends at AGUARDANDO_USUARIO, even if no entry matches.
	/// </summary>
	public virtual void EntregarCompra(string codigoProduto)
	{
		SetEstadoLoja(EstadoLoja.ENTREGANDO);
		for (int i = 0; i < produtos.Length; i++)
		{
			if (produtos[i].codigo == codigoProduto)
			{
				if (produtos[i].tipo == TipoProduto.ESMERALDAS)
				{
					EntregarEsmeraldas(produtos[i].quantidade);
				}
				if (produtos[i].tipo == TipoProduto.MOEDAS)
				{
					EntregarMoedas(produtos[i].quantidade);
				}
				// The removeuAds check means ad removal is applied and saved only once, even if
				// the purchase is delivered again.
				if (produtos[i].tipo == TipoProduto.ADS && !PlayerInfo.GetPlayerInfo().removeuAds)
				{
					PlayerInfo.GetPlayerInfo().removeuAds = true;
					PlayerInfo.GetPlayerInfo().Salvar(true, false);
					Anuncios.SetRemoveuAds(true);
					if (tipoLoja == 1)
					{
						Fechar();
					}
				}
			}
		}
		SetEstadoLoja(EstadoLoja.AGUARDANDO_USUARIO);
	}

	/// <summary>
	/// Adds the emeralds, reloads the player status so it reflects the new total, then saves.
	/// </summary>
	public virtual void EntregarEsmeraldas(int qtd)
	{
		playerInfo.AddEsmeraldas(qtd);
		playerInfo.GetPlayerStatus().CarregarDados();
		playerInfo.Salvar(true, true);
	}

	/// <summary>
	/// Same sequence as EntregarEsmeraldas, but for coins.
	/// </summary>
	public virtual void EntregarMoedas(int qtd)
	{
		playerInfo.AddMoedas(qtd);
		playerInfo.GetPlayerStatus().CarregarDados();
		playerInfo.Salvar(true, true);
	}

	/// <summary>
	/// If the main menu still has a submenu open, only this component is disabled, which runs
	/// OnDisable. Otherwise the base close runs.
	/// </summary>
	public override void Fechar()
	{
		if (menuPrincipal.TemSubMenuAberto())
		{
			enabled = false;
		}
		else
		{
			base.Fechar();
		}
	}

	/// <summary>
	/// Plugin callback. The id is treated as the internal code, compared with produtos[i].codigo.
	/// </summary>
	public virtual void SucessoNaCompra(string idProduto)
	{
		EntregarCompra(idProduto);
	}

	public virtual void FalhouNaCompra(string msg)
	{
		SetEstadoLoja(EstadoLoja.AGUARDANDO_USUARIO);
	}

	public virtual void Consumiu(string msg)
	{
		SetEstadoLoja(EstadoLoja.AGUARDANDO_USUARIO);
	}

	public virtual void NaoConsumiu(string msg)
	{
		SetEstadoLoja(EstadoLoja.AGUARDANDO_USUARIO);
	}

	/// <summary>
	/// Replaces the whole catalogue with the plugin's array. Later EntregarCompra lookups and
	/// RemoverAds' index 12 then use this array.
	/// </summary>
	public virtual void RecebeuDisponiveis(Produto[] prdts)
	{
		produtos = prdts;
		SetEstadoLoja(EstadoLoja.AGUARDANDO_USUARIO);
	}

	public virtual void NaoRecebeuDisponiveis(string msg)
	{
		SetEstadoLoja(EstadoLoja.INDISPONIVEL);
	}

	/// <summary>
	/// The state passes through BUSCANDO and goes straight to AGUARDANDO_USUARIO, because
	/// RecebeuDisponiveis is called right away.
	/// </summary>
	public virtual void ConectouAoServico(string msg)
	{
		SetEstadoLoja(EstadoLoja.BUSCANDO);
		RecebeuDisponiveis(ComprasPlugin.GetProdutosDisponiveis());
	}

	public virtual void NaoConectouAoServico(string msg)
	{
		SetEstadoLoja(EstadoLoja.INDISPONIVEL);
	}

	/// <summary>
	/// Coroutine: after half a second, shows PRODUTO_JA_ADQUIRIDO for 2 seconds, then returns to
	/// waiting for the user.
	/// </summary>
	public virtual IEnumerator ProdutoJaAdquirido(string msg)
	{
		yield return new WaitForSeconds(0.5f);
		SetEstadoLoja(EstadoLoja.PRODUTO_JA_ADQUIRIDO);
		yield return new WaitForSeconds(2f);
		SetEstadoLoja(EstadoLoja.AGUARDANDO_USUARIO);
	}

	public virtual void RecebeuComprados(string msg)
	{
	}

	public virtual void NaoRecebeuComprados(string msg)
	{
		StartCoroutine(NenhumProdutoEncontrado());
	}

	/// <summary>
	/// Shows COMPRAS_NAO_ENCONTRADAS for one second before returning to waiting.
	/// </summary>
	public virtual IEnumerator NenhumProdutoEncontrado()
	{
		SetEstadoLoja(EstadoLoja.COMPRAS_NAO_ENCONTRADAS);
		yield return new WaitForSeconds(1f);
		SetEstadoLoja(EstadoLoja.AGUARDANDO_USUARIO);
	}

	/// <summary>
	/// Being an IEnumerator, this has an effect only when started with StartCoroutine. It shows
	/// COMPRAS_RESGATADAS for one second.
	/// </summary>
	public virtual IEnumerator ComprasResgatadas(string msg)
	{
		SetEstadoLoja(EstadoLoja.COMPRAS_RESGATADAS);
		yield return new WaitForSeconds(1f);
		SetEstadoLoja(EstadoLoja.AGUARDANDO_USUARIO);
	}
}
