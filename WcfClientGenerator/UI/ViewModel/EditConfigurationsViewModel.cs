/*
 * Holds the state and commands of a dialog that edits a list of WCF client generation settings
 * sets without touching the caller's settings until the user accepts. The constructor makes a deep
 * copy of the settings, builds a bound list from it, selects the stored current set and loads the
 * solution's project names. Almost every command works on SelectedConfiguration, and two overlay
 * views are shown by assigning MessageBox or ProjectSelector and hidden by setting them to null.
 * ConfirmCommand and ConfirmProjectSelectionCommand are swapped in just before an overlay opens,
 * so one shared view can confirm different actions. Accepting writes the edited list and selection
 * back into the copy, raises ConfigurationChanged and then RequestClose, while ignoring raises
 * RequestClose only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WcfClientGenerator.UI.Command;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Addins.UI.ViewModel;
using WcfClientGenerator.Model.Config;
using WcfClientGenerator.Model.Common;
using System.Windows.Controls;
using EnvDTE;
using EnvDTE80;
using Dralemex.Code.Inspection;
using WcfClientGenerator.UI.UserControls;
using WcfClientGenerator.UI.Util;
using System.Windows.Media;
using System.IO;
using WcfClientGenerator.Model.EventArguments;
using System.Diagnostics;
using System.Web;
using WcfClientGenerator.UI.Resx;
using System.Windows.Forms;
using UserControl = System.Windows.Controls.UserControl;

namespace WcfClientGenerator.UI.ViewModel
{
    public partial class EditConfigurationsViewModel : BaseViewModel, IRequestCloseViewModel
    {
        /// <summary>
        /// Raised through Close, which both AcceptChangesCommand and IgnoreChangesCommand call as
        /// their last step; handlers receive this model as sender and empty arguments.
        /// </summary>
        public event EventHandler RequestClose;
        /// <summary>
        /// Carries the working copy rather than the caller's object, and is raised only from
        /// AcceptConfigurationChanges when a set is selected.
        /// </summary>
        public event EventHandler<WcfClientGeneratorConfigEventArgs> ConfigurationChanged;
        /// <summary>
        /// Deep copy made in the constructor; its ClientConfigurations and CurrentConfiguration are
        /// overwritten only in AcceptConfigurationChanges.
        /// </summary>
        private WcfClientGeneratorConfig configuration = null;

        /// <summary>
        /// Bound list changed by the add, copy, paste and delete commands; it stays separate from
        /// configuration.ClientConfigurations until accept copies it back with ToList.
        /// </summary>
        private ObservableCollection<WcfClientConfiguration> clientConfigurations = null;
        /// <summary>
        /// Read from the stored settings at construction; AcceptConfigurationChanges does not read
        /// this field but computes a fresh index from SelectedConfiguration.
        /// </summary>
        private int currentConfiguration = -1;
        /// <summary>
        /// Non-null while the confirmation message view is shown; CancelCommand is enabled only
        /// then, and both cancel and delete reset it to null to hide the view.
        /// </summary>
        private UserControl messageBox = null;
        private string message = null;
        /// <summary>
        /// The set that most commands act on; their can-execute checks mostly test it for null.
        /// </summary>
        private WcfClientConfiguration selectedConfiguration = null;
        private DTE2 applicationObject = null;
        /// <summary>
        /// Points to the same list object as selectedAsyncProjects or selectedSyncProjects, so the
        /// entries the selection view edits are the ones the matching confirm handler filters.
        /// </summary>
        private List<SelectedProject> selectedProjects = null;
        private List<SelectedProject> selectedAsyncProjects = null;
        private List<SelectedProject> selectedSyncProjects = null;
        /// <summary>
        /// Non-null while the project selection view is shown; both confirm handlers and the cancel
        /// command set it back to null.
        /// </summary>
        private UserControl projectSelectionView = null;
        /// <summary>
        /// Starts empty and is replaced in the constructor by the inspector's result;
        /// CreateSelectedProjects builds one entry for each name held here.
        /// </summary>
        private List<string> solutionProjects = new List<string>();
        /// <summary>
        /// Flipped by ToggleViewCommand.
        /// </summary>
        private bool isAdvancedView = false;

        /// <summary>
        /// Command fields whose property has only a getter are created on first read and the same
        /// instance is returned afterwards.
        /// </summary>
        private DelegatingCommand addConfigurationCommand = null;
        private DelegatingCommand confirmDeleteConfigurationCommand = null;
        private DelegatingCommand deleteConfigurationCommand = null;
        private DelegatingCommand copyConfigurationCommand = null;
        private DelegatingCommand selectAsyncProxiesDestinationsCommand = null;
        private DelegatingCommand selectSyncProxiesDestinationsCommand = null;
        private DelegatingCommand selectGenerationFolderCommand = null;
        private DelegatingCommand acceptChangesCommand = null;
        private DelegatingCommand ignoreChangesCommand = null;
        /// <summary>
        /// Has no lazy default; it stays null until ConfirmDeleteConfigurationCommand assigns
        /// DeleteConfigurationCommand before showing the message view.
        /// </summary>
        private DelegatingCommand confirmCommand = null;
        private DelegatingCommand cancelCommand = null;
        private DelegatingCommand selectSyncProxiesProjectsCommand = null;

        /// <summary>
        /// Swapped between the async and sync confirm commands by the two select commands, so the
        /// single project selection view writes into the right destination list.
        /// </summary>
        private DelegatingCommand confirmProjectSelectionCommand = null;
        private DelegatingCommand cancelProjectSelectionCommand = null;

        private DelegatingCommand confirmAsyncProjectsSelectionCommand = null;
        private DelegatingCommand confirmSyncProjectsSelectionCommand = null;

        private DelegatingCommand selectTemplatesAssemblyCommand = null;

        private DelegatingCommand copySelectedConfigurationToClipboardCommand = null;
        private DelegatingCommand addConfigurationFromClipboardCommand = null;
        private DelegatingCommand eMailSelectedConfigurationCommand = null;
        private DelegatingCommand toggleViewCommand = null;

        private DelegatingCommand selectTileImageCommand = null;

        public EditConfigurationsViewModel(WcfClientGeneratorConfig configuration, DTE2 applicationObject)
        {
            // The settings are round-tripped through XML so that edits in this dialog change a
            // deep copy; the caller's object stays untouched until changes are accepted and
            // ConfigurationChanged is raised.
            string xmlString = SerializationManager.XmlSerializeString(configuration);
            this.configuration = SerializationManager.XmlDeserializeString(xmlString, typeof(WcfClientGeneratorConfig)) 
                as WcfClientGeneratorConfig;
            // The observable collection is built from a snapshot of the copied list, so adding or
            // removing entries here does not alter configuration.ClientConfigurations until
            // AcceptConfigurationChanges assigns it back.
            this.clientConfigurations = new ObservableCollection<WcfClientConfiguration>(this.configuration.ClientConfigurations);
            // The raw index is kept even when it is out of range; only the selection below is
            // guarded.
            this.currentConfiguration = this.configuration.CurrentConfiguration;
            // A stored index outside the list (for example -1, or 3 when only two sets exist)
            // leaves SelectedConfiguration null instead of throwing.
            if (this.currentConfiguration >= 0 && this.currentConfiguration < this.clientConfigurations.Count)
                this.SelectedConfiguration = this.clientConfigurations[this.currentConfiguration];
            // Must be assigned before the next call, which passes this field to ProjectInspector;
            // swapping the two lines would hand it null.
            this.applicationObject = applicationObject;
            CreateSolutionProjectCollection();
        }

        /// <summary>
        /// Getter only, so the collection instance never changes and the view sees edits through
        /// the collection's own change events.
        /// </summary>
        public ObservableCollection<WcfClientConfiguration> ClientConfigurations
        {
            get { return this.clientConfigurations; }
        }

        public int CurrentConfiguration
        {
            get { return this.currentConfiguration; }
            set
            {
                // Notifies only on a real change, avoiding a binding feedback loop with the view.
                int old = this.currentConfiguration;
                // Nothing in this model syncs this value with SelectedConfiguration; selecting a
                // set does not update it.
                this.currentConfiguration = value;
                if (this.currentConfiguration != old)
                    this.NotifyPropertyChanged("CurrentConfiguration");
            }
        }

        public WcfClientConfiguration SelectedConfiguration
        {
            get { return this.selectedConfiguration; }
            set
            {
                // Compared by reference, so assigning the same object again raises no
                // notification.
                WcfClientConfiguration old = this.selectedConfiguration;
                this.selectedConfiguration = value;
                if (this.selectedConfiguration != old)
                    this.NotifyPropertyChanged("SelectedConfiguration");
            }
        }

        public UserControl MessageBox
        {
            get { return this.messageBox; }
            set
            {
                // Assigning null hides the message view; unlike SelectedConfiguration, this setter
                // notifies even when the value is unchanged.
                this.messageBox = value;
                this.NotifyPropertyChanged("MessageBox");
            }
        }

        public string Message
        {
            get { return this.message; }
            set
            {
                // Filled by ConfirmDeleteConfigurationCommand with the formatted delete question
                // shown in the message view.
                this.message = value;
                this.NotifyPropertyChanged("Message");
            }
        }

        public List<SelectedProject> SelectedProjects
        {
            get { return this.selectedProjects; }
            set
            {
                // Reference comparison: assigning the same list object again raises no
                // notification, while a new list with equal contents does.
                List<SelectedProject> old = this.selectedProjects;
                this.selectedProjects = value;
                if (this.selectedProjects != old)
                    this.NotifyPropertyChanged("SelectedProjects");
            }
        }

        public List<SelectedProject> SelectedAsyncProjects
        {
            get { return this.selectedAsyncProjects; }
            // No change notification is raised; the select commands copy this reference into
            // SelectedProjects, which does notify.
            set { this.selectedAsyncProjects = value; }
        }

        public List<SelectedProject> SelectedSyncProjects
        {
            get { return this.selectedSyncProjects; }
            set { this.selectedSyncProjects = value; }
        }

        public UserControl ProjectSelector
        {
            get { return this.projectSelectionView; }
            set
            {
                // Each select command assigns a fresh ProjectSelectionView, so a new view is built
                // every time the selector opens.
                this.projectSelectionView = value;
                this.NotifyPropertyChanged("ProjectSelector");
            }
        }

        public List<string> SolutionProjects
        {
            // Returns the list object itself, which CreateSelectedProjects iterates to build the
            // selection entries.
            get { return this.solutionProjects; }
        }

        /// <summary>
        /// Always true here, so copy and paste of settings sets is offered in this dialog.
        /// </summary>
        public override bool CanCopyPasteConfigurations
        {
            get { return true; }
        }

        public bool IsAdvancedView
        {
            get { return this.isAdvancedView; }
            set
            {
                // Notifies on every assignment, even when the value is unchanged.
                this.isAdvancedView = value;
                this.NotifyPropertyChanged("IsAdvancedView");
            }
        }

        public System.Collections.Generic.IEnumerable<System.Windows.Media.Brush> TileBrushes
        {
            // Passes through the shared TileBackground.Brushes without copying.
            get { return TileBackground.Brushes; }
        }

        public ICommand AddConfigurationCommand
        {
            get
            {
                if (this.addConfigurationCommand == null)
                {
                    // Always enabled; appends a set with the next free numbered name, the
                    // ClientBase type name and the user's temp folder, then selects it.
                    this.addConfigurationCommand = new WcfClientGenerator.UI.Command.DelegatingCommand(
                        () =>
                        {
                            // The name is computed before adding, so the new set is not part of
                            // its own search.
                            string newName = GetNewClientConfigurationName();
                            WcfClientConfiguration newConfiguration = new WcfClientConfiguration()
                            {
                                Name = newName,
                                ClientBaseName = "System.ServiceModel.ClientBase",
                                GenerationFolder = Path.GetTempPath()
                            };
                            // Appended at the end, so the stored index of existing sets does not
                            // shift.
                            this.clientConfigurations.Add(newConfiguration);
                            this.SelectedConfiguration = newConfiguration;
                        }, () =>
                        {
                            return true;
                        });
                }
                return this.addConfigurationCommand;
            }
        }

        public ICommand AddConfigurationFromClipboardCommand
        {
            get
            {
                if (this.addConfigurationFromClipboardCommand == null)
                {
                    this.addConfigurationFromClipboardCommand = new WcfClientGenerator.UI.Command.DelegatingCommand(
                        () =>
                        {
                            // When the clipboard holds no text, nothing happens; the can-execute
                            // below is checked separately and may have seen different clipboard
                            // content.
                            if (System.Windows.Clipboard.ContainsText(System.Windows.TextDataFormat.Text))
                            {
                                WcfClientConfiguration config = null;
                                try
                                {
                                    // Text that fails to parse is ignored silently and nothing is
                                    // added.
                                    config = WcfClientConfiguration.FromString(System.Windows.Clipboard.GetText(System.Windows.TextDataFormat.Text));
                                }
                                catch { }

                                if (config != null)
                                {
                                    // The pasted set keeps the name it carried, so the list can
                                    // hold two sets with the same name.
                                    this.clientConfigurations.Add(config);
                                    this.SelectedConfiguration = config;
                                }
                            }
                        }, () =>
                        {
                            // The can-execute check parses the clipboard text on every query, so
                            // the paste command is enabled only when the text really deserializes
                            // into a settings set.
                            bool result = false;
                            if (System.Windows.Clipboard.ContainsText(System.Windows.TextDataFormat.Text))
                            {
                                WcfClientConfiguration config = null;
                                try
                                {
                                    config = WcfClientConfiguration.FromString(System.Windows.Clipboard.GetText(System.Windows.TextDataFormat.Text));
                                    // A parse that returns null instead of throwing also leaves
                                    // the command disabled.
                                    result = config != null;
                                }
                                catch { }
                            }

                            return result;
                        });
                }
                return this.addConfigurationFromClipboardCommand;
            }
        }

        public ICommand CopyConfigurationCommand
        {
            get
            {
                if (this.copyConfigurationCommand == null)
                {
                    this.copyConfigurationCommand = new WcfClientGenerator.UI.Command.DelegatingCommand(
                        () =>
                        {
                            if (this.SelectedConfiguration != null)
                            {
                                string newName = GetNewClientConfigurationName();
                                // Copies through XML so the new set shares no objects with the
                                // original; only the name is changed afterwards.
                                string xmlConfig = SerializationManager.XmlSerializeString(this.SelectedConfiguration);
                                WcfClientConfiguration newConfiguration = SerializationManager.XmlDeserializeString(xmlConfig, typeof(WcfClientConfiguration)) as WcfClientConfiguration;
                                // With sets "Orders" and "New Configuration 1" present, copying
                                // "Orders" produces a copy named "New Configuration 2"; every
                                // other setting matches the source.
                                newConfiguration.Name = newName;
                                this.clientConfigurations.Add(newConfiguration);
                                this.SelectedConfiguration = newConfiguration;
                            }
                        }, () =>
                        {
                            // Enabled only with a selection; the action checks again before
                            // serializing.
                            return this.SelectedConfiguration != null;
                        });
                }
                return this.copyConfigurationCommand;
            }
        }

        public ICommand CopySelectedConfigurationToClipboardCommand
        {
            get
            {
                if (this.copySelectedConfigurationToClipboardCommand == null)
                {
                    this.copySelectedConfigurationToClipboardCommand = new WcfClientGenerator.UI.Command.DelegatingCommand(
                        () =>
                        {
                            if (this.SelectedConfiguration != null)
                            {
                                string conf = this.SelectedConfiguration.ToString();
                                // The text is stored in the plain text format that the paste
                                // command reads back and hands to FromString.
                                System.Windows.Clipboard.SetData(System.Windows.DataFormats.Text, conf);
                            }
                        }, () =>
                        {
                            return this.SelectedConfiguration != null;
                        });
                }
                return this.copySelectedConfigurationToClipboardCommand;
            }
        }

        public ICommand EMailSelectedConfigurationCommand
        {
            get
            {
                if (this.eMailSelectedConfigurationCommand == null)
                {
                    this.eMailSelectedConfigurationCommand = new WcfClientGenerator.UI.Command.DelegatingCommand(
                        () =>
                        {
                            if (this.SelectedConfiguration != null)
                            {
                                string conf = this.SelectedConfiguration.ToString();
                                // For example "A B&C" becomes "A+B%26C" here and "A B%26C" after
                                // the next line, so the '&' cannot end the body parameter.
                                conf = HttpUtility.UrlEncode(conf);
                                // UrlEncode turns spaces into '+', which a mail client would show
                                // literally; the replacement restores spaces. A '+' in the
                                // original text is encoded as %2B first, so it is not affected.
                                conf = conf.Replace('+', ' ');

                                // The recipient is left empty so the mail client asks for it. The
                                // subject is encoded too, so a name containing '&' or '#' stays
                                // whole.
                                string url = string.Format("mailto:{0}?subject={1}&body={2}", "", Uri.EscapeDataString(this.SelectedConfiguration.Name), conf);
                                // Starting a mailto URL hands it to the registered mail handler of
                                // the shell.
                                System.Diagnostics.Process.Start(url);
                            }
                        }, () =>
                        {
                            // Enabled only with a selection, matching the null check inside the
                            // action.
                            return this.SelectedConfiguration != null;
                        });
                }
                return this.eMailSelectedConfigurationCommand;
            }
        }

        public ICommand ConfirmDeleteConfigurationCommand
        {
            get
            {
                if (this.confirmDeleteConfigurationCommand == null)
                {
                    // Enabled with any set in the list even when none is selected; string.Format
                    // then renders the null name as an empty string, and confirming removes
                    // nothing but still closes the view.
                    this.confirmDeleteConfigurationCommand = new WcfClientGenerator.UI.Command.DelegatingCommand(
                        () =>
                        {
                            // Deletion is two-step: this shows the message view bound to this
                            // model, and its confirm button runs whatever ConfirmCommand holds,
                            // here the delete command.
                            this.Message = string.Format(AppResources.confirmDeleteMessage, this.SelectedConfiguration != null ? this.SelectedConfiguration.Name : null);
                            // Assigned before MessageBox so the view finds the command already in
                            // place when it appears.
                            this.ConfirmCommand = this.DeleteConfigurationCommand;
                            // The view gets this model as DataContext, so its bindings resolve
                            // against Message, ConfirmCommand and CancelCommand here.
                            this.MessageBox = new UserControls.MessageView()
                            {
                                DataContext = this
                            };
                        }, () =>
                        {
                            return this.clientConfigurations.Count > 0;
                        });
                }
                return this.confirmDeleteConfigurationCommand;
            }
        }

        public ICommand DeleteConfigurationCommand
        {
            get
            {
                if (this.deleteConfigurationCommand == null)
                {
                    this.deleteConfigurationCommand = new WcfClientGenerator.UI.Command.DelegatingCommand(
                        () =>
                        {
                            if (this.SelectedConfiguration != null)
                            {
                                // After removal the first remaining set is selected; when the list
                                // becomes empty nothing is selected.
                                this.clientConfigurations.Remove(this.SelectedConfiguration);
                                if(this.clientConfigurations.Count > 0)
                                    this.SelectedConfiguration = this.clientConfigurations[0];
                                else
                                    this.SelectedConfiguration = null;
                            }
                            // The message view is closed even when no set was selected.
                            this.MessageBox = null;
                        }, () =>
                        {
                            return this.clientConfigurations.Count > 0;
                        });
                }
                return this.deleteConfigurationCommand;
            }
        }

        public ICommand ConfirmCommand
        {
            get { return this.confirmCommand; }
            set
            {
                ICommand old = this.confirmCommand;
                // Only DelegatingCommand instances can be held; any other ICommand is stored as
                // null.
                this.confirmCommand = value as DelegatingCommand;
                // Reference comparison, so reassigning the delete command on a second confirmation
                // raises no notification.
                if (this.confirmCommand != old)
                    this.NotifyPropertyChanged("ConfirmCommand");
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                if (this.cancelCommand == null)
                {
                    this.cancelCommand = new WcfClientGenerator.UI.Command.DelegatingCommand(
                        () =>
                        {
                            this.MessageBox = null;
                        }, () =>
                        {
                            // Disabled while no message view is shown, so it can only close an
                            // open one.
                            return this.MessageBox != null;
                        });
                }
                return this.cancelCommand;
            }
        }

        public ICommand AcceptChangesCommand
        {
            get
            {
                if (this.acceptChangesCommand == null)
                {
                    this.acceptChangesCommand = new WcfClientGenerator.UI.Command.DelegatingCommand(
                        () =>
                        {
                            // Changes are written back and ConfigurationChanged is raised before
                            // Close raises RequestClose, so handlers see the edited settings
                            // first.
                            AcceptConfigurationChanges();
                            Close();
                        }, () =>
                        {
                            return true;
                        });
                }
                return this.acceptChangesCommand;
            }
        }

        public ICommand IgnoreChangesCommand
        {
            get
            {
                if (this.ignoreChangesCommand == null)
                {
                    this.ignoreChangesCommand = new WcfClientGenerator.UI.Command.DelegatingCommand(
                        () =>
                        {
                            // Only closes; the copied working settings are dropped and the
                            // caller's object was never modified.
                            Close();
                        }, () =>
                        {
                            return true;
                        });
                }
                return this.ignoreChangesCommand;
            }
        }

        public ICommand SelectAsyncProxiesProjectsCommand
        {
            get
            {
                if (this.selectAsyncProxiesDestinationsCommand == null)
                {
                    this.selectAsyncProxiesDestinationsCommand = new WcfClientGenerator.UI.Command.DelegatingCommand(
                        () =>
                        {
                            // The async and sync choices share one project selection view, so the
                            // matching confirm command is swapped in before the view is shown; the
                            // confirm handler then reads the list built here.
                            this.SelectedAsyncProjects = CreateSelectedProjects(this.SelectedConfiguration.AsyncDestinationProjects);
                            this.SelectedProjects = this.SelectedAsyncProjects;
                            // A new view instance is shown each time; the lists behind it are
                            // rebuilt from the saved names on every open.
                            this.ProjectSelector = new WcfClientGenerator.UI.UserControls.ProjectSelectionView();
                            this.ConfirmProjectSelectionCommand = this.ConfirmAsyncProjectsSelectionCommand;
                        }, () =>
                        {
                            // The action dereferences SelectedConfiguration without its own check,
                            // relying on this guard.
                            return this.SelectedConfiguration != null;
                        });
                }
                return this.selectAsyncProxiesDestinationsCommand;
            }
        }

        public ICommand SelectSyncProxiesDestinationsCommand
        {
            get
            {
                if (this.selectSyncProxiesDestinationsCommand == null)
                {
                    this.selectSyncProxiesDestinationsCommand = new WcfClientGenerator.UI.Command.DelegatingCommand(
                        () =>
                        {
                            // Same flow as the async command but for SyncDestinationProjects;
                            // because the list is rebuilt here, checkbox changes from an earlier
                            // cancelled selection are lost.
                            this.SelectedSyncProjects = CreateSelectedProjects(this.SelectedConfiguration.SyncDestinationProjects);
                            this.SelectedProjects = this.SelectedSyncProjects;
                            this.ProjectSelector = new WcfClientGenerator.UI.UserControls.ProjectSelectionView();
                            this.ConfirmProjectSelectionCommand = this.ConfirmSyncProjectsSelectionCommand;
                        }, () =>
                        {
                            return this.SelectedConfiguration != null;
                        });
                }
                return this.selectSyncProxiesDestinationsCommand;
            }
        }

        public ICommand ConfirmProjectSelectionCommand
        {
            get { return this.confirmProjectSelectionCommand; }
            set
            {
                ICommand old = this.confirmProjectSelectionCommand;
                // As with ConfirmCommand, a command that is not a DelegatingCommand is stored as
                // null.
                this.confirmProjectSelectionCommand = value as DelegatingCommand;
                // Reference comparison, so reopening the same kind of selection raises no
                // notification.
                if (old != this.confirmProjectSelectionCommand)
                    this.NotifyPropertyChanged("ConfirmProjectSelectionCommand");
            }
        }

        public ICommand CancelProjectSelectionCommand
        {
            get
            {
                if (this.cancelProjectSelectionCommand == null)
                {
                    this.cancelProjectSelectionCommand = new WcfClientGenerator.UI.Command.DelegatingCommand(
                        () =>
                        {
                            // Hides the selector without writing anything back; the selection
                            // lists remain but are rebuilt on the next select command.
                            this.ProjectSelector = null;
                        }, () =>
                        {
                            return true;
                        });
                }
                return this.cancelProjectSelectionCommand;
            }
            set
            {
                ICommand old = this.cancelProjectSelectionCommand;
                // Assigning null or a command that is not a DelegatingCommand stores null, and the
                // next read of the getter then recreates the default cancel command.
                this.cancelProjectSelectionCommand = value as DelegatingCommand;
                if (old != this.cancelProjectSelectionCommand)
                    this.NotifyPropertyChanged("CancelProjectSelectionCommand");
            }
        }

        public ICommand ConfirmAsyncProjectsSelectionCommand
        {
            get
            {
                if (this.confirmAsyncProjectsSelectionCommand == null)
                {
                    this.confirmAsyncProjectsSelectionCommand = new WcfClientGenerator.UI.Command.DelegatingCommand(
                        () =>
                        {
                            // Only checked projects are kept, in the order of the solution's
                            // project list rather than the previously saved order.
                            this.ProjectSelector = null;
                            // SelectedAsyncProjects is the same list SelectedProjects pointed to
                            // while the view was open, so it holds the user's checkbox changes.
                            var names = this.SelectedAsyncProjects
                                .Where(s => s.IsSelected)
                                .Select(s => s.ProjectName)
                                .ToList();
                            // With solution projects A, B, C and a saved list of [C, A],
                            // confirming without changes stores [A, C].
                            this.SelectedConfiguration.AsyncDestinationProjects = names;
                        }, () =>
                        {
                            return true;
                        });
                }
                return this.confirmAsyncProjectsSelectionCommand;
            }
        }

        public ICommand ConfirmSyncProjectsSelectionCommand
        {
            get
            {
                if (this.confirmSyncProjectsSelectionCommand == null)
                {
                    this.confirmSyncProjectsSelectionCommand = new WcfClientGenerator.UI.Command.DelegatingCommand(
                        () =>
                        {
                            this.ProjectSelector = null;
                            var names = this.SelectedSyncProjects
                                .Where(s => s.IsSelected)
                                .Select(s => s.ProjectName)
                                .ToList();
                            // A new list is assigned, so later edits to the selection entries do
                            // not alter the stored names.
                            this.SelectedConfiguration.SyncDestinationProjects = names;
                        }, () =>
                        {
                            return true;
                        });
                }
                return this.confirmSyncProjectsSelectionCommand;
            }
        }

        public ICommand SelectGenerationFolderCommand
        {
            get
            {
                if (this.selectGenerationFolderCommand == null)
                {
                    this.selectGenerationFolderCommand = new WcfClientGenerator.UI.Command.DelegatingCommand(
                        () =>
                        {
                            // A null or missing stored folder simply opens the browser at its
                            // default location.
                            var dlg = new FolderBrowserDialog();
                            dlg.Description = AppResources.selectTempFolder;
                            // Without a selection the dialog object is created but never shown.
                            if (this.SelectedConfiguration != null)
                            {
                                dlg.SelectedPath = this.SelectedConfiguration.GenerationFolder;
                                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                {
                                    // Only OK writes back; cancelling the dialog keeps the
                                    // previous folder.
                                    this.SelectedConfiguration.GenerationFolder = dlg.SelectedPath;
                                }
                            }
                        }, () =>
                        {
                            return this.SelectedConfiguration != null;
                        });
                }
                return this.selectGenerationFolderCommand;
            }
        }

        public ICommand SelectTemplatesAssemblyCommand
        {
            get
            {
                if (this.selectTemplatesAssemblyCommand == null)
                {
                    this.selectTemplatesAssemblyCommand = new WcfClientGenerator.UI.Command.DelegatingCommand(
                        () =>
                        {
                            var dlg = new OpenFileDialog();
                            dlg.Title = AppResources.selectTemplatesAssembly;
                            if (this.SelectedConfiguration != null)
                            {
                                dlg.Multiselect = false;
                                dlg.Filter = AppResources.templatesAssemblyFilter;
                                // With no stored code base the dialog opens without a preselected
                                // file or folder.
                                if (this.SelectedConfiguration.TemplatesAssemblyCodeBase != null)
                                {
                                    // The stored code base is a URI; its path is split into file
                                    // name and folder to preselect the current assembly in the
                                    // dialog.
                                    Uri uri = new Uri(this.SelectedConfiguration.TemplatesAssemblyCodeBase);
                                    dlg.FileName = Path.GetFileName(uri.LocalPath);
                                    dlg.InitialDirectory = Path.GetDirectoryName(uri.LocalPath);
                                }
                                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                {
                                    // The chosen path is stored as a file URI with escapes undone,
                                    // so a space is kept as a space rather than %20.
                                    Uri uri = new Uri(dlg.FileName);
                                    this.SelectedConfiguration.TemplatesAssemblyCodeBase = Uri.UnescapeDataString(uri.AbsoluteUri);
                                }
                            }
                        }, () =>
                        {
                            return this.SelectedConfiguration != null;
                        });
                }
                return this.selectTemplatesAssemblyCommand;
            }
        }

        public ICommand ToggleViewCommand
        {
            get
            {
                if (this.toggleViewCommand == null)
                {
                    this.toggleViewCommand = new WcfClientGenerator.UI.Command.DelegatingCommand(
                        () =>
                        {
                            // Each run flips the flag, and IsAdvancedView's setter notifies the
                            // view.
                            this.IsAdvancedView = !this.IsAdvancedView;
                        }, () =>
                        {
                            return true;
                        });
                }
                return this.toggleViewCommand;
            }
        }

        public ICommand SelectTileImageCommand
        {
            get
            {
                if (this.selectTileImageCommand == null)
                {
                    this.selectTileImageCommand = new WcfClientGenerator.UI.Command.DelegatingCommand(
                        () =>
                        {
                            var dlg = new OpenFileDialog();
                            dlg.Title = AppResources.selectTileImageFile;
                            if (this.SelectedConfiguration != null)
                            {
                                dlg.Multiselect = false;
                                dlg.Filter = AppResources.tileImageFileFilter;
                                if (this.SelectedConfiguration.TileImage != null)
                                {
                                    // The full stored path is given as the file name, and its
                                    // folder as the start directory.
                                    dlg.FileName = this.SelectedConfiguration.TileImage;
                                    // The stored value is a plain path, unlike the template
                                    // assembly's URI, so no URI conversion is needed here.
                                    dlg.InitialDirectory = Path.GetDirectoryName(this.SelectedConfiguration.TileImage);
                                }
                                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                                {
                                    // Only OK writes back; cancelling keeps the previous image
                                    // path.
                                    this.SelectedConfiguration.TileImage = dlg.FileName;
                                }
                            }
                        }, () =>
                        {
                            // Always enabled, but the action does nothing when no set is selected.
                            return true;
                        });
                }
                return this.selectTileImageCommand;
            }
        }

        /// <summary>
        /// Builds one entry per solution project, marked selected when its name is in projectNames.
        /// A null list yields every entry unselected, and names that are not in the solution are
        /// dropped.
        /// </summary>
        private List<SelectedProject> CreateSelectedProjects(List<string> projectNames)
        {
            // Capacity matches the solution project count because exactly one entry is added per
            // project.
            List<SelectedProject> projects = new List<SelectedProject>(this.SolutionProjects.Count);
            // List.Contains compares strings exactly and case-sensitively, so a saved name
            // "orders" does not mark a project named "Orders".
            foreach (string projectName in this.SolutionProjects)
            {
                projects.Add(new SelectedProject()
                {
                    ProjectName = projectName,
                    IsSelected = projectNames != null && projectNames.Contains(projectName)
                });
            }
            return projects;
        }

        /// <summary>
        /// Lists the solution's projects, those in solution folders included, for the project
        /// selection view.
        /// </summary>
        private void CreateSolutionProjectCollection()
        {
            // Runs only from the constructor, so projects added to the solution while the dialog
            // is open are not offered.
            this.solutionProjects = new ProjectInspector(this.applicationObject).GetSolutionProjects();
        }

        /// <summary>
        /// Picks the lowest free number, so with "New Configuration 1" and "New Configuration 3"
        /// present the result is "New Configuration 2". Names are compared exactly and
        /// case-sensitively.
        /// </summary>
        private string GetNewClientConfigurationName()
        {
            // Each loop test scans the whole list, so with n sets at most n + 1 numbers are tried,
            // each costing up to n comparisons.
            int i = 1;
            // Stops at the first unused number, so at most one more than the number of sets is
            // tried.
            while (this.clientConfigurations.FirstOrDefault(c => c.Name == string.Format("New Configuration {0}", i)) != null)
                i++;
            return string.Format("New Configuration {0}", i);
        }

        /// <summary>
        /// Asks the view to close; without a subscriber this does nothing.
        /// </summary>
        private void Close()
        {
            if (this.RequestClose != null)
            {
                this.RequestClose(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Writes the edited list and the selected index back into the working copy and raises
        /// ConfigurationChanged. With no selection nothing is written back or raised, so accepting
        /// with every set deleted discards the deletions.
        /// </summary>
        private void AcceptConfigurationChanges()
        {
            if (this.SelectedConfiguration != null)
            {
                // The index is taken from the edited collection, so with sets A, B, C after
                // deleting A and selecting C the stored index becomes 1.
                this.configuration.CurrentConfiguration = this.ClientConfigurations.IndexOf(this.SelectedConfiguration);
                // ToList makes a new list, so later edits to the bound collection do not reach the
                // stored settings.
                this.configuration.ClientConfigurations = this.ClientConfigurations.ToList();
                if (this.ConfigurationChanged != null)
                {
                    // The arguments wrap the working copy, the same object this model keeps
                    // editing if it stays in use.
                    this.ConfigurationChanged(this, new WcfClientGeneratorConfigEventArgs(this.configuration));
                }
            }
        }
    }
}
