/*
 * Pans and pinch-scales the GameObject named "MapBack". Mouse drags arrive through OnGUI and
 * single-finger drags through Update. Both move the map by a tenth of the pointer delta with the
 * vertical axis flipped, then clamp its local position to a box; each path uses its own box. A
 * two-finger pinch in Update only records a direction in moveSpeed and sets flag. LateUpdate then
 * applies one scale step and clears flag, so the map scales at most once per frame.
 */
using UnityEngine;

public class ButtonController : MonoBehaviour {
	/// <summary>
	/// Last pointer position in GUI coordinates (y grows downward), shared by the mouse and
	/// single-touch paths.
	/// </summary>
	private Vector2 oldPosition;
	/// <summary>
	/// Both fingers' screen positions from the previous pinch frame; they are compared with the
	/// current ones to tell spread from squeeze.
	/// </summary>
	private Vector2 oldPosition1;
	private Vector2 oldPosition2;
	/// <summary>
	/// Set by a pinch step in Update and consumed and cleared in LateUpdate.
	/// </summary>
	private bool flag;
	/// <summary>
	/// A pinch overwrites this with 1 or -1 before it sets flag, so the initial 10 is never used to
	/// scale.
	/// </summary>
	public float moveSpeed =  10f;
	/// <summary>
	/// Zoom step counter kept between 1 and 10 in 0.1 steps. Starting at 5, roughly 50 spread steps
	/// or 40 squeeze steps are allowed before further steps are ignored.
	/// </summary>
	private float distance = 5.0f;
	private GameObject bg;
	// Use this for initialization
	void Start () {
		// Runs once; if no object named MapBack exists, Find returns null and the .gameObject
		// access throws NullReferenceException.
		bg = GameObject.Find ("MapBack").gameObject;
	}

	/// <summary>
	/// OnGUI can run several times per frame, but only MouseDown and MouseDrag events change
	/// anything.
	/// </summary>
	void OnGUI()
	{
			if(Event.current.type == EventType.MouseDown)
			{
				oldPosition = Event.current.mousePosition;
			}

			if(Event.current.type == EventType.MouseDrag)
			{
				Vector2 newPosition = Event.current.mousePosition;
				// Example: a drag of 50 px right and 20 px down becomes Translate(5, -2), since
				// GUI y grows downward while the map's y grows upward.
				float deltaX = newPosition.x-oldPosition.x;
				float deltaY = newPosition.y-oldPosition.y;
				// A move is applied only while the map is inside the box, and one move can
				// overshoot it; the clamp below then pulls the map back to the edge.
				if(-4969 <= bg.transform.localPosition.x && bg.transform.localPosition.x <= 4983 && 
				   -1618 <= bg.transform.localPosition.y && bg.transform.localPosition.y <= 2229)
				{
					bg.transform.Translate(new Vector2(deltaX/10,-deltaY/10));
					oldPosition = newPosition;
				}
				// Each out-of-range axis is set to its nearest bound and the other axis is kept;
				// for example, x = 5000 becomes 4983.
				if(bg.transform.localPosition.x < -4969 || bg.transform.localPosition.x > 4983 ||
                    bg.transform.localPosition.y < -1618 || bg.transform.localPosition.y > 2229)
				{
					float newX = bg.transform.localPosition.x;
					float newY = bg.transform.localPosition.y;
					if(bg.transform.localPosition.x < -4969)
					{
						newX = -4969;
					}
					if(bg.transform.localPosition.x > 4983)
					{
                        newX = 4983;
					}
					if(bg.transform.localPosition.y < -1618)
					{
                        newY = -1618;
					}
					if(bg.transform.localPosition.y > 2229)
					{
                        newY = 2229;
					}
					bg.transform.localPosition = new Vector2(newX,newY);
				}
			}
	}
	// Update is called once per frame
	void Update () 
	{
		// The touch path clamps to x -15..15 and y -5..7, not the mouse-path bounds. The finger's y is
		// turned as GUI y, which runs downward, so the move below is the mouse path's.
		if(Input.touchCount == 1)
		{
			if(Input.GetTouch(0).phase == TouchPhase.Began)
			{
				oldPosition = new Vector2(Input.GetTouch(0).position.x, Screen.height - Input.GetTouch(0).position.y);
			}
			
			if(Input.GetTouch(0).phase == TouchPhase.Moved)
			{
				Vector2 newPosition = new Vector2(Input.GetTouch(0).position.x, Screen.height - Input.GetTouch(0).position.y);
				float deltaX = newPosition.x-oldPosition.x;
				float deltaY = newPosition.y-oldPosition.y;
				Debug.Log("x:"+deltaX);
				Debug.Log("y:"+deltaY);
				if(-15 <= bg.transform.localPosition.x && bg.transform.localPosition.x <= 15&& 
					-5 <= bg.transform.localPosition.y && bg.transform.localPosition.y <= 7)
				{
					bg.transform.Translate(new Vector2(deltaX/10,-deltaY/10));
					oldPosition = newPosition;
				}
				if(bg.transform.localPosition.x < -15 || bg.transform.localPosition.x > 15 ||
					bg.transform.localPosition.y < -5 || bg.transform.localPosition.y > 7)
				{
					float newX = bg.transform.localPosition.x;
					float newY = bg.transform.localPosition.y;
					if(bg.transform.localPosition.x < -15)
					{
						newX = -15;
					}
					if(bg.transform.localPosition.x > 15)
					{
						newX = 15;
					}
					if(bg.transform.localPosition.y < -5)
					{
						newY = -5;
					}
					if(bg.transform.localPosition.y > 7)
					{
						newY = 7;
					}
					bg.transform.localPosition = new Vector2(newX,newY);
				}
			}
		}
		if(Input.touchCount > 1)
		{
			// A new pinch starts from its own fingers' spacing.
			if(Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
			{
				oldPosition1 = Input.GetTouch(0).position;
				oldPosition2 = Input.GetTouch(1).position;
			}
			else if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
			{
				Vector2 v1 = Input.GetTouch(0).position;
				Vector2 v2 = Input.GetTouch(1).position;

				// Each moved frame counts as one step, however far the fingers travelled.
				if(IsEnlarge(oldPosition1,oldPosition2,v1,v2))
				{
					if(distance < 10)
					{
						distance += 0.1f;
						moveSpeed = 1f;
						flag = true;
                        Debug.Log("zoom+");
					}
				}
				else
				{
                    if(distance > 1)
					{
						distance -= 0.1f;
						moveSpeed = -1f;
						flag = true;
                        Debug.Log("zoom-");
					}
				}
				// Positions are updated every moved frame, so each comparison is against the
				// previous frame, not the pinch start.
				oldPosition1 = v1;
				oldPosition2 = v2;
			}
		}		
	}

	/// <summary>
	/// Compares the straight-line finger spacing before and after. Example: 100 px apart, then 120
	/// px apart, returns true; equal spacing counts as a squeeze.
	/// </summary>
	bool IsEnlarge(Vector2 oP1,Vector2 oP2,Vector2 nP1,Vector2 nP2)
	{
		float leng1 = Mathf.Sqrt((oP1.x-oP2.x)*(oP1.x-oP2.x)+(oP1.y-oP2.y)*(oP1.y-oP2.y));
		float leng2 = Mathf.Sqrt((nP1.x-nP2.x)*(nP1.x-nP2.x)+(nP1.y-nP2.y)*(nP1.y-nP2.y));

		if(leng1 < leng2)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	void LateUpdate()
	{
		// While this object's world x and y both exceed 5 in size, x and z are snapped to ±2
		// keeping their sign, e.g. x = -8 becomes -2; z at 0 stays 0.
		if(Mathf.Abs(transform.position.x) > 5)
		{
			if(Mathf.Abs(transform.position.y) > 5)
			{
				transform.position = new Vector3(transform.position.x / Mathf.Abs(transform.position.x)*2, 
				                                 transform.position.y,
				                                 transform.position.z == 0 ? 0 : transform.position.z / Mathf.Abs(transform.position.z)*2);
			}
		}
		// Each pinch step scales MapBack, wherever this object stands.
		if(flag)
		{
			// Scale grows or shrinks in proportion to the current scale. Example: scale 1,
			// deltaTime 0.02 and moveSpeed 1 give scale 1.02 in x and y; z is untouched.
			Vector3 temp = bg.transform.localScale;
			bg.transform.localScale += new Vector3(temp.x*Time.deltaTime*moveSpeed,temp.y*Time.deltaTime*moveSpeed,0);
			flag = false;
		}
	}
}
