/*
 * Runs the store screen where the player browses skins and tail effects. Awake registers the
 * static instance, wires the skin, tail and close buttons, resizes the panel on 3:4 screens and
 * seeds default items. Each tab click clears the item grid and unlocks items whose gift, grade,
 * gold or achievement condition is now met. It saves the account cache when something was added,
 * builds one SkinItem tile per data row of that type, and then selects the account's current item.
 * Tiles call back into SetSelectMaterial, SetSelectTail and SetSelectMouth, and these change the
 * preview only while the matching preview object is active. Tiles also read and write the public
 * selection fields and new-unlock lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class StoreUI : MonoBehaviour {
	/// <summary>
	/// Set in Awake and read through Instance(); SkinItem relies on it, so tiles must be created
	/// after the store has woken.
	/// </summary>
	private static StoreUI instance;
	//新锁皮肤列表
	public List<int> newLockList = new List<int>();
	//新锁特效列表
	public List<int> newLockEffectList = new List<int>();

	public Button skinBtn;
	public Button tailBtn;
	public Button closeBtn;
	public GameObject selectSkin;
	public GameObject skinItemParent;
	public GameObject tailObj;		//渲染图片
	public RectTransform scrollViewRT;		//解锁道具区渲染UI道具图片

	//默认皮肤
	public GameObject defaultSelectSkin;
	/// <summary>
	/// The skin tile currently highlighted; SkinItem.Update compares against it each frame, and
	/// both tile clicks and SetDefaultSelectSkin set it.
	/// </summary>
	public GameObject newSelectSkin;

	//默认特效
	public GameObject defaultSelectTailEffect;
	/// <summary>
	/// Shared by tail and mouth tiles as their highlighted selection.
	/// </summary>
	public GameObject newSelectTailEffect;

	//默认嘴巴特效
	public GameObject defaultSelectMouthEffect;

	/// <summary>
	/// Dirty flag for the account cache, shared by both tabs: any addition to an owned list sets
	/// it, and the next per-row check saves and resets it.
	/// </summary>
	public bool isUnlockSkin;		//是否解锁皮肤

	/// <summary>
	/// Records which tab's tiles are built; clicking the shown tab again only plays the sound and
	/// returns.
	/// </summary>
	private bool isSkinShow = false;
	private bool isTailShow = false;

	void Awake(){
		StoreUI.instance = this;
		skinBtn.onClick.AddListener (OnClickSkin);
		tailBtn.onClick.AddListener (OnClickTail);
		closeBtn.onClick.AddListener (OnClose);

		// Exact 3:4 check: matches only when width/height is exactly 0.75 in float, as for
		// 768x1024 or 1536x2048.
		if ((float)Screen.width / Screen.height == 0.75f) {
			// Takes the store's first child as the selection panel; it is moved and resized
			// together with the scroll view for the 3:4 layout.
			RectTransform selectSkinRT = this.transform.GetChild (0).GetComponent<RectTransform> ();
			selectSkinRT.transform.localPosition = new Vector3 (0, -7, 0);
			selectSkinRT.sizeDelta = new Vector2 (720, 750);
			this.scrollViewRT.sizeDelta = new Vector2 (720, 344);
		}
		// Seeding runs in Awake, before any tab is built, so default items are already owned when
		// the tiles are made.
		AddDefaultSkin ();
	}

	public static StoreUI Instance(){
		return instance;
	}

	/// <summary>
	/// Seeds every UnlockType 5 item into the owned lists when either list is empty; an id a list
	/// already holds is not added again.
	/// </summary>
	private void AddDefaultSkin(){

		D.Log ("Start当前拥有的皮肤数量：" + GameAccountCahche.GetInstance().GameCacheInfo.SkinList.Count);
		if (GameAccountCahche.GetInstance ().GameCacheInfo.SkinList.Count <= 0 || GameAccountCahche.GetInstance().GameCacheInfo.TailEffectList.Count <= 0) {
			for (int i = 0; i < GameCache.GetInstance ().SkinData.Count; i++) {
				// Row keys run from 1 to Count, matching the lookups in the tab builders.
				SkinData skinData = GameCache.GetInstance ().SkinData [i + 1];
				if (skinData.UnlockType == 5) {
					if (skinData.Type == 1 && !GameAccountCahche.GetInstance ().GameCacheInfo.SkinList.Contains (skinData.id)) {
						D.Log ("添加默认皮肤：" + skinData.id);
						GameAccountCahche.GetInstance ().GameCacheInfo.SkinList.Add (skinData.id);
					}
					if (skinData.Type == 2 && !GameAccountCahche.GetInstance ().GameCacheInfo.TailEffectList.Contains (skinData.id)) {
						D.Log ("添加默认尾巴：" + skinData.id);
						GameAccountCahche.GetInstance ().GameCacheInfo.TailEffectList.Add (skinData.id);
					}
				}
			}
		}
	}

	/// <summary>
	/// Order matters: the skin preview is switched on and the tail preview off before tiles are
	/// built, so SetSelectMaterial calls from tile Init and SetDefaultSelectSkin take effect while
	/// tail preview calls are ignored.
	/// </summary>
	private void OnClickSkin(){
		SoundManage.GetInstance().PlaySound (this.gameObject, "Click1", false);
		if (isSkinShow) {
			return;
		}
		isSkinShow = true;
		isTailShow = false;
		this.ClearChildObj ();
		this.skinBtn.GetComponent<Image> ().color = ConstData.HexToColor ("FFFFFFFF");
		this.tailBtn.GetComponent<Image> ().color = ConstData.HexToColor ("545454FF");
		this.selectSkin.transform.Find ("Skin").gameObject.SetActive (true);
		this.tailObj.SetActive (false);

		//判断解锁道具列表中是否有皮肤道具解锁
		if(GameAccountCahche.GetInstance ().GameCacheInfo.UnLockGiftList.Count > 0){
			// Gift unlocks move into the owned lists and are marked new. A gifted tail goes to
			// newLockEffectList, which only OnClickTail clears, so it waits there until the tail
			// tab is next built. The gift list is emptied afterwards even when nothing was added.
			for(int i = 0; i < GameAccountCahche.GetInstance ().GameCacheInfo.UnLockGiftList.Count; i++){
				SkinData tSkinData = GameCache.GetInstance ().SkinData [GameAccountCahche.GetInstance ().GameCacheInfo.UnLockGiftList[i]];
				if (tSkinData.Type == 1) {
					if (!GameAccountCahche.GetInstance ().GameCacheInfo.SkinList.Contains(tSkinData.id)) {
						isUnlockSkin = true;
						GameAccountCahche.GetInstance ().GameCacheInfo.SkinList.Add (tSkinData.id);
						this.newLockList.Add(tSkinData.id);
					}
				}else if(tSkinData.Type == 2){
					if (!GameAccountCahche.GetInstance ().GameCacheInfo.TailEffectList.Contains(tSkinData.id)) {
						isUnlockSkin = true;
						GameAccountCahche.GetInstance ().GameCacheInfo.TailEffectList.Add (tSkinData.id);
						this.newLockEffectList.Add(tSkinData.id);
					}
				}
			}
		}
		//清除掉已经开锁了的数据
		GameAccountCahche.GetInstance ().GameCacheInfo.UnLockGiftList.Clear();

		D.Log ("当前拥有的皮肤数量：" + GameAccountCahche.GetInstance().GameCacheInfo.SkinList.Count);
		for (int j = 0; j < GameAccountCahche.GetInstance ().GameCacheInfo.SkinList.Count; j++) {
			D.Log ("当前拥有的皮肤ID分别是：" + GameAccountCahche.GetInstance ().GameCacheInfo.SkinList [j]);
		}

		// The three totals are read once and only compared here: e.g. with CurGold 500, a skin
		// with UnlockType 1 and Num 300 is added to SkinList and newLockList, so its tile is built
		// as owned with the new badge.
		int curGradingExp = GameAccountCahche.GetInstance().GameCacheInfo.CurGradingExp;
		int curGold = GameAccountCahche.GetInstance().GameCacheInfo.CurGold;
		int curAchievement = GameAccountCahche.GetInstance().GameCacheInfo.CurAchievement;

		//匹配锁条件
		for (int i = 0; i < GameCache.GetInstance ().SkinData.Count; i++) {
			//先将索引变为 1
			SkinData skinData = GameCache.GetInstance ().SkinData [i + 1];

			if (skinData.Type == 1) {

				if (skinData.UnlockType == 2) {
					if (curGradingExp >= skinData.Num) {
						D.Log ("段位满足条件，解锁皮肤：" + skinData.id);
						if (!GameAccountCahche.GetInstance ().GameCacheInfo.SkinList.Contains (skinData.id)) {
							isUnlockSkin = true;
							GameAccountCahche.GetInstance ().GameCacheInfo.SkinList.Add (skinData.id);
							this.newLockList.Add (skinData.id);
						}
					}
				} else if (skinData.UnlockType == 1) {
					if (curGold >= skinData.Num) {
						D.Log ("金币满足条件，解锁皮肤：" + skinData.id);
						if (!GameAccountCahche.GetInstance ().GameCacheInfo.SkinList.Contains (skinData.id)) {
							isUnlockSkin = true;
							GameAccountCahche.GetInstance ().GameCacheInfo.SkinList.Add (skinData.id);
							this.newLockList.Add (skinData.id);
						}
					}
				} else if (skinData.UnlockType == 4) {
					if (curAchievement >= skinData.Num) {
						D.Log ("成就满足条件，解锁皮肤：" + skinData.id);
						if (!GameAccountCahche.GetInstance ().GameCacheInfo.SkinList.Contains (skinData.id)) {
							isUnlockSkin = true;
							GameAccountCahche.GetInstance ().GameCacheInfo.SkinList.Add (skinData.id);
							this.newLockList.Add (skinData.id);
						}
					}
				}

				// The save sits inside the row loop, so a flag raised by the gift loop is flushed
				// at the first Type 1 row, and each row that unlocks something triggers its own
				// Save.
				if (isUnlockSkin) {
					GameAccountCahche.GetInstance().Save ();
					isUnlockSkin = false;
				}

				D.Log ("皮肤数据 = ID：" + skinData.id + ", Type：" + skinData.Type + ", UnlockType：" + skinData.UnlockType + ", Num：" + skinData.Num + ", Name：" + skinData.Name + ", Desc：" + skinData.Desc + ", Resource：" + skinData.Resource + ", MinScale：" + skinData.MinScale + ", MaxScale：" + skinData.MaxScale);

				List<int> unlockSkinList = GameAccountCahche.GetInstance ().GameCacheInfo.SkinList;
				// Ownership decides the isUnlock argument, which sets the tile's price, mask and
				// preview behaviour in SkinItem.Init.
				if (unlockSkinList.Contains(skinData.id)) {
					D.Log ("找到已拥有的皮肤ID：" + skinData.id);
					GameObject skinObj = SkinItem.StoreItem (ConstData.SkinPrefab, skinData, true);
					skinObj.transform.SetParent (skinItemParent.transform, false);
				} else {
					D.Log ("没有的皮肤ID：" + skinData.id);
					GameObject skinObj = SkinItem.StoreItem (ConstData.SkinPrefab, skinData);
					skinObj.transform.SetParent (skinItemParent.transform, false);
				}
			}
		}
		// Cleared only after every tile's Init has read the list for its badge; clearing earlier
		// would drop the badges.
		this.newLockList.Clear ();
		this.SetDefaultSelectSkin (1);
	}

	/// <summary>
	/// Mirrors OnClickSkin for Type 2 rows with TailPrefab and the effect lists, but with the tail
	/// preview shown, the skin preview hidden and no gift pass.
	/// </summary>
	private void OnClickTail(){
		SoundManage.GetInstance().PlaySound (this.gameObject, "Click1", false);
		if (isTailShow) {
			return;
		}
		isSkinShow = false;
		isTailShow = true;
		this.ClearChildObj ();
		this.tailBtn.GetComponent<Image> ().color = ConstData.HexToColor ("FFFFFFFF");
		this.skinBtn.GetComponent<Image> ().color = ConstData.HexToColor ("545454FF");
		this.tailObj.SetActive (true);
		this.selectSkin.transform.Find ("Skin").gameObject.SetActive (false);

		D.Log ("当前拥有的尾巴特效数量：" + GameAccountCahche.GetInstance().GameCacheInfo.TailEffectList.Count);
		for (int k = 0; k < GameAccountCahche.GetInstance ().GameCacheInfo.TailEffectList.Count; k++) {
			D.Log ("当前拥有的尾巴特效ID分别是：" + GameAccountCahche.GetInstance ().GameCacheInfo.TailEffectList [k]);
		}

		int curGradingExp = GameAccountCahche.GetInstance().GameCacheInfo.CurGradingExp;
		int curGold = GameAccountCahche.GetInstance().GameCacheInfo.CurGold;
		int curAchievement = GameAccountCahche.GetInstance().GameCacheInfo.CurAchievement;
		for (int i = 0; i < GameCache.GetInstance ().SkinData.Count; i++) {
			//先将索引变为 1
			SkinData skinData = GameCache.GetInstance ().SkinData [i + 1];

			if (skinData.Type == 2) {
				if (skinData.UnlockType == 2) {
					if (curGradingExp >= skinData.Num) {
						D.Log ("段位满足条件，解锁皮肤：" + skinData.id);
						if (!GameAccountCahche.GetInstance ().GameCacheInfo.TailEffectList.Contains (skinData.id)) {
							isUnlockSkin = true;
							GameAccountCahche.GetInstance ().GameCacheInfo.TailEffectList.Add (skinData.id);
							this.newLockEffectList.Add (skinData.id);
						}
					}
				} else if (skinData.UnlockType == 1) {
					if (curGold >= skinData.Num) {
						D.Log ("金币满足条件，解锁皮肤：" + skinData.id);
						if (!GameAccountCahche.GetInstance ().GameCacheInfo.TailEffectList.Contains (skinData.id)) {
							isUnlockSkin = true;
							GameAccountCahche.GetInstance ().GameCacheInfo.TailEffectList.Add (skinData.id);
							this.newLockEffectList.Add (skinData.id);
						}
					}
				} else if (skinData.UnlockType == 4) {
					if (curAchievement >= skinData.Num) {
						D.Log ("成就满足条件，解锁皮肤：" + skinData.id);
						if (!GameAccountCahche.GetInstance ().GameCacheInfo.TailEffectList.Contains (skinData.id)) {
							isUnlockSkin = true;
							GameAccountCahche.GetInstance ().GameCacheInfo.TailEffectList.Add (skinData.id);
							this.newLockEffectList.Add (skinData.id);
						}
					}
				}

				if (isUnlockSkin) {
					GameAccountCahche.GetInstance().Save ();
					isUnlockSkin = false;
				}

				D.Log ("特效数据 = ID：" + skinData.id + ", Type：" + skinData.Type + ", UnlockType：" + skinData.UnlockType + ", Num：" + skinData.Num + ", Name：" + skinData.Name + ", Desc：" + skinData.Desc + ", Resource：" + skinData.Resource + ", MinScale：" + skinData.MinScale + ", MaxScale：" + skinData.MaxScale);

				List<int> unlockEffectList = GameAccountCahche.GetInstance ().GameCacheInfo.TailEffectList;
				if (unlockEffectList.Contains(skinData.id)) {
					D.Log ("找到已拥有的尾部特效ID：" + skinData.id);
					GameObject skinObj = SkinItem.StoreItem (ConstData.TailPrefab, skinData, true);
					skinObj.transform.SetParent (skinItemParent.transform, false);
				} else {
					D.Log ("没有的尾部特效ID：" + skinData.id);
					GameObject skinObj = SkinItem.StoreItem (ConstData.TailPrefab, skinData);
					skinObj.transform.SetParent (skinItemParent.transform, false);
				}
			}
		}
		// Same timing as newLockList: cleared after all tail tiles have read it.
		this.newLockEffectList.Clear ();
		this.SetDefaultSelectSkin (2);
	}

	//清理物体
	private void ClearChildObj(){
		// Destroy is deferred to the end of the frame, so childCount stays fixed while the loop
		// runs and every old tile is reached; the old tiles remain children for the rest of this
		// frame.
		for(int i = 0; i < this.skinItemParent.transform.childCount; i++){
			GameObject.Destroy (this.skinItemParent.transform.GetChild (i).gameObject);
		}
	}
	
	/// <summary>
	/// Clears the grid, hides the store (which shows the start screen), destroys the store object
	/// and then calls PlayerManage's ResetOtherPlayerSkin.
	/// </summary>
	private void OnClose(){
		SoundManage.GetInstance().PlaySound (this.gameObject, "Click1", false);
		this.ClearChildObj ();
		this.HideStoreUI ();
		Destroy (this.gameObject);
		PlayerManage.Instance.ResetOtherPlayerSkin ();
	}

	/// <summary>
	/// Entry point: shows the store and builds the skin tab unless it is already the shown tab.
	/// </summary>
	public void ShowStoreUI(){
		this.gameObject.SetActive (true);
		this.OnClickSkin ();
	}

	public void HideStoreUI(){
		this.gameObject.SetActive (false);
		StartUI.Instance ().ShowStartUI ();
	}

	public void SetSelectMaterial(Material[] tempM){
		//展示皮肤
		GameObject skinObj = this.selectSkin.transform.Find ("Skin").gameObject;
		// Runs only while the skin tab is shown; when the renderer has at least one material, the
		// whole array is replaced by the tile's tempM.
		if (skinObj.activeSelf) {
			Transform tr = null;
			tr = this.selectSkin.transform.Find ("Skin/" + ConstData.ModelSkin);
			D.Log ("展示物tr " + this.selectSkin.transform.name);
			if(tr){
				D.Log ("展示物 " + this.transform.name + " 找到Skin节点，开始挂载材质");
				SkinnedMeshRenderer ren = tr.GetComponent<SkinnedMeshRenderer>();
				Material[] realRenMaterial = ren.materials;
				if (realRenMaterial.Length > 0) {
					ren.materials = tempM;
				}
			}else{
				D.Log ("展示物 " + this.selectSkin.transform.name + " 找到不到Skin节点");
			}
		}
	}

	public void SetSelectTail(Sprite sprite, string nameColor){
		D.Log ("设置展示的特效颜色 " + this.selectSkin.transform.name + "Color: " + nameColor);
		//展示尾巴特效
		if (tailObj.activeSelf) {
			this.tailObj.transform.GetComponent<Image> ().sprite = sprite;
			// Uses the same hex string as the tile's tint, so the preview matches the tile.
			this.tailObj.GetComponent<Image> ().color = ConstData.HexToColor (nameColor);
		}
	}

	//展示嘴巴
	public void SetSelectMouth(Sprite sprite){
		// Mouth previews reuse tailObj and keep its current tint.
		if (tailObj.activeSelf) {
			this.tailObj.transform.GetComponent<Image> ().sprite = sprite;
		}
	}

	//设置默认皮肤和特效
	public void SetDefaultSelectSkin(int type){
		if (type == 1) {
			// Old tiles destroyed by ClearChildObj earlier in the same call are still children,
			// and new tiles follow them; each match overwrites the selection, so the last matching
			// child wins, a new tile when one matches.
			for (int i = 0; i < this.skinItemParent.transform.childCount; i++) {
				int skinID = this.skinItemParent.transform.GetChild(i).GetComponent<SkinItem> ().id;
				Material[] tempM = this.skinItemParent.transform.GetChild (i).GetComponent<SkinItem> ().tempM;
				if (skinID == GameAccountCahche.GetInstance ().GameCacheInfo.CurSkin) {
					this.newSelectSkin = this.skinItemParent.transform.GetChild (i).gameObject;
					this.SetSelectMaterial (tempM);
				}
			}
		} else if (type == 2) {
			// Only type 2 is handled besides skins; no branch selects a mouth item.
			for (int i = 0; i < this.skinItemParent.transform.childCount; i++) {
				int skinID = this.skinItemParent.transform.GetChild(i).GetComponent<SkinItem> ().id;
				GameObject skinObj = this.skinItemParent.transform.GetChild (i).GetComponent<SkinItem> ().skinObj;
				string _imageColor = this.skinItemParent.transform.GetChild (i).GetComponent<SkinItem> ().imageColor;
				if (skinID == GameAccountCahche.GetInstance ().GameCacheInfo.CurTailEffect) {
					this.newSelectTailEffect = this.skinItemParent.transform.GetChild (i).gameObject;
					this.SetSelectTail (skinObj.GetComponent<Image>().sprite, _imageColor);
				}
			}
		}
	}
}
