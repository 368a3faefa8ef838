/// <summary>
/// Three serializable end-of-game screen values; PLACARES, numbered 0, is the default.
/// </summary>
[System.Serializable]
public enum TelasFimDeJogo {
	PLACARES,
	CONQUISTAS,
	CAMELO_BLINDADO
}
