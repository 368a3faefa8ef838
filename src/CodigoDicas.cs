// DI000 is an undefined tip.
[System.Serializable]
public enum CodigoDicas {
	DI000,
	DI001,
	DI002
}
