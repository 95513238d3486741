/*
 * Writes the localized name of a weather condition into a label. The condition is either given or
 * picked at random.
 */
using UnityEngine;

public enum WeatherCondition { Clear, Cloudy, Rain, Fog }

/// <summary>
/// Shows the weather of the coming flight.
/// </summary>
public class MenuWeatherManager : MonoBehaviour
{
	public UILabel LblWeather;
	static readonly System.Random random = new System.Random();

	public void initRandom(bool animate)
	{
		// Next(4) returns 0 to 3, one value for each WeatherCondition. For example, 2 is Rain.
		initFromWeatherCondition((WeatherCondition)random.Next(4), animate);
	}

	public void initFromWeatherCondition(WeatherCondition weather, bool animate)
	{
		LblWeather.text = Localization.Get("weather_" + weather);
	}
}
