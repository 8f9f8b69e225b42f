using CSharp.Framework.Commands;
using CSharp.Framework.ViewModels;
using CSharp.Wpf;
using CSharp.Wpf.Converters;
using System;
using System.Windows.Input;
using Workbench.Commands;
using Workbench.DocumentControls;
using Workbench.Model;
using Workbench.Properties;
using Workbench.ScreeningInterop;

namespace Workbench.ViewModel
{
  /// <summary>
  /// Main view model and document source for the commands. It owns the screen settings, the view
  /// settings and one EDS screener. Screen settings changes rebuild the screener's data and redraw
  /// the document; view settings changes only redraw. Commands are created lazily and cached. Zoom
  /// requests are passed to the view as events. Screen settings are restored from application
  /// settings at startup and saved in WillExit.
  /// </summary>
  public class AppViewModel : ViewModelBase, IDocumentSource
  {
    private readonly IDialogService m_dialogService;
    private ICommand m_openFileCommand;
    private ICommand m_imageExportCommand;
    private ICommand m_showPreferencesCommand;
    private ICommand m_exitAppCommand;
    private ICommand m_zoomResetCommand;
    private ICommand m_zoomToWidthCommand;
    private ICommand m_zoomToImageCommand;
    private ICommand m_toggleScreeningCommand;
    private ICommand m_toggleSerpentineCommand;
    private ICommand m_showAboutCommand;

    public event EventHandler ZoomReset;

    public event EventHandler ZoomToWidth;

    public event EventHandler ZoomToImage;

    public event EventHandler DocumentChanged;

    /// <summary>
    /// One screener is shared by every document opened through OnOpenFile, so replacing its
    /// ScreeningData affects the current document.
    /// </summary>
    private readonly EDSRasterScreener m_screener = new EDSRasterScreener();

    public AppViewModel(IDialogService dialogService)
    {
      m_dialogService = dialogService ?? throw new ArgumentNullException("dialogService");
      ScreenSettings = new ScreenSettingsViewModel(dialogService);
      ScreenSettings.ValuesChanged += OnScreenSettingsValuesChanged;
      ViewSettings = new ViewSettingsViewModel(this);
      // Any property change in the view settings triggers a redraw.
      ViewSettings.PropertyChanged += (sender, args) => RefreshVisuals();

      if (!string.IsNullOrEmpty(Settings.Default.CachedScreenSettings))
        ScreenSettings.InitFromXml(Settings.Default.CachedScreenSettings);
      // Values that changed nothing raised no ValuesChanged, so the screener gets its data here.
      m_screener.ScreeningData = new EdsData().InitFrom(ScreenSettings);
    }

    public ICommand OnOpenFile
    {
      // Created on first read and then reused, so every binding gets the same command instance.
      get => m_openFileCommand ?? (m_openFileCommand = new OpenFileCommand(m_dialogService, this, m_screener));
    }

    public ICommand OnImageExport
    {
      get => m_imageExportCommand ?? (m_imageExportCommand = new ImageExportCommand(m_dialogService, this, ScreenSettings));
    }

    public ICommand OnShowPreferences
    {
      get => m_showPreferencesCommand ?? (m_showPreferencesCommand = new ShowPreferencesCommand(m_dialogService));
    }

    public ICommand OnExitApplication
    {
      get => m_exitAppCommand ?? (m_exitAppCommand = new ExitAppCommand());
    }

    public ICommand OnZoomReset
    {
      // The zoom commands only raise events for the view to handle; with no subscriber they do
      // nothing.
      get => m_zoomResetCommand ?? (m_zoomResetCommand = new RelayCommand(() => ZoomReset?.Invoke(this, EventArgs.Empty)));
    }

    public ICommand OnZoomToWidth
    {
      get => m_zoomToWidthCommand ?? (m_zoomToWidthCommand = new RelayCommand(() => ZoomToWidth?.Invoke(this, EventArgs.Empty)));
    }

    public ICommand OnZoomToImage
    {
      get => m_zoomToImageCommand ?? (m_zoomToImageCommand = new RelayCommand(() => ZoomToImage?.Invoke(this, EventArgs.Empty)));
    }

    public ICommand OnToggleScreening
    {
      // The callback raises IsScreeningApplied, because toggling changes document state that this
      // class does not observe.
      get => m_toggleScreeningCommand ?? (m_toggleScreeningCommand = new ToggleScreeningCommand(this, () => OnPropertyChanged("IsScreeningApplied")));
    }

    public ICommand OnToggleSerpentine
    {
      get => m_toggleSerpentineCommand ?? (m_toggleSerpentineCommand = new ToggleSerpentineCommand(this, ScreenSettings));
    }

    public ICommand OnShowAbout
    {
      get => m_showAboutCommand ?? (m_showAboutCommand = new ShowAboutCommand(m_dialogService));
    }

    private IDocument m_document;
    public IDocument Document
    {
      get => m_document;
      set
      {
        // Reference check, so assigning the same document raises no notifications and no
        // DocumentChanged.
        if (m_document == value)
          return;
        m_document = value;
        OnPropertyChanged("Document");
        // IsScreeningApplied derives from the document, so it is raised again whenever the
        // document changes.
        OnPropertyChanged("IsScreeningApplied");

        DocumentChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    private DocumentRenderer m_renderer;
    /// <summary>
    /// Built lazily with this object as its document source, together with the view settings.
    /// </summary>
    public IBitmapProvider DocumentRenderer => m_renderer ?? (m_renderer = new DocumentRenderer(this, ViewSettings));

    public bool IsScreeningApplied
    {
      get
      {
        // False when there is no document or the document is not screenable.
        return (m_document as IScreenableImageDocument)?.UseScreening ?? false;
      }
    }

    public ScreenSettingsViewModel ScreenSettings { get; }

    public ViewSettingsViewModel ViewSettings { get; }

    /// <summary>
    /// Must be called before shutdown; otherwise the session's screen settings are not cached for
    /// the next start.
    /// </summary>
    public void WillExit()
    {
      Settings.Default.CachedScreenSettings = ScreenSettings.AsXml();
      Settings.Default.Save();
    }

    private void OnScreenSettingsValuesChanged(object sender, EventArgs args)
    {
      // A new EdsData is built from the full current settings on every change, then the document
      // is redrawn.
      m_screener.ScreeningData = new EdsData().InitFrom(ScreenSettings);
      RefreshVisuals();
    }

    private void RefreshVisuals()
    {
      // Does nothing when no document is open.
      m_document?.RefreshVisuals();
    }
  }

  /// <summary>
  /// Holds the screening parameters: weight matrix, serpentine, perturbation and drop count. Each
  /// effective change to them raises ValuesChanged, which AppViewModel uses to rebuild the
  /// screener. It also provides the commands for loading and saving configurations and for the C++
  /// and EDS example dialogs.
  /// </summary>
  public class ScreenSettingsViewModel : ViewModelBase, IScreenSettingsViewModel
  {
    private readonly IDialogService m_dialogService;

    public event EventHandler ValuesChanged;

    public WeightMatrixViewModel WeightMatrix
    {
      get => m_weightMatrix;
      set
      {
        // The MatrixChanged subscription moves from the old matrix to the new one, so edits inside
        // the current matrix raise ValuesChanged. Replacing the matrix itself raises only
        // PropertyChanged.
        if (m_weightMatrix == value)
          return;
        if (m_weightMatrix != null)
          m_weightMatrix.MatrixChanged -= OnMatrixChanged;

        m_weightMatrix = value;

        if (m_weightMatrix != null)
          m_weightMatrix.MatrixChanged += OnMatrixChanged;

        OnPropertyChanged("WeightMatrix");
      }
    }

    private void OnMatrixChanged(object sender, EventArgs eventArgs)
    {
      ValuesChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Copies the matrix contents into the existing matrix, which keeps the subscription. Each
    /// changed field can raise ValuesChanged, so one copy may raise several events. Both matrices
    /// must be set; the parameterless constructor leaves this one null.
    /// </summary>
    public void InitFrom(IScreenSettingsViewModel source)
    {
      source.WeightMatrix.CopyTo(WeightMatrix);
      UseSerpentine = source.UseSerpentine;
      Perturbation = source.Perturbation;
      DropCount = source.DropCount;
    }

    private ICommand m_loadConfigCommand;
    private ICommand m_saveConfigCommand;
    private ICommand m_cppExampleCommand;
    private ICommand m_jawsExampleCommand;
    private WeightMatrixViewModel m_weightMatrix;
    private readonly CppExampleViewModel m_cppExampleViewModel;
    private readonly JawsExampleViewModel m_jawsExampleViewModel;

    /// <summary>
    /// Only sets the default drop count of 1; the dialog service, the matrix and the example view
    /// models stay unset.
    /// </summary>
    public ScreenSettingsViewModel()
    {
      m_dropCount = 1;
    }

    /// <summary>
    /// Chains to this() so that the drop count default of 1 also applies here.
    /// </summary>
    public ScreenSettingsViewModel(IDialogService dialogService)
      : this()
    {
      m_dialogService = dialogService ?? throw new ArgumentNullException("dialogService");

      WeightMatrix = new WeightMatrixViewModel();
      // The example view models keep a reference back to this object, so their commands read the
      // live settings.
      m_jawsExampleViewModel = new JawsExampleViewModel()
      {
        ScreenSettingsViewModel = this
      };
      m_cppExampleViewModel = new CppExampleViewModel
      {
        ScreenSettingsViewModel = this
      };
    }

    public ICommand OnLoadConfig
    {
      get
      {
        return m_loadConfigCommand ?? (m_loadConfigCommand = new LoadConfigCommand(m_dialogService, this));
      }
    }

    public ICommand OnSaveConfig
    {
      get
      {
        return m_saveConfigCommand ?? (m_saveConfigCommand = new SaveConfigCommand(m_dialogService, this));
      }
    }

    public ICommand CppExample
    {
      get
      {
        return m_cppExampleCommand ?? (m_cppExampleCommand = new ShowCppExampleCommand(m_dialogService, m_cppExampleViewModel));
      }
    }

    public ICommand JawsExample
    {
      get
      {
        return m_jawsExampleCommand ?? (m_jawsExampleCommand = new ShowJawsExampleCommand(m_dialogService, m_jawsExampleViewModel));
      }
    }

    private bool m_useSerpentine;
    public bool UseSerpentine
    {
      get => m_useSerpentine;
      set
      {
        if (m_useSerpentine == value)
          return;

        m_useSerpentine = value;
        OnPropertyChanged("UseSerpentine");
        ValuesChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    private double m_perturbation;
    public double Perturbation
    {
      get => m_perturbation;
      set
      {
        // Changes under 0.001 are ignored; for example, 0.5 to 0.5004 keeps 0.5 and raises
        // nothing.
        if (Math.Abs(m_perturbation - value) < 0.001)
          return;

        m_perturbation = value;
        OnPropertyChanged("Perturbation");
        ValuesChanged?.Invoke(this, EventArgs.Empty);
      }
    }

    private int m_dropCount;
    public int DropCount
    {
      get => m_dropCount;
      set
      {
        // An unchanged value raises neither PropertyChanged nor ValuesChanged.
        if (m_dropCount == value)
          return;

        m_dropCount = value;
        OnPropertyChanged("DropCount");
        ValuesChanged?.Invoke(this, EventArgs.Empty);
      }
    }
  }
}
