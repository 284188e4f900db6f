/*
 * Pages the withdrawal history five records at a time. SetPageData(datas) stores the records,
 * works out the page count and resets to page one. The arrow handlers move curPage within
 * 1..maxPage, and the private SetPageData redraws the rows, the page label and the arrow buttons.
 */
using UnityEngine;
using RENVIVIA;

public class CashRecordPopup : LPCommonPopup {

    public UIButton LeftBtn;
    public GameObject UnLeftBtn;
    public GameObject UnRightBtn;
    public UIButton RightBtn;
    public UILabel PageLabel;
    public CashRecordItem[] Items;

    private CashRecordData[] recordDatas;
    private int maxPage = 1;
    private int curPage = 1;
    private readonly int PageCount = 5;

    public void SetPageData(CashRecordData[] datas) {
        recordDatas = datas;
        curPage = 1;
        if (datas != null) {
            int count = datas.Length;
            // Ceiling division with at least one page: 12 records give 2 + 1 = 3 pages, 10 give 2,
            // and 0 give 1.
            maxPage = count == 0 ? 1 : (count / PageCount) + (count % PageCount > 0 ? 1 : 0);
        } else {
            maxPage = 1;
        }
        SetPageData();
    }

    public void OnEventLeftBtnClicked() {
        if (curPage > 1) {
            curPage--;
            SetPageData();
        }
    }

    public void OnEventRightBtnClicked() {
        if (curPage < maxPage) {
            curPage++;
            SetPageData();
        }
    }

    private void SetPageData() {
        PageLabel.text = curPage + "/" + maxPage;
        if (recordDatas != null) {
            int len = recordDatas.Length;
            // Items needs at least PageCount entries; null entries are skipped.
            for (int i = 0; i < PageCount; i++) {
                // For page 3 of 12 records, rows 0..4 map to indexes 10..14, so rows 0 and 1 show
                // records 10 and 11 and the rest are hidden.
                int index = (curPage - 1) * PageCount + i;
                CashRecordItem item = Items[i];
                if (item != null) {
                    bool isTrue = len > index;
                    item.SetActive(isTrue);
                    if (isTrue) {
                        item.SetData(recordDatas[index]);
                    }
                }
            }
        }

        // Each side shows either its button or its disabled object; with a single page both
        // disabled objects show.
        RightBtn.gameObject.SetActive(curPage < maxPage);
        LeftBtn.gameObject.SetActive(curPage > 1);
        UnRightBtn.SetActive(curPage == maxPage);
        UnLeftBtn.SetActive(curPage == 1);
    }
}
