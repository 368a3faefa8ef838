using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// The achievements listed in the Resources asset XML/conquistas. Reached codes are kept joined in
/// PlayerInfo.conquistas; the codes have a fixed width (CQ01..CQ10) so none is part of another.
/// </summary>
[System.Serializable]
public class SistemaConquistas : MonoBehaviour {
	
	private TextosConquistas textosConquistas;
	
	/// <summary>
	/// Every achievement in file order, each marked conquistada when its code is already stored.
	/// </summary>
	public virtual Conquista[] GetConquistas(){
		Conquista[] lista = CarregarConquistas();
		string conquistadas = PlayerInfo.GetPlayerInfo().conquistas;
		foreach(Conquista conquista in lista)
			conquista.conquistada = conquistadas.Contains(conquista.codigo);
		return lista;
	}
	
	/// <summary>
	/// The component is added on the first call and reused afterwards.
	/// </summary>
	public virtual TextosConquistas GetTextosConquistas(){
		if(!textosConquistas)
			textosConquistas = gameObject.AddComponent(typeof(TextosConquistas)) as TextosConquistas;
		return textosConquistas;
	}
	
	/// <summary>
	/// Checks the finished run (and the totals it was already added to) against every achievement
	/// not reached yet. The new ones are stored in PlayerInfo and, when signed in, unlocked on the
	/// social platform. Returns null when the run reached none.
	/// </summary>
	public virtual Conquista[] ChecarSeConquistou(){
		PlayerInfo playerInfo = PlayerInfo.GetPlayerInfo();
		List<Conquista> novas = new List<Conquista>();
		
		foreach(Conquista conquista in GetConquistas()){
			if(!conquista.conquistada && ValorAlcancado(playerInfo, conquista.tipo) >= conquista.valor){
				conquista.conquistada = true;
				playerInfo.conquistas += conquista.codigo;
				if(SocialHelper.Logado())
					PlataformasSociais.DesbloquearConquista(conquista.GetCodigoSocial());
				novas.Add(conquista);
			}
		}
		
		if(novas.Count == 0)
			return null;
		return novas.ToArray();
	}
	
	/// <summary>
	/// msg: social codes separated by commas. Each matching achievement is stored as reached.
	/// </summary>
	public static void SincronizarConquistas(string msg){
		PlayerInfo playerInfo = PlayerInfo.GetPlayerInfo();
		List<string> codigosSociais = new List<string>();
		foreach(string codigo in msg.Split(','))
			codigosSociais.Add(codigo.Trim());
		
		foreach(Conquista conquista in CarregarConquistas()){
			if(codigosSociais.Contains(conquista.GetCodigoSocial()) && !playerInfo.conquistas.Contains(conquista.codigo))
				playerInfo.conquistas += conquista.codigo;
		}
	}
	
	/// <summary>
	/// The run's results for the one-run kinds, the lifetime totals for the *_TOTAL(S) kinds.
	/// </summary>
	protected static int ValorAlcancado(PlayerInfo playerInfo, string tipo){
		switch(tipo){
			case "DISTANCIA": return playerInfo.distancia;
			case "MOEDAS": return playerInfo.moedasColetadas;
			case "ESMERALDAS": return playerInfo.esmeraldasColetadas;
			case "PONTOS": return playerInfo.pontos;
			case "DISTANCIA_TOTAL": return playerInfo.GetDistanciaTotal();
			case "MOEDAS_TOTAIS": return playerInfo.GetMoedasTotais();
			case "PONTOS_TOTAIS": return playerInfo.GetPontosTotais();
		}
		return 0;
	}
	
	protected static Conquista[] CarregarConquistas(){
		List<Conquista> lista = new List<Conquista>();
		TextAsset aXml = Resources.Load("XML/conquistas") as TextAsset;
		if(aXml == null){
			Debug.Log("lista de conquistas nao disponivel");
			return lista.ToArray();
		}
		
		XmlTextReader reader = new XmlTextReader(new StringReader(aXml.text));
		reader.XmlResolver = null;
		while(reader.Read()){
			if(reader.NodeType == XmlNodeType.Element && reader.Name == "Conquista"){
				Conquista conquista = new Conquista();
				conquista.codigo = reader.GetAttribute("codigo");
				conquista.tipo = reader.GetAttribute("tipo");
				conquista.valor = int.Parse(reader.GetAttribute("valor"));
				conquista.premio = int.Parse(reader.GetAttribute("premio"));
				conquista.escondida = Boolean.Parse(reader.GetAttribute("escondida"));
				conquista.SetCodigoSocial(reader.GetAttribute("social"));
				// Icon registered by the host under GUI/Conquistas/<codigo>; none leaves it empty.
				conquista.img = Resources.Load("GUI/Conquistas/" + conquista.codigo) as Texture2D;
				lista.Add(conquista);
			}
		}
		reader.Close();
		return lista.ToArray();
	}
}
