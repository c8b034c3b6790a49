/*
 * Runs the pre-match upsell subscreen: difficulty icons, mission title, blurb and mode,
 * event-point rewards per rank, EP multiplier, mission preview, a warmup countdown and battle
 * energy boost buttons. OnReady builds the difficulty icons immediately, then does the text and
 * model lookups inside a StartupManager callback. That callback fills each optional label only
 * when it is assigned, starts the countdown to the game's warmup end, and shows the subscreen
 * through HideSubscreenOnLoad. The choice buttons are hidden once the countdown finishes or a
 * boost is picked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Marvel.IAP;
using MarvelProtocol.DataModel;
using MarvelProtocol.Game;
using MarvelProtocol.Matchmaking;

public class UpsellController : MySubscreen<UpsellController>
{
    public GameObject beChoiceParent;
    public GameObject situationParent;
    public UILabel missionType;
    public UILabel title;
    public UILabel message;
    public GameObject previewDisplayParent;
    public MissionPreviewDisplay previewDisplay;
    public UILabel countdownLabel;

    public string onImage = "icon_difficulty_on";
    public string offImage = "icon_difficulty_off";
    public int numIcons = 5;
    public UILabel difficultyText;
    public GameObject rankEpParent;
    public List<UILabel> rankEps;
    public UILabel epMultiplier;
    public GameObject template;

    public static new IEnumerator Load()
    {
        return MySubscreen<UpsellController>.Load(SceneRegistry.Scene.UpsellSubscreen);
    }
    
    void Start()
    {        

        // The template stays hidden and only serves as the source for the icon copies.
        template.gameObject.SetActive(false);

        beChoiceParent.SetActive(true);
    }

    public void OnReady(MatchResult arena)
    {
        // Example: Stars 2 gives diff 3, meaning three lit icons; diff is never below 1.
        int diff = arena.Stars + 1;
        if (diff < 1)
            diff = 1;

        // Never fewer than numIcons icons: with numIcons 5 and Stars 6, diff is 7 and all seven
        // icons are lit.
        int count = numIcons;
        if (count < diff)
            count = diff;

        
        int i = 0;
        var items = template.CreateOrInstantiateAsTemplate(count);
        foreach(var item in items)
        {
            i++;
            UISprite sprite = item.GetComponentInChildren<UISprite>();
            if (sprite == null)
                continue;

            // i is incremented before this test, so the first item counts as 1 and exactly the
            // first diff items get onImage.
            sprite.spriteName = (i <= diff) ? onImage : offImage;
            
        }

        var grid = template.transform.parent.GetComponent<UIGrid>();
        if (grid != null)
        {
            // Re-lays out the grid after the number of icons changes.
            grid.Reposition();
        }

        StartupManager.Instance.Callback(() =>
        {
            Model model = Model.Instance;
            Mission mission;
            // mission may stay null; the sections that need it check for that and skip.
            if (!model.Missions.TryGetValue(arena.MissionId, out mission))
                mission = null;

            string val;
            if (title != null)
            {
                if (!TranslateScene.Instance.TryGet(string.Format("mission_{0}_title", arena.MissionId), out val))
                    val = string.Empty;

                title.text = val;    
            }

            MissionRewardBracket missionReward;
            if (arena.BucketLevel != null && model.MissionRewardBrackets.TryGetValue(arena.BucketLevel.ToString(), out missionReward))
            {
                int epIndex = 0;
                foreach (var ep in rankEps)
                {
                    string epName = "EP";
                    if (TranslateScene.Instance != null)
                        epName = TranslateScene.Instance.Get("event_points_abbre", epName);

                    // Labels read RankEP by position, so RankEP needs at least as many entries as
                    // rankEps.
                    ep.text = missionReward.RankEP[epIndex].ToString() + epName;
                    epIndex++;
                }
            }

            if (missionType != null && mission != null)
            {
                if (!TranslateScene.Instance.TryGet(string.Format("mission_mode_{0}", mission.Mode.ToString().ToLower()), out val))
                    val = string.Empty;

                missionType.text = val;
            }

            if (epMultiplier != null && mission != null)
            {
                MissionUnlock unlock = MarvelProtocol.DataModel.Model.Instance.GetMissionUnlockFor(Season.Current, SessionManager.Instance.UserProfile.MissionMasteryLevel, (PlanetId)mission.PlanetId);
                // The multiplier is shown as EpMultiplier + 1, so a stored 0.5 displays as "1.5x".
                if (unlock != null)
                    epMultiplier.text = (unlock.EpMultiplier + 1d) + "x";

            }

            if (message != null)
            {
                if (!TranslateScene.Instance.TryGet(string.Format("mission_{0}_blurb", arena.MissionId), out val))
                    val = string.Empty;

                message.text = val;
            }

            if (difficultyText != null)
            {
                if (!TranslateScene.Instance.TryGet(string.Format("mission_difficulty_{0}", arena.Stars), out val))
                    val = string.Empty;

                difficultyText.text = val;
            }

            if (rankEpParent != null)
            {
                // Rank event points are hidden on Offday events.
                rankEpParent.SetActive(Season.Current.EventType != MarvelProtocol.DataModel.EventType.Offday);
            }

            if (previewDisplay != null)
                previewDisplay.SetMission(arena.MissionId);

            if (Season.Current.EventType == MarvelProtocol.DataModel.EventType.Offday)
            {
                // On Offday the two panels are unanchored and centred horizontally; their y is
                // kept and z becomes 0.
                situationParent.GetComponent<UIWidget>().SetAnchor(null);
                situationParent.transform.localPosition = new UnityEngine.Vector3(0, situationParent.transform.localPosition.y);


                previewDisplayParent.GetComponent<UIWidget>().SetAnchor(null);
                previewDisplayParent.transform.localPosition = new UnityEngine.Vector3(0, previewDisplayParent.transform.localPosition.y);
            }
            
            StartCoroutine(Countdown(GameManager.Instance.WarmupEndTime));

            var subScreen = GetComponentInChildren<HideSubscreenOnLoad>();
            if (subScreen != null)
                subScreen.Show();
        });
    }

    private System.Collections.IEnumerator Countdown(float endTime)
    {
        // endTime is compared with realtimeSinceStartup, so WarmupEndTime must be on that clock;
        // the buttons hide when the timer finishes.
        yield return StartCoroutine(TimeFormatUtils.CountdownTimer(endTime - UnityEngine.Time.realtimeSinceStartup, countdownLabel, TimeFormatUtils.Style.Trim, 0.1f));
        HideButtons();
    }

    #region Button Callbacks
    void OnBEChoice(int choice)
    {
        // The incoming choice is reduced by one, so 1 becomes 0 for the popup, the analytics call
        // and the request.
        choice--;
        beChoiceParent.SetActive(false);

        BattleEnergyChoice.ShowingNotEnoughPopup(choice, delegate()
        {

            AnalyticsReporting.Instance.SetBattleEnergyBoost(choice);
            // The delegate captures the already reduced choice, which is sent to the server as a
            // short.
            var req = new PlayerBoostRequest
            (
                    (short)choice
            );
            SessionManager.Instance.SendGameMessage(req);
        });
    }
    #endregion

    public void HideButtons()
    {
        beChoiceParent.SetActive(false);
    }
}
