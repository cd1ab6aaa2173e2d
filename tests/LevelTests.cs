/*
 * Tests level selection: a DifficultyLevel trigger that deactivates its own object for the Player
 * tag, and UILevel lock objects shown or hidden by the saved "currentlevel" PlayerPrefs value.
 * Selecting an unlocked UILevel activates a game manager object after a delay. Level builds each
 * UILevel inactive with its number, a new lock object and an optional manager, so the lock state
 * is decided on activation.
 */
using UnityEngine;
using Xunit;

public class LevelTests : SceneTest
{
    static UILevel Level(int number, GameObject gameManager = null)
    {
        return Build<UILevel>("Level" + number, level =>
        {
            level.thizLevel = number;
            level.lockedState = new GameObject("Lock" + number);
            level.gameManager = gameManager;
        });
    }

    [Fact]
    public void TriggerHidesItselfWhenThePlayerEnters()
    {
        DifficultyLevel trigger = Build<DifficultyLevel>("DifficultyLevel");
        // SendMessage calls OnTriggerEnter by name, and a collider tagged Obstacle leaves the
        // trigger active.
        trigger.gameObject.SendMessage("OnTriggerEnter", new GameObject("Rock") { tag = "Obstacle" }.AddComponent<Collider>());
        Assert.True(trigger.gameObject.activeSelf);
        trigger.gameObject.SendMessage("OnTriggerEnter", new GameObject("Player") { tag = "Player" }.AddComponent<Collider>());
        Assert.False(trigger.gameObject.activeSelf);
    }

    [Fact]
    public void LevelsAboveTheSavedLevelAreLocked()
    {
        // With no saved level, level 1 is open and level 2 locked, while saving 2 opens level 2
        // and keeps level 3 locked.
        Assert.False(Level(1).lockedState.activeSelf);
        Assert.True(Level(2).lockedState.activeSelf);
        PlayerPrefs.SetInt("currentlevel", 2);
        UILevel second = Level(2);
        Assert.False(second.lockedState.activeSelf);
        Assert.True(Level(3).lockedState.activeSelf);
        // UpdateLevelState(true) shows the lock again even though the saved level is 2.
        second.UpdateLevelState(true);
        Assert.True(second.lockedState.activeSelf);
    }

    [Fact]
    public void SelectingAnUnlockedLevelStartsTheGameAfterAQuarterSecond()
    {
        GameObject gameManager = new GameObject("GameManager");
        // The manager starts inactive, so its activation marks the start of the game.
        gameManager.SetActive(false);
        UILevel first = Level(1, gameManager);
        // Level 2 is locked, so selecting it does not activate the manager.
        Level(2, gameManager).OnSelectCurrentLevel();
        Run(0.5);
        Assert.False(gameManager.activeSelf);

        first.OnSelectCurrentLevel();
        // The start comes at a quarter second: 0.24 seconds of steps is not enough, but one more
        // step is.
        Run(0.24);
        Assert.False(gameManager.activeSelf);
        Engine.Step();
        Assert.True(gameManager.activeSelf);

        gameManager.SetActive(false);
        first.OnSelectCurrentLevel();
        // Locking the level right after selecting it stops the pending start.
        first.UpdateLevelState(true);
        Run(0.5);
        Assert.False(gameManager.activeSelf);
    }
}
