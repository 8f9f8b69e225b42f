/*
 * Models a grid of integer pixel weights with a shared denominator, kept in a fixed 4 by 5 array
 * of which RowCount by ColumnCount cells are active. Any change to a weight, the size, the pixel
 * column or the denominator raises MatrixChanged and a change notice for IsMatrixInvalid, which
 * compares the sum of active non-current weights with the denominator. The auto-fix command sets
 * the denominator to that sum, and CopyTo transfers the whole setup to another matrix.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.Xml.Serialization;
using CSharp.Framework.Commands;
using CSharp.Framework.ViewModels;

namespace Workbench.ViewModel
{
    public class WeightMatrixViewModel : ViewModelBase
    {
        public event EventHandler MatrixChanged;

        public int MaxRows { get; } = 4;
        public int MaxColumns { get; } = 5;

        public WeightMatrixViewModel()
        {
            // Weights are row-major with a stride of MaxColumns, so row r, column c sits at r * 5
            // + c whatever the active column count.
            Weights = new PixelWeight[MaxRows * MaxColumns];

            for (var row = 0; row < MaxRows; row++)
            {
                for (var column = 0; column < MaxColumns; column++)
                {
                    var weight = new PixelWeight(this, row, column);
                    weight.PropertyChanged += (sender, args) =>
                    {
                        RefreshValidity();
                        OnMatrixChanged();
                    };
                    Weights[row * MaxColumns + column] = weight;
                }
            }

            // The first cell starts at 1; this runs before the counts are set, while they are
            // still 0.
            Weights[0].Value = 1;

            RowCount = MaxRows;
            ColumnCount = MaxColumns;
        }

        private int m_denominator = 1;

        public int Denominator
        {
            get { return m_denominator; }
            set
            {
                if (m_denominator == value)
                {
                    return;
                }

                // The equality check comes first, so reassigning the current value never throws;
                // values below 1 are rejected, which keeps division by the denominator defined.
                if (value < 1)
                {
                    throw new ArgumentOutOfRangeException();
                }

                m_denominator = value;
                OnPropertyChanged();

                RefreshValidity();
                OnMatrixChanged();
            }
        }

        private void OnMatrixChanged()
        {
            MatrixChanged?.Invoke(this, EventArgs.Empty);
        }

        private void RefreshValidity()
        {
            OnPropertyChanged(nameof(IsMatrixInvalid));
        }

        private int m_rowCount;

        [XmlAttribute]
        public int RowCount
        {
            get { return m_rowCount; }
            set
            {
                if (m_rowCount == value)
                {
                    return;
                }

                if ((value < 1) || (value > MaxRows))
                {
                    throw new ArgumentOutOfRangeException();
                }

                m_rowCount = value;
                OnPropertyChanged();

                RefreshWeightViewModels();
            }
        }

        private int m_columnCount;

        [XmlAttribute]
        public int ColumnCount
        {
            get { return m_columnCount; }
            set
            {
                if (m_columnCount == value)
                {
                    return;
                }

                if ((value < 1) || (value > MaxColumns))
                {
                    throw new ArgumentOutOfRangeException();
                }

                m_columnCount = value;

                // Keeps the pixel column inside the new width: PixelColumn 4 with ColumnCount set
                // to 3 becomes 2.
                PixelColumn = Math.Min(PixelColumn, m_columnCount - 1);

                OnPropertyChanged();

                RefreshWeightViewModels();
            }
        }

        private int m_pixelColumn;

        [XmlAttribute]
        public int PixelColumn
        {
            get { return m_pixelColumn; }
            set
            {
                if (m_pixelColumn == value)
                {
                    return;
                }

                m_pixelColumn = value;
                OnPropertyChanged();

                RefreshWeightViewModels();
            }
        }

        private void RefreshWeightViewModels()
        {
            for (var idx = 0; idx < Weights.Length; ++idx)
            {
                // Row 0 fills indices 0 to MaxColumns - 1, so idx == PixelColumn marks only the
                // row 0 cell at that column as current.
                Weights[idx].Refresh(idx == PixelColumn);
            }
            RefreshValidity();
            OnMatrixChanged();
        }

        public PixelWeight[] Weights { get; set; }

        private int ActiveWeightSum => Weights.Where(o => o.IsRequired && !o.IsCurrentPixel).Sum(o => o.Value);

        /// <summary>
        /// A zero sum counts as valid; otherwise the sum must equal the denominator, so active
        /// weights 7, 3, 5 and 1 need Denominator 16.
        /// </summary>
        public bool IsMatrixInvalid => (ActiveWeightSum != 0) && (ActiveWeightSum != Denominator);

        private ICommand m_autoFixDenominatorCommand;

        public ICommand OnAutoFixDenominator =>
            m_autoFixDenominatorCommand ?? (m_autoFixDenominatorCommand = new RelayCommand(AutoFixDenominator));

        private void AutoFixDenominator()
        {
            // An all-zero sum yields 1, since 0 would throw in the setter.
            Denominator = Math.Max(1, ActiveWeightSum);
        }

        public void CopyTo(WeightMatrixViewModel target)
        {
            for (var idx = 0; idx < Math.Min(target.Weights.Length, Weights.Length); ++idx)
            {
                target.Weights[idx].Value = Weights[idx].Value;
            }
            // ColumnCount is copied before PixelColumn, so the clamp runs on the target's old
            // pixel column and the copied one is written afterwards; each changed value raises
            // MatrixChanged on the target.
            target.ColumnCount = ColumnCount;
            target.RowCount = RowCount;
            target.PixelColumn = PixelColumn;
            target.Denominator = Denominator;
        }
    }
}
