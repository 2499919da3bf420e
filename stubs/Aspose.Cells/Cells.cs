// Stand-in for Aspose.Cells, a paid library that no package registry serves here.
// It keeps worksheets, cell values, cell styles, named styles and merged areas in memory,
// with only the members that this project calls. It writes no file and renders nothing.
using System.Collections.Generic;

namespace Aspose.Cells
{
    /// <summary>
    /// A workbook held in memory: its worksheets and its named styles.
    /// </summary>
    public class Workbook
    {
        public WorksheetCollection Worksheets { get; } = new WorksheetCollection();

        public StyleCollection Styles { get; } = new StyleCollection();
    }

    /// <summary>
    /// The worksheets of a workbook, in the order they were added.
    /// </summary>
    public class WorksheetCollection : List<Worksheet>
    {
        public Worksheet Add(string sheetName)
        {
            var worksheet = new Worksheet { Name = sheetName };
            Add(worksheet);
            return worksheet;
        }
    }

    /// <summary>
    /// One worksheet with its cells.
    /// </summary>
    public class Worksheet
    {
        public string Name { get; set; }

        public Cells Cells { get; } = new Cells();

        /// <summary>
        /// Fitting a row to its text needs font metrics, which only a renderer has; the
        /// stand-in renders nothing, so row heights stay as they are.
        /// </summary>
        public void AutoFitRow(int row)
        {
        }
    }

    /// <summary>
    /// The cells of a worksheet, created on first access, and its merged areas.
    /// </summary>
    public class Cells
    {
        private readonly Dictionary<long, Cell> cells = new Dictionary<long, Cell>();

        public List<CellArea> MergedCells { get; } = new List<CellArea>();

        public Cell this[int row, int column]
        {
            get
            {
                long key = ((long)row << 32) | (uint)column;
                Cell cell;
                if (!cells.TryGetValue(key, out cell))
                {
                    cell = new Cell();
                    cells.Add(key, cell);
                }
                return cell;
            }
        }

        public void Merge(int firstRow, int firstColumn, int totalRows, int totalColumns)
        {
            MergedCells.Add(new CellArea
            {
                StartRow = firstRow,
                StartColumn = firstColumn,
                EndRow = firstRow + totalRows - 1,
                EndColumn = firstColumn + totalColumns - 1
            });
        }
    }

    /// <summary>
    /// A rectangle of cells, both ends included.
    /// </summary>
    public class CellArea
    {
        public int StartRow { get; set; }

        public int StartColumn { get; set; }

        public int EndRow { get; set; }

        public int EndColumn { get; set; }
    }

    /// <summary>
    /// One cell: its value and its own copy of a style.
    /// </summary>
    public class Cell
    {
        private Style style = new Style();

        public object Value { get; private set; }

        public void PutValue(object value)
        {
            Value = value;
        }

        public Style GetStyle()
        {
            return style.Copy();
        }

        public void SetStyle(Style newStyle)
        {
            style = newStyle.Copy();
        }
    }

    /// <summary>
    /// Formatting that a cell or a named style carries.
    /// </summary>
    public class Style
    {
        public string Name { get; set; }

        public bool IsLocked { get; set; }

        public Font Font { get; private set; } = new Font();

        internal Style Copy()
        {
            var copy = (Style)MemberwiseClone();
            copy.Font = new Font { IsBold = Font.IsBold, Size = Font.Size };
            return copy;
        }
    }

    /// <summary>
    /// The font of a style.
    /// </summary>
    public class Font
    {
        public bool IsBold { get; set; }

        public int Size { get; set; } = 10;
    }

    /// <summary>
    /// The styles of a workbook; a style is found by its index or by its name.
    /// </summary>
    public class StyleCollection
    {
        private readonly List<Style> styles = new List<Style>();

        public Style this[int index]
        {
            get { return styles[index]; }
        }

        public Style this[string name]
        {
            get { return styles.Find(style => style.Name == name); }
        }

        public int Add()
        {
            styles.Add(new Style());
            return styles.Count - 1;
        }
    }

    /// <summary>
    /// Which parts of a style to apply.
    /// </summary>
    public class StyleFlag
    {
        public bool All { get; set; }
    }
}
