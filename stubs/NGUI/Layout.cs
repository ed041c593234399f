// Stands in for NGUI's layout: panel, grid, scroll view and the 3D viewport.
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }

    public Arrangement arrangement;
    public int maxPerLine;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    // Lays the active children, ordered by name, in cells: along a row (Horizontal) or down a
    // column (Vertical), starting a new line after maxPerLine (0: one line).
    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
            if (transform.GetChild(i).gameObject.activeSelf) children.Add(transform.GetChild(i));
        children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        for (int i = 0; i < children.Count; i++)
        {
            int along = maxPerLine > 0 ? i % maxPerLine : i;
            int line = maxPerLine > 0 ? i / maxPerLine : 0;
            children[i].localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * along, -cellHeight * line, children[i].localPosition.z)
                : new Vector3(cellWidth * line, -cellHeight * along, children[i].localPosition.z);
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    Vector3 start;

    void Awake()
    {
        start = transform.localPosition;
    }

    // Scrolls back to the start.
    public void ResetPosition()
    {
        transform.localPosition = start;
    }

    // With no clipping here the only place within bounds is the start; true when it had to move.
    public bool RestrictWithinBounds(bool instant)
    {
        bool moved = transform.localPosition != start;
        ResetPosition();
        return moved;
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}

public class UIViewport : MonoBehaviour
{
    public Transform topLeft;
    public Transform bottomRight;
    public float fullSize = 1f;
}
