/*
 * Animates one portrait's entrance and exit as a per-frame state machine held in currentStatus.
 * Awake selects fade mode and starts the entrance. Update then calls Appear every frame until the
 * destination or full opacity is reached, and the state becomes on-position. StartExiting switches
 * Update to Disappear until the start pose is reached, which ends in TERMINATION. Three appearance
 * types exist: a vertical slide, a horizontal slide and a fade.
 */
using UnityEngine;

public class TachieModel : MonoBehaviour {

	/// <summary>
	/// Vertical entry climbs from y -14 to 6.7; horizontal entry slides from x 10 to 3.34.
	/// </summary>
	private const float DEST_Y = 6.7f;
	private const int START_Y = -14;
	
	private const float DEST_X = 3.34f;
	private const int START_X = 10;
	
	private const float ALPHA_ZERO = 0.0f;
	private const float ALPHA_ONE = 1.0f;
	
	/// <summary>
	/// Step sizes per frame: a fade from alpha 0 to 1 takes about 100 frames, a vertical slide over
	/// 20.7 units about 207 frames, and a horizontal slide over 6.66 units about 67 frames.
	/// </summary>
	private const float SPEED_X = 0.1f;
	private const float SPEED_Y = 0.1f;
	private const float SPEED_ALPHA = 0.01f;
	
	private int appearType;
	
	/// <summary>
	/// Each Status keeps its own index, so every portrait has its own state.
	/// </summary>
	public class Status
	{
		private int index = 0;
		
		private Status()
		{
			index = 0;
		}
		
		public Status(int idx)
		{
			index = idx;
		}

		public void SetStatus(int idx)
		{
			index = idx;
		}

		public int GetStatus()
		{
			return index;
		}
	};
	
	/// <summary>
	/// In ON_POSITION and TERMINATION, Update does nothing.
	/// </summary>
	private const int STATUS_INIT = 0;
	private const int STATUS_ENTERING = 1;
	private const int STATUS_ON_POSITION = 2;
	private const int STATUS_EXITING = 3;
	private const int STATUS_TERMINATION = 4;
	
	private SpriteRenderer spriteRenderer;
	public TachieModel.Status currentStatus;
	
	// Use this for initialization
	void Awake() {
		spriteRenderer = GetComponent<SpriteRenderer>();
		
		SetAppearType(GalgameGlobal.FADE_IN_OR_OUT); // set appearing type
		currentStatus = new TachieModel.Status(STATUS_EXITING);
		StartEntering();
	}
	
	// Update is called once per frame
	void Update() {
		// While the state is INIT, the start pose is reapplied every frame. ENTERING and EXITING
		// advance one step per frame.
		if (currentStatus != null) 
		{
			switch (currentStatus.GetStatus()) 
			{
				case STATUS_INIT:
				InitPositionByType(appearType);
				break;
				
				case STATUS_ENTERING:
				Appear(appearType);
				break;
				
				case STATUS_ON_POSITION:
				break;
				
				case STATUS_EXITING:
				Disappear(appearType);
				break;
				
				case STATUS_TERMINATION:
				break;
				
				default:
				break;
			}
		}
	}

	/// <summary>
	/// Resets to the start pose before animating, so entering again in the middle of an exit starts
	/// from the beginning.
	/// </summary>
	public void StartEntering()
	{
		InitPositionByType(appearType);
		currentStatus.SetStatus(STATUS_ENTERING);
	}
	
	/// <summary>
	/// Keeps the current position, so disappearing continues from wherever the portrait is. For
	/// example, a fade exit begun at alpha 0.5 takes about 50 frames.
	/// </summary>
	public void StartExiting()
	{
		currentStatus.SetStatus(STATUS_EXITING);
	}

	/// <summary>
	/// Fade mode puts the sprite on its destination fully transparent, so only its opacity changes.
	/// Unknown types go straight to the destination with alpha untouched.
	/// </summary>
	public void InitPositionByType(int type)
	{
		switch (type) 
		{
			case GalgameGlobal.TRANSLATION_VERTICAL:
			this.transform.position = new Vector3(DEST_X, START_Y, this.transform.position.z);
			break;
			
			case GalgameGlobal.TRANSLATION_HORIZONTAL:
			this.transform.position = new Vector3(START_X, DEST_Y, this.transform.position.z);
			break;
			
			case GalgameGlobal.FADE_IN_OR_OUT:
			this.transform.position = new Vector3(DEST_X, DEST_Y, this.transform.position.z);
			spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, ALPHA_ZERO);
			break;
			
			default:
			this.transform.position = new Vector3(DEST_X, DEST_Y, this.transform.position.z);
			break;
		}
	}
	
	private void InitAppearType(int type)
	{
		SetAppearType(type);
		switch (type) 
		{
			case GalgameGlobal.TRANSLATION_VERTICAL:
			break;
			
			case GalgameGlobal.TRANSLATION_HORIZONTAL:
			break;
			
			case GalgameGlobal.FADE_IN_OR_OUT:
			break;
			
			default:
			break;	
		}
	}

	private void SetAppearType(int type)
	{
		appearType = type;
	}
	
	private int GetAppearType()
	{
		return appearType;
	}
	
	// Appear with animation
	// Appear from bottom to top
	private void Appear(int type)
	{
		// Each call moves one step toward the destination. Once it is reached or passed, the
		// portrait snaps onto it and is marked on position. Unknown types never change the status.
		switch (type) 
		{
			case GalgameGlobal.TRANSLATION_VERTICAL:
			if (this.transform.position.y < DEST_Y) 
			{
				this.transform.position += new Vector3(0, SPEED_Y);
			} 
			else 
			{
				this.transform.position = new Vector3(this.transform.position.x, DEST_Y, this.transform.position.z);
				currentStatus.SetStatus(STATUS_ON_POSITION);
			}
			break;
			
			// Appear from right to left
			case GalgameGlobal.TRANSLATION_HORIZONTAL:			
			if (this.transform.position.x > DEST_X) 
			{
				this.transform.position += new Vector3(-SPEED_X, 0);
			} 
			else 
			{
				this.transform.position = new Vector3(DEST_X, this.transform.position.y, this.transform.position.z);
				currentStatus.SetStatus(STATUS_ON_POSITION);
			}
			break;
			
			// Appear from invisible to visible
			case GalgameGlobal.FADE_IN_OR_OUT:
			if (spriteRenderer.color.a < ALPHA_ONE) 
			{
				spriteRenderer.color += new Color(0, 0, 0, SPEED_ALPHA);
			} 
			else 
			{
				spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, ALPHA_ONE);
				currentStatus.SetStatus(STATUS_ON_POSITION);
			}
			break;
			
			default:
			break;	
		}
	}

	// Disappear with animation
	// Disappear from top to bottom
	private void Disappear(int type)
	{
		// Mirror of Appear, heading back to the start pose or zero alpha. Reaching it sets
		// TERMINATION, after which Update leaves the portrait as it is until StartEntering.
		switch (type) 
		{
			case GalgameGlobal.TRANSLATION_VERTICAL:
			if (this.transform.position.y > START_Y) 
			{
				this.transform.position -= new Vector3(0, SPEED_Y);
			} 
			else 
			{
				this.transform.position = new Vector3(this.transform.position.x, START_Y, this.transform.position.z);
				currentStatus.SetStatus(STATUS_TERMINATION);
			}
			break;
			
			// Disappear from left to right
			case GalgameGlobal.TRANSLATION_HORIZONTAL:			
			if (this.transform.position.x < START_X) 
			{
				this.transform.position += new Vector3(SPEED_X, 0);
			} 
			else 
			{
				this.transform.position = new Vector3(START_X, this.transform.position.y, this.transform.position.z);
				currentStatus.SetStatus(STATUS_TERMINATION);
			}
			break;
			
			// Disappear from visible to invisible
			case GalgameGlobal.FADE_IN_OR_OUT:
			if (spriteRenderer.color.a > ALPHA_ZERO) 
			{
				spriteRenderer.color += new Color(0, 0, 0, -SPEED_ALPHA);
			} 
			else 
			{
				spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, ALPHA_ZERO);
				currentStatus.SetStatus(STATUS_TERMINATION);
			}
			break;
			
			default:
			break;	
		}
	}
}
