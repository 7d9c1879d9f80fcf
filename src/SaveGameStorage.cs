using System;
using System.IO;
using System.Xml.Serialization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace ProjectPuzzle
{
    /// <summary>
    /// Reads and writes the solo and team top-ten tables as XML files inside one storage container
    /// on the given device.
    /// </summary>
    class SaveGameStorage
    {
        public SaveGameStorage()
        {            
        }

        /// <summary>
        /// The flag picks the file: true writes the solo table, false the team table. An existing
        /// file is replaced whole, so what was in it before is lost.
        /// </summary>
        public void Save(TopTenList sg, StorageDevice device, bool bSoloScores)
        {
            // Save, Load and LoadAll must use the same container name, or they read and write in
            // different places.
            StorageContainer container = device.OpenContainer("Manic Meltdown");            

            string scoresPath;
            if (bSoloScores)
            {
                scoresPath = Path.Combine(container.Path, "HighScores.xml");
            }
            else
            {
                scoresPath = Path.Combine(container.Path, "HighScoresTeam.xml");
            }

            // Open the file, creating it if necessary.
            FileStream stream = File.Open(scoresPath, FileMode.Create);

            // Convert the object to XML data and put it in the stream.
            XmlSerializer serializer = new XmlSerializer(typeof(TopTenList));
            // If serialization throws, the stream and container below are never closed or
            // disposed, since nothing wraps them.
            serializer.Serialize(stream, sg);                      

            // Close the file.
            stream.Close();
            
            // Dispose the container, to commit changes.
            container.Dispose();
        }

        /// <summary>
        /// Returns a new default list when the file is absent; a file that is present but
        /// unreadable makes Deserialize throw.
        /// </summary>
        public TopTenList Load(StorageDevice device, bool bSoloScores)
        {
            TopTenList sg = new TopTenList();

            // Open a storage container.
            StorageContainer container = device.OpenContainer("Manic Meltdown");

            // Get the path of the save game.
            string scoresPath;
            if (bSoloScores)
            {
                scoresPath = Path.Combine(container.Path, "HighScores.xml");
            }
            else
            {
                scoresPath = Path.Combine(container.Path, "HighScoresTeam.xml");
            }

            // Check to see whether the save exists.
            if (!File.Exists(scoresPath))
            {
                // If not, dispose of the container and return the default list.
                container.Dispose();
                // The default list goes back untouched, so callers get an empty table rather than
                // null on first run.
                return sg;
            }

            // Open the file.
            FileStream stream = File.Open(scoresPath, FileMode.OpenOrCreate, FileAccess.Read);
            
            // Read the data from the file.
            XmlSerializer serializer = new XmlSerializer(typeof(TopTenList));
            try
            {
                sg = (TopTenList)serializer.Deserialize(stream);
            }
            finally
            {
                // Close the file, also when it cannot be read.
                stream.Close();

                // Dispose the container, to commit changes.
                container.Dispose();
            }

            return sg;
        }
        /// <summary>
        /// Fills both global tables in one container opening. A table whose file is missing keeps
        /// whatever value it already had.
        /// </summary>
        public void LoadAll(StorageDevice device)
        {
            // Open a storage container.
            StorageContainer container = device.OpenContainer("Manic Meltdown");

            try
            {
                // Get the path of the save game.
                string scoresPath = Path.Combine(container.Path, "HighScores.xml");
                // Check to see whether the save exists.
                if (File.Exists(scoresPath))
                {
                    // Open the file.
                    FileStream stream = File.Open(scoresPath, FileMode.OpenOrCreate, FileAccess.Read);
                    // Read the data from the file.
                    XmlSerializer serializer = new XmlSerializer(typeof(TopTenList));
                    try
                    {
                        GameVariables.HIGH_SCORE_LIST = (TopTenList)serializer.Deserialize(stream);
                    }
                    finally
                    {
                        // Close the file, also when it cannot be read.
                        stream.Close();
                    }
                }

                // The same variable is reused for the team file; the solo stream is closed by this
                // point.
                scoresPath = Path.Combine(container.Path, "HighScoresTeam.xml");
                // Check to see whether the save exists.
                if (File.Exists(scoresPath))
                {
                    // Open the file.
                    FileStream stream = File.Open(scoresPath, FileMode.OpenOrCreate, FileAccess.Read);
                    // Read the data from the file.
                    XmlSerializer serializer = new XmlSerializer(typeof(TopTenList));
                    try
                    {
                        GameVariables.HIGH_SCORE_LIST_TEAM = (TopTenList)serializer.Deserialize(stream);
                    }
                    finally
                    {
                        // Close the file, also when it cannot be read.
                        stream.Close();
                    }
                }
            }
            finally
            {
                // Dispose the container, to commit changes.
                container.Dispose();
            }
        }
    }
}
