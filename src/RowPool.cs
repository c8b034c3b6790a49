using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A scrolling list whose rows its data source makes. Refresh rebuilds the rows 0, 1, 2 ... on the
/// pool's next update, until the data source gives null.
/// </summary>
public class RowPool : MonoBehaviour
{
    /// <summary>Makes the rows of a pool.</summary>
    public interface DataSource
    {
        /// <summary>The row at the index, made with caller.InstanceForType; null past the last row.</summary>
        UIWidget RowForIndex(int index, RowPool caller);
    }

    /// <summary>The script that makes the rows (a DataSource); sent OnConnectedToPool when the pool starts.</summary>
    public MonoBehaviour dataSource;
    /// <summary>The row prefab of each row type.</summary>
    public UIWidget[] rowPrefabs;
    /// <summary>The distance from a row to the next.</summary>
    public float rowSize = 100f;
    /// <summary>The list's scroller; the rows set its maxValue.</summary>
    public CamScroller scroller;
    /// <summary>True once the pool has started and told its data source.</summary>
    public bool isReady;

    private readonly List<UIWidget> rows = new List<UIWidget>();
    private bool dirty;

    void Start()
    {
        dataSource.SendMessage("OnConnectedToPool", this);
        isReady = true;
    }

    /// <summary>A new row of the type, under the pool.</summary>
    public UIWidget InstanceForType(int type)
    {
        UIWidget row = (UIWidget)Instantiate(rowPrefabs[type]);
        row.transform.parent = transform;
        row.gameObject.SetActive(true);
        rows.Add(row);
        return row;
    }

    /// <summary>Rebuilds the rows on the next update.</summary>
    public void Refresh()
    {
        dirty = true;
    }

    void Update()
    {
        if (!dirty)
            return;
        dirty = false;
        foreach (UIWidget row in rows)
            Destroy(row.gameObject);
        rows.Clear();
        int count = 0;
        for (UIWidget row; (row = ((DataSource)dataSource).RowForIndex(count, this)) != null; count++)
            row.transform.localPosition = new Vector3(0f, -rowSize * count, 0f);
        if (scroller != null)
            scroller.maxValue = Mathf.Max(0f, rowSize * count - scroller.viewSize);
    }
}
