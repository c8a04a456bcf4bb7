/*
 * Tests game components on their own, without booting the game. Each test builds its objects by
 * hand, wires them as the scenes would, and runs the player loop to check tweens, depth changes
 * and drag behaviour.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class PluginComponentTests : PlayerTest
	{
		[Fact]
		public void FullStrengthEffectGrowsAndFadesTheWindAndTurnsTheLights()
		{
			var root = new GameObject("FullStrength");
			// Each part gets a MeshRenderer with a transparent material, so the effect has a
			// colour whose alpha can be faded and read back.
			Transform Part(string name)
			{
				var t = new GameObject(name).transform;
				t.parent = root.transform;
				t.gameObject.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Unlit/Transparent"));
				return t;
			}
			var effect = root.AddComponent<GameFeedFullStrengthEffect>();
			effect.wind01 = Part("wind01"); effect.wind01FromScale = 0.5f; effect.wind01ToScale = 2f;
			effect.wind02 = Part("wind02"); effect.wind02FromScale = 1f; effect.wind02ToScale = 3f;
			effect.windTweenerTime = 1f;
			effect.light01 = Part("light01"); effect.light01AddEluerAngles = new Vector3(0f, 0f, 90f);
			effect.light02 = Part("light02"); effect.light02AddEluerAngles = new Vector3(0f, 0f, -45f);
			effect.lightTweenerTime = 1f;

			PlayerLoop.Frame();
			Assert.Equal(0.5f, effect.wind01.localScale.x, 1);
			// 1.2 seconds passes both one-second tweens. The winds end at their to-scales with
			// wind01 fully faded, and the lights are turned by their added angles. The -45 reads
			// back as 315 because localEulerAngles stays within 0 to 360.
			PlayerLoop.RunSeconds(1.2f);
			Assert.Equal(2f, effect.wind01.localScale.x, 3);
			Assert.Equal(3f, effect.wind02.localScale.x, 3);
			Assert.Equal(0f, effect.wind01.GetComponent<Renderer>().material.color.a, 3);
			Assert.Equal(90f, effect.light01.localEulerAngles.z, 1);
			Assert.Equal(315f, effect.light02.localEulerAngles.z, 1);
		}

		[Fact]
		public void HospitalChangeUIDepthRaisesAndRestoresItsOwnWidget()
		{
			var sprite = Add<UISprite>("Tool");
			sprite.depth = 5;
			var change = sprite.gameObject.AddComponent<GameHospitalChangeUIDepth>();
			// With no target widgets, only the component's own sprite changes: it is raised by 10,
			// from 5 to 15, and restored to 5.
			change.targetUIWidgets = new UIWidget[0];
			PlayerLoop.Frame();
			change.ChangeUIDepth(true);
			Assert.Equal(15, sprite.depth);
			change.ChangeUIDepth(false);
			Assert.Equal(5, sprite.depth);
		}

		[Fact]
		public void DragButtonIconFollowsTheFingerAndSlidesHome()
		{
			var cam = new GameObject("UICamera").AddComponent<Camera>();
			cam.orthographic = true;
			cam.orthographicSize = 1f;
			cam.gameObject.AddComponent<UICamera>();
			var button = new GameObject("Item").AddComponent<GameUIDragButton>();
			button.transform.parent = cam.transform;
			button.gameObject.AddComponent<BoxCollider>();
			var icon = new GameObject("Icon").AddComponent<UISprite>();
			icon.transform.parent = button.transform;
			icon.transform.localPosition = new Vector3(0.1f, 0f, 0f);
			// wired as the feed scene wires its item buttons
			UIEventListener.Get(button.gameObject).onPress += button.OnPressItem;
			UIEventListener.Get(button.gameObject).onDragStart += button.OnDragItemStart;
			UIEventListener.Get(button.gameObject).onDrag += button.OnDragItemUpdate;
			// onDragEnd is assigned rather than added to, so it replaces any handler already
			// there.
			UIEventListener.Get(button.gameObject).onDragEnd = button.OnDragItemEnd;
			PlayerLoop.Frame();

			UICamera.BeginDrag(button.gameObject);
			// Pressing grows the icon to selectedScale, and dragging 200 pixels puts it under the
			// finger's world x. Release restores normalScale and slides the icon back to 0.1
			// within half a second.
			Assert.Equal(button.selectedScale, icon.transform.localScale);
			UICamera.MoveDrag(new Vector2(200f, 0f));
			var finger = cam.ScreenToWorldPoint(UICamera.currentTouch.pos);
			Assert.Equal(finger.x, icon.transform.position.x, 3);
			Assert.True(button.IsDragingItem);
			UICamera.EndDrag();
			Assert.Equal(button.normalScale, icon.transform.localScale);
			PlayerLoop.RunSeconds(0.5f);
			Assert.Equal(0.1f, icon.transform.localPosition.x, 3);
		}
	}
}
