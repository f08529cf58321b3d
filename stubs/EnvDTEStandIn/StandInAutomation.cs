// Stand-in for Visual Studio's automation model (EnvDTE, EnvDTE80): Visual Studio can't run here.
// It holds a solution of projects over real folders and files, and the documents open in the
// editor; only the members that the add-in calls do anything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EnvDTE;
using EnvDTE80;

namespace EnvDTEStandIn
{
    public class StandInDte : DTE2
    {
        public const string CSharpProjectKind = "{FAE04EC0-301F-11D3-BF4B-00C04F79EFBC}";
        public const string SolutionFolderKind = "{66A26720-8FB5-11D2-AA7E-00C04F688DDE}";
        public const string SolutionItemKind = "{66A26722-8FB5-11D2-AA7E-00C04F688DDE}";
        public const string PhysicalFileKind = "{6BB5F8EE-4483-11D3-8BCF-00C04F8EC28C}";

        private StandInSolution solution = new StandInSolution();
        private StandInDocuments documents = new StandInDocuments();

        public Solution Solution { get { return this.solution; } }

        public Documents Documents { get { return this.documents; } }

        public Commands Commands { get { throw new NotSupportedException("The stand-in hosts no add-in commands."); } }

        /// <summary>
        /// Adds a project, or a solution folder, at the top of the solution.
        /// </summary>
        public void AddProject(Project project)
        {
            this.solution.Projects.Add(project);
        }

        public void OpenDocument(string fullPath)
        {
            this.documents.Open.Add(new StandInDocument(this.documents, fullPath));
        }

        public bool IsDocumentOpen(string fileName)
        {
            return this.documents.Open.Any(d => d.Name == fileName);
        }
    }

    public class StandInSolution : Solution
    {
        private StandInProjects projects = new StandInProjects();

        public StandInProjects Projects { get { return this.projects; } }

        Projects Solution.Projects { get { return this.projects; } }
    }

    /// <summary>
    /// Items are numbered from 1, as the host numbers them, or found by name.
    /// </summary>
    public class StandInProjects : Projects
    {
        private List<Project> items = new List<Project>();

        public int Count { get { return this.items.Count; } }

        public void Add(Project project)
        {
            this.items.Add(project);
        }

        public Project Item(object index)
        {
            return index is int ? this.items[(int)index - 1] : this.items.Single(p => p.Name == (string)index);
        }

        public IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }

    /// <summary>
    /// A C# project: its .csproj path, the OutputPath of its active configuration and its
    /// OutputFileName.
    /// </summary>
    public class StandInProject : Project
    {
        private StandInProjectItems projectItems = new StandInProjectItems();
        private StandInProperties properties = new StandInProperties();
        private StandInConfiguration activeConfiguration = new StandInConfiguration();

        public StandInProject(string fullName, string outputPath, string outputFileName)
        {
            this.FullName = fullName;
            this.Name = Path.GetFileNameWithoutExtension(fullName);
            this.properties.Add("OutputFileName", outputFileName);
            this.activeConfiguration.Properties.Add("OutputPath", outputPath);
        }

        public string Name { get; set; }

        public string FileName { get { return this.FullName; } }

        public string FullName { get; private set; }

        public string Kind { get { return StandInDte.CSharpProjectKind; } }

        public ProjectItems ProjectItems { get { return this.projectItems; } }

        public Properties Properties { get { return this.properties; } }

        public ConfigurationManager ConfigurationManager { get { return this.activeConfiguration; } }

        public IEnumerable<string> ItemNames
        {
            get { return this.projectItems.Items.Select(i => i.Name); }
        }
    }

    /// <summary>
    /// A solution folder: a project of the solution-items kind whose items wrap its projects.
    /// </summary>
    public class StandInSolutionFolder : Project
    {
        private StandInProjectItems projectItems = new StandInProjectItems();

        public StandInSolutionFolder(string name, params Project[] projects)
        {
            this.Name = name;
            foreach (Project project in projects)
                this.projectItems.Items.Add(new StandInProjectItem(project.Name, StandInDte.SolutionItemKind, project));
        }

        public string Name { get; set; }

        public string FileName { get { return string.Empty; } }

        public string FullName { get { return string.Empty; } }

        public string Kind { get { return StandInDte.SolutionFolderKind; } }

        public ProjectItems ProjectItems { get { return this.projectItems; } }

        public Properties Properties { get { return null; } }

        public ConfigurationManager ConfigurationManager { get { return null; } }
    }

    public class StandInProjectItems : ProjectItems
    {
        public readonly List<ProjectItem> Items = new List<ProjectItem>();

        public int Count { get { return this.Items.Count; } }

        public ProjectItem Item(object index)
        {
            return index is int ? this.Items[(int)index - 1] : this.Items.Single(i => i.Name == (string)index);
        }

        public ProjectItem AddFromFile(string fileName)
        {
            ProjectItem item = new StandInProjectItem(Path.GetFileName(fileName), StandInDte.PhysicalFileKind, null);
            this.Items.Add(item);
            return item;
        }

        public IEnumerator GetEnumerator()
        {
            return this.Items.GetEnumerator();
        }
    }

    /// <summary>
    /// A file of a project, or a project inside a solution folder (then Object and SubProject are
    /// that project).
    /// </summary>
    public class StandInProjectItem : ProjectItem
    {
        private Project project;

        public StandInProjectItem(string name, string kind, Project project)
        {
            this.Name = name;
            this.Kind = kind;
            this.project = project;
        }

        public string Name { get; set; }

        public string Kind { get; private set; }

        public ProjectItems ProjectItems { get { return this.project != null ? this.project.ProjectItems : null; } }

        public object Object { get { return this.project; } }

        public FileCodeModel FileCodeModel { get { return null; } }

        public Project SubProject { get { return this.project; } }
    }

    /// <summary>
    /// Named values; Item throws ArgumentException for a name it doesn't hold, as the host does.
    /// </summary>
    public class StandInProperties : Properties
    {
        private Dictionary<string, Property> items = new Dictionary<string, Property>();

        public int Count { get { return this.items.Count; } }

        public void Add(string name, object value)
        {
            this.items.Add(name, new StandInProperty { Name = name, Value = value });
        }

        public Property Item(object index)
        {
            Property property;
            if (!this.items.TryGetValue((string)index, out property))
                throw new ArgumentException("No property named " + index);
            return property;
        }

        public IEnumerator GetEnumerator()
        {
            return this.items.Values.GetEnumerator();
        }
    }

    public class StandInProperty : Property
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }

    /// <summary>
    /// The configuration manager of a project, holding its one active configuration.
    /// </summary>
    public class StandInConfiguration : ConfigurationManager, Configuration
    {
        private StandInProperties properties = new StandInProperties();

        public StandInProperties Properties { get { return this.properties; } }

        Properties Configuration.Properties { get { return this.properties; } }

        public Configuration ActiveConfiguration { get { return this; } }

        public IEnumerator GetEnumerator()
        {
            yield return this;
        }
    }

    /// <summary>
    /// The open documents, found by file name; Item throws ArgumentException for a file that
    /// isn't open, as the host does.
    /// </summary>
    public class StandInDocuments : Documents
    {
        public readonly List<StandInDocument> Open = new List<StandInDocument>();

        public Document Item(object index)
        {
            StandInDocument document = this.Open.FirstOrDefault(d => d.Name == (string)index);
            if (document == null)
                throw new ArgumentException("No open document named " + index);
            return document;
        }

        public IEnumerator GetEnumerator()
        {
            return this.Open.GetEnumerator();
        }
    }

    public class StandInDocument : Document
    {
        private StandInDocuments documents;

        public StandInDocument(StandInDocuments documents, string fullPath)
        {
            this.documents = documents;
            this.Name = Path.GetFileName(fullPath);
        }

        public string Name { get; private set; }

        public void Close(vsSaveChanges save)
        {
            this.documents.Open.Remove(this);
        }
    }
}
