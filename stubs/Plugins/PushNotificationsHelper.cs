// Stand-in for the push notifications plugin (PushNotificationsHelper): holds the gift a received notification carries.
public class PushNotificationsHelper
{
	private static bool temBrinde;
	private static TipoDeBrinde tipoDeBrinde;
	private static int quantidade;
	private static string mensagem = string.Empty;

	/// <summary>Host hook: a notification arrived from the push server with a gift.</summary>
	public static void ReceberNotificacao(TipoDeBrinde tipo, int quantidade, string mensagem)
	{
		tipoDeBrinde = tipo;
		PushNotificationsHelper.quantidade = quantidade;
		PushNotificationsHelper.mensagem = mensagem;
		temBrinde = true;
	}

	public static bool TemBrinde()
	{
		return temBrinde;
	}

	public static string GetMensagem()
	{
		return mensagem;
	}

	public static TipoDeBrinde GetTipoDeBrinde()
	{
		return tipoDeBrinde;
	}

	public static int GetQuantidade()
	{
		return quantidade;
	}

	public static void ResetarBrinde()
	{
		temBrinde = false;
		tipoDeBrinde = default(TipoDeBrinde);
		quantidade = 0;
		mensagem = string.Empty;
	}
}
