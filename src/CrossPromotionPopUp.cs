/*
 * Builds a vertical list of clickable images under ItemsRect, each opening a store URL, and snaps
 * scrolling to whole entries. Layout snapshots in originalRectAnchors, keyed by GameObject name,
 * are taken when an entry is added and when Maximize runs. The two restore methods read those
 * snapshots back. Snapping stops any running scroll coroutine before starting SmoothScrollTo, so
 * only one runs at a time.
 */
using ValdaRix.Extensions;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class CrossPromotionPopUp : PopUpMessage
{
    /// <summary>
    /// Snapshot of a RectTransform's anchors, size and anchored position, enough to put its layout
    /// back.
    /// </summary>
    public struct CrossPopSize
    {
        public Vector2 Min;
        public Vector2 Max;
        public Vector2 SizeDelta;
        public Vector2 AnchoredPosition;
    }
    public RectTransform ParentRect;
    public RectTransform ItemsRect;
    public ScrollRect ScrollRect;
    public float AutoScrollSpeed = 10;
    public float ScrollThreashold = 0.001f;
    private RectTransform scrollRectTransform;
    protected Coroutine scrollCoroutine;
    /// <summary>
    /// Keyed by GameObject name and only ever added to, so the first snapshot stored for a name is
    /// the one every restore uses.
    /// </summary>
    private readonly Dictionary<string, CrossPopSize> originalRectAnchors = new Dictionary<string, CrossPopSize>();

    private RectTransform ScrollRectTransform
    {
        get
        {
            return scrollRectTransform ??
                        (scrollRectTransform = ScrollRect.GetComponent<RectTransform>());
        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        if (isActiveAndEnabled && ScrollRect && ScrollRect.isActiveAndEnabled)
        {
            // A normalized position of 1 is the top, so the list reopens at its first entry.
            ScrollRect.verticalNormalizedPosition = 1;
        }
    }

    public void SnapToPosition()
    {
        if (scrollCoroutine != null)
            StopCoroutine(scrollCoroutine);

        // Steps between entries, one less than the children: five entries give four steps.
        int numOfImages = ItemsRect.childCount - 1;
        // Rounds the position to the nearest step, then leads it against vertical velocity: 0.6
        // over four steps is 2.4, rounded to 2, and velocity.y 0.5 makes it 1.
        var projectedPosition =
            Mathf.Round(ScrollRect.verticalNormalizedPosition * numOfImages) -
            ScrollRect.velocity.y * 2;
        // Max keeps the divisor at least 1 with one or no entries; Clamp01 keeps the target in
        // range, so 1 over 4 steps gives 0.25.
        var normalizedProjected =
            Mathf.Clamp01(projectedPosition / Mathf.Max(numOfImages, 1));
        scrollCoroutine = StartCoroutine(ScrollRect.
            SmoothScrollTo(normalizedProjected,
                AutoScrollSpeed,
                ScrollThreashold));
    }

    public void AddGameImage(string gameName,
        string storeUrl,
        float imageHeight,
        Sprite sprite,
        bool isMaximize)
    {
        GameObject crossContainerGameObject =
                new GameObject(gameName);

        RectTransform crossRect =
                crossContainerGameObject.AddComponent<RectTransform>();
        crossRect.transform.SetParent(ItemsRect, false);

        crossRect.anchorMin = Vector2.zero;
        crossRect.anchorMax = Vector2.right;
        crossRect.pivot = new Vector2(0.5f, 1);
        Vector3 imagePosition = crossRect.localPosition;
        // childCount already includes the entry parented above, so with height 100 the third entry
        // gets (3 - 0.5) * 100 = 250.
        imagePosition.y = (ItemsRect.childCount - 0.5f) * imageHeight;
        crossRect.localPosition = imagePosition;
        crossRect.sizeDelta = new Vector2(0, imageHeight);

        // Taken before the optional Maximize below so it can be undone; entries sharing a name
        // share the first one's snapshot.
        if (!originalRectAnchors.ContainsKey(crossRect.name))
            originalRectAnchors.Add(crossRect.name, new CrossPopSize
            {
                Min = crossRect.anchorMin,
                Max = crossRect.anchorMax,
                SizeDelta = crossRect.sizeDelta,
                AnchoredPosition = crossRect.anchoredPosition
            });

        Button crossButton =
            crossContainerGameObject.AddComponent<Button>();
        crossButton.onClick.AddListener(() => Application.OpenURL(storeUrl));

        Image crossImage =
            new GameObject("Image").AddComponent<Image>();
        crossImage.transform.SetParent(crossRect, false);
        crossImage.preserveAspect = true;
        crossImage.rectTransform.sizeDelta = Vector2.zero;
        crossImage.rectTransform.pivot = Vector2.one * 0.5f;
        crossImage.rectTransform.anchorMin = Vector2.zero;
        crossImage.rectTransform.anchorMax = Vector2.one;
        crossImage.sprite = sprite;

        if (isMaximize)
        {
            crossRect.Maximize();
        }

        OnImageAdded(crossButton, crossImage);
    }

    /// <summary>
    /// Does nothing for a null or destroyed rect, or for a name never recorded.
    /// </summary>
    public void RestoreOriginalImageSize(RectTransform crossRect)
    {
        if (originalRectAnchors != null &&
            crossRect && originalRectAnchors.ContainsKey(crossRect.name))
        {
            var data = originalRectAnchors[crossRect.name];
            crossRect.anchorMin = data.Min;
            crossRect.anchorMax = data.Max;
            crossRect.sizeDelta = data.SizeDelta;
            crossRect.anchoredPosition = data.AnchoredPosition;
        }
    }

    /// <summary>
    /// Empty hook run after each entry is built, letting subclasses adjust its button and image.
    /// </summary>
    protected virtual void OnImageAdded(Button crossButton, Image crossImage)
    {
    }

    public void Maximize()
    {
        // Must run before the rects change, or the stored layout would already be maximized;
        // stored names are skipped, so repeated calls keep the first snapshot.
        StoreOriginalSizes();
        ItemsRect.Maximize();
        ParentRect.Maximize();
        ScrollRectTransform.Maximize();
    }

    private void StoreOriginalSizes()
    {
        foreach (var rect in new[] { ItemsRect, ParentRect, ScrollRectTransform }.Where(rect => !originalRectAnchors.ContainsKey(rect.name)))
        {
            originalRectAnchors.Add(rect.name, new CrossPopSize
            {
                Min = rect.anchorMin,
                Max = rect.anchorMax,
                SizeDelta = rect.sizeDelta,
                AnchoredPosition = rect.anchoredPosition
            });
        }
    }

    public void RestoreToOriginalSize()
    {
        // Snapshots stay stored after restoring, so a later Maximize reuses them rather than
        // recording again.
        foreach (var rect in new[] { ItemsRect, ParentRect, ScrollRectTransform }.Where(rect => originalRectAnchors.ContainsKey(rect.name)))
        {
            CrossPopSize restore = originalRectAnchors[rect.name];
            rect.anchorMin = restore.Min;
            rect.anchorMax = restore.Max;
            rect.sizeDelta = restore.SizeDelta;
            rect.anchoredPosition = restore.AnchoredPosition;
        }
    }
}
