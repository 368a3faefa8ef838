using UnityEngine;

/// <summary>
/// Data of one accessory (hat, outfit or glasses), kept on the accessory's prefab. posicao and
/// rotacao are local to the head; textura is the outfit texture and texturaAO the blend texture
/// that hats and glasses put on the body material.
/// </summary>
[System.Serializable]
public class VisualDoQualario : MonoBehaviour {

	public string codigo;
	public string nome;
	public int preco;
	public TipoDeParteQualario tipo;
	public Vector3 posicao;
	public Vector3 rotacao;
	public Texture2D textura;
	public Texture2D texturaAO;
	public bool ocultarOculos;
	public bool tweetavel;
	public string nomeTwitter;

}
