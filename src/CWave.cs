// one entry of a wave's spawn schedule, read from the wave files by CPage.CWave_Start
public class CWave
{
	public int _time;
	public string _type;
	public string _tier;
	
	// time in seconds, type(s) split by "|", the powerup tier ("1" normal, "2" gold; empty for monsters)
	public CWave(int time, string type, string tier)
	{
		// Stored as given, with no parsing or checks here.
		_time = time;
		_type = type;
		_tier = tier;
	}
}
