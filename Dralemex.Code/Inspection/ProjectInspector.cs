using System;
using System.Collections.Generic;
using EnvDTE;
using EnvDTE80;
using System.IO;

// http://stackoverflow.com/questions/312804/whats-the-vsproject-guid-for-various-project-types
namespace Dralemex.Code.Inspection
{
    /// <summary>
    /// Finds solution projects, including those nested in solution folders, and handles project
    /// files and build output.
    /// </summary>
    public class ProjectInspector
    {
        #region Private Fields
        private DTE2 applicationObject = null;
        #endregion
        #region Constructors
        public ProjectInspector(DTE2 applicationObject)
        {
            // Fails fast so later calls need not check for a missing DTE.
            if (applicationObject != null) this.applicationObject = applicationObject;
            else throw new ArgumentNullException("applicationObject");
        }
        #endregion
        #region Public Methods
        public Project FindProject(string projectName)
        {
            Project project = null;
            // search the projects
            Projects projects = applicationObject.Solution.Projects;
            int count = projects.Count;
            // loop while the project is not found
            bool foundIt = false;
            // Automation collections are 1-based, hence i from 1 to Count inclusive.
            for (int i = 1; i <= count && !foundIt; i++)
            {
                // get the project from the solution 
                Project p = projects.Item(i);
                if (p.Name == projectName)
                {
                    // Only writes the active configuration and project properties to the debug
                    // output; the returned project is unaffected.
                    project = p;
                    // retrieve the paths
                    Configuration activeConfiguration = project.ConfigurationManager.ActiveConfiguration;
                    Properties activeProperties = activeConfiguration.Properties;
                    System.Collections.IEnumerator en = activeProperties.GetEnumerator();
                    Property item;
                    while ( en.MoveNext() )
                    {
                        item = en.Current as Property;
                        System.Diagnostics.Debug.WriteLine(item.Name);
                        if (item.Name=="OutputPath") System.Diagnostics.Debug.WriteLine(item.Value as string);
                    }
                    System.Diagnostics.Debug.WriteLine( "=====");
                    Properties propList = project.Properties;
                    en = propList.GetEnumerator();
                    while (en.MoveNext())
                    {
                        item = en.Current as Property;
                        System.Diagnostics.Debug.WriteLine(item.Name);
                        if (item.Name == "OutputFileName") System.Diagnostics.Debug.WriteLine(item.Value as string);
                    }
                }
                // it might be a solution folder not a project
                else if (p.Kind == EnvDTEConstants.vsProjectKindSolutionItems)
                {
                    // Searches the folder; a null result keeps the loop going through the
                    // remaining projects.
                    project = FindProject(projectName, p.ProjectItems);
                }
                foundIt = project != null;
            }
            return project;
        }
        /// <summary>
        /// Copies the file to the project's folder and adds it to the project if it is not there yet
        /// </summary>
        /// <param name="project"></param>
        /// <param name="filePath"></param>
        public void AddFileToProject(Project project, string filePath)
        {
            string fileName = Path.GetFileName(filePath);
            // Copies next to the project file, never into subfolders, overwriting any existing
            // copy.
            string destFilePath = Path.Combine(Path.GetDirectoryName(project.FullName), fileName);
            File.Copy(filePath, destFilePath, true); 
            // Only top-level items are checked, so a same-named file in a subfolder does not stop
            // a second add.
            if (!IsItemInProject(project, fileName)) project.ProjectItems.AddFromFile(destFilePath);
        }
        /// <summary>
        /// Checks whether the project holds an item with the given name
        /// </summary>
        /// <param name="destinationProject"></param>
        /// <param name="itemName"></param>
        /// <returns></returns>
        public bool IsItemInProject(Project destinationProject, string itemName)
        {
            bool itemFound = false;
            ProjectItems items = destinationProject.ProjectItems;
            int totalCount = items.Count;
            for (int i = 1; i <= totalCount && !itemFound; i++)
            {
                // Exact, case-sensitive name compare on top-level items only.
                itemFound = items.Item(i).Name == itemName;
            }
            return itemFound;
        }
        /// <summary>
        /// Obtain names of projects available within solution
        /// </summary>
        /// <returns></returns>
        public List<string> GetSolutionProjects()
        {
            List<string> names = new List<string>();
            // get all projects in solution!
            Projects projects =  applicationObject.Solution.Projects;
            int totalProjects = projects.Count;
            // go through them
            for (int i = 1; i <= totalProjects; i++)
            {
                Project p = projects.Item(i);
                // if is solution folder traverse it
                if (p.Kind == EnvDTEConstants.vsProjectKindSolutionItems)
                {
                    // Solution folders are expanded; the folder name itself is not listed.
                    GetSolutionProjects(names, p.ProjectItems);
                }
                else
                {
                    names.Add(p.Name);
                }
            }
            return names;
        }
        public bool HasOutputFile(string projectName)
        {
            string file = this.GetOutputFile(projectName);
            return file != null && File.Exists(file);
        }

        /// <summary>
        /// The path of the project's build output in its active configuration, or null when the
        /// project or its output properties are missing.
        /// </summary>
        public string GetOutputFile(string projectName)
        {
            string file = null;
            Project p = this.FindProject(projectName);
            if (p != null)
            {
                Configuration conf = p.ConfigurationManager.ActiveConfiguration;
                Properties props = conf.Properties;
                // Item() on an automation Properties collection may throw instead of returning
                // null for an unknown name; the null check covers only a null return.
                Property outputPath = props.Item("OutputPath");
                Property outputFileName = p.Properties.Item("OutputFileName");
                if (outputPath != null && outputFileName != null)
                {
                    // OutputPath is relative to the project folder, e.g. C:\Src\App plus
                    // bin\Debug\ plus App.dll gives C:\Src\App\bin\Debug\App.dll.
                    file = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(p.FullName), (outputPath.Value as string));
                    file = System.IO.Path.Combine(file, outputFileName.Value as string);
                }
            }
            return file;
        }

        #endregion
        #region Private Methods
        /// <summary>
        /// Walks a solution folder's items recursively, looking for a wrapped project whose item
        /// name matches.
        /// </summary>
        private Project FindProject(string projectName, ProjectItems projectItems)
        {
            Project project = null;
            // loop while the project is not found
            bool foundIt = false;
            for (int i = 1, count = projectItems.Count; i <= count && !foundIt; i++)
            {
                // get the item
                ProjectItem item = projectItems.Item(i);
                if (item.Kind == EnvDTEConstants.vsProjectKindSolutionItems)
                {
                    // go with the subfolder; a project found there ends the search, so a later
                    // sibling folder can't replace it with null.
                    project = FindProject(projectName, item.ProjectItems);
                    foundIt = project != null;
                }
                else if (item.Kind == EnvDTEConstants.vsProjectItemKindSolutionItems )
                {
                    if (item.Name == projectName)
                    {
                        foundIt = true;
                        // Every solution item has a EnvDTE.Project internally, this object is implemented in EnvDTE80 assembly and it is in item.Object
                        project = (Project)item.Object;
                    }
                }
            }
            return project;
        }

        /// <summary>
        /// Collects names of items in a solution folder, descending into nested folders.
        /// </summary>
        private void GetSolutionProjects(List<string> projectNames, ProjectItems projectItems)
        {
            if (projectItems != null)
            {
                for (int i = 1, count= projectItems.Count; i <= count; i++)
                {
                    ProjectItem item = projectItems.Item(i);
                    // this is the vs group kind!
                    if (item.Kind == EnvDTEConstants.vsProjectKindSolutionItems || item.Kind == EnvDTEConstants.vsProjectItemKindSolutionItems && item.SubProject != null && string.IsNullOrEmpty(item.SubProject.FileName) )
                    {
                        GetSolutionProjects(projectNames, item.ProjectItems);
                    }
                    else
                    {
                        projectNames.Add(item.Name);
                    }
                }
            }
        }
        #endregion
    }
}
