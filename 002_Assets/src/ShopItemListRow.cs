/*
 * Shows three shop cells per list row and opens the purchase dialog for the touched cell. SetRow
 * maps the row index onto LPCommon.instance._shopListItems. FuckTouch checks the current touch
 * against a screen rectangle around each cell, in order, and acts only on the first hit.
 */
using UnityEngine;

public class ShopItemListRow : LPUIListItem {
	public ShopItemListItem item1;
	public ShopItemListItem item2;
	public ShopItemListItem item3;
	private int _row;

	public void SetRow(int row){
		_row = row;
		
		// Example: row 2 uses items 6, 7 and 8; with 7 items, only the first cell is shown.
		int idx1 = _row * 3;
		int idx2 = _row * 3  + 1;
		int idx3 = _row * 3 + 2;
		int msgCount = LPCommon.instance._shopListItems.Count;
		if(idx1 < msgCount) {
			item1.gameObject.SetActive(true);
			item1.SetInfo(LPCommon.instance._shopListItems[idx1]);
		}
		else {
			item1.gameObject.SetActive(false);
		}
		if(idx2 < msgCount) {
			item2.gameObject.SetActive(true);
			item2.SetInfo(LPCommon.instance._shopListItems[idx2]);
		}
		else {
			item2.gameObject.SetActive(false);
		}
		if(idx3 < msgCount) {
			item3.gameObject.SetActive(true);
			item3.SetInfo(LPCommon.instance._shopListItems[idx3]);
		}
		else {
			item3.gameObject.SetActive(false);
		}
	}

	public void FuckTouch() {
		Camera cam = NGUITools.FindCameraForLayer(gameObject.layer);
		Vector3 pos1 = item1.gameObject.transform.position;
		Vector3 posScreen1 = cam.WorldToScreenPoint(pos1);
		// The rectangle spans 70 pixels left and right and 80 pixels up and down around the cell's
		// screen position, using the camera that renders this row's layer.
		Rect rect1 = new Rect(posScreen1.x - 70, posScreen1.y - 80, 140, 160);
		Vector3 touchPos = UICamera.currentTouch.pos;
		
		if(rect1.Contains(touchPos)) {
			NewbieDotController.Send("popup", "touch", "shoppopup", ItemUtils.GetItemName(item1.itemRewardType));
			ShopItemBuyPopup pop = PopupManager.instance.ShowPopup<ShopItemBuyPopup>();
			// The reset must come before InitPopup so the dialog opens at one unit; the delegate
			// registered next is DestroyItem, whose body is empty.
			pop.FuckInit();
			pop.InitPopup(item1.GetInfo());
			pop.SetDelegate(pop.DestroyItem, false);
			return;
		}

		Vector3 pos2 = item2.gameObject.transform.position;
		Vector3 posScreen2 = cam.WorldToScreenPoint(pos2);
		Rect rect2 = new Rect(posScreen2.x - 70, posScreen2.y - 80, 140, 160);
		
		if(rect2.Contains(touchPos)) {
			NewbieDotController.Send("popup", "touch", "shoppopup", ItemUtils.GetItemName(item2.itemRewardType));
			ShopItemBuyPopup pop = PopupManager.instance.ShowPopup<ShopItemBuyPopup>();
			pop.FuckInit();
			pop.InitPopup(item2.GetInfo());
			pop.SetDelegate(pop.DestroyItem, false);
			return;
		}

		Vector3 pos3 = item3.gameObject.transform.position;
		Vector3 posScreen3 = cam.WorldToScreenPoint(pos3);
		Rect rect3 = new Rect(posScreen3.x - 70, posScreen3.y - 80, 140, 160);
		
		if(rect3.Contains(touchPos)) {
			NewbieDotController.Send("popup", "touch", "shoppopup", ItemUtils.GetItemName(item3.itemRewardType));
			ShopItemBuyPopup pop = PopupManager.instance.ShowPopup<ShopItemBuyPopup>();
			pop.FuckInit();
			pop.InitPopup(item3.GetInfo());
			pop.SetDelegate(pop.DestroyItem, false);
			return;
		}
	}
}
