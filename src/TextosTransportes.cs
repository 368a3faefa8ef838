using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Names of the vehicles (Transporte elements of XML/textos) in the current language.
/// </summary>
[System.Serializable]
public class TextosTransportes : MonoBehaviour {
	
	private Dictionary<string, string> nomes;
	private Idioma idiomaCarregado;
	
	public virtual string GetNome(string codigoVeiculo){
		Idioma idioma = Textos.GetInstance().GetIdioma();
		if(nomes == null || idioma != idiomaCarregado){
			nomes = Textos.CarregarTextos("Transporte", "nome_", idioma);
			idiomaCarregado = idioma;
		}
		return TextosDicas.Buscar(nomes, codigoVeiculo);
	}
}
