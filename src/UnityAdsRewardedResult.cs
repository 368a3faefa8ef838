// State of the rewarded video kept by RewardedAdsManager.
[System.Serializable]
public enum UnityAdsRewardedResult {
	AGUARDANDO,
	ASSISTINDO,
	CONCLUIDO
}
