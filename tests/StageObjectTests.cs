/*
 * Tests what runs beneath the screens: the camera's pan limits and the wrap-around of stage 10,
 * the Objectbase life cycle, the sheet that spawns falling cats, and the two-frame sprite
 * animations. Probe subclasses Objectbase only to count calls to init and normalProc.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class StageObjectTests : GameTest
{
	[Fact]
	public void J18_the_pan_stops_at_the_field_edge_but_on_the_endless_stage_10_what_falls_half_a_field_behind_goes_round()
	{
		ToTitle();
		// On stage 1 a long drag stops at ±27.5 on both axes. On stage 10 the camera passes 37.5,
		// while every cat stays within 37.5 on x of it.
		data.stage_lock_flg[9] = 0;
		ToSelect();
		Play(1, "nekomata");
		var camera = GameObject.Find("Main Camera").transform;
		Run("drag -4000 4000");
		Assert.Equal(new Vector3(27.5f, -27.5f, -10), camera.position);

		Run("click Sprite - btn_MENU", "click ibtn_StageSelectButton", "click Sprite - btn_OK", "wait 1");
		Play(10, "nekomata");
		camera = GameObject.Find("Main Camera").transform;
		Run("drag -4000 0");
		Assert.True(camera.position.x > 37.5f);
		Assert.All(Object.FindObjectsOfType(typeof(Atari)).Cast<Atari>(), cat => Assert.InRange(cat.transform.position.x - camera.position.x, -37.5f, 37.5f));
	}

	class Probe : Objectbase
	{
		public int inits, procs;
		protected override void init() { inits++; }
		protected override void normalProc() { procs++; }
	}

	[Fact]
	public void J19_stage_objects_reset_from_the_cache_or_go_and_run_only_when_unlocked()
	{
		ToTitle();
		// Delete resets the cached probe in place: position back to zero and init run a second
		// time. The plain probe is destroyed. Once is_lock is set, normalProc is not called again.
		var cached = new GameObject("cached").AddComponent<Probe>();
		cached.is_chace = true;
		var plain = new GameObject("plain").AddComponent<Probe>();
		Run("wait 0.034");
		cached.transform.localPosition = new Vector3(3, 4, 0);
		cached.Delete();
		plain.Delete();
		Run("wait 0.034");

		Assert.Equal(Vector3.zero, cached.transform.localPosition);
		Assert.Equal(2, cached.inits);
		Assert.True(plain == null);
		int procs = cached.procs;
		game.is_lock = true;
		Run("wait 0.1");
		Assert.Equal(procs, cached.procs);
	}

	[Fact]
	public void J20_sheet_creater_throws_160_cats_under_a_new_box_set_and_removes_itself()
	{
		ToTitle();
		// An object named _GameObject is made before the sheet. After 6 s, BoxSet_03 holds 160
		// cats with collider radius 0.45, at least one with torque, and the sheet has destroyed
		// itself.
		new GameObject("_GameObject");
		var sheet = new GameObject("sheet").AddComponent<SheetCreater>();
		sheet.no = 3;
		Run("wait 6");

		var set = GameObject.Find("BoxSet_03").transform;
		Assert.Equal(160, set.childCount);
		Assert.All(Enumerable.Range(0, 160).Select(set.GetChild), cat => Assert.Equal(0.45f, cat.GetComponent<CircleCollider2D>().radius));
		Assert.Contains(Enumerable.Range(0, 160).Select(set.GetChild), cat => cat.GetComponent<Rigidbody2D>().torque != 0);
		Assert.True(sheet == null);
	}

	[Fact]
	public void J21_sprites_alternate_between_their_two_frames()
	{
		ToTitle();
		// Sprite i starts on id 10 × i, and its animation may only switch it to 10 × i + 1 and
		// back.
		var sprites = new[] { typeof(Atari), typeof(Fish), typeof(RundomAnime) }.Select((type, i) =>
		{
			var go = new GameObject(type.Name);
			var sprite = go.AddComponent<tk2dSprite>();
			sprite.spriteId = 10 * i;
			go.AddComponent(type);
			return sprite;
		}).ToList();
		Run("wait 0.034");
		var seen = sprites.Select(s => new HashSet<int>()).ToList();
		var blinks = new List<float>();
		// 690 waits of 0.034 s span about 23.5 s. Every RundomAnime change is timed so the burst
		// and the rest after it can be checked.
		for (int frame = 0; frame < 23 * 30; frame++)
		{
			int before = sprites[2].spriteId;
			Run("wait 0.034");
			for (int i = 0; i < sprites.Count; i++) seen[i].Add(sprites[i].spriteId);
			if (sprites[2].spriteId != before) blinks.Add(Time.time);
		}
		for (int i = 0; i < sprites.Count; i++) Assert.Equal(new[] { 10 * i, 10 * i + 1 }, seen[i].OrderBy(id => id));
		// RundomAnime: 24 changes a tenth of a second apart, then a rest of half a second or more
		Assert.True(blinks.Count >= 24 && blinks[23] - blinks[0] < 2.4f);
		Assert.True(blinks.Count == 24 || blinks[24] - blinks[23] >= 0.5f);
	}
}
