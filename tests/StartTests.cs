using UnityEngine;
using Xunit;

public class StartTests {
	[Fact]
	public void NewGameStartsOnMegaMapWithTruckAtStartOneAndJobTrailers() {
		Play.Start();
		Assert.Contains("CurrentMap=MegaMap", Play.Do("prefs"));
		Assert.Contains("Iveco: active, tag Truck, position (0, 0, 0)", Play.Do("inspect Iveco"));
		Assert.Contains("JobValue=5000", Play.Do("inspect MapMegaMap/Container"));
		Assert.Contains("Job Value : $ 2,000", Play.Find("MapMegaMap/Tanker").Find("Canvas/Panel/Text").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Contains("Gas: slider 1", Play.Do("screen"));
		Assert.Empty(Engine.Errors);
	}
}
