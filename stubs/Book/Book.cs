// Stand-in for the page-curl book component (BookPro, AutoFlip, PageFlipper, FlipMode): no pages
// are drawn; a flip moves the book's current paper.
using System;
using UnityEngine;

public enum FlipMode
{
    RightToLeft,
    LeftToRight
}

public class BookPro : MonoBehaviour
{
    public static BookPro _instance;
    public int CurrentPaper;

    void Awake()
    {
        _instance = this;
    }
}

public class AutoFlip : MonoBehaviour
{
    public static AutoFlip _instance;
    public BookPro ControledBook;

    void Awake()
    {
        _instance = this;
    }

    public void FlipLeftPage()
    {
        PageFlipper.FlipPage(ControledBook, 0.5f, FlipMode.LeftToRight, null);
    }
}

public static class PageFlipper
{
    public static void FlipPage(BookPro book, float duration, FlipMode mode, Action onComplete)
    {
        book.CurrentPaper += mode == FlipMode.RightToLeft ? 1 : -1;
        onComplete?.Invoke();
    }
}
