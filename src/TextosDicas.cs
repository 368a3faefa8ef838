using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Titles and texts of the tips (Dica elements of XML/textos) in the current language.
/// </summary>
[System.Serializable]
public class TextosDicas : MonoBehaviour {
	
	private Dictionary<string, string> titulos;
	private Dictionary<string, string> textos;
	private Idioma idiomaCarregado;
	
	/// <summary>
	/// Reloads when the language was changed since the last read.
	/// </summary>
	protected virtual void Atualizar(){
		Idioma idioma = Textos.GetInstance().GetIdioma();
		if(titulos == null || idioma != idiomaCarregado){
			titulos = Textos.CarregarTextos("Dica", "titulo_", idioma);
			textos = Textos.CarregarTextos("Dica", "texto_", idioma);
			idiomaCarregado = idioma;
		}
	}
	
	public virtual string GetTitulo(CodigoDicas codigo){
		Atualizar();
		return Buscar(titulos, codigo.ToString());
	}
	
	public virtual string GetTexto(CodigoDicas codigo){
		Atualizar();
		return Buscar(textos, codigo.ToString());
	}
	
	public static string Buscar(Dictionary<string, string> lista, string codigo){
		string texto;
		// A code missing from the file shows as itself.
		return lista.TryGetValue(codigo, out texto) ? texto : codigo;
	}
}
