/// <summary>
/// Accessory slots; each name prefixed with TWITTER_ selects an accessory's share text.
/// </summary>
[System.Serializable]
public enum TipoDeParteQualario {
	COBERTURA,
	ROUPA,
	OCULOS
}
