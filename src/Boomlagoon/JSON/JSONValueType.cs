using UnityEngine;
using System; 

///
/// Enums 
///
namespace Boomlagoon.JSON 
{ 
    /// <summary> 
    /// Defines enum values for the JSON types. 
    /// </summary> 
    public enum JSONValueType 
    { 
        /// <summary>
        /// Tag of a JSON value's kind; one member for each JSON type, including null.
        /// </summary>
        String,     ///< String type. 
        Number,     ///< Number type. 
        Object,     ///< Object type. 
        Array,      ///< Array type. 
        Boolean,    ///< Bool type. 
        Null        ///< Null type. 
    }
}
