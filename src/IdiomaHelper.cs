/*
 * Applies the device language once at start. Portuguese switches the options and the loaded texts,
 * and any other language keeps the current setting. The helper then destroys its own GameObject.
 */
using System;
using UnityEngine;

[Serializable]
public class IdiomaHelper : MonoBehaviour
{
    public virtual void  Start()
    {
        AlterarIdioma(UnityEngine.Application.systemLanguage);
    }

    public virtual void  AlterarIdioma( UnityEngine.SystemLanguage idioma )
    {
        if (idioma == UnityEngine.SystemLanguage.Portuguese)
        {
            Opcoes.GetOpcoes().SetIdioma(Idioma.PORTUGUESE);
            Textos.TrocarIdioma(Opcoes.GetOpcoes().GetIdioma());
        }

        Destroy(gameObject);
    }
}
