using Addins.UI.ViewModel;
using EnvDTE80;
using Dralemex.Code.Inspection;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using WcfClientGenerator.Model;
using WcfClientGenerator.Model.Config;
using WcfClientGenerator.Model.EventArguments;
using WcfClientGenerator.UI.Command;
using WcfClientGenerator.UI.Resx;
using WcfClientGenerator.UI.View;
namespace WcfClientGenerator.UI.ViewModel
{
    /// <summary>
    /// ViewModel of configurations.
    /// </summary>
    public class ConfigurationsViewModel : 
        BaseViewModel, 
        IRequestCloseViewModel
    {
        #region Events
        /// <summary>
        /// Event that fires when it is desired to close the MVVM view containing the ViewModel.
        /// </summary>
        public event EventHandler RequestClose;
        #endregion

        #region Fields
        private WcfClientGeneratorConfig configuration;
        private ObservableCollection<WcfClientConfiguration> configurations;
        private WcfClientConfiguration selectedConfiguration;
        private DTE2 applicationObject;

        // Command for code generation.
        public DelegatingCommand generateCommand;
        public DelegatingCommand editConfigurationCommand;
        public DelegatingCommand closeCommand;

        private Window ownerWindow;
        private string validationMessage;

        // Used to inspect the DTE objects within Visual Studio.
        private ProjectInspector projectInspector;

        // Indicates if the view must be closed.
        private bool isClosed;
        #endregion

        #region Constructors
        /// <summary>
        /// Follows the given configuration and selects its current client configuration.
        /// </summary>
        public ConfigurationsViewModel(WcfClientGeneratorConfig configuration, DTE2 applicationObject, Window ownerWindow)
        {
            Configuration = configuration;
            this.applicationObject = applicationObject;
            this.ownerWindow = ownerWindow;
            this.projectInspector = new ProjectInspector(applicationObject);
            ChangeSelectedConfiguration();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the Configuration.
        /// Setting the Configuration notifies to the view of the ClientConfigurations change.
        /// </summary>
        public WcfClientGeneratorConfig Configuration
        {
            get
            {
                return configuration;
            }

            set
            {
                // Unhook the old configuration first so a replaced instance no longer drives the
                // selection through OnConfigurationPropertyChanged.
                if (configuration != null)
                    configuration.PropertyChanged -= OnConfigurationPropertyChanged;

                configuration = value;

                if (configuration != null)
                {
                    configuration.PropertyChanged += OnConfigurationPropertyChanged;
                }

                // ClientConfigurations is computed from the configuration, so the view is notified
                // of it first, then of Configuration so the selection binding follows the new instance.
                NotifyPropertyChanged("ClientConfigurations");
                NotifyPropertyChanged("Configuration");
            }
        }

        /// <summary>
        /// Represents the list of client generator configurations.
        /// </summary>
        public List<WcfClientConfiguration> ClientConfigurations
        {
            get
            {
                if (configuration != null)
                    return configuration.ClientConfigurations;

                // Null when no configuration is loaded; bindings must tolerate a null list.
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the user selected configuration.
        /// </summary>
        public WcfClientConfiguration SelectedConfiguration
        {
            get
            {
                return selectedConfiguration;
            }

            set
            {
                var oldConfiguration = selectedConfiguration;

                selectedConfiguration = value;

                // Reference comparison: re-assigning the same instance raises no notification.
                if (oldConfiguration != selectedConfiguration)
                    NotifyPropertyChanged("SelectedConfiguration");
            }
        }

        /// <summary>
        /// Gets or sets the validation message.
        /// </summary>
        public string ValidationMessage
        {
            get
            {
                return validationMessage;
            }

            set
            {
                var oldVal = validationMessage;

                validationMessage = value;

                // Ordinal string comparison, so null and an empty message count as different and
                // both notify.
                if (validationMessage != oldVal)
                    NotifyPropertyChanged("ValidationMessage");
            }
        }

        /// <summary>
        /// Gets or sets the application object.
        /// </summary>
        public DTE2 ApplicationObject
        {
            get
            {
                return applicationObject;
            }

            set
            {
                applicationObject = value;
            }
        }

        /// <summary>
        /// Gets the edit configuration command.
        /// </summary>
        public ICommand EditConfigurationCommand
        {
            get
            {
                if (editConfigurationCommand == null)
                    editConfigurationCommand = new DelegatingCommand(
                        () =>
                            {
                                ValidationMessage = null;
                                // The editor always starts from WcfClientGeneratorConfig.Instance,
                                // not from this view model's Configuration.
                                EditConfigurationsViewModel viewModel = new EditConfigurationsViewModel(WcfClientGeneratorConfig.Instance, applicationObject);
                                EditConfigurationsView view = new EditConfigurationsView()
                                {
                                    DataContext = viewModel
                                };

                                // Attends configuration acceptance event.
                                viewModel.ConfigurationChanged += (sender, e) =>
                                    {
                                        // Executes on configuration accept.
                                        WcfClientGeneratorConfig.Save(e.WcfClientGeneratorConfig);
                                        // The accepted configuration is saved before it is
                                        // adopted, and the selection is then recomputed from its
                                        // CurrentConfiguration index.
                                        Configuration = e.WcfClientGeneratorConfig;
                                        ChangeSelectedConfiguration();
                                    };

                                // ShowDialog blocks until the editor closes, so
                                // ConfigurationChanged fires while the dialog is still open.
                                view.ShowDialog();
                            },
                        () => true);

                return editConfigurationCommand;
            }
        }

        /// <summary>
        /// Gets the close command.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                if (closeCommand == null)
                    closeCommand = new DelegatingCommand(() =>
                        {
                            // isClosed makes the save-and-close run once even if the command is
                            // invoked again, for example by a second close gesture.
                            if (isClosed == false)
                            {
                                // Saving happens before RequestClose is raised, so the
                                // configuration is persisted before the view goes away.
                                WcfClientGeneratorConfig.Save(this.Configuration);
                                Close();
                                isClosed = true;
                            }
                        }, () => true);

                return closeCommand;
            }
        }

        /// <summary>
        /// Gets the generate code command.
        /// </summary>
        public ICommand GenerateCommand
        {
            get
            {
                if (generateCommand == null)
                    generateCommand = new DelegatingCommand(
	                  	() =>
	                  	{
	                  		// CanExecute already validates the selection, but a null check stays
	                  		// here because Execute can be called directly.
	                  		if (SelectedConfiguration != null)
	                  		{
	                  			try
	                  			{
	                  				// Any exception from building or showing the generation window
	                  				// is reported in a message box instead of escaping the
	                  				// command.
	                  				new CodeGenerationWindow(SelectedConfiguration, applicationObject) { Owner = ownerWindow }.ShowDialog();
	                  			}
	                  			catch (Exception exc)
	                  			{
	                  				System.Windows.MessageBox.Show(exc.Message, AppResources.mainWindowTitle);
	                  			}
	                  		}
	                  	},
                        () => ValidateConfiguration(this.SelectedConfiguration));
                return generateCommand;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Close event notification.
        /// </summary>
        private void Close()
        {
            if (RequestClose != null)
            {
                RequestClose(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Changes the selected configuration to the current configuration index.
        /// </summary>
        private void ChangeSelectedConfiguration()
        {
            // Any out-of-range CurrentConfiguration, such as -1 or an index equal to Count, clears
            // the selection instead of throwing.
            if (this.configuration != null && this.configuration.ClientConfigurations != null
                && this.configuration.ClientConfigurations.Count > 0
                && this.configuration.CurrentConfiguration >= 0 && this.configuration.CurrentConfiguration < this.configuration.ClientConfigurations.Count)
                SelectedConfiguration = this.configuration.ClientConfigurations[this.configuration.CurrentConfiguration];
            else
                SelectedConfiguration = null;
        }

        /// <summary>
        /// Validates the given configuration.
        /// </summary>
        /// <param name="clientConfiguration">The client configuration to be validated.</param>
        /// <returns>Returns true if validation is correct. Otherwise returns false.</returns>
        private bool ValidateConfiguration(WcfClientConfiguration clientConfiguration)
        {
            bool configurationIsValid = false;
            // The message is cleared up front so a configuration that passes never shows a stale
            // message.
            this.ValidationMessage = null;
            StringBuilder sb = new StringBuilder();

            if (clientConfiguration != null)
            {
                // The checks are nested: the first failure in steps 1 to 3 sets a single message
                // and skips every later step.
                if (!String.IsNullOrEmpty(clientConfiguration.ContractsProjectName)
                    && ProjectExists(clientConfiguration.ContractsProjectName))
                {
                    // STEP 1 : Validates the contracts project output file exists.
                    if (ProjectHasOutput(clientConfiguration.ContractsProjectName))
                    {
                        // STEP 2 : Validates if there is any target project.
                        if (HasAsyncDestinationProjects(clientConfiguration)
                            || HasSyncDestinationProjects(clientConfiguration))
                        {
                            // STEP 3 : Validates all target projects exist.
                            List<string> nonExistingProjects = new List<string>();

                            // Missing projects from both the async and sync lists are collected,
                            // so the user sees all of them at once.
                            if (HasAsyncDestinationProjects(clientConfiguration))
                                nonExistingProjects.AddRange(clientConfiguration.AsyncDestinationProjects.Where(name => projectInspector.FindProject(name) == null));

                            if (HasSyncDestinationProjects(clientConfiguration))
                                nonExistingProjects.AddRange(clientConfiguration.SyncDestinationProjects.Where(name => projectInspector.FindProject(name) == null));

                            // Steps 4 to 9 only run when every target project exists, and they
                            // accumulate one line per problem.
                            if (nonExistingProjects.Count == 0)
                            {
                                // STEP 4 : Validates proxies or contracts filenames are not empty if needed.
                                if (HasSyncDestinationProjects(clientConfiguration)
                                    && String.IsNullOrWhiteSpace(clientConfiguration.SyncContractsFileName))
                                    sb.AppendLine(AppResources.noSyncContractsFileName);

                                if (HasSyncDestinationProjects(clientConfiguration)
                                    && String.IsNullOrWhiteSpace(clientConfiguration.SyncProxiesFileName))
                                    sb.AppendLine(AppResources.noSyncProxiesFileName);

                                if (HasAsyncDestinationProjects(clientConfiguration)
                                    && String.IsNullOrWhiteSpace(clientConfiguration.AsyncContractsFileName))
                                    sb.AppendLine(AppResources.noAsyncContractsFileName);

                                if (HasAsyncDestinationProjects(clientConfiguration)
                                    && String.IsNullOrWhiteSpace(clientConfiguration.AsyncProxiesFileName))
                                    sb.AppendLine(AppResources.noAsyncProxiesFileName);

                                // STEP 5 : Validate service cotnracts namespace is not empty.
                                if (String.IsNullOrWhiteSpace(clientConfiguration.ServiceContractsNamespace))
                                    sb.AppendLine(AppResources.noServiceContractsNamespace);

                                // STEP 6 : Validates templates assembly is not empty.
                                if (String.IsNullOrWhiteSpace(clientConfiguration.TemplatesAssemblyCodeBase))
                                    sb.AppendLine(AppResources.noTemplatesAssembly);
                                else
                                {
                                    // The codebase is escaped before the well-formed check, so
                                    // paths containing spaces are not rejected for that reason
                                    // alone.
                                    string escapedCodebaseUri = Uri.EscapeUriString(clientConfiguration.TemplatesAssemblyCodeBase);                                
                                    if(!Uri.IsWellFormedUriString(escapedCodebaseUri, UriKind.RelativeOrAbsolute))
	                                    sb.AppendLine(AppResources.invalidTemplatesCodebase);
                                }
                                // STEP 7 : Validates client base name.
                                if (String.IsNullOrWhiteSpace(clientConfiguration.ClientBaseName))
                                    sb.AppendLine(AppResources.noClientBaseName);
    
                                // STEP 8 : Validates the generation folder exists.
	                            if(String.IsNullOrWhiteSpace(clientConfiguration.GenerationFolder)
	                            		|| ! System.IO.Directory.Exists(clientConfiguration.GenerationFolder))
	                                sb.AppendLine(AppResources.invalidGenerationFolder);	                            	
	                            
	                            // STEP 9 : Validates the generator service has a correct url.
	                            if(clientConfiguration.UseGeneratorService
	                            		&& (
	                            				String.IsNullOrEmpty(clientConfiguration.GeneratorServiceUrl)
	                            				|| ! Uri.IsWellFormedUriString(clientConfiguration.GeneratorServiceUrl, UriKind.Absolute)
	                            		)
	                            		)
	                                sb.AppendLine(AppResources.invalidGeneratorServiceUrlMessage);	                            	

                                // Only this branch can set the result true; every earlier
                                // failure branch keeps the initial false value while setting a
                                // message.
                                configurationIsValid = sb.Length == 0;

                                // If the configuration is not valid, shows the problems to the user.
                                if (configurationIsValid == false)
                                    ValidationMessage = sb.ToString();
                            }
                            else
                            {
                                // STEP 3.5 : Shows the user the invalid target project names.
                                StringBuilder sbNotFoundProjects = new StringBuilder();
                                foreach (var projectName in nonExistingProjects)
                                {
                                    // One line for each missing project, formatted through the
                                    // projectNotFound resource.
                                    sbNotFoundProjects.AppendFormat(AppResources.projectNotFound, projectName);
                                    sbNotFoundProjects.AppendLine();
                                }

                                ValidationMessage = sbNotFoundProjects.ToString();
                            }
                        }
                        else
                        {
                            // STEP 2.5 : If no target projects selected, inform the user.
                            ValidationMessage = AppResources.noTargetProjectSelected;
                        }
                    }
                    else
                    {
                        // STEP 1.5 : Contracts output is missing.
                        ValidationMessage = AppResources.contractsProjectOutputMissing;                    
                    }
                }
                else
                {
                    ValidationMessage = AppResources.noContractsProject;
                }
            }
            else
            {
                ValidationMessage = AppResources.noConfigurationSelected;
            }

            return configurationIsValid;
        }

        /// <summary>
        /// Indicates if the given projectName has an output file.
        /// </summary>
        /// <param name="projectName">The name of the project.</param>
        /// <returns>True if the project has an output file. False in other case.</returns>
        private bool ProjectHasOutput(string projectName)
        {
            return projectInspector.HasOutputFile(projectName);
        }

        /// <summary>
        /// Determines if the given client configuration has synchronous destination projects (synchronous client proxy).
        /// </summary>
        /// <param name="clientConfiguration">The client configuration to check.</param>
        /// <returns>True if the client configuration has synchronous destination projects. False in other case.</returns>
        private bool HasSyncDestinationProjects(WcfClientConfiguration clientConfiguration)
        {
            // A null list and an empty list both count as having no sync destinations.
            return clientConfiguration.SyncDestinationProjects != null && clientConfiguration.SyncDestinationProjects.Count > 0;
        }

        /// <summary>
        /// Determines if the given client configuration has asynchronous destination projects (asynchronous client proxy).
        /// </summary>
        /// <param name="clientConfiguration">The client configuration to check.</param>
        /// <returns>True if the client configuration has asynchronous destination projects. False in other case.</returns>
        private bool HasAsyncDestinationProjects(WcfClientConfiguration clientConfiguration)
        {
            // A null list and an empty list both count as having no async destinations.
            return clientConfiguration.AsyncDestinationProjects != null && clientConfiguration.AsyncDestinationProjects.Count > 0;
        }

        /// <summary>
        /// Indicates if the given project name exists.
        /// </summary>
        /// <param name="projectName">The project name.</param>
        /// <returns>True if the given project exists. False in other case.</returns>
        private bool ProjectExists(string projectName)
        {
            return projectInspector.FindProject(projectName) != null;
        }
        #endregion

		#region Event Handlers		
		private void OnConfigurationPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only a change of CurrentConfiguration moves the selection; other property changes
			// are ignored.
			if (e.PropertyName == "CurrentConfiguration")
			{
				ChangeSelectedConfiguration();
			}
		}
        #endregion
    }
}
