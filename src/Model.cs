/*
 * Model keeps a position value that its getter and setter read and write without touching the
 * transform. PersonModel tags its object NPC and hides its bubble at start, then shows or hides it
 * on request.
 */
using UnityEngine;

public class Model :MonoBehaviour
{
    public Vector3 position;

    public void SetPosition(Vector3 newPos)
    {
        position = newPos;
    }

    public Vector3 GetPosition()
    {
        return position;
    }
}

public class PersonModel : Model {

    private bool isHaveConvBubble;
    public GameObject conversationBubble;
    // Use this for initialization
    void Start () {
        gameObject.tag = "NPC";
        isHaveConvBubble = (conversationBubble != null);
        HideConvBubble();
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public bool GetIsHaveConvBubble()
    {
        return isHaveConvBubble;
    }

    public void HideConvBubble()
    {
        // Both methods test activeInHierarchy, so a bubble under an inactive parent counts as
        // hidden.
        if (conversationBubble != null && conversationBubble.activeInHierarchy)
        {
            conversationBubble.SetActive(false);
        }

    }

    public void ShowConvBubble()
    {
        if (conversationBubble != null && !conversationBubble.activeInHierarchy)
        {
            conversationBubble.SetActive(true);
        }
    }

}
