// Stand-in for NGUI's UIPlaySound: plays its clip through NGUITools.PlaySound on its trigger (a click by default) while enabled.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public enum Trigger { OnClick, OnMouseOver, OnMouseOut, OnPress, OnRelease, Custom, OnEnable, OnDisable }

	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
	[Range(0f, 1f)] public float volume = 1f;
	[Range(0f, 2f)] public float pitch = 1f;

	void OnEnable() { if (trigger == Trigger.OnEnable) Play(); }
	void OnDisable() { if (trigger == Trigger.OnDisable) NGUITools.PlaySound(audioClip, volume, pitch); }
	void OnHover(bool isOver)
	{
		if (trigger == Trigger.OnMouseOver && isOver) Play();
		else if (trigger == Trigger.OnMouseOut && !isOver) Play();
	}
	void OnPress(bool isPressed)
	{
		if (trigger == Trigger.OnPress && isPressed) Play();
		else if (trigger == Trigger.OnRelease && !isPressed) Play();
	}
	void OnClick() { if (trigger == Trigger.OnClick) Play(); }

	public void Play()
	{
		if (enabled) NGUITools.PlaySound(audioClip, volume, pitch);
	}
}
