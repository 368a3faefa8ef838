/*
 * Describes a purchasable vehicle and builds one from the XML/transportes text resource.
 * GetTransportePorCodigo parses that file on every call and fills the fields from its attributes,
 * while GetQualario returns a fixed vehicle built in code.
 */
using System;
using UnityEngine;
using System.Xml;
using UnityScript.Lang;
using System.IO;

[Serializable]
public class Transporte
{
    public bool customizavel ;

    public string  controlador ;

    public int  preco ;

    public string  codigo ;

    public string  prefab ;

    public GameObject  instanciaLoja ;

    public int  yLoja ;

    public float  yPosLoja ;

    public string  labelAnalytics ;

    public string  mEvasaoString ;

    public virtual void  SetClasseControlador( string n )
    {
        controlador = n;
    }

    public virtual string  GetNomeClasseControlador()
    {
        return controlador;
    }

    public static Transporte GetTransportePorCodigo( string c )
    {
        Transporte a = null;
        // Returns null both when the resource is missing and when no element has the requested
        // code.
        TextAsset aXml = UnityEngine.Resources.Load("XML/transportes") as UnityEngine.TextAsset;
        if (aXml != null)
        {
            XmlTextReader reader = new XmlTextReader(new StringReader(aXml.text));
            // With no resolver, the reader does not fetch external DTDs or entities referenced by
            // the XML.
            reader.XmlResolver = null;

            while (reader.Read())
            {
                // Scanning stops at the first Transporte element whose codigo attribute matches,
                // so a duplicate code later in the file is ignored.
                if (reader.Name == "Transporte" && reader.GetAttribute("codigo") == c)
                {
                    a = new Transporte();
                    a.codigo = reader.GetAttribute("codigo");
                    a.preco = UnityBuiltins.parseInt(reader.GetAttribute("preco"));
                    // Boolean.Parse accepts only true or false, ignoring case; a missing attribute
                    // throws ArgumentNullException and any other text throws FormatException.
                    a.customizavel = Boolean.Parse(reader.GetAttribute("customizavel"));
                    // Prefab names are resolved under the Transportes resources folder, so an
                    // attribute value of carro gives Transportes/carro.
                    a.prefab = "Transportes/" + reader.GetAttribute("prefab");
                    a.SetClasseControlador(reader.GetAttribute("controlador"));
                    a.yLoja = UnityBuiltins.parseInt(reader.GetAttribute("yloja"));
                    a.labelAnalytics = reader.GetAttribute("labelAnalytics");
                    a.mEvasaoString = reader.GetAttribute("mEvasao");
                    break;
                }
            }
        }
        else
        {
            Debug.Log("lista de transportes nao disponivel");
        }

        return a;
    }

    /// <summary>
    /// A built-in vehicle that has no XML entry, no prefab and no code, and always uses the
    /// QualarioController controller.
    /// </summary>
    public static Transporte GetQualario()
    {
        Transporte a = new Transporte();
        a.preco = 0;
        a.prefab = String.Empty;
        a.codigo = String.Empty;
        a.customizavel = false;
        a.controlador = "QualarioController";
        return a;
    }
}
