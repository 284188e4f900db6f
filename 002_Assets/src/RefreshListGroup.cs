/*
 * Shows up to ten RefreshReward entries in a fixed pool of RefreshListGroupItem slots. Awake
 * records each slot's editor position and hides every slot. SetGroupInfo fills the first realCount
 * slots, hides the rest, and then calls AlignPositionByCount, which lays out one to six items on a
 * hard-coded grid and restores editor positions for seven or more. HideItems and GetAvailableItems
 * act on the same realCount prefix, so they reflect the last SetGroupInfo call.
 */
using UnityEngine;
using System.Collections.Generic;

public class RefreshListGroup : MonoBehaviour
{
    public RefreshListGroupItem[] groupItems;
    /// <summary>
    /// Captured in Awake before any layout moves the slots, so the layout for more than six items
    /// can restore the editor arrangement.
    /// </summary>
    private Vector3[] originPos;

    List<RefreshReward> showList = new List<RefreshReward>();
    int realCount;	
    /// <summary>
    /// Upper bound on the number of rewards shown; realCount never exceeds it.
    /// </summary>
    const int ITEMCOUNT = 10;

    void Awake()
    {
        int count = groupItems.Length;
        originPos = new Vector3[count];
        for (int i = 0; i < count; i++)
        {
            originPos[i] = groupItems[i].gameObject.transform.localPosition;
            groupItems[i].gameObject.SetActive(false);
        }
        realCount = 0;
    }

    public void SetGroupInfo(List<RefreshReward> _showList)
    {
        showList = _showList;
        // Example: 12 rewards give realCount 10, and 4 rewards give 4.
        if (_showList.Count > ITEMCOUNT)
            realCount = ITEMCOUNT;
        else
            realCount = _showList.Count;

        for (int i = 0; i < groupItems.Length; i++)
        {
            // Every slot, active or not, gets its scale reset to 1 before being shown or hidden.
            groupItems[i].gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
            if (i < realCount)
            {
                groupItems[i].gameObject.SetActive(true);
                groupItems[i].SetInfo(showList[i]);
            }
            else
            {
                groupItems[i].gameObject.SetActive(false);
            }
        }
        AlignPositionByCount();
    }

    public void HideItems()
    {
        for (int i = 0; i < groupItems.Length; i++)
        {
            // Only the first realCount slots are hidden here; SetGroupInfo has already deactivated
            // the others.
            if (i < realCount)
                groupItems[i].gameObject.SetActive(false);
        }
    }

    public RefreshListGroupItem[] GetAvailableItems()
    {
        // Returns a new array holding the active slots in order; it is empty when realCount is 0.
        RefreshListGroupItem[] items = new RefreshListGroupItem[realCount];
        for (int i = 0; i < realCount; i++)
        {
            items[i] = groupItems[i];
        }
        return items;
    }

    void SetItemPosition(int index, float x, float y)
    {
        groupItems[index].gameObject.transform.localPosition = new Vector3(x, y, 0f);
    }

    /// <summary>
    /// Coordinates are local units. Rows sit at y = 90 and y = -90, and columns are 180 apart.
    /// Example with 5 items: two on top at x = -90 and 90, three below at -180, 0 and 180. A count
    /// of 0 falls to default and moves nothing.
    /// </summary>
    void AlignPositionByCount()
    {
        switch (realCount)
        {
            case 1:
                groupItems[0].gameObject.transform.localPosition = Vector3.zero;
                break;
            case 2:
                SetItemPosition(0, -90f, 0f);
                SetItemPosition(1, 90f, 0f);
                break;
            case 3:
                SetItemPosition(0, -180f, 0f);
                SetItemPosition(1, 0f, 0f);
                SetItemPosition(2, 180f, 0f);
                break;
            case 4:
                SetItemPosition(0, -90f, 90f);
                SetItemPosition(1, 90f, 90f);
                SetItemPosition(2, -90f, -90f);
                SetItemPosition(3, 90f, -90f);
                break;
            case 5:
                SetItemPosition(0, -90f, 90f);
                SetItemPosition(1, 90f, 90f);
                SetItemPosition(2, -180f, -90f);
                SetItemPosition(3, 0f, -90f);
                SetItemPosition(4, 180f, -90f);
                break;
            case 6:
                SetItemPosition(0, -180f, 90f);
                SetItemPosition(1, 0f, 90f);
                SetItemPosition(2, 180f, 90f);
                SetItemPosition(3, -180f, -90f);
                SetItemPosition(4, 0f, -90f);
                SetItemPosition(5, 180f, -90f);
                break;
            default:
                if (realCount > 6)
                {
                    for (int i = 0; i < realCount; i++)
                    {
                        groupItems[i].gameObject.transform.localPosition = originPos[i];
                    }
                }
                break;
        }
    }

    void OnDestroy()
    {
    }
}
