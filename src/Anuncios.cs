/*
 * Keeps one persistent interstitial ad behind static methods. SolicitarBanner creates and loads an
 * InterstitialAd, and the load and failure handlers clear the pending flag. Closing the ad
 * destroys it and sends FechouInterstitial to the GameObject registered with SetGameObjectResp.
 * The removeuAds flag blocks new requests and makes TemBannerDisponivel report false.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

[Serializable]
public class Anuncios : MonoBehaviour
{
    [NonSerialized]
    private static Anuncios anunciosHelper;

    private bool temBanner ;

    public const string  adUnitId = "YOUR_AD_UNIT_ID";

    private InterstitialAd interstitial ;

    private AdRequest request;

    private bool aguardandoResp;

    private GameObject respGO;

    private bool removeuAds;

    public static void  SetGameObjectResp( GameObject go )
    {
        if (anunciosHelper)
        {
            anunciosHelper.respGO = go;
        }
    }

    public static void  SetRemoveuAds( bool vl )
    {
        if (anunciosHelper)
        {
            anunciosHelper.removeuAds = vl;
        }
    }

    public static bool RemoveuAds()
    {
        // Returns false when no helper exists yet, instead of reading a null instance.
        return anunciosHelper && anunciosHelper.removeuAds;
    }

    public static bool TemBannerDisponivel()
    {
        if (anunciosHelper.removeuAds)   return false;

        return anunciosHelper.interstitial != null && anunciosHelper.interstitial.IsLoaded();
    }

    public static bool TemHelper()
    {
        return anunciosHelper;
    }

    public virtual void  Awake()
    {
        // The first instance to wake becomes the shared helper; any later copy, for example one
        // loaded again with a scene, destroys its own GameObject.
        if (!anunciosHelper)
        {
            anunciosHelper = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static void  SolicitarBanner()
    {
        // Three guards stop a request: ads removed, an interstitial already loaded, or a load
        // still awaiting its callback; aguardandoResp stays true until HandleOnAdLoaded or
        // HandleOnAdFailedToLoad clears it.
        if (anunciosHelper.removeuAds) return;

        if (TemBannerDisponivel())   return;

        if (anunciosHelper.aguardandoResp) return;

            // Instantiate InterstitialAd object & register events
            if (anunciosHelper.interstitial != null)
            anunciosHelper.interstitial.Destroy();
            // Any previous interstitial was destroyed just above, so each request builds a fresh
            // object and attaches its handlers to that object only.
            anunciosHelper.interstitial = new InterstitialAd(adUnitId);
            anunciosHelper.interstitial.OnAdLoaded += anunciosHelper.HandleOnAdLoaded;
            anunciosHelper.interstitial.OnAdFailedToLoad += anunciosHelper.HandleOnAdFailedToLoad;
            anunciosHelper.interstitial.OnAdClosed += (sender, args) => anunciosHelper.HandleOnAdClosed();
            anunciosHelper.interstitial.OnAdLeavingApplication += (sender, args) => anunciosHelper.HandleOnAdLeavingApplication();

            // load interstitial
            anunciosHelper.request = new AdRequest.Builder().Build();
            anunciosHelper.interstitial.LoadAd(anunciosHelper.request);

            // set state
            anunciosHelper.aguardandoResp = true;
    }

    public static void  MostrarBanner()
    {
            anunciosHelper.interstitial.Show();
    }

    public virtual void  TemBanner( string msg )
    {
        temBanner = true;
    }

    public virtual void  FechouBanner( string msg )
    {
        temBanner = false;

            anunciosHelper.interstitial.Destroy();

        if (respGO)
        {
            // SendMessage calls a FechouInterstitial method on the registered object's components,
            // passing the string argument.
            respGO.SendMessage("FechouInterstitial", "ok");
        }
    }

    public virtual void  ClicouNoBanner( string msg )
    {
        FechouBanner("ok");
    }

    public virtual void  DeuErro( string msg )
    {
        temBanner = false;
    }
	
	public virtual void  HandleOnAdLoaded( object sender , EventArgs args )
    {
        anunciosHelper.aguardandoResp = false;

        TemBanner("ok");
    }

    public virtual void  HandleOnAdFailedToLoad( object sender , AdFailedToLoadEventArgs args )
    {
        anunciosHelper.aguardandoResp = false;

        DeuErro("ok");
    }

    public virtual void  HandleOnAdClosed()
    {
        FechouBanner("ok");
    }

    public virtual void  HandleOnAdLeavingApplication()
    {
        if (interstitial != null)
        interstitial.Destroy ();
    }

    public virtual void  Start()
    {
        // Keeps the helper and its loaded ad alive across scene loads.
        DontDestroyOnLoad(gameObject);
    }
}
