/*
 * Builds a PlayerInfo directly, without the harness, and calls VerificarRecordes twice: a slot is
 * a record only when its value is strictly above the stored maximum, and a lower value leaves that
 * maximum unchanged.
 */
using Xunit;

// PlayerInfo.VerificarRecordes: slots 0 score, 1 distance, 2 coins, 3 emeralds; a record only when beaten.
public class RecordesTestes
{
	[Fact]
	public void SoUmValorMaiorQueORecordeContaEOMaximoFica()
	{
		var info = new PlayerInfo { pontos = 500, distancia = 100, moedasColetadas = 10, esmeraldasColetadas = 0 };
		Placar[] primeira = info.VerificarRecordes();
		Assert.True(primeira[0].Highscore() && primeira[1].Highscore() && primeira[2].Highscore());
		Assert.False(primeira[3].Highscore());
		Assert.Null(primeira[4]);

		// Distance equals the stored 100, which does not beat it; emeralds 2 beat the 0 of the
		// first call.
		info.pontos = 400; info.distancia = 100; info.moedasColetadas = 11; info.esmeraldasColetadas = 2;
		Placar[] segunda = info.VerificarRecordes();
		Assert.False(segunda[0].Highscore());
		Assert.False(segunda[1].Highscore());
		Assert.True(segunda[2].Highscore());
		Assert.True(segunda[3].Highscore());
		Assert.Equal(400, segunda[0].GetValor());
		Assert.Equal(500, info.GetMaxPontos());
		Assert.Equal(11, info.GetMaxMoedas());
	}
}
