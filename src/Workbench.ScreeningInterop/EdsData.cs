namespace Workbench.ScreeningInterop
{
    /// <summary>
    /// Error diffusion parameters as the screener takes them.
    /// </summary>
    public class EdsData
    {
        public int weightColumns;
        public int weightRows;
        /// <summary>
        /// The column of the current pixel in the first weight row.
        /// </summary>
        public int pixelColumn;
        /// <summary>
        /// weightRows × weightColumns weights, row-major, already divided by the denominator.
        /// </summary>
        public double[] weights;
        /// <summary>
        /// The number of drop sizes; dropCount + 1 output levels.
        /// </summary>
        public int dropCount;
        public bool useSerpentine;

        /// <summary>
        /// How far the threshold may move at random, from 0 to 1 of half a level step.
        /// </summary>
        public double Perturbation { get; set; }
    }
}
