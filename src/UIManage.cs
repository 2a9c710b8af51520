/*
 * Keeps a static UIManage, creating a persistent one on demand, and starts loading the Game scene
 * when it wakes.
 */
using UnityEngine;

public class UIManage : MonoBehaviour {
	public static UIManage Instance;

	public static UIManage GetInstance()
	{
		if(Instance == null)
		{
			GameObject go = new GameObject("UIManage");
			Instance = go.AddComponent<UIManage>();
			DontDestroyOnLoad(go);
		}
		return Instance;
	}

	void Awake(){
		Instance = this;
		D.Log ("启动Load界面...");
		LoadingUI.LoadScene ("Game");
	}
}
