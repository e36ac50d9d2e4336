using UnityEngine;
using Xunit;

public class SceneTouchTests : Session
{
	[Fact]
	public void ScenesScrollStretchSmashAndSort()
	{
		Assert.Equal(6, Find<SpriteRenderer>("Slider - Knob").sortingOrder);
		SCR_UISmashable deco = Find<SCR_UISmashable>("Deco_Smashable01");
		Transform fragment = deco.transform.Find("Fragment01");
		Vector3 start = fragment.localPosition;
		deco.Explode();
		Assert.False(deco.renderer.enabled);
		Assert.True(fragment.renderer.enabled);
		Assert.NotEqual(start, fragment.localPosition);
		deco.Reset();
		Assert.True(deco.renderer.enabled);
		Assert.False(fragment.renderer.enabled);
		Assert.Equal(start, fragment.localPosition);

		Host.SetScreen(1024, 768);
		Load("SCN_MainMenu");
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
		Assert.Equal(offset + 0.02f, background.GetTextureOffset("_MainTex").x, 3);
	}
}
