using UnityEngine;
using Xunit;

public class ControllerTests : GameTest
{
	[Fact]
	public void J17_delegateString_turns_letters_digits_and_signs_full_width()
	{
		Engine.Reset();
		var go = new GameObject("Controller");
		go.AddComponent<SaveData>();
		go.AddComponent<AudioSource>();
		var controller = go.AddComponent<Controller>();

		Assert.Equal("Ｓｔａｇｅ１ーａ！？（ｘ）", controller.delegateString("Stage 1-a!?(x)", 20));
		Assert.Equal("ＡＢ", controller.delegateString("A#B$C", 2));
	}
}
