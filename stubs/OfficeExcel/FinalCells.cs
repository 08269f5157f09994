// Part of the spreadsheet stand-ins: the Excel stand-in (Excel.cs) and DHTableImportXls, which links this file, both
// evaluate formulas through NPOI with it.
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace SpreadsheetStandIn
{
    /// <summary>
    /// No cell changes while the stand-ins evaluate a workbook, so every cell counts as final and NPOI records no
    /// dependencies between cells (its set of them fails on Mono's negative hash codes).
    /// </summary>
    internal sealed class FinalCells : NPOI.SS.Formula.IStabilityClassifier
    {
        public override bool IsCellFinal(int sheetIndex, int rowIndex, int columnIndex) => true;

        /// <summary>NPOI's evaluator of the workbook, with every cell final.</summary>
        internal static IFormulaEvaluator Evaluator(IWorkbook book)
        {
            return book is HSSFWorkbook ? new HSSFFormulaEvaluator(book, new FinalCells()) : (IFormulaEvaluator)new XSSFFormulaEvaluator((XSSFWorkbook)book, new FinalCells());
        }
    }
}
