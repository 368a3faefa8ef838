/// <summary>
/// Two serializable Android target values; GOOGLE_PLAY, numbered 0, is the default.
/// </summary>
[System.Serializable]
public enum TipoAndroid {
	GOOGLE_PLAY,
	OUYA
}
