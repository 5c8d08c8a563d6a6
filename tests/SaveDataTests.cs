/*
 * Checks that SaveData survives a new start on the same save file, and what a first start puts in
 * it. Snapshot joins the checked fields into one string, so a single equality compares them all.
 */
using System.Linq;
using Xunit;

public class SaveDataTests : GameTest
{
	string Snapshot()
	{
		return string.Join("|", data.system_language, string.Join(",", data.stage_clear_flg), string.Join(",", data.stage_lock_flg),
			string.Join(",", data.stage_score), string.Join(",", data.fish_score), string.Join(",", data.ranking_name),
			string.Join(",", data.ranking_score), data.ranking_first, data.volume_bgm, data.play_cnt, data.koukoku_cnt);
	}

	[Fact]
	public void J16_progress_scores_ranking_language_and_counters_come_back_after_a_new_start()
	{
		ToTitle();
		Run("click ibtn_SelectEnglishButton", "wait 1");
		ToSelect();
		// These clicks visit the menu, the add-stage panel and the ranking screen, and the play
		// then clears stage 1. Afterwards koukoku_cnt and play_cnt both read 1.
		Run("click Sprite - btn_howtoOK", "click Stage1Back", "click ibtn_MenuButton01", "click ibtn_FacebookButton", "click Sprite - btn_line", "wait 2.1",
			"click Sprite - btn_Close", "click ibtn_RankingButton01", "wait 0.1", "click Sprite - btn_back");
		Play(1, "nekomata");
		Find("Atari_1", "Atari_0");
		string saved = Snapshot();
		Assert.Equal(1, data.koukoku_cnt);
		Assert.Equal(1, data.play_cnt);

		ToTitle();
		Assert.Equal(saved, Snapshot());
	}

	[Fact]
	public void A_first_start_has_stage_1_open_no_scores_and_the_default_ranking()
	{
		ToTitle();

		Assert.Equal(SaveData.LANGUAGE.JAPANESE, data.system_language);
		Assert.Equal(new[] { 0, 1, 1, 1, 1, 1, 1, 1, 1, 1 }, data.stage_lock_flg);
		Assert.All(data.stage_clear_flg, flag => Assert.Equal(0, flag));
		// Unplayed scores start above 99 × 60 + 59 = 5999 seconds, so any shown time beats them.
		// The default ranking times are sorted ascending.
		Assert.All(data.stage_score.Concat(data.fish_score), score => Assert.True(score > 99 * 60 + 59));
		Assert.Equal(new[] { "ねこまた@", "きゃっとり@", "にゃんこう@", "しろにゃん@", "たいがー@", "ぽち@", "にゃにゃにゃ@" }, data.ranking_name);
		Assert.Equal(data.ranking_score.OrderBy(s => s), data.ranking_score);
		Assert.Equal(1f, data.volume_bgm);
	}
}
