/*
 * Runs a screen where the player picks the best of three pictures and saves it. Start hides the
 * buttons, picks a random judge icon, routes item clicks to SelectItem and plays an entrance
 * coroutine that ends by selecting the first item. Every selection goes through SelectItembyId,
 * which takes a 1-based id, lifts the chosen frame's draw depth above the others, swaps its frame
 * sprite and scales it up while the previous choice scales back. HideSelectUI then clears the
 * unchosen items, centres the chosen one with particles and reveals save and confirm. SaveSlectPci
 * logs an event and writes itemTextures[selectIndex] as a PNG before asking the plugin manager to
 * add it to the album.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CoverSceneSelectBestCoverUI : MonoBehaviour
{
	// --------------- Property -----------------
	// 物件遮罩层级
	const int depth = 4;
	// item列表
	public List<GameObject> items;
	// 截图贴图列表
	public List<UITexture> itemTextures;
	// 保存按钮
	public GameObject downLoad;
	// 选择状态下，左上角选择按钮
	public GameObject selectBut;
	// 保存状态下，左上角确定按钮
	public GameObject sureBut;
	// 对话框
	public GameObject talkPanel;
	// 对话框npc图标
	public UISprite NpcIcon;
	// 对话框文字
	public UILabel talkContent;
	// 选择后的粒子特效
	public GameObject SelectParticle;

	// 所有npc名称
	string[] mAllNpcName = new string[] {"covershoot_jury1","covershoot_jury2","covershoot_jury3"};

	/// <summary>
	/// The item currently scaled up, and selectIndex is its 0-based position. It stays null until
	/// the first selection, and SelectItem compares against it to ignore repeat clicks.
	/// HideSelectUI and SavePic read selectIndex.
	/// </summary>
	[HideInInspector]
	public GameObject curselectItem;
	// 选择索引位置
	[HideInInspector]
	public int selectIndex;

	// --------------- Private  -----------------
	// 应用主控制器
	private GameMainController mMainController;
	// 应用插件控制器
	private GamePluginManager mPluginManager;
	// 贴图保存的回调
	public VoidDelegate OnSavePicCallBack;

	
	// 选择状态
	enum Status
	{
		Select,
		Download,
	}

	/// <summary>
	/// Parameterless callback type used for OnSavePicCallBack.
	/// </summary>
	public delegate void VoidDelegate();

	/// <summary>
	/// A newly selected item grows to 1.1 and the previously selected one shrinks to 0.9, not 1,
	/// both over 0.3 s.
	/// </summary>
	Vector3 selectsize = Vector3.one*1.1f;
	Vector3 normalSize = Vector3.one*0.9f;

	/// <summary>
	/// Frame sprite names swapped in by SelectItembyId for the unselected and selected states.
	/// </summary>
	string normalstatus = "covershoot_kuang1";
	string slectstatus = "covershoot_kuang2";

	// 统计截图
	string Flurry_completed = "CoverShoot_completed";

	#region life
	// Use this for initialization
	void Start ()
	{
		// Shared controllers are cached here; SavePic fetches the plugin manager again if it is
		// still null.
		mMainController = GameMainController.SharedController;
		mPluginManager = GamePluginManager.ShareManager;

		// InitUI must run before the entrance coroutine so the three buttons start at zero scale
		// and appear only when tweened up.
		InitUI();
		foreach(var item in items)
		{
			// Every item sends clicks to SelectItem, which reads the item's number from the
			// object's name.
			UIEventListener.Get(item).onClick = SelectItem;
		}
		
		StartCoroutine(showAppear());
	}

	// 根据点击的位置选择item
	public void SelectItembyId(int index)
	{
		// The id is 1-based, so with 3 items only 1 to 3 change the selection. Zero, negative and
		// too-large values return without touching anything.
		if(index<=0||index>items.Count)
		{
			return;
		}
		// 从索引0开始计算
		index--;
		// 首先设置选中和未选中亮片的状态
		for(int i=0;i<items.Count;i++)
		{
			if(index==i)
			{
				items[i].GetComponent<UISprite>().spriteName = slectstatus;
				// The selected item uses the slot above the highest unselected depth, so it always
				// overlaps its neighbours.
				items[i].GetComponent<UISprite>().depth = depth + 2*items.Count;
				itemTextures[i].depth = depth + 2*items.Count + 1;

			}
			else
			{
				items[i].GetComponent<UISprite>().spriteName = normalstatus;
				items[i].GetComponent<UISprite>().depth = depth + 2*i;
				itemTextures[i].depth = depth + 2*i + 1;
			}

		}
		// 首先还原之前选择的key的scale
		if(curselectItem!=null)
		{
			// The previous item shrinks back before the new one grows, so only one item is
			// enlarged.
			iTween.ScaleTo(curselectItem,normalSize,0.3f);
		}
		curselectItem = items[index];
		selectIndex = index;
		iTween.ScaleTo(curselectItem,selectsize,0.3f);
	}

	void SelectItem(GameObject go)
	{
		// Clicking the item that is already selected does nothing, so its scale tween is not
		// restarted.
		if(go.Equals(curselectItem))
			return;
		// 名称后缀数字
		string name = go.name;
		// The id is the text after the last underscore. For example, "item_2" gives 2, which
		// SelectItembyId turns into index 1. A suffix that is not an integer makes int.Parse throw
		// a FormatException.
		int id = int.Parse(name.Substring(name.LastIndexOf("_")+1));
		SelectItembyId(id);
	}
#endregion

	void InitUI()
	{
		// 随机选择一个npc的头像
		int index = UnityEngine.Random.Range(0,mAllNpcName.Length);
		// The integer Random.Range excludes its upper bound, giving index 0 to 2.
		NpcIcon.spriteName = mAllNpcName[index];

		// Zero scale keeps the buttons active but invisible, so a later ScaleTo to one reveals
		// them.
		downLoad.transform.localScale = Vector3.zero;
		sureBut.transform.localScale = Vector3.zero;
		selectBut.transform.localScale = Vector3.zero;
	}

	// 首次出现动画，不断出现三张item
	IEnumerator showAppear()
	{
		// 出现对话框
		iTween.MoveTo(talkPanel,iTween.Hash("y",0,"islocal", true,"time",0.8f));
		// Staggered 0.2 s waits let each element start sliding while the earlier tweens are still
		// running.
		yield return new WaitForSeconds(0.2f);
		// 出现npc说话的内容
		talkContent.text = Localization.Get("txt_covershoot_choose_thebest");
		// 出现三张图片
		iTween.MoveTo(items[0],iTween.Hash("y", 100, "easeType", iTween.EaseType.easeOutBack,"islocal", true,"time",0.8f));
		yield return new WaitForSeconds(0.2f);
		iTween.MoveTo(items[1],iTween.Hash("y", 120, "easeType", iTween.EaseType.easeOutBack,"islocal", true,"time",0.8f));
		yield return new WaitForSeconds(0.2f);
		iTween.MoveTo(items[2],iTween.Hash("y", 100, "easeType", iTween.EaseType.easeOutBack,"islocal", true,"time",0.8f));
		yield return new WaitForSeconds(0.4f);
		// 出现选择按钮
		SelectItembyId(1);
		iTween.ScaleTo(selectBut,Vector3.one,0.2f);
	}

	/// <summary>
	/// 设置展现贴图
	/// </summary>
	public void SetTexture(List<Texture> data)
	{
		// If data holds fewer textures than slots, nothing is assigned. Extra textures beyond the
		// slot count are ignored.
		if(data.Count<itemTextures.Count)
		{
			return;
		}
		for(int i=0;i<itemTextures.Count;i++)
		{
			itemTextures[i].mainTexture = data[i];
		}
	}
	
	/// <summary>
	/// 隐藏没有被选择的图
	/// </summary>
	public IEnumerator HideSelectUI()
	{
		// The select button is deactivated rather than scaled down, so it cannot be tapped again
		// during the exit.
		selectBut.SetActive(false);
		yield return new WaitForEndOfFrame();
		// 逐个移走未选择的图片
		for(int i=0;i<items.Count;i++)
		{
			// Each unchosen item flies up to local y 700, 0.2 s apart. The chosen index is
			// skipped.
			if(i!=selectIndex)
			{
				iTween.MoveTo(items[i],iTween.Hash("y", 700, "easeType", iTween.EaseType.easeInBack,"islocal", true,"time",0.5f));
				yield return new WaitForSeconds(0.2f);
			}
		}
		// 隐藏对话框
		iTween.MoveTo(talkPanel,iTween.Hash("y",-270,"islocal", true,"time",0.8f));;
		// 选择的图片移至屏幕中心播放动画
		yield return new WaitForSeconds(0.5f);
		// The chosen item moves to local (0,46,0), tilts -5 degrees on z and scales to 1.7 over
		// 0.8 s. The following 0.8 s wait lets the particles start once it has settled.
		iTween.MoveTo(curselectItem,iTween.Hash("position",new Vector3(0f,46,0f),"islocal", true,"time",0.8f));
		iTween.RotateTo(curselectItem,new Vector3(0,0,-5),0.8f);
		iTween.ScaleTo(curselectItem,Vector3.one*1.7f,0.8f);

		yield return new WaitForSeconds(0.8f);
		// 播放粒子效果
		GameObject go = RenreRia.GlobalCommon.TallenorGlobalDefs.AddChild(curselectItem.gameObject, SelectParticle);
		// The particle object is created as a child of the selected item and played at once.
		go.GetComponent<ParticleSystem>().Play();
		// 展现下载和确定按钮
		iTween.ScaleTo(downLoad,Vector3.one,0.2f);
		// Both buttons grow from the zero scale set in InitUI.
		iTween.ScaleTo(sureBut,Vector3.one,0.2f);
	}

	/// <summary>
	/// 保存图片
	/// </summary>
	public void SaveSlectPci()
	{
		// [统计次数]：cover shoot 完成保存
		var parameters =  new Dictionary<string, object>();
        // Game duration and session number are attached to the event named by Flurry_completed.
        parameters.Add("Game_Duration", GameData.SharedData.GameDuration);
        parameters.Add("Session_Number", GameData.SharedData.SessionNumber);
        TallenorAdRewardController.SharedController.ActivitiesNumberCount(Flurry_completed, parameters);

		// Hides the save button once it has been pressed.
		downLoad.SetActive(false);
		// 选择的图片贴图保存至相册
		SavePic();

	}
	/// <summary>
	/// 保存图片至相册
	/// </summary>
	void SavePic()
	{
		// 选择显示的贴图
		Texture2D itemTexturePic = itemTextures[selectIndex].mainTexture as Texture2D;
		// 贴图编码为PNG
		byte[] picture = itemTexturePic.EncodeToPNG();
		
		// 保存图片
		System.IO.File.WriteAllBytes(mMainController.ScreenshotPath, picture);
		// The PNG has been written to ScreenshotPath, which the album save below reads back.
		Debug.Log("GameScreenshotCapture->CaptureScreenshot: save screenshot to " + mMainController.ScreenshotPath);
		// The plugin manager is fetched again when still null, for example if this runs before
		// Start has cached it.
		if(mPluginManager==null)
		{
			mPluginManager = GamePluginManager.ShareManager;
		}
		// 调用相册保存图片
		mPluginManager.StartCoroutine(mPluginManager.PhotoAlbumSaveImage(mMainController.ScreenshotPath, null));
	}
}
