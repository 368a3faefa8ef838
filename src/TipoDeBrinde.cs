/// <summary>
/// Gift kinds; ESMERALDAS is 0, so ResetarBrinde's default(TipoDeBrinde) gives it.
/// </summary>
[System.Serializable]
public enum TipoDeBrinde {
	ESMERALDAS,
	MOEDAS
}
