// Stand-in for GameAnalytics (GA), an online service that is not rebuilt: the events the game reports are written to
// the log with UnityEngine.Debug.Log, and nothing is sent anywhere.
using System;
using System.Globalization;

public static class GA
{
	private static Api _api = new Api();

	public static Api API
	{
		get { return _api; }
	}

	public sealed class Api
	{
		private Design _design = new Design();
		private Business _business = new Business();

		public Design Design
		{
			get { return _design; }
		}

		public Business Business
		{
			get { return _business; }
		}
	}

	// Design events: game start and quit, wave and coin stats, deaths
	public sealed class Design
	{
		public void NewEvent(string eventId, float value, float x, float y, float z)
		{
			UnityEngine.Debug.Log("GA design event (not sent): " + eventId + " value=" + Number(value)
				+ " x=" + Number(x) + " y=" + Number(y) + " z=" + Number(z));
		}
	}

	// Business events: purchases with in-game currency
	public sealed class Business
	{
		public void NewEvent(string eventId, string currency, int amount, float x, float y, float z)
		{
			UnityEngine.Debug.Log("GA business event (not sent): " + eventId + " currency=" + currency + " amount=" + amount
				+ " x=" + Number(x) + " y=" + Number(y) + " z=" + Number(z));
		}
	}

	private static string Number(float value)
	{
		return value.ToString(CultureInfo.InvariantCulture);
	}
}
