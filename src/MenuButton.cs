/*
 * Menu button that, on click, flies its first child to the lerpTo transform and hands clicking
 * over to lerpTo's collider. BackButton reverses this by clearing isMenuOpened and swapping the
 * colliders back. OpenOption runs every frame and eases the child toward its rest pose or toward
 * lerpTo. While the cursor is over the button it skips easing, and OnMouseOver presses the child
 * inward instead.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour
{
    public float pressForce;
    /// <summary>
    /// Set on click; BackButton clears it.
    /// </summary>
    public bool isMenuOpened;
    public bool isMouseOver;

    public Texture2D openedHand;
    public Texture2D closedHand;

    public Transform lerpTo;
    public Transform button;
    private void Start()
    {
        button = transform.GetChild(0);
        gameObject.AddComponent<AudioSource>();
    }

    private void Update() {
        OpenOption();
    }
    void OnMouseOver()
    {
        if (!isMenuOpened)
        {
            button.localPosition = Vector3.Lerp(button.localPosition, new Vector3(0, 0, -pressForce), 10 * Time.unscaledDeltaTime);
            button.rotation = Quaternion.Lerp(button.rotation, transform.rotation, 10 * Time.unscaledDeltaTime);
        }
    }

    void OnMouseEnter()
    {
        Cursor.SetCursor(openedHand, new Vector2(8,12), CursorMode.Auto);
        isMouseOver = true;
        FindObjectOfType<AudioManager>().Play("ButtonSound");
    }

    void OnMouseExit()
    {
        Cursor.SetCursor(closedHand, new Vector2(8, 12), CursorMode.Auto);

        isMouseOver = false;
    }

    void OnMouseDown()
    {
        isMenuOpened = true;
        // After this swap, this button no longer receives clicks and lerpTo's collider takes them.
        lerpTo.GetComponent<Collider>().enabled = true;
        GetComponent<Collider>().enabled = false;
        FindObjectOfType<AudioManager>().Play("OpenMenuButton");

    }

    void OpenOption()
    {
        if (!isMouseOver)
        {
            if (!isMenuOpened)
            {
                button.position = Vector3.Lerp(button.position, transform.position, 10 * Time.unscaledDeltaTime);
                button.rotation = Quaternion.Lerp(button.rotation, transform.rotation, 10 * Time.unscaledDeltaTime);
            }
            else
            {
                button.position = Vector3.Lerp(button.position, lerpTo.position, 10 * Time.unscaledDeltaTime);
                button.rotation = Quaternion.Lerp(button.rotation, lerpTo.rotation, 10 * Time.unscaledDeltaTime);
            }
        }
    }
}
