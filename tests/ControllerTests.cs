/*
 * Tests the Controller parts that sit outside stage play: delegateString's full-width text, the
 * back key, and the ad wrappers that log to the console and call back into the game. Most tests
 * run the whole game through the shared host and read its UI and console output. BareController
 * builds a lone Controller instead, so text conversion is tested without booting the game.
 */
using Belvonix.Ad;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class ControllerTests : GameTest
{
	/// <summary>
	/// Engine.Reset clears what earlier tests built before the new Controller is made, with a
	/// SaveData and an AudioSource added to the same object first.
	/// </summary>
	static Controller BareController()
	{
		Engine.Reset();
		var go = new GameObject("Controller");
		go.AddComponent<SaveData>();
		go.AddComponent<AudioSource>();
		return go.AddComponent<Controller>();
	}

	[Fact]
	public void J17_delegateString_turns_letters_digits_and_signs_full_width()
	{
		// The space is dropped and the hyphen becomes the long-vowel mark, so the 14 input
		// characters give 13. The limit of 20 leaves all 13 whole.
		Assert.Equal("Ｓｔａｇｅ１ーａ！？（ｘ）", BareController().delegateString("Stage 1-a!?(x)", 20));
	}

	[Fact]
	public void delegateString_drops_other_signs_before_cutting_and_keeps_kana()
	{
		var controller = BareController();
		// Space and '#' are dropped and '.' becomes the middle dot before the cut to 4. In 'A$B%C'
		// the signs go first, leaving ABC, which the limit of 2 cuts to ＡＢ.
		Assert.Equal("ねこ・ａ", controller.delegateString("ね こ# .a", 4));
		Assert.Equal("ＡＢ", controller.delegateString("A$B%C", 2));
	}

	[Fact]
	public void J22_the_back_key_quits_on_android()
	{
		ToTitle();
		Run("back");
		Assert.True(Engine.QuitRequested);
		Assert.Contains("Application.Quit", output.ToString());
	}

	[Fact]
	public void J23_ads_reach_their_services_and_call_the_game_back()
	{
		// FirstSelect already shows a banner at the bottom on the stage select.
		FirstSelect();
		Assert.Contains("AdMob: banner shown at Bottom", output.ToString());
		Play(1, "nekomata");
		// A finished video from this wrapper adds two hints, so stage 1's starting two become ４.
		new MyAdColony().ShowVideo();
		Assert.Equal("４", Text("HintPanel/hint/Label"));

		// NO closes the hint offer. The cat is then found, and 8 seconds later the clear has moved
		// the banner to the top.
		Run("click Sprite - btn_NO");
		Find("Atari_0");
		Run("wait 8");
		Assert.Contains("AdMob: banner shown at Top", output.ToString());
		// The other-app button shows a fullscreen ad and raises isWaitedFlag; 5.5 s later the game
		// is on the first result screen.
		Run("click Sprite - btn_OtherApp");
		Assert.Contains("i-mobile: fullscreen ad shown (IMOBILE_OFFER_SPOT_ID)", output.ToString());
		Assert.True(game.isWaitedFlag);
		Run("wait 5.5");
		Assert.Equal(Controller.GAME_FLG.RESULT_0, game.game_flg);
		// OK removes the top banner, empties result_obj and returns to select, where stage 2's
		// button is now shown.
		Run("click Sprite - btn_Ok", "wait 5.5");
		Assert.Contains("AdMob: banner at Top removed", output.ToString());
		Assert.Empty(game.result_obj);
		Assert.Equal(Controller.GAME_FLG.SELECT, game.game_flg);
		Assert.True(Shown("stagePanel/Stage02/ibtn_StageButton_0201"));
	}

	[Fact]
	public void J23_unity_ads_initialise_and_wait_for_a_video_and_inline_ads_keep_one_view()
	{
		Engine.Reset();
		var ads = new GameObject("ads").AddComponent<MyUnityAds>();
		ShowResult? result = null;
		ads.StartCoroutine(ads.ShowAd(r => result = r));
		Assert.Null(result);
		// ShowAd reports nothing at first. The result, Finished, arrives only after the engine has
		// been stepped for a while.
		for (int frame = 0; frame < 90; frame++) Engine.Step();
		Assert.Equal(ShowResult.Finished, result);

		// Views are numbered in order of first show across all these objects: inline 1, icons 2,
		// rectangle 3. Hiding and showing inline again reuses view 1.
		var inline = new IMobileInline("pid", "mid", "inline");
		inline.showTop();
		inline.Hide();
		inline.showTop();
		new IMobileIconTop("pid", "mid", "icons").Show(0, 0);
		var rectangle = new IMobileInline("pid", "mid", "rectangle") { adType = IMobile.AdType.RECTANGLE };
		rectangle.Show();
		rectangle.Hide();
		Assert.Contains("BANNER view 1 shown at CENTER TOP (inline)\ni-mobile: view 1 hidden\ni-mobile: view 1 shown", output.ToString().Replace("\r", ""));
		Assert.Contains("ICON view 2 shown at 0,0 (icons)", output.ToString());
		Assert.Contains("RECTANGLE view 3 shown at CENTER TOP (rectangle)\ni-mobile: view 3 hidden", output.ToString().Replace("\r", ""));
	}
}
