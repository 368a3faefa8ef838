/// <summary>
/// Five serializable scenery kinds; INDEFINIDO, numbered 0, is the default value.
/// </summary>
[System.Serializable]
public enum TipoCenario {
	INDEFINIDO,
	CONEXAO,
	RUINAS,
	DESERTO,
	CAVERNA
}
