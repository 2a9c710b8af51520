/*
 * Shows a five-second countdown overlay, either before a match or after the player is killed.
 * CreateWaitingUI loads the prefab, calls Init and stretches it over the UI canvas. Init picks the
 * start or death panel, fills the killer name, tweens the bar from full to empty over five seconds
 * and starts Countdown. Countdown decrements once per second until zero, then starts the game in
 * start mode and destroys the overlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WaitingUI : MonoBehaviour {

	public GameObject StartObj;
	public GameObject DeadObj;
	public Text Time;
	public Text KilledTips;
	public Image TimeScale;
	public Text KillerName;

	private bool IsStartUI;
	private int TotalTime = 5;

	private void Init(bool isStartUI,BasePlayer aiBasePlayer = null)
	{
		IsStartUI = isStartUI;
		if (isStartUI) {
			StartObj.SetActive (isStartUI);
			DeadObj.SetActive (!isStartUI);
			CreateGame.Instance.SetPos ();
		} else {
			StartObj.SetActive (isStartUI);
			DeadObj.SetActive (!isStartUI);
			KilledTips.text = GameCache.GetInstance().TipsData[12].Desc;
		}
		if (aiBasePlayer != null) {
			KillerName.color = aiBasePlayer.NameColor;
			KillerName.text = aiBasePlayer._CurName;
		}
		Time.text = TotalTime.ToString ();
		TimeScale.fillAmount = 1f;
		DG.Tweening.DOTween.To(()=>TimeScale.fillAmount, x => TimeScale.fillAmount = x, 0f, 5f);
		StartCoroutine (Countdown (1));
	}

	private void Update()
	{
		// In death mode the overlay is removed as soon as CreateGame reports that no game is
		// running.
		if (!IsStartUI && !CreateGame.Instance.IsStartGame) {
			StopCoroutine (Countdown (0));
			Destroy (gameObject);
		}
	}

	private IEnumerator Countdown(float time)
	{
		yield return new WaitForSeconds (time);
		TotalTime--;
		Time.text = TotalTime.ToString ();
		if (TotalTime<=0) {
			if (IsStartUI)
			{
				CreateGame.Instance.StartGame ();
			}
			Destroy (this.gameObject);
		} else {
			StartCoroutine(Countdown(1));
		}
	}

	public static GameObject CreateWaitingUI(bool isStartUI, BasePlayer aiBasePlayer = null)
	{
		GameObject WaitingObj = Instantiate (Resources.Load ("Prefab/UI_Waiting")) as GameObject;
		WaitingObj.GetComponent<WaitingUI> ().Init (isStartUI,aiBasePlayer);
		WaitingObj.transform.SetParent (GameObject.Find (ConstData.UICanvas).transform);
		WaitingObj.GetComponent<RectTransform> ().offsetMin = Vector2.zero;
		WaitingObj.GetComponent<RectTransform> ().offsetMax = Vector2.zero;
		WaitingObj.transform.localScale = Vector3.one;
		return WaitingObj;
	}

}
