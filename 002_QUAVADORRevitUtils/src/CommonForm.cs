/*
 * Finds controls inside a WPF DataGrid whose cell content comes from templates. GetVisualChild
 * searches a visual tree for the first element of a given type, and FindName looks up a named
 * element inside one cell's template instance.
 */
using System.Windows.Media;
using System.Windows.Controls;
using Autodesk.Revit.DB;
using System.Windows;
using System;

namespace QUAVADOR.RevitUtils
{
    public  class CommonForm
    {
        /// <summary>
        /// form窗体中DataGrid 单元格中的 控件是动态新建的，则我们需要用这个方法获取控件
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            // The search is depth-first and pre-order. Each child is tested itself, then its whole
            // subtree, before the next sibling is tried. The parent itself is never tested, and
            // the method returns null when nothing of type T is found.
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }
            return child;
        }

        /// <summary>
        /// form窗体中DataGrid 单元格中的 控件是动态新建的，则我们需要用这个方法找出m_txt_Name控件
        /// </summary>
        public static object FindName(DataGrid myDataGrid, int columnIndex, int rowIndex, string controlName)
        {
            object obj = null;
            try
            {
                // GetCellContent returns null when the row has no generated content, and that case
                // returns null without a message.
                FrameworkElement cell = myDataGrid.Columns[columnIndex].GetCellContent(myDataGrid.Items[rowIndex]);
                if (cell == null)
                {
                    return null;
                }
                // A non-template column, or an index out of range, raises an exception that is
                // shown in a message box, and the method then returns null.
                DataGridTemplateColumn column = myDataGrid.Columns[columnIndex] as DataGridTemplateColumn;
                obj = column.CellTemplate.FindName(controlName, cell);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
            return obj;
        }
    }
}
