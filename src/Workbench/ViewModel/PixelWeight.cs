/*
 * Holds one cell of the weight matrix: its integer weight and whether it is the current pixel,
 * with IsRequired worked out from the owning matrix's row count, column count and pixel column.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using CSharp.Framework.ViewModels;

namespace Workbench.ViewModel
{
    [DebuggerDisplay("(R:{m_row}, C:{m_column}): {Value} (Used: {IsRequired})")]
    public class PixelWeight : ViewModelBase
    {
        private readonly WeightMatrixViewModel m_weightMatrixViewModel;
        private readonly int m_row;
        private readonly int m_column;
        private int m_value;

        public PixelWeight()
        {
        }

        public PixelWeight(WeightMatrixViewModel weightMatrixViewModel, int row, int column)
        {
            m_weightMatrixViewModel = weightMatrixViewModel;
            m_row = row;
            m_column = column;
        }

        [XmlAttribute]
        public int Value
        {
            get { return m_value; }
            set
            {
                if (m_value == value)
                {
                    return;
                }

                m_value = value;
                OnPropertyChanged();
            }
        }

        public bool IsRequired
        {
            // Inside the active rows and columns, row 0 cells left of PixelColumn are not
            // required: with PixelColumn 2, row 0 columns 0 and 1 are skipped and column 2 onward
            // counts.
            get { return m_column < m_weightMatrixViewModel.ColumnCount && m_row < m_weightMatrixViewModel.RowCount && (m_row > 0 || !(m_weightMatrixViewModel.PixelColumn > m_column)); }
        }

        public void Refresh(bool isCurrentPixel)
        {
            IsCurrentPixel = isCurrentPixel;
            // An empty name tells bindings to re-read every property, including IsRequired, which
            // raises nothing on its own.
            OnPropertyChanged(String.Empty);
        }

        [XmlIgnore]
        public bool IsCurrentPixel { get; private set; }
    }
}
