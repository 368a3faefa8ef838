using UnityEngine;

/// <summary>
/// Names of the accessories: hats, outfits and glasses (Acessorio elements of XML/textos) in the
/// current language.
/// </summary>
[System.Serializable]
public class TextosAcessorios : MonoBehaviour {
	
	public virtual string GetNome(string codigo){
		return Textos.GetInstance().GetTexto("Acessorio", "nome_", codigo);
	}
}
