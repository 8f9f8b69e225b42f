/*
 * Backs the preferences dialog: it holds the chosen ICC profile file, which the select command
 * replaces with the picked file and the clear command resets to null. Accepted is a plain flag
 * with no other effect here.
 */
using System.IO;
using System.Windows.Input;
using CSharp.Framework.Commands;
using CSharp.Framework.ViewModels;
using CSharp.Wpf;
using Workbench.Translations.Properties;

namespace Workbench.ViewModel
{
    public class PreferencesDialogViewModel : ViewModelBase
    {
        private FileInfo m_iccProfile;
        private ICommand m_clearIccProfile;

        public PreferencesDialogViewModel(IDialogService dialogService, FileInfo iccProfile)
        {
            IccProfile = iccProfile;

            OnSelectIccProfile = new CSharp.Wpf.Commands.FileOpenCommand(dialogService, Resources.PreferencesDialog_IccFileFilter);
            OnSelectIccProfile.FileSelected += (sender, e) =>
            {
                IccProfile = e;
            };

            if (iccProfile != null)
            {
                // Opens the picker in the current profile's folder; with no profile the initial
                // directory is left unset.
                OnSelectIccProfile.InitialDirectory = iccProfile.DirectoryName;
            }
        }

        public CSharp.Wpf.Commands.FileOpenCommand OnSelectIccProfile { get; }
        public bool Accepted { get; set; }

        public FileInfo IccProfile
        {
            get { return m_iccProfile; }
            set
            {
                // Static Equals handles null on either side, so setting from or to null works
                // without a check.
                if (Equals(m_iccProfile, value))
                {
                    return;
                }

                m_iccProfile = value;
                OnPropertyChanged();
            }
        }

        public ICommand OnClearIccProfile
        {
            get
            {
                // Created on first read and reused on later reads.
                return m_clearIccProfile ?? (m_clearIccProfile = new RelayCommand(() =>
                {
                    IccProfile = null;
                }));
            }
        }
    }
}
