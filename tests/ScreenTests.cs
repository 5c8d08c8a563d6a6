/*
 * Walks the menu screens through the shared host: boot, language, credits, stage select with its
 * locks and stars, the stage popups, and the ranking screen. Several tests set save data between
 * ToTitle and ToSelect, so the select screen is built from those values. Checks read visibility,
 * sprite names and label text under the UI camera's centre.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
	[Fact]
	public void J01_boot_loads_the_save_data_sets_up_the_ads_and_the_title()
	{
		// Boot ends on TITLE with the language panel up. Unity Ads logs that it is initialising,
		// and an AdColony video reports as available.
		ToTitle();

		Assert.Equal(Controller.GAME_FLG.TITLE, game.game_flg);
		Assert.True(Shown("ImagePanel/img_title"));
		Assert.True(Shown("SelectLanguagePanel"));
		Assert.Contains("UnityAds: initializing", output.ToString());
		Assert.True(AdColony.IsVideoAvailable("YOUR_ADCOLONY_ZONE_ID"));
	}

	[Fact]
	public void J02_language_choice_swaps_images_and_is_saved()
	{
		ToTitle();
		// English swaps the title texture and the atlas texture to their English names. A new
		// start reads English back from the save.
		Run("click ibtn_SelectEnglishButton", "wait 1");

		Assert.Equal(SaveData.LANGUAGE.ENGLISH, data.system_language);
		Assert.False(Shown("SelectLanguagePanel"));
		Assert.Equal("img_title_English", Ui("ImagePanel/img_title").GetComponent<UITexture>().mainTexture.name);
		Assert.Equal("Game_English", Ui("ImagePanel/img_title").GetComponent<UISprite>().atlas.spriteMaterial.mainTexture.name);
		ToTitle();
		Assert.Equal(SaveData.LANGUAGE.ENGLISH, data.system_language);
	}

	[Fact]
	public void J03_title_logo_frames_alternate_and_the_title_leads_to_select()
	{
		ToTitle();
		// Each 0.034 s wait is just over one 1/30 s frame. Six of them see both logo frames, with
		// exactly one of the two shown each time.
		var frames = new HashSet<bool>();
		for (int i = 0; i < 6; i++)
		{
			Run("wait 0.034");
			frames.Add(Shown("ImagePanel/img_rogo_1"));
			Assert.NotEqual(Shown("ImagePanel/img_rogo_0"), Shown("ImagePanel/img_rogo_1"));
		}
		Assert.Equal(2, frames.Count);

		// A click on a new object that is only named img_title changes nothing. The title image
		// under the UI root moves the game to SELECT after one engine step.
		new GameObject("img_title").SendMessage("OnClick");
		Engine.Step();
		Assert.Equal(Controller.GAME_FLG.TITLE, game.game_flg);
		Ui("ImagePanel/img_title").SendMessage("OnClick");
		Engine.Step();
		Assert.Equal(Controller.GAME_FLG.SELECT, game.game_flg);
		Run("wait 1");
		Assert.True(Shown("stagePanel"));
	}

	[Fact]
	public void J04_credits_show_in_the_language_and_go_back_to_the_title()
	{
		ToTitle();
		// The credits use the Japanese default, and ButtonSprite returns to the title with its
		// image panel.
		Run("click Credit", "wait 1");
		Assert.Equal("ねこさがし", Text("CreditPanel/TopLabel1"));
		Assert.True(Shown("CreditPanel/UraLabel"));

		Run("click ButtonSprite", "wait 1");
		Assert.Equal(Controller.GAME_FLG.TITLE, game.game_flg);
		Assert.True(Shown("ImagePanel"));
	}

	[Fact]
	public void J05_stage_select_shows_open_stages_their_stars_and_the_menu()
	{
		ToTitle();
		// Flag 11 lights stage 1's second star but not its third, and unlocking stage 2 shows its
		// number without a lock. Stage 3's button stays hidden, and the how-to is not shown.
		data.stage_clear_flg[0] = 11;
		data.stage_lock_flg[1] = 0;
		ToSelect();
		Run("wait 0.1");

		Assert.False(Shown("HowtoPanel"));
		Assert.False(Shown("stagePanel/Stage02/lock"));
		Assert.True(Ui("stagePanel/Stage02/ibtn_StageButton_0201/Sprite - StageNo_02").GetComponent<UISprite>().enabled);
		Assert.False(Shown("stagePanel/Stage03/ibtn_StageButton_0301"));
		Assert.Equal("star_able", SpriteName("stagePanel/Stage01/Sprite - Star_0_2"));
		Assert.Equal("star_disable", SpriteName("stagePanel/Stage01/Sprite - Star_0_3"));

		Run("click ibtn_MenuButton01");
		Assert.True(Shown("menuPanel"));
		Run("click ibtn_StageSelectButton");
		Assert.False(Shown("menuPanel"));
	}

	[Fact]
	public void First_run_shows_the_how_to_then_the_stage_1_guide_for_three_seconds()
	{
		ToTitle();
		// A first select shows the how-to. After OK the stage 1 guide appears and the stage 1
		// button's collider stays off until the guide leaves after three seconds.
		ToSelect();
		Assert.True(Shown("HowtoPanel"));

		Run("click Sprite - btn_howtoOK");
		Assert.True(Shown("stagePanel/Stage01/Sprite - StageGuid"));
		Assert.False(Ui("stagePanel/Stage01/ibtn_StageButton_0101").GetComponent<BoxCollider>().enabled);
		Run("wait 3.1");
		Assert.False(Shown("stagePanel/Stage01/Sprite - StageGuid"));
		Assert.True(Ui("stagePanel/Stage01/ibtn_StageButton_0101").GetComponent<BoxCollider>().enabled);
	}

	[Fact]
	public void Star_lights_one_two_or_three_stars_by_the_clear_flags()
	{
		ToTitle();
		// Each nonzero digit of the flag lights one star: 10 gives one, 110 gives two, 111 gives
		// three and 0 gives none.
		int[] flags = { 10, 110, 111, 0 };
		for (int i = 0; i < flags.Length; i++)
		{
			data.stage_clear_flg[i] = flags[i];
			data.stage_lock_flg[i] = 0;
		}
		ToSelect();
		Run("wait 0.1");

		var lit = Enumerable.Range(1, 4).Select(stage => Enumerable.Range(1, 3)
			.Count(star => SpriteName("stagePanel/Stage0" + stage + "/Sprite - Star_0_" + star) == "star_able")).ToArray();
		Assert.Equal(new[] { 1, 2, 3, 0 }, lit);
	}

	[Fact]
	public void J06_a_finished_video_opens_stage_7_with_its_lock_fading()
	{
		FirstSelect();
		// The Facebook button in the menu opens the add-stage panel. Its review button plays a
		// video whose finish unlocks stage 7 (index 6) at once and in the save, and ticks the
		// checkmark. The FBLock sprite is then visible at 0.1 s and gone by 1.6 s, and the
		// number's child sprite stays off.
		Run("click ibtn_MenuButton01", "click ibtn_FacebookButton");
		Assert.True(Shown("AddStagePanel"));

		Run("click Sprite - btn_review");
		Assert.Contains("UnityAds: video shown", output.ToString());
		Assert.Equal(0, data.stage_lock_flg[6]);
		Assert.Equal(0, PlayerPrefs.GetInt("stage_lock_flg6", 1));
		Assert.True(Ui("AddStagePanel/Sprite - checkmark_1").GetComponent<UISprite>().enabled);
		Assert.True(Shown("stagePanel/Stage07/ibtn_StageButton_0701"));

		Run("wait 0.1");
		Assert.True(Shown("stagePanel/Stage07/FBLock"));
		Run("wait 1.5");
		Assert.False(Shown("stagePanel/Stage07/FBLock"));
		var number = Ui("stagePanel/Stage07/ibtn_StageButton_0701/Sprite - StageNo_07");
		Assert.True(number.GetComponent<UISprite>().enabled);
		Assert.False(number.transform.GetChild(0).GetComponent<UISprite>().enabled);
	}

	[Fact]
	public void J07_stage_popup_shows_the_stage_and_closes()
	{
		FirstSelect();
		// The stage 1 popup shows the stage number and name in Japanese with its first star off.
		// Close returns to SELECT.
		Run("click ibtn_StageButton_0101", "wait 0.1");

		Assert.True(Shown("PopUp1Panel"));
		Assert.Equal("ステージ１", Text("PopUpPanel/Sprite - StageNo"));
		Assert.Equal("ねこのあし", Text("PopUpPanel/Sprite - StageName"));
		Assert.Equal("star_disable", SpriteName("PopUp1Panel/Star/Sprite - Star_0_1"));

		Run("click Sprite - btn_Close");
		Assert.Equal(Controller.GAME_FLG.SELECT, game.game_flg);
		Assert.False(Shown("PopUpPanel"));
	}

	[Fact]
	public void Popup_stars_follow_the_flags_and_stage_6_asks_for_15_stars()
	{
		ToTitle();
		// Flag 101 lights stars 1 and 3 in the popup, the ones and hundreds digits. Stages 1 to 5
		// give 4 × 3 + 2 = 14 stars, so stage 6 opens PopUp3Panel showing １４. Raising stage 5 to
		// 111 makes 15, and the normal popup opens.
		int[] flags = { 111, 111, 111, 111, 101 };
		for (int i = 0; i < flags.Length; i++) data.stage_clear_flg[i] = flags[i];
		for (int i = 0; i < 6; i++) data.stage_lock_flg[i] = 0;
		ToSelect();

		Run("click ibtn_StageButton_0501", "wait 0.1");
		Assert.Equal(new[] { "star_able", "star_disable", "star_able" },
			Enumerable.Range(1, 3).Select(i => SpriteName("PopUp2Panel/Star/Sprite - Star_0_" + i)));
		Run("click Sprite - btn_Close", "click ibtn_StageButton_0601", "wait 0.1");
		Assert.True(Shown("PopUp3Panel"));
		Assert.Equal("１４", Text("PopUp3Panel/StarValue"));

		Run("click Sprite - btn_OK");
		data.stage_clear_flg[4] = 111;
		Run("click ibtn_StageButton_0601", "wait 0.1");
		Assert.True(Shown("PopUp1Panel"));
	}

	[Fact]
	public void J08_ranking_screen_shows_how_to_first_then_the_list()
	{
		// The first visit shows the RankingBPanel how-to and sets ranking_first to 1; a later
		// visit goes straight to the list. In English the top name is in full-width capitals and
		// 60 s shows as ０１：００.
		ToTitle();
		Run("click ibtn_SelectEnglishButton", "wait 1");
		ToSelect();
		Run("click Sprite - btn_howtoOK", "click ibtn_RankingButton01", "wait 0.1");
		Assert.True(Shown("RankingBPanel"));
		Assert.Equal(1, data.ranking_first);

		Run("click Sprite - btn_ranking");
		Assert.True(Shown("RankingAPanel"));
		Assert.Equal("ＮＥＫＯＭＡ", Text("RankingAPanel/Ranking/Rank1_name"));
		Assert.Equal("０１：００", Text("RankingAPanel/Ranking/Rank1_time"));

		Run("click Sprite - btn_back");
		Assert.Equal(Controller.GAME_FLG.SELECT, game.game_flg);
		Assert.True(Shown("stagePanel"));
		Run("click ibtn_RankingButton01", "wait 0.1");
		Assert.True(Shown("RankingAPanel"));
	}
}
