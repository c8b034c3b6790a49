using System.Collections;
using MarvelProtocol.Matchmaking;
using UnityEngine;

/// <summary>
/// The game's side of a match: on the game server's match result it keeps the warmup end and opens
/// the pre-match screen.
/// </summary>
public class GameManager : Singleton<GameManager>
{
    /// <summary>When the warmup ends, in Time.realtimeSinceStartup seconds.</summary>
    public float WarmupEndTime;

    void Start()
    {
        SessionManager.Instance.gameResponseProcessor.MatchResultArrived += HandleMatchResult;
    }

    protected override void OnDestroy()
    {
        SessionManager.Instance.gameResponseProcessor.MatchResultArrived -= HandleMatchResult;
        base.OnDestroy();
    }

    private void HandleMatchResult(MatchResult result)
    {
        WarmupEndTime = Time.realtimeSinceStartup + (result.WarmupEndTs - TimeUtility.ServerTs) / 1000f;
        StartCoroutine(ShowUpsell(result));
    }

    private IEnumerator ShowUpsell(MatchResult result)
    {
        yield return StartCoroutine(UpsellController.Load());
        UpsellController.Instance.OnReady(result);
    }
}
