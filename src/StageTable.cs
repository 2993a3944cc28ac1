/*
 * Acts as the data source for a table of stage rows: each requested row is built from five stage
 * numbers, whose open state and earned stars come from the UserData JSON and whose star maximum
 * comes from uTestScene. Cells are reused when the table offers one and otherwise instantiated,
 * named with a running counter and linked back to this table so their clicks reach onClickedStage.
 */
using UnityEngine;
using Tacticsoft;
using LitJson;
using System.Collections.Generic;

public class StageTable : MonoBehaviour, ITableViewDataSource
{
    public TableView uTableView;
    public StageCell uStageCellPrefab;
    public TestScene uTestScene;

    private CVJson _userData;

    private float _keepScrollDistance = 0;
    private int _createdCellCount = 0;

    void Awake()
    {
        _userData = DataController.loadFileToJson("UserData", true, true, true);
        uTableView.dataSource = this;
    }
    
    // Use this for initialization
    void Start()
    {
        this.reloadTable();
    }
    
    /// <summary>
    /// The kept distance survives between calls, so a call without the flag restores the value
    /// saved by an earlier call, or 0 if none was saved.
    /// </summary>
    public void reloadTable(bool tIsKeepScrollDistance = false)
    {
        if (tIsKeepScrollDistance == true)
        {
            _keepScrollDistance = uTableView.scrollDistance;
        }
        uTableView.ReloadData();

        uTableView.scrollDistance = 0;
        uTableView.scrollDistance = uTableView.scrollableDistance;
        uTableView.scrollDistance = _keepScrollDistance;
    }

    public int GetNumberOfRowsForTableView(TableView tableView)
    {
        // Fourteen rows of five give stages 1 to 70, matching the upper bound checked when a row
        // is built.
        return 14;
    }

    public float GetHeightForRowInTableView(TableView tableView, int row)
    {
        return 100f;
    }

    public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
    {
        StageCell tCell = uTableView.GetReusableCell(uStageCellPrefab.reuseIdentifier) as StageCell;
        if (tCell == null)
        {
            tCell = GameObject.Instantiate(uStageCellPrefab);
            tCell.name = "StageCell_" + getTableCellNumberAndIncrease(1);
            tCell.uStageTable = this;
            
        }


        int t_stageNum;
        List<int> t_isOpenDivideInInt = new List<int>();
        List<int> t_maxStarDivideInInt = new List<int>();
        List<int> t_starDivideInInt = new List<int>();
        for (int i = 0; i < 5; ++i)
        {
            t_stageNum = 1 + (row * 5) + i;

            // Stage 1 is open regardless of saved data; numbers above 70 are reported as -1 so the
            // cell hides that slot.
            if (t_stageNum == 1)
            {
                t_isOpenDivideInInt.Add(1);
            }
            else if (t_stageNum > 70)
            {
                t_isOpenDivideInInt.Add(-1);
            }
            else
            {
                // Saved data is keyed by the plain stage number as text, such as "12".
                t_isOpenDivideInInt.Add(_userData[t_stageNum.ToString("0")][CET.kIsOpen].ToBool == true ? 1 : 0);
            }

            t_maxStarDivideInInt.Add(uTestScene.getMaxStarForStage(t_stageNum));
            t_starDivideInInt.Add(_userData[t_stageNum.ToString("0")][CET.kStarCount].ToInt);

        }
        
        tCell.setCell(row, t_isOpenDivideInInt, t_maxStarDivideInInt, t_starDivideInInt);
        
        return tCell;
    }

    private int getTableCellNumberAndIncrease(int tAddNumber = 0)
    {
        _createdCellCount += tAddNumber;
        return _createdCellCount;
    }


    public void onClickedStage(int tStageNo)
    {
        AudioOnly.play("Button", false, false);
        uTestScene.enterStage(tStageNo);
    }
}
