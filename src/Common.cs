using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

namespace BelvaRa
{
    /// <summary>
    /// Process-wide settings shared by the windows. The fields are plain mutable statics.
    /// </summary>
    public static class Common
    {
        public static string AppVersion = "1.26";
        public static DeviceTypes DeviceType = DeviceTypes.Unknown;
        public static bool ConfigureDevice = false;
        public static bool LowLevelConfiguration = false;
        public static bool DemoMode = false;
        public static bool RemoteAccess = false;
        public static bool AccessFlash = false;
        public static List<ParameterDescription> Parameters = new List<ParameterDescription>();

        /// <summary>
        /// Uses the first parameter whose name matches ignoring case, and returns an empty string
        /// when none does. The command examples use parameterName as passed, not the stored Name.
        /// </summary>
        public static string GetExtendedDescription(string parameterName)
        {
            string description = string.Empty;

            foreach (ParameterDescription parm in Parameters)
            {
                if (parm.Name.ToLower() == parameterName.ToLower())
                {
                    description += "Description: " + parm.Description + "\nParameter type: " + parm.Type + "\nDefault value: " + parm.DefaultValue;

                    // Possible values are listed only for string parameters that have some,
                    // separated by commas, for example "Off, On, Auto".
                    if (parm.PossibleStringValues.Count > 0 && parm.Type.ToLower() == "string")
                    {
                        description += "\nPossible values: ";
                        bool firstText = true;

                        foreach (string s in parm.PossibleStringValues)
                        {
                            if (firstText)
                            {
                                firstText = false;
                                description += s;
                            }
                            else
                            {
                                description += ", " + s;
                            }
                        }
                    }

                    description += "\n\nTo set the startup value of this parameter, put the following line in the configuration file:\n\n";
                    description += parameterName + "=Value";

                    description += "\n\nTo set the runtime value of this parameter over USB or UDP, send the following command:\n\n";
                    description += "SETPARAM " + parameterName + " Value";

                    description += "\n\nTo get the runtime value of this parameter over USB or UDP, send the following command:\n\n";
                    description += "GETPARAM " + parameterName;

                    description += "\n\nTo set the startup and runtime value of this parameter over USB or UDP, send the following command:\n\n";
                    description += "STOREPARAM " + parameterName + " Value";

                    description += "\n\nTo get the startup value of this parameter over USB or UDP, send the following command:\n\n";
                    description += "LOADPARAM " + parameterName;

                    break;
                }
            }

            return description;
        }

        public static bool ExportParameters(string fileName, List<ParameterDescription> parameters)
        {
            // Overwrites fileName if it exists. The method always returns true, so failures
            // surface only as exceptions.
            XmlSerializer serializer = new XmlSerializer(parameters.GetType(), new Type[] { typeof(List<ParameterDescription>) });
            StreamWriter writer = new StreamWriter(fileName);
            serializer.Serialize(writer, parameters);
            writer.Close();
            return true;
        }

        public static bool ImportParameters(string fileName, ref List<ParameterDescription> parameters)
        {
            // parameters must be non-null because its runtime type selects the serializer. The
            // caller's variable is replaced by the deserialized list.
            StreamReader reader = new StreamReader(fileName);
            XmlSerializer serializer = new XmlSerializer(parameters.GetType(), new Type[] { typeof(List<ParameterDescription>) });
            parameters = (List<ParameterDescription>)serializer.Deserialize(reader);
            reader.Close();
            return true;
        }
    }
}
