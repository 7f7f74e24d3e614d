/*
 * Sets up the buttons on the end-of-level panel: replay, level select, achievements and next.
 * Awake assigns the tap handlers and lays out the row by mode. Story mode creates a hidden
 * achievements panel; challenge mode removes the achievement button and places the other three at
 * -44, 0 and 44. TryNext either loads the next level or reward, or opens a modal offering the full
 * version, a spent unlock or the store. PayToUnlock spends an unlock, records it and loads the
 * next level.
 */
using UnityEngine;

public class PanelButtons : MonoBehaviour
{
    public RollSprite replayButton,
					  selectLevelButton,
					  achievementButton,
					  nextLevelButton;

    private AchievementsPanel achievementsPanel;

    public InGamePanel parentPanel { get; set; }

    private void Awake()
    {
        if (RollDisplay.useBigUI)
        {
            transform.Translate(new Vector3(-7f, 2f, 0f));
        }

        replayButton.SetTapDelegate(LevelManager.replay, true, true);
        selectLevelButton.SetTapDelegate(LevelManager.goToMainMenu, true, true);
        nextLevelButton.SetTapDelegate(TryNext, true, true);

        switch (LevelManager.currentMode)
        {
            case RollEnums.GameMode.Story:
                achievementsPanel = CW.NewGO<AchievementsPanel>("GUI/AchievementsPanel");
                achievementsPanel.gameObject.SetActive(false);
                achievementButton.SetTapDelegate(GoToAchievements, true, true);
                break;

            case RollEnums.GameMode.Challenge:
                Destroy(achievementButton.gameObject);
                CW.SetLocal_X(replayButton.transform, 0);
                CW.SetLocal_X(selectLevelButton.transform, -44);
                CW.SetLocal_X(nextLevelButton.transform, 44);
                break;
        }
    }

    private void OnEnable()
    {
        // Registers this panel as the current one each time it is enabled.
        RollDisplay.currentPanelButtons = this;
    }
    /// <summary>
    /// Does nothing unless purchasing is Ready. In story mode an unlocked next level loads, or the
    /// world reward loads when the level-2 condition holds. A locked level tries these offers in
    /// order: full version when the next world is past 0 and the game is not complete, skeleton
    /// key, spare unlocks, store, and finally a plain message.
    /// </summary>
    private void TryNext()
    {
        int nextWorld = LevelManager.NextWorldID();
        if (NativeBridge.purchaseStatus == RollEnums.PurchaseStatus.Ready)
        {
            switch (LevelManager.currentMode)
            {
                case RollEnums.GameMode.Story:
                    if (!LevelManager.IsLastLevel())
                    {
                        if (RollData.CheckIfNextStoryUnlocked())
                        {
                            if (LevelManager.currentLevel == 2 && RollData.CheckIfAllStoriesWon(LevelManager.currentWorld))
                            {
                                LevelManager.LoadStoryReward(LevelManager.currentWorld);
                            }
                            else
                            {
                                LevelManager.nextLevel();
                            }
                        }
                        else if (!RollData.CheckForCompleteVersion() && nextWorld > 0)
                        {
                            ModalWindow.instance.DisplayStoreLink(Localization.GetText("fullVersionHint"), StoreCompleteJump);
                        }
                        else if (RollData.CheckForSkeletonKey())
                        {
                            ModalWindow.instance.DisplayUnlock(Localization.GetText("currentStoryBlock") + Localization.GetText("offerSkeletonUnlock"), PayToUnlock);
                        }
                        else if (RollData.AvailableUnlocks() > 0)
                        {
                            ModalWindow.instance.DisplayUnlock(Localization.GetText("currentStoryBlock") + Localization.GetText("offerUnlock", RollData.AvailableUnlocks().ToString()), PayToUnlock);
                        }
                        else if (NativeBridge.StoreCheck() && RollStore.DefaultUnlockProduct() != RollEnums.RSKU.VOID)
                        {
                            ModalWindow.instance.DisplayStoreLink(Localization.GetText("currentStoryBlock") + Localization.GetText("unlockStoreHint"), StoreUnlockJump);
                        }
                        else
                        {
                            ModalWindow.instance.Display(Localization.GetText("currentStoryBlock"));
                        }
                    }
                    else if (RollData.CheckIfAllStoriesWon(LevelManager.currentWorld))
                    {
                        LevelManager.LoadStoryReward(LevelManager.currentWorld);
                    }
                    else
                    {
                        ModalWindow.instance.Display("This is the last story level in the world!  Get two stars or more on all of the story levels for a reward!");
                    }
                    break;

                // Unlike story mode, challenge mode skips the full-version offer, and its store
                // offer requires the default unlock product to be confirmed.
                case RollEnums.GameMode.Challenge:
                    if (!LevelManager.IsLastLevel())
                    {
                        if (RollData.CheckIfNextChallengeUnlocked())
                        {
                            LevelManager.nextLevel();
                        }
                        else if (RollData.CheckForSkeletonKey())
                        {
                            ModalWindow.instance.DisplayUnlock(Localization.GetText("currentChallengeBlock") + Localization.GetText("offerSkeletonUnlock"), PayToUnlock);
                        }
                        else if (RollData.AvailableUnlocks() > 0)
                        {
                            ModalWindow.instance.DisplayUnlock(Localization.GetText("currentChallengeBlock") + Localization.GetText("offerUnlock", RollData.AvailableUnlocks().ToString()), PayToUnlock);
                        }
                        else if (NativeBridge.StoreCheck() && RollStore.CheckIfProductConfirmed(RollStore.DefaultUnlockProduct()))
                        {
                            ModalWindow.instance.DisplayStoreLink(Localization.GetText("currentChallengeBlock") + Localization.GetText("unlockStoreHint"), StoreUnlockJump);
                        }
                        else
                        {
                            ModalWindow.instance.Display(Localization.GetText("currentChallengeBlock"));
                        }
                    }
                    else if (RollData.CheckIfAllChallengesWon(LevelManager.currentWorld))
                    {
                        LevelManager.LoadChallengeReward(LevelManager.currentWorld);
                    }
                    else
                    {
                        ModalWindow.instance.Display("This is the last challenge level in this world.  Win all of the challenge levels for a reward!");
                    }
                    break;

                default:
                    ModalWindow.instance.Display(Localization.GetText("nextLevelError"));
                    break;
            }
        }
    }

    private void StoreCompleteJump()
    {
        RollStore.Open(RollEnums.RSKU.roll_complete);
    }

    private void StoreUnlockJump()
    {
        RollStore.Open();
    }

    private void GoToFullLink()
    {
        Application.OpenURL(NativeBridge.GetFullVersionStoreLink());
    }

    /// <summary>
    /// Spends an unlock only when the next level is still locked; otherwise it shows an error
    /// without spending. The UnlockInfo entry is queued before loading, and MenuSystem reads that
    /// list.
    /// </summary>
    private void PayToUnlock()
    {
        int nextLevel = LevelManager.NextLevelID();
        int nextWorld = LevelManager.NextWorldID();

        if (LevelManager.currentMode == RollEnums.GameMode.Story)
        {
            if (!RollData.CheckIfStoryUnlocked(nextWorld, nextLevel))
            {
                RollData.SpendUnlock();
                RollData.UnlockStory(nextWorld, nextLevel);
                LevelManager.unlockInfo.Add(new UnlockInfo(RollEnums.GameMode.Story, nextWorld, nextLevel));
                LevelManager.nextLevel();
            }
            else
            {
                ModalWindow.instance.Display(Localization.GetText("unlockError"));
            }
        }
        else if (LevelManager.currentMode == RollEnums.GameMode.Challenge)
        {
            if (!RollData.CheckIfChallengeUnlocked(nextWorld, nextLevel))
            {
                RollData.SpendUnlock();
                RollData.UnlockChallenge(nextWorld, nextLevel);
                LevelManager.unlockInfo.Add(new UnlockInfo(RollEnums.GameMode.Challenge, nextWorld, nextLevel));
                LevelManager.nextLevel();
            }
            else
            {
                ModalWindow.instance.Display(Localization.GetText("unlockError"));
            }
        }
        else
        {
            ModalWindow.instance.Display(Localization.GetText("unlockError"));
        }
    }

    /// <summary>
    /// Requires story mode, the only mode that creates achievementsPanel, and a prior SetParent
    /// call.
    /// </summary>
    private void GoToAchievements()
    {
        achievementsPanel.Refresh();
        achievementsPanel.AnimateIn();
        parentPanel.TempOut();
    }

    public void SetParent(InGamePanel pPanel)
    {
        parentPanel = pPanel;
        // The achievements panel exists only in story mode, so it receives the parent only then.
        if (achievementsPanel != null)
        {
            achievementsPanel.parentPanel = pPanel;
        }
    }

    public void RemoveNextButton()
    {
        // Destroys the next button and shifts the remaining buttons 22 units right to rebalance
        // the row.
        if (nextLevelButton != null)
        {
            Destroy(nextLevelButton.gameObject);
            replayButton.transform.Translate(CW.NewV3_X(22));
            selectLevelButton.transform.Translate(CW.NewV3_X(22));
            achievementButton.transform.Translate(CW.NewV3_X(22));
        }
    }
}
