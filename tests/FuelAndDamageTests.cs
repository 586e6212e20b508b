/*
 * Drives the game with seeded saved values and checks fuel and health. Running dry or wrecking the
 * truck pauses play behind a paid rescue. The gauges follow the saved values, and the gas and
 * repair stations charge for what is missing. The money checks rest on a starting balance of
 * 10000, which the repair test's 9700 after a $300 charge bears out.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FuelAndDamageTests {
	const string ServiceLane = "LastPosition=-8:0:50:0:0:0";

	[Fact]
	public void EmptyTankCallsTheGasRescueEachTimeItRunsDry() {
		Play.Start("Fuel=0.4");
		// 0.4 fuel runs out within two seconds of gas.
		Play.Do("press gas", "wait 2");
		Assert.Contains("Title/Text: \"Out of Gas\"", Play.Do("screen"));
		Assert.Equal(0, Time.timeScale);
		Assert.False(Play.Shown("UI/Controls"));
		Assert.True(Play.Get<AudioSource>("Iveco/ReverseSound").mute);
		Play.Do("release gas", "click resqueGas", "wait 0.1");
		Assert.Contains("Gas: slider 1", Play.Do("screen"));
		// The gas rescue costs 2500 (10000 to 7500), refills the gauge and restarts time.
		Assert.Contains("Money=7500", Play.Do("prefs"));
		Assert.Equal(1, Time.timeScale);
		// Draining the tank again shows the rescue window returns a second time.
		Play.Get<FuelTank>("Iveco/FuelTank").currentFuel = 0.2f;
		Play.Do("press gas", "wait 2");
		Assert.True(Play.Shown("UI/DamagedAndGasFinished/Window/RescueGas"));
	}

	[Fact]
	public void FuelGaugeIsFlooredAtSixPercentAndSavedFuelClampedToTheTank() {
		Play.Start("Fuel=3");
		// 3 of a 100-unit tank would read 0.03, but the gauge shows its 0.06 floor instead.
		Assert.Contains("Gas: slider 0.06", Play.Do("screen"));
		Play.Start("Fuel=500");
		Assert.Equal(100, Play.Get<FuelTank>("Iveco/FuelTank").currentFuel);
	}

	[Fact]
	public void GasStationOffersByMissingFuelSellsAndOffersAgainAfterLeaving() {
		Play.Start(ServiceLane, "Fuel=40");
		Play.Do("click gearAuto");
		Play.Drive(1.6f);
		Play.Do("wait 2.5");
		// 40 fuel leaves 60 missing, about $10 each. The free last digit and the 939x balance
		// allow for fuel burnt on the way in.
		Assert.Matches("It will cost \\$60[0-9]\"", Play.Do("screen"));
		Play.Do("click buyGas", "wait 0.1");
		Assert.Contains("Gas: slider 1", Play.Do("screen"));
		Assert.Matches("Money=939[0-9]", Play.Do("prefs"));
		Play.Do("click gearAuto");
		Play.Drive(1.5f);
		Play.Do("click gearAuto");
		Play.Drive(2);
		Play.Do("wait 2.5");
		// After leaving and coming back, the offer must open again.
		Assert.True(Play.Shown("UI/BuyGas"));
		Play.Do("click closeGas");
		Assert.True(Play.Shown("UI/Controls") && !Play.Shown("UI/BuyGas"));
	}

	[Fact]
	public void RepairStationChargesForMissingHealthAndRepairs() {
		Play.Start(ServiceLane, "TruckDamage=0.7");
		Play.Drive(3.8f);
		Play.Do("wait 2.5");
		// Health 0.7 leaves 0.3 missing, charged as $300.
		Assert.Contains("It will cost $300\"", Play.Do("screen"));
		Play.Do("click repairTruck");
		Assert.Contains("Health: slider 1", Play.Do("screen"));
		Assert.Contains("Money=9700", Play.Do("prefs"));
	}

	[Fact]
	public void HitsLowerTheSavedHealthAndAnEmptyBarCallsTheDamageRescue() {
		Play.Start("CurrentMap=Harbor", "LastPosition=0:0:310:0:0:0");
		Play.Do("press gas", "wait 20");
		// Twenty seconds at full gas from this Harbor spot must lower the saved health without
		// emptying it, and the header bar shows the same value.
		Assert.InRange(PlayerPrefs.GetFloat("TruckDamage", 1), 0.1f, 0.9f);
		Assert.Equal(PlayerPrefs.GetFloat("TruckDamage"), Play.Get<Slider>("UI/Header/GasAndDamage/Health").value);

		Play.Start("CurrentMap=Harbor", "LastPosition=0:0:310:0:0:0", "TruckDamage=0.05");
		Play.Do("press gas", "wait 20");
		Assert.Contains("Title/Text: \"Damaged\"", Play.Do("screen"));
		Play.Do("click resqueDamage");
		Assert.Contains("Health: slider 1", Play.Do("screen"));
		// Starting at 0.05, the run empties the bar, and the damage rescue refills it for 3000.
		Assert.Contains("Money=7000", Play.Do("prefs"));
	}
}
