/*
 * Shows the victory or defeat screen for the campaign stats passed in, and offers a video ad that
 * adds the stats' VideoReward to the soft balance. ShowEndScreen stores the stats so the ad
 * callback, which runs later, can read the bonus amount.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class EndScreen : MonoBehaviour
{
    public GameObject EndScreenHolder;
    public GameObject Victory;
    public GameObject Defeat;
    public Text SoftReward;
    public Text XPReward;
    public Text SoftBonus;
    public Text XPBonus;
    public GameObject VideoReward;
    public Text VideoAmount;
    public Text FailReason;
    private LevelManager.CampaignStats curStats;

    public void ShowEndScreen(LevelManager.CampaignStats stats, bool won)
    {
        curStats = stats;
        Victory.SetActive(won);
        Defeat.SetActive(!won);

        if (won)
        {
            int reward = stats.Reward;
            int xp = stats.XP;
            SoftReward.text = MenuManager.instance.ConvertToShortString(reward);
            XPReward.text = MenuManager.instance.ConvertToShortString(xp);
        }
        else
        {
            // A loss shows zero rewards and names the failure from the last condition: detection,
            // time running out, or a general objectives failure for any other type.
            SoftReward.text = "0";
            XPReward.text = "0";
            if (stats.lastCondition == ObjectiveSet.ConditionTypes.Undetected)
            {
                FailReason.text = "YOU WERE DETECTED";
            }
            else if(stats.lastCondition == ObjectiveSet.ConditionTypes.WithinTime)
            {
                FailReason.text = "OUT OF TIME";
            }
            else
            {
                FailReason.text = "OBJECTIVES FAILED";
            }
        }
        // Each showing resets the video offer to its button, hiding any amount left from an
        // earlier reward.
        VideoReward.SetActive(true);
        VideoAmount.gameObject.SetActive(false);
        FadeManager.instance.DoFade(null, EndScreenHolder.gameObject.GetComponent<CanvasGroup>());
    }
    public void ShowRewardVideo()
    {
        Analytics.gua.sendEventHit("Video Ad", "Clicked Double Reward");
        VideoAdHandler.instance.ShowAdvertisement(RewardVideoCallback);
    }

    void RewardVideoCallback()
    {
        // Hides the offer button and shows the amount gained, then credits the soft balance and
        // saves.
        VideoReward.SetActive(false);
        VideoAmount.text = "+" + MenuManager.instance.ConvertToShortString(curStats.VideoReward);
        VideoAmount.gameObject.SetActive(true);
        
        Account.instance.SoftCurrency += curStats.VideoReward;
        Account.instance.Save();
    }
    public void CloseEndScreen()
    {
        if(EndScreenHolder.gameObject.activeSelf)
            FadeManager.instance.DoFade(EndScreenHolder.gameObject.GetComponent<CanvasGroup>(), null);
    }
}
