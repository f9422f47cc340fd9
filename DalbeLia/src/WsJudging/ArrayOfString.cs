#pragma warning disable 1591

namespace DalbeLia.WsJudging {
    
    
    // ASMX sends a string list as <xxxResult><string>a</string><string>b</string></xxxResult>, the
    // items in the service namespace. The XmlSerializer names the items of a string collection
    // "string" in the namespace of the enclosing element, and the operations that return this type
    // say so explicitly with [return: XmlArrayItem("string")].
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(TypeName="ArrayOfString", Namespace="http://judging.example/")]
    public class ArrayOfString : System.Collections.Generic.List<string> {
    }
}

#pragma warning restore 1591
