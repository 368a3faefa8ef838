using UnityEngine;

/// <summary>
/// Titles and texts of the tips (Dica elements of XML/textos) in the current language.
/// </summary>
[System.Serializable]
public class TextosDicas : MonoBehaviour {
	
	public virtual string GetTitulo(CodigoDicas codigo){
		return Textos.GetInstance().GetTexto("Dica", "titulo_", codigo.ToString());
	}
	
	public virtual string GetTexto(CodigoDicas codigo){
		return Textos.GetInstance().GetTexto("Dica", "texto_", codigo.ToString());
	}
}
