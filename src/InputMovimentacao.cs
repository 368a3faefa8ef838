// 0 stands for "no input" (PlayerController.GetInpt returns 0), so the first member is 1.
[System.Serializable]
public enum InputMovimentacao {
	ESQUERDA = 1,
	DIREITA,
	CIMA
}
