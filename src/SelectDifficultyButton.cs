/*
 * Works as one arrow of a difficulty selector. Each click adds valueToAdd to
 * GameManager.difficultySelected. Every frame, Update shows the difficulty and question objects at
 * that index and hides the rest. When the index reaches clampValue, Update disables this arrow and
 * greys it out, so clicks cannot push the index past that end.
 */
using UnityEngine;

public class SelectDifficultyButton : MonoBehaviour
{
    /// <summary>
    /// For example, with valueToAdd 1 and clampValue 3, one click moves the index from 2 to 3, and
    /// on the next frame this button stops taking clicks.
    /// </summary>
    [SerializeField] private int valueToAdd, clampValue;
    [SerializeField] private GameObject[] difficulties, difficultyQuestions;

    [SerializeField] private Material activeMat, deactiveMat;

    void Start()
    {
        ResetSetting();
    }

    void Update()
    {
        // Both arrays are indexed by the same i, so difficultyQuestions needs at least as many
        // entries as difficulties.
        for (int i = 0; i < difficulties.Length; i++)
        {
            if (i == GameManager.difficultySelected)
            {
                difficulties[i].SetActive(true);
                difficultyQuestions[i].SetActive(true);
            }

            else
            {
                difficulties[i].SetActive(false);
                difficultyQuestions[i].SetActive(false);
            }
        }

        if (GameManager.difficultySelected == clampValue)
        {
            transform.GetComponent<Collider>().enabled = false;
            transform.GetComponentInChildren<Renderer>().material = deactiveMat;
            // Sets half grey on the renderer of the first child's first child, which marks the
            // button as inactive.
            transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = new Color(0.5f, 0.5f, 0.5f);
        }

        else
        {
            transform.GetComponent<Collider>().enabled = true;

            transform.GetComponentInChildren<Renderer>().material = activeMat;
            transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color = new Color(1, 1, 1);
        }
    }

    private void OnMouseDown()
    {
        GameManager.difficultySelected += valueToAdd;
        FindObjectOfType<AudioManager>().Play("OptionArrow");
    }

    public void ResetSetting()
    {
        // Falls back to difficulty index 3 when nothing is stored.
        GameManager.difficultySelected = PlayerPrefs.GetInt("DifficultySelected", 3);
    }
}
