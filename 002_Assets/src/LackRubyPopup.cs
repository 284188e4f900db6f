/*
 * Popup shown when rubies run short, offering to close it and open shop tab 3.
 */
using UnityEngine;
using RENVIVIA;

public class LackRubyPopup : LPCommonPopup {

	private static System.Action acp;


	public override void OnDestroy () {
		base.OnDestroy ();
	}

	public void InitPopup()
	{
    }
	
	
	public void DestroyItem()
	{
	}
		
	
	
	/// <summary>
	/// Returns early when offline. For item categories 9 or 10 outside the Stage scene, it hides
	/// ShopItemBuyPopup first and opens the shop with false; every other case passes true.
	/// </summary>
	public void OnLackRubyBtnClicked()
	{
        Speaker.instance.Play(SoundTags.LB_FX_COMMON_OK); 
        if (NetworkProxy.CheckOfflineAndShowHint("offline_need_network"))
		{
			return;
		}
		if(LPCommon.instance.itemCategory == 9 || LPCommon.instance.itemCategory ==10)
		{
			if(LPCommon._curScene != "Stage")
				PopupManager.instance.HidePopup<ShopItemBuyPopup>(true, true);
		}
		OnCloseBtnClicked();
		if((LPCommon.instance.itemCategory == 9 || LPCommon.instance.itemCategory ==10) && LPCommon._curScene != "Stage")
			ShopPopup.Show(3, false);
		else
			ShopPopup.Show(3, true);
    }
	public void OnCloseBtnClicked()
	{
		SetDelegate(delegate(){
		}, false);
		OnClosePopupButtonClicked();
	}
	


}
