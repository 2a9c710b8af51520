/*
 * Drives one store tile for a skin, tail effect or mouth expression. StoreItem instantiates the
 * tile prefab and calls Init. Init reads the SkinData row, records whether the item is owned, and
 * loads its picture or swaps the preview model's first material. It then shows the price, a reward
 * label or nothing, and raises a new badge for ids StoreUI has just unlocked. A click updates
 * StoreUI's selection and preview and, for owned items, makes the item current in the account
 * cache. Update keeps the highlight in step with StoreUI's selection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class SkinItem : MonoBehaviour, IPointerClickHandler {
	public Image theMask;
	public Image selectImage;
	public GameObject imageObjResource;
	public GameObject skinObj;
	public RawImage skinImage;
	public Image buyImage;
	public Image starImage;
	public Text textbuyNum;
	public GameObject newText;
	public GameObject cameraObj;
	/// <summary>
	/// Set to id only when Init gets isUnlock for the matching type and stays -1 otherwise;
	/// OnPointerClick writes it into the account cache only in that owned case.
	/// </summary>
	public int unlockedSkinID = -1;
	public int unlockedTailID = -1;
	public int unlockedMouthID = -1;
	public int id;
	public int unlockType;
	public int objType;		//对象类型，1-代表皮肤，2-代表尾巴特效，3-嘴巴表情
	public bool isNew;
	/// <summary>
	/// Once true, the badge loops in Init skip later matches; a click on an owned skin or tail sets
	/// it while hiding the badge.
	/// </summary>
	private bool isShowNew = false;	//是否展示new字样

	private bool isUnlockSkin = false;
	private bool isUnlockTail = false;
	private bool isUnlockMouth = false;

	public bool IsUnlockSkin{
		get{ return this.isUnlockSkin; }
	}
	public bool IsUnlockTail{
		get{ return this.isUnlockTail; }
	}
	public bool IsUnlockMouth{
		get{ return this.isUnlockMouth; }
	}

	/// <summary>
	/// Materials of the tile's preview model after Init has swapped slot 0; StoreUI passes this
	/// array to SetSelectMaterial to dress its own preview.
	/// </summary>
	public Material[] tempM;

	public string imageColor;
	public Color effectColor = Color.white;

	/// <summary>
	/// Mirrors StoreUI's selection every frame: only the tile whose GameObject is the selected one
	/// keeps its highlight, and while nothing is selected the highlight is left as it is. Mouth
	/// tiles (objType 3) share newSelectTailEffect with tails.
	/// </summary>
	void Update(){
		if (objType == 1) {		//objType = 1 代表皮肤选择
			
			if (StoreUI.Instance ().newSelectSkin && StoreUI.Instance ().newSelectSkin != this.gameObject) {
				this.selectImage.gameObject.SetActive (false);
			} else if (StoreUI.Instance ().newSelectSkin && StoreUI.Instance ().newSelectSkin == this.gameObject) {
				this.selectImage.gameObject.SetActive (true);
			}
		} else if (objType == 2 || objType == 3) {		//objType = 2 代表尾巴特效选择
			
			if (StoreUI.Instance ().newSelectTailEffect && StoreUI.Instance ().newSelectTailEffect != this.gameObject) {
				this.selectImage.gameObject.SetActive (false);
			} else if (StoreUI.Instance ().newSelectTailEffect && StoreUI.Instance ().newSelectTailEffect == this.gameObject) {
				this.selectImage.gameObject.SetActive (true);
			}
		}
	}

	//创建皮肤的物体
	public static GameObject StoreItem(string prefabPath, SkinData skinData, bool isUnlock = false){
		
		GameObject skinObj = GameObject.Instantiate (Resources.Load (prefabPath)) as GameObject;
		// A prefab without SkinItem gets one added, so Init always has a component to run on.
		if (!skinObj.GetComponent<SkinItem> ()) {
			skinObj.AddComponent<SkinItem> ();
		}
		skinObj.GetComponent<SkinItem>().Init(skinData, isUnlock);
		return skinObj;
	}

	public void ShowSelectImage(){
		if (objType == 1) {
			StoreUI.Instance ().defaultSelectSkin = this.gameObject;
		}else if(objType == 2){
			StoreUI.Instance ().defaultSelectTailEffect = this.gameObject;
		}else if(objType == 3){
			StoreUI.Instance ().defaultSelectMouthEffect = this.gameObject;
		}
	}

	private void Init(SkinData skinData, bool isUnlock){
		int type = skinData.Type;
		this.id = skinData.id;
		int num = skinData.Num;
		string unlockModelResource = skinData.Resource;
		string unlockImageResource = skinData.ImageResource;
		string skinName = skinData.Desc;
		this.unlockType = skinData.UnlockType;
		this.imageColor = skinData.NameColor;
		string _imageResource = skinData.Name;

		if(type == 1){				//皮肤
			this.isUnlockSkin = isUnlock;
		}else if(type == 2){		//尾巴特效
			this.isUnlockTail = isUnlock;
		}else if(type == 3){		//嘴巴表情
			this.isUnlockMouth = isUnlock;
		}

		// Each unlock flag is set only for its own type, so at most one of the three ids is
		// filled; e.g. type 2 with isUnlock true sets isUnlockTail and unlockedTailID = id.
		if(this.isUnlockSkin){
			D.Log ("已经解锁的皮肤ID：" + this.id);
			this.unlockedSkinID = this.id;
		}else if(this.isUnlockTail){
			D.Log ("已经解锁尾巴特效的皮肤ID：" + this.id);
			this.unlockedTailID = this.id;
		}else if(this.isUnlockMouth){
			D.Log ("已经解锁嘴巴特效的皮肤ID：" + this.id);
			this.unlockedMouthID = this.id;
		}

		this.objType = type;
		D.Log ("展示物tr " + this.transform.name);
		if (type == 1) {

			this.imageObjResource.GetComponent<Image> ().sprite = Resources.Load (unlockImageResource, typeof(Sprite)) as Sprite;

			Transform tr = null;
			tr = this.transform.Find("Camera/Skin/" + ConstData.ModelSkin);
			if(tr){
				D.Log ("展示物 " + this.transform.name + " 找到Skin节点，开始挂载材质");
				SkinnedMeshRenderer ren = tr.GetComponent<SkinnedMeshRenderer>();
				// Renderer.materials hands back a copy, so slot 0 is replaced in the copy and the
				// whole array is assigned back; tempM keeps that array for the store preview.
				tempM = ren.materials;
				if (tempM.Length > 0) {
					tempM [0] = Resources.Load (unlockModelResource, typeof(Material)) as Material;
					ren.materials = tempM;
				}
			}else{
				D.Log ("展示物 " + this.transform.name + " 找到不到Skin节点");
			}

		}else if(type == 2){
			D.Log ("设置拖尾图片：" + _imageResource);
			this.skinObj.GetComponent<Image> ().sprite = Resources.Load(_imageResource, typeof(Sprite)) as Sprite;
			// Tail tiles are tinted with the row's NameColor hex string; mouth tiles keep the
			// image's own color.
			this.skinObj.GetComponent<Image> ().color = ConstData.HexToColor (this.imageColor);

		}else if(type == 3){
			this.skinObj.GetComponent<Image> ().sprite = Resources.Load(_imageResource, typeof(Sprite)) as Sprite;
		}

		this.selectImage.gameObject.SetActive(false);

		if(isUnlock){
			D.Log ("已经解锁的皮肤");

			// UnlockType 5 marks default items: an owned one sends its look to StoreUI's preview
			// and registers itself as the default selection. StoreUI ignores the preview call
			// unless the matching preview object is active.
			if (this.unlockType == 5) {
				if (type == 1) {
					D.Log ("默认选择的皮肤或者特效：" + unlockModelResource);
					StoreUI.Instance ().SetSelectMaterial (this.tempM);
				}else if(type == 2){
					D.Log ("默认选择的皮肤或者特效：" + _imageResource);
					StoreUI.Instance ().SetSelectTail (this.skinObj.GetComponent<Image> ().sprite, this.imageColor);
				}else if(type == 3){
					StoreUI.Instance ().SetSelectMouth (this.skinObj.GetComponent<Image> ().sprite);
				}
				this.ShowSelectImage ();
			}

			this.buyImage.gameObject.SetActive (false);
			this.theMask.gameObject.SetActive (false);

		}else{
			D.Log ("没有解锁的皮肤");

			// For these reward unlocks the star is hidden and the price label is widened to 237x49
			// and centred to show the row's Desc text instead of a number; other locked items show
			// Num.
			if(unlockType == 6 || unlockType == 7){		//签到奖励和视屏奖励
				this.starImage.gameObject.SetActive (false);
				RectTransform buyImageRT = this.buyImage.transform.GetComponent<RectTransform>();
				RectTransform buyTextRT = this.textbuyNum.transform.GetComponent<RectTransform>();
				buyImageRT.sizeDelta = new Vector2 (237, 49);
				buyTextRT.sizeDelta = new Vector2 (237, 49);
				buyTextRT.localPosition = Vector3.zero;
				this.textbuyNum.text = skinName.ToString ();
				this.textbuyNum.alignment = TextAnchor.MiddleCenter;
			}else{
				this.textbuyNum.text = num.ToString ();
			}
		}

		// StoreUI fills these lists before building tiles and clears them only after all tiles of
		// the tab are built, so the badge check has to stay in Init. Both lists are checked for
		// every type.
		List<int> unlockList = StoreUI.Instance().newLockList;
		for(int i = 0; i < unlockList.Count; i++){
			if(unlockList[i] == this.id && !isShowNew){
				newText.SetActive (true);
				isShowNew = true;
			}
		}

		List<int> unlockEffectList = StoreUI.Instance().newLockEffectList;
		for(int i = 0; i < unlockEffectList.Count; i++){
			if(unlockEffectList[i] == this.id && !isShowNew){
				newText.SetActive (true);
				isShowNew = true;
			}
		}
	}

	/// <summary>
	/// Every click previews the item in StoreUI, owned or not; only owned items become current.
	/// </summary>
	public void OnPointerClick(PointerEventData eventData){
		D.Log ("点击了这个皮肤： " + this.gameObject.name);
		this.selectImage.gameObject.SetActive(true);
		if (objType == 1) {
			StoreUI.Instance ().newSelectSkin = this.gameObject;
			StoreUI.Instance ().SetSelectMaterial (this.tempM);
			if (isUnlockSkin) {
				if (ConstData.IsUseSDK) {
					Dictionary<string, string> eventValue = new Dictionary<string, string>();
					eventValue.Add("ChangeSkin_Skin", this.unlockedSkinID.ToString());
					AppsFlyer.trackRichEvent("ChangeSkin", eventValue);
				}

				this.newText.SetActive (false);
				this.isShowNew = true;
				GameAccountCahche.GetInstance ().GameCacheInfo.CurSkin = this.unlockedSkinID;
				// Re-initialises the main player from the model row of the current model id so the
				// new look shows on it.
				PlayerManage.GetInstance ().MainPlayer.Init (GameCache.GetInstance ().ModelData [GameAccountCahche.GetInstance ().GameCacheInfo.CurModelID]);
			}
		} else if(objType == 2){
			StoreUI.Instance ().newSelectTailEffect = this.gameObject;
			StoreUI.Instance ().SetSelectTail (this.skinObj.GetComponent<Image> ().sprite, this.imageColor);

			if (isUnlockTail) {
				if (ConstData.IsUseSDK) {
					Dictionary<string, string> eventValue = new Dictionary<string, string>();
					eventValue.Add("ChangeSkin_Tail", this.unlockedTailID.ToString());
					AppsFlyer.trackRichEvent("ChangeSkin", eventValue);
				}

				this.newText.SetActive (false);
				this.isShowNew = true;
				GameAccountCahche.GetInstance ().GameCacheInfo.CurTailEffect = this.unlockedTailID;
				PlayerManage.GetInstance ().MainPlayer.Init (GameCache.GetInstance ().ModelData [GameAccountCahche.GetInstance ().GameCacheInfo.CurModelID]);
			}
		} else if (objType == 3) {
			StoreUI.Instance ().newSelectTailEffect = this.gameObject;
			StoreUI.Instance ().SetSelectMouth (this.skinObj.GetComponent<Image> ().sprite);

			if (isUnlockMouth) {
				if (ConstData.IsUseSDK) {
					Dictionary<string, string> eventValue = new Dictionary<string, string>();
					eventValue.Add("ChangeSkin_Mouth", this.unlockedMouthID.ToString());
					AppsFlyer.trackRichEvent("ChangeSkin", eventValue);
				}
				// A mouth change only updates the cache: the badge stays and the player is not
				// re-initialised.
				GameAccountCahche.GetInstance ().GameCacheInfo.CurMouthEffect = this.unlockedMouthID;
			}
		}
	}
}
