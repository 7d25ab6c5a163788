/*
 * Builds and recycles a page's layered, downward-scrolling terrain from the page's _waveLayer
 * table. Each row is the layer number minus one; column 0 is the level (zero turns the layer off),
 * 1 the layer number used in sprite names, 2 and 3 an inclusive sprite-number range, and 4 and 5 a
 * random timer range. Layer 1 is a single backdrop, layers 2 and 3 stack pieces on the previous
 * one, and layers 5-7 appear on timers. CRoad_Update must run every frame, and layers 5-7 stay
 * idle until Create_PoolsHigh is called.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class CRoads
{
	public FContainer _croadContainer7 = new FContainer();
	public FContainer _croadContainer6 = new FContainer();
	public FContainer _croadContainer5 = new FContainer();
	/// <summary>
	/// For each layer, the active list holds placed pieces, the Old list holds pieces from before
	/// the last pool rebuild until they scroll off, and the Pool holds inactive pieces ready for
	/// reuse.
	/// </summary>
	private List<CRoad> _croads5 = new List<CRoad>();
	private List<CRoad> _croads5Old = new List<CRoad>();
	private List<CRoad> _croads5Pool = new List<CRoad>();
	private FContainer _croadContainer3 = new FContainer();
	private List<CRoad> _croads3 = new List<CRoad>();
	private List<CRoad> _croads3Old = new List<CRoad>();
	private List<CRoad> _croads3Pool = new List<CRoad>();
	private FContainer _croadContainer2 = new FContainer();
	private List<CRoad> _croads2 = new List<CRoad>();
	private List<CRoad> _croads2Old = new List<CRoad>();
	private List<CRoad> _croads2Pool = new List<CRoad>();
	private FContainer _croadContainer1 = new FContainer();

	private string _type;
	private int _level;
	/// <summary>
	/// Layers 6 and 7 each reuse one sprite, created in Create_PoolsHigh, so at most one piece of
	/// each is shown; CRoad_Create needs that sprite to exist.
	/// </summary>
	private CRoad _croad7;
	private CRoad _croad6;
	/// <summary>
	/// Most recent piece on layers 3 and 2. New pieces are stacked on top of it, so its y decides
	/// both when and where the next one goes.
	/// </summary>
	private CRoad _lastCRoad3;
	private CRoad _lastCRoad2;
	/// <summary>
	/// Read once, when CRoads is built, so every later method uses that page's _waveLayer and
	/// camera container.
	/// </summary>
	private CPage _currentPage = Main.instance.Current_Page();

	// Layers 5,6,7 have independent timers
	public float _croad7Timer {get;set;}
	public float _croad6Timer {get;set;}
	public float _croad5Timer {get;set;}
	/// <summary>
	/// Stays false until Create_PoolsHigh runs, so layers 5-7 do not spawn even though the
	/// constructor already draws their timers.
	/// </summary>
	public bool _doTimers {get;set;}

	/* Constructor
	 * @override
	 * */
	public CRoads(string type, int level, int wave)
	{
		// Type
		this._type = type;
		this._level = level;

		// Timers
		this._doTimers = false;
		
		// Containers - Order Visibility
		this._currentPage._cameraContainer.AddChild(this._croadContainer1);
		// The order of these calls sets draw order: layer 1 at the back and layer 7 in front.
		this._currentPage._cameraContainer.AddChild(this._croadContainer2);
		this._currentPage._cameraContainer.AddChild(this._croadContainer3);
		this._currentPage._cameraContainer.AddChild(this._croadContainer5);
		this._currentPage._cameraContainer.AddChild(this._croadContainer6);
		this._currentPage._cameraContainer.AddChild(this._croadContainer7);

		// Create Pools
		Create_PoolsLow();

		// Create Initial Tiles
		for(int i = 9 ; i > 0 ; i--)
		{
			// Nine rows of layer-2 tiles fill the screen before scrolling starts: the first sits
			// just below the bottom edge and each later row is stacked above the last.
			CRoad_CreateTile(true);
		}

		// Create Layer 1
		CRoad_Layer1();

		// Start Timer (High level layers should be created after CRoad_CreateTile)
		this._croad5Timer = UnityEngine.Random.Range(this._currentPage._waveLayer[4, 4], this._currentPage._waveLayer[4, 5]);
		// _waveLayer values are whole numbers, so the int Random.Range is used and its maximum is
		// exclusive: a range of 3 to 6 gives 3, 4 or 5 seconds.
		this._croad6Timer = UnityEngine.Random.Range(this._currentPage._waveLayer[5, 4], this._currentPage._waveLayer[5, 5]);
		this._croad7Timer = UnityEngine.Random.Range(this._currentPage._waveLayer[6, 4], this._currentPage._waveLayer[6, 5]);
	}

	/* CRoad_AddPool
	 * Adds CRoad objects to current layer's pool.
	 * */
	public void CRoad_AddPool2()
	{
		CRoad sprite = new CRoad(this._type);
		// Layer-2 tiles always use sprite 1 of their layer.
		sprite.SetElementByName("level" + this._currentPage._waveLayer[1, 0] + "-layer" + this._currentPage._waveLayer[1, 1] + "-1");
		this._croads2Pool.Add(sprite);
	}
	public void CRoad_AddPool3()
	{
		// Determine layer's sprite number
		int randomSpriteNum = UnityEngine.Random.Range(this._currentPage._waveLayer[2, 2], this._currentPage._waveLayer[2, 3] + 1);

		// The sprite number drawn above runs from [,2] to [,3] inclusive, because 1 is added to
		// the exclusive int maximum.
		CRoad sprite = new CRoad(this._type);
		sprite._spriteNum = randomSpriteNum;
		sprite.SetElementByName("level" + this._currentPage._waveLayer[2, 0] + "-layer" + this._currentPage._waveLayer[2, 1] + "-" + randomSpriteNum);
		this._croads3Pool.Add(sprite);
	}
	public void CRoad_AddPool5()
	{
		// Determine layer's sprite number
		int randomSpriteNum = UnityEngine.Random.Range(this._currentPage._waveLayer[4, 2], this._currentPage._waveLayer[4, 3] + 1);

		CRoad sprite = new CRoad(this._type);
		sprite._spriteNum = randomSpriteNum;
		
		// Weird animated case
		if((this._currentPage._waveLayer[4, 0] == 3) && (this._currentPage._waveLayer[4, 1] == 5) && sprite._spriteNum == 2)
		{
			// Level 3, layer 5, sprite 2 becomes an animated piece instead: frames 1-5 of
			// level3-layer5-2 played ping-pong at 0.1 s per frame.
			sprite = new CRoad(this._type, 5, "level3-layer5-2", false, true, 0.1f);
		}
		// Default case
		else
		{
			sprite.SetElementByName("level" + this._currentPage._waveLayer[4, 0] + "-layer" + this._currentPage._waveLayer[4, 1] + "-" + randomSpriteNum);
		}

		this._croads5Pool.Add(sprite);
	}

	/* Create_PoolsLow()
	 * Creates first instances of layers 2 & 3 CRoad object pools.
	 * */
	public void Create_PoolsLow()
	{
		// Pool 2
		this._croads2Old = this._croads2;
		// Rebuilding moves the active pieces to the Old list, where CRoad_Update removes them from
		// the container once they leave the screen instead of pooling them. _lastCRoad2 and
		// _lastCRoad3 are kept, so new pieces still stack on the old ones.
		this._croads2 = new List<CRoad>();
		this._croads2Pool = new List<CRoad>();
		if(this._currentPage._waveLayer[1, 0] > 0)
		{
			// 30 tiles make six rows of five; CRoad_CreateTile adds more on demand when the pool
			// runs out.
			for(int i = 0 ; i < 30 ; i++)
			{
				CRoad_AddPool2();
			}
		}

		// Pool 3
		this._croads3Old = this._croads3;
		this._croads3 = new List<CRoad>();
		this._croads3Pool = new List<CRoad>();
		if(this._currentPage._waveLayer[2, 0] > 0)
		{
			for(int i = 0 ; i < 3 ; i++)
			{
				CRoad_AddPool3();
			}
		}
	}

	/* Create_PoolsHigh()
	 * Creates first instances of layers 5,6,7 CRoad object pools and starts their timers.
	 * */
	public void Create_PoolsHigh()
	{
		// Layer 5
		this._croads5Old = this._croads5;
		this._croads5 = new List<CRoad>();
		this._croads5Pool = new List<CRoad>();
		if(this._currentPage._waveLayer[4, 0] > 0)
		{
			for(int i = 0 ; i < 3 ; i++)
			{
				CRoad_AddPool5();
			}
		}

		// Layer 6
		if(this._currentPage._waveLayer[5, 0] > 0)
		{
			// The one layer-6 sprite keeps a list of element names for sprite numbers [,2] through
			// [,3], and CRoad_Create picks one at random on each spawn; layer 7 is built the same
			// way.
			this._croad6 = new CRoad(this._type);

			// Add PNG elements into List
			for(int i = this._currentPage._waveLayer[5, 2] ; i < this._currentPage._waveLayer[5, 3] + 1 ; i++)
			{
				this._croad6._elements.Add("level" + (this._currentPage._waveLayer[5, 0]) + "-layer" + (this._currentPage._waveLayer[5, 1]) + "-" + i);
			}
		}

		// Layer 7
		if(this._currentPage._waveLayer[6, 0] > 0)
		{
			this._croad7 = new CRoad(this._type);

			// Add PNG elements into List
			for(int i = this._currentPage._waveLayer[6, 2] ; i < this._currentPage._waveLayer[6, 3] + 1 ; i++)
			{
				this._croad7._elements.Add("level" + (this._currentPage._waveLayer[6, 0]) + "-layer" + (this._currentPage._waveLayer[6, 1]) + "-" + i);
			}
		}

		// Start timers
		this._doTimers = true;
	}

	/* CRoad_Update
	 * Called per frame. Updates all road layer objects' creation and deletion. */
	public void CRoad_Update()
	{
		// Create Low Layers
		if(this._currentPage._waveLayer[1, 0] > 0 && (this._lastCRoad2 == null || this._lastCRoad2.y + this._lastCRoad2.height < (Main._gutterHalfHeight + this._lastCRoad2.height)))
		{
			// A new row is due once the last row has dropped below the top edge: last.y + height <
			// _gutterHalfHeight + height reduces to last.y < _gutterHalfHeight.
			CRoad_CreateTile(false);
		}
		// Same test for layer 3; CRoad_Create itself skips the layer when its level is zero.
		if(this._lastCRoad3 == null || this._lastCRoad3.y + this._lastCRoad3.height < (Main._gutterHalfHeight + this._lastCRoad3.height))
		{
			// Create non-colliding terrain
			CRoad_Create(3, 1.0f, false, false);
		}

		// Use Timers
		if(this._doTimers)
		{
			// Layer 5
			this._croad5Timer -= UnityEngine.Time.deltaTime;
			if(this._croad5Timer <= 0.0f)
			{
				// Speed modifiers rise with the layer number, from 1.0 on layer 3 to 1.5 on layer
				// 7, so higher layers scroll faster. Layer 5 pieces also get a random x.
				CRoad_Create(5, 1.1f, true);
				this._croad5Timer = UnityEngine.Random.Range(this._currentPage._waveLayer[4, 4], this._currentPage._waveLayer[4, 5]);
			}

			// Layer 6
			this._croad6Timer -= UnityEngine.Time.deltaTime;
			if(this._croad6Timer <= 0.0f)
			{
				// Layers 6 and 7 use their single sprite, so a timer firing while that sprite is
				// still visible moves it back to the top with a new element.
				CRoad_Create(6, 1.3f, false);
				this._croad6Timer = UnityEngine.Random.Range(this._currentPage._waveLayer[5, 4], this._currentPage._waveLayer[5, 5]);
			}

			// Layer 7
			this._croad7Timer -= UnityEngine.Time.deltaTime;
			if(this._croad7Timer <= 0.0f)
			{
				CRoad_Create(7, 1.5f, false);
				this._croad7Timer = UnityEngine.Random.Range(this._currentPage._waveLayer[6, 4], this._currentPage._waveLayer[6, 5]);
			}
		}

		// Layer 7 (only one can be on screen)
		if(this._croad7 != null && this._croad7.y < (Main._gutterHeight * -1) - this._croad7.height)
		{
			// The single layer-7 sprite is only deactivated, never pooled or removed, because the
			// next spawn reuses it.
			this._croad7._active = false;
		}

		// Layer 6 (only one can be on screen)
		if(this._croad6 != null && this._croad6.y < (Main._gutterHeight * -1) - this._croad6.height)
		{
			this._croad6._active = false;
		}

		// Layer 5
		for(int i = this._croads5.Count - 1 ; i >= 0 ; i--)
		{
			// The loops run backwards so that Remove does not shift pieces not yet visited.
			CRoad sprite = this._croads5[i];
			// A piece is off screen once its top (y + height, with anchorY 0) is below
			// -_gutterHeight. It is deactivated and pooled but left in its container, which the
			// _added flag relies on.
			if(sprite.y < (Main._gutterHeight * -1) - sprite.height)
			{
				sprite._active = false;
				this._croads5.Remove(sprite);
				this._croads5Pool.Add(sprite);
			}
		}
		// Old Sprites
		for(int i = this._croads5Old.Count - 1 ; i >= 0 ; i--)
		{
			CRoad sprite = this._croads5Old[i];
			if(sprite.y < (Main._gutterHeight * -1) - sprite.height)
			{
				sprite._active = false;
				this._croads5Old.Remove(sprite);
				// Old pieces are not pooled but taken out of the container, because their pool has
				// been replaced.
				this._croadContainer5.RemoveChild(sprite);
			}
		}			

		// Layer 3
		for(int i = this._croads3.Count - 1 ; i >= 0 ; i--)
		{
			CRoad sprite = this._croads3[i];
			if(sprite.y < (Main._gutterHeight * -1) - sprite.height)
			{
				sprite._active = false;
				this._croads3.Remove(sprite);
				this._croads3Pool.Add(sprite);
			}
		}
		// Old Sprites
		for(int i = this._croads3Old.Count - 1 ; i >= 0 ; i--)
		{
			CRoad sprite = this._croads3Old[i];
			if(sprite.y < (Main._gutterHeight * -1) - sprite.height)
			{
				sprite._active = false;
				this._croads3Old.Remove(sprite);
				this._croadContainer3.RemoveChild(sprite);
			}
		}

		// Layer 2
		for(int i = this._croads2.Count - 1 ; i >= 0 ; i--)
		{
			CRoad sprite = this._croads2[i];
			if(sprite.y < (Main._gutterHeight * -1) - sprite.height)
			{
				sprite._active = false;
				this._croads2.Remove(sprite);
				this._croads2Pool.Add(sprite);
			}
		}
		// Old Sprites
		for(int i = this._croads2Old.Count - 1 ; i >= 0 ; i--)
		{
			CRoad sprite = this._croads2Old[i];
			if(sprite.y < (Main._gutterHeight * -1) - sprite.height)
			{
				sprite._active = false;
				this._croads2Old.Remove(sprite);
				this._croadContainer2.RemoveChild(sprite);
			}
		}
	}

	/* CRoad_CreateTile
	 * Obtains destructable object from pool and places it in the game at initial creation and/or when
	 * the last destructable object has passed a certain y-position. This ensures terrain will always
	 * fill the game regardless of frame-rate.
	 * */
	public void CRoad_CreateTile(bool init = false)
	{
		// Only Create Low Layers
		if(this._currentPage._waveLayer[1, 0] > 0)
		{
			// Each row is five 256-wide tiles at x = -512, -256, 0, 256 and 512.
			int range = 2;
			for(int i = -range ; i <= range ; i++)
			{
				if(this._croads2Pool.Count == 0)
				{
					CRoad_AddPool2();
				}

				// Get from Pool
				CRoad sprite = this._croads2Pool[0];
				sprite._active = true;
				this._croads2Pool.RemoveAt(0);

				// Define Position
				sprite.anchorY = 0.0f;
				sprite.x = i * 256;
				if(this._lastCRoad2 != null)
				{
					// _lastCRoad2 changes only at the last tile, so all five tiles in a row get
					// the same y.
					sprite.y = this._lastCRoad2.y + this._lastCRoad2.height;
				}
				else
				{
					if(init)
					{
						// With no previous row, the initial row sits just below the bottom edge
						// and a later one starts at the top edge.
						sprite.y = (Main._gutterHalfHeight * -1) - sprite.height;
					}
					else
					{
						sprite.y = Main._gutterHalfHeight;
					}
				}

				// Add to Container
				if(!sprite._added)
				{
					// Recycled tiles are already children, so each tile is added to the container
					// only once.
					sprite._added = true;
					this._croadContainer2.AddChild(sprite);
				}

				// Add into List
				this._croads2.Add(sprite);

				// Set Last Sprite
				if(i == range)
				{
					this._lastCRoad2 = sprite;
				}
			}
		}
	}

	/* CRoad_Create
	 * Obtains destructable object from pool and places it in the game at creation. 
	 * */
	public void CRoad_Create(int layer = 0, float speedModifier = 1, bool randX = false, bool edgeItem = false)
	{
		// Layers 3 and 5 take from their pools, adding one piece first if the pool is empty;
		// layers 6 and 7 reuse their single sprite.
		if(this._currentPage._waveLayer[layer - 1, 0] > 0)
		{
			if(layer == 3)
			{
				if(this._croads3Pool.Count == 0)
				{
					CRoad_AddPool3();
				}
			}
			else if(layer == 5)
			{
				if(this._croads5Pool.Count == 0)
				{
					CRoad_AddPool5();
				}
			}

			// Get from Pool and Set Element
			CRoad sprite = null;
			if(layer == 3)
			{
				sprite = this._croads3Pool.Unshift();
			}
			else if(layer == 5)
			{
				sprite = this._croads5Pool.Unshift();
			}
			else if(layer == 6)
			{
				int randomIndex = UnityEngine.Random.Range(0, this._croad6._elements.Count);
				sprite = this._croad6;
				// The reused layer-6 sprite may still be mirrored, anchored right or scaled from
				// its last spawn, so these are reset before the new element is set.
				sprite.x = 0;
				sprite.anchorX = 0.5f;
				sprite.scaleX = 1.0f;
				sprite.scale = 1.0f;
				sprite.SetElementByName(this._croad6._elements[randomIndex]);

				// For Level 1 - Don't Fill Screen; Set Object On Edge
				if(this._currentPage._waveLayer[layer - 1, 0] == 1 && randomIndex < 4)
				{
					// At level 1, the first four entries of _elements (list indices, not sprite
					// numbers) become edge pieces; any other pick is scaled to the full width.
					edgeItem = true;
				}
				else
				{
					// Fill Screen
					sprite.UpdateLocalVertices();
					// Setting scale to 1 and calling UpdateLocalVertices makes width the new
					// element's own width. A 320-wide element on a 640-wide gutter then gets scale
					// 2 × resourceScale.
					sprite.scale = (Main._gutterWidth / sprite.width) * Futile.resourceScale;
				}
			}
			else if(layer == 7)
			{
				sprite = this._croad7;
				sprite.scale = 1.0f;
				sprite.SetElementByName(this._croad7._elements[UnityEngine.Random.Range(0, this._croad7._elements.Count)]);
				sprite.UpdateLocalVertices();
				sprite.scale = (Main._gutterWidth / sprite.width) * Futile.resourceScale;
			}

			sprite._active = true;
			sprite.anchorY = 0.0f;

			// Determine if Edge Item (schools, toll structure, military base)
			if(edgeItem)
			{
				// An edge piece is anchored at its right edge and placed 10 units past one side.
				// On the right it is unflipped; on the left it is mirrored with a negative scaleX
				// so it extends inward.
				if(UnityEngine.Random.value > 0.5f)
				{
					sprite.x = Main._gutterHalfWidth + 10.0f;
				}
				else
				{
					sprite.scaleX = sprite.scaleX * -1;
					sprite.x = (Main._gutterHalfWidth * -1) - 10.0f;
				}
				sprite.anchorX = 1.0f;
			}
			// Determine if RandX
			if(randX)
			{
				// randX replaces any edge placement with a random x across the gutter width.
				sprite.x = UnityEngine.Random.Range(Main._gutterHalfWidth * -1, Main._gutterHalfWidth);
			}

			// Set Position
			if(layer == 3)
			{
				if(this._lastCRoad3 != null)
				{
					sprite.y = this._lastCRoad3.y + this._lastCRoad3.height;
				}
				else
				{
					sprite.y = (Main._gutterHalfHeight * -1) - sprite.height;
				}
			}
			else
			{
				// Layers 5-7 start with their bottom at _gutterHeight, above the top edge, and
				// scroll in from there.
				sprite.y = Main._gutterHeight;
			}			
			
			// Set Speed
			sprite._speedModifier = speedModifier;

			// Random Delay
			int min = this._currentPage._waveLayer[layer - 1, 4];
			int max = this._currentPage._waveLayer[layer - 1, 5];
			// The int Random.Range is used again, so the delay is a whole number from min to
			// max-1; it is stored on the piece.
			sprite._creationDelay = UnityEngine.Random.Range(min, max);

			// Add to Container
			if(layer == 3)
			{
				if(!sprite._added)
				{
					this._croadContainer3.AddChild(sprite);
				}

				this._croads3.Add(sprite);

				// Only layer 3 is chained, so only it records a last piece here.
				this._lastCRoad3 = sprite;
			}
			else if(layer == 5)
			{
				if(!sprite._added)
				{
					this._croadContainer5.AddChild(sprite);
				}

				this._croads5.Add(sprite);
			}
			else if(layer == 6)
			{
				if(!sprite._added)
				{
					this._croadContainer6.AddChild(sprite);
				}
			}
			else if(layer == 7)
			{
				if(!sprite._added)
				{
					this._croadContainer7.AddChild(sprite);
				}
			}

			// Set already added
			sprite._added = true;
		}
	}

	/* CRoad_Layer1
	 * Destroys previous and creates level's layer 1 a new.
	 * */
	public void CRoad_Layer1()
	{
		// Remove Previous
		for(int i = this._croadContainer1.GetChildCount() - 1 ; i >= 0 ; i--)
		{
			// Children are removed from the end so indices stay valid while the container shrinks.
			this._croadContainer1.RemoveChild(this._croadContainer1.GetChildAt(i));
		}

		// Add New
		if(this._currentPage._waveLayer[0, 0] > 0)
		{
			// Animated Layer
			if(this._currentPage._waveLayer[0, 0] == 4)
			{
				// Level 4 uses a 10-frame animated backdrop at scale 4.25 (4.0 on PC), tinted cyan
				// on level 5. Any other level uses a static sprite 1, doubled on PC for level 2.
				float scale = 4.25f;
				if(Main._platformPC)
				{
					scale = 4.0f;
				}
				CAnimatedSprite sprite = new CAnimatedSprite(10, "level" + (this._currentPage._waveLayer[0, 0]) + "-layer" + (this._currentPage._waveLayer[0, 1]), true, false, 0.08f, new CColor("white", 1.0f).color, false, 0, 0, scale, false, false, 0.0f, 0, 0.0f, 0.0f, false, 0.0f);
				if(this._level == 5)
				{
					sprite.color = new CColor("cyan", 1.0f).color;
				}
				this._croadContainer1.AddChild(sprite);
			}
			// Static Layer
			else
			{
				float scale = 1;
				if(Main._platformPC && this._currentPage._waveLayer[0, 0] == 2)
				{
					scale = 2;
				}
				FSprite sprite = new FSprite("level" + (this._currentPage._waveLayer[0, 0]) + "-layer" + (this._currentPage._waveLayer[0, 1]) + "-1");
				sprite.scale = scale;
				this._croadContainer1.AddChild(sprite);
			}
		}
	}
}
