/*
 * Starts the ads service on Start, then checks every half second until the banner placement is
 * ready and shows it once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Advertisements;

public class ShowAd : MonoBehaviour
{
    public bool testMode = false;
    public string bannerPlacement = "banner";
    public const string gameID = "YOUR_GAME_ID";

    // Start is called before the first frame update
    void Start()
    {
        Advertisement.Initialize(gameID, testMode);

        StartCoroutine(ShowBannerWhenReady());
    }

    IEnumerator ShowBannerWhenReady()
    {
        // With no limit on tries, this keeps checking for as long as the placement stays unready.
        while (!Advertisement.IsReady(bannerPlacement))
        {
            yield return new WaitForSeconds(0.5f);
        }
        Advertisement.Show(bannerPlacement);
    }
}
