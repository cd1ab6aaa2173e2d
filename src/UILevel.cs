/*
 * Shows or hides a level button's lock overlay by comparing its level number with the highest
 * unlocked level saved in PlayerPrefs, and after a short delay on selection activates the game
 * manager only if the overlay is hidden.
 */
using UnityEngine;

public class UILevel : MonoBehaviour
{
    public int thizLevel;
    public GameObject lockedState;
    public GameObject gameManager;

    void OnEnable()
    {
        // With nothing saved this defaults to 1, so a button with thizLevel 2 starts locked.
        int currentLevel = PlayerPrefs.GetInt("currentlevel", 1);

        if (thizLevel <= currentLevel)
        {
            lockedState.SetActive(false);
        }
        else
        {
            lockedState.SetActive(true);
        }
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void UpdateLevelState(bool isLocked)
    {
        if (isLocked)
        {
            lockedState.SetActive(true);
        } else
        {
            lockedState.SetActive(false);
        }
    }

    public void OnSelectCurrentLevel()
    {
        Invoke("StartCurrentLevel", 0.25f);
    }

    void StartCurrentLevel()
    {
        // The overlay is checked when this runs, 0.25 s after selection, so a lock applied in
        // between blocks the start.
        if(!lockedState.activeSelf)
        {
            gameManager.SetActive(true);
        }
    }
}
