using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// A horizontal scroller that snaps to whole pages: the children of its layout group. Pages are
/// counted from 1 in scrollToPage and actualPage; onPageChanged gets the zero-based index. A page
/// outside the pages goes to the nearest one.
/// </summary>
public class PagedScroller : MonoBehaviour
{
    public ScrollRect scrollRect;
    public int actualPage = 1;
    public Action<int> onPageChanged;
    public Action onCreated;
    int pageCount;

    public void refresh()
    {
        pageCount = GetComponentInChildren<HorizontalOrVerticalLayoutGroup>().transform.childCount;
        if (onCreated != null)
            onCreated();
    }

    public void scrollToPage(int page, bool animated)
    {
        page = Math.Max(1, pageCount > 0 ? Math.Min(page, pageCount) : page);
        actualPage = page;
        float pos = pageCount > 1 ? (page - 1) / (float)(pageCount - 1) : 0f;
        if (animated)
            scrollRect.DOHorizontalNormalizedPos(pos, 0.3f, false);
        else
            scrollRect.horizontalNormalizedPosition = pos;
        if (onPageChanged != null)
            onPageChanged(page - 1);
    }
}
