using Aspose.Cells;

namespace AsposeHelper
{
    /// <summary>
    /// Styles shared by the sheets that the application exports.
    /// </summary>
    public static class ExcelHelper
    {
        /// <summary>
        /// Adds the named styles MainTitle (large bold) and HeaderStyle (bold, locked).
        /// </summary>
        public static void AddBaseExcelStylesToWorkBook(Workbook workbook)
        {
            Style mainTitle = workbook.Styles[workbook.Styles.Add()];
            mainTitle.Name = "MainTitle";
            mainTitle.Font.IsBold = true;
            mainTitle.Font.Size = 16;

            Style header = workbook.Styles[workbook.Styles.Add()];
            header.Name = "HeaderStyle";
            header.Font.IsBold = true;
            header.IsLocked = true;
        }
    }
}
