/*
 * Shows the stored coin count as a right-anchored "YOU HAVE" label, an animated coin with glow,
 * and a left-anchored "X n" label. On non-PC platforms it also adds a get-coins button and, while
 * the doubler flag is 0, a get-doubler button. Getting coins adds 50 to the stored count and
 * refreshes the label. Buying the doubler sets the flag, removes its button and moves get-coins to
 * y 0. Widgets created hidden start fully transparent until Show fades them in.
 */
using UnityEngine;


public class CWidgetCoins
{

	private FContainer _container;


	/// <summary>
	/// With x = 0 the left label ends at -195, the coin sits at -150 and the right label starts at
	/// -105, so the coin lies between the two labels.
	/// </summary>
	private FLabel _coinMessageLeft = new FLabel("Eurostile_Small","YOU HAVE");
	private FLabel _coinMessageRight = new FLabel("Eurostile_Small","X 0");

	private CAnimatedSprite _coinSprite = new CAnimatedSprite(12,"item-coin",true,false,0.05f,new CColor("white",1.0f).color);
	private CAnimatedSprite _coinSpriteGlow = new CAnimatedSprite(12,"item-coinglow",true,false,0.05f,new CColor("green",1.0f).color);

	private CAnimatedButton _coinGetMore = new CAnimatedButton(12,"getcoins",true,false,0.05f);
	private CAnimatedButton _coinGetDoubler = new CAnimatedButton(12,"getdoubler",true,false,0.05f);

	public CWidgetCoins(FContainer container,float x,float y,bool hide=false)
	{
		_container = container;

		_coinMessageLeft.anchorX = 1.0f;
		_coinMessageLeft.x = -195+x;
		_coinMessageLeft.y = y;

		_coinMessageRight.anchorX = 0.0f;
		_coinMessageRight.x = -105+x;
		_coinMessageRight.y = y;
		_coinMessageRight.text = "X " + CryptoPlayerPrefs.GetInt("itemsCoins");

		_coinSpriteGlow.x = -150+x;
		_coinSpriteGlow.y = y;
		_coinSprite.x = -150+x;
		_coinSprite.y = y;

		_coinGetMore.x = 150+x;
		_coinGetMore.y = y+30.0f;
		_coinGetMore.SignalPress += HandleMenuButtonPress;
		_coinGetMore.SignalRelease += HandleMenuButtonRelease;
		_coinGetMore.SignalReleaseOutside += HandleMenuButtonReleaseOutside;
		// This adds a second SignalRelease handler, so a release both restores alpha and grants
		// coins.
		_coinGetMore.SignalRelease += HandleGetCoinsButtonRelease;
	
		// Once the doubler is owned, only the get-coins button remains, so it is moved to y 0
		// instead of above the doubler button.
		if (CryptoPlayerPrefs.GetInt("itemsDoubler")==1)
		{
			_coinGetMore.y = 0.0f;
		}

		_coinGetDoubler.x = 150+x;
		_coinGetDoubler.y = y-30.0f;
		_coinGetDoubler.SignalPress += HandleMenuButtonPress;
		_coinGetDoubler.SignalRelease += HandleMenuButtonRelease;
		_coinGetDoubler.SignalReleaseOutside += HandleMenuButtonReleaseOutside;
		_coinGetDoubler.SignalRelease += HandleGetDoublerButtonRelease;

		// Hidden widgets are still added to the container; they become visible only through Show.
		if (hide)
		{
			_coinMessageLeft.alpha = 0.0f;
			_coinMessageRight.alpha = 0.0f;
			_coinSpriteGlow.alpha = 0.0f;
			_coinSprite.alpha = 0.0f;
			_coinGetMore.alpha = 0.0f;
			_coinGetDoubler.alpha = 0.0f;
		}

		container.AddChild(_coinMessageLeft);
		container.AddChild(_coinMessageRight);
		
		container.AddChild(_coinSpriteGlow);
		container.AddChild(_coinSprite);
		if (!Main._platformPC)
		{
			container.AddChild(_coinGetMore);
			if (CryptoPlayerPrefs.GetInt("itemsDoubler")==0)
			{
				container.AddChild(_coinGetDoubler);
			}
		}
		else
		{
			_coinMessageLeft.x+=150;
			_coinMessageRight.x+=150;
			_coinSpriteGlow.x+=150;
			_coinSprite.x+=150;
		}
	}

	/// <summary>
	/// All six elements fade to full alpha over one second after a one-second delay, including
	/// buttons that may never have been added.
	/// </summary>
	public void Show()
	{
		Go.to (_coinMessageLeft,1.0f,new TweenConfig().setDelay(1.0f).floatProp("alpha",1.0f));
		Go.to (_coinMessageRight,1.0f,new TweenConfig().setDelay(1.0f).floatProp("alpha",1.0f));
		Go.to (_coinSpriteGlow,1.0f,new TweenConfig().setDelay(1.0f).floatProp("alpha",1.0f));
		Go.to (_coinSprite,1.0f,new TweenConfig().setDelay(1.0f).floatProp("alpha",1.0f));
		Go.to (_coinGetMore,1.0f,new TweenConfig().setDelay(1.0f).floatProp("alpha",1.0f));
		Go.to (_coinGetDoubler,1.0f,new TweenConfig().setDelay(1.0f).floatProp("alpha",1.0f));
	}

	public void UpdateCoins()
	{
		_coinMessageRight.text = "X " + CryptoPlayerPrefs.GetInt("itemsCoins");
	}

	private void HandleGetCoinsButtonRelease(FButton button)
	{
		CryptoPlayerPrefs.SetInt("itemsCoins",CryptoPlayerPrefs.GetInt("itemsCoins")+50);
		UpdateCoins();
	}

	private void HandleGetDoublerButtonRelease(FButton button)
	{
		CryptoPlayerPrefs.SetInt("itemsDoubler",1);
		_container.RemoveChild(_coinGetDoubler);
		_coinGetMore.y = 0.0f;
	}


	/// <summary>
	/// Dimming to half alpha shows the press; both release handlers set it back to 1.
	/// </summary>
	private void HandleMenuButtonPress(FButton button)
	{
		button.alpha = 0.5f;
	}
	
	private void HandleMenuButtonRelease(FButton button) 
	{
		button.alpha = 1.0f;
	}
	
	private void HandleMenuButtonReleaseOutside(FButton button)
	{
		button.alpha = 1.0f;
	}
}
