// MenuOptions.TrocarIdioma wraps over the values 0..Length-1, so they stay contiguous.
[System.Serializable]
public enum Idioma {
	ENGLISH,
	PORTUGUESE
}
