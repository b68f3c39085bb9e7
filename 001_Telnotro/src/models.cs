using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

[Serializable]
[XmlType(AnonymousType = true)]
[XmlRoot(Namespace = "", IsNullable = false)]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[DesignerCategory("code")]
public class models
{
    private modelsModel[] modelField;

    [XmlElement("model")]
    public modelsModel[] model
    {
        get { return modelField; }
        set { modelField = value; }
    }
}

[Serializable]
[XmlType(AnonymousType = true)]
[DesignerCategory("code")]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
public class modelsModel
{
    private object modelNumberField;
    private object productField;
    private object conversionField;
    private modelsModelMeasurements measurementsField;

    public object modelNumber
    {
        get { return modelNumberField; }
        set { modelNumberField = value; }
    }

    public object product
    {
        get { return productField; }
        set { productField = value; }
    }

    public object conversion
    {
        get { return conversionField; }
        set { conversionField = value; }
    }

    public modelsModelMeasurements measurements
    {
        get { return measurementsField; }
        set { measurementsField = value; }
    }
}

[Serializable]
[DebuggerStepThrough]
[GeneratedCode("xsd", "2.0.50727.42")]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
public class modelsModelMeasurements
{
    private modelsModelMeasurementsMeasurement measurementField;

    public modelsModelMeasurementsMeasurement measurement
    {
        get { return measurementField; }
        set { measurementField = value; }
    }
}

[Serializable]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
[XmlType(AnonymousType = true)]
[DesignerCategory("code")]
public class modelsModelMeasurementsMeasurement
{
    private string nameField;
    private modelsModelMeasurementsMeasurementSI siField;
    private modelsModelMeasurementsMeasurementEnglish englishField;

    public string name
    {
        get { return nameField; }
        set { nameField = value; }
    }

    public modelsModelMeasurementsMeasurementSI si
    {
        get { return siField; }
        set { siField = value; }
    }

    public modelsModelMeasurementsMeasurementEnglish english
    {
        get { return englishField; }
        set { englishField = value; }
    }
}

[Serializable]
[XmlType(AnonymousType = true)]
[DesignerCategory("code")]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
public class modelsModelMeasurementsMeasurementSI
{
    private string propertyField;
    private string shortPropField;
    private object unitField;
    private object conversionField;

    public string property
    {
        get { return propertyField; }
        set { propertyField = value; }
    }

    public string shortProp
    {
        get { return shortPropField; }
        set { shortPropField = value; }
    }

    public object unit
    {
        get { return unitField; }
        set { unitField = value; }
    }

    public object conversion
    {
        get { return conversionField; }
        set { conversionField = value; }
    }
}

[Serializable]
[DesignerCategory("code")]
[XmlType(AnonymousType = true)]
[GeneratedCode("xsd", "2.0.50727.42")]
[DebuggerStepThrough]
public class modelsModelMeasurementsMeasurementEnglish
{
    private string propertyField;
    private string shortPropField;
    private string unitField;
    private object conversionField;

    public string property
    {
        get { return propertyField; }
        set { propertyField = value; }
    }

    public string shortProp
    {
        get { return shortPropField; }
        set { shortPropField = value; }
    }

    public string unit
    {
        get { return unitField; }
        set { unitField = value; }
    }

    public object conversion
    {
        get { return conversionField; }
        set { conversionField = value; }
    }
}
