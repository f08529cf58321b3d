/*
 * Holds one generated output file as a name plus its full text, and generation results group lists
 * of these by key.
 */
namespace Dralemex.Code.Generation
{
    public class GeneratedFile
    {
        /// <summary>
        /// Unvalidated, and null until set.
        /// </summary>
        private string _fileName;
        /// <summary>
        /// Nombre del archivo
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        private string _fileContent;
        /// <summary>
        /// Contenido del archivo
        /// </summary>
        public string FileContent
        {
            get { return _fileContent; }
            set { _fileContent = value; }
        }

    }
}
