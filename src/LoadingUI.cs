/*
 * Loading screen between scenes. LoadScene stores the target in nextScene and switches to the
 * "LoadScene" scene. There, Start begins an async load with activation held back, and Update eases
 * the fill bar toward progress, allowing activation once the bar is full. When GameCache has tips,
 * the type-1 descriptions are collected and a random one is shown every 4 seconds until this
 * object is destroyed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using HS.Base;

public class LoadingUI : BaseUI
{
    public static string loadSceneStr ="LoadScene";

    //异步加载
    private AsyncOperation async;
	
    private float progress;
    private Image loadingSlider;
    private Text loadingTips;
    public static string nextScene;

    private int loadingSpeed = 1;
    
    private bool isLoadFinishLoadText = false;
    private List<string> loadingTipsList = new List<string>();

    private void Awake()
    {
        GameCache.GetInstance();
        UIManage.GetInstance();
        loadingTips = GameObject.Find("Tips").GetComponent<Text>();
        loadingSlider = GameObject.Find("Loading").GetComponent<Image>();
        loadingSlider.fillAmount = 0;
        loadingTips.text = string.Empty;
    }

    /// <summary>
    /// 设置提示文字
    /// </summary>
    private void SetTipsText()
    {
        // Random.Range with int arguments excludes the upper bound, so every index in the list can
        // be picked.
        loadingTips.text = loadingTipsList[Random.Range(0, loadingTipsList.Count)];
    }

    private void OnDestroy()
    {
        // This stops the repeating tip rotation started in Update.
        CancelInvoke("SetTipsText");
    }

	void Start ()
    {
        // Loading starts only when the active scene is the loading scene itself.
        if (SceneManager.GetActiveScene().name == loadSceneStr)
        {
            StartCoroutine (AsyncLoading ());
        }
    }
    
	void Update ()
    {
        //等待配置文件缓存
        if (!isLoadFinishLoadText && GameCache.GetInstance().TipsData.Count > 0)
        {
            foreach (TipsData td in GameCache.GetInstance().TipsData.Values)
            {
                if (td.Type == 1)
                {
                    loadingTipsList.Add(td.Desc);
                }
            }
            // The flag ensures the tips are collected and the repeating call is scheduled only the
            // first time TipsData has entries.
            isLoadFinishLoadText = true;
            InvokeRepeating("SetTipsText", 0f, 4f);
        }
            
        // Progress comes from LoadSystemFile's Index relative to GameCache.maxIdx, and is forced
        // to 1 once Unity's async progress reaches 0.9, where it stays while activation is held
        // back.
        progress = LoadSystemFile.GetInstance().Index / GameCache.GetInstance().maxIdx;
        if(async.progress >= 0.9f)
        {
            progress = 1f;
        }
        if(progress != loadingSlider.fillAmount)
        {
            // For example, with fill 0.2, progress 1 and deltaTime 0.02, the fill becomes 0.216;
            // it snaps to progress once it is within 0.1.
            loadingSlider.fillAmount = Mathf.Lerp(loadingSlider.fillAmount, progress, Time.deltaTime * loadingSpeed); 
            if(Mathf.Abs(loadingSlider.fillAmount - progress) < 0.1f)
            { 
                loadingSlider.fillAmount = progress; 
            }
        }
        //为1马上加载完毕
        if((int)(loadingSlider.fillAmount * 100) == 100)
        {
            //是不是允许跳转
            async.allowSceneActivation = true;
        }
    }
    /// <summary>
    /// 异步加载关卡
    /// </summary>
    private IEnumerator AsyncLoading()
    {
        async = SceneManager.LoadSceneAsync(nextScene);
        //是否允许关卡跳转，表示是否加载场景
        async.allowSceneActivation = false;
        yield return async;
    }

	public override void OnEnter ()
	{
		
	}

	public override void OnExit ()
	{
		
		// The loading scene is unloaded by name when this UI is exited.
		SceneManager.UnloadSceneAsync (loadSceneStr);
	}
	
	public override void ShowUI ()
	{
		
	}
	
	public override void HideUI ()
	{
		
	}
	
	//跳转到该界面
	public static void LoadScene(string next)
	{
		nextScene = next;
		// A non-additive load replaces the current scene; Start in the loading scene then loads
		// nextScene.
		SceneManager.LoadScene (loadSceneStr);
	}
}
