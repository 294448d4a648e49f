/*
 * Converts a DataGridView's cells to and from an object[rows, columns] array. For empty cells, a
 * background colour is kept in place of a value. Reading fills every cell position. Writing checks
 * the array's shape, adds rows where needed and sets cells one by one.
 */
namespace QUAVADOR.DotNetUtils.Configration
{
    #region

    using System;
    using System.Windows.Forms;

    #endregion

    /// <summary>
    ///     DataGridView控件
    /// </summary>
    public class DataGridViewDataAdapter : IControlDataAdapter
    {
        private static readonly Type __ControlType = typeof (DataGridView);

        public object GetCtrlData(Control control)
        {
            if (control == null)
            {
                throw new ArgumentNullException();
            }
            if (!(control is DataGridView))
            {
                throw new InvalidOperationException();
            }
            var dataGridView = control as DataGridView;
            // Rows.Count includes the new-row placeholder when the grid allows users to add rows,
            // so that row is captured too.
            var result = new object[dataGridView.Rows.Count, dataGridView.Columns.Count];
            for (int r = 0; r < dataGridView.Rows.Count; r++)
            {
                DataGridViewRow row = dataGridView.Rows[r];
                for (int c = 0; c < dataGridView.Columns.Count; c++)
                {
                    object value;
                    // Editable cells report EditedFormattedValue, so a value still being typed is
                    // included. Read-only cells use the stored Value.
                    if (!row.Cells[c].ReadOnly)
                    {
                        value = row.Cells[c].EditedFormattedValue;
                    }
                    else
                    {
                        value = row.Cells[c].Value;
                    }

                    if (value != null && value.ToString() != "")
                    {
                        result[r, c] = value;
                    }
                    else if (row.Cells[c].Style.BackColor != global::System.Drawing.Color.Empty)
                    {
                        result[r, c] = row.Cells[c].Style.BackColor;
                    }
                    else
                    {
                        result[r, c] = null;
                    }
                }
            }
            return result;
        }

        public bool SetCtrlData(Control control, object value)
        {
            if (control == null)
            {
                throw new ArgumentNullException();
            }
            if (!(control is DataGridView))
            {
                throw new InvalidOperationException();
            }
            var dataGridView = control as DataGridView;
            var values = value as object[,];
            // Only a two-dimensional array with exactly the grid's column count is accepted. The
            // row count may differ.
            if (values == null || values.GetLength(1) != dataGridView.Columns.Count)
            {
                return false;
            }

            if (dataGridView.Rows.Count < values.GetLength(0))
            {
                // Grows the grid so it can hold every saved row. A grid with more rows than the
                // array keeps its extra rows.
                dataGridView.Rows.Add(values.GetLength(0) - dataGridView.Rows.Count);
            }
            for (int r = 0; r < dataGridView.Rows.Count; r++)
            {
                DataGridViewRow row = dataGridView.Rows[r];
                for (int c = 0; c < dataGridView.Columns.Count; c++)
                {
                    // Failures are swallowed per cell, so one bad value does not stop the rest.
                    // This also covers rows past the array's end: their index access throws and
                    // those cells stay unchanged.
                    try
                    {
                        if (values[r, c] is global::System.Drawing.Color)
                        {
                            row.Cells[c].Style.BackColor = (global::System.Drawing.Color) values[r, c];
                        }
                        else if (values[r, c] is bool)
                        {
                            dataGridView[c, r].Value = (bool) values[r, c];
                        }
                        else
                        {
                            dataGridView[c, r].Value = values[r, c];
                        }
                    }
                    catch
                    {
                    }
                }
            }
            return true;
        }

        public Type ControlType
        {
            get { return __ControlType; }
        }
    }
}
