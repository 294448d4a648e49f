/*
 * Plain data struct for a cell's span: the cell plus its row and column spans and first and last
 * indices.
 */
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.UserModel;

namespace QUAVADOR.DotNetUtils.NPOI
{
    public struct Dimension
    {
        public ICell DataCell;
        public int RowSpan;
        public int ColumnSpan;
        public int FirstRowIndex;
        public int LastRowIndex;
        public int FirstColumnIndex;
        public int LastColumnIndex;
    }
}
