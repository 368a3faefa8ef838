using UnityEngine;

/// <summary>
/// Names and descriptions of the achievements (Conquista elements of XML/textos) in the current
/// language; "{0}" in a description is the achievement's valor.
/// </summary>
[System.Serializable]
public class TextosConquistas : MonoBehaviour {
	
	public virtual string GetNome(string codigo){
		return Textos.GetInstance().GetTexto("Conquista", "nome_", codigo);
	}
	
	public virtual string GetDescricaoReplace(string codigo, int valor){
		return Textos.GetInstance().GetTexto("Conquista", "descricao_", codigo).Replace("{0}", valor.ToString());
	}
}
