/*
 * Represents one linearization file choice with an enabled flag that reads true only while the
 * chosen file exists. The file comes from the given path when it exists, otherwise from a
 * same-named file in the linearization folder, and the select command replaces it and enables the
 * option.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using CSharp.Framework.ViewModels;
using CSharp.Wpf;
using Workbench.Commands;
using Workbench.Properties;

namespace Workbench.ViewModel
{
    public class LinearizationOption : ViewModelBase
    {
        private FileInfo m_file;
        private bool m_isEnabled;

        public LinearizationOption(IDialogService dialogService, bool isEnabled, FileInfo name, DirectoryInfo linearizationDir)
        {
            if (dialogService == null)
            {
                throw new ArgumentNullException(nameof(dialogService));
            }

            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            if (linearizationDir == null)
            {
                throw new ArgumentNullException(nameof(linearizationDir));
            }

            // A bare name, or a path that does not exist, falls back to the first match in the
            // folder, leaving File null when nothing matches.
            File = name.DirectoryName != null && name.Exists ? name : linearizationDir.EnumerateFiles(name.Name).FirstOrDefault();
            IsEnabled = isEnabled;

            SelectFileCommand = new SelectFileCommand(dialogService, linearizationDir, Translations.Properties.Resources.SelectLinearization_Filter, o =>
            {
                // File is set before IsEnabled so the setter's existence check sees the new file.
                File = o;
                IsEnabled = true;
            });
        }

        public bool IsEnabled
        {
            // Existence is rechecked on every read, so a file removed after selection reads as
            // disabled.
            get { return m_isEnabled && File != null && File.Exists; }

            set
            {
                if (m_isEnabled == value)
                {
                    return;
                }

                m_isEnabled = value && File != null && File.Exists;
                OnPropertyChanged();
            }
        }

        public ICommand SelectFileCommand { get; }

        public FileInfo File
        {
            get { return m_file; }

            set
            {
                if (m_file == value)
                {
                    return;
                }

                m_file = value;
                OnPropertyChanged();
            }
        }
    }
}
