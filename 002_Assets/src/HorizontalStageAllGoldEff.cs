/*
 * Hides or shows a row of gold effect slots, which are the children of this object's first child,
 * and starts named coroutines that receive the button and road lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class HorizontalStageAllGoldEff : MonoBehaviour {
    public bool isShown;
    private int preIndex = -1;

    public void OnDestroy() {
        StopCoroutine("delayShowAllGoldEff");
    }

    /// <summary>
    /// Unlike ActivateAllGoldEff, this also resets preIndex to -1 and isShown to false.
    /// </summary>
    public void InitGoldEff() {
        Debug.Log("InitGoldEff");
        int count = base.transform.GetChild(0).childCount;
        for (int i = 0; i < count; i++) {
            base.transform.GetChild(0).GetChild(i).GetChild(0).localScale = new Vector3(0f, 0f, 0f);
            base.transform.GetChild(0).GetChild(i).gameObject.SetActive(false);
        }
        this.preIndex = -1;
        this.isShown = false;
    }

    public void ShowAllGoldEff(List<HorizontalButton> buttons, List<HorizontalRoad> roads) {
        // The coroutines are started by string name so that StopCoroutine can cancel them by that
        // name. A repeated call first stops the button coroutine that is already running.
        StopCoroutine("delayShowAllGoldEff");
        StartCoroutine("delayShowAllGoldEff", buttons);
        StartCoroutine("delayShowAllGoldEffRoad", roads);
    }

    public void ActivateAllGoldEff(bool bActivate) {
        int count = base.transform.GetChild(0).childCount;
        for (int i = 0; i < count; i++) {
            base.transform.GetChild(0).GetChild(i).GetChild(0).localScale = new Vector3(0f, 0f, 0f);
            base.transform.GetChild(0).GetChild(i).gameObject.SetActive(bActivate);
        }
    }

    private void OnDisable() {
        StopCoroutine("delayShowAllGoldEff");
    }
}
