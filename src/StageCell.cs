/*
 * Fills one table row of five stage buttons and maps a button click back to its stage number with
 * stage = 1 + row × 5 + column, so row 2, column 3 gives stage 14.
 */
using UnityEngine;
using Tacticsoft;
using UnityEngine.UI;
using System.Collections.Generic;

public class StageCell : TableViewCell
{
    public List<StageCellInCell> uStageButton;
    [HideInInspector]
    public StageTable uStageTable;

    private int _row;

    public void setCell(int tRow, List<int> tIsOpens, List<int> tMaxStars, List<int> tStars)
    {
        _row = tRow;
        for (int i = 0; i < 5; ++i )
        {
            // A negative flag hides the slot, zero shows it locked, and a positive flag shows it
            // open with stars; all three lists need at least five entries.
            if (tIsOpens[i] < 0)
            {
                uStageButton[i].setCellInCell(-1, false);
                continue;
            }

            if (tIsOpens[i] > 0)
            {
                uStageButton[i].setCellInCell(1 + (tRow * 5) + i, true, tMaxStars[i], tStars[i]);
            }
            else
            {
                uStageButton[i].setCellInCell(1 + (tRow * 5) + i, false);
            }
        }   
    }

    public void onClickedStageButton(int tIndex)
    {
        uStageTable.onClickedStage(1 + (_row * 5) + tIndex);
    }

}
