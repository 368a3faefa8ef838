/// <summary>
/// Serializable product kinds; MOEDAS, numbered 0, is the default value.
/// </summary>
[System.Serializable]
public enum TipoProduto {
	MOEDAS,
	ESMERALDAS,
	ADS
}
