using System;
using System.Collections;
using UnityEngine;
using RenreRia.GlobalCommon;

// The game's global helpers: the check before a store opens, sounds on an object, and the scene
// character's looped animation.
public static class GameGlobalDefs
{
	// A store opens only when the store kit works and its product infos (prices) are updated; the
	// infos are fetched here when they are not yet.
	public static IEnumerator CheckStoreLimit(Action<bool> pResultAction)
	{
		GamePluginManager vPluginManager = GamePluginManager.ShareManager;
		if (vPluginManager.StoreKitIsSupported && !vPluginManager.StoreProductInfoIsUpdated)
		{
			yield return vPluginManager.StartCoroutine(vPluginManager.StoreKitUpdateProductInfos());
		}
		pResultAction(vPluginManager.StoreKitIsSupported && vPluginManager.StoreProductInfoIsUpdated);
	}

	// Plays the named sound on the object's AudioSource (added when missing), while sound is on.
	public static void PlayAudioSource(GameObject pObject, string pAudioName, bool pIsLoop)
	{
		if (!TallenorGlobalDefs.Settings_MusicIsOn || string.IsNullOrEmpty(pAudioName)) { return; }

		AudioClip vClip = Resources.Load(pAudioName, typeof(AudioClip)) as AudioClip;
		if (vClip == null) { return; }

		AudioSource vAudioSource = pObject.GetComponent<AudioSource>();
		if (vAudioSource == null) { vAudioSource = pObject.AddComponent<AudioSource>(); }
		vAudioSource.clip = vClip;
		vAudioSource.loop = pIsLoop;
		vAudioSource.Play();
	}

	// Plays the sound the object's own AudioSource holds, while sound is on.
	public static void PlayAudioSource(GameObject pObject)
	{
		if (!TallenorGlobalDefs.Settings_MusicIsOn) { return; }

		AudioSource vAudioSource = pObject.GetComponent<AudioSource>();
		if (vAudioSource != null) { vAudioSource.Play(); }
	}

	// Stops the object's sound if it is the named one.
	public static void StopAudioSource(GameObject pObject, string pAudioName)
	{
		AudioSource vAudioSource = pObject.GetComponent<AudioSource>();
		if (vAudioSource != null && vAudioSource.clip != null && vAudioSource.clip.name == pAudioName) { vAudioSource.Stop(); }
	}

	// Stops whatever the object's AudioSource plays.
	public static void StopAudioSource(GameObject pObject)
	{
		AudioSource vAudioSource = pObject.GetComponent<AudioSource>();
		if (vAudioSource != null) { vAudioSource.Stop(); }
	}

	// Takes the scene character from its idle animation player and loops the animation at the speed.
	public static void PlayCharacterAnimationLoop(TallenorRoleIdleAnimData pAnimData, float pAnimSpeed)
	{
		Transform vCharacterTrans = GameMainController.SharedController.SceneCharacterTrans;
		Animation vAnimation = vCharacterTrans.GetComponent<Animation>();
		if (vAnimation.IsPlaying(pAnimData.AnimName)) { return; }

		TallenorRoleIdleAnimationPlayer vIdlePlayer = vCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
		vIdlePlayer.StopAnimation();
		vIdlePlayer.enabled = false;

		if (pAnimData.AnimAudioData != null)
		{
			PlayAudioSource(vCharacterTrans.gameObject, pAnimData.AnimAudioData.AudioResourceName, pAnimData.AnimAudioData.AudioIsLoop);
		}

		vAnimation.GetClip(pAnimData.AnimName).wrapMode = WrapMode.Loop;
		vAnimation[pAnimData.AnimName].speed = pAnimSpeed;
		vAnimation.CrossFade(pAnimData.AnimName);
	}
}
