// The values index SocialHelper's four board codes (0..3).
[System.Serializable]
public enum PlacaresSociais {
	MELHOR_PONTUACAO,
	MELHOR_DISTANCIA,
	PONTUACAO_TOTAL,
	DISTANCIA_TOTAL
}
