using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base page holding the state of the current level and wave, filled by CWave_Start.
/// </summary>
public class CPage : FContainer
{
	
	
	public string _currentPageType = ""; 
	public int _currentLevel = 1;
	public int _currentWave = 1;
	public int _currentDifficulty = 1;


	public int _skipLevel = 1;
	public int _skipWave = 1;
	public int _skipDifficulty = 1;


	public string _currentLevelName = "";
	public string _currentWaveName = "";

	public bool _survivalTrophy = true;

	public bool _speedLow = false;



	public FContainer _cameraContainer = new FContainer();
	
	public float _cwaveEndTimer = 2.0f;
	public float _cwaveEndTimerMax = 2.0f;
	
	public List<CWave> _cwavepowerups = new List<CWave>();
	public List<CWave> _cwavepowerups2 = new List<CWave>();
	public List<CWave> _cwavepowerups3 = new List<CWave>();
	public List<CWave> _cwavepowerups4 = new List<CWave>();
	public List<CWave> _cwavemonsters = new List<CWave>();
	public List<CWave> _cwavemonsters2 = new List<CWave>();
	public List<CWave> _cwavemonsters3 = new List<CWave>();
	public List<CWave> _cwavemonsters4 = new List<CWave>();
	/// <summary>
	/// Indexed [layer, lane]: up to 7 rows of 6 lanes from the wave file.
	/// </summary>
	public int[,] _waveLayer = new int[7,6];

	public bool _isSurvival = false;
	public float _survivalTimer = 0.0f;
	
	public float _speed = 8.0f;
	public float _speedMax = 8.0f;
		  
	public bool _endPowerups = false;
	public bool _endMonsters = false;
	
	public float _cwaveTimer = 0.0f;
	public float _cwaveTimerPowerup = 0.0f;
	public float _cwaveTimerMonster = 0.0f;
	public float _cwaveKillTimer = -1.0f;
	
	public int _cwavepowerupIndex = 0;
	public int _cwavemonsterIndex = 0;

	public float _cvehicleMovementRange = Main._gutterHalfWidth+10;
	public float _cvehicleMovementOuter = Main._gutterHalfWidth+10;
	public float _cvehicleMovementInner = Main._gutterHalfWidth+10;
	
	public bool _cvehicleSparks = false;
	public bool _cvehicleLiquid = false;
	public bool _cvehicleDirt = false;
	public string _cvehicleLiquidColor = "yellow";

	public FSprite _black = new FSprite("black");

	public CPage()
	{

	}
		
	public virtual void Start()
	{
	}

	/// <summary>
	/// Loads atlases, the layer grid, spawn lists, music and vehicle bounds for _currentLevel and
	/// _currentWave. The atlas and bounds tables cover levels and waves 1 to 5 only.
	/// </summary>
	public void CWave_Start(bool setContinueTime=false)
	{
		// Road atlases the current level doesn't use are unloaded before loading its own. A level
		// outside 1 to 5 unloads all of them and loads none.
		if (Main._platformPC)
		{
			if (_currentLevel!=1&&_currentLevel!=2)
			{
				Futile.atlasManager.UnloadAtlas ("Atlases/PC/Road-1-2-PC");
			}
			if (_currentLevel!=3)
			{
				Futile.atlasManager.UnloadAtlas ("Atlases/PC/Road-3-PC");
			}
			if (_currentLevel!=4&&_currentLevel!=5)
			{
				Futile.atlasManager.UnloadAtlas ("Atlases/PC/Road-4-5-PC");
			}
		}
		else
		{
					
			if (_currentLevel!=1)
			{
				Futile.atlasManager.UnloadAtlas ("Atlases/Mobile/RoadLow-11");
				Futile.atlasManager.UnloadAtlas ("Atlases/Mobile/RoadLow-12");
				Futile.atlasManager.UnloadAtlas ("Atlases/Mobile/RoadHigh-11");
			}
			if (_currentLevel!=2)
			{
				Futile.atlasManager.UnloadAtlas ("Atlases/Mobile/RoadLow-21");
				Futile.atlasManager.UnloadAtlas ("Atlases/Mobile/RoadLow-22");
				Futile.atlasManager.UnloadAtlas ("Atlases/Mobile/RoadHigh-21");
			}
			if (_currentLevel!=3)
			{
				Futile.atlasManager.UnloadAtlas ("Atlases/Mobile/RoadLow-31");
				Futile.atlasManager.UnloadAtlas ("Atlases/Mobile/RoadLow-32");
				Futile.atlasManager.UnloadAtlas ("Atlases/Mobile/RoadHigh-31");
			}
			if (_currentLevel!=4)
			{
				// Mobile level 5 also loads RoadLow-41, so it is unloaded only when the level is
				// neither 4 nor 5.
				if (_currentLevel!=5)
				{
					Futile.atlasManager.UnloadAtlas ("Atlases/Mobile/RoadLow-41");
				}
				Futile.atlasManager.UnloadAtlas ("Atlases/Mobile/RoadHigh-41");
			}
			if (_currentLevel!=5)
			{
				Futile.atlasManager.UnloadAtlas ("Atlases/Mobile/RoadLow-51");
				Futile.atlasManager.UnloadAtlas ("Atlases/Mobile/RoadLow-52");
				Futile.atlasManager.UnloadAtlas ("Atlases/Mobile/RoadHigh-51");
			}
		}

		// Boss atlases are dropped below wave 5. On wave 5 none are unloaded, and the level's boss
		// set is loaded below.
		if (_currentWave<5)
		{
			Futile.atlasManager.UnloadAtlas ("Atlases/Boss1");
			Futile.atlasManager.UnloadAtlas ("Atlases/Boss2");
			Futile.atlasManager.UnloadAtlas ("Atlases/Boss3");
			Futile.atlasManager.UnloadAtlas ("Atlases/Boss4");
			Futile.atlasManager.UnloadAtlas ("Atlases/Boss5");
			Futile.atlasManager.UnloadAtlas ("Atlases/Boss5-2");
			Futile.atlasManager.UnloadAtlas ("Atlases/Boss5-3");
		}
	
		if (_currentLevel==1)
		{
			if (Main._platformPC)
			{
				Futile.atlasManager.LoadAtlas("Atlases/PC/Road-1-2-PC");
			}
			else
			{
				Futile.atlasManager.LoadAtlas("Atlases/Mobile/RoadLow-11");
				Futile.atlasManager.LoadAtlas("Atlases/Mobile/RoadLow-12");
				Futile.atlasManager.LoadAtlas("Atlases/Mobile/RoadHigh-11");
			}

			if (_currentWave==5)
			{
				Futile.atlasManager.LoadAtlas("Atlases/Boss1");
				Futile.atlasManager.LoadAtlas("Atlases/Boss5");
			}
			
		}
		else if (_currentLevel==2)
		{
			if (Main._platformPC)
			{
				Futile.atlasManager.LoadAtlas("Atlases/PC/Road-1-2-PC");
			}
			else
			{
				Futile.atlasManager.LoadAtlas("Atlases/Mobile/RoadLow-21");
				Futile.atlasManager.LoadAtlas("Atlases/Mobile/RoadLow-22");
				Futile.atlasManager.LoadAtlas("Atlases/Mobile/RoadHigh-21");
			}

			if (_currentWave==5)
			{
				Futile.atlasManager.LoadAtlas("Atlases/Boss2");
				Futile.atlasManager.LoadAtlas("Atlases/Boss5");
			}
			
		}
		else if (_currentLevel==3)
		{
			if (Main._platformPC)
			{
				Futile.atlasManager.LoadAtlas("Atlases/PC/Road-3-PC");
			}
			else
			{
				Futile.atlasManager.LoadAtlas("Atlases/Mobile/RoadLow-31");
				Futile.atlasManager.LoadAtlas("Atlases/Mobile/RoadLow-32");
				Futile.atlasManager.LoadAtlas("Atlases/Mobile/RoadHigh-31");
			}

			if (_currentWave==5)
			{
				Futile.atlasManager.LoadAtlas("Atlases/Boss3");
				Futile.atlasManager.LoadAtlas("Atlases/Boss5");
			}
			
		}
		else if (_currentLevel==4)
		{
			if (Main._platformPC)
			{
				Futile.atlasManager.LoadAtlas("Atlases/PC/Road-4-5-PC");
			}
			else
			{
				Futile.atlasManager.LoadAtlas("Atlases/Mobile/RoadLow-41");
				Futile.atlasManager.LoadAtlas("Atlases/Mobile/RoadHigh-41");
			}

			if (_currentWave==5)
			{
				Futile.atlasManager.LoadAtlas("Atlases/Boss4");
				Futile.atlasManager.LoadAtlas("Atlases/Boss5");
			}
			
		}
		else if (_currentLevel==5)
		{
			if (Main._platformPC)
			{
				Futile.atlasManager.LoadAtlas("Atlases/PC/Road-4-5-PC");
			}
			else
			{
				Futile.atlasManager.LoadAtlas("Atlases/Mobile/RoadLow-41");
				Futile.atlasManager.LoadAtlas("Atlases/Mobile/RoadLow-51");
				Futile.atlasManager.LoadAtlas("Atlases/Mobile/RoadLow-52");
				Futile.atlasManager.LoadAtlas("Atlases/Mobile/RoadHigh-51");
			}

			if (_currentWave==5)
			{
				Futile.atlasManager.LoadAtlas("Atlases/Boss5");
				Futile.atlasManager.LoadAtlas("Atlases/Boss5-2");
				Futile.atlasManager.LoadAtlas("Atlases/Boss5-3");
			}
		}

		_endPowerups = false;
		_endMonsters = false;

		// With setContinueTime the timers keep their values so a resumed wave carries on from the
		// same time; the indices are recomputed from them further down.
		if (!setContinueTime)
		{
			_cwaveTimer = 0.0f;
			_cwaveTimerPowerup = 0.0f;
			_cwaveTimerMonster = 0.0f;

		}

		_cwavepowerupIndex = 0;
		_cwavemonsterIndex = 0;

		// Fresh lists and a fresh layer grid per start, so entries from the previous wave never
		// carry over.
		_cwavepowerups = new List<CWave>();
		_cwavepowerups2 = new List<CWave>();
		_cwavepowerups3 = new List<CWave>();
		_cwavepowerups4 = new List<CWave>();
		_cwavemonsters = new List<CWave>();
		_cwavemonsters2 = new List<CWave>();
		_cwavemonsters3 = new List<CWave>();
		_cwavemonsters4 = new List<CWave>();

		_waveLayer = new int[7,6];//# of layers, # of lanes . Each depth layer holds one wave's lane values
		
		TextAsset txt = null;
		
		if (Main._platformPC) 
		{
			txt = Resources.Load("Waves/PC/"+_currentLevel+"-"+_currentWave) as TextAsset;
		}
		else
		{
			txt = Resources.Load("Waves/"+_currentLevel+"-"+_currentWave) as TextAsset;
		}


		// Resources.Load returns null when no asset is at the path, so a missing file throws here;
		// "level-wave" and "level-wave-1" must both exist. Splitting on "\r\n" before "\n" accepts
		// either line ending, and a trailing newline only yields one more blank line.
		string[] lines = txt.text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

		string txtPath = null;
		if (Main._platformPC) 
		{
			txtPath = "Waves/PC/"+_currentLevel+"-"+_currentWave+"-1";
		}
		else
		{
			txtPath = "Waves/"+_currentLevel+"-"+_currentWave+"-1";
		}
		
		TextAsset txt2 = Resources.Load(txtPath) as TextAsset;
		string[] lines2 = txt2.text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
	

		bool firstLines = true;

		int layerIndex = 0;

		bool secondLines = true;
		
		int lineIndex = 0;

		foreach (string line in lines) 
		{
			if (line==string.Empty||line==null)
			{
				firstLines = false;
			}
			else
			{
				string[] entries = line.Split(','); 

				if (firstLines)
				{
					if (lineIndex==0)
					{
						_currentLevelName = line;
					}
					else if (lineIndex==1)
					{
						_currentWaveName = line;
					}
				}
				else
				{
					int tmp = 0;

					for (int i=0;i<6;i++)
					{
						// A missing or unparsable entry is swallowed, and the lane takes the
						// previous lane's value because tmp is not reset per column; the first
						// lane of a line falls back to 0. Example: "3,,x,5" gives 3,3,3,5,5,5.
						try
						{
							tmp = int.Parse(entries[i] );
						}
						catch
						{

						}
						// The assignment sits outside the try, so an eighth layer row (layerIndex
						// 7) throws IndexOutOfRangeException; a layer file holds at most 7 rows.
						_waveLayer[layerIndex,i] = tmp;
					}

					layerIndex++;

				}


			}

			lineIndex++;

		}

		// Lines before the first blank line are powerups and lines after it are monsters, each
		// starting with a time. int.Parse is unguarded here, so a non-integer time throws and
		// aborts the load.
		foreach (string line in lines2) 
		{
			
			if (line==string.Empty||line==null)
			{
				secondLines = false;
			}
			else
			{
				string[] entries = line.Split (',');
				
				if (secondLines)
				{
					_cwavepowerups.Add(new CWave(int.Parse(entries[0]),entries[2],entries[1]));
				}
				else
				{
					_cwavemonsters.Add(new CWave(int.Parse(entries[0]),entries[1],string.Empty));
				}
			}
		}



		// Survival also reads the spawn files of waves 2 to 4 of this level into the numbered
		// lists, list i from wave i. Their layer files are not read.
		if (_isSurvival)
		{
			for (int i = 2;i<=4;i++)
			{
				txtPath = null;
				if (Main._platformPC) 
				{
					txtPath = "Waves/PC/"+_currentLevel+"-"+i+"-1";
				}
				else
				{
					txtPath = "Waves/"+_currentLevel+"-"+i+"-1";
				}
				
				txt2 = Resources.Load(txtPath) as TextAsset; 
				lines2 = txt2.text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);

				secondLines = true;
				
				foreach (string line in lines2) 
				{
					
					if (line==string.Empty||line==null)
					{
						secondLines = false;
					}
					else
					{
						string[] entries = line.Split (',');
						
						if (secondLines)
						{
							if (i==2)
							{
								_cwavepowerups2.Add(new CWave(int.Parse(entries[0]),entries[2],entries[1]));
							}
							else if (i==3)
							{
								_cwavepowerups3.Add(new CWave(int.Parse(entries[0]),entries[2],entries[1]));
							}
							else if (i==4)
							{
								_cwavepowerups4.Add(new CWave(int.Parse(entries[0]),entries[2],entries[1]));
							}
						}
						else
						{
							if (i==2)
							{
								_cwavemonsters2.Add(new CWave(int.Parse(entries[0]),entries[1],string.Empty));
							}
							else if (i==3)
							{
								_cwavemonsters3.Add(new CWave(int.Parse(entries[0]),entries[1],string.Empty));
							}
							else if (i==4)
							{
								_cwavemonsters4.Add(new CWave(int.Parse(entries[0]),entries[1],string.Empty));
							}
						}
					}
				}	
			}
		}
	
		// The timers were kept, so each index becomes the last entry whose time is strictly below
		// _cwaveTimer. The break relies on times ascending. Example: times 0, 5, 10 with timer 7
		// give index 1; timer 0 leaves index 0.
		if (setContinueTime)
		{
			for (int i = 0;i<_cwavemonsters.Count;i++)
			{
				if (_cwaveTimer>_cwavemonsters[i]._time)
				{
					_cwavemonsterIndex = i;
				}
				else
				{
					break;
				}
			}
		
			for (int i = 0;i<_cwavepowerups.Count;i++)
			{
				if (_cwaveTimer>_cwavepowerups[i]._time)
				{
					_cwavepowerupIndex = i;
				}
				else
				{
					break;
				}
			}
		}

		// Wave 5 plays track 0 instead of the level's track; the choice is stored under
		// "playerCurrentMusic".
		if (_currentWave==5)
		{
			CSoundPlayer.PlayMusic(0,false);
			PlayerPrefs.SetInt("playerCurrentMusic",0);
		}
		else
		{
			CSoundPlayer.PlayMusic(_currentLevel,false);
			PlayerPrefs.SetInt("playerCurrentMusic",_currentLevel);
		}

		

		// Bounds and effect flags are reset before the switch, so a wave with no case (level 2
		// waves 1, 3 and 4) gets the defaults rather than the previous wave's values.
		_cvehicleMovementRange = Main._gutterHalfWidth+10;
		_cvehicleMovementOuter = Main._gutterHalfWidth+10;
		_cvehicleMovementInner = Main._gutterHalfWidth+10;

		_cvehicleSparks = false;
		_cvehicleLiquid = false;
		_cvehicleDirt = false;
		
		switch(_currentLevel)
		{
		case 1:

			switch(_currentWave)
			{
			case 1:
				// Outer sums to 385, inner to 100.
				_cvehicleMovementOuter = (10.0f+127.0f+128.0f+120.0f);
				_cvehicleMovementInner = (10.0f+90.0f);
				_cvehicleLiquid = true;
				_cvehicleDirt = true;
				break;

			case 2:
				// Outer sums to 265.
				_cvehicleMovementOuter = (10.0f+127.0f+128.0f);
				_cvehicleMovementInner = (10.0f+90.0f);
				_cvehicleLiquid = true;
				_cvehicleDirt = true;
				break;
			
			case 3:
				_cvehicleMovementOuter = (10.0f+127.0f+128.0f+120.0f);
				_cvehicleMovementInner = (10.0f+90.0f);
				_cvehicleLiquid = true;
				_cvehicleDirt = true;
				break;
				
			case 4:
				// Sums to 205.
				_cvehicleMovementRange = (10.0f+127.0f+60.0f+8.0f);
				_cvehicleSparks = true;
				break;
			
			case 5:
				_cvehicleMovementOuter = (10.0f+127.0f+128.0f);
				_cvehicleMovementInner = (10.0f+90.0f);
				_cvehicleLiquid = true;
				_cvehicleDirt = true;
				break;
			
			}
			// Set after the wave switch, so every wave of a level shares one liquid color even
			// when _cvehicleLiquid is false.
			_cvehicleLiquidColor = "liquid1";
			break;

		case 2:

			switch(_currentWave)
			{
				
			case 2:
				_cvehicleMovementRange = 210.0f;
				_cvehicleSparks = true;
				break;

			case 5:
				_cvehicleMovementRange = 210.0f;
				_cvehicleSparks = true;
				break;
				
			}
			_cvehicleLiquidColor = "liquid2";
			break;

		case 3:
			
			switch(_currentWave)
			{
			case 1:
				_cvehicleMovementOuter = 280.0f;
				_cvehicleMovementInner = 127.0f;
				_cvehicleLiquid = true;
				_cvehicleDirt = true;
				break;
				
			case 2:
				_cvehicleMovementOuter = 160.0f;
				_cvehicleMovementInner = 0.0f;
				_cvehicleLiquid = true;
				_cvehicleDirt = true;
				break;
				
			case 3:
				_cvehicleMovementRange = 200.0f;
				_cvehicleSparks = true;
				break;
				
			case 4:
				// Sums to 167.
				_cvehicleMovementRange = (10.0f+127.0f+30.0f);
				_cvehicleSparks = true;
				break;
				
			case 5:
				_cvehicleMovementOuter = 160.0f;
				_cvehicleMovementInner = 0.0f;
				_cvehicleLiquid = true;
				_cvehicleDirt = true;
				break;
			}
			_cvehicleLiquidColor = "liquid3";
			break;

		case 4:
			
			switch(_currentWave)
			{
				
			case 1:
				_cvehicleMovementInner = 0.0f;
				_cvehicleDirt = true;
				break;
				
			case 2:
				_cvehicleMovementInner = 0.0f;
				_cvehicleDirt = true;
				break;
				
			case 3:
				// Sums to 220.
				_cvehicleMovementOuter = (10.0f+90.0f+110.0f+10.0f);
				_cvehicleMovementInner = 0.0f;
				_cvehicleLiquid = true;
				_cvehicleDirt = true;
				break;
				
			case 4:
				// Sums to 143.
				_cvehicleMovementOuter = (10.0f+90.0f+43.0f);
				_cvehicleMovementInner = 0.0f;
				_cvehicleLiquid = true;
				_cvehicleDirt = true;
				break;
				
			case 5:
				// Range sums to 427 and outer to 230.
				_cvehicleMovementRange = (10.0f+90.0f+320.0f+7.0f);
				_cvehicleMovementOuter = (10.0f+90.0f+130.0f);
				_cvehicleMovementInner = 110.0f;
				_cvehicleSparks = true;
				_cvehicleLiquid = true;
				_cvehicleDirt = true;
				break;
			}
			_cvehicleLiquidColor = "liquid4";
			break;

		case 5:
			
			switch(_currentWave)
			{
				
			case 1:
				_cvehicleMovementInner = 280.0f;
				_cvehicleDirt = true;
				break;

			case 2:
				_cvehicleMovementRange = 250.0f;
				_cvehicleSparks = true;
				break;

			case 3:
				_cvehicleMovementOuter = 180.0f;
				_cvehicleLiquid = true;
				break;

			case 4:
				_cvehicleMovementRange = 195.0f;
				_cvehicleSparks = true;
				break;

			case 5:
				_cvehicleMovementOuter = 270.0f;
				_cvehicleLiquid = true;
				break;
				
			}
			_cvehicleLiquidColor = "liquid5";
			break;
		}
	}

	/// <summary>
	/// Adds count both to the stored coin total, kept through CryptoPlayerPrefs, and to this wave's
	/// tally in PlayerPrefs. A negative count subtracts from both, and neither sum is bounded.
	/// </summary>
	public void Coins_Increment(int count)
	{
		CryptoPlayerPrefs.SetInt("itemsCoins",CryptoPlayerPrefs.GetInt("itemsCoins")+count);
		PlayerPrefs.SetInt("waveCoins",PlayerPrefs.GetInt("waveCoins")+count);
	}
}
