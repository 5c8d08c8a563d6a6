/*
 * Plays stages through the shared host as a player would: the view is panned to a cat and then
 * tapped, and waits run in game seconds. Save data and UI are checked afterwards. stage_clear_flg
 * reads as decimal digits: the ones digit is set by Atari_0, the tens by Atari_1 and the hundreds
 * by the fish mode. So 10 means one cat, 11 means both and 111 means all three goals. Clear times
 * are kept in seconds in stage_score, fish_score and ranking_score.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	[Fact]
	public void J09_nekomata_mode_pans_with_the_finger_counts_both_cats_and_opens_the_next_stage()
	{
		FirstSelect();
		// Play is spelled out here so the start panel can be checked before the touch that starts
		// the stage.
		Run("click ibtn_StageButton_0101", "click Sprite - btn_nekomata", "wait 8");
		Assert.NotNull(GameObject.Find("Atari_0"));
		Assert.True(Ui("StartPanel/nekomata_name").GetComponent<UILabel>().enabled);
		Assert.Equal(Vector3.one, Ui("StartPanel/nekomata_name").transform.localScale);

		// After the touch and two seconds, is_lock is off. The camera starts off the centre row,
		// inside the field's x range of ±27.5, at z = -10.
		Run("touch", "wait 2");
		Assert.False(game.is_lock);
		var camera = GameObject.Find("Main Camera").transform;
		Assert.True(camera.position.y != 0 && Mathf.Clamp(camera.position.x, -27.5f, 27.5f) == camera.position.x && camera.position.z == -10);
		// The long drag takes the view far from Atari_1, so the tap on it is refused as off
		// screen.
		Run("drag -4000 0", "tap Atari_1");
		Assert.Contains("Atari_1 is not on the screen", output.ToString());
		// Seek centres Atari_1. The drag of -100 pixels then moves the camera by 100 × 14 / 854 ≈
		// 1.64 units on +x, against the finger.
		Seek("Atari_1");
		var centred = camera.position;
		Run("drag -100 0");
		// the ground follows the finger, which is lifted over the cat, but a finger that moved is no tap
		Assert.True(Vector3.Distance(centred + new Vector3(100 * 14f / 854, 0, 0), camera.position) < 1e-3f);
		Assert.Equal(0, data.stage_clear_flg[0]);
		// A real tap on Atari_1 sets the tens digit (0 to 10). Atari_0 then adds the ones digit
		// (11), which unlocks stage 2 and ends the stage with a time under a minute.
		Run("tap Atari_1");
		Assert.Equal(10, data.stage_clear_flg[0]);
		Find("Atari_0");
		Assert.Equal(11, data.stage_clear_flg[0]);
		Assert.Equal(0, data.stage_lock_flg[1]);
		Assert.True(data.stage_score[0] < 60);
		Assert.Equal(Controller.GAME_FLG.CLEAR, game.game_flg);
	}

	[Fact]
	public void J10_fish_mode_counts_the_fish_down_to_a_clear()
	{
		ToTitle();
		// The flag is set before ToSelect so the select screen is built with it. The third fish
		// adds the hundreds digit, turning 1 into 101.
		data.stage_clear_flg[0] = 1;
		ToSelect();
		Play(1, "osakana");
		Assert.Equal("Ｘ３", Text("MenuList/Fish/Sprite - osakana_count"));

		Find("Fish");
		// The count label is read after a short wait, and it drops from ３ to ２ for one fish.
		Run("wait 0.1");
		Assert.Equal("Ｘ２", Text("MenuList/Fish/Sprite - osakana_count"));
		Find("Fish", "Fish");
		Assert.Equal(101, data.stage_clear_flg[0]);
		Assert.True(data.fish_score[0] < 60);
		Assert.Equal(Controller.GAME_FLG.CLEAR, game.game_flg);
	}

	[Fact]
	public void J11_ranking_mode_times_five_nekomata_into_the_ranking()
	{
		FirstSelect();
		// Ranking mode is given 9 s to start instead of 8. One more second puts ００：０１ on the
		// timer.
		Run("click ibtn_RankingButton01", "wait 0.1", "click Sprite - btn_nekomata", "wait 9", "touch", "wait 2", "wait 1");
		Assert.Equal("００：０１", Text("MenuList/ranking_timer"));
		// Four of the five cats leave one, shown as Ｘ１. The fifth clears with a time under a
		// minute. That time takes first place and pushes the default first name down to index 1.
		Find("Atari_0", "Atari_1", "Atari_2", "Atari_3");
		Run("wait 0.1");
		Assert.Equal("Ｘ１", Text("MenuList/Fish/Sprite - osakana_count"));

		Find("Atari_4");
		Assert.Equal(Controller.GAME_FLG.CLEAR, game.game_flg);
		Assert.True(data.ranking_score[0] < 60);
		Assert.Equal("ねこまた@", data.ranking_name[1]);
	}

	[Fact]
	public void Ranking_takes_the_time_at_its_place_and_the_typed_name_there_after_a_skipped_clear()
	{
		ToTitle();
		// With the first two places at 0 s, a time under 500 s can only go in at index 2. The
		// later places shift down by one, so 900 drops off the end.
		data.ranking_score = new float[] { 0, 0, 500, 600, 700, 800, 900 };
		ToSelect();
		Run("click ibtn_RankingButton01", "wait 0.1", "click Sprite - btn_nekomata", "wait 9", "touch", "wait 2");
		Find("Atari_0", "Atari_1", "Atari_2", "Atari_3", "Atari_4");
		Assert.True(data.ranking_score[2] < 500);
		Assert.Equal(new float[] { 500, 600, 700, 800 }, data.ranking_score.Skip(3));
		Assert.Equal("にゃんこう@", data.ranking_name[3]);

		// After 2.6 s, a tap skips the clear. The ranking panel then shows place ３ and the time in
		// the full-width form that delegateString makes.
		Run("wait 2.6", "tap 0 0", "wait 0.1");
		Assert.Equal("３", Text("RankingHisorePanel/Ranking"));
		Assert.Equal(game.delegateString("00:" + data.ranking_score[2].ToString("00"), 5), Text("RankingHisorePanel/ClearTime"));
		// The typed name is saved under the key ranking_name2, for index 2. The result then shows
		// NEW RECORD and rank ３.
		Run("type MIKE", "click Sprite - btn_Ok", "wait 1");
		Assert.Equal("MIKE", PlayerPrefs.GetString("ranking_name2"));
		Run("wait 1");
		Assert.True(Shown("Sprite - NEW RECORD"));
		Assert.Equal("３", Text("Time/Sprite - Rank_in_fukidashi/text"));
	}

	[Fact]
	public void J12_hints_point_at_the_cat_run_out_and_a_video_adds_two()
	{
		FirstSelect();
		// Stage 1 starts with two hints. YES uses one and shows an arrow whose z rotation is 15
		// degrees off a multiple of 30.
		Play(1, "nekomata");
		Assert.True(GameObject.Find("Sprite - HINT_enable") != null);
		Run("click Sprite - btn_HINT");
		Assert.True(Shown("HintPanel/hint1"));
		Assert.Equal("２", Text("HintPanel/hint/Label"));

		Run("click Sprite - btn_YES");
		Assert.True(Shown("Hint3DetailPanel") && Shown("Arrow"));
		Assert.Equal(15, (int)System.Math.Round(Ui("Arrow").transform.localRotation.eulerAngles.z) % 30);

		// Right after a hint is used, the button opens hint3. After 31 s the offer is back with
		// one hint left, and once that is used hint4 replaces the count.
		Run("click Sprite - btn_CLOSE", "click Sprite - btn_HINT");
		Assert.True(Shown("HintPanel/hint3"));
		Run("click Sprite - btn_CLOSE", "wait 31", "click Sprite - btn_HINT");
		Assert.Equal("１", Text("HintPanel/hint/Label"));
		Run("click Sprite - btn_YES", "click Sprite - btn_CLOSE", "wait 1", "click Sprite - btn_HINT");
		Assert.True(Shown("HintPanel/hint4"));
		Assert.False(Shown("HintPanel/hint"));

		// The count-up button adds two hints, taking the count from none back to ２.
		Run("click Sprite - btn_hintcount_up");
		Assert.Equal("２", Text("HintPanel/hint/Label"));
	}

	[Fact]
	public void J13_in_game_menu_opens_closes_and_leaving_restores_the_flags()
	{
		FirstSelect();
		Play(1, "nekomata");
		Run("click Sprite - btn_MENU");
		Assert.True(Shown("MenuPanel"));
		Run("click ibtn_BackButton");
		Assert.False(Shown("MenuPanel"));

		// With Atari_1 found the flag is 10. Leaving by the stage select asks for confirmation in
		// KakuninPanel, whose Close goes back to the menu.
		Find("Atari_1");
		Assert.Equal(10, data.stage_clear_flg[0]);
		Run("click Sprite - btn_MENU", "click ibtn_StageSelectButton");
		Assert.True(Shown("KakuninPanel"));
		Run("click Sprite - btn_Close");
		Assert.True(Shown("MenuPanel") && !Shown("KakuninPanel"));
		// Confirming drops the unfinished play's progress: the flag returns to 0, and a new start
		// reads 0 from the save as well.
		Run("click ibtn_StageSelectButton", "click Sprite - btn_OK", "wait 1");
		Assert.Equal(Controller.GAME_FLG.SELECT, game.game_flg);
		Assert.Equal(0, data.stage_clear_flg[0]);
		ToTitle();
		Assert.Equal(0, data.stage_clear_flg[0]);
	}

	[Fact]
	public void J14_clear_moves_the_camera_to_the_cat_and_a_tap_skips_it()
	{
		FirstSelect();
		Play(1, "nekomata");
		// The cat's position is taken before the find. 1.2 s later the camera sits one unit behind
		// it on z, with orthographicSize 4.
		var cat = GameObject.Find("Atari_0").transform.position;
		Find("Atari_0");
		Run("wait 1.2");
		var camera = GameObject.Find("Main Camera");
		Assert.True(Vector3.Distance(camera.transform.position, cat + Vector3.back) < 0.01f);
		Assert.Equal(4, camera.GetComponent<Camera>().orthographicSize);

		// A second after that, the HappyNewYear clone has been spawned. A tap anywhere skips it to
		// RESULT_0.
		Run("wait 1");
		Assert.NotNull(GameObject.Find("HappyNewYear(Clone)"));
		Run("tap 0 0", "wait 0.5");
		Assert.Equal(Controller.GAME_FLG.RESULT_0, game.game_flg);
	}

	[Fact]
	public void J15_result_shows_the_clear_and_ok_goes_back_to_select()
	{
		FirstSelect();
		Play(1, "nekomata");
		// Finding both cats gives a clear time of ００：０１ with star 2 lit. result_obj holds two
		// active cats.
		Run("wait 0.4");
		Find("Atari_1", "Atari_0");
		Run("wait 8");
		Assert.True(Shown("Star/Sprite - Star_enable_02") && Shown("NyankoPanel"));
		Assert.Equal("ねこまっする", Text("NyankoPanel/henneko_name"));
		Assert.Equal("００：０１", Text("Time/ClearTime"));
		Assert.True(game.result_obj.Count == 2 && game.result_obj.All(cat => cat.activeSelf));

		// The review and share buttons are logged by the host. OK shows an interstitial, leaves
		// the next one loaded, and goes back to select with result_obj emptied.
		Run("click Sprite - btn_pubReview", "click Sprite - btn_pubShare");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=jp.co.sanshostudios.seekthecat&hl=ja", output.ToString());
		Assert.Contains("Share: 大量のねこ", output.ToString());
		Run("click Sprite - btn_Ok", "wait 1");
		Assert.Contains("AdMob: interstitial shown", output.ToString());
		Assert.True(Belvonix.Ad.MyInterstitial.GetInstance().IsLoaded());
		Assert.Equal(Controller.GAME_FLG.SELECT, game.game_flg);
		Assert.True(Shown("stagePanel"));
		Assert.Empty(game.result_obj);
	}

	[Fact]
	public void Nekomata_mode_keeps_the_best_in_whole_seconds_and_only_a_faster_second_is_a_new_record()
	{
		FirstSelect();
		Play(1, "nekomata");
		// The wait before each find sets the time. 1.35 stores 2, and 1.9 gives 2 again, which
		// ties the best and shows no NEW RECORD. 0.6 stores 1, which does.
		Run("wait 1.35");
		Find("Atari_0");
		Run("wait 8", "click Sprite - btn_Ok", "wait 2");
		Assert.Equal(2, data.stage_score[0]);

		Play(1, "nekomata");
		Run("wait 1.9");
		Find("Atari_0");
		Run("wait 8");
		Assert.Equal(2, data.stage_score[0]);
		Assert.False(Shown("Sprite - NEW RECORD"));

		Run("click Sprite - btn_Ok", "wait 2");
		Play(1, "nekomata");
		Run("wait 0.6");
		Find("Atari_0");
		Run("wait 8");
		Assert.Equal(1, data.stage_score[0]);
		Assert.True(Shown("Sprite - NEW RECORD"));
	}

	[Fact]
	public void Result_time_stops_at_99_59()
	{
		FirstSelect();
		Play(1, "nekomata");
		// A single 1000 s step runs the timer far past the display's range. The step is then set
		// back to 1/30 s, and the result shows ９９：５９.
		Engine.DeltaTime = 1000;
		Run("wait 0.2");
		Engine.DeltaTime = 1f / 30;
		Find("Atari_0");
		Run("wait 7");
		Assert.Equal("９９：５９", Text("Time/ClearTime"));
	}

	[Fact]
	public void Stages_open_by_clears_up_to_6_then_stage_10_for_three_stars_on_6()
	{
		ToTitle();
		// Stages 1 to 6 are unlocked and the first five have three stars. Clearing stage 6 leaves
		// stage 7 locked at 1 (J06 unlocks it by a video), and MessagePanel appears.
		for (int i = 0; i < 6; i++) { data.stage_clear_flg[i] = i < 5 ? 111 : 0; data.stage_lock_flg[i] = 0; }
		ToSelect();
		Play(6, "nekomata");
		Find("Atari_0");
		Run("wait 8", "click Sprite - btn_Ok", "wait 2");
		Assert.Equal(1, data.stage_lock_flg[6]);
		Assert.True(Shown("MessagePanel"));

		// With three stars on stage 6 as well, the next return to select unlocks stage 10 (index
		// 9). OpenPanel shows, and the SLock sprite is visible at 0.1 s and gone by 1.6 s.
		data.stage_clear_flg[5] = 111;
		Run("click Sprite - btn_msgOK");
		Play(1, "nekomata");
		Run("click Sprite - btn_MENU", "click ibtn_StageSelectButton", "click Sprite - btn_OK", "wait 1");
		Assert.Equal(0, data.stage_lock_flg[9]);
		Assert.True(Shown("OpenPanel"));
		Run("wait 0.1");
		Assert.True(Shown("stagePanel/Stage10/SLock"));
		Run("wait 1.5");
		Assert.False(Shown("stagePanel/Stage10/SLock"));
		Assert.True(Ui("stagePanel/Stage10/ibtn_StageButton_1001/Sprite - StageNo_10").GetComponent<UISprite>().enabled);
	}

	[Fact]
	public void Publicity_panel_shows_every_few_plays_once_stage_10_is_open()
	{
		ToTitle();
		// All ten stages are cleared and saved, and a new start reads them back. The panel must
		// appear within two to four plays left through the menu. Once it is closed, it stays away
		// on the next play.
		for (int i = 0; i < 10; i++) { data.stage_clear_flg[i] = 111; data.stage_lock_flg[i] = 0; }
		data.Save();
		ToTitle();
		ToSelect();
		int plays = 0;
		for (; plays < 5 && !Shown("PublicityAndroidPanel"); plays++)
		{
			Play(1, "nekomata");
			Run("click Sprite - btn_MENU", "click ibtn_StageSelectButton", "click Sprite - btn_OK", "wait 1");
		}
		Assert.InRange(plays, 2, 4);

		Run("click Sprite - btn_pubOk");
		Assert.False(Shown("PublicityAndroidPanel"));
		Play(1, "nekomata");
		Run("click Sprite - btn_MENU", "click ibtn_StageSelectButton", "click Sprite - btn_OK", "wait 1");
		Assert.False(Shown("PublicityAndroidPanel"));
	}
}
