/*
 * Shows an i-mobile banner at the top of the screen from Awake, registers an i-mobile full-screen
 * spot, and keeps the device awake. AdAct plays i-mobile full-screen ads until adCounter, which
 * rises on each i-mobile shown callback, reaches 10; the next call then plays an AppCCloud cut-in
 * and resets the count. On Android the back key sets quitFlag and shows the full-screen ad, and
 * the close or fail callback then quits the app.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class AdManager : MonoBehaviour
{

    private Manager manager;

    const string
    IMOBILE_BANNER_PID = "YOUR_IMOBILE_PUBLISHER_ID",           //画面上部Banner広告のパブリッシャーID
    IMOBILE_BANNER_MID = "YOUR_IMOBILE_MEDIA_ID",               //画面上部Banner広告のメディアID
    IMOBILE_BANNER_SID = "YOUR_IMOBILE_BANNER_SPOT_ID",         //画面上部Banner広告のスポットID
    IMOBILE_INTERSTITIAL_PID = "YOUR_IMOBILE_PUBLISHER_ID",     //全画面広告のパブリッシャーID
    IMOBILE_INTERSTITIAL_MID = "YOUR_IMOBILE_MEDIA_ID",         //全画面広告のメディアID
    IMOBILE_INTERSTITIAL_SID = "YOUR_IMOBILE_INTERSTITIAL_SPOT_ID"; //全画面広告のスポットID

    public int adCounter;
    public AppCCloud appCCloud;
 bool quitFlag;               //Backキーが押された


    void Awake()
    {
        // Needs a scene object named Manager with a Manager component, whose TitleOn flag AdAct
        // reads.
        manager = GameObject.Find("Manager").GetComponent<Manager>();
        AdBannerLoad();
    }

    void Start()
    {
        //スリープ無効
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        // The coroutine runs AdInterSTLoad at once, before its first yield, so the full-screen
        // spot is registered before the back key or AdAct shows it.
        StartCoroutine(ADcount());
        appCCloud = new AppCCloud ()
            .SetMK_iOS ("YOUR_APPCCLOUD_MAIN_KEY")
                .On (AppCCloud.API.Ad)
                .Start ();
    }

    void Update()
    {
        if (Application.platform == RuntimePlatform.Android)      //Androidビルド用
        {
            //Backキーが押されたら終了処理開始
            if (Input.GetKeyDown(KeyCode.Escape))
            {
				// Set before show so that closing the back-key ad quits the app; if the ad cannot
				// be shown, the failure callback quits instead.
				quitFlag = true;
               // GetKeyDown is true only in the frame the key goes down, so one press shows one ad.
               IMobileSdkAdsUnityPlugin.show (IMOBILE_INTERSTITIAL_SID);
                 }
        }
    }

    //広告終了後の処理
    void imobileSdkAdsSpotDidClose(string spotId)
    {
        //Backキーが押されていたら終了処理実行
        if (quitFlag == true)
        {
            // quitFlag is never cleared, so once the back key has been pressed, the next close of
            // any spot quits.
            Application.Quit();
        }

    }

    void imobileSdkAdsSpotDidReady(string spotId)
    {
    }
    void imobileSdkAdsSpotDidFail(string spotIdAndFailReason)
    {
        //Backキーの広告が出せなければそのまま終了
        if (quitFlag == true)
        {
            Application.Quit();
        }
    }

    IEnumerator ADcount()
    {
        AdInterSTLoad();
        yield return new WaitForSeconds(5f);
        yield return new WaitForSeconds(5f);
    }

    //広告表示
    public void AdAct()
    {
        if (!manager.TitleOn)
        {
            // Example: after ten i-mobile ads have reported shown, adCounter is 10, so the next
            // call shows the cut-in and sets the count to 0.
            if (adCounter < 10)         //カウンターが10未満ならアイモバイル再生
            {
                IMobileSdkAdsUnityPlugin.show(IMOBILE_INTERSTITIAL_SID);
            }
            else                      //10以上なら、appCCloudから再生
            {
                appCCloud.Ad.ShowCutinView();
                adCounter = 0;
            }
        }
    }


    //広告再生後、カウンターを足す
    void imobileSdkAdsSpotDidShow(string spotId)
    {
        // spotId is not checked, so every shown spot reported here adds to the count, including
        // ads shown by the back key.
        adCounter = adCounter + 1;
    }

    //appCCloudのカットインを再生
    void AppCCutIn()
    {
        appCCloud.Ad.ShowCutinView();
    }



    //***************************************
    //アイモバイル関連
    //***************************************

    void AdBannerLoad()
    {
        IMobileSdkAdsUnityPlugin.registerInline(IMOBILE_BANNER_PID, IMOBILE_BANNER_MID, IMOBILE_BANNER_SID);
        IMobileSdkAdsUnityPlugin.start(IMOBILE_BANNER_SID);
        // The banner is shown once, centred at the top, and nothing here hides it.
        IMobileSdkAdsUnityPlugin.show(IMOBILE_BANNER_SID,
                                      IMobileSdkAdsUnityPlugin.AdType.BANNER,           //AdType.Banner
                                      IMobileSdkAdsUnityPlugin.AdAlignPosition.CENTER,  //AdAlignPosition.CENTER
                                      IMobileSdkAdsUnityPlugin.AdValignPosition.TOP);   //AdValignPosition.TOP
    }

    //Interstitialの広告表示を読み込む
    void AdInterSTLoad()
    {
        IMobileSdkAdsUnityPlugin.registerFullScreen(IMOBILE_INTERSTITIAL_PID, IMOBILE_INTERSTITIAL_MID, IMOBILE_INTERSTITIAL_SID);
        // Gives the plugin this GameObject's name so that the imobileSdkAds callbacks reach the
        // methods here.
        IMobileSdkAdsUnityPlugin.addObserver(this.gameObject.name);
        IMobileSdkAdsUnityPlugin.start(IMOBILE_INTERSTITIAL_SID);
    }

}
