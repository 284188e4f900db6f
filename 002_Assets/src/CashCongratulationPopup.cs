/*
 * Reward popup that, on OK, refreshes the lobby cash label and flies its sprites to the lobby cash
 * button before closing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CashCongratulationPopup : LPCommonPopup
{
    public UILabel PointTxt;
    public UISprite[] AnimSprites;
    private readonly string PointStr = "红包券x{0}";

    public void OnEventOKButtonClicked()
    {
        // Without a lobby there is no target to fly to, so the popup closes at once.
        if (LobbyUIControl.instance)
        {
            LobbyUIControl.instance.SetCashLabel();
            this.StartCoroutine(this.PlayAnim(LobbyUIControl.instance.CashBtn.transform.position));
        }
        else
        {
            this.OnClosePopupButtonClicked();
        }
    }

    /// <summary>
    /// Each sprite moves and shrinks to 0.15 scale over 0.5 s and is hidden when its move ends. The
    /// popup closes after 0.8 s. If there are no sprites, it does not close.
    /// </summary>
    private IEnumerator PlayAnim(Vector3 targetP)
    {
        if (this.AnimSprites != null && this.AnimSprites.Length != 0)
        {
            for (int i = this.AnimSprites.Length - 1; i >= 0; i--)
            {
                var sprt = this.AnimSprites[i];
                sprt.gameObject.SetActive(true);
                iTween.MoveTo(sprt.gameObject, iTween.Hash(
                    "position", targetP,
                    "time", 0.5f,
                    "easetype", iTween.EaseType.linear,
                    "oncomplete", "OnTweenComplete",
                    "oncompletetarget", this.gameObject,
                    "oncompleteparams", sprt.gameObject));
                iTween.ScaleTo(sprt.gameObject, iTween.Hash(
                    "scale", new Vector3(0.15f, 0.15f, 0.15f),
                    "time", 0.5f));
            }
            yield return new WaitForSeconds(0.8f);
            this.OnClosePopupButtonClicked();
        }
    }

    private void OnTweenComplete(GameObject obj)
    {
        if (obj != null)
        {
            obj.SetActive(false);
        }
    }

    public void SetPointTx(int packet)
    {
        this.PointTxt.text = string.Format(PointStr, packet);
    }
}
