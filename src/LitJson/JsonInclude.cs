/*
 * Marker attribute that carries no data and can be placed only on fields and properties.
 */
using System;


namespace LitJson
{ 
    [AttributeUsage(AttributeTargets.Property |
                AttributeTargets.Field)]
    public class JsonInclude : Attribute
    {
        public JsonInclude() { }
    }
}
