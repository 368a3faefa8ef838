/*
 * Shows the localized loading text and waits half a second. It then shows an ad banner if one is
 * available, or otherwise loads the "jogo" scene after another second.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

[Serializable]
public class GUITelaDeLoading : MonoBehaviour
{
    public GameObject qualarioCorrendo;

    public Text textoGUI;

    private Textos textos;

    private bool mostrarBtFechar;

    private bool permitirAnuncioReserva;

    public virtual void Awake()
    {
        textos = Textos.GetInstance();
        Anuncios.SetGameObjectResp(gameObject);
    }

    public virtual IEnumerator Start()
    {
        textoGUI.text = textos.GetTexto(TextosEnum.CARREGANDO) + "...";
        yield return new WaitForSeconds(0.5f);
        // With a banner shown, nothing here loads the scene; loading waits for a
        // FechouInterstitial call.
        if (Anuncios.TemHelper() && Anuncios.TemBannerDisponivel())
        {
            Anuncios.MostrarBanner();
        }
        else
        {
            yield return new WaitForSeconds(0.5f);
            StartCoroutine(CarregarMenu());
        }
    }

    public virtual void FechouInterstitial(string msg)
    {
        StartCoroutine(CarregarMenu());
    }

    public virtual IEnumerator CarregarMenu()
    {
        // Adds half a second before LoadScene, so the path without a banner waits 1.5 s in total.
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("jogo");
    }
}
