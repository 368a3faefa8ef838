using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded video used to revive without emeralds. MostrarVideo plays the Unity Ads video and
/// the result moves AGUARDANDO -> ASSISTINDO -> CONCLUIDO (a skipped or failed video goes back to
/// AGUARDANDO); Aguardar puts it back to AGUARDANDO after the revive.
/// </summary>
public static class RewardedAdsManager
{
	private const string posicaoDoAnuncio = "rewardedVideo";

	private static UnityAdsRewardedResult resultado = UnityAdsRewardedResult.AGUARDANDO;
	private static float ultimaPosXQueCompletouVideo;

	public static UnityAdsRewardedResult GetResultado()
	{
		return resultado;
	}

	/// <summary>
	/// A video can be offered when the ad service has one ready.
	/// </summary>
	public static bool TemVideo()
	{
		return Advertisement.IsReady(posicaoDoAnuncio);
	}

	public static void MostrarVideo()
	{
		if (!Advertisement.IsReady(posicaoDoAnuncio))
			return;
		resultado = UnityAdsRewardedResult.ASSISTINDO;
		ShowOptions opcoes = new ShowOptions();
		opcoes.resultCallback = ResultadoDoVideo;
		Advertisement.Show(posicaoDoAnuncio, opcoes);
	}

	private static void ResultadoDoVideo(ShowResult r)
	{
		if (r == ShowResult.Finished)
			resultado = UnityAdsRewardedResult.CONCLUIDO;
		else
			resultado = UnityAdsRewardedResult.AGUARDANDO;
	}

	public static void Aguardar()
	{
		resultado = UnityAdsRewardedResult.AGUARDANDO;
	}

	/// <summary>
	/// Called when a run starts: the last rewarded x belongs to one run.
	/// </summary>
	public static void ZerarVideosAssistidosNaPartida()
	{
		ultimaPosXQueCompletouVideo = 0;
		resultado = UnityAdsRewardedResult.AGUARDANDO;
	}

	public static float GetUltimaPosXQueCompletouVideo()
	{
		return ultimaPosXQueCompletouVideo;
	}

	public static void SetUltimaPosXQueCompletouVideo(float x)
	{
		ultimaPosXQueCompletouVideo = x;
	}
}
