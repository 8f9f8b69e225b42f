namespace Workbench.View
{
    /// <summary>
    /// The C++ code of a CppExampleViewModel, to select and copy.
    /// </summary>
    public partial class CppCodeExample
    {
        public CppCodeExample()
        {
            InitializeComponent();
        }
    }
}
