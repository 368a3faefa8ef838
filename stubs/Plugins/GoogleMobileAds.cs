// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): interstitials that load and play over frames.
using System;
using System.Collections;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs { }

	public class AdRequest
	{
		private AdRequest() { }

		public class Builder
		{
			public AdRequest Build() { return new AdRequest(); }
		}
	}

	public class InterstitialAd
	{
		private const int QuadrosParaCarregar = 10;
		private const int QuadrosDeExibicao = 90;

		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<EventArgs> OnAdClosed;
		// Raised only when a request fails or the player clicks through an ad; every request loads here
		// and nobody clicks one.
#pragma warning disable CS0067
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

		private readonly string adUnitId;
		private bool carregado, destruido;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			ExecutorDePlugins.Executar(Carregar());
		}

		private IEnumerator Carregar()
		{
			for (int i = 0; i < QuadrosParaCarregar; i++)
				yield return null;
			if (destruido)
				yield break;
			carregado = true;
			if (OnAdLoaded != null)
				OnAdLoaded(this, EventArgs.Empty);
		}

		public bool IsLoaded()
		{
			return carregado;
		}

		/// <summary>An interstitial plays once: it is no longer loaded after Show.</summary>
		public void Show()
		{
			carregado = false;
			Debug.Log("Anúncio: exibindo interstitial " + adUnitId);
			ExecutorDePlugins.Executar(Exibir());
		}

		private IEnumerator Exibir()
		{
			for (int i = 0; i < QuadrosDeExibicao; i++)
				yield return null;
			Debug.Log("Anúncio: interstitial fechado");
			if (OnAdClosed != null)
				OnAdClosed(this, EventArgs.Empty);
		}

		public void Destroy()
		{
			destruido = true;
			carregado = false;
		}
	}
}
