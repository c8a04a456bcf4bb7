/*
 * Shows the daily present invitation panel and a countdown label. InitInvitationData loads and
 * places the prefab and finds the label objects; it must run before Update or
 * ShouldCheckDailyPresent, which use mData and those objects. Update refreshes the countdown at
 * most once a second while the game data allows it. On resume from pause, ResetInvitationDatas may
 * add a present and save. The label then shows the time left until six hours after the last save.
 */
using UnityEngine;
using System;

public class GameInvitationController : MonoBehaviour {
	
	//! 游戏数据
	
	private GameData mData;
	
	//! Invitation Label
	
	private UILabel mRemainingTimeLabel;
	
	private GameObject mRemainingTimeBG;
	
	//! Invitation Object
	
	private GameObject mInvitationParentObj;
	
	//! 是否需要显示剩余时间
	
	private bool mIsShouldShowRemainingTime;
	
	//! 是否需要添加新的每日送礼
	
	private bool mIsShouldShowInvatation;
	
	//!　倒计时时间
	
	private float mTimeDuration;
	
	/// <summary>
	/// Not read anywhere in this class.
	/// </summary>
	private bool mIsStartCheck;

	//! 每日送礼预制资源名
	
	private string mInvitationPrefabResName		=	"InvatationPrefab";
	
	void Start () {
	
	
	}
	
	void Update () {
	
		if ( ! mData.IsCanShowParkTime ) {
			
			mIsShouldShowRemainingTime	=	false;
			mRemainingTimeBG.SetActive( false );
			
			return;
		}
		
		mIsShouldShowRemainingTime		=	true;
		mRemainingTimeBG.SetActive( mIsShouldShowRemainingTime );
		
		// mTimeDuration holds the next refresh time, so the label is rebuilt once per second and
		// not every frame.
		if ( mTimeDuration < Time.time ) {
			
			SetRemaingDateTimeData();
			
			mTimeDuration		=	Time.time + 1;
			
		}
		
	}

	//! app状态下的检查事件
	
	private void OnApplicationPause ( bool pPause ) {
		
		if ( ! pPause ) {
			ShouldCheckDailyPresent();
		}
		
	}

	//! 检查是否可以打开送礼物界面
	
	public void ShouldCheckDailyPresent () {

		ResetInvitationDatas();
		
		if ( mIsShouldShowRemainingTime && mTimeDuration < Time.time ) {
			SetRemaingDateTimeData();
			mTimeDuration		=	Time.time + 1;
		}
		
	}

	//! 初始化邀请码信息
	
	public void InitInvitationData () {
		
		mData					=	GameData.SharedData;
		
		GameObject temp_obj		=	Resources.Load( mInvitationPrefabResName, typeof( GameObject ) ) as GameObject;
		
		if ( temp_obj == null ) {
			
			Debug.LogWarning( "GameInvitationController -> invitation prefab is null !!!" );
			
			return;
			
		}
		
		// Spawns at the same position ShowInvitationObj uses.
		mInvitationParentObj	=	Instantiate( temp_obj, new Vector3( -0.2f, 16.61f, 12.07f ), Quaternion.identity ) as GameObject;
		
		mRemainingTimeBG				=	GameObject.Find( "Texture_InvitationBG" ) as GameObject;
		mRemainingTimeLabel				=	GameObject.Find( "Label_Invitation_Time" ).GetComponent<UILabel>();
		mRemainingTimeLabel.text		=	string.Empty;
		mRemainingTimeBG.SetActive( false );
		
	}

	//! 显示每日送礼UI
	
	public void ShowInvitationObj () {
		
		mInvitationParentObj.transform.position			=	new Vector3( -0.2f, 16.61f, 12.07f );
		mInvitationParentObj.transform.eulerAngles		=	new Vector3( 0.0f, -3.0f, 0.0f );
		// ShowInvitationObj sets scale 40 and then scales in from 0.01 over 0.4 s.
		mInvitationParentObj.transform.localScale		=	new Vector3( 40.0f, 40.0f, 0.0f );
		
		iTween.ScaleFrom( mInvitationParentObj, iTween.Hash(
			"scale",		Vector3.one * 0.01f,
			
			"time",			0.4f,
			
			"easetype",		iTween.EaseType.easeOutBack					
		) );
		
	}

	//! 设置每日送礼时间
	
	private void ResetInvitationDatas () {

		// Nothing changes once the invitation scene is released.
		if ( mData.IsSceneReleasedAllowEnter( mData.InvitationAllowSceneId ) )
		{
			return;
		}
		
		// With a nonzero day interval one present is added, and the show flag is raised only if
		// the panel is not already open.
		if ( mData.DailyPresentIntervalDays != 0 ) {
			
			mData.InvitationAddRemainingTimes( 1 );
			
			if ( ! mIsInvitationShowing ) {
				
				mIsShouldShowInvatation		=	true;
				
			}
			
		}
		
		mData.DailyPresentSaveDate();
		
		mData.SaveRecord();

		// The countdown shows only when no presents remain.
		if ( mData.InvitationHasRemainingTimes ) {
			
			mIsShouldShowRemainingTime	=	false;
			mRemainingTimeBG.SetActive( false );
			
		}
		else {
			
			mIsShouldShowRemainingTime	=	true;
			mRemainingTimeBG.SetActive( true );
			
		}
	}

	//! 设置剩余时间
	
	private void SetRemaingDateTimeData () {
		
		if ( mData.getFinalSaveTime() != string.Empty ) {
			
			// The unlock time is the saved time plus 6 hours. A save at 10:00 with now 13:15:30
			// leaves 2 h 44 min 30 s, shown as 02:44:30; once now reaches 16:00, setUnLockTime
			// runs and the label is left unchanged.
			DateTime temp_final_date			=	System.Convert.ToDateTime( mData.getFinalSaveTime() ).AddHours( 6 );
			
			if ( System.DateTime.Now >= temp_final_date ) {
				
				mData.setUnLockTime();
				
			}
			else {
				
				TimeSpan temp_span				=	temp_final_date - System.DateTime.Now;
				mRemainingTimeLabel.text		=	string.Format( "{0:D2}:{1:D2}:{2:D2}", temp_span.Hours, temp_span.Minutes, temp_span.Seconds );
				
			}
		}
		
	}

	//! 停止计时
	
	private void StopRemaingTime () {
		
		mIsShouldShowRemainingTime	=	false;
		mRemainingTimeBG.SetActive( false );
		
		mRemainingTimeLabel.text		=	string.Empty;
		
		mRemainingTimeBG.SetActive( false );
		
	}

	//! 邀请码对象
	
	public GameObject InvitationObj {
		get { return mInvitationParentObj; }
	}

	//! 是否可以增加新的送礼物次数

	public bool CheckShouldAddInvatation {
		get { return mIsShouldShowInvatation; }
	}

	//! 是否邀请码正在显示
	
	public bool mIsInvitationShowing {
		get; set;
	}
}
