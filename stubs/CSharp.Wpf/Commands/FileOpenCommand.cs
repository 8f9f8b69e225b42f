// Stand-in for the CSharp.Wpf library.
using System;
using System.IO;
using CSharp.Framework.Commands;

namespace CSharp.Wpf.Commands
{
    /// <summary>
    /// Picks an existing file. A string parameter is taken as the path; otherwise the user is asked.
    /// </summary>
    public class FileOpenCommand : CommandBase
    {
        private readonly IDialogService m_dialogService;
        private readonly string m_filter;

        public FileOpenCommand(IDialogService dialogService, string filter)
        {
            m_dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            m_filter = filter;
        }

        public event EventHandler<FileInfo> FileSelected;

        /// <summary>
        /// The folder the dialog opens in; it follows the last chosen file.
        /// </summary>
        public string InitialDirectory { get; set; }

        public override void Execute(object parameter)
        {
            var path = (parameter as string) ?? m_dialogService.ShowFileSelectionDialog(m_filter, InitialDirectory);
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return;
            }

            var fileInfo = new FileInfo(path);
            InitialDirectory = fileInfo.DirectoryName;
            OnFileSelected(fileInfo);
        }

        protected virtual void OnFileSelected(FileInfo fileInfo)
        {
            FileSelected?.Invoke(this, fileInfo);
        }
    }
}
