/*
 * Checks the screen-scaling rectangle helpers at 2048x1152, and texture loading from byte assets
 * with the two ways of handling a missing asset.
 */
using System;
using UnityEngine;
using Xunit;

public class UtilTests : GameTest
{
	[Fact]
	public void RectsScaleFromTheReferenceScreen()
	{
		try
		{
			// 2048x1152 is 2 times 1024 wide and 1.5 times 768 high. By default AdaptToScreenR
			// scales positions per axis and sizes by 1.5: (100,100,50,40) becomes (200,150,75,60).
			// With false the width follows x, giving 100. AdaptScreenToIpad divides by 1.5.
			Engine.SetScreenSize(2048, 1152);
			Rect aRect = new Rect(100, 100, 50, 40);
			Assert.Equal(new Rect(200, 150, 75, 60).ToString(), aRect.AdaptToScreenR().ToString());
			Assert.Equal(new Rect(200, 150, 100, 60).ToString(), aRect.AdaptToScreenR(false).ToString());
			Assert.Equal(new Vector2(50, 40), GUIUtil.AdaptScreenToIpad(new Vector2(75, 60)));
			// The rect's bottom is stretched to the screen: 1052+100=1152. ExpandRect(10) grows
			// each side by 10. ZoomRect keeps the centre (125,120) and halves the size to 25x20,
			// which puts the corner at (112.5,110).
			Assert.Equal(new Rect(0, 1052, 20, 100).ToString(), new Rect(0, 60, 20, 40).ExpandRectAtBottom().ToString());
			Assert.Equal(new Rect(90, 90, 70, 60).ToString(), aRect.ExpandRect(10).ToString());
			Assert.Equal(new Rect(112.5f, 110, 25, 20).ToString(), GeometryUtil.ZoomRect(aRect, 0.5f).ToString());
		}
		finally
		{
			Engine.SetScreenSize(1024, 768);
		}
	}

	[Fact]
	public void TexturesAreMadeFromByteAssetsAndFreed()
	{
		Texture2D aTex = null;
		TextureUtil.LoadFromBytes(ref aTex, "DragonsQuarter/L1_01", TextureUtil.DoUponMissing.JUST_WARN);
		Assert.Equal(128, aTex.width);
		Texture2D aKept = aTex;
		// With JUST_WARN a missing asset leaves the previous texture in place, while THROW raises
		// InvalidOperationException.
		TextureUtil.LoadFromBytes(ref aTex, "DragonsQuarter/L99_01", TextureUtil.DoUponMissing.JUST_WARN);
		Assert.Same(aKept, aTex);
		Assert.Throws<InvalidOperationException>(() => TextureUtil.LoadFromBytes(ref aTex, "DragonsQuarter/L99_01", TextureUtil.DoUponMissing.THROW));
		// DestroyTex nulls the reference. The kept copy compares equal to null only after a frame,
		// which matches Unity destroying objects at the end of the frame.
		TextureUtil.DestroyTex(ref aTex);
		Assert.Null(aTex);
		Engine.Frames(1);
		Assert.True(aKept == null);
	}
}
