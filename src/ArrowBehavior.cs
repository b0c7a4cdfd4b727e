/*
 * Runs a paged settings panel whose state lives on GameManager. Clicking the arrow shifts the
 * shared page number and target angle. Every frame the pivot eases toward that angle. The arrow
 * greys out and stops taking clicks when the page number equals buttonMultiplier times the last
 * page index. ResetSetting puts both shared values back on the first page and hides every page but
 * the first; Start calls it, and other settings buttons call it as well.
 */
using UnityEngine;

public class ArrowBehavior : MonoBehaviour
{
    [HideInInspector] public float settingsTimer;
    /// <summary>
    /// Signed step added to the shared angle on each click, before clamping.
    /// </summary>
    [SerializeField] private int angleToAdd;
    [SerializeField] private int pageToAdd;
    /// <summary>
    /// Scales the last page index to give the page where this arrow disables itself: with 3 pages,
    /// 1 gives page 2 and 0 gives page 0.
    /// </summary>
    [SerializeField] private int buttonMultiplier;
    public Transform settingsPivot;
    public GameObject[] pages;

    [SerializeField] private Material activeMat;
    [SerializeField] private Material deactiveMat;
    private void Start()
    {
        ResetSetting();
    }
    private void Update()
    {
        Vector3 lookPos = new Vector3(0, GameManager.settingPageAngle, 0);
        // The factor 10*unscaledDeltaTime closes about a tenth of the gap per frame at 100 fps,
        // and it keeps moving while Time.timeScale is 0.
        settingsPivot.localEulerAngles = Vector3.Lerp(settingsPivot.localEulerAngles, lookPos, 10 * Time.unscaledDeltaTime);

        if (GameManager.settingPageNumber == buttonMultiplier*(pages.Length-1))
        {
            transform.GetComponent<Collider>().enabled = false;
            transform.GetComponentInChildren<Renderer>().material = deactiveMat;
            transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f);
        }
        else
        {
            transform.GetComponent<Collider>().enabled = true;
            transform.GetComponentInChildren<Renderer>().material = activeMat;
            transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = new Color(1,1,1);
        }
    }
    private void OnMouseDown()
    {
        // Angle and page are clamped separately, so with 3 pages the angle stays within 0..60 and
        // the page within 0..2.
        GameManager.settingPageAngle = Mathf.Clamp(GameManager.settingPageAngle + angleToAdd, 0, 30 * (pages.Length - 1));
        GameManager.settingPageNumber = Mathf.Clamp(GameManager.settingPageNumber + pageToAdd, 0, pages.Length - 1);
        FindObjectOfType<AudioManager>().Play("MenuArrow");
        // Every page is activated here; only ResetSetting hides them again.
        for (int i = 0; i < pages.Length; i++)
        {
            pages[i].SetActive(true);
        }
    }

    public void ResetSetting()
    {
        GameManager.settingPageNumber = 0;
        // Page 0 maps to the top of the angle range, 30 degrees per extra page, so 3 pages give
        // 60.
        GameManager.settingPageAngle = 30 * (pages.Length - 1);
        // The pivot snaps straight to this angle instead of easing toward it in Update.
        settingsPivot.localEulerAngles = new Vector3(0, GameManager.settingPageAngle, 0);
        settingsTimer = 0.1f;
        for (int i = 0; i < pages.Length; i++)
        {
            if (i != 0)
            {
                pages[i].SetActive(false);
            }
        }
    }
}
