using UnityEngine;
using System;
using System.IO;
using System.Xml;
using System.Collections.Generic;

/// <summary>
/// The game's texts in the current language, read from the Resources asset XML/textos. Each text
/// element carries one attribute per language (en, pt); "{0}" marks where a value goes.
/// </summary>
[System.Serializable]
public class Textos {
	
	[System.NonSerialized]
	private static Textos textos;
	
	private Idioma idioma;
	private Dictionary<string, Dictionary<string, string>> listas;
	
	/// <summary>
	/// Created on first use in the language of the current options.
	/// </summary>
	public static Textos GetInstance(){
		if(textos == null){
			textos = new Textos();
			textos.Carregar(Opcoes.GetOpcoes().GetIdioma());
		}
		return textos;
	}
	
	public static void TrocarIdioma(Idioma i){
		GetInstance().Carregar(i);
	}
	
	protected virtual void Carregar(Idioma i){
		idioma = i;
		listas = new Dictionary<string, Dictionary<string, string>>();
	}
	
	public virtual string GetTexto(TextosEnum t){
		return GetTexto(t.ToString());
	}
	
	public virtual string GetTextoReplace(TextosEnum t, string valor){
		return GetTexto(t).Replace("{0}", valor);
	}
	
	/// <summary>
	/// The share text of a run; the latifas are named only when the run caught any.
	/// </summary>
	public virtual string GetTextoTwitter(int distancia, int latifas, int pontos){
		string texto = latifas > 0 ? GetTexto("TWITTER_LATIFAS") : GetTexto("TWITTER");
		return texto.Replace("{0}", distancia.ToString()).Replace("{1}", latifas.ToString()).Replace("{2}", pontos.ToString());
	}
	
	/// <summary>
	/// The share text of an accessory, already escaped for the query string of the share address.
	/// </summary>
	public virtual string GetTextoTwitterAcessorios(string nomeTwitter, TipoDeParteQualario tipo){
		string texto = GetTexto("TWITTER_" + tipo.ToString()).Replace("{0}", nomeTwitter);
		return Uri.EscapeDataString(texto);
	}
	
	protected virtual string GetTexto(string id){
		return GetTexto("Texto", string.Empty, id);
	}
	
	/// <summary>
	/// The text of an element of XML/textos (Texto, Dica, Conquista, Transporte, Acessorio) in the
	/// current language, each kind read once per language; an id missing from the file shows as itself.
	/// </summary>
	public virtual string GetTexto(string elemento, string campo, string id){
		Dictionary<string, string> lista;
		if(!listas.TryGetValue(elemento + campo, out lista))
			listas[elemento + campo] = lista = CarregarTextos(elemento, campo, idioma);
		string texto;
		return lista.TryGetValue(id, out texto) ? texto : id;
	}
	
	/// <summary>
	/// Reads every element named elemento from XML/textos: its id and the attribute campo + the
	/// language's suffix (campo "" gives "en"/"pt", campo "nome_" gives "nome_en"/"nome_pt").
	/// </summary>
	private static Dictionary<string, string> CarregarTextos(string elemento, string campo, Idioma i){
		Dictionary<string, string> lista = new Dictionary<string, string>();
		TextAsset aXml = Resources.Load("XML/textos") as TextAsset;
		if(aXml == null){
			Debug.Log("textos nao disponiveis");
			return lista;
		}
		
		string atributo = campo + SufixoDoIdioma(i);
		XmlTextReader reader = new XmlTextReader(new StringReader(aXml.text));
		reader.XmlResolver = null;
		while(reader.Read()){
			if(reader.NodeType == XmlNodeType.Element && reader.Name == elemento)
				lista[reader.GetAttribute("id")] = reader.GetAttribute(atributo);
		}
		reader.Close();
		return lista;
	}
	
	private static string SufixoDoIdioma(Idioma i){
		if(i == Idioma.PORTUGUESE)
			return "pt";
		return "en";
	}
}
