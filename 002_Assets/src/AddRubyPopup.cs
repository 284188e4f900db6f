/*
 * Offers a reward video that grants 50 ruby when watched. Show stores the requested type in a
 * static field before showing the popup. showVideo passes that type to ADManager.PlayReward, with
 * addRuby as the result callback.
 */
using UnityEngine;
public class AddRubyPopup :LPCommonPopup
{

	[SerializeField]
	private GameObject btnVideo;

	public static string currentType="2";
	public static AddRubyPopup Show(string type){
		currentType=type;
		AddRubyPopup item= PopupManager.instance.GetPopup<AddRubyPopup> ();
		PopupManager.instance.ShowPopup (item);
		return item;
	}

	void Start () {
	}




	public void showVideo(){
		ADManager.PlayReward (addRuby,currentType);

 	}
	/// <summary>
	/// On success, adds 50 to the stored ruby asset and to LPCommon.instance.ruby, so 120 becomes
	/// 170. The popup closes whether or not the video succeeded.
	/// </summary>
	public void addRuby(bool isSuccess){
		if (isSuccess) {
			LPRefreshController.instance.RefreshRubyAndCoinEff(50,0);
			LPRefreshController.instance.SetRefreshState(RefreshStateDef.State_Show);
			int oldRuby = LocalStorage.instance._userFile.getAsset(CommonRewardType.CRT_RUBY);
			LocalStorage.instance._userFile.setAsset(CommonRewardType.CRT_RUBY,oldRuby+50);
			LPCommon.instance.ruby=oldRuby+50;
		}
		this.OnClosePopupButtonClicked ();
	}
	public override void OnDestroy(){
		base.OnDestroy ();
		btnVideo =null;
	}
}
