/*
 * Shows an interstitial ad on a waiting scene and then loads the MainMenu scene. Start classifies
 * network reachability and, on a local network connection, launches a Ping. Update polls that ping
 * through CheckInternetUpdate until it answers or times out. Once connectivity is confirmed,
 * Update requests the ad once; the loaded callback shows it, and closing it moves on. A frame
 * timer caps the wait at maxWaitTime, or at noInternetWaitPercentage of it while no connection is
 * confirmed.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdmobBanner : MonoBehaviour
{

    [Serializable]
    public struct Platforms
    {
        public string android;
        public string ios;
    }

    /// <summary>
    /// Carrier data counts as no connection, so mobile-data users skip both the ping and the ad.
    /// </summary>
    private const bool allowCarrierDataNetwork = false;
    private const string pingAddress = "google.com"; //using Google as connectivity check
    /// <summary>
    /// Seconds a ping may stay pending before CheckInternetUpdate treats it as a failure.
    /// </summary>
    private const float waitingTime = 2.0f; //time to wait to resolution.
    private Ping ping;
    private float pingStartTime;
    private bool isInternetAvailable;

    private float timer;
    private bool bannerCalled = false;

    /// <summary>
    /// Static field shared by every instance; MoveOn destroys whichever ad it holds before leaving
    /// the scene.
    /// </summary>
    private static InterstitialAd ad;

    private Image calrorixDefault;

    public Platforms adUnitId;
    public float maxWaitTime = 8f;
    public float noInternetWaitPercentage = 0.5f;

    private float skipTime = 10f;

    /// <summary>
    /// Only the android id is read, whatever the platform.
    /// </summary>
    private string myAdUnitId { get { return adUnitId.android; } }

    public void Start()
    {
        CheckInternetStart();
    }

    public void Update()
    {
        CheckInternetUpdate();

        // Example with the defaults: while no connection is confirmed the scene moves on once
        // timer reaches 8 * 0.5 = 4 seconds, and otherwise at 8 seconds at the latest. Both checks
        // stay true on later frames, so MoveOn can be called again each frame.
        timer += Time.deltaTime;
        if (timer >= maxWaitTime)
            MoveOn();

        if (!isInternetAvailable && timer >= maxWaitTime * noInternetWaitPercentage)
            MoveOn();

        // bannerCalled limits the ad request to one per instance.
        if (isInternetAvailable && !bannerCalled)
            CreateAndLoadBanner();
    }

    public void CheckInternetStart()
    {
        bool connection;
        switch (Application.internetReachability)
        {
            case NetworkReachability.ReachableViaCarrierDataNetwork:
                connection = allowCarrierDataNetwork;
                break;
            case NetworkReachability.ReachableViaLocalAreaNetwork:
                connection = true;
                break;
            default:
                connection = false;
                break;
        }
        if (!connection)
        {
            Debug.Log("No Internet :(");
            isInternetAvailable = false;
            return;
        }
        else
        {
            // The ping resolves over later frames; pingStartTime lets CheckInternetUpdate time it
            // out.
            ping = new Ping(pingAddress);
            pingStartTime = Time.time;
        }
    }

    public void CheckInternetUpdate()
    {
        
        // ping is null before a ping starts and after any result, so this check runs only while a
        // ping is pending.
        if (ping != null)
        {
            bool stopCheck = true;
            if (ping.isDone)
            {
                // A negative time means the ping finished without a reply.
                if (ping.time >= 0)
                {
                    Debug.Log("Internet is available! ;)");
                    isInternetAvailable = true;

                }
                else
                {
                    Debug.Log("No Internet :(");
                    isInternetAvailable = false;
                }
            }
            else if (Time.time - pingStartTime < waitingTime)
            { stopCheck = false; }
            else
            {
                Debug.Log("No Internet :(");
                isInternetAvailable = false;
            }

            // Clearing ping ends polling; stopCheck stays false only while the ping is still
            // inside its waiting window.
            if (stopCheck) { ping = null; }
        }
    }

    private void CreateAndLoadBanner()
    {
        // Set before loading so that the following frames do not issue a second request.
        bannerCalled = true;

        ad = new InterstitialAd(myAdUnitId);
        AdRequest request = new AdRequest.Builder()
            .TagForChildDirectedTreatment(true)
            .Build();

        ad.OnAdOpening += onAdOpened;
        ad.OnAdClosed += onAdClosed;
        ad.OnAdFailedToLoad += onAdFailedToLoad;
        ad.OnAdLeavingApplication += onAdLeftApplication;
        ad.OnAdLoaded += onAdLoaded;

        ad.LoadAd(request);
    }

    public void MoveOn()
    {

        if (ad != null)
            ad.Destroy();
        SceneManager.LoadScene("MainMenu");
    }

    public void onAdFailedToLoad(object sender, EventArgs args)
    {
        // After a failed load the scene still waits skipTime seconds, unless the timer in Update
        // moves on first.
        Invoke("MoveOn", skipTime);
    }
    public void onAdOpened(object sender, EventArgs args) { }
    public void onAdLeftApplication(object sender, EventArgs args) { }
    public void onAdClosed(object sender, EventArgs args) { MoveOn(); }
    public void onAdLoaded(object sender, EventArgs args) { ad.Show(); }
}
