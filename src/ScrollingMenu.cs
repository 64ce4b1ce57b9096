/*
 * Tracks a cursor moving over a grid menu that shows only numberOfRows rows at a time, scrolled by
 * topVisibleRowNum. Each frame Update reads arrow input and the mouse wheel, moves the row and
 * column, and scrolls so the cursor stays in view. It then recomputes the flat indices
 * totalSelectionIndex and relativeSelectionIndex. The leftMenu flags report a push past an edge
 * for that call only. SetMaxRow must be called before the cursor can move down, because maxRow
 * starts at 0.
 */
using System;
using System.Collections.Generic;

namespace CynoNix
{
    public class ScrollingMenu
    {
        int numberOfColumns;
        int numberOfRows;
        int currentRowSelected;
        int currentColumnSelected;
        /// <summary>
        /// Index of the last row the cursor may reach, so the allowed rows are 0 through maxRow.
        /// </summary>
        int maxRow;
        bool allowRowChangingViaLeftRight;
        public int relativeSelectionIndex; //this is where the cursor is in the numbering that take into account top visible row
        public int totalSelectionIndex; // this is where the cursor is in the column * row numbering
        public int previousTotalSelectionIndex; //Can be used to init previous menu state/selection setting
        public int topVisibleRowNum;
        bool allowMouseScrolling = true;

        List<Object> contents;  
        /// <summary>
        /// This one list is cleared and refilled in place, so the list returned by
        /// GetVisibleElementIndices changes with later scrolling.
        /// </summary>
        List<int> visibleIndices;

        /// <summary>
        /// These four flags are reset at the start of every UpdateSelectedBoxMovement, so each is
        /// true only for the call in which the cursor pushed past that edge.
        /// </summary>
        public bool leftMenuRight;
        public bool leftMenuLeft;
        public bool leftMenuDown;
        public bool leftMenuUp;

        public string movementSound;

        public ScrollingMenu(int rows, int columns, bool allowRowChangingViaLeftRight, string movementSoundEvent = null)
        {
            numberOfColumns = columns;
            numberOfRows = rows;
            this.allowRowChangingViaLeftRight = allowRowChangingViaLeftRight;
            visibleIndices = new List<int>();
            // With topVisibleRowNum still 0, this fills the indices 0 to rows * columns - 1.
            SetVisibleIndices();
            movementSound = movementSoundEvent; //Menu_Up for example
        }

        public void SetMaxRow(int numberOfItems, bool addRow=true)
        {
            // With one column each item is its own row, so 5 items give maxRow 4. With 3 columns,
            // 10 items give (10 - 1) / 3 = 3, and that last row holds the leftover item.
            if(numberOfColumns == 1)
            {
                maxRow = numberOfItems - 1;
            } else
            {
                maxRow = addRow ? (numberOfItems - 1) / numberOfColumns : numberOfItems / numberOfColumns;
            }
            // With no items the single-column case gives -1, so this clamps it to row 0.
            if(maxRow < 0) 
            {
                maxRow = 0;
            }
        }

        public void Update()
        {
            UpdateSelectedBoxMovement();
        }

        public Object GetSelectedObject()
        {
            return contents[totalSelectionIndex];
        }

        public List<int> GetVisibleElementIndices()
        {
            return visibleIndices;
        }

        public bool CanSeeBottomItem()
        {
            // Checks for the first index of the last row, so the bottom counts as visible once
            // that row has scrolled into view.
            return visibleIndices.Contains(maxRow * numberOfColumns);
        }

        public bool CanSeeTopItem()
        {
            return topVisibleRowNum == 0;
        }

        public void SetVisibleIndices()
        {
            visibleIndices.Clear();

            // Example: with topVisibleRowNum 2, 3 columns and 4 rows, this adds the indices 6 to
            // 17.
            int minIndex = topVisibleRowNum * numberOfColumns;
            int maxIndex = minIndex + (numberOfRows * numberOfColumns);

            for (int i = minIndex; i < maxIndex; i++)
            {
                visibleIndices.Add(i);
            }

        }

        //Set column selected when entering a level - i.e. entering from the right side to level select 
        public void SetSelectedColumn(int col)
        {
            // col is stored without a bounds check, so callers must pass 0 to numberOfColumns - 1.
            currentColumnSelected = col;
            totalSelectionIndex = numberOfColumns * currentRowSelected + currentColumnSelected;
            relativeSelectionIndex = numberOfColumns * (currentRowSelected - topVisibleRowNum) + currentColumnSelected;
            SetVisibleIndices();
        }

        public void SetSelectedColumnToRightSide()
        {
            currentColumnSelected = numberOfColumns - 1;
            totalSelectionIndex = numberOfColumns * currentRowSelected + currentColumnSelected;
            relativeSelectionIndex = numberOfColumns * (currentRowSelected - topVisibleRowNum) + currentColumnSelected;
            SetVisibleIndices();
        }

        public void PlayMovementSound()
        {
            if(movementSound != null)
            {
                Sound.PlayGlobalSoundEvent(movementSound);
            }
        }

        public void UpdateSelectedBoxMovement()
        {
            bool updatedSelectedRow = false;
            leftMenuRight = false;
            leftMenuLeft = false;
            leftMenuDown = false;
            leftMenuUp = false;

            // Scrolling the wheel up counts the same as pressing up. Up and down are checked
            // separately, so both can act in one call.
            if (HelperMethods.Menu_UpPressed(20) ||
                (allowMouseScrolling && MouseManager.currentScrollValue > MouseManager.previousScrollValue)
                )
            {
                if (currentRowSelected > 0)
                {
                    currentRowSelected--;
                    updatedSelectedRow = true;
                    PlayMovementSound();
                }
                else
                {
                    leftMenuUp = true;
                }

                // Scrolls the view up so that the selected row becomes the top visible row.
                if(currentRowSelected < topVisibleRowNum)
                {
                    topVisibleRowNum = currentRowSelected; 
                }

            }

            if (HelperMethods.Menu_DownPressed(20) ||
                (allowMouseScrolling && MouseManager.currentScrollValue < MouseManager.previousScrollValue)
                )
            {
                if (currentRowSelected < maxRow)
                {
                    currentRowSelected++;
                    PlayMovementSound();

                    updatedSelectedRow = true;
                }
                else
                {
                    leftMenuDown = true;
                }
                // Example: with 4 visible rows and top 0, moving to row 4 gives 4 - 0 >= 4, so the
                // top becomes 4 - 3 = 1 and the cursor sits on the bottom visible row.
                if (currentRowSelected - topVisibleRowNum >= numberOfRows)
                {
                    topVisibleRowNum = currentRowSelected - (numberOfRows - 1);
                }
            }

            if (HelperMethods.Menu_RightPressed(20))
            {
                if (currentColumnSelected < numberOfColumns - 1)
                {
                    currentColumnSelected++;
                    PlayMovementSound();
                    updatedSelectedRow = true;
                }
                else if (currentRowSelected < maxRow && allowRowChangingViaLeftRight)
                {
                    currentColumnSelected = 0;
                    currentRowSelected++;
                    updatedSelectedRow = true;
                    if (currentRowSelected - topVisibleRowNum >= numberOfRows)
                    {
                        topVisibleRowNum = currentRowSelected - (numberOfRows - 1);
                    }
                }
                else
                {
                    leftMenuRight = true;
                }

            }

            if (HelperMethods.Menu_LeftPressed(20))
            {
                if (currentColumnSelected > 0)
                {
                    currentColumnSelected--;
                    PlayMovementSound();
                    updatedSelectedRow = true;
                }
                else if (currentRowSelected > 0 && allowRowChangingViaLeftRight)
                {
                    currentColumnSelected = numberOfColumns - 1;
                    currentRowSelected--;
                    updatedSelectedRow = true;
                    if (currentRowSelected < topVisibleRowNum)
                    {
                        topVisibleRowNum = currentRowSelected;
                    }
                }
                else
                {
                    leftMenuLeft = true;
                }

            }

            // The old index is saved before the new one is computed, so callers can compare the
            // two to tell whether the selection changed this frame.
            previousTotalSelectionIndex = totalSelectionIndex;
            totalSelectionIndex = numberOfColumns * currentRowSelected + currentColumnSelected;
            // Example: with 3 columns, row 5, top row 3 and column 1, this gives 3 * (5 - 3) + 1 =
            // 7.
            relativeSelectionIndex = numberOfColumns * (currentRowSelected - topVisibleRowNum) + currentColumnSelected;

            // The visible list is rebuilt only after an actual move, including moves between
            // columns.
            if (updatedSelectedRow)
            {
                SetVisibleIndices();
            }
        }

        public void EnterFromLeft()
        {
            // Keeps the current row and only moves the cursor to the first column.
            currentColumnSelected = 0;
            totalSelectionIndex = numberOfColumns * currentRowSelected + currentColumnSelected;
            relativeSelectionIndex = numberOfColumns * (currentRowSelected - topVisibleRowNum) + currentColumnSelected;
            SetVisibleIndices();
        }

        public void UpdateSelection()
        {
            // Recomputes the derived indices after the row, column or top row were changed
            // directly.
            totalSelectionIndex = numberOfColumns * currentRowSelected + currentColumnSelected;
            relativeSelectionIndex = numberOfColumns * (currentRowSelected - topVisibleRowNum) + currentColumnSelected;
            SetVisibleIndices();

        }

        public void ResetSelection()
        {
            currentColumnSelected = 0;
            currentRowSelected = 0;
            topVisibleRowNum = 0;

            totalSelectionIndex = 0;
            relativeSelectionIndex = 0;
            SetVisibleIndices();
        }

        private void IncreaseRowNum()
        {
            topVisibleRowNum++;
        }

        private void DecreaseRowNum()
        {
            topVisibleRowNum--;
        }
    }
}
