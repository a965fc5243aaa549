using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace BelvaRa
{
    /// <summary>
    /// Fields start as empty strings and an empty list, never null, unless a caller assigns null.
    /// </summary>
    public class ParameterDescription
    {
        public bool        IsReadOnly;
        public string      Name                = string.Empty;
        public string      Type                = string.Empty;
        public List<string> PossibleStringValues = new List<string>();
        public string      DefaultValue        = string.Empty;
        public string      Description         = string.Empty;

    }
}
