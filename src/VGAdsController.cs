/*
 * Runs the home screen's smart-more-apps popup and Escape handling. The more button shows only
 * when VGLib has smart apps, and the popup opens by itself once per process through the static
 * flag.
 */
using UnityEngine;

public class VGAdsController : MonoBehaviour {

	public GameObject FullScreen;
	public GameObject SmartMoreApp;
	public GameObject more;
	public GameObject box;



	public enum HomeState
	{
		NOTHING,
		FULLSCREEN,
		MOREAPP}

	;
	public static bool isFirstTime = true; // hien thi smart more app chi 1 lan duy nhat
    //ゲーム起動時処理
	void Start () {
        
        //スマートアプリ確認処理
        more.SetActive (VGLib.vgLib.smartMoreApps.Count > 0);
		// Being static, isFirstTime outlives scene reloads, so later Start calls skip the popup.
		if (isFirstTime && VGLib.vgLib.smartMoreApps.Count > 0)
		{
            //isFirstTimeをfalseにして呼び出されないようにする
			box.SetActive (true);
			isFirstTime = false;
			ShowSmartMoreApps ();
		}
		VGLib.vgLib.HideBanner ();
	}
	
    //Androidのバックキーのリスナー
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape first closes an open popup together with its box; only with the popup closed
            // does it quit.
            if(SmartMoreApp.activeSelf)
            {
                HideSmartMoreApps();
            }
            else
            {
               
                ExitOK(); //exitボタン呼び出す
            }
        }
    }
    //終了処理
    public void ExitOK()
    {
        Application.Quit();
    }

    //スマートアプリ表示
    public void ShowSmartMoreApps()
    {
        this.SmartMoreApp.SetActive(true);
    }
    //スマートアプリ非表示
    public void HideSmartMoreApps()
    {
        SmartMoreApp.SetActive(false);
        box.SetActive(false);

    }
}
