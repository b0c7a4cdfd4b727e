/*
 * Gives hover feedback to a pressable button. While hovered, its first child eases inward along
 * local -Z by pressForce. Once the cursor leaves, Update eases it back to this object's position.
 * Entering also swaps the cursor and plays a sound.
 */
using UnityEngine;

public class ButtonBehavior : MonoBehaviour
{
    public float pressForce;
    public bool isMouseOver;

    public Texture2D openedHand;
    public Texture2D closedHand;

    public Transform button;
    private void Start()
    {
        button = transform.GetChild(0);
        gameObject.AddComponent<AudioSource>();
    }
    private void Update()
    {
        if (!isMouseOver)
        {
            // Unscaled time lets the button settle back even while the game is paused with
            // timeScale 0.
            button.position = Vector3.Lerp(button.position, transform.position, 10 * Time.unscaledDeltaTime);
        }
    }
    void OnMouseOver()
    {
        button.localPosition = Vector3.Lerp(button.localPosition, new Vector3(0,0, -pressForce), 10 * Time.unscaledDeltaTime);
    }

    void OnMouseEnter()
    {
        Cursor.SetCursor(openedHand, new Vector2(8, 12), CursorMode.Auto);
        isMouseOver = true;
        FindObjectOfType<AudioManager>().Play("ButtonSound");
    }

    void OnMouseExit()
    {
        Cursor.SetCursor(closedHand, new Vector2(8, 12), CursorMode.Auto);

        isMouseOver = false;
    }
}
