/*
 * Declares ColumnBuildInfo, a plain holder of one column's settings (cell type, name, header text,
 * bound property, width and visibility), and XDataGridView, a DataGridView subclass. The subclass
 * adds only the creation of a components container and its disposal.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;


namespace UIControls
{
    public class ColumnBuildInfo
    {
        public GridViewCellType    Type;
        public int Width;

        public string Name = "";
        public string HeaderText = "";
        public string DataPropertyName = "";
        public bool Visible = true;

        
        /// <summary>
        /// Leaves the strings empty, Visible true, Width 0 and Type at its default value.
        /// </summary>
        public ColumnBuildInfo()
        { 
        }
        public ColumnBuildInfo(GridViewCellType pType, string pName, string pHeaderText, string pDataPropertyName, int pWidth, bool pVisible)
        {
            Type = pType;
            Name = pName;
            HeaderText = pHeaderText;
            DataPropertyName = pDataPropertyName;
            Width = pWidth;
            Visible = pVisible;
        }
    };

    public class XDataGridView : DataGridView
    {
        private System.ComponentModel.IContainer components;

        public XDataGridView()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
