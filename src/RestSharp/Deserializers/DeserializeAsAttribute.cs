/*
 * Declares an attribute that maps a property or class to a differently named key during
 * deserialization. It can also mark a property to be read from an XML attribute instead of an
 * element.
 */
using System;

namespace RestSharp.Deserializers
{
    /// <summary>
    /// Use the class DeserializeAsAttribute for properties that need their name mapped to a specific key
    /// or when a property method or class would otherwise bee ignored if the name didn't match exctly.
    /// Example
    /// public class Foo
    /// {
    ///			[DeserializeAs(Name = "userName")]
    ///			public string UserName { get; set; }
    /// }
    /// The response could now be parsed by the code below. 
    /// var response = client.Execute(request);
    /// var d = new JsonDeserializer();
    /// var output = d.Deserialize<Foo>(response);
    /// This attribute may also be used to indicate that a field should be parsed as an attribute instead of an element.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
    public sealed class DeserializeAsAttribute : Attribute
    {
        public string Name { get; set; }
        /// <summary>
        /// When this is true, the value is read from an XML attribute rather than from a child
        /// element.
        /// </summary>
        public bool Attribute { get; set; }
    }
}
