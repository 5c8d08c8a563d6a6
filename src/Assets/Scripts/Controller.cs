/*
 * A single persistent MonoBehaviour runs the whole game as a per-frame state machine keyed by
 * game_flg. Update dispatches to one handler per state (setup, title, select, popup, ranking,
 * game, clear, result, credit). Each handler uses is_init for a one-shot setup pass on the first
 * frame after a transition, then reacts to is_click/click_name only while is_lock is false. Scene
 * changes are deferred: a handler sets load_level_name and usually starts a fade, and Update loads
 * the level only once the fade tween has cleared is_fade. Progress lives in the SaveData component
 * on the same object and is saved after each change. Rewarded ad videos grant hints or unlock
 * extra stages through callbacks, and interstitial and banner ads are shown around the result
 * screen.
 */
using System;
using UnityEngine;
using MayaToolKit;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using Belvonix.Ad;
using UnityEngine.Advertisements;

/// <summary>
/// Survives scene loads and owns all cross-scene state, so every scene's UI drives the game through
/// this one instance.
/// </summary>
public class Controller : MonoBehaviour {
    /// <summary>
    /// RESULT_0, RESULT_1 and RESULT_2 share the result() handler. Only RESULT_0 is ever assigned
    /// here, by clear().
    /// </summary>
    public enum GAME_FLG {
        SETUP=0,TITLE,SELECT,POPUP,GAME,RANKING,CLEAR,RESULT_0,RESULT_1,RESULT_2,CREDIT,
    }


    /// <summary>
    /// Set by the first Awake. Any later Controller destroys its own GameObject, so this always
    /// points at the original.
    /// </summary>
    private static Controller instance;

    /// <summary>
    /// Update reads this each frame to pick a handler. Handlers change it when they move to another
    /// state, usually together with is_init = true.
    /// </summary>
    public GAME_FLG game_flg = GAME_FLG.SETUP;
    /// <summary>
    /// When true, the next call of the current state's handler runs its initialization branch.
    /// Setting it false there makes later frames take the active branch.
    /// </summary>
    private bool is_init;
    /// <summary>
    /// Per-state sub-step counter. In select(), values of 10 or more mark a running unlock
    /// animation, and 1 or 0 records how the add-stage panel was opened. In game(), 0 means the
    /// start screen is still up. In clear(), it steps 0–5, then 10 (name entry) and 99 (leave).
    /// </summary>
    private int anime_flg = 0;
    /// <summary>
    /// Seconds counter paired with anime_flg. Depending on the state, it counts up or down.
    /// </summary>
    private float anime_timer = 0;

    /// <summary>
    /// While true, handlers skip click processing. Leaving a state sets it, and the next state's
    /// init or an animation finishing clears it.
    /// </summary>
    [HideInInspector]
    public bool is_lock;
    /// <summary>
    /// True while a setFade tween is running. Update skips all state logic and pending scene loads
    /// until fadeFinished clears it.
    /// </summary>
    public bool is_fade = false;
    /// <summary>
    /// Update resets this at the end of every frame, so a click is visible to exactly one handler
    /// call, and clicks during a fade are dropped.
    /// </summary>
    [HideInInspector]
    public bool is_click = false;
    [HideInInspector]
    public string click_name;

    /// <summary>
    /// Taken from the same GameObject in Awake, so SaveData must sit on the Controller's object.
    /// </summary>
    [HideInInspector]
    public SaveData data;
    /// <summary>
    /// Looked up from the "GameMain" object at game init. It supplies the camera, the targets
    /// (atari_obj), the fish list and the hint functions.
    /// </summary>
    [HideInInspector]
    public GameMain main;
    [HideInInspector]
    public GameObject obj_fade;

    /// <summary>
    /// 1-based stage number that indexes the save arrays as stage_no - 1. The value 90 selects
    /// ranking mode; code that indexes per-stage arrays checks for 90 first.
    /// </summary>
    [HideInInspector]
    public int stage_no;
    /// <summary>
    /// 0 = find-the-cats mode (atari_obj[0] and [1] give stars), 1 = fish mode driven by
    /// main.fish_obj, 2 = timed ranking mode with five targets. select() resets it to 0 after using
    /// a value of 2 to jump to the ranking screen.
    /// </summary>
    [HideInInspector]
    public int game_type = 0;
    /// <summary>
    /// 0-based index of a stage that was just unlocked, or 0 for none. select()'s non-init branch
    /// plays the unlock animation for it once and resets it.
    /// </summary>
    private int new_stage = 0;
    [HideInInspector]
    public bool is_menu = false;

    /// <summary>
    /// The "UI Root (2D)/Camera/Center" object of the current scene. It is re-fetched in the init
    /// branches because each scene has its own.
    /// </summary>
    private GameObject ui_center;
    /// <summary>
    /// Copies of the targets made in clear() and parented to this persistent object so they survive
    /// loading the Result scene. result() shows them and destroys them on OK.
    /// </summary>
    [HideInInspector]
    public List<GameObject> result_obj;

    /// <summary>
    /// Records the language last applied by ChangeLanguageWithImage.
    /// </summary>
    private SaveData.LANGUAGE systemLangage;

    /// <summary>
    /// Created lazily the first time select() initializes and kept afterwards.
    /// </summary>
    private MyAdMob mBottomBanner;
    /// <summary>
    /// Created by ShowTopBanner and destroyed and nulled by HideTopBanner.
    /// </summary>
    private MyAdMob mTopBanner;
    private MyAdColony mAdColony;
    private IMobile mIMobileOffer;
    private IMobile mIMobileRectangle;
    private IMobile mIMobileInterstitial;
    private IMobileInline mIMobileBottomBanner;
    private IMobileInline mIMobileTopBanner;
    private MyUnityAds mUnityAds;
    private int liveTime;

    /// <summary>
    /// Scene to load on the next frame that is not fading; empty means nothing is pending.
    /// </summary>
    string load_level_name = string.Empty;
    /// <summary>
    /// Indexed by stage_no - 1 for stages 1–10, so it must keep exactly ten entries in stage order.
    /// stage_name_english uses the same order.
    /// </summary>
    string[] stage_name = { "ねこのあし", "にゃんだらー", "ねこといれ", "ねこだいすき", "ねことゆきのじょおう", "にゃぱんいっしゅう", "ねことのそうぐう", "にゃんぴーす", "ねこのぼうけん", "むげんねこ" };
    string[] stage_name_english = { "ＣＡＴ[00]Ａ[ff]ＰＡＷ", "ＮＹＡＮ[00]Ａ[ff]ＤＯＬＬＡＲ", "ＣＡＴＯＩＬＥＴ", "ＬＯＶＥ[00]Ａ[ff]ＣＡＴ", "ＦＲＯＺＥＮ[00]Ａ[ff]ＣＡＴ", "ＣＡＴ[00]Ａ[ff]ＩＳＬＡＮＤ", "ＳＰＡＣＥ[00]Ａ[ff]ＣＡＴ", "ＮＹＡＮ[00]Ａ[ff]ＰＩＥＣＥ", "ＣＡＴ[00]Ａ[ff]ＱＵＥＳＴ", "ＮＹＡＮＦＩＮＩＴＹ" };
    /// <summary>
    /// Seconds the result screen keeps waiting after an ad spot callback before going to Select,
    /// unless the interstitial reports loaded earlier. result() resets it to 5 on every init.
    /// </summary>
    float adPopUpOverTime = 5.0f;

    public static string VERSION = "1.0.3";
    /// <summary>
    /// WIDTH and HEIGHT are the reference portrait size. setScreen uses HEIGHT as the maximum
    /// vertical resolution.
    /// </summary>
    public static int WIDTH = 480;
    public static int HEIGHT = 854;
    /// <summary>
    /// Shared by the top and bottom AdMob banners.
    /// </summary>
    private static readonly AdSize scBannerSize = new AdSize(330, 50);


    /// <summary>
    /// Returns the instance set in Awake. Before the first Awake, or if that object is destroyed,
    /// it returns whatever the static holds.
    /// </summary>
    public static Controller getInstance()
    {
        return instance;
    }

    /// <summary>
    /// Keeps a single instance alive across LoadLevel calls so state, audio and ad objects persist
    /// from scene to scene.
    /// </summary>
    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(this);
            instance = this;
            data = gameObject.GetComponent<SaveData>();
            // The frame rate is capped at 30 here. Timers elsewhere still use Time.deltaTime, so
            // they do not depend on this rate.
            Application.targetFrameRate = 30;

            systemLangage = data.system_language;

            // The Controller's AudioSource plays the BGM clip and loops it until playBGM changes
            // or stops it.
            audio.loop = true;

            setScreen();

        }
    }

    /// <summary>
    /// Runs once, after Awake, on the surviving instance. It puts the state machine into SETUP with
    /// input locked, loads saved progress and creates the ad objects.
    /// </summary>
    void Start()
    {
        is_init = true;
        is_lock = true;
        is_fade = false;
        is_menu = false;

        stage_no = 1;
        game_type = 0;
        new_stage = 0;
        // Load must come before anything reads data, including the stage6_flg snapshot below.
        data.Load();
        data.saveBackground();
        // The integer overload of Random.Range excludes the maximum, so the first publicity panel
        // appears after 2 to 4 games, since game() decrements this once per game.
        pubcnt = UnityEngine.Random.Range(2, 5);
        slockcnt = 0;
        // Snapshot of stage 6's clear flag at startup. select() compares it with the live flag so
        // the message panel appears only once, the first time stage 6 is cleared.
        stage6_flg = data.stage_clear_flg[5];

        mIMobileOffer = new IMobileFullscreen("IMOBILE_PUBLISHER_ID", "IMOBILE_MEDIA_ID", "IMOBILE_OFFER_SPOT_ID");
        mIMobileInterstitial = new IMobileFullscreen("IMOBILE_PUBLISHER_ID_2", "IMOBILE_MEDIA_ID_2", "IMOBILE_INTERSTITIAL_SPOT_ID");
        mIMobileRectangle = new IMobileInline("IMOBILE_PUBLISHER_ID", "IMOBILE_MEDIA_ID", "IMOBILE_RECTANGLE_SPOT_ID");
        mIMobileRectangle.adType = IMobile.AdType.RECTANGLE;
        // Added as a component so it can run the ShowAd coroutines started by playAppMovie.
        mUnityAds = gameObject.AddComponent<MyUnityAds>();

        mUnityAds.Initialize(false);


        // mTopBanner is still null at this point, so this call only matters if a banner was
        // created earlier.
        HideTopBanner();

        mAdColony = new MyAdColony();
        // AdColony reports a finished video to successedAppMovie, which grants hints the same way
        // as the Unity Ads path.
        AdColony.OnVideoFinished = successedAppMovie;
    }

    /// <summary>
    /// Scales the rendering resolution down so the height never exceeds HEIGHT, keeping the aspect
    /// ratio. For example, a 1080×1920 screen gives a ratio of about 0.445 and a resolution of
    /// roughly 480×854. A 480×800 screen gives a ratio above 1, which is clamped, so it stays
    /// 480×800. It is called again after ads, presumably to reapply the resolution.
    /// </summary>
    void setScreen()
    {
        float ratio = (float)HEIGHT / Screen.height;
        if (ratio > 1.0f) ratio = 1.0f;
        int width = (int)(Screen.width * ratio);
        int height = (int)(Screen.height * ratio);
        Screen.SetResolution(width, height, true, 15);
    }

    /// <summary>
    /// Looks only at a direct child of center. It returns false when the child is missing or its
    /// own activeSelf flag is off, regardless of its parents.
    /// </summary>
    bool FindActivePanel(GameObject center, string name)
    {
        if (center.transform.Find(name) == null) return false;
        GameObject panel = center.transform.Find(name).gameObject;
        if (panel.activeSelf == false) return false;
        return true;
    }

    /// <summary>
    /// Swaps every NGUI atlas texture to the current language's version. Active panels from the
    /// fixed list are switched off first, all GameObjects (including inactive ones) are scanned,
    /// and only the panels this method switched off are switched back on.
    /// </summary>
    void ChangeLanguageWithImage()
    {
        List<GameObject> disabled_obj = new List<GameObject>();
        GameObject center = GameObject.Find("UI Root (2D)/Camera/Center");
        // Only names listed here and currently active under Center are toggled. A panel missing
        // from the scene is skipped, not an error.
        string[] panel_name = { "FadePanel", "SelectLanguagePanel", "menuPanel","stagePanel",  // general
        "PopUpPanel","PopUp1Panel","PopUp2Panel","PopUp3Panel","AddStagePanel","RankingAPanel", "RankingBPanel", "OpenPanel", "HowtoPanel", "PublicityPanel","PublicityiOSPanel","PublicityAndroidPanel" , "MessagePanel", "CreditPanel",    // select
        "Clear_0","Clear_1","Clear_2", "MenuList","MenuPanel","KakuninPanel","HintPanel","Hint1DetailPanel","Hint2DetailPanel","Hint3DetailPanel","SHintPanel","SHint3DetailPanel","Arrow",   // game
        "RankingHisorePanel","Star","StariOS","Time","NyankoPanel","FishPanel","RankingPanel",     // clear
        "ButtonPanel","ButtoniOSPanel","ButtonAndroidPanel"   // result
        };
        foreach (string name in panel_name)
        {
            if (FindActivePanel(center, name))
            {
                disabled_obj.Add(center.transform.Find(name).gameObject);
            }
        }
        foreach (var go in disabled_obj)
        {
            go.SetActive(false);
        }

        // 有効・無効全てのゲームオブジェクトを取得
        GameObject[] objects = Resources.FindObjectsOfTypeAll(typeof(GameObject)) as GameObject[];

        // Resources.FindObjectsOfTypeAll also returns assets and hidden objects, not just scene
        // objects, so the flag check below filters some of them out.
        foreach (var go in objects)
        {
            // The comparison is exact, so objects carrying these flags combined with others are
            // not skipped.
            if (go.hideFlags == HideFlags.NotEditable || go.hideFlags == HideFlags.HideAndDontSave) continue; // プレハブ検出を回避

            // ゲームオブジェクトのUISpriteを取得する
            UISprite sprite = go.GetComponent<UISprite>();
            if (sprite == null) continue;

            if (sprite.atlas == null) continue;
            string name = sprite.atlas.name;

            // ゲームオブジェクトが持つ多言語テクスチャを読み込む
            string path = "Prefabs/Common/Atlas/" + name + "/" + name;
            switch (data.system_language)
            {
                case SaveData.LANGUAGE.JAPANESE:
                    path += "_Japanese";
                    break;
                case SaveData.LANGUAGE.ENGLISH:
                    path += "_English";
                    break;
            }
            Texture tex = Resources.Load(path) as Texture;
            // If no texture exists at that path, the atlas keeps its current texture.
            if (tex == null) continue;

            // テクスチャ変更
            var atlas = sprite.atlas;
            // The atlas material is shared, so this changes every sprite that uses the atlas.
            // Later sprites on the same atlas just reassign the same texture.
            atlas.spriteMaterial.mainTexture = tex;
        }
        foreach (var go in disabled_obj)
        {
            go.SetActive(true);
        }
        systemLangage = data.system_language;
    }

	/// <summary>
	/// Each frame it handles the Android quit key, then either performs a pending scene load or
	/// runs the current state's handler. Both are skipped while a fade is running.
	/// </summary>
	void Update () {
        // アプリ終了(Unity Editorは含まない)
        if (Application.platform == RuntimePlatform.Android)
        {
            // GetKey fires on any frame the key is held, so holding back or menu quits at once.
            if (Input.GetKey(KeyCode.Escape) || Input.GetKey(KeyCode.Menu))
            {
                Application.Quit();
                return;
            }
        }

        if(!is_fade)
        {
        // A pending load takes priority: the handler does not run on the frame the level is
        // requested.
        if (load_level_name != string.Empty)
        {
            Application.LoadLevel(load_level_name);
            load_level_name = string.Empty;
            if (obj_fade == null)
            {
                // After a scene change, the cached fade object from the old scene compares equal
                // to null, so it is looked up again.
                obj_fade = GameObject.Find("UI Root (2D)/Camera/Center/FadePanel/Texture");
            }
            // Covers the screen with opaque black; the next state's init branch then fades from
            // 255 to 0 to reveal the new scene.
            obj_fade.GetComponent<UIWidget>().color = new Color32(0, 0, 0, 255);
            return;
        }
        switch (game_flg)
        {
            case GAME_FLG.SETUP: setup(); break;
            case GAME_FLG.TITLE: title(); break;
            case GAME_FLG.SELECT: select(); break;
            case GAME_FLG.POPUP: popup(); break;
            case GAME_FLG.RANKING: ranking(); break;
            case GAME_FLG.GAME: game(); break;
            case GAME_FLG.CLEAR: clear(); break;
            // All three result values go to the same handler; result() tells the modes apart by
            // game_type, not by game_flg.
            case GAME_FLG.RESULT_0: case GAME_FLG.RESULT_1: case GAME_FLG.RESULT_2: result(); break;
            case GAME_FLG.CREDIT: credit(); break;
        }
        }
        is_click = false;
    }

    /// <summary>
    /// Lasts a single frame. Init clears is_lock, so the block below runs in the same call, sets
    /// TITLE and queues the Title scene.
    /// </summary>
    void setup()
    {
        if (is_init)
        {
            is_init = false;
            is_lock = false;
            anime_flg = 0;
            // Applies the saved language's atlas textures before the first scene change.
            ChangeLanguageWithImage();
        }

        /*アニメーション終了に達したらフラグを切り返してシーン遷移*/
        if (!is_lock)
        {
            is_init = true;
            is_lock = true;
            // is_init and is_lock are set again so the title handler starts with its init pass and
            // ignores input until then.
            game_flg = GAME_FLG.TITLE;
            load_level_name = "Title";
        }
    }
    
    //タイトル-----------------------------------
    GameObject title0_obj, title1_obj;
    /// <summary>
    /// Drives the two-frame logo blink in title().
    /// </summary>
    float title_timer;

    //タイトル初期化
    void title()
    {
        // Init runs alone on the first frame; because of the else-if, the blink and clicks start
        // on the next frame.
        if (is_init)
        {
            // Tells the interstitial helper that the title screen has started.
            MyInterstitial.GetInstance().OnTitleInit();
            is_init = false;
            is_lock = false;
            anime_flg = 0;

            playBGM("stop");
            setFade(255, 0, 0.3f, Color.black);

            title0_obj = GameObject.Find("UI Root (2D)/Camera/Center/ImagePanel/img_rogo_0");
            title1_obj = GameObject.Find("UI Root (2D)/Camera/Center/ImagePanel/img_rogo_1");
            title1_obj.SetActive(false);
            title_timer = 0;

            // A first clear flag of 0 means stage 1 has never been cleared, which is used as the
            // "first launch" test for the language chooser.
            if (data.stage_clear_flg[0] == 0)
            {
                GameObject center = GameObject.Find("UI Root (2D)/Camera/Center");
                center.transform.Find("SelectLanguagePanel").gameObject.SetActive(true);
            }

            ChangeLanguageWithImage();
        }
        else if (!is_lock)
        {
            // The cycle lasts 0.2 s: logo 0 below 0.1 s, logo 1 up to 0.2 s, then 0.2 is
            // subtracted. For example, a timer of 0.23 shows logo 0 and continues from 0.03.
            title_timer += Time.deltaTime;
            if (title_timer < 0.1f)
            {
                title0_obj.SetActive(true);
                title1_obj.SetActive(false);
            }
            else if (title_timer <= 0.2f)
            {
                title0_obj.SetActive(false);
                title1_obj.SetActive(true);
            }
            else
            {
                title_timer -= 0.2f;
                title0_obj.SetActive(true);
                title1_obj.SetActive(false);
            }
            if (is_click)
            {
                // The click checks are separate ifs, not else-ifs, but click_name can match only
                // one of them.
                if (click_name == "Credit")
                {
                    is_init = true;
                    is_lock = true;
                    game_flg = GAME_FLG.CREDIT;
                    playSE("SE_select");
                    setFade(0, 255, 0.3f, Color.black);
                    load_level_name = "Credit";
                }
                if (click_name == "ibtn_SelectJapaneseButton")
                {
                    // The language is saved and the atlases are swapped in place without changing
                    // scene. The fade from black hides the texture swap.
                    data.system_language = SaveData.LANGUAGE.JAPANESE;
                    ChangeLanguageWithImage();
                    setFade(255, 0, 1.0f, Color.black);
                    data.Save();
                    GameObject.Find("UI Root (2D)/Camera/Center/SelectLanguagePanel").SetActive(false);
                }
                if (click_name == "ibtn_SelectEnglishButton")
                {
                    data.system_language = SaveData.LANGUAGE.ENGLISH;
                    ChangeLanguageWithImage();
                    setFade(255, 0, 1.0f, Color.black);
                    data.Save();
                    GameObject.Find("UI Root (2D)/Camera/Center/SelectLanguagePanel").SetActive(false);
                }
                if (click_name == "img_title")
                {
                    is_init = true;
                    is_lock = true;
                    // SELECT is chosen here, but the Select scene loads only after the fade-out
                    // queued below finishes.
                    game_flg = GAME_FLG.SELECT;
                    playSE("SE_select");
                    setFade(0, 255, 0.3f, Color.black);
                    load_level_name = "Select";
                }
            }
        }
    }

    //クレジット初期化
    void credit()
    {
        // Fills the credit labels for the current language once, then waits for the back button.
        if (is_init)
        {
            is_init = false;
            is_lock = false;
            anime_flg = 0;

            playBGM("game");
            setFade(255, 0, 0.3f, Color.black);

            ChangeLanguageWithImage();

            GameObject panel = GameObject.Find("UI Root (2D)/Camera/Center/CreditPanel");

            // Each language sets its own text, font size and label position, so both branches must
            // set the same set of properties.
            if (data.system_language == SaveData.LANGUAGE.JAPANESE)
            {
                panel.transform.Find("TopLabel1").GetComponent<UILabel>().text = "ねこさがし";
                panel.transform.Find("TopLabel2").GetComponent<UILabel>().fontSize = 50;
                panel.transform.Find("TopLabel2").GetComponent<UILabel>().text = "せいさくほんぶ";
                panel.transform.Find("TopLabel2").GetComponent<UILabel>().fontSize = 50;
                panel.transform.Find("TopLabel2").gameObject.transform.localPosition = new Vector3(-127, 170, 0);
                panel.transform.Find("BelvonixLabel").GetComponent<UILabel>().text = "ーもりのこうぼうー";
                panel.transform.Find("HalLabel").GetComponent<UILabel>().text = "ーおてつだいー";
                // UraLabel is shown only in Japanese and hidden in English.
                panel.transform.Find("UraLabel").gameObject.SetActive(true);

            }
            else
            {
                panel.transform.Find("TopLabel1").GetComponent<UILabel>().text = "ＤＥＶＥＬＯＰＭＥＮＴ";
                panel.transform.Find("TopLabel1").GetComponent<UILabel>().fontSize = 39;
                panel.transform.Find("TopLabel2").GetComponent<UILabel>().text = "ＴＥＡＭ";
                panel.transform.Find("TopLabel2").GetComponent<UILabel>().fontSize = 39;
                panel.transform.Find("TopLabel2").gameObject.transform.localPosition = new Vector3(-70, 170, 0);
                panel.transform.Find("BelvonixLabel").GetComponent<UILabel>().text = "ーＭＯＲＩＮＯ[00]Ａ[ff]ＷＯＲＫＳー";
                panel.transform.Find("HalLabel").GetComponent<UILabel>().text = "ーＳＰＥＣＩＡＬ[00]Ａ[ff]ＴＨＡＮＫＳー";
                panel.transform.Find("UraLabel").gameObject.SetActive(false);
            }
        }
        else if (!is_lock)
        {
            if (is_click)
            {
                // Goes back to the title with the same lock, fade and deferred-load sequence the
                // title uses to leave.
                if (click_name == "ButtonSprite")
                {
                    is_init = true;
                    is_lock = true;
                    game_flg = GAME_FLG.TITLE;
                    setFade(0, 255, 0.3f, Color.black);
                    load_level_name = "Title";
                }
            }
        }
    }

    /// <summary>
    /// Waits one second and then notifies the interstitial helper that stage select has started.
    /// </summary>
    IEnumerator OnStageInitWait()
    {
        yield return new WaitForSeconds(1.0F);
        MyInterstitial.GetInstance().OnStageSelectInit();
    }

    //ステージセレクト-------------------------------
    int pubcnt, slockcnt, stage6_flg;

    /// <summary>
    /// AddStagePanel; its three checkmarks show which of stages 7–9 are unlocked.
    /// </summary>
    Transform ui_fbpanel;
    /// <summary>
    /// True after the how-to panel is dismissed, while stage 1 is still uncleared. It drives the
    /// three-second guide over the stage 1 button.
    /// </summary>
    bool isHowToToutchFlag = false;
    /// <summary>
    /// Accumulates the time the stage 1 guide has been shown. It is reset only on init.
    /// </summary>
    float stageGuidRenderTime = 0;

    /// <summary>
    /// Stage select. Init rebuilds the lock display from save data and picks at most one pop-up
    /// panel. Later frames play any pending unlock animation and then process clicks, which move to
    /// the popup or ranking state without loading a scene.
    /// </summary>
    void select()
    {
        if (is_init)
        {
            if (mBottomBanner == null)
            {
                mBottomBanner = new MyAdMob("ca-app-pub-XXXXXXXXXXXXXXXX/BOTTOM_BANNER_UNIT_ID", scBannerSize, AdPosition.Bottom);
            }

            is_init = false;
            is_lock = false;

            isHowToToutchFlag = false;
            stageGuidRenderTime = 0;
            ui_center = GameObject.Find("UI Root (2D)/Camera/Center");
            ui_center.transform.FindChild("menuPanel").gameObject.SetActive(false);
            ui_fbpanel = ui_center.transform.FindChild("AddStagePanel");
            // The checkmarks follow lock flags 6–8, which are stages 7–9; a flag of 0 means
            // unlocked.
            ui_fbpanel.FindChild("Sprite - checkmark_1").GetComponent<UISprite>().enabled = data.stage_lock_flg[6] == 0;
            ui_fbpanel.FindChild("Sprite - checkmark_2").GetComponent<UISprite>().enabled = data.stage_lock_flg[7] == 0;
            ui_fbpanel.FindChild("Sprite - checkmark_3").GetComponent<UISprite>().enabled = data.stage_lock_flg[8] == 0;

            //フェードイン
            setFade(255, 0, 0.3f, Color.black);
            // Restores full BGM volume, which the clear and unlock effects halve.
            audio.volume = data.volume_bgm;
            playBGM("select");
            anime_flg = 0;

            //チュートリアルフラグ判定
            if (data.stage_clear_flg[0] == 0)
            {
                //まだ1面をクリアしていない場合チュートリアル開始
                ui_center.transform.FindChild("HowtoPanel").gameObject.SetActive(true);
            }
            else if (stage6_flg == 0)//６面以降はFaceBook特典メッセージ片出し
            {
                // The ones digit of a clear flag is the first star, so an odd value means stage 6
                // has been cleared.
                if ((data.stage_clear_flg[5] & 1) == 1)
                {
                    stage6_flg = 1;
                    ui_center.transform.FindChild("MessagePanel").gameObject.SetActive(true);
                }
            }
            else if (data.stage_lock_flg[9] != 0)
            {
                // A value of 111 means all three digits are set (first star, second star, fish
                // clear). Reaching it on stage 6 unlocks stage 10 (index 9).
                if (data.stage_clear_flg[5] == 111)
                {
                    data.stage_lock_flg[9] = 0;
                    // Setting new_stage makes the non-init branch play the unlock animation on the
                    // next frame.
                    new_stage = 9;
                    data.Save();
                    ui_center.transform.FindChild("OpenPanel").gameObject.SetActive(true);
                }
            }
            else
            {
                //パブリシティ
                if (pubcnt <= 0 && new_stage == 0)
                {
                    ui_center.transform.FindChild("PublicityAndroidPanel").gameObject.SetActive(true);
                    pubcnt = UnityEngine.Random.Range(3, 6);
                }
            }
            // Walks Stage01–Stage10. Stage 1 has no overlay to remove. Stages 2–6 use "lock", 7–9
            // "FBLock" and 10 "SLock". A locked stage instead has its button hidden.
            for (int i = 0; i < 10; i++)//ロック解除処理
            {
                GameObject stagePanel = GameObject.Find("stagePanel");
                Transform node = stagePanel.transform.FindChild("Stage" + (i + 1).ToString("00"));
                if (data.stage_lock_flg[i] == 0)//解除
                {
                    if (i > 0)
                    {
                        if (i < 6)
                        {
                            if (node.FindChild("lock"))
                            {
                                // This effectively skips only the stage equal to new_stage,
                                // leaving its overlay visible so the unlock animation can remove
                                // it.
                                if (new_stage == 0 || new_stage != i)
                                {
                                    node.FindChild("lock").gameObject.SetActive(false);
                                    node.FindChild("ibtn_StageButton_" + (i + 1).ToString("00") + "01" + "/Sprite - StageNo_" + (i + 1).ToString("00")).gameObject.GetComponent<UISprite>().enabled = true;
                                }
                            }
                        }
                        else if (i < 9)
                        {
                            if (node.FindChild("FBLock"))
                            {
                                if (new_stage == 0 || new_stage != i)
                                {
                                    node.FindChild("FBLock").gameObject.SetActive(false);
                                    node.FindChild("ibtn_StageButton_" + (i + 1).ToString("00") + "01" + "/Sprite - StageNo_" + (i + 1).ToString("00")).gameObject.GetComponent<UISprite>().enabled = true;
                                }
                            }
                        }
                        else if (i == 9)
                        {
                            if (node.FindChild("SLock"))
                            {
                                if (new_stage == 0 || new_stage != i)
                                {
                                    node.FindChild("SLock").gameObject.SetActive(false);
                                    // Stage 10's button sprite is also enabled here; for the other
                                    // stages only the number sprite is.
                                    node.FindChild("ibtn_StageButton_" + (i + 1).ToString("00") + "01").gameObject.GetComponent<UISprite>().enabled = true;
                                    node.FindChild("ibtn_StageButton_" + (i + 1).ToString("00") + "01" + "/Sprite - StageNo_" + (i + 1).ToString("00")).gameObject.GetComponent<UISprite>().enabled = true;
                                }
                            }
                        }
                    }
                }
                else//ロック
                {
                    node.FindChild("ibtn_StageButton_" + (i + 1).ToString("00") + "01").gameObject.SetActive(false);
                }
            }
            //もし、ランキングからステージセレクトにきた場合はランキング画面へ
            if (game_type == 2)
            {
                stage_no = 90;
                is_init = true;
                game_flg = GAME_FLG.RANKING;
                ranking();
            }
            game_type = 0;
            ChangeLanguageWithImage();
            // Returning here means no click is processed on the init frame.
            return;
        }
        else//ロック解除演出
        {
            // Runs once per unlock. new_stage is cleared at the end, and anime_flg is raised by 10
            // so the countdown below can tell an animation is running.
            if (new_stage > 0)
            {
                anime_flg += 10;

                // ロック解除アニメ時はタッチ操作を受け付けない
                is_lock = true;

                // The sorting settings are applied to the loaded prefab before it is instantiated,
                // so the clones inherit them.
                var newStageEffect = Resources.Load("UIs/Effect/newStage") as GameObject;
                newStageEffect.renderer.sortingLayerName = "Default";
                newStageEffect.renderer.sortingOrder = 100;

                var child = newStageEffect.transform.Find("newStage_2").gameObject;
                child.renderer.sortingLayerName = "Default";
                child.renderer.sortingOrder = 100;
                playSE("SE_openNextStage");
                audio.volume = data.volume_bgm / 2;
                if (new_stage < 6)
                {
                    // The "Stage0" prefix works for new_stage 0–8 (Stage01–Stage09). Stage 10 uses
                    // its own path in the last branch.
                    ui_center.transform.Find("stagePanel/Stage0" + ((new_stage + 1).ToString()) + "/lock").gameObject.SetActive(true);
                    ui_center.transform.Find("stagePanel/Stage0" + ((new_stage + 1).ToString()) + "/lock").gameObject.GetComponent<TweenAlpha>().enabled = true;
                }
                else if (new_stage != 9)
                {
                    ui_center.transform.Find("stagePanel/Stage0" + ((new_stage + 1).ToString()) + "/FBLock").gameObject.SetActive(true);
                    ui_center.transform.Find("stagePanel/Stage0" + ((new_stage + 1).ToString()) + "/FBLock").gameObject.GetComponent<TweenAlpha>().enabled = true;
                    // The FBLock overlay's collider and button are turned off so it cannot be
                    // clicked while it fades.
                    ui_center.transform.Find("stagePanel/Stage0" + ((new_stage + 1).ToString()) + "/FBLock").gameObject.GetComponent<BoxCollider>().enabled = false;
                    ui_center.transform.Find("stagePanel/Stage0" + ((new_stage + 1).ToString()) + "/FBLock").gameObject.GetComponent<UIButton>().enabled = false;
                }
                else
                {
                    ui_center.transform.Find("stagePanel/Stage10/SLock").gameObject.SetActive(true);
                    ui_center.transform.Find("stagePanel/Stage10/SLock").gameObject.GetComponent<TweenAlpha>().enabled = true;
                }

                GameObject stage = ui_center.transform.Find("stagePanel/Stage" + ((new_stage + 1).ToString("00")) + "/ibtn_StageButton_" + ((new_stage + 1).ToString("00")) + "01" + "/Sprite - StageNo_" + ((new_stage + 1).ToString("00"))).gameObject;
                GameObject dummy = stage.transform.Find("Sprite - StageNo_" + ((new_stage + 1).ToString("00")) + " - dummy").gameObject;
                // The real stage number sprite is hidden while a "dummy" copy plays the alpha and
                // scale tweens.
                stage.GetComponent<UISprite>().enabled = false;
                dummy.GetComponent<UISprite>().enabled = true;
                dummy.GetComponent<TweenAlpha>().enabled = true;
                dummy.GetComponent<TweenScale>().enabled = true;
                if (new_stage != 9)
                {
                    // Places the effect on a 3-column grid. For example, new_stage 4 (stage 5)
                    // gives x = -0.35 + 0.35 × 1 = 0 and y = 0.6 - 0.37 × 1 = 0.23. Stage 10 has a
                    // fixed position.
                    Instantiate(newStageEffect, new Vector3(-0.35f + 0.35f * (new_stage % 3), 0.6f - 0.37f * (new_stage / 3), 0.0f), Quaternion.identity);
                }
                else
                {
                    Instantiate(newStageEffect, new Vector3(0.35f, -0.53f, 0.0f), Quaternion.identity);
                }

                GameObject add_obj = GameObject.Find("AddStagePanel");
                if (add_obj != null)
                {
                    // Two TweenAlpha components fade the add-stage panel out over 0.4 s and back
                    // in after 1.6 s. That is why the lock time below is 2.0 s instead of 1.0 s.
                    TweenAlpha tw2 = add_obj.AddComponent<TweenAlpha>();
                    tw2.from = 1.0f;
                    tw2.to = 0.0f;
                    tw2.duration = 0.4f;
                    tw2.Play();
                    tw2 = add_obj.AddComponent<TweenAlpha>();
                    tw2.from = 0.0f;
                    tw2.to = 1.0f;
                    tw2.delay = 1.6f;
                    tw2.duration = 0.4f;
                    tw2.Play();

                    anime_timer = 2.0f;
                }
                else
                {
                    anime_timer = 1.0f;
                }
                new_stage = 0;
            }
            // Counts the lock time down each frame. When it expires, input is released and the +10
            // marker is removed, restoring anime_flg's previous small value.
            if (anime_flg >= 10)
            {
                anime_timer -= Time.deltaTime;
                if (anime_timer <= 0.0f)
                {
                    //タッチ操作受付開始
                    is_lock = false;
                    anime_flg -= 10;
                    anime_timer = 0.0f;
                }
            }
        }

        if (!is_lock)
        {
            if (is_click)
            {
                // Share text chosen by language. appliAd and storeUrl feed the review and share
                // buttons below.
                string uraText;
                string thetext;
                if (data.system_language == SaveData.LANGUAGE.JAPANESE)
                {
                    uraText = string.Empty;
                    thetext = "大量のねこの中から尻尾が二本の「ねこまた」を探す「ねこ、探してます」っていうゲームが超ムズい！\nでも謎の中毒性があってクセになる…。\n無料で遊べて暇つぶしにもピッタリだから、やってみてね！\n";
                }
                else
                {
                    uraText = string.Empty;
                    thetext = "Game u find ODD CATS in da mess of cats's SUPER HARD bt ADDICTIVE! Tis FREE, just PLAY it!\n";
                }
                string appliAd = "jp.co.sanshostudios.seekthecat";
                string storeUrl = "https://goo.gl/ehoQTc";
                switch (click_name)
                {
                    case "Sprite - btn_howtoOK":  //あそびかた
                        ui_center.transform.FindChild("HowtoPanel").gameObject.SetActive(false);
                        // Starts the stage 1 guide handled after the switch.
                        isHowToToutchFlag = true;
                        playSE("SE_select");
                        break;
                    case "Sprite - btn_pubOk":  //おしらせ
                        ui_center.transform.FindChild("PublicityAndroidPanel").gameObject.SetActive(false);
                        playSE("SE_select");
                        break;
                    case "Sprite - btn_OtherApp":  //他のおすすめを見ます
                        showOtherApp();
                        playSE("SE_select");
                        break;
                    // Clicking the stage 10 lock overlay opens the publicity panel and rearms its
                    // counter.
                    case "SLock":  //SPECIALロック画像
                        ui_center.transform.FindChild("PublicityAndroidPanel").gameObject.SetActive(true);
                        pubcnt = UnityEngine.Random.Range(3, 6);
                        playSE("SE_select");
                        break;
                    case "Stage1Back": // チュートリアル時の透明画像
                        // Tapping the guide's transparent overlay ends the guide early and
                        // restores the stage 1 button's collider.
                        ui_center.transform.Find("stagePanel/Stage01/ibtn_StageButton_0101").gameObject.GetComponent<BoxCollider>().enabled = true;
                        ui_center.transform.Find("stagePanel/Stage01/Stage1Back").gameObject.SetActive(false);
                        ui_center.transform.Find("stagePanel/Stage01/Sprite - StageGuid").gameObject.SetActive(false);
                        isHowToToutchFlag = false;
                        playSE("SE_select");
                        break;
                    case "ibtn_StageButton_0101":   //ステージボタンが押された時の処理
                    case "ibtn_StageButton_0201":
                    case "ibtn_StageButton_0301":
                    case "ibtn_StageButton_0401":
                    case "ibtn_StageButton_0501":
                    case "ibtn_StageButton_0601":
                    case "ibtn_StageButton_0701":
                    case "ibtn_StageButton_0801":
                    case "ibtn_StageButton_0901":
                    case "ibtn_StageButton_1001":
                        // "ibtn_StageButton_" is 17 characters long, so characters 17–18 are the
                        // stage number. For example, "ibtn_StageButton_0701" becomes 7.
                        stage_no = int.Parse(click_name.Substring(17, 2));
                        is_init = true;
                        // The popup is a panel in the same scene, so no scene load or fade is
                        // needed; is_init makes popup() build it next frame.
                        game_flg = GAME_FLG.POPUP;
                        playSE("SE_popup");
                        break;
                    case "ibtn_RankingButton01":   //ランキングボタンが押された時の処理
                        // 90 is the ranking pseudo-stage that game() checks before indexing
                        // per-stage save arrays.
                        stage_no = 90;
                        is_init = true;
                        game_flg = GAME_FLG.RANKING;
                        playSE("SE_select");
                        break;
                    case "ibtn_MenuButton01":   //メニューボタンが押された時の処理
                        ui_center.transform.FindChild("menuPanel").gameObject.SetActive(true);
                        playSE("SE_select");
                        break;
                    case "ibtn_StageSelectButton":   //戻るボタンが押された時の処理
                        ui_center.transform.FindChild("menuPanel").gameObject.SetActive(false);
                        playSE("SE_cancel");
                        break;
                    case "Sprite - btn_pubReview":
                        Application.OpenURL("https://play.google.com/store/apps/details?id=" + appliAd + "&hl=ja");
                        break;
                    case "Sprite - btn_pubShare":  //シェア
                        SocialConnector.Share(uraText + thetext, storeUrl);
                        break;
                    case "Sprite - btn_FacebookButton":  //Facebook特典
                    case "ibtn_FacebookButton":
                    case "FBLock":  // FBLock画像
                        // anime_flg records where the add-stage panel was opened from: 1 for the
                        // menu button, so closing it reopens the menu, and 0 otherwise. These
                        // values stay below 10 and do not trigger the unlock countdown.
                        if (click_name == "ibtn_FacebookButton")
                        {  //すぐに特典画面を開くために特殊フラグをセット
                            anime_flg = 1;
                        }
                        else
                        {
                            anime_flg = 0;
                            if (click_name == "Sprite - btn_FacebookButton")
                            {   //パブリシティからのみ閉じる
                                ui_center.transform.FindChild("PublicityAndroidPanel").gameObject.SetActive(false);
                            }
                        }
                        playSE("SE_select");
                        ui_center.transform.FindChild("menuPanel").gameObject.SetActive(false);
                        ui_center.transform.FindChild("AddStagePanel").gameObject.SetActive(true);
                        data.Save();
                        break;
                    case "Sprite - btn_review":   //動画：レビュー
                        // The arguments 6, 7 and 8 are the save indices of stages 7–9. The ad
                        // plays only if that stage is still locked.
                        playAppMovie(6);
                        break;
                    case "Sprite - btn_line":   //動画：ライン
                        playAppMovie(7);
                        break;
                    case "Sprite - btn_facebook":   //動画：Facebook
                        playAppMovie(8);
                        break;
                    case "Sprite - btn_Close":  //追加ステージパネルを閉じる
                        // Reopens the menu only when the panel was opened from the menu button.
                        if (anime_flg != 0)
                        {
                            ui_center.transform.FindChild("menuPanel").gameObject.SetActive(true);
                        }
                        ui_center.transform.FindChild("AddStagePanel").gameObject.SetActive(false);
                        playSE("SE_select");
                        break;
                    case "Sprite - btn_OK": //新規ステージパネルのokボタン
                        ui_center.transform.FindChild("OpenPanel").gameObject.SetActive(false);
                        playSE("SE_cancel");
                        break;
                    case "Sprite - btn_msgOK":
                        ui_center.transform.FindChild("MessagePanel").gameObject.SetActive(false);
                        playSE("SE_select");
                        break;
                    case "ibtn_SelectJapaneseButton":
                        data.system_language = SaveData.LANGUAGE.JAPANESE;
                        ChangeLanguageWithImage();
                        setFade(255, 0, 1.0f, Color.black);
                        data.Save();
                        break;
                    case "ibtn_SelectEnglishButton":
                        data.system_language = SaveData.LANGUAGE.ENGLISH;
                        ChangeLanguageWithImage();
                        setFade(255, 0, 1.0f, Color.black);
                        data.Save();
                        break;
                }
            }
            //画像のカウント開始
            if (data.stage_clear_flg[0] == 0 && isHowToToutchFlag == true)
            {
                ui_center.transform.Find("stagePanel/Stage01/ibtn_StageButton_0101").gameObject.GetComponent<BoxCollider>().enabled = false;
                ui_center.transform.Find("stagePanel/Stage01/Stage1Back").gameObject.SetActive(true);
                ui_center.transform.Find("stagePanel/Stage01/Sprite - StageGuid").gameObject.SetActive(true);
                stageGuidRenderTime += Time.deltaTime;
            }
            // The timer is reset only on init, so once it passes 3 s this block reapplies the
            // restored state every frame until the next visit.
            if (stageGuidRenderTime >= 3.0f)
            {
                ui_center.transform.Find("stagePanel/Stage01/ibtn_StageButton_0101").gameObject.GetComponent<BoxCollider>().enabled = true;
                ui_center.transform.Find("stagePanel/Stage01/Stage1Back").gameObject.SetActive(false);
                ui_center.transform.Find("stagePanel/Stage01/Sprite - StageGuid").gameObject.SetActive(false);
                isHowToToutchFlag = false;
            }
        }
    }


    GameObject popup_obj;

    /// <summary>
    /// Stage info pop-up over the select scene. Init picks one of three panels from the stage's
    /// clear flag; later frames start a game in mode 0 or 1 or close back to SELECT.
    /// </summary>
    void popup()
    {
        if (is_init)//超初期化
        {
            is_init = false;
            // The clear flag packs three decimal digits: ones for the first star, tens for the
            // second star, hundreds for the fish clear. For example, 101 means the first star and
            // the fish clear, but not the second star.
            int flg = data.stage_clear_flg[stage_no - 1];
            if (flg != 0)//取得済み
            {
                popup_obj = ui_center.transform.FindChild("PopUp2Panel").gameObject;
                popup_obj.SetActive(true);
                // The stars are read digit by digit: %10 == 1 for the first, %100 >= 10 for the
                // second, >= 100 for the third.
                if (data.stage_clear_flg[stage_no - 1] % 10 == 1)
                {
                    popup_obj.transform.FindChild("Star").transform.Find("Sprite - Star_0_1").GetComponent<UISprite>().spriteName = "star_able";
                }
                else
                {
                    popup_obj.transform.FindChild("Star").transform.Find("Sprite - Star_0_1").GetComponent<UISprite>().spriteName = "star_disable";
                }
                if (data.stage_clear_flg[stage_no - 1] % 100 >= 10)
                {
                    popup_obj.transform.FindChild("Star").transform.Find("Sprite - Star_0_2").GetComponent<UISprite>().spriteName = "star_able";
                }
                else
                {
                    popup_obj.transform.FindChild("Star").transform.Find("Sprite - Star_0_2").GetComponent<UISprite>().spriteName = "star_disable";
                }
                if (data.stage_clear_flg[stage_no - 1] >= 100)
                {
                    popup_obj.transform.FindChild("Star").transform.Find("Sprite - Star_0_3").GetComponent<UISprite>().spriteName = "star_able";
                }
                else
                {
                    popup_obj.transform.FindChild("Star").transform.Find("Sprite - Star_0_3").GetComponent<UISprite>().spriteName = "star_disable";
                }
            }
            else//初選択
            {
                // Adds up the stars of every stage by taking each of the three decimal digits mod
                // 2. For example, flags {111, 11, 1, 0, …} give 3 + 2 + 1 = 6.
                int totalStar = 0;
                for (int i = 0; i < data.stage_clear_flg.Length; i++)
                {
                    int temp = data.stage_clear_flg[i];
                    totalStar += temp % 2;
                    temp /= 10;
                    totalStar += temp % 2;
                    temp /= 10;
                    totalStar += temp % 2;
                }
                // Stage 6 opens for play only with 15 stars in total. Otherwise PopUp3Panel shows
                // the current total.
                if (stage_no == 6 && totalStar < 15)//6ステージを15個星とってないのに選択した場合
                {
                    popup_obj = ui_center.transform.FindChild("PopUp3Panel").gameObject;
                    popup_obj.SetActive(true);
                    // The count is formatted as two digits and converted to full-width, so 6
                    // becomes "０６".
                    popup_obj.transform.FindChild("StarValue").GetComponent<UILabel>().text = delegateString(totalStar.ToString("00"), 2);

                }
                else
                {
                    popup_obj = ui_center.transform.FindChild("PopUp1Panel").gameObject;
                    popup_obj.SetActive(true);
                    if (data.stage_clear_flg[stage_no - 1] % 10 == 1)
                    {
                        popup_obj.transform.FindChild("Star").transform.Find("Sprite - Star_0_1").GetComponent<UISprite>().spriteName = "star_able";
                    }
                    else
                    {
                        popup_obj.transform.FindChild("Star").transform.Find("Sprite - Star_0_1").GetComponent<UISprite>().spriteName = "star_disable";
                    }
                    if (data.stage_clear_flg[stage_no - 1] % 100 >= 10)
                    {
                        popup_obj.transform.FindChild("Star").transform.Find("Sprite - Star_0_2").GetComponent<UISprite>().spriteName = "star_able";
                    }
                    else
                    {
                        popup_obj.transform.FindChild("Star").transform.Find("Sprite - Star_0_2").GetComponent<UISprite>().spriteName = "star_disable";
                    }
                }
            }
            ui_center.transform.FindChild("PopUpPanel").gameObject.SetActive(true);
            GameObject.Find("Sprite - stage_icon").GetComponent<UISprite>().spriteName = "stage" + stage_no.ToString() + "_button";
            if (data.system_language == SaveData.LANGUAGE.JAPANESE)
            {
                // "ステージ" has four characters, so the length limit of 6 keeps up to a two-digit
                // stage number. The English prefix has five characters and a limit of 7 for the
                // same reason.
                GameObject.Find("Sprite - StageNo").GetComponent<UILabel>().text = delegateString("ステージ" + stage_no, 6);
                GameObject.Find("Sprite - StageName").GetComponent<UILabel>().text = stage_name[stage_no - 1];
            }
            else
            {
                GameObject.Find("Sprite - StageNo").GetComponent<UILabel>().text = delegateString("ＳＴＡＧＥ" + stage_no, 7);
                GameObject.Find("Sprite - StageName").GetComponent<UILabel>().text = stage_name_english[stage_no - 1];
            }
            ChangeLanguageWithImage();
        }
        else if (!is_lock)
        {
            if (is_click)
            {
                switch (click_name)
                {
                    case "Sprite - btn_Close":   //バツボタン
                        // Closing returns to SELECT without reloading; is_init is not set, so the
                        // select screen is not rebuilt.
                        game_flg = GAME_FLG.SELECT;
                        popup_obj.SetActive(false);
                        ui_center.transform.FindChild("PopUpPanel").gameObject.SetActive(false);
                        playSE("SE_cancel");
                        break;
                    case "Sprite - btn_nekomata":   //ねこまた
                        is_init = true;
                        is_lock = true;
                        // Mode 0 starts the game: input is locked and the GameMain scene loads
                        // after the fade-out.
                        game_flg = GAME_FLG.GAME;
                        game_type = 0;
                        playSE("SE_select");
                        setFade(0, 255, 0.3f, Color.black);
                        load_level_name = "GameMain";
                        break;
                    case "Sprite - btn_osakana":   //おさかな
                        is_init = true;
                        is_lock = true;
                        game_flg = GAME_FLG.GAME;
                        // Mode 1 is the fish game in the same scene; game() tells the modes apart
                        // by game_type.
                        game_type = 1;
                        playSE("SE_select");
                        setFade(0, 255, 0.3f, Color.black);
                        load_level_name = "GameMain";
                        break;
                    case "Sprite - btn_OK":
                        game_flg = GAME_FLG.SELECT;
                        popup_obj.SetActive(false);
                        ui_center.transform.FindChild("PopUpPanel").gameObject.SetActive(false);
                        playSE("SE_cancel");
                        break;
                }
            }
        }
    }


    //ランキング
    void ranking()
    {
        // Ranking screen inside the select scene. Init hides the stage panel, shows the how-to
        // panel on the first visit or the ranking list otherwise, and fills the list. Clicks
        // toggle panels, start a ranking game or return to SELECT.
        if (is_init)
        {
            is_init = false;
            ui_center.transform.FindChild("stagePanel").gameObject.SetActive(false);

            if (data.ranking_first == 0)
            {
                ui_center.transform.FindChild("RankingBPanel").gameObject.SetActive(true);
                // The first-visit flag is saved at once, so the how-to panel is shown
                // automatically only once.
                data.ranking_first = 1;
                data.Save();
            }
            else
            {
                ui_center.transform.FindChild("RankingAPanel").gameObject.SetActive(true);
            }

            // The list lives in RankingAPanel and is filled even when RankingBPanel is the one
            // shown, so switching panels needs no refresh.
            Transform ranking_list = ui_center.transform.FindChild("RankingAPanel").FindChild("Ranking");
            string[] default_names = { "ねこまた@", "きゃっとり@", "にゃんこう@", "しろにゃん@", "たいがー@", "ぽち@", "にゃにゃにゃ@" };
            string[] default_names_english = { "ＮＥＫＯＭＡ", "ＣＡＴＴＯＲ", "ＮＹＡＮＫＯ", "ＷＨＩＴＹ", "ＴＩＧＥＲ", "ＭＡＸ", "ＮＹＡＮＹＡ" };
            for (int i = 0; i < SaveData.MAX_RANKING; i++)
            {
                // Scores are whole seconds shown as mm:ss. For example, 125 becomes "02:05", which
                // delegateString turns into "０２：０５".
                int score = (int)data.ranking_score[i];
                string rank_name = data.ranking_name[i];
                //初期登録の名前は英語表示に置き換える
                if (data.system_language == SaveData.LANGUAGE.ENGLISH)
                {
                    // A stored name equal to one of the Japanese default names is replaced, for
                    // display only, by the English name at the same index.
                    for (int j = 0; j < SaveData.MAX_RANKING; j++)
                    {
                        if (rank_name == default_names[j])
                        {
                            rank_name = default_names_english[j];
                        }
                    }
                }
                ranking_list.FindChild("Rank" + (i + 1) + "_name").GetComponent<UILabel>().text = rank_name;
                ranking_list.FindChild("Rank" + (i + 1) + "_time").GetComponent<UILabel>().text = delegateString((score / 60).ToString("00") + ":" + (score % 60).ToString("00"), 5);
            }
            ChangeLanguageWithImage();
        }
        else if (!is_lock)
        {
            if (is_click)
            {
                switch (click_name)
                {
                    case "Sprite - btn_howto":   //あそびかたを見るボタン
                        ui_center.transform.FindChild("RankingBPanel").gameObject.SetActive(true);
                        ui_center.transform.FindChild("RankingAPanel").gameObject.SetActive(false);
                        playSE("SE_select");
                        break;
                    case "Sprite - btn_ranking":   //ランキングを見るボタン
                        ui_center.transform.FindChild("RankingAPanel").gameObject.SetActive(true);
                        ui_center.transform.FindChild("RankingBPanel").gameObject.SetActive(false);
                        playSE("SE_select");
                        break;
                    case "Sprite - btn_nekomata":   //ねこまたへ
                        is_init = true;
                        is_lock = true;
                        game_flg = GAME_FLG.GAME;
                        // Mode 2 plays the ranking game; stage_no is already 90 from entering this
                        // screen.
                        game_type = 2;
                        playSE("SE_select");
                        setFade(0, 255, 0.3f, Color.black);
                        load_level_name = "GameMain";
                        break;
                    case "Sprite - btn_back":    //ステージセレクトに戻るボタン
                        ui_center.transform.FindChild("stagePanel").gameObject.SetActive(true);
                        ui_center.transform.FindChild("RankingAPanel").gameObject.SetActive(false);
                        ui_center.transform.FindChild("RankingBPanel").gameObject.SetActive(false);
                        // Returning keeps the current scene. The stage panel is shown again and
                        // SELECT resumes without its init.
                        game_flg = GAME_FLG.SELECT;
                        playSE("SE_cancel");
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Reveals the Found2 instruction label 3.5 s after game init.
    /// </summary>
    IEnumerator WaitFound2Draw()
    {
        yield return new WaitForSeconds(3.5f);
        GameObject.Find("UI Root (2D)/Camera/Center/StartPanel/Found2").GetComponent<UILabel>().enabled = true;
        yield break;
    }

    //------------------------------------------------------
    //ゲームメイン
    //------------------------------------------------------
    GameObject hint_badge;
    GameObject hint_button;
    UILabel fish_num_label;
    UILabel timer_label;
    Vector3 tap_pos;
    /// <summary>
    /// Digit counter for this play only: +1 when the first cat is found, +10 when the second is.
    /// result() reads it as (int)clear_flg % 100 == 1 to mean only the first cat was found.
    /// </summary>
    float clear_flg;
    float play_time;
    bool is_newrecord;
    int find_fish_cnt;
    /// <summary>
    /// Ranking position of this run, 0-based. 99 means no ranking entry was made.
    /// </summary>
    int rank;
    /// <summary>
    /// The transform of the last target the player tapped. clear() moves the camera onto it.
    /// </summary>
    Transform clear_obj;
    bool isGameStartFlag;
    /// <summary>
    /// The stage's clear flag saved at game start. Quitting through the menu restores it, so a
    /// second star found mid-game in mode 0 is discarded if the stage is abandoned.
    /// </summary>
    int stageClearFlgStore;

    /// <summary>
    /// The game scene in three phases. Init sets up the HUD for the mode. Phase anime_flg == 0
    /// waits for the first touch and plays the camera intro. The final phase runs the timer, HUD
    /// and menu buttons, and resolves taps on targets, which may switch to CLEAR.
    /// </summary>
    private void game()
    {
        if (is_init)
        {
            ChangeLanguageWithImage();   //翻訳
            is_init = false;
            is_menu = false;
            // Counts one game toward the next publicity panel in select().
            pubcnt--;//パブリシティクラブ
            // stage_no is 90 in ranking mode, which would be out of range for the per-stage
            // arrays.
            if (stage_no != 90)
            {
                stageClearFlgStore = data.stage_clear_flg[stage_no - 1];//⭐︎の取りこぼし確認用
            }
            ui_center = GameObject.Find("UI Root (2D)/Camera/Center");
            main = GameObject.Find("GameMain").GetComponent<GameMain>();
            data.play_cnt++;
            setFade(255, 0, 0.3f, Color.black);
            hint_button = GameObject.Find("Sprite - btn_HINT_color");
            // The hint button and badge start hidden. The play phase shows them when main.isHint()
            // changes.
            hint_button.SetActive(false);
            hint_badge = GameObject.Find("Sprite - HINT_enable");
            hint_badge.SetActive(false);

            GameObject panel = GameObject.Find("UI Root (2D)/Camera/Center/MenuList");
            GameObject start_panel = GameObject.Find("UI Root (2D)/Camera/Center/StartPanel");
            // Resets the start panel's tween target to fully visible; the first touch later
            // retargets it to 0 to fade it out.
            start_panel.GetComponent<TweenAlpha>().to = 1f;
            start_panel.GetComponent<TweenAlpha>().delay = 0;
            if (game_type == 0)
            {
                // MenuList has one child per stage named "Stage<n>"; ranking mode looks up
                // "Stage90".
                panel.transform.FindChild("Stage" + stage_no).gameObject.SetActive(true);
            }
            else if (game_type == 1)
            {
                panel.transform.FindChild("Stage" + stage_no).gameObject.SetActive(true);
                panel.transform.FindChild("Fish").gameObject.SetActive(true);
                GameObject.Find("Sprite - nyanko_small1").SetActive(false);
                fish_num_label = GameObject.Find("Sprite - osakana_count").GetComponent<UILabel>();
                fish_num_label.text = delegateString("Ｘ" + main.fish_obj.Count, 3);
            }
            else if (game_type == 2)
            {
                panel.transform.FindChild("Stage" + stage_no).gameObject.SetActive(true);
                GameObject.Find("Sprite - btn_HINT").SetActive(false);
                GameObject.Find("Sprite - HINT_disable").SetActive(false);
                panel.transform.FindChild("ranking_time").gameObject.SetActive(true);
                panel.transform.FindChild("ranking_timer").gameObject.SetActive(true);
                timer_label = GameObject.Find("ranking_timer").GetComponent<UILabel>();
                timer_label.text = "００：００";
                panel.transform.FindChild("Fish").gameObject.SetActive(true);
                GameObject.Find("Sprite - osakana_small1").SetActive(false);
                fish_num_label = GameObject.Find("Sprite - osakana_count").GetComponent<UILabel>();
                // Ranking mode always has five targets, so the counter starts at a fixed five; the
                // play phase recounts it each frame.
                fish_num_label.text = "Ｘ５";
            }
            anime_flg = 0;
            anime_timer = 0;
            clear_flg = 0;
            play_time = 0;
            is_newrecord = false;
            find_fish_cnt = 0;
            // 99 keeps clear() from opening the name-entry panel unless a ranking insertion sets a
            // real rank.
            rank = 99;
            if (game_type == 1)
            {
                if (data.system_language == SaveData.LANGUAGE.JAPANESE)
                {
                    GameObject.Find("Found").GetComponent<UILabel>().text = delegateString("ステージ" + stage_no, 6);
                    // The colour markup is concatenated outside delegateString, because its
                    // character filter would strip the brackets.
                    GameObject.Find("Found2").GetComponent<UILabel>().text = "[4080ff]" + delegateString(main.fish_obj.Count.ToString() + "ひき", 3) + "の[ff0000]おさかな[[4080ff]]をさがせ！";

                }
                else
                {
                    GameObject.Find("Found").GetComponent<UILabel>().text = delegateString("ＳＴＡＧＥ" + stage_no, 7);
                    GameObject.Find("Found2").GetComponent<UILabel>().text = "[4080ff]ＦＩＮＤ[00]Ａ[ff]" + delegateString(main.fish_obj.Count.ToString(), 1) + "[00]Ａ[ff][ff0000]ＦＩＳＨ！[[4080ff]]";
                }
                StartCoroutine("WaitFound2Draw");
            }
            else
            {
                if (data.system_language == SaveData.LANGUAGE.JAPANESE)
                {
                    GameObject.Find("Found").GetComponent<UILabel>().text = delegateString("ステージ" + stage_no, 6);
                    if (game_type == 0)
                    {
                        GameObject.Find("Found2").GetComponent<UILabel>().text = "[4080ff]２ひきの[ff0000]ねこ[[4080ff]]をさがせ！";
                        StartCoroutine("WaitFound2Draw");
                    }
                    else
                    {
                        GameObject.Find("Found2").GetComponent<UILabel>().text = "[4080ff]５ひきの[ff0000]ねこまた[[4080ff]]をさがせ！";
                        StartCoroutine("WaitFound2Draw");
                    }
                }
                else
                {
                    GameObject.Find("Found").GetComponent<UILabel>().text = delegateString("ＳＴＡＧＥ" + stage_no, 7);
                    if (game_type == 0)
                    {
                        GameObject.Find("Found2").GetComponent<UILabel>().text = "[4080ff]ＦＩＮＤ[00]Ａ[ff]２[00]Ａ[ff][ff0000]ＣＡＴＳ！[[4080ff]]";
                        StartCoroutine("WaitFound2Draw");
                    }
                    else
                    {
                        GameObject.Find("Found2").GetComponent<UILabel>().text = "[4080ff]ＦＩＮＤ[00]Ａ[ff]５[00]Ａ[ff][ff0000]ＣＡＴＳ！[[4080ff]]";
                        StartCoroutine("WaitFound2Draw");
                    }
                }
            }
            if (game_type == 2)
            {
                if (data.system_language == SaveData.LANGUAGE.JAPANESE)
                {
                    // In ranking mode, Found and Stage_name are overwritten after the per-mode
                    // texts above, so these values win.
                    GameObject.Find("Found").GetComponent<UILabel>().text = delegateString("ランキング", 5);
                    GameObject.Find("Stage_name").GetComponent<UILabel>().text = "ねこじごく";
                }
                else
                {
                    GameObject.Find("Found").GetComponent<UILabel>().text = "ＲＡＮＫＩＮＧ";
                    GameObject.Find("Stage_name").GetComponent<UILabel>().text = "ＨＥＬＬ[00]Ａ[ff]ＯＦ[00]Ａ[ff]ＣＡＴ";
                }
            }
            else
            {
                if (data.system_language == SaveData.LANGUAGE.JAPANESE)
                {
                    GameObject.Find("Stage_name").GetComponent<UILabel>().text = stage_name[stage_no - 1];
                }
                else
                {
                    GameObject.Find("Stage_name").GetComponent<UILabel>().text = stage_name_english[stage_no - 1];
                }
                if (game_type == 1)
                {
                    GameObject.Find("UI Root (2D)/Camera/Center/StartPanel/Osakana/Label").GetComponent<UILabel>().text = delegateString("Ｘ" + main.fish_obj.Count, 3);
                }
            }
            // Random.Range(0, 2) returns 0 or 1, so each track is picked half the time.
            if (UnityEngine.Random.Range(0, 2) == 0)
            {
                playBGM("game");
            }
            else
            {
                playBGM("necomimi");
            }
            // isGameStartFlag stays false until the first touch, so the intro can be started only
            // once.
            isGameStartFlag = false;
        }
        else if (anime_flg == 0)
        {
            GameObject panel = GameObject.Find("UI Root (2D)/Camera/Center/StartPanel");

            //ゲームスタート前の画面上のラベル
            if (data.system_language == SaveData.LANGUAGE.JAPANESE)
            {
                // The clear and ranking-entry labels are set every frame during this phase for the
                // current language, ready for clear() to show.
                ui_center.transform.Find("RankingHisorePanel/Input/Label").GetComponent<UILabel>().text = "いれるにゃ";
                ui_center.transform.Find("Clear_0/Label").GetComponent<UILabel>().text = "ねこまたはっけん！";
                ui_center.transform.Find("Clear_1/Label").GetComponent<UILabel>().text = "もうたべれないにゃー";
                ui_center.transform.Find("Clear_2/Label").GetComponent<UILabel>().text = "みんなみつけた！";


            }
            else
            {
                ui_center.transform.Find("RankingHisorePanel/Input/Label").GetComponent<UILabel>().text = "ＥＮＴＲＹ";
                ui_center.transform.Find("Clear_0/Label").GetComponent<UILabel>().text = "ＹＯＵ[00]Ａ[ff]ＨＡＶＥ[00]Ａ[ff]ＦＯＵＮＤ[00]Ａ[ff]ＮＥＫＯＭＡＴＡ！";
                ui_center.transform.Find("Clear_1/Label").GetComponent<UILabel>().text = "ＣＡＮ[00]Ａ[ff]ＮＯＴ[00]Ａ[ff]ＥＡＴ\nＡＮＹＭＯＲＥ[00]Ａ[ff]ＮＹＡＡ";
                ui_center.transform.Find("Clear_2/Label").GetComponent<UILabel>().text = "ＹＯＵ[00]Ａ[ff]ＨＡＶＥ[00]Ａ[ff]ＦＯＵＮＤ[00]Ａ[ff]ＡＬＬ[00]Ａ[ff]ＣＡＴＳ！";
            }

            // Only real touches (Input.touchCount) start the game, and only after
            // StartPanelSetting allows it.
            if (panel.GetComponent<StartPanelSetting>().canToutchFlag && !isGameStartFlag)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    if (touch.phase == TouchPhase.Began)
                    {

                        isGameStartFlag = true;
                        playSE("SE_select");
                        // Zooms the camera from its current size to 7 over 1.3 s. iTween calls
                        // cameraHandler with each value.
                        iTween.ValueTo(gameObject, iTween.Hash("from", main.camera.orthographicSize, "to", 7, "time", 1.3f, "easetype", iTween.EaseType.easeInOutQuart, "onupdate", "cameraHandler"));
                        Atari[] array_obj = FindObjectsOfType(typeof(Atari)) as Atari[];
                        List<Atari> atari_list = new List<Atari>();
                        foreach (Atari obj in array_obj)
                        {
                            // Only objects named exactly "Atari" are candidates for the intro's
                            // camera target.
                            if (obj.name == "Atari")
                            {
                                atari_list.Add(obj);

                            }
                        }

                        int index = UnityEngine.Random.Range(0, atari_list.Count);
                        Vector3 atariPos = atari_list[index].transform.position;
                        atariPos.x += UnityEngine.Random.Range(-5.0f, 5.0f);
                        atariPos.y += UnityEngine.Random.Range(-5.0f, 5.0f);
                        // The camera aims at a random candidate offset by up to ±5 on each axis;
                        // MayaCamera.checkArea then adjusts the point with a margin of 10.
                        atariPos = GameObject.Find("Main Camera").GetComponent<MayaCamera>().checkArea(atariPos, 10.0f);
                        iTween.MoveTo(main.camera.gameObject, iTween.Hash("x", atariPos.x, "y", atariPos.y, "easetype", iTween.EaseType.easeInOutCubic));

                        GameObject start_panel = GameObject.Find("UI Root (2D)/Camera/Center/StartPanel");
                        start_panel.GetComponent<TweenAlpha>().to = 0f;
                        start_panel.GetComponent<TweenAlpha>().Play();
                        // Seeding the timer with one frame's delta makes the check below keep
                        // counting on later frames.
                        anime_timer += Time.deltaTime;

                    }
                }
            }

            if (anime_timer > 0.0f)
            {
                anime_timer += Time.deltaTime;
            }
            // 1.3 s matches the zoom length, so play and input start only after the intro
            // finishes.
            if (anime_timer >= 1.3f)
            {
                anime_flg = 1;
                is_lock = false;
            }
        }
        else if (!is_lock)
        {
            // Times the whole play phase, including time spent in the menu.
            play_time += Time.deltaTime;
            if (game_type == 2)
            {
                int time = (int)play_time;
                timer_label.text = delegateString((time / 60).ToString("00") + ":" + (time % 60).ToString("00"), 5);
                int cnt = 0;
                // A target counts as remaining while its 2D collider is enabled; hits disable the
                // collider.
                foreach (var obj in main.atari_obj)
                {
                    if (obj.collider2D.enabled == true)
                    {
                        cnt++;
                    }
                }
                fish_num_label.text = delegateString("Ｘ" + cnt, 3);
            }
            else
            {
                bool is_hint = main.isHint();
                // The badge and button are toggled only when the hint state changes.
                if (hint_badge.activeSelf != is_hint)
                {
                    hint_badge.SetActive(is_hint);
                    hint_button.SetActive(is_hint);
                }
                if (game_type == 1)
                {
                    fish_num_label.text = delegateString("Ｘ" + main.fish_obj.Count, 3);
                }
            }

            if (is_click)//ボタン
            {
                switch (click_name)
                {
                    case "Sprite - btn_HINT":   //ヒントボタン
                        // is_menu blocks the tap-to-select check below while a hint or menu panel
                        // is open. The return also skips that check on this frame.
                        is_menu = true;
                        playSE("SE_select");
                        main.hintOpen();
                        return;
                    case "Sprite - btn_MENU":   //MENUボタン
                        is_menu = true;
                        playSE("SE_select");
                        ui_center.transform.FindChild("MenuPanel").gameObject.SetActive(true);
                        return;
                    case "ibtn_BackButton":    //MENUパネル-タッチボタン
                        is_menu = false;
                        playSE("SE_cancel");
                        ui_center.transform.FindChild("MenuPanel").gameObject.SetActive(false);
                        data.Save();
                        return;
                    // Shows a confirmation panel instead of leaving straight away.
                    case "ibtn_StageSelectButton":    //MENUパネル-ステージセレクトに戻るボタン
                        ui_center.transform.FindChild("MenuPanel").gameObject.SetActive(false);
                        data.Save();
                        ui_center.transform.FindChild("KakuninPanel").gameObject.SetActive(true);
                        playSE("SE_select");
                        return;
                    case "Sprite - btn_OK":    //確認パネル-OKボタン
                        is_menu = false;
                        is_init = true;
                        is_lock = true;
                        playSE("SE_select");
                        game_flg = GAME_FLG.SELECT;
                        setFade(0, 255, 0.3f, Color.black);
                        if (stage_no != 90)
                        {
                            // Restores the clear flag saved at init, so stars gained in this play
                            // are discarded when the stage is abandoned.
                            data.stage_clear_flg[stage_no - 1] = stageClearFlgStore;//⭐︎の取りこぼし
                            data.Save();
                        }
                        load_level_name = "Select";
                        return;
                    case "Sprite - btn_Close":    //確認パネル-NOボタン
                        ui_center.transform.FindChild("MenuPanel").gameObject.SetActive(true);
                        ui_center.transform.FindChild("KakuninPanel").gameObject.SetActive(false);
                        playSE("SE_cancel");
                        return;
                    case "Sprite - btn_YES":    //ヒント残数確認パネル-YESボタン
                        main.hintDetailOpen();
                        playSE("SE_select");
                        break;
                    case "Sprite - btn_NO":    //ヒント残数確認パネル-NOボタン
                    case "Sprite - btn_CLOSE":    //ヒント
                        is_menu = false;
                        main.hintClose();
                        playSE("SE_cancel");
                        break;
                    case "Sprite - btn_hintcount_up":   //動画を見てヒント追加ボタン
                        // Plays a rewarded video; successedAppMovieFromGameMain adds hints if it
                        // finishes.
                        playAppMovie();
                        break;
                    case "ibtn_SelectJapaneseButton":
                        data.system_language = SaveData.LANGUAGE.JAPANESE;
                        ChangeLanguageWithImage();
                        setFade(255, 0, 1.0f, Color.black);
                        data.Save();
                        break;
                    case "ibtn_SelectEnglishButton":
                        data.system_language = SaveData.LANGUAGE.ENGLISH;
                        ChangeLanguageWithImage();
                        setFade(255, 0, 1.0f, Color.black);
                        data.Save();
                        break;
                }
            }
            //ゲーム中のタッチ以下選択
            if (Input.GetButtonDown("Fire1"))
            {
                // The press position is stored so that a release can be told apart from a drag.
                tap_pos = Input.mousePosition;
            }
            // A release counts as a tap only if the pointer moved less than 10% of the screen
            // width. For example, on a 1080-pixel-wide screen that is under 108 pixels, so pans
            // are ignored.
            if (!is_menu && Input.GetButtonUp("Fire1") && Vector3.Distance(tap_pos, Input.mousePosition) / Screen.width < 0.1f)
            {
                Vector3 worldPoint = main.camera.ScreenToWorldPoint(Input.mousePosition);
                // Finds the 2D collider at the tapped world point.
                RaycastHit2D hit = Physics2D.Raycast(worldPoint + Vector3.forward, -Vector3.forward);
                if (hit)
                {
                    clear_obj = hit.transform;
                    // Modes 0 and 2 compare the hit with the fixed targets in main.atari_obj; mode
                    // 1 asks main.getFish.
                    if (game_type != 1)
                    {
                        if (hit.collider.gameObject == main.atari_obj[0])
                        {
                            playSE("SE_cat" + UnityEngine.Random.Range(1, 7));
                            if (game_type == 0)
                            {
                                int itime = (int)play_time;
                                // A lower whole-second time replaces the best time. It counts as a
                                // new record only if the first star was already earned before this
                                // play.
                                if (itime < data.stage_score[stage_no - 1])
                                {
                                    data.stage_score[stage_no - 1] = itime;
                                    if ((data.stage_clear_flg[stage_no - 1] % 10) > 0)
                                    {
                                        is_newrecord = true;
                                    }
                                }
                                if ((data.stage_clear_flg[stage_no - 1] % 10) == 0)
                                {
                                    // Sets the ones digit only if it is 0, so replays never carry
                                    // into the tens digit.
                                    data.stage_clear_flg[stage_no - 1]++;
                                }
                                clear_flg++;
                                //ステージ解放処理
                                if (stage_no < 6 && data.stage_lock_flg[stage_no] == 1)
                                {
                                    data.stage_lock_flg[stage_no] = 0;
                                    new_stage = stage_no;
                                }
                                data.Save();
                                playSE("SE_fanfare");
                                audio.volume = data.volume_bgm / 2;
                                is_init = true;
                                is_lock = true;
                                // CLEAR runs in the same scene and needs no fade; clear() takes
                                // over on the next frame.
                                game_flg = GAME_FLG.CLEAR;
                            }
                            else
                            {
                                UnityEngine.Object prefabs;
                                prefabs = Resources.Load("UIs/Effect/seikai");
                                prefabs = Instantiate(prefabs, main.atari_obj[0].transform.position, Quaternion.identity);
                                (prefabs as GameObject).transform.parent = main.atari_obj[0].transform;
                            }
                            Instantiate(Resources.Load("UIs/Effect/Star PS"), main.atari_obj[0].transform.position, Quaternion.identity);
                            // Disabling the collider makes the target unhittable and marks it as
                            // found for the remaining count and the ranking completion check.
                            main.atari_obj[0].collider2D.enabled = false;
                        }
                        else if (hit.collider.gameObject == main.atari_obj[1])
                        {
                            playSE("SE_cat" + UnityEngine.Random.Range(1, 7));
                            if (game_type == 0)
                            {
                                // The second star adds 10 only when the tens digit is still 0. It
                                // does not end the game; only atari_obj[0] does in mode 0.
                                if ((data.stage_clear_flg[stage_no - 1] % 100) < 10)
                                {
                                    data.stage_clear_flg[stage_no - 1] += 10;
                                }
                                clear_flg += 10;
                            }
                            UnityEngine.Object prefabs;
                            prefabs = Resources.Load("UIs/Effect/seikai");
                            prefabs = Instantiate(prefabs, main.atari_obj[1].transform.position, Quaternion.identity);
                            (prefabs as GameObject).transform.parent = main.atari_obj[1].transform;
                            Instantiate(Resources.Load("UIs/Effect/Star PS"), main.atari_obj[1].transform.position, Quaternion.identity);
                            main.atari_obj[1].collider2D.enabled = false;
                        }
                        else if (hit.collider.gameObject == main.atari_obj[2])
                        {
                            playSE("SE_cat" + UnityEngine.Random.Range(1, 7));
                            UnityEngine.Object prefabs;
                            prefabs = Resources.Load("UIs/Effect/seikai");
                            prefabs = Instantiate(prefabs, main.atari_obj[2].transform.position, Quaternion.identity);
                            (prefabs as GameObject).transform.parent = main.atari_obj[2].transform;
                            Instantiate(Resources.Load("UIs/Effect/Star PS"), main.atari_obj[2].transform.position, Quaternion.identity);
                            main.atari_obj[2].collider2D.enabled = false;
                        }
                        else if (hit.collider.gameObject == main.atari_obj[3])
                        {
                            playSE("SE_cat" + UnityEngine.Random.Range(1, 7));
                            UnityEngine.Object prefabs;
                            prefabs = Resources.Load("UIs/Effect/seikai");
                            prefabs = Instantiate(prefabs, main.atari_obj[3].transform.position, Quaternion.identity);
                            (prefabs as GameObject).transform.parent = main.atari_obj[3].transform;
                            Instantiate(Resources.Load("UIs/Effect/Star PS"), main.atari_obj[3].transform.position, Quaternion.identity);
                            main.atari_obj[3].collider2D.enabled = false;
                        }
                        else if (hit.collider.gameObject == main.atari_obj[4])
                        {
                            playSE("SE_cat" + UnityEngine.Random.Range(1, 7));
                            UnityEngine.Object prefabs;
                            prefabs = Resources.Load("UIs/Effect/seikai");
                            prefabs = Instantiate(prefabs, main.atari_obj[4].transform.position, Quaternion.identity);
                            (prefabs as GameObject).transform.parent = main.atari_obj[4].transform;
                            Instantiate(Resources.Load("UIs/Effect/Star PS"), main.atari_obj[4].transform.position, Quaternion.identity);
                            main.atari_obj[4].collider2D.enabled = false;
                        }
                        // The ranking run ends only when all five target colliders are disabled.
                        if (game_type == 2 && !(main.atari_obj[0].collider2D.enabled))
                        {
                            if (!(main.atari_obj[1].collider2D.enabled) && !(main.atari_obj[2].collider2D.enabled) && !(main.atari_obj[3].collider2D.enabled) && !(main.atari_obj[4].collider2D.enabled) && !(main.atari_obj[0].collider2D.enabled))
                            {
                                int time = (int)play_time;
                                // Insertion sort into an ascending list: entries worse than time
                                // shift down one slot from the bottom. For example, with slots 30,
                                // 40, 50, 60, 70 and a time of 45, 70 drops off, 60 and 50 move
                                // down, and 45 lands at rank 2, giving 30, 40, 45, 50, 60.
                                if (time < data.ranking_score[SaveData.MAX_RANKING - 1])
                                {
                                    rank = SaveData.MAX_RANKING - 1;
                                    while (rank > 0)
                                    {
                                        if (time >= data.ranking_score[rank - 1])
                                        {
                                            break;
                                        }
                                        data.ranking_name[rank] = data.ranking_name[rank - 1];
                                        data.ranking_score[rank] = data.ranking_score[rank - 1];
                                        rank--;

                                    }
                                    // A fixed name is stored now; clear() replaces it with the
                                    // player's input when the name is confirmed.
                                    data.ranking_name[rank] = "てすとさん";
                                    data.ranking_score[rank] = time;
                                    is_newrecord = true;
                                }
                                data.Save();
                                playSE("SE_fanfare");
                                audio.volume = data.volume_bgm / 2;
                                is_init = true;
                                is_lock = true;
                                game_flg = GAME_FLG.CLEAR;
                            }
                        }
                    }
                    else
                    {
                        // The count taken before the call shows whether getFish removed a fish,
                        // which triggers the effects below.
                        int before_cnt = main.fish_obj.Count;
                        // A return value of 0 from getFish is treated as the stage being cleared.
                        if (main.getFish(hit.collider.gameObject) == 0)
                        {
                            int time = (int)play_time;
                            if (time < data.fish_score[stage_no - 1])
                            {
                                data.fish_score[stage_no - 1] = time;
                                // It counts as a new record only if the fish clear (hundreds
                                // digit) was already set.
                                if ((data.stage_clear_flg[stage_no - 1] / 100) > 0)
                                {
                                    is_newrecord = true;
                                }
                            }
                            // Sets the hundreds digit and keeps the two star digits. For example,
                            // 11 becomes 111, and 111 stays 111.
                            data.stage_clear_flg[stage_no - 1] = (data.stage_clear_flg[stage_no - 1] % 100) + 100;
                            data.Save();
                            playSE("SE_fanfare");
                            audio.volume = data.volume_bgm / 2;
                            is_init = true;
                            is_lock = true;
                            game_flg = GAME_FLG.CLEAR;
                        }
                        if (before_cnt != main.fish_obj.Count)
                        {
                            UnityEngine.Object prefabs;
                            prefabs = Resources.Load("UIs/Effect/seikai");
                            GameObject seikai_eff = Instantiate(prefabs, hit.collider.transform.position, Quaternion.identity) as GameObject;
                            if (stage_no == 10)
                            {
                                // On stage 10 the effect also gets a LoopArea component.
                                seikai_eff.AddComponent<LoopArea>();
                            }
                            Instantiate(Resources.Load("UIs/Effect/Star PS"), hit.collider.transform.position, Quaternion.identity);
                            playSE("SE_cat" + UnityEngine.Random.Range(1, 7));
                            find_fish_cnt++;
                        }
                    }
                }
            }
        }
    }

    Camera camera;

    /// <summary>
    /// Clear sequence in the game scene. Init shows the mode's clear panel, moves the camera onto
    /// the last hit and makes display copies of the targets. Later frames zoom, spawn four effects,
    /// optionally take a ranking name, then load Result.
    /// </summary>
    void clear()
    {
        if (is_init)
        {
            is_init = false;
            is_lock = false;
            anime_flg = 0;
            anime_timer = 0;

            playBGM("stop");

            ui_center = GameObject.Find("UI Root (2D)/Camera/Center");
            // The clear panels are named by mode: Clear_0, Clear_1 and Clear_2.
            ui_center.transform.FindChild("Clear_" + game_type).gameObject.SetActive(true);
            ui_center.transform.FindChild("MenuList").gameObject.SetActive(false);
            camera = GameObject.Find("Main Camera").GetComponent<Camera>();
            // The camera moves to one unit behind the tapped target's position and matches its
            // rotation.
            iTween.MoveTo(camera.gameObject, clear_obj.transform.position + Vector3.back, 0.5f);
            iTween.RotateTo(camera.gameObject, clear_obj.transform.rotation.eulerAngles, 1.0f);
            if (game_type == 0)
            {
                for (int i = 0; i < 2; i++)
                {
                    // Copies of the found targets are moved to the UI layer, scaled down and
                    // parented to this persistent object, so they survive the Result scene load.
                    // Mode 0 copies two at x = -0.2 and 0.2.
                    GameObject obj = Instantiate(main.atari_obj[i]) as GameObject;
                    obj.layer = LayerMask.NameToLayer("UI");
                    obj.gameObject.SetActive(false);
                    obj.transform.parent = transform;
                    obj.transform.position = new Vector3(-0.2f + 0.4f * i, 0.5f, 0);
                    obj.transform.localScale = new Vector3(0.25f, 0.25f, 1.0f);
                    obj.transform.rotation = Quaternion.identity;
                    result_obj.Add(obj);
                }
            }
            else if (game_type == 2)
            {
                // Five copies are spaced 0.18 apart from x = -0.35: -0.35, -0.17, 0.01, 0.19,
                // 0.37.
                for (int i = 0; i < 5; i++)
                {
                    GameObject obj = Instantiate(main.atari_obj[i]) as GameObject;
                    obj.layer = LayerMask.NameToLayer("UI");
                    obj.gameObject.SetActive(false);
                    obj.transform.parent = transform;
                    obj.transform.position = new Vector3(-0.35f + 0.18f * i, 0.45f, 0);
                    obj.transform.localScale = new Vector3(0.2f, 0.2f, 1.0f);
                    obj.transform.rotation = Quaternion.identity;
                    result_obj.Add(obj);
                }
            }
            ChangeLanguageWithImage();
        }
        else if (!is_lock)
        {
            anime_timer += Time.deltaTime;

            GameObject effect_obj;
            // Index 0 is unused; steps 1–4 spawn at effect_pos[anime_flg - 1], which covers
            // positions 0–3.
            Vector3[] effect_pos = { Vector3.zero, new Vector3(-0.25f, 0.45f, 0), new Vector3(-0.12f, -0.54f, 0), new Vector3(0.15f, 0.31f, 0) };
            switch (anime_flg)//演出
            {
                case 0:
                    if (anime_timer > 1.0f)
                    {
                        anime_flg++;
                        anime_timer = 0;
                        camera.orthographicSize = 4;
                    }
                    else
                    {
                        // Lerping with the growing anime_timer as t makes the zoom converge faster
                        // over time. After 1 s the size snaps to exactly 4.
                        camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, 4, anime_timer);
                    }
                    break;
                case 1: case 2: case 3: case 4:
                    // One effect every 0.5 s for steps 1 to 4, then step 5.
                    if (anime_timer > 0.5f)
                    {
                        effect_obj = Resources.Load("UIs/Effect/HappyNewYear") as GameObject;
                        Instantiate(effect_obj, effect_pos[anime_flg - 1], Quaternion.identity);
                        anime_flg++;
                        anime_timer = 0;
                    }
                    break;
                case 5:
                    if (anime_timer > 2.0f)
                    {
                        // rank is below MAX_RANKING only after a ranking insertion in game(), so
                        // only a new ranking entry opens the name input.
                        if (rank < SaveData.MAX_RANKING)//ランキングに登録
                        {
                            ui_center.transform.FindChild("RankingHisorePanel").gameObject.SetActive(true);
                            int time = (int)play_time;
                            GameObject.Find("Ranking").GetComponent<UILabel>().text = delegateString((rank + 1).ToString(), 1);
                            GameObject.Find("ClearTime").GetComponent<UILabel>().text = delegateString((time / 60).ToString("00") + ":" + (time % 60).ToString("00"), 5);
                            anime_flg = 10;
                        }
                        else
                        {
                            anime_flg = 99;
                        }
                    }
                    break;
                case 10:
                    if (is_click && click_name == "Sprite - btn_Ok")
                    {
                        // Replaces the name stored at insertion time with the input field's value
                        // and saves it.
                        data.ranking_name[rank] = GameObject.Find("Input").GetComponent<UIInput>().value;
                        data.Save();
                        ui_center.transform.FindChild("RankingHisorePanel").gameObject.SetActive(false);
                        anime_flg = 99;
                    }
                    break;
                case 99:
                    is_init = true;
                    is_lock = true;
                    // The Result scene is loaded with RESULT_0 for every mode; result() branches
                    // on game_type.
                    game_flg = GAME_FLG.RESULT_0;
                    setFade(0, 255, 0.3f, Color.black);
                    load_level_name = "Result";
                    break;
            }
            //タップで演出をスキップ
            if (anime_flg > 2 && anime_flg < 10 && Input.GetButtonUp("Fire1"))
            {
                anime_flg = 5;
                anime_timer = 2.0f;
            }
        }
    }


    /// <summary>
    /// Set when OK is pressed. It keeps the init branch from running again (is_init is also true
    /// then) while the handler waits for the interstitial before going to Select.
    /// </summary>
    bool isOkFlag;
    [HideInInspector]
    public bool isWaitedFlag;

    /// <summary>
    /// Result scene. Init shows the interstitial hook and top banner and fills stars, names and
    /// time for the mode. Clicks offer share, review and other apps. OK starts a wait that loads
    /// Select once the interstitial is loaded or 5 s after the ad spot callback.
    /// </summary>
    void result()
    {
        if (!isOkFlag && is_init)//超初期化
        {
            // インタースティシャル広告呼び出し
            MyInterstitial.GetInstance().OnResultInit();
            ShowTopBanner();
            is_init = false;
            is_lock = false;
            anime_flg = 0;
            isOkFlag = false;
            isWaitedFlag = false;
            adPopUpOverTime = 5.0f;
            // Called both here and in Start.
            data.saveBackground();

            ui_center = GameObject.Find("UI Root (2D)/Camera/Center");

            setFade(255, 0, 0.3f, Color.black);
            playBGM("select");

            GameObject star_obj = GameObject.Find("Star");
            ui_center.transform.Find("ButtonAndroidPanel").gameObject.SetActive(true);
            if (game_type == 0)
            {
                ui_center.transform.FindChild("NyankoPanel").gameObject.SetActive(true);
                // A value of 1 means only the first cat was found this play; otherwise both were,
                // and the second star and cat are shown too.
                if ((int)clear_flg % 100 == 1)
                {
                    star_obj.transform.FindChild("Sprite - Star_enable_01").gameObject.SetActive(true);
                    StartCoroutine("WaitStarSE", 0.7f);
                    star_obj.transform.FindChild("Sprite - Star_disable_01").gameObject.SetActive(true);
                    result_obj[0].SetActive(true);
                    if (data.system_language == SaveData.LANGUAGE.JAPANESE)
                    {
                        GameObject.Find("nekomata_name").GetComponent<UILabel>().text = "ねこまた";
                    }
                    else
                    {
                        GameObject.Find("nekomata_name").GetComponent<UILabel>().text = "ＮＥＫＯ\nＭＡＴＡ";
                    }
                }
                else
                {
                    star_obj.transform.FindChild("Sprite - Star_enable_02").gameObject.SetActive(true);
                    star_obj.transform.FindChild("Sprite - Star_disable_02").gameObject.SetActive(true);
                    result_obj[0].SetActive(true);
                    StartCoroutine("WaitStarSE", 0.7f);
                    result_obj[1].SetActive(true);
                    StartCoroutine("WaitStarSE", 1.1f);
                    // Destroys the first child of the second target's copy. In ranking mode every
                    // copy loses its first child; these are the targets that had a seikai effect
                    // parented to them when hit.
                    Destroy(result_obj[1].transform.GetChild(0).gameObject);
                    // Indexed by stage_no - 1, so it needs one name per stage, ten in all. The
                    // English array follows the same order.
                    string[] name_strs = { "ねこまっする", "ねこりっち", "ねこそふと", "ねここ", "ねこじょおう", "ねこさむらい", "ねこせいじん", "ねこかいぞく", "ねこゆうしゃ", "ねこみみみ" };
                    string[] name_strs_english = { "ＭＵＳＣＬＥ", "ＲＩＣＨ", "ＩＣＥＣＡＴ", "ＣＡＴＹ", "ＱＵＥＥＮ", "ＳＡＭＵ\nＲＡＩ", "ＡＬＩＥＮ", "ＰＩＲＡＴＥ", "ＨＥＲＯ", "ＴＲＩＣＡＴ" };
                    if (data.system_language == SaveData.LANGUAGE.JAPANESE)
                    {
                        GameObject.Find("nekomata_name").GetComponent<UILabel>().text = "ねこまた";
                        GameObject.Find("henneko_name").GetComponent<UILabel>().text = name_strs[stage_no - 1];
                    }
                    else
                    {
                        GameObject.Find("nekomata_name").GetComponent<UILabel>().text = "ＮＥＫＯ\nＭＡＴＡ";
                        GameObject.Find("henneko_name").GetComponent<UILabel>().text = name_strs_english[stage_no - 1];
                    }
                }
            }
            else if (game_type == 1)
            {
                ui_center.transform.FindChild("FishPanel").gameObject.SetActive(true);
                // find_fish_cnt is the number of fish found this play, shown in two-digit
                // full-width form.
                GameObject.Find("Sprite - count_osakana").GetComponent<UILabel>().text = "Ｘ" + delegateString(find_fish_cnt.ToString(), 2);
                star_obj.transform.FindChild("Sprite - Star_enable_01").gameObject.SetActive(true);
                StartCoroutine("WaitStarSE", 0.7f);
                star_obj.transform.FindChild("Sprite - Star_disable_01").gameObject.SetActive(true);
            }
            else if (game_type == 2)
            {
                ui_center.transform.FindChild("RankingPanel").gameObject.SetActive(true);
                foreach (GameObject obj in result_obj)
                {
                    obj.SetActive(true);
                    Destroy(obj.transform.GetChild(0).gameObject);
                }
            }

            if (is_newrecord)//新記録フラグ
            {
                GameObject.Find("Sprite - NEW RECORD").SetActive(true);
                if (game_type == 2)
                {
                    Transform ranking = GameObject.Find("Time").transform.FindChild("Sprite - Rank_in_fukidashi");
                    ranking.gameObject.SetActive(true);
                    ranking.FindChild("text").GetComponent<UILabel>().text = delegateString((rank + 1).ToString(), 1);
                }
            }
            else
            {
                GameObject.Find("Sprite - NEW RECORD").SetActive(false);
            }
            int time = (int)play_time;
            // 6000 s is 100 minutes, which no longer fits in mm:ss, so the time is capped at
            // "99:59".
            if (time >= 6000)
            {
                GameObject.Find("ClearTime").GetComponent<UILabel>().text = delegateString("99:59", 5);
            }
            else
            {
                GameObject.Find("ClearTime").GetComponent<UILabel>().text = delegateString((time / 60).ToString("00") + ":" + (time % 60).ToString("00"), 5);
            }
            ChangeLanguageWithImage();
        }
        else if (!is_lock)
        {
            string uraText;
            string thetext;
            if (data.system_language == SaveData.LANGUAGE.JAPANESE)
            {
                uraText = string.Empty;
                thetext = "大量のねこの中から尻尾が二本の「ねこまた」を探す「ねこ、探してます」っていうゲームが超ムズい！\nでも謎の中毒性があってクセになる…。\n無料で遊べて暇つぶしにもピッタリだから、やってみてね！\n";
            }
            else
            {
                uraText = string.Empty;
                thetext = "Game u find ODD CATS in da mess of cats's SUPER HARD bt ADDICTIVE! Tis FREE, just PLAY it!\n";
            }
            string appliAd = "jp.co.sanshostudios.seekthecat";
            string storeUrl = "https://goo.gl/ehoQTc";
            if (is_click)//ボタン
            {
                switch (click_name)
                {
                    case "Sprite - btn_OtherApp":   //他のおすすめを見ます
                        showOtherApp();
                        break;
                    case "Sprite - btn_pubReview":
                        Application.OpenURL("https://play.google.com/store/apps/details?id=" + appliAd + "&hl=ja");
                        break;
                    case "Sprite - btn_pubShare":
                        SocialConnector.Share(uraText + thetext, storeUrl);
                        break;
                    case "Sprite - btn_Ok":   //決定ボタン：ステージへ戻る
                        is_init = true;
                        is_lock = true;
                        // The target copies are destroyed here because they are parented to the
                        // persistent Controller and would otherwise outlive the result screen.
                        foreach (GameObject obj in result_obj)
                        {
                            Destroy(obj);
                        }
                        result_obj.Clear();
                        isOkFlag = true;
                        playSE("SE_select");
                        setFade(0, 255, 0.3f, Color.black);
                        // The stage-select interstitial hook runs 0.5 s after OK, while the screen
                        // fades out.
                        StartCoroutine("WaitStageSelectInit");
                        HideTopBanner();
                        break;
                }
            }
        }
        // Both flags are needed: OK pressed and an ad spot callback received. The 5-second
        // fallback then sends the player to Select even if the interstitial never loads.
        if (isWaitedFlag && isOkFlag)
        {
            adPopUpOverTime -= Time.deltaTime;
            if (adPopUpOverTime <= 0.0f)
            {
                isOkFlag = false;
                isWaitedFlag = false;
                game_flg = GAME_FLG.SELECT;
                load_level_name = "Select";
            }
        }
        // If the interstitial reports loaded, the move to Select happens at once without waiting
        // for the fallback.
        if (isWaitedFlag && isOkFlag && MyInterstitial.GetInstance().IsLoaded())
        {
            isOkFlag = false;
            isWaitedFlag = false;
            game_flg = GAME_FLG.SELECT;
            load_level_name = "Select";
        }
    }

    IEnumerator WaitStageSelectInit()
    {
        yield return new WaitForSeconds(0.5F);
        MyInterstitial.GetInstance().OnStageSelectInit();
    }


    // 広告再生結果のコールバック関数
    public void imobileSdkAdsSpotDidClose(string value)
    {
        getInstance().isWaitedFlag = true;
    }

    public void imobileSdkAdsSpotDidFail(string spotIdAndFailReason)
    {
        getInstance().isWaitedFlag = true;
    }






    /// <summary>
    /// Plays the star sound after a delay, so several stars started in the same frame sound one
    /// after another.
    /// </summary>
    IEnumerator WaitStarSE(float wait)
    {
        yield return new WaitForSeconds(wait);
        playSE("SE_star");
    }

    /// <summary>
    /// The first call creates the banner; later calls show the existing one. Because HideTopBanner
    /// nulls the field, every show after a hide creates a new banner.
    /// </summary>
    void ShowTopBanner()
    {
        if (mTopBanner == null)
        {
            mTopBanner = new MyAdMob("ca-app-pub-XXXXXXXXXXXXXXXX/TOP_BANNER_UNIT_ID", scBannerSize, AdPosition.Top);
        }
        else
        {
            mTopBanner.Show();
        }
    }

    /// <summary>
    /// The banner is destroyed rather than hidden, and the field is cleared so the next show builds
    /// a new one.
    /// </summary>
    void HideTopBanner()
    {
        if (mTopBanner != null)
        {
            mTopBanner.Destroy();
            mTopBanner = null;
        }
    }

    /// <summary>
    /// "stop" halts playback and clears the clip. Any other name is loaded from
    /// Resources/Sounds/BGM. A track that is already the current clip is not restarted, and the
    /// volume is reset only when the clip changes.
    /// </summary>
    public void playBGM(string name)
    {
        //止める
        if (name == "stop")
        {
            audio.Stop();
            audio.clip = null;
            return;
        }

        AudioClip audioClip = Resources.Load("Sounds/BGM/" + name) as AudioClip;
        if (audio.clip != audioClip)
        {
            audio.clip = audioClip;
            audio.Play();
            audio.volume = data.volume_bgm;
        }
    }

    /// <summary>
    /// Each call instantiates a fresh copy of the sound prefab from Prefabs/SoundPlays, so sounds
    /// can overlap.
    /// </summary>
    public void playSE(string name)
    {
        GameObject se_obj = Resources.Load("Prefabs/SoundPlays/" + name) as GameObject;
        Instantiate(se_obj);
    }

    /// <summary>
    /// Tweens the fade texture's alpha from start to end on a 0–255 scale. iTween calls fadeHandler
    /// on each step and fadeFinished at the end, and is_fade pauses Update's state logic in
    /// between. The tween time is shortened by 0.1 s, so a 0.3 s fade runs 0.2 s.
    /// </summary>
    public void setFade(int start, int end, float time, Color col)
    {
        if (obj_fade == null)
        {
            obj_fade = GameObject.Find("UI Root (2D)/Camera/Center/FadePanel/Texture");
            // Without a fade panel in the scene, it returns before setting is_fade, so the state
            // machine is never left waiting.
            if (obj_fade == null) return;
        }

        obj_fade.GetComponent<UIWidget>().color = new Color(col.r, col.g, col.b, start / 255);
        iTween.ValueTo(gameObject, iTween.Hash("from", start, "to", end, "time", time - 0.1f, "onupdate", "fadeHandler", "oncomplete", "fadeFinished"));
        is_fade = true;
    }

    /// <summary>
    /// Converts the tween value to alpha. For example, 127.5 gives 0.5, and the colour channels are
    /// kept.
    /// </summary>
    void fadeHandler(float value)
    {
        if (obj_fade == null)
        {
            obj_fade = GameObject.Find("UI Root (2D)/Camera/Center/FadePanel/Texture");
            if (obj_fade == null) return;
        }

        UIWidget fadeImage = obj_fade.GetComponent<UIWidget>();
        fadeImage.color = new Color(fadeImage.color.r, fadeImage.color.g, fadeImage.color.b, value / 255);
    }

    /// <summary>
    /// Clearing is_fade lets Update resume state handling and any pending scene load on the next
    /// frame.
    /// </summary>
    void fadeFinished()
    {
        is_fade = false;
    }

    /// <summary>
    /// Receives the intro zoom values from the iTween started in game().
    /// </summary>
    void cameraHandler(float value)
    {
        main.camera.orthographicSize = value;
    }

    /// <summary>
    /// Normalizes display text. '-' becomes 'ー'. Characters outside an allowed set (letters,
    /// digits, kana and a few punctuation marks, half- or full-width) are removed. The result is
    /// cut to at most length characters, and ASCII digits, letters and punctuation are mapped to
    /// full-width. For example, ("12:05", 5) returns "１２：０５".
    /// </summary>
    public string delegateString(string str, int length)
    {
        string strupper = "ＡＢＣＤＥＦＧＨＩＪＫＬＭＮＯＰＱＲＳＴＵＶＷＸＹＺ";
        string strlower = "ａｂｃｄｅｆｇｈｉｊｋｌｍｎｏｐｑｒｓｔｕｖｗｘｙｚ";
        string strnum = "０１２３４５６７８９";
        System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex("[^a-zA-Zａ-ｚＡ-Ｚ0-9０-９ぁ-んァ-ヴ！¥!？¥?¥(¥)（）¥@＠＋¥+ーー＝¥=：¥:．¥.]");
        str = str.Replace('-', 'ー');
        // Filtering happens before truncation, so removed characters do not count toward length.
        str = re.Replace(str, string.Empty);
        if (str.Length < length) length = str.Length;
        str = str.Substring(0, length);
        string ret = string.Empty;
        for (int i = 0; i < str.ToCharArray().Length; i++)
        {
            int chartonum = str.ToCharArray()[i];
            // Digits, upper-case and lower-case letters are mapped through the tables by offset
            // from '0', 'A' and 'a'. Characters that are already full-width or kana pass through
            // unchanged.
            if (chartonum >= 48 && chartonum <= 57) ret += strnum.Substring(chartonum - 48, 1);
            else if (chartonum >= 65 && chartonum <= 90) ret += strupper.Substring(chartonum - 65, 1);
            else if (chartonum >= 97 && chartonum <= 122) ret += strlower.Substring(chartonum - 97, 1);
            else
            {
                switch (chartonum)
                {
                    case 33: ret += "！"; break;
                    case 63: ret += "？"; break;
                    case 40: ret += "（"; break;
                    case 41: ret += "）"; break;
                    case 64: ret += "＠"; break;
                    case 43: ret += "＋"; break;
                    case 45: ret += "ー"; break;
                    case 61: ret += "＝"; break;
                    case 58: ret += "："; break;
                    // '.' is mapped to the middle dot, not to a full-width period.
                    case 46: ret += "・"; break;
                    default: ret += str.ToCharArray()[i]; break;
                }
            }
        }
        return ret;
    }

    /// <summary>
    /// Opens the mIMobileOffer fullscreen ad, used by the "other apps" buttons.
    /// </summary>
    void showOtherApp()
    {
        mIMobileOffer.Show();
    }

    //広告用スクリプト開始

    int unlockStageNo;

    //動画再生
    void playAppMovie()
    {
        audio.volume = 0;
        GameObject.Find("GameMain").GetComponent<AudioSource>().volume = 0.0f;
        StartCoroutine(mUnityAds.ShowAd(successedAppMovieFromGameMain));
    }

    /// <summary>
    /// Unlock video from stage select. It plays only if the stage is still locked, and the index is
    /// kept for the callback.
    /// </summary>
    void playAppMovie(int _unlockStageNo)
    {
        unlockStageNo = _unlockStageNo;
        if (data.stage_lock_flg[unlockStageNo] != 0)
        {
            audio.volume = 0;
            GetComponent<AudioSource>().volume = 0;
            StartCoroutine(mUnityAds.ShowAd(successedAppMovieFromStageSelect));
        }
    }

    /// <summary>
    /// On Finished, it counts the view, restores the resolution and audio, adds two hints and
    /// reopens the hint panel to refresh it. Failed or Skipped restore the resolution and audio
    /// only.
    /// </summary>
    void successedAppMovieFromGameMain(ShowResult res)
    {
        switch (res)
        {
            case ShowResult.Finished:
                data.koukoku_cnt++;
                setScreen();
                audio.volume = data.volume_bgm;
                GameObject.Find("GameMain").GetComponent<AudioSource>().volume = 1.0f;
                main.addHint(2);
                main.hintClose();
                main.hintOpen();
                break;
            case ShowResult.Failed:
            case ShowResult.Skipped:
                setScreen();
                audio.volume = data.volume_bgm;
                GameObject.Find("GameMain").GetComponent<AudioSource>().volume = 1.0f;
                break;
        }
    }

    /// <summary>
    /// On Finished, it unlocks the stage, ticks its checkmark and shows its button. new_stage makes
    /// select() play the unlock animation on its next frame.
    /// </summary>
    void successedAppMovieFromStageSelect(ShowResult res)
    {
        switch (res)
        {
            case ShowResult.Finished:
                data.koukoku_cnt++;
                setScreen();
                audio.volume = data.volume_bgm;
                GetComponent<AudioSource>().volume = 1;
                data.stage_lock_flg[unlockStageNo] = 0;
                new_stage = unlockStageNo;
                GameObject add_panel = GameObject.Find("UI Root (2D)/Camera/Center/AddStagePanel");
                // The checkmarks are numbered 1–3 for indices 6–8, so unlockStageNo - 5 maps 6 to
                // checkmark_1.
                add_panel.transform.Find("Sprite - checkmark_" + (unlockStageNo - 5).ToString()).gameObject.GetComponent<UISprite>().enabled = true;
                // "Stage0" + (index + 1) gives Stage07–Stage09 and "ibtn_StageButton_0701"–"0901"
                // for indices 6–8.
                GameObject stage = GameObject.Find("UI Root (2D)/Camera/Center/stagePanel/Stage0" + (unlockStageNo + 1).ToString());
                stage.transform.FindChild("ibtn_StageButton_0" + (unlockStageNo + 1).ToString() + "01").gameObject.SetActive(true);
                stage.transform.FindChild("FBLock").gameObject.SetActive(false);
                data.Save();
                break;
            case ShowResult.Failed:
            case ShowResult.Skipped:
                setScreen();
                audio.volume = data.volume_bgm;
                GetComponent<AudioSource>().volume = 1;
                break;
        }
    }

    /// <summary>
    /// The AdColony completion callback set in Start. When a video was shown, it grants the same
    /// two hints as the Unity Ads path; otherwise it does nothing.
    /// </summary>
    void successedAppMovie(bool ad_was_shown)
    {
        if (ad_was_shown)
        {
            data.koukoku_cnt++;
            setScreen();
            audio.volume = data.volume_bgm;
            GameObject.Find("GameMain").GetComponent<AudioSource>().volume = 1.0f;

            main.addHint(2);
            main.hintClose();
            main.hintOpen();
        }
    }
}
