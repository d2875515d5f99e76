/*
 * Carries the details of a configuration event to its handlers: the event kind plus, depending on
 * the constructor used, a directory, a success flag, a directory-creation kind or a full path.
 * Each constructor fills only its own subset of fields. The others keep their defaults: null
 * strings, false, and the enum's zero value. All values can still be changed later through the
 * setters.
 */
using System;

namespace RegistryReader
{
    public class ConfigurationEventArgs : EventArgs
    {
        ConfigurationEventType type;
        string directory;
        bool result;
        /// <summary>
        /// Only the constructor that takes a CreateDirectoryType sets this; every other constructor
        /// leaves it at the enum's default value.
        /// </summary>
        StudentConfiguration.CreateDirectoryType createType;
        //added for DocumentViewer button configurations
        string fullpath;

        public ConfigurationEventArgs(ConfigurationEventType typeParameter, string directoryParameter,
                                      bool resultParameter)
        {
            type = typeParameter;
            directory = directoryParameter;
            result = resultParameter;
        }

        public ConfigurationEventArgs(ConfigurationEventType typeParameter, bool resultParameter)
        {
            type = typeParameter;
            // Setting this to null matches its default, so Directory returns null for events built
            // this way.
            directory = null;
            result = resultParameter;
        }

        public ConfigurationEventArgs(ConfigurationEventType typeParameter, StudentConfiguration.CreateDirectoryType cType,
                                      string directoryParameter, bool resultParameter)
        {
            type = typeParameter;
            createType = cType;
            directory = directoryParameter;
            result = resultParameter;
        }

        //this constructure was added to keep track of the full file path
        public ConfigurationEventArgs(ConfigurationEventType typeParameter, string fullP, string resultParameter)
        {
            // This constructor leaves result unset, so Result reads false. The second argument
            // goes to FullPath and the third to Directory.
            type = typeParameter;
            fullpath = fullP;
            directory = resultParameter;
        }


        public ConfigurationEventType Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        /// <summary>
        /// This has no access modifier, so it is private; code outside this class can read the
        /// creation kind only if this class exposes it.
        /// </summary>
        StudentConfiguration.CreateDirectoryType CreateType
        {
            get
            {
                return createType;
            }
            set
            {
                createType = value;
            }
        }

        public string Directory
        {
            get
            {
                return directory;
            }
            set
            {
                directory = value;
            }
        }
        //added for DocumentViwer configurations
        public string FullPath
        {
            get
            {
                return fullpath;
            }
            set
            {
                fullpath = value;
            }
        }

        public bool Result
        {
            get
            {
                return result;
            }
            set
            {
                result = value;
            }
        }


    }
}
