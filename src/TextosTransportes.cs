using UnityEngine;

/// <summary>
/// Names of the vehicles (Transporte elements of XML/textos) in the current language.
/// </summary>
[System.Serializable]
public class TextosTransportes : MonoBehaviour {
	
	public virtual string GetNome(string codigoVeiculo){
		return Textos.GetInstance().GetTexto("Transporte", "nome_", codigoVeiculo);
	}
}
