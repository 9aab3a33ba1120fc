using UnityEngine.UI;
using UnityEngine;

namespace Briletia.Extensions {
    public static class LayoutExtensions {
        /// <summary>
        /// Usually, with aspect ratios < 1, column amount will be LOWER than row amount<para/>
        /// If aspect ratios > 1, column amount will be HIGHER than row amount
        /// </summary>
        /// <param name="grid"></param>
        /// <returns></returns>
        public static int GetColumnAmount(this GridLayoutGroup grid) {
            // Fixed constraints are answered directly. For example, 7 active children with 3 fixed
            // rows gives ceil(7/3) = 3 columns.
            switch (grid.constraint) {
                case GridLayoutGroup.Constraint.FixedColumnCount:
                    return grid.constraintCount;
                case GridLayoutGroup.Constraint.FixedRowCount:
                    return Mathf.CeilToInt((float)grid.transform.GetActiveChildCount() / grid.constraintCount);
            }
            int result = 0;
            // Flexible layout: a non-positive cell width returns -1 instead of entering the width
            // loop.
            if (grid.cellSize.x <= 0)
                return -1;
            else {
                float remainingWidth = (grid.transform as RectTransform).rect.width - grid.padding.left - grid.padding.right;
                // Counts a cell if it still fits in the width left. Width 100, no padding, cell
                // 30 and spacing 10 gives 2.
                while (remainingWidth > 0) {
                    remainingWidth -= grid.cellSize.x;
                    if(remainingWidth >= 0) result++;
                    remainingWidth -= grid.spacing.x;
                }
            }
            return result;
        }

        public static int GetRowAmount(this GridLayoutGroup grid) {
            switch (grid.constraint) {
                case GridLayoutGroup.Constraint.FixedRowCount:
                    return grid.constraintCount;
            }
            // For example, 7 active children in 3 columns gives ceil(7/3) = 3 rows.
            return Mathf.CeilToInt((float)grid.transform.GetActiveChildCount() / grid.GetColumnAmount());
        }
    }
}
