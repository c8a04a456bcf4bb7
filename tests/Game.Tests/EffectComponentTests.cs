/*
 * Checks single visual and behaviour components on their own, outside any game scene. Each test
 * adds one component, sets its public fields, advances the player loop by frames or seconds, and
 * reads back transform, material, render settings, animation or particle state. Timings are
 * expressed as seconds or as multiples of PlayerLoop.FrameSeconds.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class EffectComponentTests : PlayerTest
	{
		[Fact]
		public void RotateSelfTurnsItsTransformEveryFrame()
		{
			var r = Add<GameRotateSelf>();
			r.rotateSpeed = 10f;
			PlayerLoop.RunFrames(3);
			// 10 × 3 frames = 30 degrees, so the speed is applied once per frame, not scaled by
			// frame time.
			Assert.Equal(30f, r.transform.localEulerAngles.z, 3);
		}

		[Fact]
		public void ScaleEffectSpinsShrinksAndDestroysItsObject()
		{
			var e = Add<GameScaleEffect>();
			PlayerLoop.RunSeconds(0.5f);
			// Half a second in, the object is partly shrunk and turned to 135 degrees about y.
			Assert.InRange(e.transform.localScale.x, 0.01f, 0.99f);
			Assert.Equal(135f, e.transform.eulerAngles.y, 0);
			PlayerLoop.RunSeconds(0.6f);
			// By 1.1 seconds in total the object has been destroyed.
			Assert.True(e.gameObject == null);
		}

		[Fact]
		public void UVAnimationScrollsTheTextureOffsetLeftAndWraps()
		{
			var uv = Add<GameUVAnimation>();
			uv.gameObject.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Unlit/Texture"));
			uv.uvChangeSpeed = 2f;
			PlayerLoop.Frame();
			// The offset starts at 1 on the first frame and drops by speed × frame time each frame
			// after, giving 1 − 3 × FrameSeconds × 2 after three more frames.
			Assert.Equal(1f, uv.GetComponent<Renderer>().material.mainTextureOffset.x, 4);
			PlayerLoop.RunFrames(3);
			Assert.Equal(1f - 3 * PlayerLoop.FrameSeconds * 2f, uv.GetComponent<Renderer>().material.mainTextureOffset.x, 4);
		}

		[Fact]
		public void UVAnimationEffectScrollsOnlyBetweenItsDelayAndPlayTime()
		{
			var uv = Add<GameUVAnimationEffect>();
			var renderer = uv.gameObject.AddComponent<MeshRenderer>();
			renderer.material = new Material(Shader.Find("Unlit/Texture"));
			renderer.material.mainTextureOffset = new Vector2(0.5f, 0f);
			uv.delayTime = 0.5f;
			uv.playTime = 0.2f;
			PlayerLoop.RunSeconds(0.4f);
			// At 0.4 seconds the 0.5 delay has not passed, so the offset is unchanged.
			Assert.Equal(0.5f, renderer.material.mainTextureOffset.x, 4);
			PlayerLoop.RunSeconds(0.2f);
			var during = renderer.material.mainTextureOffset.x;
			Assert.True(during < 0.5f);
			PlayerLoop.RunSeconds(0.4f);
			var after = renderer.material.mainTextureOffset.x;
			PlayerLoop.RunSeconds(0.3f);
			// Scrolling stops once the delay plus play time (0.7 seconds) has passed: the offset
			// read at 1.0 seconds is the same at 1.3.
			Assert.Equal(after, renderer.material.mainTextureOffset.x, 5);
		}

		[Fact]
		public void FogSetsTheSceneFogColourAtStart()
		{
			var fog = Add<Fog>();
			fog.fogColor = new Color(0.2f, 0.4f, 0.6f, 1f);
			PlayerLoop.Frame();
			Assert.Equal(fog.fogColor, RenderSettings.fogColor);
		}

		[Fact]
		public void BillboardTurnsToTheCameraAboutYAndHidesBehindIt()
		{
			// Tagged so Camera.main finds this camera.
			var cam = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
			cam.transform.position = new Vector3(0f, 5f, -10f);
			var board = Add<BillboardLaub>("Board");
			var renderer = board.gameObject.AddComponent<MeshRenderer>();
			board.transform.position = new Vector3(0f, 0f, 10f);
			PlayerLoop.Frame();
			Assert.True(renderer.enabled);
			// The board ten units ahead of the camera turns to face back toward it about y only; x
			// stays 0 even though the camera is five units higher.
			Assert.Equal(180f, board.transform.eulerAngles.y, 1);
			Assert.Equal(0f, board.transform.eulerAngles.x, 1);

			board.transform.position = new Vector3(0f, 0f, -20f);
			PlayerLoop.Frame();
			// Moved behind the camera, the board hides its renderer.
			Assert.False(renderer.enabled);
		}

		[Fact]
		public void SimpleAnimPlayerPlaysAnotherClipWhenTheLastEnds()
		{
			var go = new GameObject("Pony");
			var anim = go.AddComponent<Animation>();
			var clip = new AnimationClip { name = "idle" };
			clip.length = 1f;
			anim.AddClip(clip, "idle");
			go.AddComponent<GameSimpleAnimPlayer>().mTargetAnimNames = new[] { "idle" };
			PlayerLoop.Frame();
			Assert.True(anim.IsPlaying("idle"));
			anim.Stop();
			PlayerLoop.RunSeconds(0.5f);
			// Half a second after the stop, the clip is not restarted yet.
			Assert.False(anim.IsPlaying("idle"));
			PlayerLoop.RunSeconds(0.6f);
			// After the clip's one-second length has passed, the player starts a clip again.
			Assert.True(anim.IsPlaying("idle"));
		}

		[Fact]
		public void MirrorShowsItsRenderTextureAndReleasesItWhenDestroyed()
		{
			var mirrorUi = new GameObject("MirrorUI");
			mirrorUi.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Unlit/Texture"));
			var mirror = Add<MirrorEffect>("Mirror");
			mirror.mirrorObj = mirrorUi;
			var rt = new RenderTexture(64, 64, 16);
			rt.Create();
			// Made active here so the test can see the mirror clear RenderTexture.active when it
			// is destroyed.
			RenderTexture.active = rt;
			mirror.screenRT = rt;
			PlayerLoop.Frame();
			Assert.Same(rt, mirrorUi.GetComponent<MeshRenderer>().material.GetTexture("_MainTex"));

			Object.Destroy(mirror.gameObject);
			PlayerLoop.Frame();
			Assert.False(rt.IsCreated());
			Assert.True(RenderTexture.active == null);
		}

		[Fact]
		public void PerfumePlaysItsParticlesWhileTheFingerIsDown()
		{
			var perfume = Add<PerfumeTest>();
			var particles = perfume.gameObject.AddComponent<ParticleSystem>();
			// Stopped first so that any playing seen later comes from the perfume component.
			particles.Stop();
			PlayerLoop.Frame();
			Assert.False(particles.isPlaying);
			Input.SetMouseButton(0, true);
			PlayerLoop.Frame();
			Assert.True(particles.isPlaying);
		}
	}
}
