using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace CSharpUtility
{
    /// <summary>
    /// Keeps one settings object in an XML file. A relative file name is taken from the folder
    /// of the program's assembly, so the file is found whatever folder the program started in.
    /// </summary>
    public class SaveSettings
    {
        private string filePath;

        public SaveSettings(string _fileName)
        {
            string folder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            filePath = Path.Combine(folder, _fileName);
        }

        public object GenericSettingsObject { get; set; }

        /// <summary>
        /// Reads the file into GenericSettingsObject. A missing file leaves the object as it is; a
        /// file that does not hold a _type throws.
        /// </summary>
        public void LoadGeneric(Type _type)
        {
            if (!File.Exists(filePath))
            {
                return;
            }
            using (FileStream stream = File.OpenRead(filePath))
            {
                GenericSettingsObject = new XmlSerializer(_type).Deserialize(stream);
            }
        }

        public void SaveGeneric()
        {
            using (FileStream stream = File.Create(filePath))
            {
                new XmlSerializer(GenericSettingsObject.GetType()).Serialize(stream, GenericSettingsObject);
            }
        }
    }
}
