// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): interstitials that load and play over frames.
using System;
using System.Collections;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdFailedToLoadEventArgs : EventArgs
	{
		public string Message { get; set; }
	}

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
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdClosed;
		// Raised only when the player clicks through an ad; nobody clicks one here.
#pragma warning disable CS0067
		public event EventHandler<EventArgs> OnAdLeavingApplication;
#pragma warning restore CS0067

		private readonly string adUnitId;
		private bool carregando, carregado, exibindo, destruido;

		public InterstitialAd(string adUnitId)
		{
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request)
		{
			if (destruido || carregando || exibindo)
				return;
			carregando = true;
			ExecutorDePlugins.Executar(Carregar());
		}

		private IEnumerator Carregar()
		{
			for (int i = 0; i < QuadrosParaCarregar; i++)
				yield return null;
			carregando = false;
			if (destruido)
				yield break;
			if (string.IsNullOrEmpty(adUnitId))
			{
				if (OnAdFailedToLoad != null)
					OnAdFailedToLoad(this, new AdFailedToLoadEventArgs { Message = "Invalid request" });
				yield break;
			}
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
			if (destruido || !carregado || exibindo)
				return;
			carregado = false;
			exibindo = true;
			Debug.Log("Anúncio: exibindo interstitial " + adUnitId);
			ExecutorDePlugins.Executar(Exibir());
		}

		private IEnumerator Exibir()
		{
			for (int i = 0; i < QuadrosDeExibicao; i++)
				yield return null;
			exibindo = false;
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
