// Stand-in for the DevExpress XtraGrid view (commercial, not served here): rows of a list read
// by column field name, with only the members this project calls.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        public GridColumn(string fieldName)
        {
            this.FieldName = fieldName;
        }

        public string FieldName { get; }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        public GridColumn this[string fieldName]
        {
            get { return this.FirstOrDefault(column => column.FieldName == fieldName); }
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView
    {
        private readonly IList lst_rows;

        public GridView(IList rows)
        {
            this.lst_rows = rows;
            foreach (PropertyDescriptor property in ListBindingHelper.GetListItemProperties(rows))
                this.Columns.Add(new GridColumn(property.Name));
        }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            // A row handle here is simply the index into the list, so no sorting or filtering
            // applies; in DevExpress handles follow the view's own row order.
            object row = this.lst_rows[rowHandle];
            return TypeDescriptor.GetProperties(row)[column.FieldName].GetValue(row);
        }

        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            return Convert.ToString(this.GetRowCellValue(rowHandle, column));
        }
    }

    public class RowStyleEventArgs : EventArgs
    {
        public RowStyleEventArgs(int rowHandle)
        {
            this.RowHandle = rowHandle;
        }

        public int RowHandle { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }
}
