/*
 * Drives a notched slider for mouse sensitivity or, when isVolumeBar is set, master volume. The
 * player drags sliderPivot with the mouse. Every frame, the bar's x snaps to the nearest marker in
 * sliderPositions, and the setting is derived from that marker's x: sensitivity is x times -4, and
 * volume is x divided by -100. When the mouse is released, the pivot jumps back onto the snapped
 * bar. Start and the Reset methods place the pivot from PlayerPrefs using the inverse formulas. As
 * a result, a stored MouseSpeed of 400 or a Volume of 1 both put the pivot at x = -100.
 */
using UnityEngine;

public class SettingsBar : MonoBehaviour
{
    public int sliderPosition;

    public float dragDistance;
    public float sensitivity;
    public float volume;

    public bool isMouseOver;
    public bool isVolumeBar;

    public Vector3 startDrag;

    public Transform sliderPivot;
    public Transform closerSliderPosition;
    public Transform[] sliderPositions;

    public Texture2D openedHand;
    public Texture2D closedHand;

    private void Start()
    {
        if (!isVolumeBar)
            sliderPivot.localPosition = new Vector3(PlayerPrefs.GetFloat("MouseSpeed", 400) / -4, 0, 0);
        else
            sliderPivot.localPosition = new Vector3(PlayerPrefs.GetFloat("Volume", 1) * -100, 0, 0);


        gameObject.AddComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // Unscaled time keeps the hover shrink animating while the game is paused.
        if (!isMouseOver) transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(1f, 1f, 1f), 10 * Time.unscaledDeltaTime);

        DragSlider();

        if (!isVolumeBar) SetMouseSensitivity();
        else SetVolume();
    }

    private void OnMouseOver()
    {
        // Enlarges the bar toward 1.2 while it is hovered. Update eases it back to 1 once
        // isMouseOver is false.
        transform.localScale = Vector3.Lerp(transform.localScale, new Vector3(1.2f, 1.2f, 1.2f), 10 * Time.unscaledDeltaTime);
    }

    private void OnMouseDown()
    {
        startDrag = sliderPivot.position;
        // Stores the camera distance so that OnMouseDrag can pass it as depth to
        // ScreenToWorldPoint, keeping the pivot at roughly its starting distance.
        dragDistance = (Camera.main.transform.position - sliderPivot.position).magnitude;

        Cursor.visible = false;
    }

    private void OnMouseUp()
    {
        isMouseOver = false;
        // Drops the pivot onto the snapped bar position, so the next drag starts from the chosen
        // marker.
        sliderPivot.localPosition = transform.localPosition;
        Cursor.visible = true;
    }

    private void OnMouseDrag()
    {
        Vector3 setPosition = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, dragDistance));
        sliderPivot.position = setPosition;
        // Keeps the bar enlarged during the drag even if the pointer leaves its collider.
        isMouseOver = true;
    }

    private void OnMouseEnter()
    {
        Cursor.SetCursor(openedHand, new Vector2(8, 12), CursorMode.Auto);
        isMouseOver = true;
        FindObjectOfType<AudioManager>().Play("ButtonSound");
    }

    private void OnMouseExit()
    {
        Cursor.SetCursor(closedHand, new Vector2(8, 12), CursorMode.Auto);
        isMouseOver = false;
    }

    private void DragSlider()
    {
        // Starts at infinity, so the first marker always wins at least once. On a tie, the earlier
        // marker is kept.
        float closeDistance = float.PositiveInfinity;
        for (int i = 0; i < sliderPositions.Length; i++)
        {
            if (Vector3.Distance(sliderPivot.localPosition, sliderPositions[i].localPosition) < closeDistance)
            {
                closeDistance = (sliderPivot.localPosition - sliderPositions[i].localPosition).magnitude;
                closerSliderPosition = sliderPositions[i];
            }
        }

        // Moves only the bar's x, keeping its own y and z.
        transform.localPosition = new Vector3(closerSliderPosition.localPosition.x, transform.localPosition.y, transform.localPosition.z);
    }

    private void SetMouseSensitivity()
    {
        // For example, a nearest marker at x = -50 gives a sensitivity of 200.
        GameManager.mouseSensitivity = closerSliderPosition.localPosition.x * -4;
    }

    private void SetVolume()
    {
        // For example, a marker at x = -50 gives half volume (0.5), and one at x = 0 gives
        // silence.
        AudioListener.volume = closerSliderPosition.localPosition.x / -100;
    }

    public void ResetVolume()
    {
        sliderPivot.localPosition = new Vector3(PlayerPrefs.GetFloat("Volume", 1) * -100, 0, 0);
    }
    public void ResetMouse()
    {
        sliderPivot.localPosition = new Vector3(PlayerPrefs.GetFloat("MouseSpeed", 400) / -4, 0, 0);
    }
}
