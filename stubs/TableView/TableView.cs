// Stand-in for the table view library (namespace Tacticsoft): a scrolling list of rows that lays out
// only the rows inside the view and reuses the cells that leave it.
using System.Collections.Generic;
using UnityEngine;

namespace Tacticsoft
{
    public interface ITableViewDataSource
    {
        int GetNumberOfRowsForTableView(TableView tableView);
        float GetHeightForRowInTableView(TableView tableView, int row);
        TableViewCell GetCellForRowInTableView(TableView tableView, int row);
    }

    public class TableViewCell : MonoBehaviour
    {
        public virtual string reuseIdentifier { get { return GetType().Name; } }
    }

    public class TableView : MonoBehaviour
    {
        public ITableViewDataSource dataSource { get; set; }

        readonly List<float> _rowTops = new List<float>();
        readonly Dictionary<int, TableViewCell> _shownCells = new Dictionary<int, TableViewCell>();
        readonly Dictionary<string, List<TableViewCell>> _reusableCells = new Dictionary<string, List<TableViewCell>>();
        float _scrollDistance;
        float _contentHeight;

        float viewHeight { get { return ((RectTransform)transform).sizeDelta.y; } }

        public float scrollableDistance { get { return Mathf.Max(0f, _contentHeight - viewHeight); } }

        public float scrollDistance
        {
            get { return _scrollDistance; }
            set
            {
                _scrollDistance = Mathf.Clamp(value, 0f, scrollableDistance);
                layout();
            }
        }

        public void ReloadData()
        {
            foreach (int tRow in new List<int>(_shownCells.Keys)) hideRow(tRow);
            _rowTops.Clear();
            _contentHeight = 0f;
            int tRows = dataSource.GetNumberOfRowsForTableView(this);
            for (int i = 0; i < tRows; ++i)
            {
                _rowTops.Add(_contentHeight);
                _contentHeight += dataSource.GetHeightForRowInTableView(this, i);
            }
            _rowTops.Add(_contentHeight);
            _scrollDistance = Mathf.Clamp(_scrollDistance, 0f, scrollableDistance);
            layout();
        }

        public TableViewCell GetReusableCell(string reuseIdentifier)
        {
            if (!_reusableCells.TryGetValue(reuseIdentifier, out List<TableViewCell> tPool) || tPool.Count == 0) return null;
            TableViewCell tCell = tPool[tPool.Count - 1];
            tPool.RemoveAt(tPool.Count - 1);
            return tCell;
        }

        void layout()
        {
            float tBottom = _scrollDistance + viewHeight;
            foreach (int tRow in new List<int>(_shownCells.Keys))
            {
                if (_rowTops[tRow + 1] <= _scrollDistance || _rowTops[tRow] >= tBottom) hideRow(tRow);
            }
            for (int tRow = 0; tRow < _rowTops.Count - 1; ++tRow)
            {
                if (_rowTops[tRow + 1] <= _scrollDistance || _rowTops[tRow] >= tBottom || _shownCells.ContainsKey(tRow)) continue;
                TableViewCell tCell = dataSource.GetCellForRowInTableView(this, tRow);
                tCell.transform.SetParent(transform, false);
                tCell.transform.localPosition = new Vector3(0f, _scrollDistance - _rowTops[tRow]);
                tCell.gameObject.SetActive(true);
                _shownCells[tRow] = tCell;
            }
        }

        void hideRow(int tRow)
        {
            TableViewCell tCell = _shownCells[tRow];
            _shownCells.Remove(tRow);
            tCell.gameObject.SetActive(false);
            if (!_reusableCells.ContainsKey(tCell.reuseIdentifier)) _reusableCells[tCell.reuseIdentifier] = new List<TableViewCell>();
            _reusableCells[tCell.reuseIdentifier].Add(tCell);
        }
    }
}
