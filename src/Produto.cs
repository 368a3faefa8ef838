using System;

/// <summary>
/// A store product. The price, name and description come from the store (ComprasPlugin); preco
/// stays empty until the store gives one, and GUILoja then shows the product as unavailable.
/// </summary>
[Serializable]
public class Produto
{
	public string codigo;
	public string codigoGoogleIAB;
	public string codigoAppStore;
	public string codigoOuya;
	public string preco;
	public string nome;
	public string descricao;
	public int quantidade;
	public TipoProduto tipo;
	public bool consumoImediato;

	public Produto()
	{
		codigo = string.Empty;
		codigoGoogleIAB = string.Empty;
		codigoAppStore = string.Empty;
		codigoOuya = string.Empty;
		preco = string.Empty;
		nome = string.Empty;
		descricao = string.Empty;
	}

	/// <summary>
	/// The quantity with group separators, e.g. 10000 gives "10,000" (separator of the current
	/// culture).
	/// </summary>
	public virtual string GetQuantidadeString()
	{
		return quantidade.ToString("#,0");
	}
}
