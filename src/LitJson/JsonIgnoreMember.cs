/*
 * Lets a class or struct list by name the fields or properties to leave out when it is serialized,
 * and the attribute may be applied several times to the same type.
 */
using System;
using System.Collections.Generic;


namespace LitJson
{
    /// <summary>
    /// Exclude a Field or Property when serializing.
    /// </summary>
    /// <remarks>
    /// Applied to classes and structs; lists the names of the
    /// members to exclude.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct,AllowMultiple=true)]
    public class JsonIgnoreMember : Attribute
    {
        /// <summary>
        /// All available exclusions
        /// </summary>
        public HashSet<string> Members { get; private set; }

        /// <summary>
        /// Exclude single or multiple Fields or Properties
        /// </summary>
        public JsonIgnoreMember(params string[] members) : this((ICollection<string>)members) { }

        /// <summary>
        /// Exclusions for serialization.
        /// </summary>
        public JsonIgnoreMember(ICollection<string> members)
        {
            // Copying the names into a HashSet drops duplicates and gives fast lookup, and passing
            // a null collection throws an ArgumentNullException.
            this.Members = new HashSet<string>(members);
        }
    }
}
