using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Names and descriptions of the achievements (Conquista elements of XML/textos) in the current
/// language; "{0}" in a description is the achievement's valor.
/// </summary>
[System.Serializable]
public class TextosConquistas : MonoBehaviour {
	
	private Dictionary<string, string> nomes;
	private Dictionary<string, string> descricoes;
	private Idioma idiomaCarregado;
	
	protected virtual void Atualizar(){
		Idioma idioma = Textos.GetInstance().GetIdioma();
		if(nomes == null || idioma != idiomaCarregado){
			nomes = Textos.CarregarTextos("Conquista", "nome_", idioma);
			descricoes = Textos.CarregarTextos("Conquista", "descricao_", idioma);
			idiomaCarregado = idioma;
		}
	}
	
	public virtual string GetNome(string codigo){
		Atualizar();
		return TextosDicas.Buscar(nomes, codigo);
	}
	
	public virtual string GetDescricaoReplace(string codigo, int valor){
		Atualizar();
		return TextosDicas.Buscar(descricoes, codigo).Replace("{0}", valor.ToString());
	}
}
