using UnityEngine;

namespace Briletia.Extensions {
    public static class RectExtensions {

        /// <summary>
        /// Get a new rect which is a copy of the original, with the new width specified as a param
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="width"></param>
        /// <returns></returns>
        public static Rect CopyWithWidth(this Rect rect, float width) {
            // Rect is a struct, so only the copy changes. Position stays the same in all three
            // CopyWith methods.
            return new Rect(rect) { width = width };
        }

        /// <summary>
        /// Get a new rect which is a copy of the original, with the new height specified as a param
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="height"></param>
        /// <returns></returns>
        public static Rect CopyWithHeight(this Rect rect, float height) {
            return new Rect(rect) { height = height };
        }

        /// <summary>
        /// Get a new rect which is a copy of the original, with the new size specified as a param
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="size"></param>
        /// <returns></returns>
        public static Rect CopyWithSize(this Rect rect, Vector2 size) {
            return new Rect(rect) { size = size };
        }

        /// <summary>
        /// Moves this Rect horizontally, towards the right side of 'other'.<para/>
        /// Optional spacing to add space between the rect edges
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="other"></param>
        /// <param name="spacing"></param>
        /// <returns></returns>
        public static Rect MoveRightOf(this Rect rect, Rect other, float spacing = 0) {
            // Only x changes on this copy. With other at x 10, width 50 and spacing 5, the rect
            // lands at x 65.
            rect.x = other.x + other.width + spacing;
            return rect;
        }

        /// <summary>
        /// Divides this rect horizontally as much as "widthPercentages" length.<para/>
        /// Example: split into [0.33f, 0.66f] -> 33% of width, 66% of width
        /// </summary>
        /// <param name="original"></param>
        /// <param name="widthPercentages"></param>
        /// <returns></returns>
        public static Rect[] SplitHorizontal(this Rect original, params float[] widthPercentages) {
            return SplitHorizontal(original, 0, widthPercentages);
        }

        /// <summary>
        /// Divides this rect horizontally as much as "widthPercentages" length.<para/>
        /// Provide "spacing" of integer pixels between rect edges
        /// </summary>
        /// <param name="original"></param>
        /// <param name="spacing"></param>
        /// <param name="widthPercentages"></param>
        /// <returns></returns>
        public static Rect[] SplitHorizontal(this Rect original, int spacing, params float[] widthPercentages) {
            // widths are percentages relative to Parent width
            // sum of percentages is 1.00
            if (widthPercentages == null || widthPercentages.Length == 0)
                return new Rect[] { original };

            // Spacing is taken once per gap before the width is shared. Width 100, spacing 10 and
            // [0.5, 0.5] leave 90, giving widths 45 and 45 at x offsets 0 and 55.
            float availableWidth = original.width - spacing * (widthPercentages.Length - 1);
            Rect[] result = new Rect[widthPercentages.Length];
            float currentX = 0;
            for (int i = 0; i < widthPercentages.Length; i++) {
                // Percentages are not normalized, so a sum other than 1 leaves a gap or runs past
                // the original width.
                Rect copyOfOriginal = original.CopyWithWidth(availableWidth * widthPercentages[i]);
                // Each piece keeps the original's y and height. Only x and width change.
                copyOfOriginal.x += currentX;
                currentX += copyOfOriginal.width + spacing;
                result[i] = copyOfOriginal;
            }
            return result;
        }

        /// <summary>
        /// Divides this rect vertically as much as "heightPercentages" length.<para/>
        /// Example: split into [0.33f, 0.66f] -> 33% of height, 66% of height
        /// </summary>
        /// <param name="original"></param>
        /// <param name="heightPercentages"></param>
        /// <returns></returns>
        public static Rect[] SplitVertical(this Rect original, params float[] heightPercentages) {
            return SplitVertical(original, 0, heightPercentages);
        }

        /// <summary>
        /// Divides this rect vertically as much as "heightPercentages" length.<para/>
        /// Provide "spacing" of integer pixels between rect edges
        /// </summary>
        /// <param name="original"></param>
        /// <param name="spacing"></param>
        /// <param name="heightPercentages"></param>
        /// <returns></returns>
        public static Rect[] SplitVertical(this Rect original, int spacing, params float[] heightPercentages) {
            // heights are percentages relative to Parent height
            // sum of percentages is 1.00
            if (heightPercentages == null || heightPercentages.Length == 0)
                return new Rect[] { original };

            // Same rule as the horizontal split, on the y axis. Later entries get larger y values.
            float availableHeight = original.height - spacing * (heightPercentages.Length - 1);
            Rect[] result = new Rect[heightPercentages.Length];
            float currentY = 0;
            for (int i = 0; i < heightPercentages.Length; i++) {
                Rect copyOfOriginal = original.CopyWithHeight(availableHeight * heightPercentages[i]);
                copyOfOriginal.y += currentY;
                currentY += copyOfOriginal.height + spacing;
                result[i] = copyOfOriginal;
            }
            return result;
        }

        /// <summary>
        /// Divides into a grid with 'widthPercentages' rect amount per row and 'heightPercentages' rows<para/>
        /// '0' Spacing between edges
        /// </summary>
        /// <param name="original"></param>
        /// <param name="widthPercentages"></param>
        /// <param name="heightPercentages"></param>
        /// <returns></returns>
        public static Rect[,] SplitIntoGrid(this Rect original, float[] widthPercentages, float[] heightPercentages) {
            return SplitIntoGrid(original, 0, 0, widthPercentages, heightPercentages);
        }

        /// <summary>
        /// Divides into a grid with 'widthPercentages' rect amount per row and 'heightPercentages' rows<para/>
        /// 'x' Spacing between edges
        /// </summary>
        /// <param name="original"></param>
        /// <param name="spacingX"></param>
        /// <param name="spacingY"></param>
        /// <param name="widthPercentages"></param>
        /// <param name="heightPercentages"></param>
        /// <returns></returns>
        public static Rect[,] SplitIntoGrid(this Rect original, int spacingX, int spacingY, float[] widthPercentages, float[] heightPercentages) {
            // Widths are percentages relative to Parent width
            // Sum of percentages is 1.00
            if (widthPercentages == null || widthPercentages.Length == 0 || heightPercentages == null || heightPercentages.Length == 0)
                return null;

            // Indexed [row, column]: rows come from heightPercentages, columns from
            // widthPercentages. Null or empty arrays return null here, while the single-axis
            // splits return the original rect.
            Rect[,] result = new Rect[heightPercentages.Length, widthPercentages.Length];

            // Position in traversing the rects through a grid
            Vector2 currentPosition = Vector2.zero;

            // Spacing is taken once per gap on each axis, as in the single-axis splits.
            Vector2 availableSize = new Vector2(original.width - spacingX * (widthPercentages.Length - 1),
                                                original.height - spacingY * (heightPercentages.Length - 1));

            for (int i = 0; i < heightPercentages.Length; i++) {
                // Create a copy of Rect with growing height
                Rect copyOfOriginal = original.CopyWithHeight(availableSize.y * heightPercentages[i]);
                copyOfOriginal.y += currentPosition.y;
                currentPosition.y += copyOfOriginal.height + spacingY;
                // The column offset restarts at 0 for each row. Every cell in a row shares that
                // row's y and height.
                currentPosition.x = 0;

                // Traverse horizontally on each Grid Row
                for (int j = 0; j < widthPercentages.Length; j++) {
                    // Create a copy of Rect with growing width
                    Rect copyOfRow = copyOfOriginal.CopyWithWidth(availableSize.x * widthPercentages[j]);
                    copyOfRow.x += currentPosition.x;
                    currentPosition.x += copyOfRow.width + spacingX;

                    // Assign element to the array
                    result[i, j] = copyOfRow;
                }
            }
            return result;
        }
    }
}
