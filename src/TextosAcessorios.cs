using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Names of the accessories: hats, outfits and glasses (Acessorio elements of XML/textos) in the
/// current language.
/// </summary>
[System.Serializable]
public class TextosAcessorios : MonoBehaviour {
	
	private Dictionary<string, string> nomes;
	private Idioma idiomaCarregado;
	
	public virtual string GetNome(string codigo){
		Idioma idioma = Textos.GetInstance().GetIdioma();
		if(nomes == null || idioma != idiomaCarregado){
			nomes = Textos.CarregarTextos("Acessorio", "nome_", idioma);
			idiomaCarregado = idioma;
		}
		return TextosDicas.Buscar(nomes, codigo);
	}
}
