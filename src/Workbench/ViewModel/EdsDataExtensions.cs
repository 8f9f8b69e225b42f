/*
 * Fills an EdsData from screen settings, turning integer weights into fractions of the denominator
 * and the perturbation percentage into a 0 to 1 value, then returns the same object.
 */
using System.Collections.Generic;
using Workbench.ScreeningInterop;

namespace Workbench.ViewModel
{
    public static class EdsDataExtensions
    {
        public static EdsData InitFrom(this EdsData data, IScreenSettingsViewModel viewModel)
        {
            data.weightColumns = viewModel.WeightMatrix.ColumnCount;
            data.weightRows = viewModel.WeightMatrix.RowCount;
            data.pixelColumn = viewModel.WeightMatrix.PixelColumn;

            var weights = new List<double>();
            for (var row = 0; row < viewModel.WeightMatrix.RowCount; row++)
            {
                for (var column = 0; column < viewModel.WeightMatrix.ColumnCount; column++)
                {
                    // Weights are stored with a stride of MaxColumns but packed here with a stride
                    // of ColumnCount: with 3 columns, row 1 column 2 reads Weights[7] and lands at
                    // index 5; the double cast keeps 7 / 16 at 0.4375.
                    weights.Add((double)viewModel.WeightMatrix.Weights[row * viewModel.WeightMatrix.MaxColumns + column].Value /
                                viewModel.WeightMatrix.Denominator);
                }
            }
            data.weights = weights.ToArray();
            data.dropCount = viewModel.DropCount;
            data.useSerpentine = viewModel.UseSerpentine;
            data.Perturbation = viewModel.Perturbation / 100.0;

            return data;
        }
    }
}
