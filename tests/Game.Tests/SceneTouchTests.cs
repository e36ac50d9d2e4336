/*
 * Checks scene set-up and motion: a falling menu decoration that bursts another, UI scale and
 * transition values at a 1024 by 768 screen, level sorting orders, a crate's texture, and the
 * background texture scrolling over time.
 */
using UnityEngine;
using Xunit;

public class SceneTouchTests : Session
{
	[Fact]
	public void TheMenusFallingSmashableBurstsTheDecorationItLandsOnAndStaysWhole()
	{
		Transform fragment = Find("Deco_Smashable02_Fragment01").transform;
		Vector3 start = fragment.localPosition;
		Wait(2f);
		Assert.False(Find("Deco_Smashable02").renderer.enabled);
		Assert.True(fragment.renderer.enabled);
		Assert.True(fragment.localPosition.x < start.x);
		Assert.True(Find("Deco_Faller").renderer.enabled);
		Assert.False(Find("Deco_Faller_Fragment01").renderer.enabled);
	}

	[Fact]
	public void ScenesScrollStretchAndSort()
	{
		// This first check runs in the scene the program starts in, before any load.
		Assert.Equal(6, Find<SpriteRenderer>("Slider - Knob").sortingOrder);

		Host.SetScreen(1024, 768);
		Load("SCN_MainMenu");
		// At a 1024 by 768 screen the main panel is scaled to 0.75, and its first transition's
		// values are scaled with it.
		Assert.Equal(0.75f, Find("Panel_Main").transform.localScale.x, 4);
		EZTransition bringIn = Find<UIPanel>("Panel_Main").transitions.list[0];
		Assert.Equal(7.5f, bringIn.animParams[0].vec.y, 4);
		Assert.Equal(0.75f, bringIn.animParams[1].vec2.y, 4);

		StartLevel();
		Assert.Contains(Find<MeshRenderer>("Crate01").material.mainTexture.name, new[] { "Box01", "Box02", "Box03" });
		Assert.Equal(10, Find<SpriteRenderer>("Foreground").sortingOrder);
		Material background = Find<MeshRenderer>("Background").material;
		float offset = background.GetTextureOffset("_MainTex").x;
		Wait(1f);
		// The background texture offset advances by 0.02 in one second, checked to three decimal
		// places.
		Assert.Equal(offset + 0.02f, background.GetTextureOffset("_MainTex").x, 3);
	}
}
