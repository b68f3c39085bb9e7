using System.Xml.Serialization;

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
[XmlRootAttribute(Namespace="", IsNullable=false)]
public partial class usbCommands {
    
    private usbCommandsMacro[] macroField;
    
    [System.Xml.Serialization.XmlElementAttribute("macro")]
    public usbCommandsMacro[] macro {
        get {
            return this.macroField;
        }
        set {
            this.macroField = value;
        }
    }
}

[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "2.0.50727.42")]
[System.SerializableAttribute()]
[System.Diagnostics.DebuggerStepThroughAttribute()]
[System.ComponentModel.DesignerCategoryAttribute("code")]
[System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
public partial class usbCommandsMacro {
    
    private string commandField;
    
    private string hexBytesField;
    
    private string descriptionField;
    
    public string command {
        get {
            return this.commandField;
        }
        set {
            this.commandField = value;
        }
    }
    
    public string hexBytes {
        get {
            return this.hexBytesField;
        }
        set {
            this.hexBytesField = value;
        }
    }
    
    public string description {
        get {
            return this.descriptionField;
        }
        set {
            this.descriptionField = value;
        }
    }
}
