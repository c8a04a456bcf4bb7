/*
 * Drives one draggable shower tool button: pressing lifts it, dragging makes it follow the finger,
 * and each frame while it is held, a point on the tool is projected from the UI camera through the
 * main camera into the 3D scene to find the GameShowerColliderData under it. Based on selfToolType
 * and the collider type hit, Update triggers animations, audio, bubbles and particles on the
 * shared GameShowerSceneManager and reports hits through GetCollideMessage or GetHitDataMessage.
 * AllToolMessage then checks the manager's progress values to decide completion, and
 * MessionCompleteProgress and ResetButtons return the button and advance the page counters.
 */
using UnityEngine;
using System;
using System.Collections;
using Object = UnityEngine.Object;

/// <summary>
/// 洗澡场景-道具Item控制类,开放接口。
/// 注意：洗澡场景所有的道具控制以此类进行管理。
/// </summary>
public class GameShowerToolController : MonoBehaviour {

    /// <summary>
    /// Shared scene manager taken from GameShowerSceneManager.SharedShowerController in Start.
    /// Every press, drag frame and completion step calls into it, so it must exist before the first
    /// press.
    /// </summary>
    private GameShowerSceneManager mShowerController;
    /// <summary>
    /// Drag phase: None right after a press, then Horizontal once the pointer has moved. Update
    /// does the hit testing only in Horizontal.
    /// </summary>
    private UIDragDirection mUIDragDirection;

    /// <summary>
    /// Selects which branch of Update, AllToolMessage and MessionCompleteProgress applies to this
    /// button.
    /// </summary>
    [Tooltip("道具类型")]
    public ShowerToolType selfToolType;

    /// <summary>
    /// Applied on release and in ResetButtons; onDragedScale is applied on press.
    /// </summary>
    [Tooltip("按钮拖拽前的大小")]
    public Vector3 onNormalScale;
    [Tooltip("按钮拖拽后的大小")]
    public Vector3 onDragedScale;
    
    /// <summary>
    /// Overwritten in Start with targetChildSprite's current sprite name, so any inspector value is
    /// replaced. An empty value skips restoring the sprite on release.
    /// </summary>
    [Tooltip("按钮拖拽前的图片")]
    public string onNormalSpriteName;
    /// <summary>
    /// Used only by the nozzle branch, and only when not empty, to swap the child sprite on the
    /// first active drag frame.
    /// </summary>
    [Tooltip("按钮拖拽后的图片")]
    public string onDragedSpriteName;

    /// <summary>
    /// Restored on release and in ResetButtons. onDragedEular is set on press and is set again by
    /// the blower branch on its first active frame.
    /// </summary>
    [Tooltip("按钮拖拽前的角度")]
    public Vector3 onNormalEular;
    [Tooltip("按钮拖拽后的角度")]
    public Vector3 onDragedEular;

    /// <summary>
    /// Found with Camera.main in Start. Rays into the 3D scene start from this camera at the screen
    /// position of a point on the tool.
    /// </summary>
    [Tooltip("记录3D主摄像机")]
    private Camera mMainCamera;
    /// <summary>
    /// First Camera found on this object or its parents (GetComponentInParent). It converts the
    /// tool's world position to screen pixels and the finger position back to world space.
    /// </summary>
    [Tooltip("记录UI摄像机")]
    private Camera mUICamera;
    [Tooltip("水平拖拽最大角度")]
    public float mDragHorAngle = 60.0f;

    /// <summary>
    /// Local position taken in Start. A normal release tweens the button back here, while
    /// ResetButtons moves it to local zero instead.
    /// </summary>
    [Tooltip("记录拖拽前的位置")]
    private Vector3 recordPos;
    /// <summary>
    /// Raises the button's draw depth on press and lowers it again in ResumeButton and
    /// ResetButtons.
    /// </summary>
    private GameHospitalChangeUIDepth selfChangeUIDepth;
    private UIDragScrollView selfDragScrollView;

    /// <summary>
    /// Child sprite whose name is read in Start and swapped while dragging. It must be assigned,
    /// because Start dereferences it.
    /// </summary>
    [Tooltip("按钮拖拽前的图片")]
    public UISprite targetChildSprite;
    /// <summary>
    /// All ParticleSystems under this button, collected in Start and played or stopped together.
    /// </summary>
    [Tooltip("按钮拖拽骨骼动画预设")]
    private ParticleSystem[] selfChildrenParticle;
    
    /// <summary>
    /// First UIPlayTween under this button, played once in ResetButtons after the completion move.
    /// </summary>
    private UIPlayTween selfUIPlayTween;

    /// <summary>
    /// True while no press is active. Update does nothing while it is true, and ResumeButton and
    /// ResetButtons read it to know whether the finger has already been lifted.
    /// </summary>
    private bool mIsDragEnd = true;
    /// <summary>
    /// Set to false by MessionCompleteProgress so Update stops moving and hit testing during the
    /// completion sequence.
    /// </summary>
    private bool mIsCanMove = true;
    /// <summary>
    /// Screen position at press time, used by Update to detect the first movement of at least one
    /// pixel.
    /// </summary>
    private Vector3 mCurScreenPos = Vector3.zero;
    /// <summary>
    /// World position the tool follows. It is set to the current position on press and recomputed
    /// from the touch point in OnDragItemUpdate.
    /// </summary>
    private Vector3 mTargetPos = Vector3.zero;
    /// <summary>
    /// Offset applied in the tool's own local space after it snaps to mTargetPos, so the tool sits
    /// shifted from the finger. TransformPoint includes the tool's rotation and scale.
    /// </summary>
    public Vector3 mOffSetPos = Vector3.zero;

    /// <summary>
    /// Time.time deadline for the next character animation trigger. For example, a trigger at
    /// Time.time 10.0 with a 0.967 step sets it to 10.967, and no new trigger fires until Time.time
    /// passes that value.
    /// </summary>
    private float mAnimDuration;
    /// <summary>
    /// Time.time deadline for the next looping effect (audio, shake water or particle burst) in the
    /// same cooldown style as mAnimDuration.
    /// </summary>
    private float mEffectDuration;
    /// <summary>
    /// Set to true at the end of ResetButtons. After that, AllToolMessage returns at once, no tip
    /// effect starts on press, and releases restore the button immediately.
    /// </summary>
    private bool mIsToolComplete = false;

    /// <summary>
    /// Caches components and cameras and registers the NGUI press and drag callbacks. The UI camera
    /// must be an ancestor and targetChildSprite must be set, or the later calls fail.
    /// </summary>
    void Start() {
        if(GameShowerSceneManager.SharedShowerController!=null) {
            mShowerController = GameShowerSceneManager.SharedShowerController;
        }
        recordPos = this.transform.localPosition;
        selfChangeUIDepth = this.transform.GetComponent<GameHospitalChangeUIDepth>();
        selfDragScrollView = this.transform.GetComponent<UIDragScrollView>();
        selfChildrenParticle = this.transform.GetComponentsInChildren<ParticleSystem>();
        selfUIPlayTween = this.transform.GetComponentInChildren<UIPlayTween>();
        // Status 0 is the normal draggable state; AllToolMessage sets 2 while completion runs.
        this.mSelfStatusIndex = 0;
        this.onNormalSpriteName = this.targetChildSprite.spriteName;
        this.mMainCamera = Camera.main;
        this.mUICamera = this.transform.GetComponentInParent<Camera>();
        // The press and drag handlers are attached through UIEventListener on this GameObject, so
        // the object needs a collider for NGUI to deliver touches to it.
        UIEventListener.Get(this.gameObject).onPress = OnPressItem;
        UIEventListener.Get(this.gameObject).onDrag = OnDragItemUpdate;
    }

    /// <summary>
    /// Runs each frame only while a press is active and movement is allowed. The first moved frame
    /// just switches the phase, and every following frame moves the tool and then runs the branch
    /// for selfToolType.
    /// </summary>
    void Update() {
        if(this.mIsCanMove == false) {
            return;
        }
        if(this.mIsDragEnd) {
            return;
        }
        switch(this.mUIDragDirection) {
            case UIDragDirection.None:
                // Pointer motion since the press. A squared length under 1 means it has moved less
                // than one pixel, so the frame is skipped and the tool stays put.
                Vector3 tDir = Input.mousePosition - this.mCurScreenPos;
                float tDirSqr = Vector3.SqrMagnitude(tDir);
                if(tDirSqr < 1.0f) {
                    return;
                }else {
                    // Switching here breaks out without moving, so the tool starts following the
                    // finger from the next frame.
                    this.mUIDragDirection = UIDragDirection.Horizontal;
                }
                break;
            case UIDragDirection.Horizontal:
                // Snap to the finger's world position first, then replace it with the offset point
                // computed in the tool's local frame. The order matters because TransformPoint
                // uses the position just set.
                this.transform.position = this.mTargetPos;
                this.transform.position = this.transform.TransformPoint(this.mOffSetPos);
                switch (selfToolType) {
                    // Comb: probes from a point offset by (-30, -19) in the tool's local space.
                    // Layer mask 1 limits the ray to colliders on layer 0. Leaves are consumed by
                    // GetHitDataMessage, and body contact only plays a move sound.
                    case ShowerToolType.Shower_MessionComb:
                        if (this.mSelfStatusIndex == 0) {
                            Vector3 tUIPosComb = this.transform.TransformPoint(new Vector3(-30.0f, -19.0f, 0.0f));
                            Vector3 tUIScreenPosComb = this.GetUIToScreenPos(this.mUICamera, tUIPosComb);
                            Ray tMainRayComb = this.mMainCamera.ScreenPointToRay(tUIScreenPosComb);
                            RaycastHit tMainHitComb;
                            if (Physics.Raycast(tMainRayComb, out tMainHitComb, Mathf.Infinity, 1)) {
                                GameShowerColliderData tColliderData = tMainHitComb.transform.GetComponent<GameShowerColliderData>();
                                if(tColliderData != null) {
                                    if(tColliderData.selfShowerColliderType == ShowerColliderType.LeafType) {
                                        // Cooldown of 0.967 seconds between animation triggers, so
                                        // dragging across many leaves does not restart the
                                        // animation every frame.
                                        if(mAnimDuration < Time.time) {
                                            mAnimDuration = Time.time + 0.967f;
                                            this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_UpdateSecond,WrapMode.Once);
                                        }
                                        // Plays on each leaf hit. The leaf is set to None in
                                        // GetHitDataMessage right after, so the same leaf does not
                                        // match LeafType on the next frame.
                                        this.mShowerController.PlayEffectAudio(GameAudioClipType.Shower_BrushDropAudio,false,true,0.8f);

                                        this.GetHitDataMessage(tColliderData,tMainHitComb.normal,tMainHitComb.point);
                                    } else if(tColliderData.selfShowerColliderType == ShowerColliderType.Body) {
                                        if(mEffectDuration < Time.time) {
                                            // The next move sound is allowed only after the length
                                            // returned for that clip, so the sound is not
                                            // restarted every frame while the comb rests on the
                                            // body.
                                            mEffectDuration = Time.time + this.mShowerController.GetEffectAudioLength(GameAudioClipType.Shower_BrushMoveAudio);
                                            this.mShowerController.PlayEffectAudio(GameAudioClipType.Shower_BrushMoveAudio,false,true,1.0f);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // Shampoo: the first active frame plays a start animation chosen by
                    // playLoopAnimIndex and marks the step. Body contact then drives animation,
                    // sound and bubbles every frame, and progress is reported only once the
                    // manager says all bubbles are open.
                    case ShowerToolType.Shower_MessionShampoo:
                        if (this.mSelfStatusIndex == 0)
                        {
                            // mIsShouldShowTip guards the start actions so they run once per drag.
                            // The release handler clears it so the next drag repeats them.
                            if(this.mIsShouldShowTip == false) {
                                this.mIsShouldShowTip = true;
                                if (this.mShowerController.playLoopAnimIndex == 0) {
                                    this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_StartFirst, WrapMode.Once);
                                }else {
                                    this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_StartSecond, WrapMode.Once);
                                }
                                this.mShowerController.SetCurMessionStep(this.selfToolType);
                            }
                            Vector3 tUIPosShampoo = this.transform.TransformPoint(Vector3.zero);
                            Vector3 tUIScreenPosShampoo = this.GetUIToScreenPos(this.mUICamera, tUIPosShampoo);
                            Ray tMainRayShampoo = this.mMainCamera.ScreenPointToRay(tUIScreenPosShampoo);
                            RaycastHit tMainHitShampoo;
                            // No layer mask is passed here, so the ray uses the default mask,
                            // unlike the other tools that pass a mask.
                            if (Physics.Raycast(tMainRayShampoo, out tMainHitShampoo, Mathf.Infinity)) {
                                GameShowerColliderData tColliderData = tMainHitShampoo.transform.GetComponent<GameShowerColliderData>();
                                if(tColliderData != null) {
                                    if(tColliderData.selfShowerColliderType == ShowerColliderType.Body) {
                                        if (this.mShowerController.playLoopAnimIndex == 0) {
                                            if (mAnimDuration < Time.time) {
                                                mAnimDuration = Time.time + 0.933f;
                                                this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_UpdateFirst,WrapMode.Once);
                                            }
                                        } else {
                                            if (mAnimDuration < Time.time) {
                                                mAnimDuration = Time.time + 0.967f;
                                                this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_UpdateSecond, WrapMode.Once);
                                            }
                                        }
                                        if (mEffectDuration < Time.time) {
                                            mEffectDuration = Time.time + this.mShowerController.GetEffectAudioLength(GameAudioClipType.Shower_ShampooMoveAudio);
                                            this.mShowerController.PlayEffectAudio(GameAudioClipType.Shower_ShampooMoveAudio,false,true,1.0f);
                                        }
                                        // Called every frame while over the body, with the tool's
                                        // current UI world position.
                                        this.mShowerController.NearBubble(this.transform.position);
                                        if (this.mShowerController.IsAllBubbleOpen()) {
                                            this.GetHitDataMessage(tColliderData,tMainHitShampoo.normal,tMainHitShampoo.point);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // Nozzle: the first active frame swaps the sprite, starts particles, the start
                    // animation and the work audio. Then every frame it removes bubbles near the
                    // tool, clamps height, sphere-casts from the spout offset and reports
                    // collisions once all bubbles are closed.
                    case ShowerToolType.Shower_MessionNozzle:
                        if (this.mSelfStatusIndex == 0)
                        {
                            if(this.mIsShouldShowTip == false) {
                                if(this.onDragedSpriteName != string.Empty) {
                                    this.targetChildSprite.spriteName = this.onDragedSpriteName;
                                    this.targetChildSprite.MakePixelPerfect();
                                }
                                this.mIsShouldShowTip = true;
                                this.PlayParticleEffect();
                                if (this.mShowerController.playLoopAnimIndex == 0) {
                                    this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_StartFirst,WrapMode.Once);
                                }else {
                                    this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_StartSecond, WrapMode.Once);
                                }
                                this.mShowerController.SetCurMessionStep(this.selfToolType);
                                this.mShowerController.PlayEffectAudio(GameAudioClipType.Shower_NozzleWorkAudio,true,false,1.0f);
                            }
                            // Runs before the hit test and regardless of what the cast hits, with
                            // radius 0.6 around the tool's current position.
                            this.mShowerController.DestoryBubbles(this.transform.position,0.6f);
                            Vector3 tLocalPosNozzle = this.transform.localPosition;
                            // Keeps local y within -400 to 340. For example, a finger that drags
                            // the tool to y 500 leaves it at 340. The clamp is applied after the
                            // offset snap, so it overrides the finger position.
                            tLocalPosNozzle.y = Mathf.Clamp(tLocalPosNozzle.y,-400,340);
                            this.transform.localPosition = tLocalPosNozzle;
                            //在Sphere投射的源点计算位置替换为鸭嘴口部位置的计算
                            Vector3 tUIPosNozzle = this.transform.TransformPoint(new Vector3(-135.0f,-140.0f,0.0f));
                            Vector3 tUIScreenPosNozzle = this.GetUIToScreenPos(this.mUICamera, tUIPosNozzle);
                            Ray tMainRayNozzle = this.mMainCamera.ScreenPointToRay(tUIScreenPosNozzle);
                            RaycastHit tMainHitNozzle;
                            // A sphere of radius 0.05 rather than a thin ray, so near misses still
                            // count. ~(1 << 13) hits every layer except layer 13.
                            if (Physics.SphereCast(tMainRayNozzle, 0.05f, out tMainHitNozzle, Mathf.Infinity, ~(1 << 13))) {
                                GameShowerColliderData tColliderData = tMainHitNozzle.transform.GetComponent<GameShowerColliderData>();
                                if(tColliderData != null) {
                                    if(tColliderData.selfShowerColliderType == ShowerColliderType.Body) {
                                        if(this.mEffectDuration < Time.time) {
                                            // Fixed 2.033 second gap between shake water effects
                                            // while the spray stays on the body.
                                            mEffectDuration = Time.time + 2.033f;
                                            this.mShowerController.PlayShakeWaterEffect();
                                        }
                                        if (this.mShowerController.playLoopAnimIndex == 0) {
                                            if (mAnimDuration < Time.time) {
                                                mAnimDuration = Time.time + 0.933f;
                                                this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_UpdateFirst, WrapMode.Once);
                                            }
                                        } else {
                                            if (mAnimDuration < Time.time) {
                                                mAnimDuration = Time.time + 0.967f;
                                                this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_UpdateSecond, WrapMode.Once);
                                            }
                                        }
                                        this.mShowerController.PlayDripEffect(true);
                                        // Collision progress is reported only after the manager
                                        // reports every bubble closed, so spraying before that
                                        // only plays effects.
                                        if (this.mShowerController.IsAllBubbleClose()) {
                                            this.GetCollideMessage(tColliderData);
                                        }
                                    }
                                }
                            }
                        }                        
                        break;
                    // Towel: same start pattern as shampoo, raycasting from the tool's origin with
                    // layer 13 excluded. Every frame on the body plays animation and sound under
                    // cooldowns and reports a collision.
                    case ShowerToolType.Shower_MessionTowel:
                        if(this.mSelfStatusIndex == 0) {
                            if(this.mIsShouldShowTip == false) {
                                this.mIsShouldShowTip = true;
                                if (this.mShowerController.playLoopAnimIndex == 0) {
                                    this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_StartFirst, WrapMode.Once);
                                }else {
                                    this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_StartSecond, WrapMode.Once);
                                }
                                this.mShowerController.SetCurMessionStep(this.selfToolType);
                            }
                            Vector3 tUIPosTowel = this.transform.TransformPoint(Vector3.zero);
                            Vector3 tUIScreenPosTowel = this.GetUIToScreenPos(this.mUICamera, tUIPosTowel);
                            Ray tMainRayTowel = this.mMainCamera.ScreenPointToRay(tUIScreenPosTowel);
                            RaycastHit tMainHitTowel;
                            if (Physics.Raycast(tMainRayTowel, out tMainHitTowel, Mathf.Infinity, ~(1 << 13))) {
                                GameShowerColliderData tColliderData = tMainHitTowel.transform.GetComponent<GameShowerColliderData>();
                                if(tColliderData != null) {
                                    if(tColliderData.selfShowerColliderType == ShowerColliderType.Body) {
                                        if (this.mShowerController.playLoopAnimIndex == 0) {
                                            if (mAnimDuration < Time.time) {
                                                mAnimDuration = Time.time + 0.933f;
                                                this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_UpdateFirst, WrapMode.Once);
                                            }
                                        } else {
                                            if (mAnimDuration < Time.time) {
                                                mAnimDuration = Time.time + 0.967f;
                                                this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_UpdateSecond, WrapMode.Once);
                                            }
                                        }
                                        if(mEffectDuration < Time.time) {
                                            mEffectDuration = Time.time + this.mShowerController.GetEffectAudioLength(GameAudioClipType.Shower_TowelWorkAudio);
                                            this.mShowerController.PlayEffectAudio(GameAudioClipType.Shower_TowelWorkAudio,false,true,1.0f);
                                        }
                                        // Reported every frame the towel is over the body.
                                        // AllToolMessage decides when the accumulated progress
                                        // counts as complete.
                                        this.GetCollideMessage(tColliderData);
                                    }
                                }
                            }
                        }
                        break;
                    // Blower: no start animation. The first active frame sets the dragged
                    // rotation, starts the particles and plays the work audio, then a sphere cast
                    // from a local offset of (-120, -18) looks for the body.
                    case ShowerToolType.Shower_MessionBlower:
                        if(this.mSelfStatusIndex == 0)
                        {
                            if(this.mIsShouldShowTip == false) {
                                this.transform.localEulerAngles = this.onDragedEular;
                                this.mIsShouldShowTip = true;
                                this.PlayParticleEffect();
                                this.mShowerController.SetCurMessionStep(this.selfToolType);
                                this.mShowerController.PlayEffectAudio(GameAudioClipType.Shower_BlowerWorkAudio,true,false,1.0f);
                            }
                            //Blower的检测为Sphere
                            Vector3 tPosBlower = this.transform.TransformPoint(new Vector3(-240 * 0.5f,-36 * 0.5f,0.0f)); 
                            Vector3 tUIScreenPosBlower = this.GetUIToScreenPos(this.mUICamera, tPosBlower);
                            Ray tMainRayBlower = this.mMainCamera.ScreenPointToRay(tUIScreenPosBlower);
                            RaycastHit tMainHitBlower;
                            if (Physics.SphereCast(tMainRayBlower, 0.01f, out tMainHitBlower, Mathf.Infinity, ~(1 << 13))) {
                                GameShowerColliderData tColliderData = tMainHitBlower.transform.GetComponent<GameShowerColliderData>();
                                if(tColliderData != null) {
                                    if(tColliderData.selfShowerColliderType == ShowerColliderType.Body) {
                                        if(this.mAnimDuration < Time.time) {
                                            // Longer 1.5 second cooldown between blower animation
                                            // triggers than the 0.933 or 0.967 used by the other
                                            // tools.
                                            mAnimDuration = Time.time + 1.5f;
                                            this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_Blower, WrapMode.Once);
                                        }
                                        this.GetCollideMessage(tColliderData);
                                    }
                                }
                            }
                        }
                        break;
                    // Brush: like the comb, but probes from (-40, 0), consumes Hair colliders
                    // instead of leaves, and chooses between two animations by playLoopAnimIndex.
                    // Its start animation is played on press, not here.
                    case ShowerToolType.Shower_MessionBrush:
                        if(this.mSelfStatusIndex == 0) {
                            Vector3 tUIPosBrush = this.transform.TransformPoint(new Vector3(-40.0f, 0.0f, 0.0f));
                            Vector3 tUIScreenPosBrush = this.GetUIToScreenPos(this.mUICamera, tUIPosBrush);
                            Ray tMainRayBrush = this.mMainCamera.ScreenPointToRay(tUIScreenPosBrush);
                            RaycastHit tMainHitBrush;
                            if (Physics.Raycast(tMainRayBrush, out tMainHitBrush, Mathf.Infinity, 1)) {
                                GameShowerColliderData tColliderData = tMainHitBrush.transform.GetComponent<GameShowerColliderData>();
                                if(tColliderData != null) {
                                    if(tColliderData.selfShowerColliderType == ShowerColliderType.Hair) {
                                        if (this.mShowerController.playLoopAnimIndex == 0) {
                                            if (mAnimDuration < Time.time) {
                                                mAnimDuration = Time.time + 0.933f;
                                                this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_UpdateFirst, WrapMode.Once);
                                            }
                                        } else {
                                            if (mAnimDuration < Time.time) {
                                                mAnimDuration = Time.time + 0.967f;
                                                this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_UpdateSecond, WrapMode.Once);
                                            }
                                        }
                                        // Plays once per hair collider for the same reason as the
                                        // comb's leaf sound: GetHitDataMessage sets the collider
                                        // to None on this frame.
                                        this.mShowerController.PlayEffectAudio(GameAudioClipType.Shower_BrushDropAudio,false,true,0.8f);
                                        this.GetHitDataMessage(tColliderData,tMainHitBrush.normal,tMainHitBrush.point);
                                    }
                                    else if(tColliderData.selfShowerColliderType == ShowerColliderType.Body) {
                                        if(mEffectDuration < Time.time) {
                                            mEffectDuration = Time.time + this.mShowerController.GetEffectAudioLength(GameAudioClipType.Shower_BrushMoveAudio);
                                            this.mShowerController.PlayEffectAudio(GameAudioClipType.Shower_BrushMoveAudio,false,true,1.0f);
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // Flour: start pattern as for shampoo. On the body it reports hit data every
                    // frame, and it plays particles and audio in bursts separated by a random 0.4
                    // to 0.7 seconds.
                    case ShowerToolType.Shower_MessionFlour:
                        if(this.mSelfStatusIndex == 0) {
                            if(this.mIsShouldShowTip == false) {
                                this.mIsShouldShowTip = true;
                                if (this.mShowerController.playLoopAnimIndex == 0) {
                                    this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_StartFirst, WrapMode.Once);
                                }else {
                                    this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_StartSecond, WrapMode.Once);
                                }
                                this.mShowerController.SetCurMessionStep(this.selfToolType);
                            }
                            Vector3 tUIPosFlour = this.transform.TransformPoint(new Vector3(-25.0f, 0.0f, 0.0f));
                            Vector3 tUIScreenPosFlour = this.GetUIToScreenPos(this.mUICamera, tUIPosFlour);
                            Ray tMainRayFlour = this.mMainCamera.ScreenPointToRay(tUIScreenPosFlour);
                            RaycastHit tMainHitFlour;
                            if (Physics.Raycast(tMainRayFlour, out tMainHitFlour, Mathf.Infinity, ~(1 << 13))) {
                                GameShowerColliderData tColliderData = tMainHitFlour.transform.GetComponent<GameShowerColliderData>();
                                if(tColliderData != null) {
                                    if(tColliderData.selfShowerColliderType == ShowerColliderType.Body) {
                                        if (this.mShowerController.playLoopAnimIndex == 0) {
                                            if (mAnimDuration < Time.time) {
                                                mAnimDuration = Time.time + 0.933f;
                                                this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_UpdateFirst, WrapMode.Once);
                                            }
                                        } else {
                                            if (mAnimDuration < Time.time) {
                                                mAnimDuration = Time.time + 0.967f;
                                                this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_UpdateSecond, WrapMode.Once);
                                            }
                                        }
                                        if(mEffectDuration < Time.time) {
                                            // Random.Range with floats returns a value between the
                                            // two bounds, so bursts are irregular rather than on a
                                            // fixed beat.
                                            mEffectDuration = Time.time + UnityEngine.Random.Range(0.4f, 0.7f);
                                            this.PlayParticleEffect();
                                            this.mShowerController.PlayEffectAudio(GameAudioClipType.Shower_FlourWorkAudio,false,true,1.0f);
                                        }
                                        this.GetHitDataMessage(tColliderData,tMainHitFlour.normal,tMainHitFlour.point);
                                    }
                                }
                            }
                        }
                        break;
                    // Perfume: same flow as flour, but probes from (-30, 51) and spaces bursts by
                    // a random 0.5 to 0.8 seconds.
                    case ShowerToolType.Shower_MessionPerfume:
                        if(this.mSelfStatusIndex == 0) {
                            if(this.mIsShouldShowTip == false) {
                                this.mIsShouldShowTip = true;
                                if (this.mShowerController.playLoopAnimIndex == 0) {
                                    this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_StartFirst, WrapMode.Once);
                                }else {
                                    this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_StartSecond, WrapMode.Once);
                                }
                                this.mShowerController.SetCurMessionStep(this.selfToolType);
                            }
                            Vector3 tUIPosPerfume = this.transform.TransformPoint(new Vector3(-30.0f,51.0f,0.0f));
                            Vector3 tUIScreenPosPerfume = this.GetUIToScreenPos(this.mUICamera, tUIPosPerfume);
                            Ray tMainRayPerfume = this.mMainCamera.ScreenPointToRay(tUIScreenPosPerfume);
                            RaycastHit tMainHitPerfume;
                            if(Physics.Raycast(tMainRayPerfume, out tMainHitPerfume, Mathf.Infinity, ~(1 << 13))) {
                                GameShowerColliderData tColliderData = tMainHitPerfume.transform.GetComponent<GameShowerColliderData>();
                                if(tColliderData != null) {
                                    if(tColliderData.selfShowerColliderType == ShowerColliderType.Body) {
                                        if (this.mShowerController.playLoopAnimIndex == 0) {
                                            if (mAnimDuration < Time.time) {
                                                mAnimDuration = Time.time + 0.933f;
                                                this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_UpdateFirst, WrapMode.Once);
                                            }
                                        } else {
                                            if (mAnimDuration < Time.time) {
                                                mAnimDuration = Time.time + 0.967f;
                                                this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_UpdateSecond, WrapMode.Once);
                                            }
                                        }
                                        if(mEffectDuration < Time.time) {
                                            mEffectDuration = Time.time + UnityEngine.Random.Range(0.5f, 0.8f);
                                            this.PlayParticleEffect();
                                            this.mShowerController.PlayEffectAudio(GameAudioClipType.Shower_PerfumeWorkAudio,false,true,1.0f);
                                        }
                                        this.GetHitDataMessage(tColliderData,tMainHitPerfume.normal,tMainHitPerfume.point);
                                    }
                                }
                            }
                        }
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// 拖拽前按钮按下
    /// </summary>
    /// <param name="pObj"></param>
    /// <param name="pIsDown"></param>
    private void OnPressItem(GameObject pObj, bool pIsDown) {
        // On press it plays a tap sound, disables the collider, records the start positions,
        // raises the depth, enables the manager's shield and applies the dragged scale and
        // rotation. On release it either tweens home (status 0) or waits for the completion reset
        // (status 2).
        if(pIsDown) {
            this.mShowerController.PlayEffectAudio(GameAudioClipType.Shower_TapBubbleAudio,false,true,1.0f);
            this.mIsDragEnd = false;
            // The collider stays off for the whole drag. ResumeButton, ResetButtons or the
            // completed-release path turn it back on.
            this.GetComponent<Collider>().enabled = false;
            this.mShowerController.SetCurMessionStep(this.selfToolType);
            this.mCurScreenPos = Input.mousePosition;
            this.mTargetPos = this.transform.position;
            this.selfChangeUIDepth.ChangeUIDepth(true);
            //这里的关闭与开启，还是由Item所决定的
            this.mShowerController.SetToolShieldActive(true);
            this.mUIDragDirection = UIDragDirection.None;
            this.transform.localScale = this.onDragedScale;
            this.transform.localEulerAngles = this.onDragedEular;
            // Integer Random.Range excludes its upper bound, so this picks 0 or 1. The branches
            // read it to choose between the First and Second animation sets.
            this.mShowerController.playLoopAnimIndex = UnityEngine.Random.Range(0, 2);
            // Comb and brush are left out here. They start their own tip arrow below instead, and
            // no tip effect starts once the tool is complete.
            if(this.selfToolType != ShowerToolType.Shower_MessionComb && this.selfToolType != ShowerToolType.Shower_MessionBrush) {
                if(this.mIsToolComplete == false) {
                    StartCoroutine(this.mShowerController.ShowerToolsTipData.StartTipEffect());
                }
            }
            switch (this.selfToolType)
            {
                // Comb and brush have no start block in Update, so their one-time start actions
                // run here on press.
                case ShowerToolType.Shower_MessionComb:
                    if(this.mIsShouldShowTip == false) {
                        StartCoroutine(this.mShowerController.ShowerTipArrawEffect(false));
                        this.mIsShouldShowTip = true;
                        this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_StartSecond, WrapMode.Once);
                        this.mShowerController.SetCurMessionStep(this.selfToolType);
                    }
                    break;
                case ShowerToolType.Shower_MessionBrush:
                    if(this.mIsShouldShowTip == false) {
                        StartCoroutine(this.mShowerController.ShowerTipArrawEffect(true));
                        this.mIsShouldShowTip = true;
                        if (this.mShowerController.playLoopAnimIndex == 0) {
                            this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_StartFirst, WrapMode.Once);
                        }else {
                            this.mShowerController.PlayCurAnimation(GameCharacterAnimType.Shower_StartSecond, WrapMode.Once);
                        }
                        this.mShowerController.SetCurMessionStep(this.selfToolType);
                    }
                    break;
            }
        } else {
            // Status 0 undoes the drag state. If start actions ran in this drag, it also stops
            // tip, sprite, particle and audio effects and clears the step. It then tweens home
            // over 0.3 seconds and restores the button when the tween ends.
            switch (this.mSelfStatusIndex) {
                case 0:
                    this.transform.localScale = this.onNormalScale;
                    this.transform.localEulerAngles = this.onNormalEular;
                    this.mShowerController.ShowerToolsTipData.StopTipEffect();
                    if(mIsShouldShowTip) {
                        this.mIsShouldShowTip = false;
                        mShowerController.StopShowerTipEffect();
                        if(this.onNormalSpriteName != string.Empty) {
                            this.targetChildSprite.spriteName = this.onNormalSpriteName;
                            this.targetChildSprite.MakePixelPerfect();
                        }
                        this.mShowerController.GetToolDragEndMessage(this.selfToolType);
                        this.mShowerController.SetCurMessionStep(ShowerToolType.None);
                        if(this.selfChildrenParticle != null) {
                            this.StopParticleEffect();
                        }
                        this.mShowerController.StopEffectAudio();
                    }
                    iTween.MoveTo(this.gameObject,
                        iTween.Hash("position", this.recordPos, "islocal", true, "time", 0.3f));
                    // Called with the same 0.3 seconds as the tween, so the collider and depth
                    // come back once the button is home.
                    this.Invoke("ResumeButton",0.3f);
                    break;
                // Status 2 means AllToolMessage started completion during this drag. ResetButtons
                // handles the movement, and only the flags are cleared after 0.4 seconds.
                case 2:
                    this.Invoke("ResumeFinishedButton",0.4f);
                    break;
            }
            this.mIsDragEnd = true;
            // Once complete, the release restores interaction at once instead of waiting for an
            // invoke, and resets the status to 0 so later drags take the normal path.
            if(this.mIsToolComplete) {
                this.mIsShouldShowTip = false;
                this.GetComponent<Collider>().enabled = true;
                this.mShowerController.SetToolShieldActive(false);
                this.mSelfStatusIndex = 0;
                this.mIsCanMove = true;
            }
        }
    }

    /// <summary>
    /// 拖拽过程中更新
    /// </summary>
    /// <param name="pObj"></param>
    /// <param name="pPos"></param>
    private void OnDragItemUpdate(GameObject pObj,Vector2 pPos) {
        // Uses NGUI's current touch position rather than the drag delta. With a depth of 0, it is
        // converted through the UI camera into the world position that Update snaps the tool to.
        Vector3 tFingerPos = new Vector3(UICamera.currentTouch.pos.x,UICamera.currentTouch.pos.y,0.0f);
        this.mTargetPos = this.GetScreenToUIWorldPos(tFingerPos);
    }

    /// <summary>
    /// 回归原位置
    /// </summary>
    private void ResumeButton() {
        // A new press within the 0.3 seconds sets mIsDragEnd to false. Returning here keeps the
        // collider off and the depth raised for that new drag.
        if(this.mIsDragEnd == false) {
            return;
        }
        this.GetComponent<Collider>().enabled = true;
        selfChangeUIDepth.ChangeUIDepth(false);
        mShowerController.SetToolShieldActive(false);
        this.mUIDragDirection = UIDragDirection.None;
    }

    /// <summary>
    /// 完成状态回归初始化
    /// </summary>
    private void ResumeFinishedButton()
    {
        // Runs 0.4 seconds after a release that happened during completion, returning the status
        // to 0 and allowing the start actions again.
        this.mSelfStatusIndex = 0;
        this.mIsShouldShowTip = false;
    }

    /// <summary>
    /// 碰撞发送的消息
    /// @牵扯泡泡碰撞处理
    /// </summary>
    private void GetCollideMessage(GameShowerColliderData pData) {
        // A LeafType collider is set to None before its leaf drops, so it is handled once. Every
        // call then reports the tool to the manager and checks completion. In the shown callers it
        // is reached only with Body colliders.
        switch (pData.selfShowerColliderType) {
            case ShowerColliderType.LeafType:
                pData.selfShowerColliderType = ShowerColliderType.None;
                this.LeafFallEffect(pData.transform);
                break;
            default:
                break;
        }
        this.mShowerController.GetShowerToolMessage(this.selfToolType,this.mIsToolComplete);
        AllToolMessage(this.selfToolType);
    }

    /// <summary>
    /// 射线碰撞发送的信息
    /// @牵扯对应梳子抓取碰撞处理
    /// </summary>
    private void GetHitDataMessage(GameShowerColliderData pData,Vector3 pHitNormal,Vector3 pHitPoint) {
        // Body hits pass the hit normal and point to the manager. Leaf and Hair hits also set the
        // collider to None so it cannot be counted twice, call DisableTipArraw (false for leaves,
        // true for hair) and drop the object. Other types send nothing.
        switch (pData.selfShowerColliderType) {
            case ShowerColliderType.Body:
                this.mShowerController.GetShowerToolHitDataMessage(this.selfToolType,pHitNormal,pHitPoint,this.mIsToolComplete);
                AllToolMessage(this.selfToolType);
                break;
            case ShowerColliderType.LeafType:
                pData.selfShowerColliderType = ShowerColliderType.None;
                this.mShowerController.DisableTipArraw(pData.gameObject,false);
                this.LeafFallEffect(pData.transform);
                this.mShowerController.GetShowerToolHitDataMessage(this.selfToolType,pHitNormal,pHitPoint,this.mIsToolComplete);
                this.AllToolMessage(this.selfToolType);
                break;
            case ShowerColliderType.Hair:
                pData.selfShowerColliderType = ShowerColliderType.None;
                this.mShowerController.DisableTipArraw(pData.gameObject,true);
                this.LeafFallEffect(pData.transform);
                this.mShowerController.GetShowerToolHitDataMessage(this.selfToolType,pHitNormal,pHitPoint,this.mIsToolComplete);
                this.AllToolMessage(this.selfToolType);
                break;
        }
    }

    /// <summary>
    /// 各个道具清洗完毕的处理
    /// </summary>
    private void AllToolMessage(ShowerToolType pTargetToolType) {
        // Completion rule per tool: the comb needs leafMessionCompleteNum exactly 7, the brush
        // needs hairMessionCompleteNum exactly 5, and the others need their progress value exactly
        // 1.0f. The first four tools add to the first-page count and the last four to the
        // second-page count.
        if(this.mIsToolComplete) return;
        bool isShouldComplete = false;
        switch (pTargetToolType) {
            case ShowerToolType.Shower_MessionComb:
                if (this.mShowerController.leafMessionCompleteNum == 7) {
                    isShouldComplete = true;
                    this.mShowerController.showerToolsFirstPageFinishedNum += 1;
                }
                break;
            case ShowerToolType.Shower_MessionShampoo:
                if(this.mShowerController.shampooProgressValue == 1.0f) {
                    isShouldComplete = true;
                    this.mShowerController.showerToolsFirstPageFinishedNum += 1;
                }
                break;
            case ShowerToolType.Shower_MessionNozzle:
                if(this.mShowerController.nozzleProgressValue == 1.0f) {
                    isShouldComplete = true;
                    this.mShowerController.showerToolsFirstPageFinishedNum += 1;
                }
                break;
            case ShowerToolType.Shower_MessionTowel:
                if(this.mShowerController.towelProgressValue == 1.0f) {
                    isShouldComplete = true;
                    this.mShowerController.showerToolsFirstPageFinishedNum += 1;
                }
                break;
            case ShowerToolType.Shower_MessionBlower:
                if(this.mShowerController.blowerProgressValue == 1.0f) {
                    isShouldComplete = true;
                    this.mShowerController.showerToolsSecondPageFinishedNum += 1;
                }
                break;
            case ShowerToolType.Shower_MessionBrush:
                if (this.mShowerController.hairMessionCompleteNum == 5) {
                    isShouldComplete = true;
                    this.mShowerController.showerToolsSecondPageFinishedNum += 1;
                }
                break;
            case ShowerToolType.Shower_MessionFlour:
                if(this.mShowerController.flourProgressValue == 1.0f) {
                    isShouldComplete = true;
                    this.mShowerController.showerToolsSecondPageFinishedNum += 1;
                }
                break;
            case ShowerToolType.Shower_MessionPerfume:
                if(this.mShowerController.perfumeProgressValue == 1.0f) {
                    isShouldComplete = true;
                    this.mShowerController.showerToolsSecondPageFinishedNum += 1;
                }
                break;
        }
        // When complete, status 2 stops the Update branches, which all check for status 0, and
        // sends the release path to ResumeFinishedButton while the completion sequence runs.
        if(isShouldComplete == false) return;
        this.mSelfStatusIndex = 2;
        StartCoroutine(this.MessionCompleteProgress(pTargetToolType));
    }

    /// <summary>
    /// MessionComplete进度条执行
    /// </summary>
    /// <returns></returns>
    private IEnumerator MessionCompleteProgress(ShowerToolType pTempType) {
        // Stops the tool from following the finger and stops the current effect audio before the
        // completion visuals. The comb queues a single-complete animation back to idle, and flour
        // starts the manager's face material coroutine by name.
        this.mIsCanMove = false;
        this.mShowerController.StopEffectAudio();
        switch (pTempType) {
            case ShowerToolType.Shower_MessionComb:
                this.mShowerController.PlayCurAnimationQueue(GameCharacterAnimType.Shower_SingelCompleteOnce, GameCharacterAnimType.Common_Idle, false);
                break;
            case ShowerToolType.Shower_MessionFlour:
                this.mShowerController.StartCoroutine("FaceRedMaterialChange");
                break;
        }
        yield return new WaitForEndOfFrame();
        // Waits for ResetButtons to finish, including its 0.3 second move, before clearing the
        // current step.
        yield return StartCoroutine(this.ResetButtons());
        this.mShowerController.SetCurMessionStep(ShowerToolType.None);
    }

    /// <summary>
    /// 取消当前item的显示状态
    /// </summary>
    /// <returns></returns>
    private IEnumerator ResetButtons() {
        // Restores scale, rotation, sprite and particles and tells the manager the drag ended. It
        // then moves the button to local zero over 0.3 seconds and plays the completion particle,
        // sound and tween there.
        this.transform.localScale = this.onNormalScale;
        this.transform.localEulerAngles = this.onNormalEular;
        if(this.onNormalSpriteName != string.Empty) {
            this.targetChildSprite.spriteName = this.onNormalSpriteName;
            this.targetChildSprite.MakePixelPerfect();
        }
        if(this.selfChildrenParticle != null)
            this.StopParticleEffect();
        this.mShowerController.GetToolDragEndMessage(this.selfToolType);
        iTween.MoveTo(this.gameObject,
        iTween.Hash("position", Vector3.zero, "islocal", true, "time", 0.3f, "easetype", iTween.EaseType.easeOutQuad));
        yield return new WaitForSeconds(0.3f);
        this.selfChangeUIDepth.ChangeUIDepth(false);
        this.mShowerController.PlayTaskCompleteParticleEffect(this.transform.position,false);
        this.mShowerController.PlayEffectAudio(GameAudioClipType.Hospital_MessionCompleteAudio,false,true,1.0f);
        this.selfUIPlayTween.Play(true);
        // If the finger was lifted during the move, interaction is restored here. Otherwise the
        // release handler does it, since mIsToolComplete is true by then.
        if (mIsDragEnd) {
            this.mShowerController.SetToolShieldActive(false);
            this.GetComponent<Collider>().enabled = true;
            this.mSelfStatusIndex = 0;
            this.mIsCanMove = true;
            this.mIsShouldShowTip = false;
        }
        this.mIsToolComplete = true;
        this.mShowerController.showerAllMessionCompleteNum++;
        this.mShowerController.GetMessionCompleteMessage(this.selfToolType);
        // When the manager's total reaches 8, it waits 0.15 seconds, starts SwitchToEndFlowMode by
        // name on the manager and skips the page move.
        if ( this.mShowerController.showerAllMessionCompleteNum == 8 ) {
            yield return new WaitForSeconds( 0.15f);
            //进入海浪升到台面界面
            this.mShowerController.StartCoroutine("SwitchToEndFlowMode");
            yield break;
        }
        // A first-page count of 4 moves the tool page to (0, -770, 0). Otherwise a second-page
        // count of 4 moves it back to zero. The first page is checked first, so when both counts
        // are 4 only the first move happens.
        if(this.mShowerController.showerToolsFirstPageFinishedNum == 4) {
            this.mShowerController.MoveToolPage(new Vector3(0.0f, -770.0f, 0.0f));
        } else if(this.mShowerController.showerToolsSecondPageFinishedNum == 4) {
            this.mShowerController.MoveToolPage(Vector3.zero);
        }
    }

    /// <summary>
    /// Sets the manager's progress value for the given tool back to 0. The comb has no case here,
    /// and the brush case resets brushProgressValue.
    /// </summary>
    private void ResetCurToolTypeProgressValue(ShowerToolType pToolType) {
        switch (pToolType) {
            case ShowerToolType.Shower_MessionShampoo:
                this.mShowerController.shampooProgressValue = 0.0f;
                break;
            case ShowerToolType.Shower_MessionNozzle:
                this.mShowerController.nozzleProgressValue = 0.0f;
                break;
            case ShowerToolType.Shower_MessionTowel:
                this.mShowerController.towelProgressValue = 0.0f;
                break;
            case ShowerToolType.Shower_MessionBlower:
                this.mShowerController.blowerProgressValue = 0.0f;
                break;
            case ShowerToolType.Shower_MessionBrush:
                this.mShowerController.brushProgressValue = 0.0f;
                break;
            case ShowerToolType.Shower_MessionFlour:
                this.mShowerController.flourProgressValue = 0.0f;
                break;
            case ShowerToolType.Shower_MessionPerfume:
                this.mShowerController.perfumeProgressValue = 0.0f;
                break;
        }
    }

    private bool selfCompleteStatus {
        get;
        set;
    }

    /// <summary>
    /// Detaches the object so it no longer moves with the character, adds a Rigidbody so physics
    /// takes over, pushes it with an impulse of 0.8 along its forward axis and destroys it one
    /// second later.
    /// </summary>
    private void LeafFallEffect(Transform pLeafTrans) {
        pLeafTrans.parent = null;
        Rigidbody tSelfRigidBody = pLeafTrans.gameObject.AddComponent<Rigidbody>();
        tSelfRigidBody.AddForce(pLeafTrans.forward * 0.8f,ForceMode.Impulse);
        Destroy(pLeafTrans.gameObject,1.0f);
    }

    #region Calculate Function

    /// <summary>
    /// 将UICamera的位置转换到屏幕空间坐标
    /// </summary>
    /// <param name="pCamera"></param>
    /// <param name="pPos"></param>
    /// <returns></returns>
    private Vector3 GetUIToScreenPos(Camera pCamera,Vector3 pPos) {
        // The result is in screen pixels, and the callers feed it to the main camera's
        // ScreenPointToRay. This lines up a point on the UI tool with what lies beneath it in the
        // 3D scene.
        Vector3 tScreenPos = pCamera.WorldToScreenPoint(pPos);
        return tScreenPos;
    }

    /// <summary>
    /// 通过Main摄像机进行射线检测
    /// </summary>
    /// <param name="pScreenPos"></param>
    /// <returns></returns>
    private GameObject GetMainCameraScreenRay(Vector3 pScreenPos) {
        // Casts against all default layers and returns the hit object, or null when nothing is
        // hit.
        Ray tMainRay = this.mMainCamera.ScreenPointToRay(pScreenPos);
        RaycastHit tMainHit;
        if (Physics.Raycast(tMainRay, out tMainHit, Mathf.Infinity)) {
            return tMainHit.transform.gameObject;
        } else {
            return null;
        }
    }

    private Vector3 GetScreenToUIWorldPos(Vector3 pPos) {
        Vector3 Position = this.mUICamera.ScreenToWorldPoint(pPos);
        return Position;
    }
    #endregion

    /// <summary>
    /// Readable from outside. The values set in this class are 0 for normal and 2 for completing.
    /// </summary>
    public int mSelfStatusIndex {
        get;
        set;
    }

    /// <summary>
    /// Per-drag guard for the one-time start actions. It is set by Update or OnPressItem and
    /// cleared on release or completion.
    /// </summary>
    private bool mIsShouldShowTip {
        get;
        set;
    }

    private bool mIsPlayAnim {
        get;
        set;
    }

    /// <summary>
    /// 播放按钮相关的粒子效果
    /// </summary>
    public void PlayParticleEffect() {
        // The null check covers the array before Start fills it. An empty array simply plays
        // nothing.
        if(this.selfChildrenParticle != null) {
            foreach(ParticleSystem tParapeicle in this.selfChildrenParticle) {
                tParapeicle.Play();
            }
        }
    }

    /// <summary>
    /// 停止按钮相关的粒子效果
    /// </summary>
    public void StopParticleEffect() {
        if(this.selfChildrenParticle != null) {
            foreach(ParticleSystem tParticle in this.selfChildrenParticle) {
                tParticle.Stop();
            }
        }
    }
}
