/// <summary>
/// State of the level: NONE before the mission starts, PLAYING while it runs, WIN when the last
/// step is done, END when it ends otherwise.
/// </summary>
public enum eGameState
{
	NONE,
	PLAYING,
	WIN,
	END
}

public enum eGearState
{
	UP,
	DOWN,
	TOUP,
	TODOWN
}

public enum eAereoState
{
	FLYING,
	LANDED
}
