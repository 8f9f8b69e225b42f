namespace Workbench.View
{
    /// <summary>
    /// The EDS parameters of a JawsExampleViewModel, to select and copy.
    /// </summary>
    public partial class JawsEdsParams
    {
        public JawsEdsParams()
        {
            InitializeComponent();
        }
    }
}
