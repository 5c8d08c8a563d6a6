using System.Collections.Generic;
using System.Linq;
using MayaToolKit;
using UnityEngine;
using Xunit;

public class StageObjectTests : GameTest
{
	[Fact]
	public void J18_endless_stage_moves_what_falls_half_a_field_behind_to_the_other_side()
	{
		ToTitle();
		data.stage_lock_flg[9] = 0;
		ToSelect();
		Play(10, "nekomata");
		var camera = GameObject.Find("Main Camera").transform;
		camera.position = new Vector3(0, 0, -10);
		Run("wait 0.1");
		var cats = Object.FindObjectsOfType(typeof(Atari)).Cast<Atari>().Select(a => a.transform).ToList();
		var far = cats.First(c => c.position.x == -25);
		var near = cats.First(c => c.position.x == 5);

		camera.position = new Vector3(30, 0, -10);
		Run("wait 0.1");
		Assert.Equal(50, far.position.x);
		Assert.Equal(5, near.position.x);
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
		var sprites = new[] { typeof(Atari), typeof(Fish), typeof(RundomAnime) }.Select((type, i) =>
		{
			var go = new GameObject(type.Name);
			var sprite = go.AddComponent<tk2dSprite>();
			sprite.spriteId = 10 * i;
			go.AddComponent(type);
			return sprite;
		}).ToList();
		Run("wait 21");
		var seen = sprites.Select(s => new HashSet<int>()).ToList();
		for (int frame = 0; frame < 10; frame++)
		{
			Run("wait 0.034");
			for (int i = 0; i < sprites.Count; i++) seen[i].Add(sprites[i].spriteId);
		}
		for (int i = 0; i < sprites.Count; i++) Assert.Equal(new[] { 10 * i, 10 * i + 1 }, seen[i].OrderBy(id => id));
	}

	[Fact]
	public void MayaCamera_keeps_a_position_the_margin_inside_the_field()
	{
		var camera = new GameObject("Main Camera").AddComponent<MayaCamera>();
		Assert.Equal(new Vector3(27.5f, -27.5f, -10), camera.checkArea(new Vector3(100, -50, -10), 10));
		Assert.Equal(new Vector3(5, -3, -10), camera.checkArea(new Vector3(5, -3, -10), 10));
	}
}
