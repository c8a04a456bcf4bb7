// Stand-in for NGUI's UIGrid: lays its active children out in cells (maxPerLine to a line, sorted, around its pivot) on Start and after repositionNow.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public delegate void OnReposition();
	public enum Arrangement { Horizontal, Vertical, CellSnap }
	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Arrangement arrangement = Arrangement.Horizontal;
	public Sorting sorting = Sorting.None;
	public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	/// <summary>
	/// This stub ignores animateSmoothly and keepWithinPanel and places children at once, unlike
	/// NGUI, which springs them into place in play mode and keeps them within the panel.
	/// </summary>
	public bool animateSmoothly = false;
	public bool hideInactive = true;
	public bool keepWithinPanel = false;
	[NonSerialized] public OnReposition onReposition;
	[NonSerialized] public Comparison<Transform> onCustomSort;

	bool mReposition;
	public bool repositionNow { get { return mReposition; } set { if (value) { mReposition = true; enabled = true; } } }

	void Start() { Reposition(); }

	void Update()
	{
		if (mReposition) Reposition();
	}

	public List<Transform> GetChildList()
	{
		var list = new List<Transform>();
		var t = transform;
		for (int i = 0; i < t.childCount; i++)
		{
			var c = t.GetChild(i);
			if (!hideInactive || c.gameObject.activeSelf) list.Add(c);
		}
		if (sorting == Sorting.Alphabetic) StableSort(list, (a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) StableSort(list, (a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) StableSort(list, (a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		else if (sorting == Sorting.Custom && onCustomSort != null) StableSort(list, onCustomSort);
		return list;
	}

	static void StableSort(List<Transform> list, Comparison<Transform> cmp)
	{
		var indexed = new List<KeyValuePair<int, Transform>>();
		for (int i = 0; i < list.Count; i++) indexed.Add(new KeyValuePair<int, Transform>(i, list[i]));
		indexed.Sort((a, b) => { int c = cmp(a.Value, b.Value); return c != 0 ? c : a.Key.CompareTo(b.Key); });
		for (int i = 0; i < list.Count; i++) list[i] = indexed[i].Value;
	}

	public void Reposition()
	{
		mReposition = false;
		var list = GetChildList();
		int x = 0, y = 0, maxX = 0, maxY = 0;
		var cells = new Vector2[list.Count];
		for (int i = 0; i < list.Count; i++)
		{
			// CellSnap lays out like Horizontal in this stub, unlike NGUI, which snaps each
			// child's own position to the nearest cell.
			cells[i] = arrangement == Arrangement.Vertical ? new Vector2(y, x) : new Vector2(x, y);
			maxX = Mathf.Max(maxX, (int)cells[i].x);
			maxY = Mathf.Max(maxY, (int)cells[i].y);
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		// The grid grows right and down from its first cell; the pivot says which point of the laid-out block sits at the origin.
		var po = NGUIMath.GetPivotOffset(pivot);
		float fx = Mathf.Lerp(0f, maxX * cellWidth, po.x);
		float fy = Mathf.Lerp(-maxY * cellHeight, 0f, po.y);
		for (int i = 0; i < list.Count; i++)
		{
			var t = list[i];
			float z = t.localPosition.z;
			t.localPosition = new Vector3(cells[i].x * cellWidth - fx, -cells[i].y * cellHeight - fy, z);
		}
		if (onReposition != null) onReposition();
	}
}
