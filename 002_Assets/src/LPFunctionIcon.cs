/*
 * Puts a function-unlock check in front of an icon's existing click actions. At Awake it moves the
 * delegates out of a UIEventTrigger's onClick, or if there is none a UIPlayAnimation's onFinished,
 * into its own list and puts its own handler in their place. When that handler fires, it runs the
 * saved delegates only if the function is open or is one of two exempt types; otherwise it shows a
 * level popup, or a message when no function data exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class LPFunctionIcon : MonoBehaviour
{
    public FunctionType type;

    private List<EventDelegate> mOnClick = new List<EventDelegate>();

    void Awake()
    {
        UIEventTrigger trigger = gameObject.GetComponent<UIEventTrigger>();
        if (trigger != null)
        {
            HandleEventDelegates(trigger.onClick);
            return;
        }
        UIPlayAnimation tween = gameObject.GetComponent<UIPlayAnimation>();
        if (tween != null)
        {
            HandleEventDelegates(tween.onFinished);
            return;
        }
    }

    private void HandleEventDelegates(List<EventDelegate> list)
    {
        foreach (EventDelegate e in list)
        {
            mOnClick.Add(e);
        }
        list.Clear();
        // Bound by method name, so renaming OnEvtTriggerClick stops the click from reaching it.
        EventDelegate del = new EventDelegate(this, "OnEvtTriggerClick");  
        list.Add(del);
    }
    private void OnEvtTriggerClick()
    {
        FunctionBean func = FuncOpenHelper.instance.GetFunc(type);
        if (func != null)
        {
            if (!FuncOpenHelper.instance.IsFuncOpened(type) && type != FunctionType.FIRST_CHARGE_REWARD && type != FunctionType.MONTH_CARD)
            {
                var window = PopupManager.instance.ShowPopup<FuncOpenLevelPopup>(null);
                window.InitPopup(func);
            }
            else
                EventDelegate.Execute(mOnClick);
        }
        else
            LPCommonShowItems.instance.SetInfo(Localization.Get("lb_func_not_opened"));
    }       



   
}
