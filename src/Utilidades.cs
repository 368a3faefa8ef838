/*
 * Groups shared helpers: flag conversions, the platform-specific product list for in-app
 * purchases, interface sounds and cursor control. Each sound method loads its clip from Resources
 * on first use, caches it in a static field and plays it at the camera position through TocarSom.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class Utilidades : MonoBehaviour
{
    [NonSerialized]
    private static AudioClip somDeClique;

    [NonSerialized]
    private static AudioClip somDeAlternarBotoes;

    [NonSerialized]
    private static AudioClip somDeComprar;

    [NonSerialized]
    private static AudioClip somDeEquipar;

    [NonSerialized]
    private static AudioClip somDeDesequipar;

    [NonSerialized]
    private static AudioClip somDeAbrirFecharMenu;

    public static int BooleanToInt(bool vl)
    {
        if (vl)
        {
            return 1;
        }
        else
        {
            return 0;
        }
    }

    public static bool FloatToBoolean(float vl)
    {
        // Only values strictly above 0.5 count as true: 0.5 gives false and 0.51 gives true.
        if (vl > 0.5f)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Builds the product list by string concatenation, with z placing a comma before every item
    /// after the first. Two Android products a and b give {"produtos": [{"produtoSku":
    /// "a"},{"produtoSku": "b"}] }, and no products give {"produtos": [] }. OUYA uses the
    /// identifier key with codigoOuya, iOS gives a bare array such as ["a","b"], and any other
    /// platform gets an empty string.
    /// </summary>
    public static string GetCodigoDosProdutosJSONString(Produto[] produtos)
    {
        string result = String.Empty;

        int z = 0;

        #region IOS - ANDROID

        // OUYA builds run as Android, so GameInfo's Android type picks the store before the
        // generic Android branch.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (GameInfo.GetTipoAndroid() == TipoAndroid.OUYA)
            {
                result = "{\"produtos\": [";

                foreach (Produto item in produtos)
                {
                    if (z > 0) 
                        result += ",";

                    result += "{\"identifier\": \"" + item.codigoOuya + "\"" + "}";
                    z++;
                }

                result += "] }";
            }
            else
            {
                result = "{\"produtos\": [";

                foreach (Produto item in produtos)
                {
                    if (z > 0) 
                        result += ",";

                    result += "{\"produtoSku\": \"" + item.codigoGoogleIAB + "\"" + "}";
                    z++;
                }

                result += "] }";
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            result = "[";

            foreach (Produto item in produtos)
            {
                if (z > 0)   
                    result += ",";

                result += "\"" + item.codigoAppStore + "\"";
                z += 1;
            }

            result += "]";
        }

        #endregion

        return result;
    }

    private static void  TocarSom( AudioClip a , float v )
    {
        // PlayClipAtPoint creates a temporary AudioSource at the camera position and plays the
        // clip at volume v, which ranges from 0 to 1.
        AudioSource.PlayClipAtPoint(a, GameManager.GetCamera().transform.position, v);
    }

    public static void  SomDeClique()
    {
        // If the load fails, the field stays null and the load is tried again on the next call.
        // The click plays at half volume and the other sounds at full volume.
        if (somDeClique == null) somDeClique = UnityEngine.Resources.Load(@"Audio/Interface/som_de_clique") as UnityEngine.AudioClip;

        TocarSom(somDeClique, 0.5f);
    }

    public static void  SomDeAlternarBotoes()
    {
        if (somDeAlternarBotoes == null) somDeAlternarBotoes = UnityEngine.Resources.Load(@"Audio/Interface/som_de_alternar_botoes") as UnityEngine.AudioClip;
        TocarSom(somDeAlternarBotoes, 1);
    }

    public static void  SomDeComprar()
    {
        if (somDeComprar == null) somDeComprar = UnityEngine.Resources.Load(@"Audio/Interface/som_de_comprar") as UnityEngine.AudioClip;
        TocarSom(somDeComprar, 1);
    }

    public static void  SomDeEquipar()
    {
        if (somDeEquipar == null) somDeEquipar = UnityEngine.Resources.Load(@"Audio/Interface/som_de_equipar") as UnityEngine.AudioClip;
        TocarSom(somDeEquipar, 1);
    }

    public static void  SomDeDesequipar()
    {
        if (somDeDesequipar == null) somDeDesequipar = UnityEngine.Resources.Load(@"Audio/Interface/som_de_desequipar") as UnityEngine.AudioClip;
        TocarSom(somDeDesequipar, 1);
    }

    public static void  SomDeAbrirFecharMenu()
    {
        if (somDeAbrirFecharMenu == null) somDeAbrirFecharMenu = UnityEngine.Resources.Load(@"Audio/Interface/abrir_fechar_menu") as UnityEngine.AudioClip;
        TocarSom(somDeAbrirFecharMenu, 1);
    }

    public static string GetHashtagDaPlataforma()
    {
        // Always returns the same value, whatever the running platform.
        return "GooglePlay";
    }

    public static void  OcultarCursor()
    {
        Cursor.visible = false;
        // Locked holds the cursor at the centre of the game view; MostrarCursor undoes both
        // settings.
        Cursor.lockState = CursorLockMode.Locked;
    }

    public static void  MostrarCursor()
    {
        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.None;
    }
}
