using UnityEngine;
using UnityEngine.Advertisements;

/// <summary>
/// Rewarded video used to revive without emeralds. MostrarVideo plays the Unity Ads video and
/// the result moves AGUARDANDO -> ASSISTINDO -> CONCLUIDO (or PULADO / FALHOU); Aguardar puts it
/// back to AGUARDANDO after the revive. At most maxVideosPorPartida videos per run.
/// </summary>
public static class RewardedAdsManager
{
	private const string placement = "rewardedVideo";
	private const int maxVideosPorPartida = 3;

	private static UnityAdsRewardedResult resultado = UnityAdsRewardedResult.AGUARDANDO;
	private static int videosAssistidosNaPartida;
	private static float ultimaPosXQueCompletouVideo;

	public static UnityAdsRewardedResult GetResultado()
	{
		return resultado;
	}

	/// <summary>
	/// A video can be offered when the ad service has one ready and this run has not used up its
	/// videos.
	/// </summary>
	public static bool TemVideo()
	{
		return videosAssistidosNaPartida < maxVideosPorPartida && Advertisement.IsReady(placement);
	}

	public static void MostrarVideo()
	{
		if (!Advertisement.IsReady(placement))
			return;
		resultado = UnityAdsRewardedResult.ASSISTINDO;
		ShowOptions opcoes = new ShowOptions();
		opcoes.resultCallback = ResultadoDoVideo;
		Advertisement.Show(placement, opcoes);
	}

	private static void ResultadoDoVideo(ShowResult r)
	{
		switch (r)
		{
			case ShowResult.Finished:
				videosAssistidosNaPartida++;
				resultado = UnityAdsRewardedResult.CONCLUIDO;
				break;
			case ShowResult.Skipped:
				resultado = UnityAdsRewardedResult.PULADO;
				break;
			case ShowResult.Failed:
				resultado = UnityAdsRewardedResult.FALHOU;
				break;
		}
	}

	public static void Aguardar()
	{
		resultado = UnityAdsRewardedResult.AGUARDANDO;
	}

	/// <summary>
	/// Called when a run starts: the video count and the last rewarded x belong to one run.
	/// </summary>
	public static void ZerarVideosAssistidosNaPartida()
	{
		videosAssistidosNaPartida = 0;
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
